/*
 * Only the first portal starts active; each OpenNextPortal call activates the next one, and
 * OpenCage hides the cages in array order.
 */
using UnityEngine;

/// <summary>
/// The hell portals and cages, opened one after another.
/// </summary>
public class HellTeleportController : MonoBehaviour
{
    public GameObject[] portals;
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

    public void OpenNextPortal()
    {
        // Clamped to the last index, so extra calls keep re-activating the last portal: with 3
        // portals, active goes 1, 2, 2.
        active = Mathf.Min(active + 1, portals.Length - 1);
        portals[active].SetActive(true);
    }

    public GameObject GetActivePortal()
    {
        return portals[active];
    }

    public void OpenCage()
    {
        // Calls made after every cage is hidden are ignored.
        if (cagesOpened < cages.Length)
        {
            cages[cagesOpened++].SetActive(false);
        }
    }
}
