using UnityEngine;

/// <summary>
/// A timed effect on a child of the body it hurts: it deals dps as soft damage each interval.
/// </summary>
public class Debuff : MonoBehaviour
{
    public Body damageDealer;
    public Body ownerBody;
    public bool isActive;

    protected float dps;
    protected float interval;
    protected float timeLeft;
    float duration;
    int ticks;

    /// <summary>
    /// Restarts the target's debuff of this kind, or starts a copy of the prefab under it.
    /// </summary>
    public static T init<T>(GameObject prefab, GameObject target, Body dealer, float dps, float duration, float interval) where T : Debuff
    {
        T debuff = target.GetComponentInChildren<T>();
        if (!debuff || !debuff.isActive) debuff = Utils.Instantiate(prefab, target.transform).GetComponent<T>();
        debuff.StartDebuff(dps, duration, dealer, interval, true);
        return debuff;
    }

    /// <summary>
    /// Without restart a running debuff keeps its time left.
    /// </summary>
    public virtual void StartDebuff(float dps, float duration, Body dealer, float interval, bool restart)
    {
        if (!ownerBody) ownerBody = GetComponentInParent<Body>();
        this.dps = dps;
        this.interval = interval;
        damageDealer = dealer;
        if (restart || !isActive)
        {
            timeLeft = this.duration = duration;
            ticks = 0;
        }
        isActive = true;
    }

    protected virtual void Update()
    {
        // Ticks are counted from the time gone, so rounding cannot lose the last; interval 0: none.
        bool over = Utils.Countdown(ref timeLeft);
        if (isActive && interval > 0 && ticks < (int)((duration - timeLeft) / interval + 0.001f))
        {
            ticks++;
            bool died;
            ownerBody.takeDMG(dps * interval, Vector2.zero, ownerBody.transform.position, out died, damageDealer, true);
        }

        if (!isActive || over)
        {
            End();
        }
    }

    protected virtual void End()
    {
        isActive = false;
        Destroy(gameObject);
    }
}
