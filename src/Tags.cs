using UnityEngine;

public class Tags
{
    // Keep these in sync with Layers

    public static readonly string Room = "Room";
    /// <summary>
    /// Strings must match the tags defined in the project exactly.
    /// </summary>
    public static readonly string Platformer = "Platformer";
}
