/*
 * Builds each level's objects in code when Application loads that level's index. Register hands
 * the three builders to Application, and each builder creates named objects, places them and adds
 * the game's components with their settings. Objects are placed through Make, which sets the
 * parent first and then a local position, and most solid or trigger volumes come from Box. The
 * platformer is laid out left to right along x on the plane z = Depth through P, with ground whose
 * top is at y 0. The room sits at RoomOrigin, and its camera, hand and items are parented to one
 * another.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's levels, built in code as its scenes would hold them, with blank placeholder art:
/// 0 the management level, 1 the room, 4 the platformer.
/// </summary>
public static class Scenes
{
    /// <summary>Where the room stands, far from the platformer's boxes.</summary>
    public static readonly Vector3 RoomOrigin = new Vector3(0, -1000, 0);
    /// <summary>Depth of the platformer's plane.</summary>
    public const float Depth = 30;

    /// <summary>
    /// Only indices 0, 1 and 4 get a builder, and Application.RunPending calls levels[index]
    /// directly, so loading any other index throws KeyNotFoundException; registering an index again
    /// replaces its builder.
    /// </summary>
    public static void Register()
    {
        Application.RegisterLevel(0, BuildManagement);
        Application.RegisterLevel(1, BuildRoom);
        Application.RegisterLevel(4, BuildPlatformer);
    }

    static void BuildManagement()
    {
        GameObject management = new GameObject("_Management");
        management.AddComponent<SceneManagement>();
        management.AddComponent<DebugSettings>();
    }

    static void BuildRoom()
    {
        // Every room object stands at or near RoomOrigin, 1000 units below the platformer;
        // Contacts tests every pair of enabled colliders for overlap, so this distance keeps the
        // room's colliders from ever touching the platformer's.
        Make("ManagementRoom", RoomOrigin).AddComponent<ManagementRoom>();

        GameObject cam = Make("3DCamera", RoomOrigin);
        // Half a turn about y turns the camera's forward from +z to −z, since Euler(0, 180, 0)
        // maps (0, 0, 1) to (0, 0, −1); the screen, 2 units away, and the interact node both stand
        // on that side.
        cam.transform.rotation = Quaternion.Euler(0, 180, 0);
        cam.AddComponent<Camera>().fieldOfView = 36;
        RoomCameraControllerBehavior controller = cam.AddComponent<RoomCameraControllerBehavior>();
        cam.AddComponent<CameraIntroBehavior>();
        cam.AddComponent<CameraFullscreenOverlay>().centerTexture = new Texture2D(16, 16);
        cam.AddComponent<CameraFade>();
        Animation intro = cam.AddComponent<Animation>();
        // The intro clip is 1 s long and has a FinishUpdate event at its very end, because Clip
        // sets the event time to the clip length.
        intro.clip = Clip(intro, "intro", 1.0f, "FinishUpdate");

        Make("Handcam", Vector3.zero, cam.transform).AddComponent<Camera>().depth = 1;

        // Handcam and the hand are children of 3DCamera, so their positions are local to it: the
        // hand sits 0.22 below the camera and 0.53 along its local z.
        GameObject hand = Make("3DPlayer", new Vector3(0, -0.22f, 0.53f), cam.transform);
        Animation handAnimation = hand.AddComponent<Animation>();
        handAnimation.playAutomatically = false;
        foreach (string clip in new[] { "idle", "idletobat", "idletocig", "idletolighter", "idletomag", "battoidle", "cigtoidle", "lightertoidle", "magtoidle" })
            Clip(handAnimation, clip, 0.5f, null);
        // The default clip is looked up by name through the Animation indexer, so "idle" must
        // already have been added by the loop; with playAutomatically off, none of the nine 0.5 s
        // clips plays until code asks for one.
        handAnimation.clip = handAnimation["idle"].clip;
        hand.AddComponent<HandBehavior>();

        GameObject screen = Make("computerScreen", RoomOrigin + new Vector3(0, 0, -2));
        screen.transform.rotation = Quaternion.Euler(0, 180, 0);
        screen.transform.localScale = new Vector3(1.6f, 1.2f, 0.05f);
        screen.AddComponent<MeshCollider>();

        GameObject node = Make("InteractNode", RoomOrigin + new Vector3(0, -0.5f, -0.9f));
        controller.InteractNode = node;
        RoomItemTypes[] types = { RoomItemTypes.Battery, RoomItemTypes.Cigarette, RoomItemTypes.Lighter, RoomItemTypes.Magnet };
        for (int i = 0; i < types.Length; i++)
        {
            // The items are spaced 0.3 apart around the node: i = 0..3 gives local x −0.45, −0.15,
            // 0.15 and 0.45, and each name is the enum name in lower case, so Lighter becomes
            // "lighter".
            GameObject item = Make(types[i].ToString().ToLower(), new Vector3(-0.45f + 0.3f * i, 0, 0), node.transform);
            item.layer = 9;
            item.AddComponent<BoxCollider>().size = new Vector3(0.12f, 0.12f, 0.12f);
            if (types[i] == RoomItemTypes.Lighter)
                Make("flame", new Vector3(0, 0.08f, 0), item.transform).AddComponent<ParticleSystem>();
            if (types[i] == RoomItemTypes.Cigarette)
            {
                // the smoke rises slowly from the tip, in small puffs that soon fade
                GameObject smoke = Make("smoke", new Vector3(0, 0.08f, 0), item.transform);
                // A −90° turn about x moves the emitter's local forward from +z to +y; traced
                // through Quaternion * Vector3, (0, 0, 1) comes out as (0, 1, 0).
                smoke.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                ParticleSystem puffs = smoke.AddComponent<ParticleSystem>();
                puffs.startSpeed = 0.2f;
                puffs.startSize = 0.05f;
                puffs.startLifetime = 1.5f;
            }
            item.AddComponent<RoomItemBase>().ItemType = types[i];
        }

        Make("RoomInteraction", RoomOrigin).AddComponent<RoomInteraction>();
    }

    static void BuildPlatformer()
    {
        Make("Platformer", Vector3.zero).AddComponent<ManagementPlatformer>();
        // __Runtime is placed under the Platformer object made on the line before, which is found
        // again by its name.
        Make("__Runtime", Vector3.zero, GameObject.Find("Platformer").transform);

        // The player starts at x 10, on the ground top at y 0 and on the play plane z = Depth, at
        // the same x as the 2D camera.
        BuildPlayer(new Vector3(10, 0, Depth));

        // The 2D camera stands at z 10, 20 units in front of the play plane. FadePlane at z 20
        // lies between them, and the three 40 by 20 backdrop layers at z 50, 55 and 60 lie beyond
        // the plane.
        GameObject cam = Make("2DCamera", new Vector3(10, 0, 10));
        cam.AddComponent<Camera>();
        cam.AddComponent<FullscreenFading>();
        cam.AddComponent<PlatformerCameraController>();
        cam.AddComponent<ParallaxBackgroundController>();
        cam.AddComponent<CreditsCameraDoorController>();
        Animation ending = cam.AddComponent<Animation>();
        ending.playAutomatically = false;
        Clip(ending, "EndingCameraIn", 1.0f, "StartOpenDoor");

        Make("FadePlane", new Vector3(10, 0, 20)).AddComponent<MeshRenderer>().material = new Material();
        Make("Background", new Vector3(10, 5, 60)).transform.localScale = new Vector3(40, 20, 1);
        Make("Middle", new Vector3(10, 5, 55)).transform.localScale = new Vector3(40, 20, 1);
        Make("Front", new Vector3(10, 5, 50)).transform.localScale = new Vector3(40, 20, 1);
        foreach (string text in new[] { "game_resumed_text", "game_saved_text" })
        {
            Animation show = Make(text, new Vector3(10, 0, 20)).AddComponent<Animation>();
            show.playAutomatically = false;
            show.clip = Clip(show, "show", 1.0f, null);
        }

        Make("Fire_Particle", new Vector3(0, 0, 45)).AddComponent<ParticleSystem>();
        Make("dust", new Vector3(0, 0, Depth)).AddComponent<ParticleSystem>();
        GameObject explosion = Make("Explosion_Particle", new Vector3(0, 0, Depth));
        ParticleSystem burst = explosion.AddComponent<ParticleSystem>();
        // The burst emits for 0.3 s without looping and its particles live 0.5 s, the same length
        // as the jiggle clip.
        burst.loop = false;
        burst.duration = 0.3f;
        burst.startLifetime = 0.5f;
        Animation jiggle = explosion.AddComponent<Animation>();
        jiggle.playAutomatically = false;
        jiggle.clip = Clip(jiggle, "jiggle", 0.5f, null);
        explosion.AddComponent<ExplosionEffectController>();
        GameObject effects = Make("Effects", Vector3.zero);
        effects.AddComponent<FireParticleEffectPool>();
        effects.AddComponent<ExplosionParticleEffectPool>();

        Make("lighter_2d", new Vector3(0, 0, 28));
        GameObject magnetArea = Make("MagnetTriggerArea", Vector3.zero);
        // Both trigger areas stand at the world origin and are 60 deep, so each spans z −30 to 30;
        // the magnet area is 4 by 4 and the battery area 2 by 2.
        Box(magnetArea, new Vector3(4, 4, 60), true);
        magnetArea.AddComponent<MagneticTriggerController>();
        GameObject batteryArea = Make("BatteryTriggerArea", Vector3.zero);
        Box(batteryArea, new Vector3(2, 2, 60), true);
        batteryArea.AddComponent<ElectricTriggerController>();

        // the ground, with a gap under the ladder; its top is at y 0
        Box(Make("ground", P(10.25f, -0.5f)), new Vector3(14.5f, 1, 2), false);
        // The first box spans x 3 to 17.5 and this one x 20.5 to 80, both from y −1 to 0, which
        // leaves a 3-unit gap around the ladder at x 19.
        Box(Make("ground", P(50.25f, -0.5f)), new Vector3(59.5f, 1, 2), false);

        Checkpoint("DefaultCheckpoint", 12, true);

        GameObject message = Make("msgTrigger", P(15, 0));
        // The centre is raised by 1 so the 2-high trigger spans y 0 to 2 and stands on the ground;
        // Checkpoint and the credits trigger use the same lift.
        Box(message, new Vector3(1, 2, 2), true).center = new Vector3(0, 1, 0);
        Sound(message);
        message.AddComponent<msgTrigger>();

        GameObject ladder = Make("Ladder", P(19, 0));
        // The ladder trigger is 0.6 wide and 6 high about y 0, so it spans x 18.7 to 19.3 and y −3
        // to 3, reaching down into the ground gap.
        Box(ladder, new Vector3(0.6f, 6, 2), true);
        ladder.AddComponent<LadderController>();

        GameObject platform = Platform("MovingPlatform", 25, false);
        GameObject plate = Make("PressurePlate", P(23, 0));
        Box(plate, new Vector3(1, 0.2f, 2), true).center = new Vector3(0, 0.1f, 0);
        Sound(plate);
        // The plate spans x 22.5 to 23.5 and y 0 to 0.2 on top of the ground, and its Target is
        // the moving platform at x 25.
        plate.AddComponent<PressurePlateController>().Target = platform;

        GameObject pad = Make("ChargingPad", P(28, 0));
        // Without a raised centre, the pad's 0.1-high box spans y −0.05 to 0.05, half sunk into
        // the ground top.
        Box(pad, new Vector3(1, 0.1f, 2), false);
        Sound(pad);
        pad.AddComponent<ElectricController>();
        Sprites(pad, true, Sprite("idle", 1, true), Sprite("battery_over", 4, true), Sprite("charging", 11, false));
        ChargingComponent charging = pad.AddComponent<ChargingComponent>();
        // The charging component drives its own platform at x 30, built with ReverseWhenUnloading
        // on. Its animation names must match the sprites given to this pad just above, "charging"
        // and "idle".
        charging.Target = Platform("ChargedPlatform", 30, true);
        charging.ChargingTime = 1.0f;
        charging.IsUnloading = true;
        charging.ChargingAnimation = "charging";
        charging.IdleAnimation = "idle";

        GameObject magnetic = Make("MagneticBox", P(33, 0.5f));
        // A 1-sized block at y 0.5 spans y 0 to 1 and rests exactly on the ground top; Contacts
        // counts only strict overlap, so this pair sends no collision message until the block
        // sinks into the ground.
        Box(magnetic, Vector3.one, false);
        magnetic.AddComponent<Rigidbody>();
        magnetic.AddComponent<MagneticController>();

        GameObject burnable = Make("BurnableBlock", P(37, 0.5f));
        Box(burnable, Vector3.one, false);
        burnable.AddComponent<Rigidbody>();
        Animation explode = burnable.AddComponent<Animation>();
        explode.playAutomatically = false;
        explode.clip = Clip(explode, "explode", 0.5f, null);
        Sound(burnable);
        BurnableController burn = burnable.AddComponent<BurnableController>();
        burn.BurningEffect = new AudioClip("burning", 0.5f);
        burn.ExplodeEffects = new[] { new AudioClip("explode1", 0.5f), new AudioClip("explode2", 0.5f) };
        GameObject range = Make("TriggerRange", Vector3.zero, burnable.transform);
        Box(range, new Vector3(3, 3, 2), true);
        range.AddComponent<BurnableTrigger>();

        // The burnable block spans x 36.5 to 37.5 and this one 37.5 to 38.5; meeting edge to edge,
        // they don't count as touching. The burnable block's 3 by 3 TriggerRange, x 35.5 to 38.5
        // and y −1 to 2, does overlap this block.
        GameObject breakable = Make("BreakableBlock", P(38, 0.5f));
        Box(breakable, Vector3.one, false);
        breakable.AddComponent<BreakableBlockController>();

        BuildSecurityCamera(P(42, 4));

        Checkpoint("Checkpoint2", 50, false);

        GameObject credits = Make("CreditsTrigger", P(60, 0));
        Box(credits, new Vector3(1, 2, 2), true).center = new Vector3(0, 1, 0);
        Make("credits_text", new Vector3(0, 3, 0), credits.transform).AddComponent<MeshRenderer>().material = new Material();
        credits.AddComponent<CreditsController>();

        Animation door = Make("FinalDoor_RotationPivot", P(63, 0)).AddComponent<Animation>();
        door.playAutomatically = false;
        door.clip = Clip(door, "open", 1.0f, null);
    }

    static void BuildPlayer(Vector3 position)
    {
        GameObject player = Make("2DPlayer", position);
        player.AddComponent<MeshRenderer>();
        player.AddComponent<MeshFilter>().mesh = new Mesh();
        player.AddComponent<AudioSource>();
        player.AddComponent<Rigidbody>();
        // The body box spans y 0.1 to 1.0 above the player's origin, so while the player stands at
        // y 0 it doesn't overlap the ground; the Feet trigger, y −0.1 to 0.1, is the part that
        // reaches into the ground.
        Box(player, new Vector3(0.5f, 0.9f, 1), false).center = new Vector3(0, 0.55f, 0);
        Sprites(player, true,
            Sprite("idle", 4, true), Sprite("start_running", 3, false), Sprite("running", 8, true), Sprite("turn_left", 3, false),
            Sprite("jump", 3, false), Sprite("fall", 2, true), Sprite("landing", 2, false), Sprite("getting_on_ladder", 2, false),
            Sprite("ladder_idle", 1, true), Sprite("ladder_up", 4, true), Sprite("ladder_down", 4, true), Sprite("caught", 6, false));
        GameCharacter character = player.AddComponent<GameCharacter>();
        character.WalkEffects = new[] { new AudioClip("step1", 0.2f), new AudioClip("step2", 0.2f) };
        character.WalkEffectFrames = new[] { 1, 5 };
        character.JumpEffects = new[] { new AudioClip("jump", 0.3f) };
        character.LandingEffects = new[] { new AudioClip("land", 0.3f) };
        character.ClimbingEffects = new[] { new AudioClip("climb", 0.2f) };
        character.ClimbinEffectFrames = new[] { 0, 2 };

        // The sensors sit around the body's box (x −0.25 to 0.25): Top spans y 1.0 to 1.2 just
        // above it, and Left and Right span x −0.35 to −0.25 and 0.25 to 0.35, from y 0.3 to 0.9.
        Box(Make("Feet", new Vector3(0, 0, 0), player.transform), new Vector3(0.3f, 0.2f, 1), true).gameObject.AddComponent<CharacterFeet>();
        Box(Make("Top", new Vector3(0, 1.1f, 0), player.transform), new Vector3(0.3f, 0.2f, 1), true).gameObject.AddComponent<CharacterTop>();
        Box(Make("Left", new Vector3(-0.3f, 0.6f, 0), player.transform), new Vector3(0.1f, 0.6f, 1), true).gameObject.AddComponent<LeftCollider>();
        Box(Make("Right", new Vector3(0.3f, 0.6f, 0), player.transform), new Vector3(0.1f, 0.6f, 1), true).gameObject.AddComponent<RightCollider>();
    }

    static void BuildSecurityCamera(Vector3 position)
    {
        GameObject root = Make("SecurityCamera", position);
        Sound(root);
        GameObject model = Make("camera", Vector3.zero, root.transform);
        Sound(model);
        model.AddComponent<SecurityCameraAnim>().CamActivateEffects = new[] { new AudioClip("activate", 0.5f) };
        Animation activation = model.AddComponent<Animation>();
        // The activation clip is 0.5 s long and has a StartAnimation event at its end.
        activation.clip = Clip(activation, "activate", 0.5f, "StartAnimation");
        for (int i = 0; i < 2; i++)
        {
            GameObject spot = Make("Spotlight", Vector3.zero, root.transform);
            // Both spotlights are built alike: each faces along (1, −1, 0), 45° down and toward
            // +x, with a 60° cone that reaches 6 units.
            spot.transform.rotation = Quaternion.LookRotation(new Vector3(1, -1, 0), Vector3.up);
            Light light = spot.AddComponent<Light>();
            light.spotAngle = 60;
            light.range = 6;
        }
        // The base's position is local to the root. With the root at (42, 4, 30) and no rotation
        // set on it, the base trigger is centred at (38, 0.5, 30) and spans x 37.4 to 38.6 and y
        // −0.1 to 1.1, around the breakable block.
        GameObject cameraBase = Make("base", new Vector3(-4, -3.5f, 0), root.transform);
        Box(cameraBase, new Vector3(1.2f, 1.2f, 2), true);
        cameraBase.AddComponent<SecurityCameraBaseController>();
        root.AddComponent<SecurityCameraController>();
    }

    static void Checkpoint(string name, float x, bool isDefault)
    {
        // The trigger is raised to span y 0 to 2, a light sits 2 above the origin, and the 4-frame
        // "activate" sprite doesn't play on its own; only the checkpoint at x 12 is the default.
        GameObject checkpoint = Make(name, P(x, 0));
        Box(checkpoint, new Vector3(1, 2, 2), true).center = new Vector3(0, 1, 0);
        Make("Light", new Vector3(0, 2, 0), checkpoint.transform).AddComponent<Light>();
        Sound(checkpoint);
        Sprites(checkpoint, false, Sprite("activate", 4, false));
        checkpoint.AddComponent<CheckpointController>().DefaultCheckpoint = isDefault;
    }

    static GameObject Platform(string name, float x, bool reverse)
    {
        // Platforms hang at y 2.5, so the 2 by 1.1 solid box spans y 1.95 to 3.05 and x − 1 to x +
        // 1. Each gets a 2 s "move" clip that doesn't play on its own.
        GameObject platform = Make(name, P(x, 2.5f));
        Box(platform, new Vector3(2, 1.1f, 2), false);
        Animation move = platform.AddComponent<Animation>();
        move.playAutomatically = false;
        move.clip = Clip(move, "move", 2.0f, null);
        platform.AddComponent<MovingPlatformController>().ReverseWhenUnloading = reverse;
        return platform;
    }

    /// <summary>
    /// Puts a point of the 2D level on the play plane; for example, P(19, 0) is (19, 0, 30).
    /// </summary>
    static Vector3 P(float x, float y) { return new Vector3(x, y, Depth); }

    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so the position is taken relative to that parent;
        // with no parent it is a world position.
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        // The collider is returned so that callers can set its centre or, as BuildPlayer does,
        // reach its GameObject.
        box.isTrigger = trigger;
        return box;
    }

    static void Sound(GameObject go)
    {
        // Each sounding object gets its own AudioSource with a 0.5 s clip named after the object,
        // for example "PressurePlate_sound".
        go.AddComponent<AudioSource>().clip = new AudioClip(go.name + "_sound", 0.5f);
    }

    /// <summary>A blank clip added to the animation, calling the event, if any, at its end.</summary>
    static AnimationClip Clip(Animation animation, string name, float length, string endEvent)
    {
        AnimationClip clip = new AnimationClip(name, length);
        if (endEvent != null)
            clip.AddEvent(new AnimationEvent { functionName = endEvent, time = length });
        animation.AddClip(clip, name);
        return clip;
    }

    static SpriteAnimation Sprite(string name, int frames, bool loop)
    {
        // Sheets are 4 columns wide, and NumRows rounds frames / 4 up: 11 frames need (11 + 3) / 4
        // = 3 rows, while 4 frames and 1 frame each need 1 row. Every frame lasts 0.05 s.
        return new SpriteAnimation { Name = name, Material = new Material(), NumFrames = frames, NumRows = (frames + 3) / 4, NumColumns = 4, TimePerFrame = 0.05f, LoopAnimation = loop };
    }

    static void Sprites(GameObject go, bool playAutomatically, params SpriteAnimation[] animations)
    {
        // A MeshRenderer is added only when the object has none, because BuildPlayer adds one
        // before calling Sprites while Checkpoint and the pad don't; this leaves one renderer on
        // each object.
        if (go.GetComponent<MeshRenderer>() == null)
            go.AddComponent<MeshRenderer>();
        AnimationController controller = go.AddComponent<AnimationController>();
        controller.PlayAutomatically = playAutomatically;
        controller.animations = animations;
    }
}
