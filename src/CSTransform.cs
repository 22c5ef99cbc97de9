using UnityEngine;

/// <summary>
/// Extension methods that change one world-space axis of a Transform.
/// </summary>
public static class CSTransform
{
	// Sets X position of the Transform.
	public static void SetX(this Transform transform, float x)
	{
		// Position is a struct copy, so a whole new vector is assigned; the other two axes keep
		// their values.
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
	
	// Sets Y position of the Transform.
	public static void SetY(this Transform transform, float y)
	{
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}
}
