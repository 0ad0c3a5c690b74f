/*
 * Short-lived explosion trigger that damages each body on the Enemy layer at most once, pushing it
 * away horizontally, and destroys any enemy projectile it touches. Nothing is hit until init
 * stores the damage and force, which also schedules the object's destruction.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplosionWolfHead : MonoBehaviour {
    #region component variables (set in editor)

    #endregion
    #region dynamic variables

    #endregion
    #region private variables
    
    private float dmg;
    private Vector2 force;
    private bool initialized;
    private List<Body> enemyHitList = new List<Body>();
    private ParticleSystem ps;

    Transform tr;
    #endregion

    void Awake() {
        tr = transform;
        GetComponent<Collider2D>().enabled = true;
        ps = GetComponentInChildren<ParticleSystem>();
    }

    public void init(MindPlayer hero, float dmg, Vector2 force) {
        this.dmg = dmg;
        this.force = force;
        initialized = true;
        var main = ps.main;
        // Lives for the particle duration plus the start lifetime, so the last particles can
        // finish.
        Destroy(gameObject, main.startLifetimeMultiplier+main.duration);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (!initialized || other.usedByEffector) {
            return;
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("Enemy")) {
            Body hero = other.GetComponent<Body>();
            // enemyHitList keeps one explosion from hitting the same body twice.
            if (hero != null && !enemyHitList.Contains(hero)) {
                enemyHitList.Add(hero);
                Vector2 force = this.force;
                // Knockback x is flipped for targets left of the center, so bodies are pushed
                // away.
                if (tr.position.x>other.transform.position.x) {
                    force.x *= -1;
                }
                hero.takeDMG(dmg, force);
            }
        }

        if (other.gameObject.layer.Equals(Layers.EnemyProjectiles)) {
            Destroy(other.gameObject);
        }
    }
}
