/*
 * Exercises the first-person room: the camera turned by mouse axes through
 * RoomCameraControllerBehavior, items picked up and put back by the hand, and how a held item maps
 * to a screen point and to 2D objects in the level. Shared state lives in static RoomStateInfo
 * fields, which World.Load resets. Tests set SelectedItem both by clicking and by assigning it
 * directly, so the reaction to a changed selection is tested without the ray.
 */
using UnityEngine;
using Xunit;

public class RoomTests
{
    /// <summary>
    /// Looked up by name on each access, so each value reflects the currently loaded level.
    /// </summary>
    static RoomCameraControllerBehavior Room { get { return World.Get<RoomCameraControllerBehavior>("3DCamera"); } }
    static Transform Hand { get { return World.Find("3DPlayer").transform; } }
    static Animation HandAnimation { get { return World.Get<Animation>("3DPlayer"); } }
    static RoomItemBase Item(string name) { return World.Get<RoomItemBase>(name); }

    /// <summary>Puts the item on the ray from the hand along the camera's forward.</summary>
    static void OnTheRay(RoomItemBase item)
    {
        // 0.3 units along the camera's forward from the hand, so a ray from the hand hits the
        // item.
        item.transform.position = Hand.position + World.Find("3DCamera").transform.forward * 0.3f;
    }

    internal static void Click()
    {
        // Pressed for one step and released for the next, so the click is a single press.
        Input.SetKey(KeyCode.Mouse0, true);
        World.Step();
        Input.SetKey(KeyCode.Mouse0, false);
        World.Step(); // taken at the fixed step after the frame
    }

    [Fact]
    public void MouseTurnsTheLockedCameraWithinItsLimitsAndTheYawSetsTheZoom()
    {
        World.LoadPastIntro();
        Transform cam = World.Find("3DCamera").transform;
        Assert.Equal(new Vector2(0, 180), Room.rotation);
        Input.SetAxis("Mouse X", 1);
        World.Step();
        // One unit of Mouse X adds 3 to the target yaw, while the camera itself lags behind.
        Assert.Equal(183, Room.rotation.y);
        Assert.Equal(180.9f, cam.rotation.eulerAngles.y, 1); // 30% of the way
        Input.SetAxis("Mouse X", 50);
        Input.SetAxis("Mouse Y", 50);
        World.Step(3);
        // Three steps at 50 would add 450 to the yaw and pitch; the clamp stops them at -40 and
        // 290, and positive Mouse Y lowers the pitch.
        Assert.Equal(new Vector2(-40, 290), Room.rotation);
        Assert.True(Screen.lockCursor);

        Input.SetKey(KeyCode.Escape, true);
        Input.SetAxis("Mouse X", -50);
        World.Step(3);
        // Escape unlocks the cursor, and while unlocked the mouse no longer turns the camera: the
        // yaw stays at 290.
        Assert.False(Screen.lockCursor);
        Assert.Equal(290, Room.rotation.y);
        Input.SetKey(KeyCode.Escape, false);
        Input.SetButton("SelectObject", true);
        World.Step();
        Assert.True(Screen.lockCursor);
        // Relocking lets the -50 still on the axis act in that same step: 290 - 3 × 50 = 140.
        Assert.Equal(140, Room.rotation.y);

        Input.ResetInputAxes();
        Input.SetAxis("Mouse X", -60);
        Input.SetAxis("Mouse Y", -60);
        World.Step(2);
        // -60 for two steps would give a pitch of 40 + and a yaw of 140 - 360; they clamp at 40
        // and 25.
        Assert.Equal(new Vector2(40, 25), Room.rotation);
        // 155 from 180 clamps to 31: the widest view, 36
        float fov = World.Get<Camera>("3DCamera").fieldOfView;
        World.Step();
        // Each step the field of view moves 5% of the way to its target.
        Assert.Equal(fov + (36 - fov) * 0.05f, World.Get<Camera>("3DCamera").fieldOfView, 3);
        // The hand camera copies the room camera's field of view.
        Assert.Equal(World.Get<Camera>("3DCamera").fieldOfView, World.Get<Camera>("Handcam").fieldOfView);
    }

    [Fact]
    public void ClickPicksUpTheItemOnTheRayAndDeselectPutsItBack()
    {
        World.Load();
        Transform node = World.Find("InteractNode").transform;
        // The node is turned before the intro ends, so the check for the item's restored yaw below
        // starts from a rotated parent.
        node.rotation = Quaternion.Euler(0, 30, 0); // the items' place turned
        World.PastIntro();
        RoomItemBase lighter = Item("lighter");
        Vector3 place = lighter.transform.localPosition;
        OnTheRay(lighter);
        World.Step();
        // Hovering is detected on a plain step, before any click.
        Assert.True(RoomStateInfo.IsHoveringAboveObject);
        Click();
        Assert.Same(lighter, RoomStateInfo.SelectedItem);
        Assert.True(HandAnimation.IsPlaying("idletolighter"));
        // While held the item is on layer 10 and its first child's particles play; putting it back
        // returns it to layer 9 and stops them.
        Assert.Equal(10, lighter.gameObject.layer);
        Assert.True(lighter.transform.GetChild(0).particleSystem.isPlaying);
        World.Step();
        // The move to the hand happens one step after the click, at the hand's local origin.
        Assert.Same(Hand, lighter.transform.parent);
        Assert.Equal(Vector3.zero, lighter.transform.localPosition);
        Assert.False(RoomStateInfo.IsHoveringAboveObject);

        Input.SetButton("DeselectObject", true);
        World.Step();
        Input.SetButton("DeselectObject", false);
        Assert.Null(RoomStateInfo.SelectedItem);
        Assert.True(HandAnimation.IsPlaying("lightertoidle"));
        Assert.Same(node, lighter.transform.parent);
        // The item returns to the node at the local position saved before the test moved it,
        // taking the node's yaw of 30.
        Assert.Equal(place, lighter.transform.localPosition);
        Assert.Equal(30, lighter.transform.rotation.eulerAngles.y, 3);
        Assert.Equal(9, lighter.gameObject.layer);
        Assert.False(lighter.transform.GetChild(0).particleSystem.isPlaying);

        // Assigning SelectedItem directly, without a click, still drives the hand.
        RoomStateInfo.SelectedItem = lighter;
        World.Step(2);
        // Switching straight from the lighter to the magnet puts the lighter back and starts
        // idletomag; the magnet reaches the hand a step later.
        RoomStateInfo.SelectedItem = Item("magnet");
        World.Step();
        Assert.Same(node, lighter.transform.parent);
        Assert.True(HandAnimation.IsPlaying("idletomag"));
        World.Step();
        Assert.Same(Hand, Item("magnet").transform.parent);
    }

    [Fact]
    public void HeldItemsAimAtTheScreenAndPlaceTheirTwoDCounterparts()
    {
        World.LoadPastIntro();
        RoomStateInfo.SelectedItem = Item("lighter");
        // Turns for one step and then resets the input.
        World.Turn(0.3f, 0, 1); // off the centre, so that both axes count
        World.Step(2);
        Assert.True(RoomStateInfo.CursorAimingAtComputerScreen);
        Vector2 aim = RoomStateInfo.ItemScreenPosition;
        Assert.InRange(aim.x, 0.51f, 0.55f);
        Assert.InRange(aim.y, 0.5f, 0.6f);
        // LevelTests.LevelPoint maps the screen position to a level point; lighter_2d must sit at
        // its x and y with z 28.
        Vector3 at = LevelTests.LevelPoint(aim);
        Assert.True((new Vector3(at.x, at.y, 28) - World.Find("lighter_2d").transform.localPosition).magnitude < 1e-4f);
        World.Step(150);
        // After 150 steps the view settles at 25.0625, widened by up to 20% as the aim moves
        // vertically from the centre: at y 0.55 that is 25.0625 × 1.02.
        Assert.Equal(25.0625f * (1 + Mathf.Abs(RoomStateInfo.ItemScreenPosition.y * 2 - 1) * 0.2f), World.Get<Camera>("3DCamera").fieldOfView, 2);

        RoomStateInfo.SelectedItem = Item("magnet");
        World.Step(3);
        MagneticTriggerController magnet = World.Get<MagneticTriggerController>("MagnetTriggerArea");
        Assert.True(magnet.IsActive());
        Assert.Equal(47, magnet.transform.position.z);
        Assert.Equal(LevelTests.LevelPoint(RoomStateInfo.ItemScreenPosition).x, magnet.transform.position.x, 4);
        // Switching to the magnet sends lighter_2d back to (0, 0, 28).
        Assert.Equal(new Vector3(0, 0, 28), World.Find("lighter_2d").transform.localPosition);

        RoomStateInfo.SelectedItem = Item("battery");
        World.Step(3);
        ElectricTriggerController battery = World.Get<ElectricTriggerController>("BatteryTriggerArea");
        Assert.True(battery.IsActive());
        Assert.Equal(48, battery.transform.position.z);
        Assert.False(magnet.IsActive());
        // Only the held item's area is active; the one no longer held is turned off and moved to
        // the origin.
        Assert.Equal(Vector3.zero, magnet.transform.position);

        RoomStateInfo.SelectedItem = Item("cigarette");
        World.Step();
        Assert.False(battery.IsActive());
        Assert.Equal(Vector3.zero, battery.transform.position);
        World.Step(100);
        ParticleSystem smoke = World.Find("smoke").particleSystem;
        aim = RoomStateInfo.ItemScreenPosition;
        Assert.Equal(smoke.particleCount, RoomStateInfo.SmokeList.Count);
        Assert.All(RoomStateInfo.SmokeList, s => Assert.Equal(aim.x, s.ScreenPos.x, 3)); // rising straight up from where it aims
        // Each smoke entry lies from the aim's height up to the screen's top.
        Assert.All(RoomStateInfo.SmokeList, s => Assert.InRange(s.ScreenPos.y, aim.y, 1));

        smoke.transform.rotation = World.Find("3DCamera").transform.rotation * Quaternion.Euler(0, 180, 0); // back towards the eye
        smoke.startSpeed = 1;
        World.Step(75);
        // Turned back towards the eye at speed 1, some particles drift too far and drop out of the
        // list.
        Assert.InRange(RoomStateInfo.SmokeList.Count, 1, smoke.particleCount - 1); // not what drifted over 2 units from the screen

        // a level without the 2D counterparts, nor a burnable that needs the lighter's
        World.Load();
        // Renamed objects cannot be found by name, and the burnable block is turned off.
        foreach (string name in new[] { "MagnetTriggerArea", "BatteryTriggerArea", "lighter_2d" })
            World.Find(name).name = "elsewhere";
        World.Get<BurnableController>("BurnableBlock").enabled = false;
        World.PastIntro();
        foreach (string item in new[] { "magnet", "battery", "lighter" })
        {
            RoomStateInfo.SelectedItem = Item(item);
            // World.Step fails on any logged "Error:", so selecting each item here must run
            // without error.
            World.Step(2);
        }
    }
}
