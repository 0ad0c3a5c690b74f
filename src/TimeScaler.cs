using UnityEngine;

/// <summary>
/// The one place that changes the game's speed. Init puts it back to normal at a stage start.
/// </summary>
public static class TimeScaler
{
    public static void Init()
    {
        TimeScale = 1f;
    }

    public static float TimeScale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }
}
