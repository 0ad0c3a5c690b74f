using UnityEngine;

/// <summary>
/// Applies the stage's rain to the rain particles it sits on: intensity 1 emits maxRate drops a
/// second and 0 stops the emission; the wind slants the rain (1 tilts it by maxTilt degrees).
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
