/*
 * Runs the final door sequence: StartOpenDoor plays the door pivot's animation and starts a timer.
 * After 1 s, FixedUpdate starts a white fade on the 2D and 3D cameras once, and after 5 s it loads
 * scene 0.
 */
using UnityEngine;

public class CreditsCameraDoorController : MonoBehaviour {
        float time_fading;
        bool is_fading;
        bool camera_fade_active;

	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
            if (is_fading)
            {
                time_fading += Time.fixedDeltaTime;
                // camera_fade_active keeps the fades from restarting every step. time_fading is
                // never reset, so calling StartOpenDoor again after 1 s restarts the fades on the
                // next step.
                if (time_fading > 1.0f && !camera_fade_active)
                {
                    GameObject.Find("2DCamera").GetComponent<FullscreenFading>().StartFade(new Color(1.0f, 1.0f, 1.0f, 1.0f), 3.0f);
                    GameObject.Find("3DCamera").GetComponent<CameraFade>().StartFade(new Color(1.0f, 1.0f, 1.0f, 1.0f), 8.0f);
                    camera_fade_active = true;
                }
                if (time_fading > 5.0f)
                {
                    Application.LoadLevel(0);
                }
            }
        }

        public void StartOpenDoor()
        {
            GameObject.Find("FinalDoor_RotationPivot").animation.Play();
            is_fading = true;
            camera_fade_active = false;
        }
}
