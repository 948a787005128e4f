using UnityEngine;

public class AirplanceController : MonoBehaviour
{
    public static AirplanceController instance;
    public Texture texture;

    void Awake()
    {
        instance = this;
    }

    public void ChangeTexture()
    {
        GetComponent<MeshRenderer>().material.mainTexture = texture;
    }

    public void MyHelicopterColor(Color color)
    {
        GetComponent<MeshRenderer>().material.color = color;
    }
}
