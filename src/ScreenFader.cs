using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen overlay. Set fadeState to In and the Image fades to opaque, then the state becomes
/// InEnd.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public enum FadeState { None, In, InEnd }

    public FadeState fadeState;
    public float fadeSpeed = 1.5f;
    public Image overlay;

    void Update()
    {
        if (fadeState == FadeState.In)
        {
            Color c = overlay.color;
            c.a = Mathf.Clamp(c.a + fadeSpeed * Time.deltaTime, 0f, 1f);
            overlay.color = c;
            if (c.a >= 1f)
            {
                fadeState = FadeState.InEnd;
            }
        }
    }
}
