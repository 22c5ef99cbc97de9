/*
 * Checks that the ladder debug channel writes only while its entry in the DebugSettings on
 * _Management is active and that component exists, and that DebugSystem.Assert writes only for a
 * false condition.
 */
using System;
using UnityEngine;
using Xunit;

public class DebugTests
{
    static void SwitchLadder(bool on)
    {
        foreach (DebugSystemState state in World.Get<DebugSettings>("_Management").DebugSystems)
            if (state.name == DebugSystemName.Ladder)
                state.active = on;
    }

    static string EnterLadder()
    {
        // The output returned is that of the one step after the player moves from x 16 to x 19.
        World.Place(16);
        World.Step(2);
        World.Place(19);
        return World.Output(() => World.Step());
    }

    [Fact]
    public void LadderChannelWritesOnlyWhileSwitchedOn()
    {
        World.LoadPastIntro();
        SwitchLadder(true);
        Assert.Contains("player at ladder", EnterLadder());
        SwitchLadder(false);
        Assert.DoesNotContain("player at ladder", EnterLadder());

        SwitchLadder(true);
        // With the settings component destroyed, the channel stays silent even though its entry
        // was switched on.
        UnityEngine.Object.Destroy(World.Get<DebugSettings>("_Management"));
        World.Step();
        Assert.DoesNotContain("player at ladder", EnterLadder());
    }

    [Fact]
    public void AssertWritesItsMessageOnlyWhenFalse()
    {
        World.LoadPastIntro();
        // The message is formatted with its arguments, prefixed with "Error: " and ended with a
        // newline.
        Assert.Equal("Error: no 7 found" + Environment.NewLine, World.Output(() => DebugSystem.Assert(false, "no {0} found", 7)));
        Assert.Equal("", World.Output(() => DebugSystem.Assert(true, "no {0} found", 7)));
    }
}
