using UnityEngine;

/// <summary>
/// A zone whose first hero is recorded and raises ShouldMoveOn, once.
/// </summary>
public class OnTriggerWin : MonoBehaviour
{
    /// <summary>
    /// Dialogs and cinematics without a given hero go to it.
    /// </summary>
    public static MindPlayer LastTriggerPlayer;

    private bool triggered;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (triggered) return;

        BodyHero hero = collision.GetComponentInParent<BodyHero>();
        if (hero)
        {
            triggered = true;
            LastTriggerPlayer = hero.mindPlayer;
            StageController.ShouldMoveOn = true;
        }
    }
}
