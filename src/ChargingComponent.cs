/*
 * Charges up while the ElectricController on the same object reports charge range, and drives
 * sound and animation from that charge. Charge time grows by the physics step while in range. Once
 * it passes ChargingTime, both targets are clicked a single time. When out of range with
 * IsUnloading set, the charge drains and the targets are unclicked. AudioSource pitch and volume,
 * and the charging animation's frame, all follow current_charge_time, so the component needs an
 * AudioSource, an ElectricController and an AnimationController.
 */
using UnityEngine;

public class ChargingComponent : MonoBehaviour {
        public GameObject Target;
        public GameObject Target2;
	public float ChargingTime;
        public bool IsUnloading;
        public float StartAudioPitch = 0.5f;
        public float AudioPitchMultiplier = 1.0f;
        
        /// <summary>
        /// Seconds of accumulated charge; clamped to ChargingTime at the top and to 0 while
        /// unloading. Out of range without IsUnloading it keeps its value.
        /// </summary>
        private float current_charge_time;

        private ElectricController electric_controller;
        private AnimationController anim_control;

        public string ChargingAnimation;
        public string IdleAnimation;
        /// <summary>
        /// Makes the targets get clicked once per charge cycle; only the unloading branch clears it
        /// again.
        /// </summary>
        private bool fully_charged = false;

	// Use this for initialization
	void Start () {
            electric_controller = GetComponent<ElectricController>();
            anim_control = GetComponent<AnimationController>();
            current_charge_time = 0.0f;
            audio.Play();
	}
	
	void FixedUpdate () {
            audio.pitch = 0.5f + current_charge_time;
            // After full charge, a non-unloading charger fades its sound out by 0.005 per physics
            // step, so volume 1.0 reaches 0 after 200 steps.
            if (fully_charged && audio.isPlaying && !IsUnloading)
            {
                audio.volume -= 0.005f;
            }
            if (electric_controller.IsInChargeRange())
            {
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
                // Example: StartAudioPitch 0.5, multiplier 1 and 1.2 s of charge give pitch 1.7.
                audio.pitch = StartAudioPitch + current_charge_time * AudioPitchMultiplier;
                current_charge_time += Time.fixedDeltaTime;
                if (current_charge_time > ChargingTime)
                {
                    if (!fully_charged)
                    {
                        if (Target)
                        {
                            ClickHandler.OnClickHandler(Target);
                        }
                        if (Target2)
                        {
                            ClickHandler.OnClickHandler(Target2);
                        }
                    }
                    // Clamping keeps the frame fraction below at most 1 and makes unloading start
                    // from a full charge.
                    current_charge_time = ChargingTime;
                    fully_charged = true;
                }
            }
            else if(IsUnloading)
            {
                current_charge_time -= Time.fixedDeltaTime;
                // Targets are unclicked on the first unloading step, not when the charge reaches
                // zero.
                if (fully_charged)
                {
                    if (Target != null)
                    {
                        ClickHandler.OnUnclickHandler(Target);
                    }
                    if (Target2 != null)
                    {
                        ClickHandler.OnUnclickHandler(Target2);
                    }
                    fully_charged = false;
                }
                if (current_charge_time < 0.0f)
                {
                    current_charge_time = 0.0f;
                }
            }
            if (electric_controller.IsInChargeRange())
            {
                if (anim_control.GetCurrentAnimation() != ChargingAnimation)
                {
                    anim_control.StartAnimationNoUpdate(ChargingAnimation);
                }
            }
            else 
            {
                // The idle animation returns only once the charge is fully drained, so a partly
                // charged unit keeps the charging clip.
                if (current_charge_time <= 0.0f)
                {
                    if (anim_control.GetCurrentAnimation() != IdleAnimation)
                    {
                        anim_control.PlayAnimation(IdleAnimation);
                    }
                }
            }
            if (anim_control.GetCurrentAnimation() == ChargingAnimation)
            {
                // Maps the charge fraction onto frames: ChargingTime 2, charge 1 and 11 frames
                // give (int)(0.5 * 10) = frame 5.
                float fs = current_charge_time / ChargingTime;
                anim_control.SetFrame((int)(fs * (anim_control.GetNumFrames() - 1)));
            }
	}
}
