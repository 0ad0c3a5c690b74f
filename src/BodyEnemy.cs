using UnityEngine;

/// <summary>
/// An enemy's body. Its death is counted for the stage by its kind, the killing hero is recorded,
/// and an enemy that the scene marks as the stage's objective moves the stage on.
/// </summary>
public class BodyEnemy : Body
{
    public static MindPlayer LastPlayerWhoKilled;

    [Header("ENEMY")]
    public StageInfo.Enemy enemy;
    /// <summary>
    /// Its death raises StageController.ShouldMoveOn.
    /// </summary>
    public bool isObjective;

    public override void takeDMG(float dmg, Vector2 force, Vector2 hitPoint, out bool died, Body damageDealer, bool softDamage = false)
    {
        base.takeDMG(dmg, force, hitPoint, out died, damageDealer, softDamage);
        if (!died) return;

        BodyHero hero = damageDealer as BodyHero;
        if (hero) LastPlayerWhoKilled = hero.mindPlayer;
        StageInfo.killedEnemy(enemy);
        if (isObjective) StageController.ShouldMoveOn = true;
    }

    /// <summary>
    /// A lich held inside (the poisoner's) rises where its holder dies instead of going with it.
    /// </summary>
    public override void die()
    {
        foreach (BodyLich lich in GetComponentsInChildren<BodyLich>(true))
        {
            if (lich == this) continue;
            lich.transform.SetParent(null, true);
            lich.gameObject.SetActive(true);
        }
        base.die();
    }
}
