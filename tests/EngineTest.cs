using System;
using System.IO;
using Rewired;
using UnityEngine;
using Xunit;
using static Prefabs;

// The engine stand-in keeps its scene in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from an empty scene. Helpers feed player 0's pad and run frames.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        EngineLoop.Reset();
        StageController.ShouldMoveOn = false;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    protected static CustomController Pad => ReInput.controllers.GetCustomController(0);

    protected static void Frames(int n = 1, float dt = 1 / 60f) => EngineLoop.RunFrames(n, dt);

    protected static void Seconds(float s) => Frames(Mathf.Max(1, Mathf.RoundToInt(s * 60f)));

    protected static void Axes(float h, float v)
    {
        Pad.SetAxisValue("Horizontal", h);
        Pad.SetAxisValue("Vertical", v);
    }

    /// <summary>Holds the button for some frames, then lets it go for one.</summary>
    protected static void Hold(string button, int frames)
    {
        Pad.SetButtonValue(button, true);
        Frames(frames);
        Pad.SetButtonValue(button, false);
        Frames();
    }

    protected static void Press(string button) => Hold(button, 1);

    /// <summary>Holds the axis for some frames, then lets it go.</summary>
    protected static void Tilt(string axis, float value, int frames = 1)
    {
        Pad.SetAxisValue(axis, value);
        Frames(frames);
        Pad.SetAxisValue(axis, 0f);
    }

    /// <summary>Taps the direction twice and presses Special while it is held.</summary>
    protected static void DoubleTap(string axis, float value)
    {
        Tilt(axis, value);
        Frames();
        Pad.SetAxisValue(axis, value);
        Press("Special");
        Pad.SetAxisValue(axis, 0f);
    }

    protected static void Ping(Body body, params AnimatorPingCode[] codes) => Array.ForEach(codes, body.pingFromAnimator);

    protected static void AssertTriggered(Body body, params string[] triggers) =>
        Assert.All(triggers, t => Assert.True(body.animator.IsTriggerSet(t), t));

    protected static void Talent(Talents.Names name, int level) => HeroSelect.heroList[0].talents[(int)name] = level;

    protected static GameObject Spawn(GameObject prefab, float x, float y = 0f) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);

    protected static T Spawn<T>(GameObject prefab, float x, float y = 0f) => Spawn(prefab, x, y).GetComponentInChildren<T>();

    /// <summary>A solid box on the layer, centred at the point.</summary>
    protected static void Floor(Vector3 at, float w, float h = 1f, string layer = "Ground")
    {
        GameObject go = Child(null, layer);
        go.transform.position = at;
        go.layer = LayerMask.NameToLayer(layer);
        Box(go, w, h);
    }

    /// <summary>A stage that does not run, with its bounds.</summary>
    protected static void Stage(float left, float right)
    {
        StageController stage = Child(null, "Stage").AddComponent<StageController>();
        stage.enabled = false;
        stage.stageInfo.boundLeft = Child(null, "Left", left).transform;
        stage.stageInfo.boundRight = Child(null, "Right", right).transform;
    }

    /// <summary>A day-night clock stopped at the hour.</summary>
    protected static DayNightCycle Clock(float hour = 8f)
    {
        DayNightCycle clock = new GameObject("Clock").AddComponent<DayNightCycle>();
        clock.hour = hour;
        clock.hoursPerSecond = 0f;
        return clock;
    }

    /// <summary>What the engine logs while the action runs.</summary>
    protected static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }
}
