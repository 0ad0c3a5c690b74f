using UnityEngine;

/// <summary>
/// Holds the flying objects of the scene (projectiles, fading wolf heads) under one scene object,
/// made on first use.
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
