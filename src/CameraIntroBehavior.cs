/*
 * Ends the room intro: FinishUpdate restores the room camera's starting rotation, raises the hand
 * camera to depth 2 and clears RoomStateInfo.IsIntroPlaying.
 */
using UnityEngine;

public class CameraIntroBehavior : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void FinishUpdate () {
		RoomCameraControllerBehavior camController = (RoomCameraControllerBehavior)FindObjectOfType(typeof(RoomCameraControllerBehavior));
		
		camController.rotation = camController.initRotaton;
		camController.HandCam.camera.depth = 2;
		
		RoomStateInfo.IsIntroPlaying = false;
	}
	
	void Update()
	{
		
	}
}
