using UnityEngine;

/// <summary>
/// Counts real seconds up to its cooldown, so a change of time scale does not change its length.
/// A new timer starts done; reset() starts a new wait.
/// </summary>
public class Timer
{
    public float cooldown;
    public float timer;

    public Timer(float cooldown)
    {
        this.cooldown = cooldown;
        timer = cooldown;
    }

    /// <summary>
    /// Share of the wait gone by, 0 to 1.
    /// </summary>
    public float percentDone { get { return Mathf.Clamp01(timer / cooldown); } }

    /// <summary>
    /// Advances the timer by the frame's real time. True once the cooldown is reached.
    /// </summary>
    public bool update()
    {
        if (timer < cooldown)
        {
            timer = Mathf.Min(cooldown, timer + Time.unscaledDeltaTime);
        }
        return timer >= cooldown;
    }

    public void reset()
    {
        timer = 0f;
    }
}
