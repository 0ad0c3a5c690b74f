using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vampire's leech; as a comparer it puts the most time left first.
/// </summary>
public class LeechDebuff : Debuff, IComparer<LeechDebuff>
{
    public override void StartDebuff(float dps, float duration, Body dealer, float interval, bool restart)
    {
        base.StartDebuff(dps, duration, dealer, 0, restart);
    }

    /// <summary>
    /// Drains dps from the owner to the vampire's HP; half of it when not full.
    /// </summary>
    public void Suck(bool full)
    {
        if (!isActive || !ownerBody.IsAlive) return;
        float amount = full ? dps : dps / 2;
        bool died;
        ownerBody.takeDMG(amount, Vector2.zero, ownerBody.transform.position, out died, damageDealer, true);
        if (damageDealer) damageDealer.HP += amount;
    }

    public int Compare(LeechDebuff a, LeechDebuff b)
    {
        return b.timeLeft.CompareTo(a.timeLeft);
    }

    void OnDestroy()
    {
        // So the vampire's repeating suck stops once none are left.
        BodyVampire vampire = damageDealer as BodyVampire;
        if (vampire) vampire.LeechList.Remove(this);
    }
}
