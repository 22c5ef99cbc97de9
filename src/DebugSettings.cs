/*
 * Holds inspector switches for debug output: an on/off entry per channel, assert and level-loading
 * flags, and two user name strings. Every channel starts off, so nothing is logged until one is
 * ticked. DebugSystem.Log writes a message if any entry for its channel is active.
 */
using UnityEngine;


[System.Serializable]
public class UserNames
{
    public string Name1;
    public string Name2;
}
[System.Serializable]
public class DebugSystemState
{
    public DebugSystemState(DebugSystemName name, bool active)
    {
        this.name = name;
        this.active = active;
    }

    public DebugSystemName name;
    public bool active;
};

/// <summary>
/// Inspector switches for debugging; Start hands them to DebugSystem.
/// </summary>
public class DebugSettings : MonoBehaviour
{
    public bool StartAtScreen = false;
    public bool BreakOnAssert = false;
    public bool LoadVeldeliaTestLevel = false;
    public UserNames user;

  public   DebugSystemState[]  DebugSystems = new DebugSystemState[] { 
		new DebugSystemState(DebugSystemName.ScreenInteractionSystem, false),
		new DebugSystemState(DebugSystemName.PlatformerCamera, false),
		new DebugSystemState(DebugSystemName.PlatformerPlayer, false),
		new DebugSystemState(DebugSystemName.Ladder, false),
		new DebugSystemState(DebugSystemName.MovingPlatform, false),
		new DebugSystemState(DebugSystemName.MagneticSystem, false),
        new DebugSystemState(DebugSystemName.AnimationSystem, false),
        new DebugSystemState(DebugSystemName.SecurityCamera, false),
        new DebugSystemState(DebugSystemName.PlatformerPlayerAnimation, false),
	};

    void Start()
    {
        // Until this runs, DebugSystem has no settings, so logs and failed asserts raised earlier
        // are dropped.
        DebugSystem.SetActiveSettings(this);
    }

    void Update()
    {
    }

    

}
