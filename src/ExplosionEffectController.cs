using UnityEngine;

public class ExplosionEffectController : MonoBehaviour
{
    private bool prev_state = false;

    // Use this for initialization
    void Start()
    { }
    
	void FixedUpdate () 
    {
        // particle effects start out in the "playAwake" mode and stop themselves
        if (this.particleSystem.isPlaying == false)
        {
            this.transform.position = new Vector3(0.0f, 0.0f, 0.0f); // cleanup, could remove a lot of particles off the map or have this measured relative to a player one day

            this.prev_state = false;
        }
        else // start the jiggle animation
        {
            // The animation starts only on the first tick that playback is seen, not every tick
            // while it plays.
            if (prev_state == false)
            {
                this.animation.Play();
            }
            prev_state = true;
        }
	}
}
