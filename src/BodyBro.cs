using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The vampire Bro boss. A move starts again only once its timer is at zero; its clip's events do
/// the move.
/// </summary>
public class BodyBro : BodyEnemy
{
    [Header("BRO")]
    public bool startAttack;
    public bool shouldAttackOnSurface;

    public float hitCooldown = 2;
    public float spinCooldown = 5;
    public float batCooldown = 8;
    public float teleportCooldown = 12;

    [HideInInspector] public float hitTimer;
    [HideInInspector] public float spinTimer;
    [HideInInspector] public float batTimer;
    [HideInInspector] public float teleportTimer;

    [Header("BRO MOVES")]
    public float meleeDamage = 20;
    public float meleeReach = 2;
    public float spinDamage = 15;
    public float spinReach = 4;
    public GameObject batPrefab;
    public float batDamage = 15;
    public float batSpeed = 8;
    public Vector2 knockback = new Vector2(4, 2);
    public float teleportDistance = 1.5f;

    bool attacking;
    readonly List<Body> hitList = new List<Body>();

    protected override void Update()
    {
        base.Update();
        Utils.Countdown(ref hitTimer);
        Utils.Countdown(ref spinTimer);
        Utils.Countdown(ref batTimer);
        Utils.Countdown(ref teleportTimer);
    }

    /// <summary>
    /// forward is the melee hit, normal the spin, down the bat and up the teleport.
    /// </summary>
    public void attack(AttackDirection direction, AttackState state)
    {
        switch (direction)
        {
            case AttackDirection.forward:
                startMove("Melee", out hitTimer, hitCooldown);
                break;
            case AttackDirection.normal:
                startMove("Spin", out spinTimer, spinCooldown);
                break;
            case AttackDirection.down:
                startMove("Bat", out batTimer, batCooldown);
                break;
            case AttackDirection.up:
                startMove("Teleport", out teleportTimer, teleportCooldown);
                break;
        }
    }

    void startMove(string trigger, out float timer, float cooldown)
    {
        animator.SetTrigger(trigger);
        timer = cooldown;
        attacking = true;
        hitList.Clear();
    }

    /// <summary>
    /// attack1 is the melee's hit and attack2 the spin's, shoot1 throws the bat and special1
    /// teleports, at the hero that the mind focuses on. idle ends the move.
    /// </summary>
    public override void pingFromAnimator(AnimatorPingCode code)
    {
        base.pingFromAnimator(code);
        Transform target = ((MindBro)mind).focusedTarget;
        switch (code)
        {
            case AnimatorPingCode.attack1:
                hitHeroes(meleeDamage, meleeReach);
                break;
            case AnimatorPingCode.attack2:
                hitHeroes(spinDamage, spinReach);
                break;
            case AnimatorPingCode.shoot1:
                if (!target) break;
                Vector2 way = ((Vector2)(target.position - transform.position)).normalized;
                Utils.Instantiate(batPrefab, transform.position).GetComponent<Projectile>().init(this, way * batSpeed, batDamage, away(way.x));
                break;
            case AnimatorPingCode.special1:
                if (target) transform.position = target.position + new Vector3(transform.position.x < target.position.x ? -teleportDistance : teleportDistance, 0, 0);
                break;
            case AnimatorPingCode.idle:
                attacking = false;
                break;
        }
    }

    /// <summary>
    /// Each hero within reach is hit once a move, pushed away from the Bro.
    /// </summary>
    void hitHeroes(float dmg, float reach)
    {
        if (!attacking) return;
        foreach (BodyHero hero in FindObjectsOfType<BodyHero>())
        {
            if (hitList.Contains(hero) || Vector2.Distance(hero.transform.position, transform.position) > reach) continue;
            hitList.Add(hero);
            bool died;
            hero.takeDMG(dmg, away(hero.transform.position.x - transform.position.x), hero.transform.position, out died, this);
        }
    }

    Vector2 away(float side)
    {
        return new Vector2(side < 0 ? -knockback.x : knockback.x, knockback.y);
    }
}
