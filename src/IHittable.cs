using UnityEngine;

/// <summary>
/// Anything a hit box can damage.
/// </summary>
public interface IHittable
{
    void getHit(float dmg, Vector2 force, Vector2 point);
}
