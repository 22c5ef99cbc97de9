using UnityEngine;

/// <summary>
/// Load the first scene when level is not loaded from the menu.
/// </summary>
public class ManagementPlatformer : MonoBehaviour {
        // Use this for initialization
        void Awake()
        {
            // Without a _Management root object the scene was opened directly, so scene 0 is
            // loaded instead.
            if (GameObject.Find("/_Management") == null)
            {
                Application.LoadLevel(0);
            }
        }


        // Update is called once per frame
        void Update()
        {

        }
    }
