using UnityEngine;

/// <summary>
/// A living thing of the stage. The sign of localScale.x is its facing: positive is right.
/// </summary>
public class Body : MonoBehaviour, IHittable
{
    [Header("BODY")]
    public Mind mind;
    public Animator animator;
    public Rigidbody2D rigidbody;
    public Collider2D colliderPhysical;
    public Collider2D colliderTrigger;
    public Transform bloodPoint;
    public Pool HP = new Pool();

    [Header("Animation moves")]
    public float dashSpeed = 12f;
    public float jumpSpeed = 10f;
    public float diveSpeed = 15f;

    public bool IsAlive { get; protected set; } = true;

    /// <summary>
    /// Above y = -10, where StageController.CamerasFocus splits the stage.
    /// </summary>
    public bool IsOnSurface { get { return transform.position.y > -10f; } }

    public bool isFacingRight { get { return transform.localScale.x > 0; } }

    protected virtual void Awake()
    {
        if (!mind) mind = GetComponentInChildren<Mind>();
        if (!animator) animator = GetComponentInChildren<Animator>();
        if (!rigidbody) rigidbody = GetComponent<Rigidbody2D>();
        foreach (Collider2D c in GetComponents<Collider2D>())
        {
            if (c.isTrigger && !colliderTrigger) colliderTrigger = c;
            if (!c.isTrigger && !colliderPhysical) colliderPhysical = c;
        }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        HP.update();
    }

    #region movement
    public void flip(bool right)
    {
        if (!CanFlip()) return;
        Vector3 scale = transform.localScale;
        scale.x = right ? Mathf.Abs(scale.x) : -Mathf.Abs(scale.x);
        transform.localScale = scale;
    }

    public void flip()
    {
        flip(!isFacingRight);
    }

    protected virtual bool CanFlip()
    {
        return IsAlive;
    }

    /// <summary>
    /// Positive is right; it faces the way it walks and keeps its vertical speed.
    /// </summary>
    public virtual void move(float speed)
    {
        if (speed != 0) flip(speed > 0);
        rigidbody.velocity = new Vector2(speed, rigidbody.velocity.y);
    }

    public void move(bool right, float speed)
    {
        move(right ? speed : -speed);
    }
    #endregion

    #region damage
    public void takeDMG(float dmg)
    {
        takeDMG(dmg, Vector2.zero);
    }

    public void takeDMG(float dmg, Vector2 force)
    {
        bool died;
        takeDMG(dmg, force, transform.position, out died, null);
    }

    /// <summary>
    /// The mind hears of the hit; at zero HP the body dies and the dealer is told of the kill.
    /// </summary>
    public virtual void takeDMG(float dmg, Vector2 force, Vector2 hitPoint, out bool died, Body damageDealer, bool softDamage = false)
    {
        died = false;
        if (!IsAlive) return;

        HP -= dmg;
        if (rigidbody) rigidbody.AddForce(force, ForceMode2D.Impulse);
        if (mind) mind.gotHit(dmg, force, hitPoint, damageDealer);

        if (HP.isEmpty)
        {
            died = true;
            die();
            if (damageDealer) damageDealer.KilledMe(this);
        }
    }

    public void getHit(float dmg, Vector2 force, Vector2 point)
    {
        bool died;
        takeDMG(dmg, force, point, out died, null);
    }

    public virtual void KilledMe(Body body)
    {
    }

    public virtual void die()
    {
        if (!IsAlive) return;
        IsAlive = false;
        if (mind) mind.died();
        Destroy(gameObject);
    }
    #endregion

    /// <summary>
    /// Animation events: the shared moves are done here, bodies add their own codes.
    /// </summary>
    public virtual void pingFromAnimator(AnimatorPingCode code)
    {
        switch (code)
        {
            case AnimatorPingCode.move1:
                rigidbody.velocity = new Vector2(dashSpeed * Mathf.Sign(transform.localScale.x), rigidbody.velocity.y);
                break;
            case AnimatorPingCode.jumpGround:
            case AnimatorPingCode.jumpAir:
                rigidbody.velocity = new Vector2(rigidbody.velocity.x, jumpSpeed);
                break;
            case AnimatorPingCode.fallAir:
                rigidbody.velocity = new Vector2(rigidbody.velocity.x, -diveSpeed);
                break;
        }
    }
}
