using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The world is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's levels afresh and steps them, as the start does.</summary>
static class World
{
    public const int EmptyLevel = 99;
    static bool registered;

    /// <summary>A freshly loaded level with released input and the room's shared state as at launch.</summary>
    public static void Load(int level = 0)
    {
        if (!registered)
        {
            Scenes.Register();
            Application.RegisterLevel(EmptyLevel, () => { });
            registered = true;
        }
        Input.ResetInputAxes();
        RoomStateInfo.SelectedItem = null;
        RoomStateInfo.IsIntroPlaying = true;
        RoomStateInfo.LockAndHideMouse = true;
        RoomStateInfo.ItemScreenPosition = Vector2.zero;
        RoomStateInfo.SmokeList.Clear();
        Application.LoadLevel(level);
    }

    /// <summary>Level 0, stepped until the room's intro has ended.</summary>
    public static void LoadPastIntro()
    {
        Load();
        PastIntro();
    }

    /// <summary>Steps until the room's intro has ended.</summary>
    public static void PastIntro()
    {
        for (int i = 0; i < 100 && RoomStateInfo.IsIntroPlaying; i++)
            Step();
        Assert.False(RoomStateInfo.IsIntroPlaying);
    }

    /// <summary>Steps the world; a script's exception, which the engine logs and passes over, fails the test.</summary>
    public static void Step(int steps = 1)
    {
        string output = Output(() =>
        {
            for (int i = 0; i < steps; i++)
                PlayerLoop.Step();
        });
        Console.Write(output);
        Assert.DoesNotContain("Error:", output);
    }

    /// <summary>Steps until the player is in the state, at most the steps given; how many it took.</summary>
    public static int StepsUntil(GameCharacterState state, int most = 300)
    {
        int steps = 0;
        for (; steps < most && State != state; steps++)
            Step();
        return steps;
    }

    public static void StepUntil(GameCharacterState state, int most = 300)
    {
        StepsUntil(state, most);
        Assert.Equal(state, State);
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    public static GameObject Player { get { return GameObject.Find("2DPlayer"); } }

    public static string Animation(string name = "2DPlayer") { return Get<AnimationController>(name).GetCurrentAnimation(); }
    public static GameCharacterState State { get { return Field<GameCharacterState>(Player.GetComponent<GameCharacter>(), "current_state"); } }

    /// <summary>Puts the player's feet at x, y on the platformer's plane.</summary>
    public static void Place(float x, float y = 0) { Player.transform.position = new Vector3(x, y, Scenes.Depth); }

    /// <summary>The player and the 2D camera at x, so the camera holds still.</summary>
    public static void PlaceInView(float x)
    {
        Place(x);
        Find("2DCamera").transform.position = new Vector3(x, 0, 10);
    }

    /// <summary>Moves the mouse for the steps given, then lets go of the input.</summary>
    public static void Turn(float mouseX, float mouseY, int steps)
    {
        Input.SetAxis("Mouse X", mouseX);
        Input.SetAxis("Mouse Y", mouseY);
        Step(steps);
        Input.ResetInputAxes();
    }

    public static T Field<T>(object target, string name)
    {
        return (T)FieldInfo(target, name).GetValue(target);
    }

    public static void SetField(object target, string name, object value) { FieldInfo(target, name).SetValue(target, value); }

    static FieldInfo FieldInfo(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
                return f;
        }
        throw new ArgumentException(name);
    }

    /// <summary>What the steps write to standard output.</summary>
    public static string Output(Action run)
    {
        TextWriter saved = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try { run(); }
        finally { Console.SetOut(saved); }
        return captured.ToString();
    }
}
