using UnityEngine;

public class MovingPlatformController : MonoBehaviour {
        public bool ReverseWhenUnloading = false;
        public bool LockAtTarget = false;
        public float YOffset = 0.41f;
	private float last_time;

        float target_move_speed = 1.0f;

        // Use this for initialization
        void Start() {
        }

	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate() {
		// A locked platform whose clip has finished stays where it is.
		if(! animation[animation.clip.name].enabled && LockAtTarget) {
			return;
		}
		// Speed eases down by 1 per second toward the target, e.g. from 1 to -1 takes two seconds
		// of reversal.
		if( animation[animation.clip.name].speed > target_move_speed ) {
			animation [animation.clip.name].speed -= 1.0f * Time.fixedDeltaTime;
			if( animation[animation.clip.name].speed < target_move_speed ) {
				animation[animation.clip.name].speed =target_move_speed;
			}
		}
	}

        // Raises the collision enter event.
        void OnCollisionEnter(Collision collision) {
            GameCharacter gcc = collision.gameObject.GetComponent<GameCharacter>();
            if (gcc != null) {
                float target_y;
                float player_y;
                target_y = transform.position.y+YOffset;
                player_y = gcc.transform.position.y - target_y;
                DebugSystem.Log(DebugSystemName.MovingPlatform,"target_y {0}", player_y);
                // A character up to 0.6 below the platform's top is snapped up onto it.
                if(player_y < 0 && player_y > -0.6f) {
                    CSTransform.SetY(gcc.transform, target_y);
                    DebugSystem.Log(DebugSystemName.MovingPlatform, "fixed player pos on platform");

                }
            }
        }

        // Raises the collision stay event.
        void OnCollisionStay(Collision collision) {
            GameCharacter gcc = collision.gameObject.GetComponent<GameCharacter>();
            if (gcc != null) {
                gcc.OnMovingPlatform();
            }
        }

    internal void OnClick()
    {
        animation.Play();

        // Speed is set after Play so the clip runs forward at normal rate.
        animation[animation.clip.name].speed = 1.0f;
        target_move_speed = 1.0f;
    }

    public void OnUnClick()
    {
        if (ReverseWhenUnloading)
        {
		// Reversing runs the clip back to its start; a locked, finished platform is frozen
		// instead.
		target_move_speed = -1.0f;
		if(! animation[animation.clip.name].enabled && LockAtTarget) {
			animation [animation.clip.name].speed = 0;
			target_move_speed = 0;
		}
	}
	else {
		animation [animation.clip.name].speed = 0;
		target_move_speed = 0;
	}
	// Restart a stopped clip from its end at the target speed, so a reverse speed plays it
	// backwards instead of easing down from a forward speed that runs it off its end.
	if(! animation.IsPlaying (animation.clip.name)) {
		animation.Play ();
		animation[animation.clip.name].normalizedTime = 1.0f;
		animation[animation.clip.name].speed = target_move_speed;
	}
    }
}
