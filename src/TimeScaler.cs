using UnityEngine;

/// <summary>
/// The one place that changes the game's speed.
/// </summary>
public static class TimeScaler
{
    public static void Init()
    {
        TimeScale = 1f;
    }

    public static float TimeScale
    {
        set { Time.timeScale = value; }
    }
}
