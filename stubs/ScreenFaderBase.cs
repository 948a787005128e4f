// Stand-in for the Screen Fader asset, not the asset itself: FadeIn covers the screen over the given
// seconds and FadeOut uncovers it. There is nothing to draw, so it keeps how far the screen is covered.
using System;
using UnityEngine;

public class ScreenFaderBase : MonoBehaviour
{
    public static ScreenFaderBase Instance;
    public float cover;
    float rate;

    void Awake() { Instance = this; }
    public void FadeIn(float time) { rate = 1 / time; }
    public void FadeOut(float time) { rate = -1 / time; }
    void Update() { cover = Math.Clamp(cover + rate * Time.deltaTime, 0, 1); }
}
