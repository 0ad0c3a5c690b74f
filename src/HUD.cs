using UnityEngine;

/// <summary>
/// One player's HUD, found by its MindPlayer by playerID.
/// </summary>
public class HUD : MonoBehaviour
{
    public byte playerID;

    public GameObject[] buffs;
}
