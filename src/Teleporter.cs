using UnityEngine;

/// <summary>
/// Carries its hero's body to a rune's destination after a short travel time. After arriving it
/// waits a moment before it can start again, so a hero still holding up does not go straight back.
/// </summary>
public class Teleporter : MonoBehaviour
{
    public float travelTime = 0.5f;
    public float cooldown = 1f;

    private Vector3 destination;
    private float readyTime;

    public bool CanTeleport { get { return !IsInvoking("Arrive") && Time.time >= readyTime; } }

    public void Teleport(Vector3 destination)
    {
        this.destination = destination;
        Invoke("Arrive", travelTime);
    }

    /// <summary>
    /// Cancels a teleport under way, so the body stays where it is.
    /// </summary>
    public void Interrupt()
    {
        CancelInvoke("Arrive");
    }

    void Arrive()
    {
        Body body = GetComponentInParent<Body>();
        StageController.SetPosition(body, destination, body.isFacingRight);
        readyTime = Time.time + cooldown;
    }
}
