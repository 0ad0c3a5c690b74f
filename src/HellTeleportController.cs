using UnityEngine;

/// <summary>
/// The hell portals, opened one after another as the hell runes are activated, and the cages
/// opened with them.
/// </summary>
public class HellTeleportController : MonoBehaviour
{
    /// <summary>
    /// In the order they open; only the first is open at the start.
    /// </summary>
    public GameObject[] portals;
    /// <summary>
    /// Closed cages in the order they open.
    /// </summary>
    public GameObject[] cages;

    private int active;
    private int cagesOpened;

    void Awake()
    {
        for (int i = 0; i < portals.Length; i++)
        {
            portals[i].SetActive(i == 0);
        }
    }

    /// <summary>
    /// Opens the portal after the active one, which becomes the active one; the last one stays.
    /// </summary>
    public void OpenNextPortal()
    {
        active = Mathf.Min(active + 1, portals.Length - 1);
        portals[active].SetActive(true);
    }

    public GameObject GetActivePortal()
    {
        return portals[active];
    }

    public void OpenCage()
    {
        if (cagesOpened < cages.Length)
        {
            cages[cagesOpened++].SetActive(false);
        }
    }
}
