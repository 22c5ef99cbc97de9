using UnityEngine;

public class BreakableBlockController : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
    
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Removes the whole block at once, with no effect or delay.
    /// </summary>
    public void StartExplosion()
    {
        Destroy(this.gameObject);
    }

}
