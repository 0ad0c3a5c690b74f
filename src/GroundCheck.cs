using UnityEngine;

/// <summary>
/// Sits at a hero's feet and tells whether it stands on the Ground or on a Platform layer.
/// </summary>
public class GroundCheck : MonoBehaviour
{
    public Vector2 size = new Vector2(0.5f, 0.1f);
    public bool grounded;
    /// <summary>
    /// Standing on a platform, which can be dropped through, rather than on solid ground.
    /// </summary>
    public bool groundedPlatform;

    void Update()
    {
        groundedPlatform = Physics2D.OverlapBoxAll(transform.position, size, 0, Layers.GetMask(Layers.Platform)).Length > 0;
        grounded = groundedPlatform || Physics2D.OverlapBoxAll(transform.position, size, 0, Layers.GetMask(Layers.Ground)).Length > 0;
    }
}
