using UnityEngine;

/// <summary>
/// A hero's pet. It floats behind and above the object it follows, catching up smoothly.
/// </summary>
public class PetController : MonoBehaviour
{
    public enum PetType
    {
        shadowBat,
        stoneDragon,
        owlSpirit
    }

    public Transform objectToFollow;
    /// <summary>
    /// x is the distance behind the followed object's facing, y the height above it.
    /// </summary>
    public Vector2 offset = new Vector2(1f, 1.5f);
    /// <summary>
    /// Share of the remaining distance closed a second.
    /// </summary>
    public float speed = 3f;

    void LateUpdate()
    {
        if (!objectToFollow) return;

        // The sign of localScale.x is the facing, so the pet stays on the side the hero turns from.
        float behind = -Mathf.Sign(objectToFollow.localScale.x) * offset.x;
        Vector3 goal = objectToFollow.position + new Vector3(behind, offset.y);
        transform.position = Vector3.Lerp(transform.position, goal, speed * Time.deltaTime);
    }
}
