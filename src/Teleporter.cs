/*
 * Moves the parent Body to a stored destination after travelTime, through a named Invoke that
 * Interrupt can cancel.
 */
using UnityEngine;

/// <summary>
/// Carries its hero's body to a destination after travelTime.
/// </summary>
public class Teleporter : MonoBehaviour
{
    public float travelTime = 0.5f;

    private Vector3 destination;

    public bool Teleport(Vector3 destination)
    {
        // A request during a pending trip is refused and returns false, keeping the first
        // destination.
        if (IsInvoking("Arrive")) return false;

        this.destination = destination;
        Invoke("Arrive", travelTime);
        return true;
    }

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
