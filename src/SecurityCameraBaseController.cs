/*
 * Counts stay callbacks from BreakableBlockController colliders in this trigger. The count grows
 * each physics step a block remains and only drops through ResetBlocksInRange, so it reflects
 * callbacks since the last reset.
 */
using UnityEngine;

public class SecurityCameraBaseController : MonoBehaviour {
        int blocks_in_range;
        // Use this for initialization
        void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

        public int GetNumBlocksInRange()
        {
            return blocks_in_range;
        }

        public void ResetBlocksInRange()
        {
            blocks_in_range = 0;
        }

        void OnTriggerStay(Collider other)
        {
            if (other.GetComponent<BreakableBlockController>() == null)
            {
                return;
            } 
            blocks_in_range++;
        }


}
