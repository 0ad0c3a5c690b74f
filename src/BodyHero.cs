using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero's body, moved by its MindPlayer. It attacks with its hit box, pays specials in RP, hides
/// in hide spots and regenerates HP and RP.
/// </summary>
public class BodyHero : Body
{
    [System.Serializable]
    public class Speeds
    {
        public float walk = 5f;
        /// <summary>
        /// Upward speed of a jump made in the air; 0 for heroes that cannot fly.
        /// </summary>
        public float fly;
    }

    protected const string ATTACK = "Attack";
    protected const string SPECIAL = "Special";

    [Header("BODY HERO")]
    public Hero.MonsterID monsterID;
    public Pool RP = new Pool();
    public Speeds speeds = new Speeds();
    public SpecialStats specialStats;
    /// <summary>
    /// Entry of each combo step; steps past the last use the last.
    /// </summary>
    public AttackStat[] comboStats = { new AttackStat() };
    public Transform hitBox;
    public GroundCheck groundCheck;
    public int armor;
    /// <summary>
    /// Attacks made within this time of the previous one continue its combo.
    /// </summary>
    public float comboTime = 1f;

    [Header("State")]
    public AttackState attackState;
    public AttackDirection attackDirection;
    public int comboCount;
    public List<Body> bodyHitList = new List<Body>();
    public bool isHiden;
    public bool CanMove = true;
    public bool autoFlippingByRigidbody = true;
    public IHideSpot hideSpot;
    public PetController activePet;
    public Teleporter Teleporter;

    protected float defaultDrag, defaultGravity, defaultRegenHP, defaultRegenRP;
    protected int defaultLayerID, defaultPhysicalLayerID, defaultArmor;

    BoxCollider2D hitBoxCollider;
    float comboTimer;
    AttackState lastAttack;

    public MindPlayer mindPlayer { get { return mind as MindPlayer; } }

    protected override void Awake()
    {
        base.Awake();
        if (!groundCheck) groundCheck = GetComponentInChildren<GroundCheck>();
        if (!Teleporter) Teleporter = GetComponent<Teleporter>();
        hitBoxCollider = hitBox.GetComponent<BoxCollider2D>();

        defaultDrag = rigidbody.drag;
        defaultGravity = rigidbody.gravityScale;
        defaultLayerID = gameObject.layer;
        defaultPhysicalLayerID = colliderPhysical.gameObject.layer;
        defaultRegenHP = HP.regen;
        defaultRegenRP = RP.regen;
        defaultArmor = armor;
    }

    /// <summary>
    /// Regenerates RP (HP in the base), faces the way the rigidbody moves, looks for hide spots,
    /// lands the hit box of a running attack and updates the animator.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        RP.update();
        Utils.Countdown(ref comboTimer);

        if (autoFlippingByRigidbody && Mathf.Abs(rigidbody.velocity.x) > 0.1f)
            flip(rigidbody.velocity.x > 0);

        collideHideSpots();

        if (attackState != AttackState.none)
        {
            int mask = Layers.GetMask(Layers.Enemy, Layers.JumpDown, Layers.HideSpot);
            foreach (Collider2D c in Physics2D.OverlapBoxAll(boxCenter(hitBox, hitBoxCollider), boxSize(hitBox, hitBoxCollider), 0, mask))
            {
                Body body = c.GetComponent<Body>();
                if (body && body != this)
                    hitBoxTriggered(body, Vector2.Lerp(hitBox.position, c.transform.position, 0.5f));
            }
        }

        animate();
    }

    /// <summary>
    /// Sets the animator's movement parameters each frame.
    /// </summary>
    public virtual void animate()
    {
        animator.SetFloat("Speed", Mathf.Abs(rigidbody.velocity.x));
        animator.SetFloat("vSpeed", rigidbody.velocity.y);
        animator.SetBool("Grounded", groundCheck.grounded);
        animator.SetBool("Hiden", isHiden);
    }

    #region actions
    /// <summary>
    /// Jumps from the ground: the clip's jumpGround event gives the speed. In the air, a hero that
    /// can fly flaps upward.
    /// </summary>
    public virtual bool jump()
    {
        if (!IsAlive || !CanMove) return false;
        if (!groundCheck.grounded)
        {
            if (speeds.fly <= 0) return false;
            rigidbody.velocity = new Vector2(rigidbody.velocity.x, speeds.fly);
        }
        animator.SetTrigger("Jump");
        return true;
    }

    /// <summary>
    /// Starts an attack. auto becomes single with a direction and aoe without one. An attack of
    /// the same kind within comboTime of the previous one is the next step of its combo.
    /// </summary>
    public virtual bool attack(AttackDirection direction = AttackDirection.normal, AttackState state = AttackState.auto)
    {
        if (!IsAlive || !CanMove) return false;
        if (state == AttackState.auto)
            state = direction == AttackDirection.normal ? AttackState.aoe : AttackState.single;

        comboCount = comboTimer > 0 && state == lastAttack ? comboCount + 1 : 1;
        comboTimer = comboTime;
        attackState = lastAttack = state;
        attackDirection = direction;
        bodyHitList.Clear();
        animator.SetTrigger(ATTACK);
        return true;
    }

    /// <summary>
    /// Starts a special when RP covers its cost. The cost is paid where the special acts.
    /// </summary>
    public virtual bool special(AttackDirection direction = AttackDirection.normal, AttackState state = AttackState.auto)
    {
        if (!IsAlive || !CanMove || RP < GetSpecialCost(direction)) return false;
        attackState = state == AttackState.auto ? AttackState.special : state;
        attackDirection = direction;
        bodyHitList.Clear();
        animator.SetTrigger(SPECIAL);
        return true;
    }

    /// <summary>
    /// The idle event ends the attack; the shared moves are the base's.
    /// </summary>
    public override void pingFromAnimator(AnimatorPingCode code)
    {
        base.pingFromAnimator(code);
        if (code == AnimatorPingCode.idle)
            attackState = AttackState.none;
    }
    #endregion

    #region damage
    /// <summary>
    /// Each body is hit once an attack.
    /// </summary>
    public virtual bool hitBoxTriggered(Body body, Vector2 hitPoint)
    {
        if (attackState == AttackState.none || bodyHitList.Contains(body) || !body.IsAlive)
            return false;
        bodyHitList.Add(body);
        DealDamage(body, hitPoint);
        return true;
    }

    protected virtual void DealDamage(Body body, Vector2 hitPoint)
    {
        bool died;
        body.takeDMG(getDMG(), getKnockbackForce(), hitPoint, out died, this);
    }

    /// <summary>
    /// Armor takes its percent off the damage.
    /// </summary>
    public override void takeDMG(float dmg, Vector2 force, Vector2 hitPoint, out bool died, Body damageDealer, bool softDamage = false)
    {
        base.takeDMG(dmg * (100 - armor) / 100f, force, hitPoint, out died, damageDealer, softDamage);
    }

    /// <summary>
    /// The entry of the running attack: its special's while a special runs, else its combo step's.
    /// </summary>
    public AttackStat GetComboStat()
    {
        if (attackState == AttackState.special || attackState == AttackState.holdSpecial)
            return specialStats.stats[SpecialStats.index(attackDirection)];
        return comboStats[Mathf.Clamp(comboCount - 1, 0, comboStats.Length - 1)];
    }

    public float getDMG()
    {
        Talents.TypeAttack type = attackState == AttackState.special || attackState == AttackState.holdSpecial ? Talents.TypeAttack.special : Talents.TypeAttack.normal;
        return GetComboStat().dmg * Talents.GetLvlDmgMultiplier(this, type);
    }

    /// <summary>
    /// The entry's knockback turned to the facing.
    /// </summary>
    public Vector2 getKnockbackForce()
    {
        Vector2 force = GetComboStat().knockback;
        force.x *= Mathf.Sign(transform.localScale.x);
        return force;
    }

    public float GetSpecialCost(AttackDirection direction)
    {
        return specialStats.stats[SpecialStats.index(direction)].cost;
    }

    /// <summary>
    /// 1 is the hero's own damage; heroes add their talents' percents.
    /// </summary>
    protected virtual float GetTalentDMG_multiplier(Talents.TypeAttack type)
    {
        return 1f;
    }

    public void PlaySpecialSound()
    {
        Audio.Play(GetComboStat().sound, transform);
    }
    #endregion

    #region hiding
    /// <summary>
    /// The hide spot the trigger collider stands at, or null.
    /// </summary>
    protected virtual void collideHideSpots()
    {
        hideSpot = null;
        BoxCollider2D box = (BoxCollider2D)colliderTrigger;
        foreach (Collider2D c in Physics2D.OverlapBoxAll(boxCenter(transform, box), boxSize(transform, box), 0))
        {
            IHideSpot spot = c.GetComponentInParent<IHideSpot>();
            if (spot != null)
            {
                hideSpot = spot;
                return;
            }
        }
    }

    /// <summary>
    /// Down at a hide spot hides there; walking while hidden leaves it.
    /// </summary>
    public void hideByInput(Vector2 input)
    {
        if (!isHiden && input.y < -MindPlayer.deadZone && hideSpot != null)
            HideInHideSpot();
        else if (isHiden && Mathf.Abs(input.x) > MindPlayer.deadZone)
            Hide(false);
    }

    protected virtual void HideInHideSpot()
    {
        if (hideSpot != null)
            Hide(true);
    }

    /// <summary>
    /// A hidden hero stands still and does not turn.
    /// </summary>
    protected virtual void Hide(bool hide = true)
    {
        isHiden = hide;
        CanMove = autoFlippingByRigidbody = !hide;
        if (hide) rigidbody.velocity = Vector2.zero;
    }
    #endregion

    /// <summary>
    /// Colliders of a layer that overlap the box, placed and scaled by the transform.
    /// </summary>
    protected Collider2D[] collideBox(string layerName, Transform transform, BoxCollider2D box)
    {
        return Physics2D.OverlapBoxAll(boxCenter(transform, box), boxSize(transform, box), 0, 1 << LayerMask.NameToLayer(layerName));
    }

    static Vector2 boxCenter(Transform t, BoxCollider2D box)
    {
        Vector3 scale = t.lossyScale;
        return new Vector2(t.position.x + box.offset.x * scale.x, t.position.y + box.offset.y * scale.y);
    }

    static Vector2 boxSize(Transform t, BoxCollider2D box)
    {
        return new Vector2(box.size.x * t.lossyScale.x, box.size.y * t.lossyScale.y);
    }
}
