using UnityEngine;

/// <summary>
/// A rune in hell. A hero at it pressing up activates it once: the stage plays its portal sequence.
/// </summary>
public class HellRune : MonoBehaviour
{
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
