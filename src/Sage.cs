using UnityEngine;

/// <summary>
/// The sage who guides the heroes in the dialogs.
/// </summary>
public class Sage : MonoBehaviour
{
    /// <summary>
    /// Moves the sage at once; the stages send him out of sight once he has spoken.
    /// </summary>
    public void Teleport(Vector3 position)
    {
        transform.position = position;
    }
}
