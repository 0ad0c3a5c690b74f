/*
 * Flies a projectile set up by init and ends it on timeout, past an optional distance, or on its
 * first hit of a live body of the other side. Update and OnTriggerEnter2D act only while flying;
 * end deactivates a pooled copy for reuse or destroys a lone one.
 */
using UnityEngine;

/// <summary>
/// Flies at its velocity and hits the first body of the other side.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Projectile : MonoBehaviour
{
    public float lifeTime = 5;

    Body owner;
    bool fromHero;
    float dmg;
    Vector2 knockback;
    bool flying;
    float timeLeft;
    Vector3 start;
    float maxDistance;
    Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void init(Body owner, Vector2 velocity, float dmg, Vector2 knockback)
    {
        this.owner = owner;
        this.dmg = dmg;
        this.knockback = knockback;
        fromHero = owner is BodyHero;
        gameObject.layer = fromHero ? Layers.PlayerProjectiles : Layers.EnemyProjectiles;
        rb.velocity = velocity;
        start = transform.position;
        // Zero means no distance limit, so DestroyAfterDistance takes effect only when called
        // after init.
        maxDistance = 0;
        timeLeft = lifeTime;
        flying = true;
        // Pooled copies keep their pool as parent, which end checks to choose between deactivating
        // and destroying.
        if (!GetComponentInParent<Pooler>()) transform.SetParent(Collector.projectiles, true);
    }

    public void DestroyAfterDistance(float distance)
    {
        maxDistance = distance;
    }

    void Update()
    {
        if (!flying) return;
        if (Utils.Countdown(ref timeLeft) || (maxDistance > 0 && Vector2.Distance(start, transform.position) >= maxDistance))
        {
            end();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!flying) return;

        int layer = other.gameObject.layer;
        // A hero's shot hits only the Enemy and JumpDown layers; an enemy's shot hits only Player.
        if (fromHero ? layer != Layers.Enemy && layer != Layers.JumpDown : layer != Layers.Player) return;

        Body body = other.GetComponentInParent<Body>();
        if (!body || !body.IsAlive) return;

        bool died;
        body.takeDMG(dmg, knockback, transform.position, out died, owner);
        end();
    }

    void end()
    {
        flying = false;
        rb.velocity = Vector2.zero;
        if (GetComponentInParent<Pooler>()) gameObject.SetActive(false);
        else Destroy(gameObject);
    }
}
