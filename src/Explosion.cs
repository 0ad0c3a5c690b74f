using UnityEngine;

/// <summary>
/// A hero's explosion: ExplosionWolfHead's blast (each enemy Body hit once, enemy projectiles
/// destroyed, gone when its particles end), started from the hero's body.
/// </summary>
public class Explosion : ExplosionWolfHead
{
    public void init(BodyHero owner, float dmg, Vector2 knockback)
    {
        init(owner.mindPlayer, dmg, knockback);
    }
}
