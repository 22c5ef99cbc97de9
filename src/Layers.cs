using UnityEngine;


public class Layers
{
    // Keep these in sync with Tags
    public static readonly string World_2D = "2D Layer";
    /// <summary>
    /// Values are layer names as strings, not numeric layer indices.
    /// </summary>
    public static readonly string World_3D = "3D Layer";
}
