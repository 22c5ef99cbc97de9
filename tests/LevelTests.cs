/*
 * Tests the 2D level itself. It covers checkpoints and their saved text, the security camera's
 * cone catching the player and the respawn, and smoke from the room's cigarette blinding that
 * camera. It also checks the 2D camera with its parallax layers and a message trigger. ScreenCoord
 * and LevelPoint convert between points 20 in front of the 2D camera and texture coordinates of
 * the screen, and ItemTests uses ScreenCoord to place items.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static GameObject Active { get { return World.Field<GameObject>(World.Player.GetComponent<GameCharacter>(), "active_checkpoint"); } }

    static float FadeAlpha()
    {
        return ((Texture2D)World.Find("FadePlane").renderer.material.mainTexture).GetPixel(0, 0).a;
    }

    [Fact]
    public void DefaultCheckpointIsActiveFromStartAndOnlyOneFartherRightReplacesIt()
    {
        World.Load();
        World.Step();
        GameObject first = World.Find("DefaultCheckpoint"), second = World.Find("Checkpoint2");
        Assert.Same(first, Active);
        Assert.True(World.Get<Animation>("game_saved_text").isPlaying);
        // Over 20 steps the active checkpoint's light turns green while the other stays blue.
        World.Step(20);
        Light firstLight = first.transform.Find("Light").light, secondLight = second.transform.Find("Light").light;
        Assert.Equal(Color.green.g, firstLight.color.g, 2);
        Assert.Equal(Color.blue, secondLight.color);
        World.Step(40);
        Assert.False(World.Get<Animation>("game_saved_text").isPlaying);

        // Reaching Checkpoint2 at x 50, farther right, makes it active, with its activate
        // animation, its sound and the saved text.
        World.Place(50);
        World.Step(2);
        Assert.Same(second, Active);
        Assert.Equal("activate", World.Animation("Checkpoint2"));
        Assert.True(second.audio.isPlaying);
        Assert.True(World.Get<Animation>("game_saved_text").isPlaying);
        World.Step(20);
        Assert.Equal(Color.green.g, secondLight.color.g, 2);
        Assert.Equal(Color.blue.b, firstLight.color.b, 2);

        // After going back to x 12 and then to x 50 again, the active checkpoint stays and neither
        // checkpoint plays its sound.
        second.audio.Stop();
        World.Place(12);
        World.Step(2);
        World.Place(50);
        World.Step(2);
        Assert.Same(second, Active);
        Assert.False(second.audio.isPlaying);
        Assert.False(first.audio.isPlaying);
    }

    [Fact]
    public void CaughtInACameraConeRespawnsAtTheActiveCheckpoint()
    {
        World.LoadPastIntro();
        World.Place(45);
        World.StepUntil(GameCharacterState.START_CAUGHT, 6); // 0.1 s in the cone
        Assert.Equal("caught", World.Animation());
        World.Step(50);
        Assert.Equal(0.5f, FadeAlpha(), 1); // black over 2 s
        World.StepUntil(GameCharacterState.END_CAUGHT, 200);
        // The player respawns at (12, 0) at the level's depth, with the screen fully black.
        Assert.Equal(new Vector3(12, 0, Scenes.Depth), World.Player.transform.position);
        Assert.Equal(1, FadeAlpha());
        World.StepUntil(GameCharacterState.IDLE, 26);
        World.Step(25);
        Assert.Equal(0.5f, FadeAlpha(), 1); // clear over 1 s
    }

    [Fact]
    public void NoRespawnWithoutACheckpointOrDuringOne()
    {
        World.LoadPastIntro();
        GameCharacter character = World.Player.GetComponent<GameCharacter>();
        // With no active checkpoint, the cone does not catch the player.
        World.SetField(character, "active_checkpoint", null);
        World.Place(45);
        World.Step(20);
        Assert.Equal(GameCharacterState.IDLE, World.State);

        World.SetField(character, "active_checkpoint", World.Find("Checkpoint2"));
        World.Step(2);
        Assert.Equal(GameCharacterState.START_CAUGHT, World.State);
        World.Step(10);
        // 0.22 is eleven 0.02 s steps, counted from a catch that began within the first two steps.
        Assert.Equal(0.22f, World.Field<float>(character, "caught_time"), 3); // not restarted
    }

    /// <summary>Half the width and height that the 2D camera sees at depth 20.</summary>
    static Vector2 HalfView()
    {
        // fieldOfView is the vertical angle in degrees. Multiplied by π/360 it is half that angle
        // in radians, and its tangent times 20 is the half height at depth 20. The half width
        // scales that by the screen's aspect.
        float halfHeight = (float)Math.Tan(World.Get<Camera>("2DCamera").fieldOfView * Math.PI / 360) * 20;
        return new Vector2(halfHeight * Screen.width / Screen.height, halfHeight);
    }

    /// <summary>Where on the screen's texture a point of the 2D level shows, through the 2D camera at depth 20.</summary>
    public static Vector2 ScreenCoord(Vector3 world)
    {
        Vector2 half = HalfView();
        Vector3 c = World.Find("2DCamera").transform.position;
        // A point at the camera's x and y gives (0.5, 0.5), and one half-width to the right gives
        // an x of 1.
        return new Vector2(0.5f + (world.x - c.x) / (2 * half.x), 0.5f + (world.y - c.y) / (2 * half.y));
    }

    /// <summary>The point of the 2D level, at depth 20, that shows at that texture coordinate of the screen.</summary>
    public static Vector3 LevelPoint(Vector2 coord)
    {
        Vector2 half = HalfView();
        // The inverse of ScreenCoord: (0.5, 0.5) gives the camera's position moved 20 along z.
        return World.Find("2DCamera").transform.position + new Vector3((coord.x * 2 - 1) * half.x, (coord.y * 2 - 1) * half.y, 20);
    }

    /// <summary>
    /// The cigarette picked up from the table, the view turned back to the screen and then left by the
    /// mouse for the steps given; the player then stands in the security camera's cone, the 2D camera over it.
    /// </summary>
    static void SmokeTurnedLeft(int steps)
    {
        World.LoadPastIntro();
        World.Turn(0.3f, -1, 9);
        World.Step(40);
        // The click picks up the cigarette, which the next check confirms as the selected type.
        RoomTests.Click();
        Assert.Equal(RoomItemTypes.Cigarette, RoomStateInfo.Type);
        World.Turn(-0.3f, 1, 9);
        World.Turn(-0.5f, 0, steps);
        World.Step(100); // the view settles, and the smoke from before it did has gone
        World.PlaceInView(45);
    }

    [Fact]
    public void SecurityCameraFacesItsSpotlightIsBlindedBySmokeAndGoesWithItsBlock()
    {
        SmokeTurnedLeft(4); // the smoke shows above x 41, behind the camera
        World.StepUntil(GameCharacterState.START_CAUGHT, 6);

        SmokeTurnedLeft(2); // the smoke shows above x 43, down into the cone
        Transform model = World.Find("SecurityCamera").transform.Find("camera");
        Vector3 spot = World.Find("SecurityCamera").transform.Find("Spotlight").forward;
        // The spotlight points along the camera model's right axis to within 0.1 degree.
        Assert.True(Vector3.Angle(model.right, spot) < 0.1f);
        World.Step();
        Assert.NotEmpty(RoomStateInfo.SmokeList);
        Assert.All(RoomStateInfo.SmokeList, smoke => Assert.Equal(0.05f, smoke.Size));
        // The lights are the camera's second and third children. In smoke they turn grey and lose
        // range, from 6 to 5.8 in the first step, and 30 steps later they hold at 2.5 while the
        // player stays uncaught.
        Light[] lights = { World.Find("SecurityCamera").transform.GetChild(1).light, World.Find("SecurityCamera").transform.GetChild(2).light };
        foreach (Light light in lights)
        {
            Assert.Equal(new Color(0.4f, 0.4f, 0.4f), light.color);
            Assert.Equal(5.8f, light.range, 3);
        }
        World.Step(30);
        Assert.Equal(2.5f, lights[0].range);
        Assert.Equal(GameCharacterState.IDLE, World.State);

        RoomStateInfo.SelectedItem = null; // the smoke goes, and the lights come back
        // Three steps after the smoke goes, the lights are white with range 6 again, and the cone
        // catches the player.
        World.Step(3);
        foreach (Light light in lights)
        {
            Assert.Equal(Color.white, light.color);
            Assert.Equal(6, light.range);
        }
        World.StepUntil(GameCharacterState.START_CAUGHT, 6);

        // Exploding the BreakableBlock removes the security camera within three steps.
        World.Get<BreakableBlockController>("BreakableBlock").StartExplosion();
        World.Step(3);
        Assert.Null(World.Find("SecurityCamera"));
    }

    [Fact]
    public void TwoDCameraEasesToThePlayerSnapsFromAfarAndTheParallaxFollows()
    {
        World.LoadPastIntro();
        Transform cam = World.Find("2DCamera").transform;
        World.Place(15, 2);
        World.Step();
        // Both numbers fit a camera that started under the player at (10, 0) and covers 2.2% of
        // the gap in one step: 10 + 5 × 0.022 and 2 × 0.022.
        Assert.Equal(10.11f, cam.position.x, 3);
        Assert.Equal(0.044f, cam.position.y, 3);
        Assert.Equal(10, cam.position.z);
        Vector3 c = cam.position;
        // Background follows the camera fully, Middle by 0.9 in x and Front01 by 0.95, both by 0.8
        // in y and 5 higher. Their copies sit 40 further right.
        Assert.Equal(new Vector3(c.x, c.y + 5, 60), World.Find("Background").transform.position);
        Assert.Equal(new Vector3(c.x * 0.9f, c.y * 0.8f + 5, 55), World.Find("Middle").transform.position);
        Assert.Equal(new Vector3(c.x * 0.95f + 40, c.y * 0.8f + 5, 53), World.Find("Front01").transform.position);
        GameObject copy = World.Find("Middle01");
        Assert.Equal(c.x * 0.9f + 40, copy.transform.position.x, 3);

        // From far away the camera snaps to the player, and the Middle01 copy is kept rather than
        // made again.
        World.Place(150);
        World.Step();
        Assert.Equal(new Vector3(150, 0, 10), cam.position);
        Assert.Same(copy, World.Find("Middle01"));
        Assert.Same(copy, World.Field<GameObject>(World.Get<ParallaxBackgroundController>("2DCamera"), "middle_copy"));
    }

    [Fact]
    public void MessageTriggerPlaysItsSoundOnTheFirstEntryOnly()
    {
        World.LoadPastIntro();
        AudioSource sound = World.Get<AudioSource>("msgTrigger");
        World.Place(15);
        // The first entry writes "a" and plays the sound; the second writes "bb" and plays
        // nothing.
        Assert.Contains("a", World.Output(() => World.Step()).Split(Environment.NewLine));
        Assert.True(sound.isPlaying);
        sound.Stop();
        World.Place(13);
        World.Step(2);
        World.Place(15);
        Assert.Contains("bb", World.Output(() => World.Step()).Split(Environment.NewLine));
        Assert.False(sound.isPlaying);
    }
}
