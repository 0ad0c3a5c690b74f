using UnityEngine;

/// <summary>
/// A timed effect living on a child of the body it hurts. Each interval it deals dps x interval as
/// soft damage to ownerBody, until its duration ends; then it goes.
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
    /// Starts the target's running debuff of this kind again, or puts a copy of the prefab under
    /// the target and starts it, so that debuffs of one kind do not stack.
    /// </summary>
    public static T init<T>(GameObject prefab, GameObject target, Body dealer, float dps, float duration, float interval) where T : Debuff
    {
        T debuff = target.GetComponentInChildren<T>();
        if (!debuff || !debuff.isActive) debuff = Utils.Instantiate(prefab, target.transform).GetComponent<T>();
        debuff.StartDebuff(dps, duration, dealer, interval, true);
        return debuff;
    }

    /// <summary>
    /// restart sets the time left back to the whole duration; otherwise a running debuff keeps its
    /// time.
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
        // Ticks are counted from the time gone, so the frames' rounding cannot lose the last: 3 s at
        // 1 s intervals gives 3 ticks, the last as the time runs out. An interval of 0 means the
        // debuff has no ticks of its own.
        bool over = Utils.Countdown(ref timeLeft);
        if (isActive && interval > 0 && ticks < (int)((duration - timeLeft) / interval + 0.001f))
        {
            ticks++;
            bool died;
            ownerBody.takeDMG(dps * interval, Vector2.zero, ownerBody.transform.position, out died, damageDealer, true);
        }

        // Switched off from outside (a detonated leech) or run out: it ends this frame.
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
