using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager LM_instance;
    // The names are also the tags of the held items.
    public enum PlayerState { defaultstate, Paint, Oil, Texture, Tyre }
    public PlayerState MyplayerState;
    public int JobDone;
    public bool Checker;

    void Awake()
    {
        LM_instance = this;
    }
}
