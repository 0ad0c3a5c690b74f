using UnityEngine;

/// <summary>
/// A hero's pet: it floats behind and above the object it follows.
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
    public Vector2 offset = new Vector2(1f, 1.5f);
    public float speed = 3f;

    void LateUpdate()
    {
        if (!objectToFollow) return;

        float behind = -Mathf.Sign(objectToFollow.localScale.x) * offset.x;
        Vector3 goal = objectToFollow.position + new Vector3(behind, offset.y);
        transform.position = Vector3.Lerp(transform.position, goal, speed * Time.deltaTime);
    }
}
