/*
 * Tests the room items acting on the 2D level: the lighter burning blocks that explode, the fire
 * and explosion pools, the magnet pulling magnetic bodies, and the battery charging a pad. It also
 * covers pressure plates and moving platforms. An item acts when it is selected in RoomStateInfo
 * with a screen position taken from LevelTests.ScreenCoord, and it is taken away by setting the
 * selection to null. Extra bodies are 0.4 boxes with a rigidbody at the level's depth.
 */
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>Past the intro, with the player and the 2D camera at x.</summary>
    static void ViewFrom(float x)
    {
        World.LoadPastIntro();
        World.PlaceInView(x);
    }

    /// <summary>The room item held and aimed where the 2D level's point shows on the screen.</summary>
    static void HoldAt(string item, float x, float y)
    {
        World.Get<RoomCameraControllerBehavior>("3DCamera").enabled = false;
        RoomStateInfo.SelectedItem = World.Get<RoomItemBase>(item);
        RoomStateInfo.ItemScreenPosition = LevelTests.ScreenCoord(new Vector3(x, y, 0));
    }

    static GameObject Body(string name, float x, float y, float mass)
    {
        GameObject body = new GameObject(name);
        body.transform.position = new Vector3(x, y, Scenes.Depth);
        body.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        body.AddComponent<Rigidbody>().mass = mass;
        return body;
    }

    /// <summary>
    /// This is null while the block has no fire taken from the pool.
    /// </summary>
    static GameObject Fire(GameObject block) { return World.Field<GameObject>(block.GetComponent<BurnableController>(), "fire_particle"); }

    [Fact]
    public void LighterBurnsABlockThatExplodesBreakingAndPushingWhatIsNear()
    {
        ViewFrom(35);
        GameObject block = World.Find("BurnableBlock");
        GameObject heavy = Body("heavy", 34, 0.5f, 1), light = Body("light", 40, 0.5f, 0.5f);
        HoldAt("lighter", 37, 0.7f);
        World.Step(2);
        Assert.True((new Vector3(37, 0.7f, 28) - World.Find("lighter_2d").transform.position).magnitude < 1e-4f);
        GameObject fire = Fire(block);
        // A lit block takes a fire from the pool, moves it under Platformer/__Runtime to (37, 0.5)
        // at depth 45, and plays its burning sound.
        Assert.Same(World.Find("Platformer/__Runtime").transform, fire.transform.parent);
        Assert.True(fire.particleSystem.isPlaying);
        Assert.Equal(new Vector3(37, 0.5f, 45), fire.transform.position);
        Assert.Same(block.GetComponent<BurnableController>().BurningEffect, block.audio.clip);
        Assert.True(block.audio.isPlaying);

        // The block burns for 25 steps after the lighter is first held and explodes on the 26th.
        // Its collider goes off, its body turns kinematic, and its fire stops and returns to (0,
        // 0, 45).
        World.Step(23);
        Assert.True(block.collider.enabled);
        World.Step();
        Assert.False(block.collider.enabled);
        Assert.True(block.rigidbody.isKinematic);
        Assert.True(block.animation.isPlaying);
        Assert.Contains(block.audio.clip, block.GetComponent<BurnableController>().ExplodeEffects);
        Assert.False(fire.particleSystem.isPlaying);
        Assert.Equal(new Vector3(0, 0, 45), fire.transform.position);
        // The pooled explosion moves to the block, and the blast pushes nearby bodies, lifting the
        // heavy one.
        GameObject explosion = World.Find("Explosion_Particle");
        Assert.Equal(block.transform.position, explosion.transform.position);
        Assert.True(explosion.particleSystem.isPlaying);
        Assert.True(heavy.rigidbody.velocity.y > 0);
        Assert.Equal(0.02f, light.rigidbody.velocity.magnitude / heavy.rigidbody.velocity.magnitude, 3); // 1% over half the mass
        World.Step();
        // The explosion destroys the BreakableBlock within a step.
        Assert.Null(World.Find("BreakableBlock"));
        Assert.True(explosion.animation.isPlaying);

        // 25 steps later the block object remains, but without its BurnableController.
        World.Step(25);
        Assert.Null(block.GetComponent<BurnableController>());
        Assert.NotNull(World.Find("BurnableBlock"));
    }

    [Fact]
    public void FireGoesOutWhenTheLighterLeavesAndAnExplosionIgnitesTheBurnablesInRange()
    {
        ViewFrom(35);
        GameObject block = World.Find("BurnableBlock");
        GameObject neighbour = (GameObject)Object.Instantiate(block), passing = (GameObject)Object.Instantiate(block);
        neighbour.transform.position = new Vector3(35.9f, 0.5f, Scenes.Depth);
        passing.transform.position = new Vector3(37, 1.8f, Scenes.Depth);
        HoldAt("lighter", 37, 0.5f);
        World.Step(10);
        // passing sits near the lit block only while it burns. It is moved off before any blast,
        // so it is never ignited, as the later check shows.
        passing.transform.position = new Vector3(20, 0.5f, Scenes.Depth); // out of range again
        GameObject fire = Fire(block);
        // Taking the lighter away before the explosion returns the fire to the pool, stops the
        // sound and resets over_time to 0.
        RoomStateInfo.SelectedItem = null;
        World.Step(2);
        Assert.Null(Fire(block));
        Assert.False(fire.particleSystem.isPlaying);
        Assert.False(block.audio.isPlaying);
        Assert.Equal(0, World.Field<float>(block.GetComponent<BurnableController>(), "over_time"));

        // Relit from zero, the block again explodes within 26 steps.
        HoldAt("lighter", 37, 0.5f);
        World.Step(26);
        Assert.False(block.collider.enabled);
        RoomStateInfo.SelectedItem = null;
        // 14 steps after the blast, the neighbour, still in range, is burning but standing. It
        // goes off 12 steps later.
        World.Step(14);
        Assert.True(neighbour.collider.enabled);
        Assert.True(Fire(neighbour).particleSystem.isPlaying);
        Assert.Null(Fire(passing));
        World.Step(12);
        Assert.False(neighbour.collider.enabled); // 0.3 to 0.5 s after the first
    }

    [Fact]
    public void FirePoolHandsOutTwentyAndTheExplosionEffectJigglesOncePerExplosionAndClearsAwayAfter()
    {
        World.LoadPastIntro();
        // The pool holds twenty fires, and the 21st request gets null. None of the twenty are
        // handed back, so every fire stays in use for the rest of the test.
        for (int i = 0; i < 20; i++)
            Assert.NotNull(FireParticleEffectPool.GetUnusedEntry());
        Assert.Null(FireParticleEffectPool.GetUnusedEntry());

        GameObject explosion = World.Find("Explosion_Particle");
        // On the next step the explosion moves to the given point and starts its jiggle animation.
        ExplosionParticleEffectPool.PlayExplosionOnce(1, 2, 3);
        World.Step();
        Assert.Equal(new Vector3(1, 2, 3), explosion.transform.position);
        Assert.True(explosion.animation.isPlaying);
        World.Step(38); // 0.3 s of bursts, the last living 0.5 s
        Assert.False(explosion.animation.isPlaying);
        Assert.True(explosion.particleSystem.isPlaying);
        Assert.Equal(new Vector3(1, 2, 3), explosion.transform.position);
        // Two steps after the animation ends, the particles stop and the effect returns to the
        // origin.
        World.Step(2);
        Assert.False(explosion.particleSystem.isPlaying);
        Assert.Equal(Vector3.zero, explosion.transform.position);

        // A second explosion starts the animation again.
        ExplosionParticleEffectPool.PlayExplosionOnce(4, 5, 6);
        World.Step();
        Assert.True(explosion.animation.isPlaying);

        // with every fire in use, a lit block burns without one and still explodes
        World.PlaceInView(35);
        GameObject block = World.Find("BurnableBlock");
        HoldAt("lighter", 37, 0.5f);
        // Any exception would show in the captured output. So a block lit while no fire is free
        // burns without one and still explodes after 26 steps.
        string output = World.Output(() => { for (int i = 0; i < 26; i++) PlayerLoop.Step(); });
        Assert.DoesNotContain("Exception", output);
        Assert.False(block.collider.enabled);
    }

    [Fact]
    public void HeldMagnetPullsTheBodiesInItsAreaWhichDampTheirMotion()
    {
        ViewFrom(31);
        Rigidbody box = World.Get<Rigidbody>("MagneticBox");
        HoldAt("magnet", 33.5f, 2.5f);
        World.Step(2);
        // The magnet's trigger area follows the held magnet to its level point, at depth 47.
        Assert.Equal(new Vector3(33.5f, 2.5f, 47), World.Find("MagnetTriggerArea").transform.position);
        // pull (0.5 * 0.5, 2 * 2, 0) * 600 * 0.02 * mass, over the mass for a step
        float factor = 600 * 0.02f * 0.02f;
        Vector3 pull = new Vector3(0.25f, 4, 0) * factor;
        Assert.Equal(pull.x, box.velocity.x, 4);
        Assert.Equal(pull.y, box.velocity.y, 4);
        // A step later the velocity is first damped, x by 0.9 and y by 0.8, and then the same pull
        // is added.
        World.Step();
        Assert.Equal(pull.x * 0.9f + pull.x, box.velocity.x, 4);
        Assert.Equal(pull.y * 0.8f + pull.y, box.velocity.y, 4);

        RoomStateInfo.SelectedItem = null;
        World.Step(2);
        // Two steps after the magnet goes, every slot of the area's tracked controllers is
        // cleared.
        MagneticController[] tracked = World.Field<MagneticController[]>(World.Get<MagneticTriggerController>("MagnetTriggerArea"), "m_current_controller_in_range");
        Assert.All(tracked, c => Assert.Null(c));
        // Without the magnet, (2, 1) becomes (1.44, 0.8): x is cut by 0.9 and by 0.8, y only by
        // 0.8. The velocity (0.5, -1) set after it is left unchanged.
        box.velocity = new Vector3(2, 1, 0);
        World.Step();
        Assert.Equal(new Vector3(1.8f * 0.8f, 0.8f, 0).x, box.velocity.x, 4);
        Assert.Equal(0.8f, box.velocity.y, 4);
        box.velocity = new Vector3(0.5f, -1, 0);
        World.Step();
        Assert.Equal(new Vector3(0.5f, -1, 0), box.velocity);

        // Twenty-one magnetic bodies lie within 0.2 of the magnet point, and every tracked slot
        // ends up holding one of them.
        for (int i = 0; i < 21; i++)
            Body("magnetic" + i, 20 + i * 0.01f, 0.5f, 1).AddComponent<MagneticController>();
        HoldAt("magnet", 20, 0.5f);
        World.Step(2);
        Assert.All(tracked, c => Assert.StartsWith("magnetic", c.name));
    }

    [Fact]
    public void BatteryChargesAPadThatClicksItsTargetsOnceAndUnloadsAway()
    {
        ViewFrom(28);
        GameObject pad = World.Find("ChargingPad");
        ChargingComponent charging = pad.GetComponent<ChargingComponent>();
        // Target2 adds Checkpoint2, which plays its activate animation when the charge completes.
        charging.Target2 = World.Find("Checkpoint2");
        Animation platform = World.Get<Animation>("ChargedPlatform");
        // The first step shows battery_over, and the second starts charging.
        HoldAt("battery", 28, 0);
        World.Step();
        Assert.Equal("battery_over", World.Animation("ChargingPad"));
        World.Step();
        Assert.Equal("charging", World.Animation("ChargingPad"));
        World.Step(24);
        Assert.Equal(5, pad.GetComponent<AnimationController>().GetActiveFrame()); // half of ChargingTime, 10 frames
        // The charge fills over 50 steps: 24 steps counted before this one give a pitch of 0.5 +
        // 24/50 = 0.98.
        Assert.Equal(0.5f + 0.48f, pad.audio.pitch, 3); // set before this step's charge
        Assert.False(platform.isPlaying);
        World.Step(26);
        // When full, the pad fires both targets once: a platform stopped afterwards is not started
        // again while the battery stays.
        Assert.True(platform.isPlaying);
        Assert.Equal("activate", World.Animation("Checkpoint2"));
        Assert.Equal(10, pad.GetComponent<AnimationController>().GetActiveFrame());
        platform.Stop();
        World.Step(5);
        Assert.False(platform.isPlaying);

        RoomStateInfo.SelectedItem = null;
        World.Step(2);
        Assert.True(platform.IsPlaying("move"));
        Assert.Equal(0.99f, platform["move"].normalizedTime, 3); // a step back from its end
        Assert.Equal(-1, platform["move"].speed);
        // 60 steps after the battery leaves, the pad is idle again.
        World.Step(60);
        Assert.Equal("idle", World.Animation("ChargingPad"));

        Object.Destroy(charging); // a pad that only lights up
        World.Step();
        HoldAt("battery", 28, 0);
        World.Step();
        Assert.Equal("battery_over", World.Animation("ChargingPad"));
        RoomStateInfo.SelectedItem = null;
        World.Step();
        // Without its ChargingComponent, the pad's animation name goes empty once the battery
        // leaves.
        Assert.Equal("", World.Animation("ChargingPad"));
    }

    [Fact]
    public void PlayerOnAPressurePlateFiresItsTargetOnceWithDustAndSinksIt()
    {
        World.LoadPastIntro();
        GameObject plate = World.Find("PressurePlate");
        Animation platform = World.Get<Animation>("MovingPlatform");
        // A crate on the plate at x 23 does not trigger it; the player does.
        Body("crate", 23, 0.2f, 1);
        World.Step(2);
        Assert.False(platform.isPlaying);

        World.Place(23);
        World.Step();
        Assert.True(platform.isPlaying);
        Assert.Equal(1, platform["move"].speed);
        Assert.Equal(plate.transform.position, World.Find("dust").transform.position);
        Assert.True(plate.audio.isPlaying);
        // The plate sinks 0.075 within 26 steps of the trigger and reaches 0.15 below within 56.
        World.Step(25);
        Assert.Equal(-0.075f, plate.transform.position.y, 3);
        World.Step(30);
        Assert.Equal(-0.15f, plate.transform.position.y, 3);

        platform.Stop();
        // Stepping off and back on does not fire the platform again.
        World.Place(21);
        World.Step(2);
        World.Place(23);
        World.Step(2);
        Assert.False(platform.isPlaying);
    }

    [Fact]
    public void MovingPlatformsPlayReverseStopOrStayAndCarryThePlayer()
    {
        World.LoadPastIntro();
        GameObject reversing = World.Find("ChargedPlatform"), stopping = World.Find("MovingPlatform");
        // Clicked for ten steps and then released, reversing loses 0.02 of speed a step, 1 to
        // 0.98, and it reaches -1 after 100 steps.
        ClickHandler.OnClickHandler(reversing);
        World.Step(10);
        ClickHandler.OnUnclickHandler(reversing);
        World.Step();
        Assert.Equal(0.98f, reversing.animation["move"].speed, 3);
        World.Step(99);
        Assert.Equal(-1, reversing.animation["move"].speed, 3);

        ClickHandler.OnClickHandler(stopping);
        World.Step(10);
        // Released after ten steps, stopping freezes at time 0.2, which is ten 0.02 s steps of its
        // clip.
        ClickHandler.OnUnclickHandler(stopping);
        World.Step(10);
        Assert.Equal(0, stopping.animation["move"].speed);
        Assert.Equal(0.2f, stopping.animation["move"].time, 3);

        // With LockAtTarget, the platform plays to its end and stops, and afterwards it no longer
        // changes the clip's speed.
        stopping.GetComponent<MovingPlatformController>().LockAtTarget = true;
        ClickHandler.OnClickHandler(stopping);
        World.Step(100);
        Assert.False(stopping.animation.isPlaying);
        stopping.animation["move"].speed = 3;
        World.Step();
        Assert.Equal(3, stopping.animation["move"].speed);

        // At (25, 2.4) the player is set to height 2.91 within a step and counts no time in the
        // air. At (25, 2.0) it is left at 2.0.
        World.Place(25, 2.4f);
        World.Step();
        Assert.Equal(2.91f, World.Player.transform.position.y, 4);
        World.Step(5);
        Assert.Equal(0, World.Field<float>(World.Player.GetComponent<GameCharacter>(), "time_in_air"));
        World.Place(25, 2.0f);
        World.Step();
        Assert.Equal(2.0f, World.Player.transform.position.y);
    }
}
