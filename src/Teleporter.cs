using UnityEngine;

/// <summary>
/// Carries its hero's body to a rune's destination after a short travel time.
/// </summary>
public class Teleporter : MonoBehaviour
{
    public float travelTime = 0.5f;

    private Vector3 destination;

    /// <summary>
    /// Starts a teleport; false while one is under way.
    /// </summary>
    public bool Teleport(Vector3 destination)
    {
        if (IsInvoking("Arrive")) return false;

        this.destination = destination;
        Invoke("Arrive", travelTime);
        return true;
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
    }
}
