using UnityEngine;

// returning to halo style savepoints, when they character enter the checkpoint (inside the box?)
// we'll play a nice animation / sound / light effect
// when the player dies / hits a different checkpoint, we'll set everything back to blue
public class CheckpointController : MonoBehaviour
{
    public Color BaseLightColor = Color.blue;
    public Color TargetLightColor = Color.green;
    /// <summary>
    /// Lerp fraction applied each frame, not a duration.
    /// </summary>
    public float BlinkSpeed = 0.5f; // % per tick, flash yellow for a 1/2 second when you hit a checkpoint

    GameCharacter character;
    public bool DefaultCheckpoint;
    
    Light light;
    int tick;

    void Start()
    {
        this.character = GameObject.Find("2DPlayer").GetComponent<GameCharacter>();
        this.light = this.transform.FindChild("Light").light;
        this.light.color = this.BaseLightColor;
        
        if (this.DefaultCheckpoint == true)
        {
            // The first checkpoint seen becomes active whatever its position, so a default
            // checkpoint must register before the player reaches any other.
            this.character.OnEnterCheckpoint(this.gameObject);
        }
    }

    // fade out color
    void Update()
    {
        if (this.character.IsThisActivecheckpoint(this.gameObject))
        {
            // Counts frames: frames below 50 lerp toward the target color, frames from 50 lerp
            // back to the base; at 100 the modulo resets to 0 and the blink repeats.
            this.tick++;

            // have both checkpoint and crystal blink out at different timings
            if (this.tick < 50)
            {
                this.light.color = Color.Lerp(this.light.color, this.TargetLightColor, this.BlinkSpeed);
                this.renderer.material.color = Color.Lerp(this.renderer.material.color, this.TargetLightColor, this.BlinkSpeed);
            }
            else
            {
                this.light.color = Color.Lerp(this.light.color, this.BaseLightColor, this.BlinkSpeed);
                this.renderer.material.color = Color.Lerp(this.renderer.material.color, Color.white, this.BlinkSpeed);
                this.tick %= 100;
            }
        }
        else
        {
            this.light.color = Color.Lerp(this.light.color, this.BaseLightColor, this.BlinkSpeed);
            this.renderer.material.color = Color.Lerp(this.renderer.material.color, Color.white, this.BlinkSpeed);
        }
    }

    // play a success animtion on entry
    void OnTriggerEnter(Collider other)
    {
        // prebug for non character hits
        if (other.GetComponent<GameCharacter>() == null)
        {
            return;
        }

        // checkpoints poll the "game character" for the checkpoints they've hit before
        bool success = this.character.OnEnterCheckpoint(this.gameObject);
        if (success == true)
        {
            this.GetComponent<AnimationController>().PlayAnimation("activate");

            // play a sound
            this.audio.Play();
        }
    }
}
