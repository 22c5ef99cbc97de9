/*
 * On Awake, loads the scenes at build indices 4 and 1, in that order, on top of the current one;
 * the flag starts false on each instance.
 */
using UnityEngine;

public class SceneManagement : MonoBehaviour {

    private bool platformer_loaded = false;

	void Awake () 
    {
        // default platformer level 
        if (platformer_loaded == false)
        {
            
           Application.LoadLevelAdditive(4);
           platformer_loaded = true;
           Application.LoadLevelAdditive(1);
            
        }
    }
    void Update()
    {
    }
}
