using UnityEngine;

/// <summary>
/// The sage who guides the heroes in the dialogs.
/// </summary>
public class Sage : MonoBehaviour
{
    public void Teleport(Vector3 position)
    {
        transform.position = position;
    }
}
