using UnityEngine;

/// <summary>
/// One player's HUD. Its MindPlayer finds it by playerID; the hero bodies show their buffs on it.
/// </summary>
public class HUD : MonoBehaviour
{
    public byte playerID;

    /// <summary>
    /// The buff slots; the vampire's dodge stacks show in slot 2.
    /// </summary>
    public GameObject[] buffs;
}
