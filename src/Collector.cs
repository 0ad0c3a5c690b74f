using UnityEngine;

/// <summary>
/// Holds the scene's flying objects.
/// </summary>
public static class Collector
{
    static Transform holder;

    public static Transform projectiles
    {
        get
        {
            if (!holder) holder = new GameObject("Projectiles").transform;
            return holder;
        }
    }
}
