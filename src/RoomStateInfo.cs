/*
 * Static state shared by the room scripts. The camera controller writes the selection and aiming
 * data, and the hand, the interaction script and the items read it. The cigarette fills SmokeList,
 * which the security camera reads.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// One smoke particle that reached the screen: its 0–1 texture coordinate and its particle size.
/// </summary>
public class Smokefx
{
	public Vector2 ScreenPos;
	public float Size;
}

public static class RoomStateInfo
{
	public static RoomItemBase SelectedItem;
	/// <summary>
	/// Starts true, so the cursor is locked until Escape is pressed.
	/// </summary>
	public static bool LockAndHideMouse = true;
	
	public static bool IsItemInFrontOfScreen;
	public static bool IsHoveringAboveObject = false;

	/// <summary>
	/// Stays true until CameraIntroBehavior ends the intro.
	/// </summary>
	public static bool IsIntroPlaying = true;
	public static Vector2 ItemScreenPosition;
	public static bool CursorAimingAtComputerScreen;

	public static Vector3 centrePivotPoint;
	
	public static List<Smokefx> SmokeList = new List<Smokefx>(64);
	
	
	/// <summary>
	/// Derived from SelectedItem, so clearing SelectedItem is enough to deselect.
	/// </summary>
	public static bool IsItemSelected
	{
		get
		{
			return(SelectedItem!=null);
		}
	}
	
	public static RoomItemTypes Type
	{
		get
		{
			return(SelectedItem!=null?SelectedItem.ItemType:RoomItemTypes.None);
		}
	}
}
