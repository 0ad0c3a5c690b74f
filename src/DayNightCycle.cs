using UnityEngine;

/// <summary>
/// The stage's clock: the hour advances by hoursPerSecond of game time and wraps at 24.
/// </summary>
public class DayNightCycle : MonoBehaviour
{
    public static DayNightCycle dnc;

    [Range(0, 24)]
    public float hour = 8f;
    public float hoursPerSecond = 0.1f;
    public float dawnHour = 5f;
    public float dayHour = 7f;
    public float nightHour = 19f;

    public static float Hour { get { return dnc ? dnc.hour : 0f; } }

    public static bool Dawn { get { return dnc && dnc.hour >= dnc.dawnHour && dnc.hour < dnc.dayHour; } }

    public static bool Day { get { return dnc && dnc.hour >= dnc.dayHour && dnc.hour < dnc.nightHour; } }

    void Awake()
    {
        dnc = this;
    }

    void Update()
    {
        hour = Mathf.Repeat(hour + hoursPerSecond * Time.deltaTime, 24f);
    }
}
