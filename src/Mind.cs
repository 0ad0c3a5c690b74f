/*
 * Base for components that drive a Body. Awake finds the Body among the parents when none is
 * assigned, and transform then returns the body's transform; the other methods are empty virtual
 * hooks.
 */
using UnityEngine;

public class Mind : MonoBehaviour
{
    public Body body;

    public new Transform transform
    {
        get
        {
            if (body) return body.transform;
            return base.transform;
        }
    }

    public virtual void Awake()
    {
        if (!body) body = GetComponentInParent<Body>();
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void gotHit(float dmg, Vector2 force, Vector2 hitPoint, Body damageDealer = null)
    {
    }

    public virtual void died()
    {
    }


}
