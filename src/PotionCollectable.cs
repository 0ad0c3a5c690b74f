using UnityEngine;

/// <summary>
/// A potion lying in the stage. The first hero touching it collects it; the base potion is then
/// marked collected and removed.
/// </summary>
public class PotionCollectable : MonoBehaviour
{
    protected bool isCollected;

    /// <summary>
    /// The base potion needs no setup; potions that stand for a task register it here.
    /// </summary>
    protected virtual void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (isCollected) return;

        BodyHero hero = collision.GetComponentInParent<BodyHero>();
        if (hero)
        {
            CollectPotion(hero);
        }
    }

    protected virtual void CollectPotion(BodyHero hero)
    {
        isCollected = true;
        Destroy(gameObject);
    }
}
