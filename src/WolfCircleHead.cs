/*
 * One head of a wolf circle: it fades in, then damages enemy and JumpDown bodies with its root's
 * damage and knockback. On die it fades out and is destroyed. A head created outside a
 * WolfCircleHeadRoot destroys itself in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class WolfCircleHead : MonoBehaviour {
    /// <summary>
    /// Hides the inherited transform property with a reference cached in Awake.
    /// </summary>
    private Transform transform;
    private float appearTime = 0.3f;
    private float dieTime = 1;
    /// <summary>
    /// One timer is shared by all targets, so a head hits at most once per cooldownPerTarget
    /// seconds, whichever body it touches.
    /// </summary>
    private float timer;
    private float cooldownPerTarget = 1;
    private Dictionary<Body, float> hits = new Dictionary<Body, float>();
    private WolfCircleHeadRoot root;
    public SpriteRenderer sr;
    private bool disappearing = false;

    private void Awake() {
        transform = base.transform;
        root = GetComponentInParent<WolfCircleHeadRoot>();
        if (!root) {
            Destroy(gameObject);
        }

        sr = GetComponent<SpriteRenderer>();
        Color c = sr.color;
        c.a = 0;
        sr.color = c;
    }

    private void Update() {
        timer = Mathf.Clamp(timer - Time.deltaTime, 0, cooldownPerTarget);

        // fade / alpha
        Color c = sr.color;
        // Alpha moves by deltaTime / appearTime each frame, so a full fade in or out takes 0.3 s.
        c.a = Mathf.Clamp01(c.a + (disappearing ? -1 : 1) * Time.deltaTime / appearTime);
        sr.color = c;
    }

    void OnTriggerEnter2D(Collider2D other) {
        GameObject _object = other.gameObject;
        if (_object.layer == Layers.Enemy || _object.layer == Layers.JumpDown) {
            if (root.owner && timer <= 0) {
                Body body = other.GetComponent<Body>();
                if (body && !hits.ContainsKey(body)) {
                    timer = cooldownPerTarget;
                    Vector2 force = root.knockback;
                    // Knockback is mirrored on each axis, so targets are pushed away from the
                    // head.
                    if (transform.position.x > other.transform.position.x) {
                        force.x *= -1;
                    }
                    if (transform.position.y > other.transform.position.y) {
                        force.y *= -1;
                    }
                    bool died;
                    // The hit point lies 40% of the way from the head to the target; the final
                    // true marks the damage as soft.
                    body.takeDMG(root.dmg, force, Vector2.Lerp(transform.position, other.transform.position, 0.4f), out died, root.owner, true);
                }
            }
        }
    }

    /// <summary>
    /// Detaches from the root by reparenting under Collector.projectiles, stops hitting, fades out
    /// and is destroyed a second later.
    /// </summary>
    public void die() {
        disappearing = true;
        Destroy(gameObject, dieTime);
        transform.parent = Collector.projectiles;
        GetComponent<Collider2D>().enabled = false;
    }
}
