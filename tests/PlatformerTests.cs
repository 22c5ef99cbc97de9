/*
 * Drives the 2D player through World's static loop. Each test reloads level 0 past the intro, sets
 * axes or buttons on Input, steps, and reads back the character's state and animation. Walls are
 * plain GameObjects built on the platformer's plane; the tests expect a Rigidbody of mass 1.0 to
 * block and one of 0.9 not to. State and look direction come from private fields read by name
 * through World.Field, so renaming current_state or look_direction in GameCharacter breaks these
 * tests.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlatformerTests
{
    /// <summary>
    /// Read anew on each access, so a value saved in a local is the position before the following
    /// steps.
    /// </summary>
    static float X { get { return World.Player.transform.position.x; } }

    /// <summary>
    /// Places the box at z = Scenes.Depth so it shares the player's plane; with the default mass of
    /// 0 it gets no Rigidbody and stays static.
    /// </summary>
    static GameObject Wall(string name, float x, float y, Vector3 size, float mass = 0)
    {
        GameObject wall = new GameObject(name);
        wall.transform.position = new Vector3(x, y, Scenes.Depth);
        wall.AddComponent<BoxCollider>().size = size;
        if (mass > 0)
            wall.AddComponent<Rigidbody>().mass = mass;
        return wall;
    }

    [Fact]
    public void RunsRightTurnsLeftAndRunsLeftFlippedWithFootsteps()
    {
        World.LoadPastIntro();
        Assert.Equal(GameCharacterState.IDLE, World.State);
        Input.SetAxis("Horizontal", 1);
        World.Step();
        Assert.Equal(GameCharacterState.START_RUNNING, World.State);
        Assert.Equal("start_running", World.Animation());
        // StepUntil fails the test if RUNNING is not reached within its 300-step limit.
        World.StepUntil(GameCharacterState.RUNNING);
        Assert.Equal("running", World.Animation());
        float x = X;
        World.Step();
        // At a full axis one running step moves 0.06 units; the comparison rounds to 4 decimals to
        // absorb float error.
        Assert.Equal(x + 0.06f, X, 4);

        GameCharacter character = World.Player.GetComponent<GameCharacter>();
        AudioSource audio = World.Player.GetComponent<AudioSource>();
        // Stopping the source first means isPlaying below can only come from a clip started after
        // the run animation reaches frame 5.
        audio.Stop();
        while (World.Get<AnimationController>("2DPlayer").GetActiveFrame() != 5)
            World.Step();
        Assert.True(audio.isPlaying);
        Assert.Contains(audio.clip, character.WalkEffects);

        Input.SetAxis("Horizontal", 0);
        World.Step();
        Assert.Equal(GameCharacterState.IDLE, World.State);
        Assert.Equal("idle", World.Animation());

        // From idle, pushing the opposite way passes through TURNING rather than straight into a
        // run.
        Input.SetAxis("Horizontal", -1);
        World.Step();
        Assert.Equal(GameCharacterState.TURNING, World.State);
        Assert.Equal("turn_left", World.Animation());
        // look_direction is expected to have flipped once the turn has returned to IDLE.
        World.StepUntil(GameCharacterState.IDLE);
        Assert.Equal(LookDirection.LEFT, World.Field<LookDirection>(character, "look_direction"));
        World.StepUntil(GameCharacterState.RUNNING);
        x = X;
        World.Step();
        Assert.Equal(x - 0.06f, X, 4);
        // A negative horizontal scale of _MainTex is what mirrors the sprite to face left.
        Assert.True(World.Player.renderer.material.GetTextureScale("_MainTex").x < 0);
    }

    [Fact]
    public void SolidBoxAtASideStopsMovementThatWayOnly()
    {
        World.LoadPastIntro();
        // The box spans x 10.3 to 10.9, and the player starts at 10. The state stays RUNNING while
        // x holds at exactly 10, so a blocked side freezes the position without leaving the run.
        Wall("wall", 10.6f, 0.5f, new Vector3(0.6f, 1, 2));
        Input.SetAxis("Horizontal", 1);
        World.Step(30);
        Assert.Equal(GameCharacterState.RUNNING, World.State);
        Assert.Equal(10, X);

        Input.SetAxis("Horizontal", -1);
        World.StepUntil(GameCharacterState.TURNING);
        World.StepUntil(GameCharacterState.RUNNING);
        // Turning away from the wall frees movement, so x now drops below 10.
        Assert.True(X < 10);
        float x = X;
        // A box of mass 1.0, 0.5 to the left, blocks the way the player now runs. One step lets
        // the contact settle before x is saved, and ten more steps must not change it.
        Wall("heavy", x - 0.5f, 0.5f, new Vector3(0.6f, 1, 2), 1.0f);
        World.Step();
        x = X;
        World.Step(10);
        Assert.Equal(x, X);
    }

    [Fact]
    public void LightBodiesTriggersAndMarkedObjectsDoNotBlock()
    {
        World.LoadPastIntro();
        // Mass 0.9 is below what blocks, so after 30 steps the player is past the box's centre at
        // 10.6.
        Wall("light", 10.6f, 0.5f, new Vector3(0.6f, 1, 2), 0.9f);
        Input.SetAxis("Horizontal", 1);
        World.Step(30);
        Assert.True(X > 10.5f);

        System.Type[] marked = { typeof(LadderController), typeof(CheckpointController), typeof(MagneticTriggerController), typeof(PressurePlateController) };
        foreach (System.Type type in marked)
        {
            // Each probe is built at y = -50, away from the player, so only IgnoreCollision is
            // tested.
            GameObject solid = Wall(type.Name, 0, -50, Vector3.one);
            solid.AddComponent(type);
            Assert.True(CharacterCollisionIgnore.IgnoreCollision(solid.collider), type.Name);
        }
        // An object named Elevator with no added component is expected to be ignored, so the name
        // alone counts.
        Assert.True(CharacterCollisionIgnore.IgnoreCollision(Wall("Elevator", 0, -50, Vector3.one).collider));
        GameObject trigger = Wall("trigger", 0, -50, Vector3.one);
        trigger.GetComponent<BoxCollider>().isTrigger = true;
        Assert.True(CharacterCollisionIgnore.IgnoreCollision(trigger.collider));
        Assert.False(CharacterCollisionIgnore.IgnoreCollision(Wall("plain", 0, -50, Vector3.one).collider));

        // nor is the character's own box its ground or ceiling
        CharacterFeet feet = World.Get<CharacterFeet>("Feet");
        CharacterTop top = World.Get<CharacterTop>("Top");
        // Clears any ground contact first, so a true result could only come from the call below.
        feet.ResetOnGroundState();
        top.ResetOnGroundState();
        foreach (MonoBehaviour part in new MonoBehaviour[] { feet, top })
            part.GetType().GetMethod("OnTriggerStay", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(part, new object[] { World.Player.collider });
        Assert.False(feet.IsOnGround());
        Assert.False(top.IsOnGround());
    }

    [Fact]
    public void JumpsAndLands()
    {
        World.LoadPastIntro();
        Input.SetButton("Jump", true);
        World.Step();
        // The button is held for a single step; the jump has already started.
        Input.SetButton("Jump", false);
        Assert.Equal(GameCharacterState.START_JUMP, World.State);
        Assert.Equal("jump", World.Animation());
        // The jump sets the upward velocity to exactly 4.5.
        Assert.Equal(4.5f, World.Player.rigidbody.velocity.y);
        Assert.Contains(World.Player.audio.clip, World.Player.GetComponent<GameCharacter>().JumpEffects);
        World.StepUntil(GameCharacterState.JUMPING);
        Assert.Equal("fall", World.Animation());
        World.Step();
        Assert.Equal(GameCharacterState.LANDING, World.State);
        Assert.Equal("landing", World.Animation());
        Assert.Contains(World.Player.audio.clip, World.Player.GetComponent<GameCharacter>().LandingEffects);
        Assert.True(World.Player.audio.isPlaying);
        World.StepUntil(GameCharacterState.IDLE);
    }

    [Fact]
    public void NoJumpWithinTheCooldownUnderACeilingOrSoonAfterLanding()
    {
        World.LoadPastIntro();
        Input.SetButton("Jump", true);
        World.Step();
        Assert.Equal(GameCharacterState.START_JUMP, World.State);
        int steps = World.StepsUntil(GameCharacterState.IDLE);
        steps += World.StepsUntil(GameCharacterState.START_JUMP);
        // At 0.02 s a step, 20 steps make up the 0.4 s cooldown.
        Assert.Equal(20, steps); // 0.4 s after the last jump
        Input.SetButton("Jump", false);
        World.StepUntil(GameCharacterState.IDLE);
        // Rests 25 steps (0.5 s) on the ground so the next part starts with the cooldown over.
        World.Step(25);

        // A 0.3-high slab at y 1.2 over the player's x of 10.
        GameObject ceiling = Wall("ceiling", 10, 1.2f, new Vector3(1, 0.3f, 2));
        World.Step(2);
        Input.SetButton("Jump", true);
        World.Step(5);
        Assert.Equal(GameCharacterState.IDLE, World.State);
        // Once the ceiling is gone, the held button must start a jump within 3 steps.
        Object.Destroy(ceiling);
        World.StepUntil(GameCharacterState.START_JUMP, 3);
        Input.SetButton("Jump", false);
        World.StepUntil(GameCharacterState.IDLE);
        World.Step(25);

        // Lifting the player to y 10 for two steps and putting it back resets its time on the
        // ground.
        World.Place(10, 10);
        World.Step(2);
        World.Place(10);
        Input.SetButton("Jump", true);
        // two steps until the feet report the ground, then over 0.2 s on it
        Assert.Equal(13, World.StepsUntil(GameCharacterState.START_JUMP));
    }

    [Fact]
    public void ClimbsALadderUpToItsTopAndGetsOff()
    {
        World.LoadPastIntro();
        // The ladder is centred at x 19, as the snap below shows; 18.8 is close enough to grab.
        World.Place(18.8f);
        World.Step();
        Assert.Equal(GameCharacterState.IDLE, World.State); // not yet 0.2 s in the air
        // Getting on snaps x to the ladder's centre, turns gravity off and zeroes the velocity.
        World.StepUntil(GameCharacterState.GETTING_ON_LADDER, 12);
        Assert.Equal(19, X);
        Assert.False(World.Player.rigidbody.useGravity);
        Assert.Equal(Vector3.zero, World.Player.rigidbody.velocity);
        World.StepUntil(GameCharacterState.LADDER_IDLE);
        Assert.Equal("ladder_idle", World.Animation());

        Input.SetAxis("Vertical", 1);
        World.Step(2);
        Assert.Equal(GameCharacterState.CLIMBING_LADDER, World.State);
        Assert.Equal("ladder_up", World.Animation());
        Assert.Equal(0.04f, World.Player.transform.position.y, 4);
        World.Step(100);
        // Holding up for 100 more steps ends with the feet between 2.7 and 2.75 at the top.
        Assert.InRange(World.Player.transform.position.y, 2.7f, 2.75f);
        Input.SetAxis("Vertical", -1);
        World.Step();
        // Down, release, then down again checks that ladder_down comes back after a pause.
        World.Step();
        Input.SetAxis("Vertical", 0);
        World.Step();
        Input.SetAxis("Vertical", -1);
        World.Step(2);
        Assert.Equal("ladder_down", World.Animation());

        Input.SetAxis("Vertical", 0);
        // Moving off the ladder's x range leaves it, with gravity back on.
        World.Place(22);
        World.Step();
        Assert.Equal(GameCharacterState.RUNNING, World.State);
        Assert.True(World.Player.rigidbody.useGravity);
    }

    [Fact]
    public void NoLadderOffCentreOrAboveItsTop()
    {
        World.LoadPastIntro();
        // 0.4 off the centre at 19 is too far to grab, even after 20 steps.
        World.Place(18.6f);
        World.Step(20);
        Assert.Equal(GameCharacterState.IDLE, World.State);
        // At the ladder's x but at y 2.8, above its top, there is no grab either.
        World.Place(19, 2.8f);
        World.Step(20);
        Assert.Equal(GameCharacterState.IDLE, World.State);
    }
}
