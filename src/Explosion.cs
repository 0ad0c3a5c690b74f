using UnityEngine;

/// <summary>
/// ExplosionWolfHead's blast, started from a hero's body.
/// </summary>
public class Explosion : ExplosionWolfHead
{
    public void init(BodyHero owner, float dmg, Vector2 knockback)
    {
        init(owner.mindPlayer, dmg, knockback);
    }
}
