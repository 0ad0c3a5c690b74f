using UnityEngine;

/// <summary>
/// Applies the stage's fog to its sprite: the fog colour, as opaque as the intensity.
/// </summary>
public class FogManager : MonoBehaviour
{
    public static float Intensity;
    public static Color Color = Color.white;

    private SpriteRenderer fog;

    void Awake()
    {
        fog = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        Color c = Color;
        c.a = Intensity;
        fog.color = c;
        fog.enabled = Intensity > 0f;
    }
}
