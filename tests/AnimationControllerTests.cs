/*
 * Drives an AnimationController on a bare sprite through world steps and checks its frame counter,
 * looping, playing back, and the texture offset and scale it writes to the renderer's material.
 * Each test loads the empty level and builds the sprite with three sheets of four columns at 0.05
 * s per frame. The steps are 0.02 s, so a frame lasts three steps: at the second step 0.04 s is
 * not yet past 0.05 s.
 */
using UnityEngine;
using Xunit;

public class AnimationControllerTests
{
    static SpriteAnimation Sheet(string name, int frames, int rows, bool loop)
    {
        return new SpriteAnimation { Name = name, Material = new Material(), NumFrames = frames, NumRows = rows, NumColumns = 4, TimePerFrame = 0.05f, LoopAnimation = loop };
    }

    static AnimationController Sprite()
    {
        World.Load(World.EmptyLevel);
        GameObject go = new GameObject("sprite");
        go.AddComponent<MeshRenderer>();
        AnimationController controller = go.AddComponent<AnimationController>();
        // walk is listed first and is the one playing before any call, as the first test shows.
        controller.animations = new[] { Sheet("walk", 8, 2, true), Sheet("once", 3, 1, false), Sheet("charge", 11, 3, false) };
        return controller;
    }

    static Vector2 Offset(AnimationController c) { return c.renderer.material.GetTextureOffset("_MainTex"); }
    static Vector2 Scale(AnimationController c) { return c.renderer.material.GetTextureScale("_MainTex"); }

    [Fact]
    public void FramesAdvanceAfterTimePerFrameWrapWhenLoopingAndHoldWhenNot()
    {
        AnimationController c = Sprite();
        // Frame 0 holds through two steps and turns at the third, and every later frame also takes
        // three steps. So 21 steps reach frame 7, and 24 wrap walk back to 0.
        World.Step(2);
        Assert.Equal("walk", c.GetCurrentAnimation());
        Assert.Equal(0, c.GetActiveFrame());
        World.Step();
        Assert.Equal(1, c.GetActiveFrame()); // 0.06 s > 0.05 s
        World.Step(18);
        Assert.Equal(7, c.GetActiveFrame());
        World.Step(3);
        Assert.Equal(0, c.GetActiveFrame());

        // once turns to frame 2 after six steps and then holds there instead of wrapping, and only
        // then reports complete.
        c.PlayAnimation("once");
        World.Step(6);
        Assert.Equal(2, c.GetActiveFrame());
        Assert.False(c.IsAnimationComplete());
        World.Step(3);
        Assert.Equal(2, c.GetActiveFrame());
        Assert.True(c.IsAnimationComplete());
    }

    [Fact]
    public void UvFlipReverseUnknownNameAndHeldFrames()
    {
        AnimationController c = Sprite();
        World.Step();
        // Frame 5 of a four-column, two-row sheet is column 1 of row 1. That gives an x offset of
        // 1/4, and since rows count down from the top, a y offset of 1 - 2/2 = 0; each cell is a
        // quarter wide and half high.
        c.SetFrame(5);
        Assert.Equal(new Vector2(0.25f, 0), Offset(c));
        Assert.Equal(new Vector2(0.25f, 0.5f), Scale(c));

        // Flipped, the scale's x turns negative and the offset moves to the cell's right edge, (5
        // mod 4 + 1) / 4 = 0.5.
        c.PlayAnimationFlipX("walk");
        c.SetFrame(5);
        Assert.Equal(new Vector2(0.5f, 0), Offset(c));
        Assert.Equal(new Vector2(-0.25f, 0.5f), Scale(c));

        c.PlayAnimation("walk");
        World.Step(6);
        Assert.Equal(2, c.GetActiveFrame());
        // After OnUnClick the frames run backwards: frame 2 becomes frame 1 three steps later.
        c.OnUnClick();
        World.Step(3);
        Assert.Equal(1, c.GetActiveFrame());

        // An unknown name leaves walk as the current animation.
        c.PlayAnimation("no such animation");
        Assert.Equal("walk", c.GetCurrentAnimation());
        World.Step(3);
        Assert.Equal(0, c.GetActiveFrame());

        // charge, started without updating, holds the frame set here through ten steps. Frame 4 of
        // three rows is column 0 of row 1, so its y offset is 1 - 2/3.
        c.StartAnimationNoUpdate("charge");
        c.SetFrame(4);
        World.Step(10);
        Assert.Equal(4, c.GetActiveFrame());
        Assert.Equal(0, Offset(c).x);
        Assert.Equal(1 - 2 / 3f, Offset(c).y, 5);
    }
}
