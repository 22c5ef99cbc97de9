/*
 * Checks start-up: loading any level alone ends in level 0 with the management object, player and
 * room present; the player ignores input until the intro ends; and Program.Main runs typed lines
 * from standard input.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Theory]
    [InlineData(0)]
    [InlineData(4)]
    [InlineData(1)]
    public void AnyLevelLoadedAloneBecomesLevelZeroWithThePlatformerAndTheRoom(int level)
    {
        World.Load(level);
        // Whichever level is asked for, level 0 is the one in place afterwards.
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(World.Find("/_Management"));
        Assert.NotNull(World.Find("2DPlayer"));
        Assert.NotNull(World.Find("3DCamera"));
    }

    [Fact]
    public void PlayerIgnoresInputUntilTheIntroEnds()
    {
        World.Load();
        World.Step();
        RoomCameraControllerBehavior room = World.Get<RoomCameraControllerBehavior>("3DCamera");
        Vector2 start = room.initRotaton;
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Mouse X", 1);
        World.Step(45);
        Assert.True(RoomStateInfo.IsIntroPlaying);
        Assert.Equal(10, World.Player.transform.position.x);
        // The room camera moves during the intro even though the player has not moved from x 10.
        Assert.NotEqual(start, room.rotation);
        Assert.Equal(1, World.Get<Camera>("Handcam").depth);

        World.Step(5);
        Assert.False(RoomStateInfo.IsIntroPlaying);
        // When the intro ends the room's rotation goes back to its start and the hand camera's
        // depth goes from 1 to 2.
        Assert.Equal(start, room.rotation);
        Assert.Equal(2, World.Get<Camera>("Handcam").depth);
        World.Step(10);
        // Horizontal has been held since before the intro ended, so 10 more steps carry the player
        // past x 10.3.
        Assert.True(World.Player.transform.position.x > 10.3f);
    }

    [Fact]
    public void TheStartPlaysTypedLinesAndMovesThePlayerRightAfterTheIntro()
    {
        TextReader savedIn = Console.In;
        // Three typed lines, and the blank line is expected to print nothing, which leaves two
        // output lines.
        Console.SetIn(new StringReader("60\n\n30 Horizontal=1\n"));
        string output;
        // Console.In is restored in the finally block, so later tests read real standard input
        // again.
        try { output = World.Output(() => Assert.Equal(0, Program.Main())); }
        finally { Console.SetIn(savedIn); }
        string[] lines = output.Trim().Split('\n');
        Assert.Equal(2, lines.Length);
        Assert.EndsWith(" player=(10.00, 0.00, 30.00) anim=idle item=None", lines[0].TrimEnd());
        Assert.EndsWith(" player=(11.68, 0.00, 30.00) anim=running item=None", lines[1].TrimEnd());
    }
}
