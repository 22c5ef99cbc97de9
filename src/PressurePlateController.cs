/*
 * Acts as a one-shot plate. The first trigger entry by "2DPlayer" clicks both targets, plays dust
 * and sound and remembers the plate's position. FixedUpdate then sinks the plate 0.15 below that
 * position over one second. Nothing in this file clears is_activated.
 */
using UnityEngine;

public class PressurePlateController : MonoBehaviour {
        public GameObject Target;
        public GameObject Target2;
        bool is_activated;
        float time_moving;
        Vector3 base_pos;
        
	// Use this for initialization
	void Start () {
            is_activated = false;
            time_moving = 0;
	}
	
	void FixedUpdate() {
            if (is_activated)
            {
                time_moving+=Time.fixedDeltaTime;
                float max_time = 1;
                if (time_moving > max_time)
                {
                    time_moving = max_time;
                }
                // Linear sink: 0.5 s after activation the plate sits 0.075 below base_pos, and it
                // stays at 0.15 after 1 s.
                transform.position = base_pos + new Vector3(0,-0.15f,0) *(time_moving/max_time);
            }
	}

        void OnTriggerEnter(Collider other)
        {
            if (other.name != "2DPlayer")
            {
                return;
            }
            if (!is_activated)
            {
                if (Target)
                {
                    ClickHandler.OnClickHandler(Target);
                }
                if (Target2)
                {
                    ClickHandler.OnClickHandler(Target2);
                }
                DustParticleEffectPool.PlayDustEffectOnce(transform.position.x, transform.position.y, transform.position.z);
                // Captured before is_activated is set, so the sink is measured from the unpressed
                // position.
                base_pos = transform.position;
                audio.Play();
                is_activated = true;
            }
            
        }


        void OnTriggerExit(Collider other)
        {

        }
}
