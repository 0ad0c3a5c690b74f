using UnityEngine;

/// <summary>
/// Pairs two runes under one id: the enter portal on the surface and the return portal below.
/// </summary>
public class SpawnerID : MonoBehaviour
{
    public int id;
    public Rune enterPortal;
    public Rune returnPortal;

    public static SpawnerID FindSpawnerByID(int id)
    {
        return System.Array.Find(FindObjectsOfType<SpawnerID>(), s => s.id == id);
    }
}
