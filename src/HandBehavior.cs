/*
 * Drives the first-person hand each fixed step from the shared RoomStateInfo. When an item is
 * selected, the hand picks it up with a matching animation, moves to a holding pose and keeps the
 * item parented at a per-type offset. When nothing is selected, any held item is dropped and the
 * hand drifts to an idle pose, pushed forward while the cursor hovers over a pickable item. A
 * debounced hidden state follows whether the cursor aims at the computer screen, and it decides
 * which of the two target positions is used.
 */
using UnityEngine;

public class HandBehavior : MonoBehaviour {

	public float SelectMoveLerpPercentage = 0.4f;
	public float SelectRotateLerpPercentage = 0.4f;
	public float HandMoveLerpPercentage = 0.1f;
	
	public Vector3 handNormalPosition = new Vector3(0, -0.22f, 0.53f);
	public Vector3 handHidePosition = new Vector3(0, -0.2f, 0.8f);
	public Vector3 handScreenWItemPosition = new Vector3(0, -0.1f, 0.84f);
	public Vector3 handHoldingItemPosition = new Vector3(0, -0.09f, 0.4f);
	public Vector3 handRotationIdle = new Vector3(-12, -90, 0); // <- it's 90 here because its being look at something which ruins the model's intended roation

	public Vector3 handInFrontOfPickable = new Vector3(0, 0.22f, 0.7f);
	RoomItemBase selected = null;
	int isAttracting = 0;
	
	/// <summary>
	/// Follows RoomStateInfo.CursorAimingAtComputerScreen with a delay and picks the screen or
	/// off-screen target position.
	/// </summary>
	bool hiddenstate = false;
	/// <summary>
	/// Counts down fixed steps while hiddenstate disagrees with the cursor state, and is refilled
	/// to 5 whenever they agree.
	/// </summary>
	int hiddenstateinterval = 0;
	
	public Vector3 BatteryPos = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 BatteryRot = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 CigarettePos = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 CigaretteRot = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 LighterPos = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 LighterRot = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 MagnetPos = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 MagnetRot = new Vector3(0.0f, 0.0f, 0.0f);
	
	// Use this for initialization
	void Start () 
	{
		// Plays every clip on this hand at 3.5 times normal speed.
		foreach(AnimationState state in animation)
		{
			state.speed = 3.5f;
		}
	}
	
	/// <summary>
	/// Needs a non-null selected item. It plays the clip that returns from that item's pose to
	/// idle, then PlaceBack returns the item to its spot. Clearing selected lets the next step take
	/// the empty-hand branch or pick up a new item.
	/// </summary>
	void DropCurrent()
	{
		switch(selected.ItemType)
		{
		case RoomItemTypes.Battery:
			animation.Play("battoidle");
			break;
		case RoomItemTypes.Cigarette:
			animation.Play("cigtoidle");
			break;
		case RoomItemTypes.Lighter:
			animation.Play("lightertoidle");
			break;
		case RoomItemTypes.Magnet:
			animation.Play("magtoidle");
			break;
		default:
			animation.Play ("idle");
			break;
		}
		selected.PlaceBack();
		selected = null;
	}
	
	/// <summary>
	/// Gives the held item's local offset and rotation for its type. Any other type gets a zero
	/// offset and a zero rotation vector, which becomes the identity quaternion. The rotation is
	/// built as X, then Y, then Z axis turns.
	/// </summary>
	void GetValues(out Vector3 locPos, out Quaternion quat)
	{
		locPos = Vector3.zero;
		Vector3 vect = Vector3.zero;
		switch(selected.ItemType)
		{
		case RoomItemTypes.Battery:
			locPos = BatteryPos;
			vect = BatteryRot;
			break;
		case RoomItemTypes.Cigarette:
			locPos = CigarettePos;
			vect = CigaretteRot;
			break;
		case RoomItemTypes.Lighter:
			locPos = LighterPos;
			vect = LighterRot;
			break;
		case RoomItemTypes.Magnet:
			locPos = MagnetPos;
			vect = MagnetRot;
			break;
		}
		quat = Quaternion.AngleAxis(vect.x, Vector3.right) *
						Quaternion.AngleAxis(vect.y, Vector3.up) * 
						Quaternion.AngleAxis(vect.z, Vector3.forward); 
	}
	
	void FixedUpdate () 
	{
		if(RoomStateInfo.IsItemSelected)
		{
			// Selecting a different item while one is held drops the old one first, so the same
			// step picks up the new one below.
			if (selected!=null && selected != RoomStateInfo.SelectedItem)
			{
				DropCurrent();
			}
			
			if (selected==null)
			{
				// Takes the item over from the shared state, resets the attraction counter and
				// tells the item it is being picked up.
				selected = RoomStateInfo.SelectedItem;
				isAttracting = 0;
				selected.PickingUp();
				
				switch(selected.ItemType)
				{
				case RoomItemTypes.Battery:
					animation.Play ("idletobat");
					break;
				case RoomItemTypes.Cigarette:
					animation.Play ("idletocig");
					break;
				case RoomItemTypes.Lighter:
					animation["idletolighter"].speed = 3.5f;
					animation.Play("idletolighter");
					break;
				case RoomItemTypes.Magnet:
					animation.Play("idletomag");
					break;
				}
			}
			else if (selected==RoomStateInfo.SelectedItem)
			{
				Vector3 locPos;
				Quaternion quat;
				GetValues(out locPos, out quat);
				
				// While hidden, the hand reaches forward to the screen-with-item spot instead of
				// the normal holding spot.
				if(hiddenstate)
					transform.localPosition = Vector3.Lerp(transform.localPosition, handScreenWItemPosition, HandMoveLerpPercentage);
				else
					transform.localPosition = Vector3.Lerp(transform.localPosition, handHoldingItemPosition, HandMoveLerpPercentage);
				
				// While the counter is positive, the item is also lerped toward the hand's world
				// pose, one step less each call. At zero it is just held at its offset.
				if (isAttracting>0)
				{
					selected.Holding(transform, locPos, quat);
					selected.transform.position = Vector3.Lerp(selected.transform.position, transform.position, SelectMoveLerpPercentage);			
					selected.transform.rotation = Quaternion.Lerp(selected.transform.rotation, transform.rotation * quat, SelectRotateLerpPercentage);
					--isAttracting;
				}
				else if(isAttracting==0)
				{
					selected.Holding(transform, locPos, quat);
				}
				
			}
		}
		else if (selected!=null)
		{
			DropCurrent();
		}
		else
		{
			// With nothing selected or held, the hand eases toward its idle or hidden position.
			Vector3 additionalPos = Vector3.zero;
			
			// Hovering a pickable item adds a forward and upward offset to either target.
			if(RoomStateInfo.IsHoveringAboveObject)
				additionalPos += handInFrontOfPickable;

			if(hiddenstate)
				transform.localPosition = Vector3.Lerp(transform.localPosition, handHidePosition + additionalPos, HandMoveLerpPercentage);
			else
				transform.localPosition = Vector3.Lerp(transform.localPosition, handNormalPosition + additionalPos, HandMoveLerpPercentage);
			
			// Slerps 20% of the way each step toward the idle rotation built in X, Y, Z order.
			transform.localRotation = Quaternion.Slerp( transform.localRotation, 
														Quaternion.AngleAxis(handRotationIdle.x, Vector3.right) *
														Quaternion.AngleAxis(handRotationIdle.y, Vector3.up) * 
														Quaternion.AngleAxis(handRotationIdle.z, Vector3.forward),
														0.2f);
		}
		
		
		// Debounce: hiddenstate flips only after the cursor state has differed for 5 straight
		// steps. The counter starts at 0, so the first disagreement flips it at once.
		if(hiddenstate != RoomStateInfo.CursorAimingAtComputerScreen)
		{
			--hiddenstateinterval;
			if(hiddenstateinterval <= 0)
			{
				hiddenstate = RoomStateInfo.CursorAimingAtComputerScreen;
				hiddenstateinterval = 5;
			}
		}
		else
		{
			hiddenstateinterval = 5;
		}
	}
}
