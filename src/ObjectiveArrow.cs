/*
 * Each arrow hides all its renderers when it has no target; otherwise it turns about z to face the
 * target after other updates have run. Main arrows register by their hero's playerID, so
 * BothArrows can retarget both at once.
 */
using UnityEngine;

/// <summary>
/// An arrow at a hero that points at its target and is hidden without one.
/// </summary>
public class ObjectiveArrow : MonoBehaviour
{
    public static ObjectiveArrow mainArrow1, mainArrow2;

    public static Transform BothArrows
    {
        set
        {
            if (mainArrow1) mainArrow1.target = value;
            if (mainArrow2) mainArrow2.target = value;
        }
    }

    public Transform target;

    [SerializeField] private bool isMain;

    private Renderer[] renderers;

    void Start()
    {
        renderers = GetComponentsInChildren<Renderer>(true);

        if (isMain)
        {
            // The MindPlayer is searched for under this object's root, inactive children included,
            // so a main arrow has to sit in a hero's hierarchy.
            MindPlayer player = transform.root.GetComponentInChildren<MindPlayer>(true);
            if (player.playerID == 0)
                mainArrow1 = this;
            else
                mainArrow2 = this;
        }
    }

    void LateUpdate()
    {
        bool show = target;
        foreach (Renderer r in renderers)
        {
            r.enabled = show;
        }

        if (show)
        {
            Vector3 d = target.position - transform.position;
            // Atan2 gives the angle from the x axis: a target straight above gives 90 degrees.
            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
        }
    }
}
