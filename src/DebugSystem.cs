using UnityEngine;

/// <summary>
/// Writes messages on the channels that the active DebugSettings switch on, and failed asserts;
/// with no DebugSettings in the scene nothing is written.
/// </summary>
public class DebugSystem
{
	
	private static DebugSystem _instance = null;
	private DebugSettings Settings;
	
	public static DebugSystem Instance
    {
        get
        {
            // Null once the settings' object is gone, e.g. after a level load.
            if (_instance == null || _instance.Settings == null)
                return null;
            return _instance;
        }
    }
	
	public static void Log (DebugSystemName type, string message)
	{
        Log(type, message, new object[0]);
	}
    public static void Log(DebugSystemName type, string message, object obj1)
    {
        Log(type, message, new object[] { obj1 });
    }
    public static void Log(DebugSystemName type, string message, object obj1, object obj2)
    {
        if (Instance == null)
            return;
        Log(type, message, new object[] { obj1, obj2 });
    }

    public static void Log(DebugSystemName type, string message, object obj1, object obj2, object obj3)
    {
        Log(type, message, new object[] { obj1, obj2, obj3 });
    }
    public static void Log(DebugSystemName type, string message, params object[] obj)
    {
        if (Instance == null)
            return;
        foreach (DebugSystemState state in Instance.Settings.DebugSystems)
        {
            if (state.name == type && state.active)
            {
                Debug.Log("[" + type + "] " + string.Format(message, obj));
                return;
            }
        }
    }

    public static void SetActiveSettings(DebugSettings debugSettings)
    {
        _instance = new DebugSystem();
        _instance.Settings = debugSettings;
    }

    public static bool BreakOnAssert()
    {
        return Instance != null && Instance.Settings.BreakOnAssert;
    }

    /// <summary>
    /// Callers still evaluate their arguments before the call.
    /// </summary>
    public static void Assert(bool condition, string format, params object[] obj)
    {
        if (!condition && Instance != null)
            Debug.LogError(string.Format(format, obj));
    }

    internal static bool LoadVeldeliaTestLevel()
    {
        return Instance != null && Instance.Settings.LoadVeldeliaTestLevel;
    }
}
