/*
 * Runs the credits area as a state machine. It is driven from OnTriggerEnter and, through
 * OnTriggerStay, from every physics step a GameCharacter spends inside the trigger. After a short
 * delay the player enters credits and scrolling starts. The 2D camera is then eased toward a fixed
 * point until OnCodeEnterComplete picks the correct-input or wrong-input branch. A wrong input
 * returns to NOT_ACTIVATED after 6 s. FixedUpdate scrolls the credits texture whenever
 * start_credits is set.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour {
        public float CreditsSpeed = 1f/100f;
        GameObject text_obj;
        bool start_credits;
        GameObject cam2d;
        CreditsControllerState current_state;
        /// <summary>
        /// Shared timer for every state; it carries over between states unless OnCodeEnterComplete
        /// resets it.
        /// </summary>
        float time_waiting;
        int times_called;

        private enum CreditsControllerState
        {
            NOT_ACTIVATED,
            WAITING_FOR_RESULT,
            WAIT_AFTER_WRONG_INPUT,
            WAIT_AFTER_CORRECT_INPUT,
        }

        // Use this for initialization
        void Start()
        {
            text_obj = transform.Find("credits_text").gameObject;
            current_state = CreditsControllerState.NOT_ACTIVATED;
        }

        void OnTriggerEnter(Collider other)
        {
            // The clip-plane change runs on every call, before the character check, so any
            // collider applies it.
            cam2d = GameObject.Find("2DCamera");
            cam2d.camera.nearClipPlane = 0.5f;
            
            if (other.GetComponent<GameCharacter>() == null)
            {
                return;
            }
            if (current_state == CreditsControllerState.NOT_ACTIVATED)
            {
                // Requires time_waiting of at least 0.1 s. After a wrong input the timer already
                // exceeds 6 s, so the next call moves straight to WAITING_FOR_RESULT.
                time_waiting += Time.fixedDeltaTime;
                if (time_waiting < 0.1f)
                {
                    return;
                }
                GameObject.Find("2DPlayer").GetComponent<GameCharacter>().PlayerEnterCredits();
                start_credits = true;
                current_state = CreditsControllerState.WAITING_FOR_RESULT;
            }
            else if (current_state == CreditsControllerState.WAITING_FOR_RESULT)
            {
                time_waiting += Time.fixedDeltaTime;

                Vector3 new_pos = cam2d.transform.position;
                // Each call moves the camera 10% of the remaining gap; a gap of 10 units shrinks
                // to 9, then 8.1.
                new_pos.x = new_pos.x + (140.5713f - cam2d.transform.position.x) * 0.1f;
                new_pos.y = new_pos.y + (24.10423f - cam2d.transform.position.y) * 0.1f;
                cam2d.transform.position = new_pos;

                if (time_waiting > 1.0f)
                {
                    times_called++;
                    if (times_called > 0)
                    {
                        OnCodeEnterComplete("63831");
                    }
                    else
                    {
                        OnCodeEnterComplete(string.Empty);
                    }
                }
            }
            else if (current_state == CreditsControllerState.WAIT_AFTER_CORRECT_INPUT)
            {
                time_waiting += Time.fixedDeltaTime;
            }
            else if (current_state == CreditsControllerState.WAIT_AFTER_WRONG_INPUT)
            {
                time_waiting += Time.fixedDeltaTime;
                if (time_waiting > 6.0f)
                {
                    current_state = CreditsControllerState.NOT_ACTIVATED;
                }
            }
        }

        void OnTriggerStay(Collider other)
        {
            // Forwards every stay step so the state timers advance while the character remains
            // inside.
            OnTriggerEnter(other);
        }

	void FixedUpdate () {
            float fpsmod = Time.fixedDeltaTime;
            if (start_credits)
            {
                // The offset rises by CreditsSpeed per second of physics time; the default 0.01
                // takes 100 s to advance a full 1.0.
                text_obj.renderer.material.mainTextureOffset = new Vector2(
                    text_obj.renderer.material.mainTextureOffset.x,
                    text_obj.renderer.material.mainTextureOffset.y + CreditsSpeed * fpsmod
                    );
            }
	}
        void OnCodeEnterComplete(string param)
        {
            Debug.Log("enter complete " + param + " \n");
            RoomStateInfo.LockAndHideMouse = true;
            // Resetting here gives the wait states a fresh timer.
            time_waiting = 0;
            if (param == "63831")
            {
                Debug.Log("password correct");
                GameObject cam2d = GameObject.Find("2DCamera");
                cam2d.GetComponent<Animation>().Play("EndingCameraIn");
                // The correct-input state only accumulates time and has no exit.
                current_state = CreditsControllerState.WAIT_AFTER_CORRECT_INPUT;
            }
            else
            {
                Debug.Log("password wrong");
                GameObject player = GameObject.Find("2DPlayer");
                player.GetComponent<GameCharacter>().OnEnterCheckpoint(player);
                player.GetComponent<GameCharacter>().StartRespawnAtCurrentCheckpoint();
                current_state = CreditsControllerState.WAIT_AFTER_WRONG_INPUT;
            }
        }

}
