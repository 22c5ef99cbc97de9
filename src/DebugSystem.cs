using UnityEngine;

/// <summary>
/// Every logging, settings and assert call here does nothing, so messages and asserts have no
/// effect at runtime.
/// </summary>
public class DebugSystem
{
	
	private static DebugSystem _instance = null;
	private DebugSettings Settings;
	
	public static DebugSystem Instance
    {
        get
        {
            // Always null.
            return null;
        }
    }
	
	public static void Log (DebugSystemName type, string message)
	{
	}
    public static void Log(DebugSystemName type, string message, object obj1)
    {
    }
    public static void Log(DebugSystemName type, string message, object obj1, object obj2)
    {
        if (Instance == null)
            return;
    }

    public static void Log(DebugSystemName type, string message, object obj1, object obj2, object obj3)
    {
    }
    public static void Log(DebugSystemName type, string message, params object[] obj)
    {
    }

    public static void SetActiveSettings(DebugSettings debugSettings)
    {
    }

    /// <summary>
    /// Always false, so callers never break on an assert.
    /// </summary>
    public static bool BreakOnAssert()
    {
        return false;
    }

    /// <summary>
    /// The condition is never checked, though callers still evaluate their arguments before the
    /// call.
    /// </summary>
    public static void Assert(bool condition, string format, params object[] obj)
    {
    }

    internal static bool LoadVeldeliaTestLevel()
    {
        return false;
    }
}
