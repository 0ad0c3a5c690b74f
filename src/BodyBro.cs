using UnityEngine;

/// <summary>
/// The vampire Bro boss. A move starts again only once its timer is at zero.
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
    }
}
