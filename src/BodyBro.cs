using UnityEngine;

/// <summary>
/// The vampire Bro boss. MindBro picks its moves; each move has a timer that must be at zero
/// before the move can start again.
/// </summary>
public class BodyBro : BodyEnemy
{
    [Header("BRO")]
    /// <summary>
    /// Scene setting: MindBro picks no target until this is set.
    /// </summary>
    public bool startAttack;
    /// <summary>
    /// Scene setting: heroes on the surface may be targeted.
    /// </summary>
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
    /// forward is the melee hit, normal the spin, down the bat and up the teleport: the move's
    /// trigger is set and its timer restarted.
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
