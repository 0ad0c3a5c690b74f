using UnityEngine;

/// <summary>
/// Applies the stage's fog to the fog sprite it sits on: the fog colour, as opaque as the
/// intensity.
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
