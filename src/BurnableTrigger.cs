/*
 * Tracks which breakable and burnable objects are inside this trigger collider, in two fixed
 * arrays of ten slots. BurnableController reads and clears these arrays when its block explodes.
 * OnTriggerEnter files an object into the first empty slot, and OnTriggerExit empties the slot
 * holding it. When all ten slots are taken, a new object is not recorded.
 */
using UnityEngine;

public class BurnableTrigger : MonoBehaviour {

    GameObject[] breakables_in_range = new GameObject[10];
    GameObject[] burnables_in_range = new GameObject[10];

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public GameObject[] GetBreakablesObjectsInRange()
    {
        // Returns the live array, so a caller that nulls a slot changes this trigger's state.
        return breakables_in_range;
    }
    public GameObject[] GetBurnableObjectsInRange()
    {
        return burnables_in_range;
    }

    void OnTriggerEnter(Collider other)
    {
        BreakableBlockController breakable = other.GetComponent<BreakableBlockController>();
        BurnableController burnable = other.GetComponent<BurnableController>();
        
        if(breakable == null && burnable == null)
        {    
            return;
        }

        // An object with both components is stored only among the breakables.
        if(breakable != null)
        {
            for(int i = 0; i < breakables_in_range.Length; i ++)
            {
                if(breakables_in_range[i] == null)
                {
                    breakables_in_range[i] = other.gameObject;
                    return;
                }
            }
        }
        else if(burnable != null)
        {
            for(int i = 0; i < burnables_in_range.Length; i ++)
            {
                if(burnables_in_range[i] == null)
                {
                    burnables_in_range[i] = other.gameObject;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Breakables and burnables are cleared on exit; both arrays have the same length.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        BreakableBlockController breakable = other.GetComponent<BreakableBlockController>();
        for(int i = 0; i < breakables_in_range.Length; i ++)
        {
            // Only the first matching slot is cleared, whichever array it is in.
            if(breakables_in_range[i] == other.gameObject)
            {
                breakables_in_range[i] = null;
                return;
            }
            if(burnables_in_range[i] == other.gameObject)
            {
                burnables_in_range[i] = null;
                return;
            }
        }
    }
}
