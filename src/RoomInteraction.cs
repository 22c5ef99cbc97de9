using UnityEngine;

public class RoomInteraction : MonoBehaviour {

	private Camera cam_2d;
	private GameObject lighter2d;
	private GameObject magnet_trigger_area;
	private GameObject electric_trigger_area;
	MagneticTriggerController magnet;
	ElectricTriggerController battery;
	// Use this for initialization
	void Start () {

		// The last camera named 2DCamera wins.
		foreach(Camera cam in Camera.allCameras)
		{
			if(cam.name == "2DCamera")
			{
				cam_2d = cam;
			}
		}

		lighter2d = GameObject.Find ("lighter_2d");
		magnet_trigger_area = GameObject.Find ("MagnetTriggerArea");
		electric_trigger_area = GameObject.Find ("BatteryTriggerArea");		
		if(magnet_trigger_area)
		{
			magnet = magnet_trigger_area.GetComponent<MagneticTriggerController>();
		}
		if(electric_trigger_area)
		{
			battery = electric_trigger_area.GetComponent<ElectricTriggerController>();
		}
	}

	void FixedUpdate () {
		//Get references to objects without rebooting.
		if(magnet_trigger_area == null)
		{
			magnet_trigger_area = GameObject.Find ("MagnetTriggerArea");
		}
		if(electric_trigger_area == null)
		{
			electric_trigger_area = GameObject.Find ("BatteryTriggerArea");
		}
		 
		if(magnet_trigger_area != null)
		{
			magnet = magnet_trigger_area.GetComponent<MagneticTriggerController>();
		}
		if(electric_trigger_area != null)
		{
			battery = electric_trigger_area.GetComponent<ElectricTriggerController>();
		}

		//Release items that are not selected
		RoomItemTypes selectedType = RoomItemTypes.None;
		// None when nothing is held, so every type below takes its reset path.
		if(RoomStateInfo.IsItemSelected)
		{
			selectedType = RoomStateInfo.SelectedItem.ItemType;
		}

		
		// Each type is either updated or reset on every step, so switching items releases the
		// previous one on the next step.
		if(selectedType == RoomItemTypes.Battery)
		{
			BatteryUpdateSelected();
			
		}else{
			ResetUpdateBattery ();
		}
		
		
		if(selectedType == RoomItemTypes.Lighter)
		{
			LighterUpdateSelected();
		}else{
			ResetUpdateLighter();
		}
		
		
		if(selectedType == RoomItemTypes.Magnet)
		{
			MagnetUpdateSelected();
		}else{
			ResetUpdateMagnet();
		}
		
		
		if(selectedType == RoomItemTypes.Cigarette)
		{
			CigaretteUpdateSelected();
		}else{
			ResetUpdateCigarette();
		}
	}
	
	/// <summary>
	/// Acts only while the battery is active, so the drop and move to the origin happen once per
	/// release.
	/// </summary>
	void ResetUpdateBattery()
	{
		if(battery)
		{
			if(battery.IsActive())
			{
				battery.OnDropBattery();

				battery.transform.position = new Vector3(0, 0, 0);
			}
		}
	}

	void ResetUpdateCigarette()
	{
		
	}

	void ResetUpdateMagnet()
	{
		if(magnet)
		{
			if(magnet.IsActive())
			{
				magnet.OnDropMagnet();

				magnet.transform.position = new Vector3(0, 0, 0);
			}
		}
	}

	void ResetUpdateLighter()
	{
		if(lighter2d == null)
			return;

		// Returns x and y to 0 but reuses the world z as the local z.
		lighter2d.transform.localPosition = new Vector3(0, 0, lighter2d.transform.position.z);
	}
	
	void CigaretteUpdateSelected()
	{		
	}

	/// <summary>
	/// The first step activates the magnet area. After that it is placed at the cursor with z set
	/// to 47, and forces are applied every step.
	/// </summary>
	void MagnetUpdateSelected()
	{
		if(magnet_trigger_area == null)
			return;

		// First pickup the magnet, causing it to get a mangetic area attached
		MagneticTriggerController magnet = magnet_trigger_area.GetComponent<MagneticTriggerController>();
		if(magnet.IsActive() == false)
			magnet.OnPickupMagnet();
		
		//Place the magnet in the correct location
		Vector3 pos = CalcCursorPosInWorldSpace();
		pos.z = 47;
		magnet_trigger_area.transform.position = pos;

		magnet_trigger_area.GetComponent<MagneticTriggerController>().ApplyMagnetForces();
	}
	
	/// <summary>
	/// ItemScreenPosition holds screen texture coordinates, used here as viewport coordinates 20
	/// units in front of the 2D camera. For example (0.5, 0.5) maps onto that camera's centre line.
	/// </summary>
	Vector3 CalcCursorPosInWorldSpace()
	{
		Vector3 pos = cam_2d.ViewportToWorldPoint(new Vector3(RoomStateInfo.ItemScreenPosition.x, RoomStateInfo.ItemScreenPosition.y, 20));
		return pos;
	}
	
	void LighterUpdateSelected()
	{
		if(lighter2d == null)
			return;

		Vector3 pos = CalcCursorPosInWorldSpace ();
		pos.z = 28;
		lighter2d.transform.localPosition = pos;
	}
	

	
	/// <summary>
	/// Activates the electric area once, then puts the battery at the cursor with world z set to
	/// 48.
	/// </summary>
	void BatteryUpdateSelected()
	{
		if(battery == null)
			return;

		// First pickup the battery, causing it to get an electric area attached
		if(battery.IsActive() == false)
			battery.OnPickupBattery();
		
		//Place the battery in the correct location
		Vector3 pos = CalcCursorPosInWorldSpace();
		pos.z = 48;
		battery.transform.position = pos;
	}
}
