using UnityEngine;

/// <summary>
/// Sits at a hero's feet and tells whether it stands on Ground or on a Platform.
/// </summary>
public class GroundCheck : MonoBehaviour
{
    public Vector2 size = new Vector2(0.5f, 0.1f);
    public bool grounded;
    public bool groundedPlatform;

    void Update()
    {
        groundedPlatform = Physics2D.OverlapBoxAll(transform.position, size, 0, Layers.GetMask(Layers.Platform)).Length > 0;
        grounded = groundedPlatform || Physics2D.OverlapBoxAll(transform.position, size, 0, Layers.GetMask(Layers.Ground)).Length > 0;
    }
}
