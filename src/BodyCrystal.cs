using UnityEngine;

/// <summary>
/// The crystal the heroes must destroy; its destruction moves the stage on.
/// </summary>
public class BodyCrystal : Body
{
    public static MindPlayer LastPlayerWhoDestroyed;

    public override void takeDMG(float dmg, Vector2 force, Vector2 hitPoint, out bool died, Body damageDealer, bool softDamage = false)
    {
        base.takeDMG(dmg, force, hitPoint, out died, damageDealer, softDamage);
        if (!died) return;

        BodyHero hero = damageDealer as BodyHero;
        if (hero) LastPlayerWhoDestroyed = hero.mindPlayer;
        StageController.ShouldMoveOn = true;
    }
}
