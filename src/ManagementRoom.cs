using UnityEngine;

public class ManagementRoom : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		
		// Without the persistent management object this scene was loaded directly, so the first
		// scene is loaded instead.
		if(GameObject.Find("/_Management")== null)
		{
			Application.LoadLevel(0);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
