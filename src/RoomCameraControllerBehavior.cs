/*
 * Runs the room's first-person view. Mouse motion turns the 3D camera within clamped angles, and
 * the field of view widens the further the view turns from yaw 180. Each fixed step a ray is cast
 * from the hand, or from the held item, along the camera's forward direction. Its results select
 * items on click, set the screen-aiming flag and screen texture position, and set the hover flag,
 * all in RoomStateInfo. Update only records mouse-down, so that FixedUpdate can consume it.
 */
using UnityEngine;

public class RoomCameraControllerBehavior : MonoBehaviour {

	private GameObject Cam3D;
	public GameObject HandCam;
	private GameObject computerScreen;
	
	public Vector3 Cam3DZoom = new Vector3(0, 0, 0);
	
	/// <summary>
	/// Pitch in x and yaw in y, in degrees. Start adds the camera's starting Euler angles to it.
	/// </summary>
	public Vector2 rotation = new Vector2(0, 0);
	public float MouseLookAccelerationMultiplier = 3.0f;
	
	public float MaxVerticalAngle = 60;
	
	public Vector2 MaxAngle = new Vector2(40.0f, 290);
	public Vector2 MinAngle = new Vector2(-40.0f, 25);
	
	
	public float zoomMultiplier = 15;
	public float minZoom = 11.0f;
	public float maxZoom = 36;
	public float minDistZoom = 15;
	public float maxDistZoom = 31.0f;
	public float ZoomSpeed = 0.05f;
	
	public float offsetpointercast = 0.01f;
	
	public GameObject InteractNode;
	
	private GameObject Hand;
	private Vector3 handOffset = new Vector3(0.0f, 0.0f, 0.0f);
	
	/// <summary>
	/// Snapshot of rotation taken at the end of Start. CameraIntroBehavior restores it.
	/// </summary>
	public Vector2 initRotaton;
	
	bool zoomedState = false;
	int zoomedStateInterval = 0;
	// A click is seen once per rendered frame, so Update keeps it for the next fixed step.
	bool mouse_clicked = false;
	
	// Use this for initialization
	void Start () {

		RoomStateInfo.SelectedItem = null;
		RoomStateInfo.IsItemInFrontOfScreen = false;
		RoomStateInfo.ItemScreenPosition = Vector2.zero;

		// Objects are found by name. A missing one leaves a null that later steps dereference.
		Cam3D = GameObject.Find("3DCamera");
		HandCam = GameObject.Find("Handcam");
		Hand = GameObject.Find("3DPlayer");
		computerScreen = GameObject.Find("computerScreen");
		Screen.lockCursor = true;
		rotation.x += Cam3D.transform.rotation.eulerAngles.x;
		rotation.y += Cam3D.transform.rotation.eulerAngles.y;

		initRotaton = rotation;

	}
	
	void RotateCamera()
	{
		// Mouse Y is negated so that moving the mouse up lowers pitch.
		rotation += new Vector2(-Input.GetAxis("Mouse Y"), Input.GetAxis("Mouse X"))*MouseLookAccelerationMultiplier;
		
		rotation.x = Mathf.Clamp(rotation.x, MinAngle.x, MaxAngle.x);
		rotation.y = Mathf.Clamp(rotation.y, MinAngle.y, MaxAngle.y);

		// These extra clamps narrow the range further. Pitch stays within ±MaxVerticalAngle, and
		// yaw within the fixed 25–290 on top of MinAngle and MaxAngle.
		rotation.x = (rotation.x<-MaxVerticalAngle)?-MaxVerticalAngle:rotation.x;
		rotation.x = (rotation.x>MaxVerticalAngle)?MaxVerticalAngle:rotation.x;
		rotation.y = Mathf.Clamp(rotation.y, 25, 290);
		
		// Yaw about world up is applied before pitch about the right axis. Lerping by 0.3 smooths
		// the turn.
		Cam3D.transform.rotation = Quaternion.Lerp( Cam3D.transform.rotation,
													Quaternion.AngleAxis(rotation.y, Vector3.up) * Quaternion.AngleAxis(rotation.x, Vector3.right),
													0.3f);
		
		
		// While looking around, the hand eases back to its rest position and any accumulated hand
		// offset is cleared.
		Hand.transform.localPosition = Vector3.Lerp(Hand.transform.localPosition, Vector3.zero, 0.4f);
		handOffset=Vector3.zero;
	}
	
	void MoveHand()
	{
		// Aims the camera at the screen and moves the hand by the summed mouse delta, divided by
		// 20.
		Cam3D.transform.LookAt(computerScreen.transform);
		
		handOffset += new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0)/20f;
		
		Hand.transform.localPosition = handOffset;
	}

	void FixedUpdate () {
		
		//This is where the shortcut is to press escape during setup
		if(Input.GetKey(KeyCode.Escape))
			RoomStateInfo.LockAndHideMouse = false;
		else if (Input.GetButton("SelectObject"))
			RoomStateInfo.LockAndHideMouse = true;
		
		// Escape unlocks the cursor and the SelectObject button relocks it. Camera turning only
		// happens while the cursor is locked.
		Screen.lockCursor = (RoomStateInfo.LockAndHideMouse);
		if(RoomStateInfo.LockAndHideMouse)
		{
			RotateCamera();
		}
		
		// Field of view comes from the distance of (pitch, yaw) from (0, 180). At rotation (0,180)
		// the distance 0 clamps to 15, and 15/16·15+11 gives about 25.1. At (0,290) the distance
		// 110 clamps to 31, giving 40.06, which is capped at 36.
		Vector2 distFrom3DCamFacing = rotation - new Vector2(0, 180);
		float angle = distFrom3DCamFacing.magnitude;
		
		float modifier = 1;
		if(RoomStateInfo.IsItemSelected && RoomStateInfo.CursorAimingAtComputerScreen)
		{
			// ItemScreenPosition.y is a 0–1 texture coordinate. At y=0.5 the modifier is 1, and at
			// 0 or 1 it is 1.2. This widens the view up to 20% when a held item nears the screen
			// edge.
			modifier = 1 + Mathf.Abs(RoomStateInfo.ItemScreenPosition.y*2-1)*0.2f;
		}
		
		
		angle = Mathf.Clamp(angle, minDistZoom, maxDistZoom);
		angle /= (maxDistZoom - minDistZoom);
		angle = Mathf.Clamp(angle*zoomMultiplier + minZoom, minZoom, maxZoom);


		angle *= modifier;
		
		Cam3D.camera.fieldOfView = Mathf.Lerp(Cam3D.camera.fieldOfView, angle, ZoomSpeed);
		HandCam.camera.fieldOfView = Cam3D.camera.fieldOfView;


		Ray ray;
		// The ray starts at the hand, or at the held item with a small per-type upward lift, and
		// always points along the camera's forward direction.
		if(!RoomStateInfo.IsItemSelected)
			ray = new Ray(Hand.transform.position, Cam3D.transform.forward);
		else if(RoomStateInfo.SelectedItem.ItemType == RoomItemTypes.Battery)
			ray = new Ray(RoomStateInfo.SelectedItem.transform.position + ((new Vector3(0.0f, 0.01f, 0.0f))), Cam3D.transform.forward);
		else if(RoomStateInfo.SelectedItem.ItemType == RoomItemTypes.Cigarette)
			ray = new Ray(RoomStateInfo.SelectedItem.transform.position + ((new Vector3(0.0f, 0.0f, 0.0f))), Cam3D.transform.forward);
		else if(RoomStateInfo.SelectedItem.ItemType == RoomItemTypes.Lighter)
            ray = new Ray(RoomStateInfo.SelectedItem.transform.position + ((new Vector3(0.0f, 0.1f, 0.0f))), Cam3D.transform.forward);
		else if(RoomStateInfo.SelectedItem.ItemType == RoomItemTypes.Magnet)
            ray = new Ray(RoomStateInfo.SelectedItem.transform.position + ((new Vector3(0.0f, 0.01f, 0.0f))), Cam3D.transform.forward);
		else
			ray = new Ray(Hand.transform.position, Cam3D.transform.forward);
		
		RaycastHit hit;
		// The hit result is unchecked; hit.collider stays null when nothing is hit.
		Physics.Raycast(ray, out hit);
		Debug.DrawRay(ray.origin, ray.direction*2);

		
		RaycastHit screenhit;
		// A second cast against only the screen's mesh collider, up to 10 units, supplies texture
		// coordinates.
		bool hitscreen = computerScreen.GetComponent<MeshCollider>().Raycast(ray, out screenhit, 10.0f);
		
		// Cleared every step, so the flag only holds while the current ray reaches the screen.
		RoomStateInfo.CursorAimingAtComputerScreen = false;
		
		RoomItemBase collidedObj = null;
		if (hit.collider!=null)
		{

			collidedObj = (RoomItemBase)hit.collider.GetComponent(typeof(RoomItemBase));
			
			
			// A click selects only when the ray hits a RoomItemBase. The click flag is cleared
			// below either way, so a missed click is not kept.
			if (collidedObj!=null && mouse_clicked)
			{
				RoomStateInfo.SelectedItem = collidedObj;
			}
			
			if(hitscreen)
			{
				RoomStateInfo.CursorAimingAtComputerScreen = true;
				
				
				if(RoomStateInfo.IsItemSelected)
				{
					//compute point in screen given texture cord
					RoomStateInfo.ItemScreenPosition = screenhit.textureCoord;
				}
			}
		}
		mouse_clicked = false;
		
		
		// This runs after selection, so a held deselect button wins over a click in the same step.
		if( Input.GetButton("DeselectObject"))
		{
			RoomStateInfo.SelectedItem = null;
		}
		
		
		
		// Hovering is set when the ray's item equals an InteractNode child other than the selected
		// one.
		RoomStateInfo.IsHoveringAboveObject = false;
		foreach(Transform child in InteractNode.transform)		
		{
			RoomItemBase otherObj = (RoomItemBase)child.GetComponent(typeof(RoomItemBase));
			if (otherObj==RoomStateInfo.SelectedItem)
			{
			} else if(otherObj==collidedObj) {
				RoomStateInfo.IsHoveringAboveObject = true;
			}
		}
		
		CameraZoomer();
	}
	
	/// <summary>
	/// Key-down is read in Update because a fixed step can miss it. FixedUpdate resets the flag.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Mouse0))
			mouse_clicked = true;
	}
	
	void CameraZoomer()
	{
	}
}
