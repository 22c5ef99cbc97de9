/*
 * Reports ElectricController objects entering and leaving this trigger, so their charge range
 * follows physical overlap. Battery pickup and drop only toggle is_active, which IsActive reports.
 * The range notifications run whatever the flag's value.
 */
using UnityEngine;

public class ElectricTriggerController : MonoBehaviour {
        bool is_active;
	// Use this for initialization
	void Start () {
            is_active = true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

        public void OnPickupBattery()
        {
            is_active = true;
             
         }

        public void OnDropBattery()
        {
            is_active = false;
        }

        public bool IsActive()
        {
            return is_active;
        }

        void OnTriggerEnter(Collider other)
        {
            ElectricController ec = other.GetComponent<ElectricController>();
            if (ec == null)
            {
                return;
            }
            ec.OnEnterBatteryRange();
        }

        void OnTriggerExit(Collider other)
        {
            ElectricController ec = other.GetComponent<ElectricController>();
            if (ec == null)
            {
                return;
            }
            ec.OnExitBatteryRange();
        }

}
