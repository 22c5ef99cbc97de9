using UnityEngine;

/// <summary>
/// Screen fade over the room's view: one colour in a 1x1 texture, drawn over the whole screen.
/// </summary>
public class CameraFade : MonoBehaviour
{
    private Texture2D m_FadeTexture;
    private Color m_CurrentScreenOverlayColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    private Color m_TargetScreenOverlayColor  = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    private Color m_DeltaColor                = new Color(0.0f, 0.0f, 0.0f, 0.0f);

    void Awake()
    {
        m_FadeTexture = new Texture2D(1, 1);
        SetScreenOverlayColor(m_CurrentScreenOverlayColor);
    }

    void Update()
    {
        if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor)
        {
            // Same rate rule as FullscreenFading: snaps to the target once the colour gap, its four
            // channels summed, is smaller than this frame's step.
            Color gap = m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor;
            if (Mathf.Abs(gap.r) + Mathf.Abs(gap.g) + Mathf.Abs(gap.b) + Mathf.Abs(gap.a)
                < (Mathf.Abs(m_DeltaColor.r) + Mathf.Abs(m_DeltaColor.g) + Mathf.Abs(m_DeltaColor.b) + Mathf.Abs(m_DeltaColor.a)) * Time.deltaTime)
            {
                SetScreenOverlayColor(m_TargetScreenOverlayColor);
                m_DeltaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            }
            else
            {
                SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * Time.deltaTime);
            }
        }
    }

    void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_FadeTexture);
    }

    void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
        m_CurrentScreenOverlayColor = newScreenOverlayColor;
        m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
        m_FadeTexture.Apply();
    }

    public void StartFade(Color newScreenOverlayColor, float fadeDuration)
    {
        m_TargetScreenOverlayColor = newScreenOverlayColor;
        // Rate per second, e.g. fading alpha from 0 to 1 over 8 s gives 0.125 alpha per second.
        m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
    }
}
