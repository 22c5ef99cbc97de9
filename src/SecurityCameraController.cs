using UnityEngine;

/// <summary>
/// Keeps the 2D level's security camera model aligned with its spotlight, checks whether the 2D
/// player stands in the cone, and lets cigarette smoke dim it.
/// </summary>
public class SecurityCameraController : MonoBehaviour {

	/// <summary>
	/// Per-light arrays indexed in the order matching children were found in Start, at most
	/// MAX_NUM_SPOT_LIGHTS entries.
	/// </summary>
	private struct lsetting
	{
		public Light[] light;
		public float[] cone_length;
		public Color[] color;
	}
	
	/// <summary>
	/// At 0.02 s per fixed step this is about five consecutive steps inside the cone.
	/// </summary>
	private const float TIME_IN_SPOT_UNTIL_RESPAWN = 0.1f; //How long you can stand in the light cone before you respawn
	/// <summary>
	/// Every loop over spotlight_settings runs to this count, so the prefab needs exactly this many
	/// children named "Spotlight".
	/// </summary>
	private const int MAX_NUM_SPOT_LIGHTS = 2;
	
	private Vector3 original_pos;	//Used to keep the camera still
	private Quaternion original_rot;//Used to keep the camera still
	private GameObject security_camera;
	private GameObject spotlight;
	private SecurityCameraBaseController camera_base;
	private float player_time_in_spot;
	private Camera cam_2d;
	private lsetting spotlight_settings;
	
	private int last_number_of_blocks_in_base_range;
	
	private float time_smoke_disabled;
	
	// Use this for initialization
	void Start () {
		security_camera = transform.Find("camera").gameObject;
		spotlight = transform.Find("Spotlight").gameObject;
		camera_base = transform.Find("base").gameObject.GetComponent<SecurityCameraBaseController>();
		spotlight_settings.light = new Light[MAX_NUM_SPOT_LIGHTS];
		spotlight_settings.cone_length = new float[MAX_NUM_SPOT_LIGHTS];
		spotlight_settings.color = new Color[MAX_NUM_SPOT_LIGHTS];
		int i=0;
		// A third child named "Spotlight" would index past the arrays and throw.
		foreach (Transform child in transform)
		{
			if(child.name == "Spotlight")
			{
				spotlight_settings.light[i] = child.GetComponent<Light>();
				spotlight_settings.cone_length[i] = spotlight_settings.light[i].range;
				spotlight_settings.color[i] = spotlight_settings.light[i].color;
				i++;
			}
		}
		
		original_pos = security_camera.transform.position;
		original_rot = security_camera.transform.rotation;
		
		player_time_in_spot = 0;
		
		//Get reference to the 2d camera
		foreach (Camera cam in Camera.allCameras)
		{
			if(cam.name == "2DCamera")
			{
				cam_2d = cam;
			}
		}
	}
	
	Vector3 CalcPosInWorldSpace(Vector2 pos)
	{
		// Depth 20 puts the viewport point on the plane the 2D level is drawn at; viewport x and y
		// run 0..1.
		Vector3 new_pos = cam_2d.ViewportToWorldPoint(new Vector3(pos.x, pos.y, 20));
		
		return new_pos;
	}
	
	/// <summary>
	/// Returns true only while the cigarette is held and at least one smoke particle projected onto
	/// the 2D view lies inside the cone.
	/// </summary>
	bool CheckIfSmokeDisabled()
	{
		if(RoomStateInfo.IsItemSelected == false)
			return false;
		
		if(RoomStateInfo.Type != RoomItemTypes.Cigarette)
			return false;
		
		//Check to see if any of the smoke particles are hitting the spotlight
		for(int i=0; i<RoomStateInfo.SmokeList.Count; ++i)
		{
			Vector3 pos = CalcPosInWorldSpace(RoomStateInfo.SmokeList[i].ScreenPos);

			if( PointInCone(pos) == true)
			{
				return true;
			}
		}
		
		return false;
	}
	
	void FixedUpdate () {
		//Keep the camera still (ie set transform and rotation back to original value)
		security_camera.transform.position = original_pos;
		security_camera.transform.rotation = original_rot;
		
		//Move the camera based on the spotlight (so that the camera is always facing along the spotlight forward direction)
		float angle_to_rotate = Vector3.Angle(security_camera.transform.up, spotlight.transform.forward) - 90;
		security_camera.transform.RotateAround(transform.position, new Vector3(0, 0, -1), angle_to_rotate);
		
		//Check if cigarette smoke hit the spotlight and make it look like it was disabled (if so)
		bool disable_security_cam_light = CheckIfSmokeDisabled();
		
		
		if(disable_security_cam_light == true)
		{
			// Each step smoke touches the cone refills a 0.05 s hold, about two or three fixed
			// steps after the smoke leaves.
			time_smoke_disabled = 0.05f;
		}
		else
		{
			//Keep the light disabled for a short while after the smoke has left the cone
			time_smoke_disabled -= Time.fixedDeltaTime;
			if(time_smoke_disabled > 0)
				disable_security_cam_light = true;
		}
		
		if(disable_security_cam_light == true)
		{
			DebugSystem.Log(DebugSystemName.SecurityCamera, "camera disabled");

			//Hide spotlights - lerp the spotlight range so that the light looks like it is diffusing
			for(int i=0; i<MAX_NUM_SPOT_LIGHTS; ++i)
			{
				//Change color to dark
				Color dark_color = new Color(0.4f, 0.4f, 0.4f);
				spotlight_settings.light[i].color = dark_color;
				
				//Lerp the range of the light so that it looks like the light is diffusing
				float new_range = spotlight_settings.light[i].range;
				
				// Shrinks the range by 10 units per second down to a floor of 2.5, so a range of
				// 12 takes 0.95 s to reach the floor.
				new_range -= 10*Time.fixedDeltaTime;
				if(new_range < 2.5f)
					new_range = 2.5f;

				spotlight_settings.light[i].range = new_range;
			}
			
		}
		else
		{
			//Bring back the colour and range saved in Start once the smoke has gone
			for(int i=0; i<MAX_NUM_SPOT_LIGHTS; ++i)
			{
				spotlight_settings.light[i].color = spotlight_settings.color[i];
				spotlight_settings.light[i].range = spotlight_settings.cone_length[i];
			}
		}
		
		
		//Check to see if the player has stood in the spot light for too long and respawn the player if so
		// - Does not check if disabled by the cigarette as that has priority!
		if(!disable_security_cam_light && PointInCone(GameObject.Find("2DPlayer").transform.position) == true)
		{
			player_time_in_spot += Time.fixedDeltaTime;
			
			// Respawn repeats every step while the player stays in the cone; the sound only
			// restarts once it has finished.
			if(player_time_in_spot >= TIME_IN_SPOT_UNTIL_RESPAWN)
			{
				GameObject.Find("2DPlayer").GetComponent<GameCharacter>().StartRespawnAtCurrentCheckpoint();
				if(!audio.isPlaying)
				{
					audio.Play();
				}
			}
		}
		else
		{
			player_time_in_spot = 0;
		}
		
		//Check to see if any blocks have been destroyed and disable if so
		int num_blocks_in_range = camera_base.GetNumBlocksInRange();
		// Fires only on a drop from a nonzero count, so a base that starts with no blocks in range
		// never destroys the camera.
		if(last_number_of_blocks_in_base_range > 0 && num_blocks_in_range < last_number_of_blocks_in_base_range)
		{
			//Disable the security camera
			Destroy(this.gameObject);
		}
		last_number_of_blocks_in_base_range = num_blocks_in_range;
		// The base count is cleared each step so the next step sees only blocks found since then.
		camera_base.ResetBlocksInRange();
	}
	
	/// <summary>
	/// Tests the point in the XY plane only; z is dropped from both the offset and the camera
	/// direction.
	/// </summary>
	bool PointInCone(Vector3 pos)
	{
		//Use the camera's right vector as the direction of the cone
		bool point_in_light = false;
		
		Vector3 line_between_player_and_lightsource = pos - transform.position;
		line_between_player_and_lightsource.z = 0;
		
		float line_length = line_between_player_and_lightsource.magnitude;
		Vector3 line_between_player_and_lightsource_norm = Vector3.Normalize(line_between_player_and_lightsource);
		
		Vector3 camera_up = security_camera.transform.right;
		camera_up.z = 0;
		
		float dot_product = Vector3.Dot(line_between_player_and_lightsource_norm, camera_up);
		// Acos gives 0..pi, so the lower bound never excludes anything; a 60 degree spot angle
		// accepts up to 30 degrees off axis.
		float player_angle_to_lightsource = Mathf.Acos(dot_product);
		
		float cone_angle = spotlight.GetComponent<Light>().spotAngle;
		float cone_angle_radians = (Mathf.PI/180) * cone_angle;
		
		float range = spotlight.GetComponent<Light>().range;
		
		if(player_angle_to_lightsource >= -cone_angle_radians/2.0f && 
		   player_angle_to_lightsource <= cone_angle_radians/2.0f)
		{
			//Check to see if player is within the range of the light
			if(line_length <= range)
			{
				point_in_light = true;
			}
		}
		
		return(point_in_light);
	}
	
}
