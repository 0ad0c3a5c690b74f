using UnityEngine;

/// <summary>
/// A potion lying in the stage, collected by the first hero touching it.
/// </summary>
public class PotionCollectable : MonoBehaviour
{
    protected bool isCollected;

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
