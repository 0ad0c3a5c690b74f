using UnityEngine;

/// <summary>
/// A zone that ends a scripted step: the first hero entering it is recorded and ShouldMoveOn is
/// raised, once.
/// </summary>
public class OnTriggerWin : MonoBehaviour
{
    /// <summary>
    /// The hero that last entered a zone. Dialogs and cinematics without a given hero go to it.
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
