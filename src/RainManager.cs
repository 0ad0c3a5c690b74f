using UnityEngine;

/// <summary>
/// Applies the stage's rain and wind to the rain particles it sits on.
/// </summary>
public class RainManager : MonoBehaviour
{
    public static float Intensity;
    public static float Wind;

    public float maxRate = 300f;
    public float maxTilt = 30f;

    private ParticleSystem rain;

    void Awake()
    {
        rain = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        ParticleSystem.EmissionModule emission = rain.emission;
        emission.enabled = Intensity > 0f;
        emission.rateOverTimeMultiplier = maxRate * Intensity;
        transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Clamp(Wind, -1f, 1f) * maxTilt);
    }
}
