/*
 * Tracks whether this object is inside a battery trigger, which ElectricTriggerController reports.
 * Entering plays "battery_over", and IsInChargeRange exposes the flag to ChargingComponent.
 */
using UnityEngine;

public class ElectricController : MonoBehaviour {
        AnimationController anim_control;
        bool in_battery_range;

	// Use this for initialization
	void Start () {
            anim_control = GetComponent<AnimationController>();
            in_battery_range = false;
	}

        public bool IsInChargeRange()
        {
            return in_battery_range;
        }

        public void OnEnterBatteryRange()
        {
            anim_control.PlayAnimation("battery_over");
            in_battery_range = true;
        }
        
        public void OnExitBatteryRange()
        {
            // Only stops the clip it started, so an animation started in between keeps playing.
            if (anim_control.GetCurrentAnimation() == "battery_over")
            {
                anim_control.StopAnimation();
            }
            in_battery_range = false;
        }
}
