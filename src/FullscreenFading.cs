/*
 * Fades the screen by colouring a 1x1 texture and placing it on the object named FadePlane. Update
 * keeps that plane 10 units in front of this transform and turned the same way. StartFade sets a
 * target colour and a per-second rate. Each Update moves the current colour by rate times frame
 * time until it is close enough to snap to the target. Nothing moves or fades until FadePlane is
 * found, and Update retries the search every frame.
 */
using UnityEngine;

public class FullscreenFading : MonoBehaviour
{
	private Texture2D m_FadeTexture;
	
	// Members
	private bool init          = false;
    private Color m_CurrentScreenOverlayColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    private Color m_TargetScreenOverlayColor  = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    private Color m_DeltaColor                = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    private GUIStyle m_BackgroundStyle        = new GUIStyle();
	private GameObject fade_plane;
	
	// On startup
	void Awake()
	{
		// A single pixel is enough, since the whole plane shows one colour.
		m_FadeTexture = new Texture2D(1, 1);
        m_BackgroundStyle.normal.background = m_FadeTexture;
	}
	
    public void Update()
    {

		Vector3 pos = transform.position;
		Vector3 invPos = pos;
		invPos.z += 1;
		
		if (!init)
		{
			fade_plane = GameObject.Find("FadePlane");
			if (fade_plane == null)
				return;
			
            SetScreenOverlayColor(m_CurrentScreenOverlayColor);
			init = true;
		}
		
		
		// Placed again every frame so the plane follows this transform.
		fade_plane.transform.position = transform.position + transform.forward * 10.0f;
		fade_plane.transform.rotation = transform.rotation;
		
		

        if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor)
        {
            // Snaps to the target once the colour gap, its four channels summed, is smaller than this
            // frame's step, then clears the rate.
            Color gap = m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor;
            if (Mathf.Abs(gap.r) + Mathf.Abs(gap.g) + Mathf.Abs(gap.b) + Mathf.Abs(gap.a)
                < (Mathf.Abs(m_DeltaColor.r) + Mathf.Abs(m_DeltaColor.g) + Mathf.Abs(m_DeltaColor.b) + Mathf.Abs(m_DeltaColor.a)) * Time.deltaTime)
            {
                m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
                SetScreenOverlayColor(m_CurrentScreenOverlayColor);
                m_DeltaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            }
            else
            {
                SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * Time.deltaTime);
            }
        }
    }
	
	public void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
        m_CurrentScreenOverlayColor = newScreenOverlayColor;
        m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
        m_FadeTexture.Apply();
		GameObject.Find("FadePlane").renderer.material.mainTexture =m_FadeTexture;
    }
	
    public void StartFade(Color newScreenOverlayColor, float fadeDuration)
    {
        // A zero or negative duration applies the colour at once, and ends a running fade.
        if (fadeDuration <= 0.0f)
        {
            m_TargetScreenOverlayColor  = newScreenOverlayColor;
            SetScreenOverlayColor(newScreenOverlayColor);
        }
        else
        {
            m_TargetScreenOverlayColor  = newScreenOverlayColor;
            // E.g. fading alpha from 0 to 1 over 2 s gives a rate of 0.5 per second, about 0.008
            // per frame at 60 frames per second.
            m_DeltaColor                = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
        }
    }

}
