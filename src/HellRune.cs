using UnityEngine;

/// <summary>
/// A rune in hell. A hero at it pressing up activates it: the stage plays its portal sequence at
/// the rune, and the rune is used up (the component goes, its object stays for the camera).
/// </summary>
public class HellRune : MonoBehaviour
{
    /// <summary>
    /// How near a hero must stand, in x and in y, to activate it.
    /// </summary>
    public float reach = 1f;

    private readonly bool[] upHeld = new bool[2];

    void Update()
    {
        if (Rune.PressedUpAt(transform, reach, upHeld))
        {
            ((StageControllerRenaissance06)StageController.sc).ActivatePortal(transform);
            Destroy(this);
        }
    }
}
