using UnityEngine;

/// <summary>
/// Counts unscaled seconds up to its cooldown; a new timer starts done.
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

    public float percentDone { get { return Mathf.Clamp01(timer / cooldown); } }

    public bool update()
    {
        timer = Mathf.Min(cooldown, timer + Time.unscaledDeltaTime);
        return timer >= cooldown;
    }

    public void reset()
    {
        timer = 0f;
    }
}
