/*
 * Plays the end of the game: the credits trigger at x 60, the fullscreen and room fades, and the
 * final door. The door fades both views to white and loads level 0 again. Timing is counted in
 * 0.02 s steps, and the room fade is read through CameraFade's private texture field.
 */
using UnityEngine;
using Xunit;

public class EndingTests
{
    [Fact]
    public void CreditsStopThePlayerScrollTheTextAndTakeTheCode()
    {
        World.LoadPastIntro();
        Transform cam = World.Find("2DCamera").transform;
        Material text = World.Find("credits_text").renderer.material;
        // Cleared first, so that its later turning true shows the credits set it.
        RoomStateInfo.LockAndHideMouse = false;
        World.Place(60);
        // Five steps in, the camera's near clip plane is already 0.5, but the state changes only
        // on the sixth step.
        World.Step(5);
        Assert.Equal(0.5f, cam.camera.nearClipPlane);
        Assert.NotEqual(GameCharacterState.CREDITS, World.State);
        World.Step();
        Assert.Equal(GameCharacterState.CREDITS, World.State);
        Assert.Equal("idle", World.Animation());

        // Horizontal input during the credits leaves the player at x 60.
        Input.SetAxis("Horizontal", 1);
        Vector3 c = cam.position;
        float scrolled = text.mainTextureOffset.y;
        World.Step();
        Assert.Equal(60, World.Player.transform.position.x);
        // The text scrolls 0.01 a second, so one 0.02 s step adds 0.0002 to its offset.
        Assert.Equal(scrolled + 0.01f * 0.02f, text.mainTextureOffset.y, 6);
        // Each step the camera moves a tenth of the way toward the fixed point (140.5713,
        // 24.10423).
        Assert.Equal(c.x + (140.5713f - c.x) * 0.1f, cam.position.x, 3);
        Assert.Equal(c.y + (24.10423f - c.y) * 0.1f, cam.position.y, 3);
        Assert.False(RoomStateInfo.LockAndHideMouse);
        Assert.False(cam.animation.isPlaying);

        // 46 steps into the credits, the mouse is locked and the camera's EndingCameraIn clip has
        // begun.
        World.Step(45);
        Assert.True(RoomStateInfo.LockAndHideMouse);
        Assert.True(cam.animation.IsPlaying("EndingCameraIn"));
        Assert.Equal(60, World.Player.transform.position.x);
    }

    [Fact]
    public void FadesStopAtTheirColourAndAnInstantFadeHolds()
    {
        World.LoadPastIntro();
        FullscreenFading fading = World.Get<FullscreenFading>("2DCamera");
        CameraFade roomFading = World.Get<CameraFade>("3DCamera");
        Color red = new Color(1, 0, 0, 0); // as clear as before, only red
        fading.StartFade(red, 0.5f);
        roomFading.StartFade(red, 0.5f);
        World.Step(30);
        // After 30 steps, longer than their 0.5 s, both fades sit exactly on the target colour,
        // alpha 0 included.
        Assert.Equal(red, PlaneColour());
        Assert.Equal(red, World.Field<Texture2D>(roomFading, "m_FadeTexture").GetPixel(0, 0));

        fading.StartFade(new Color(0, 0, 0, 1), 2);
        World.Step(10);
        // A zero-length fade to white replaces the two-second fade still running, and it still
        // holds ten steps later.
        fading.StartFade(Color.white, 0);
        World.Step(10);
        Assert.Equal(Color.white, PlaneColour());
    }

    static Color PlaneColour() { return ((Texture2D)World.Find("FadePlane").renderer.material.mainTexture).GetPixel(0, 0); }

    [Fact]
    public void TheDoorOpensBothViewsFadeToWhiteAndTheGameStartsAgain()
    {
        World.LoadPastIntro();
        GameObject player = World.Player;
        World.Get<Animation>("2DCamera").Play("EndingCameraIn");
        Animation door = World.Get<Animation>("FinalDoor_RotationPivot");
        int steps = 0;
        // Counts the steps until the door's animation starts, giving up at 60.
        for (; steps < 60 && !door.isPlaying; steps++)
            World.Step();
        Assert.InRange(steps, 50, 51); // at the end of the 1 s clip
        // 49 more steps, just under a second, and the room fade is still clear.
        World.Step(49);
        Texture2D roomFade = World.Field<Texture2D>(World.Get<CameraFade>("3DCamera"), "m_FadeTexture");
        Assert.Equal(0, roomFade.GetPixel(0, 0).a);
        World.Step(76);
        // 1.5 s into fades to white over 3 s and over 8 s
        Assert.InRange(((Texture2D)World.Find("FadePlane").renderer.material.mainTexture).GetPixel(0, 0).a, 0.49f, 0.51f);
        Assert.InRange(roomFade.GetPixel(0, 0).a, 0.18f, 0.19f);
        // The room fade's green rises together with its alpha.
        Assert.Equal(roomFade.GetPixel(0, 0).a, roomFade.GetPixel(0, 0).g);

        // steps resumes at 125, the count since the door started (49 + 76), and runs until the
        // first player object reads as destroyed.
        for (steps = 125; steps < 260 && player; steps++)
            World.Step();
        Assert.InRange(steps, 250, 252); // 5 s after the door opened
        // Loading level 0 again puts a new player at x 10 and a new 3D camera in place.
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(10, World.Player.transform.position.x);
        Assert.NotNull(World.Find("3DCamera"));
    }
}
