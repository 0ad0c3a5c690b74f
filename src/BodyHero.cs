using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero's body, moved by its MindPlayer: it attacks, pays specials in RP and hides.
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

    float comboTimer;
    AttackState lastAttack;

    public MindPlayer mindPlayer { get { return mind as MindPlayer; } }

    protected override void Awake()
    {
        base.Awake();
        if (!groundCheck) groundCheck = GetComponentInChildren<GroundCheck>();
        if (!Teleporter) Teleporter = GetComponent<Teleporter>();

        defaultDrag = rigidbody.drag;
        defaultGravity = rigidbody.gravityScale;
        defaultLayerID = gameObject.layer;
        defaultPhysicalLayerID = colliderPhysical.gameObject.layer;
        defaultRegenHP = HP.regen;
        defaultRegenRP = RP.regen;
        defaultArmor = armor;
    }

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
            foreach (Collider2D c in overlap(hitBox, hitBox.GetComponent<BoxCollider2D>(), Layers.GetMask(Layers.Enemy, Layers.JumpDown, Layers.HideSpot)))
            {
                Body body = c.GetComponent<Body>();
                if (body && body != this)
                    hitBoxTriggered(body, Vector2.Lerp(hitBox.position, c.transform.position, 0.5f));
            }
        }

        animate();
    }

    public virtual void animate()
    {
        animator.SetFloat("Speed", Mathf.Abs(rigidbody.velocity.x));
        animator.SetFloat("vSpeed", rigidbody.velocity.y);
        animator.SetBool("Grounded", groundCheck.grounded);
        animator.SetBool("Hiden", isHiden);
    }

    #region actions
    /// <summary>
    /// In the air, a hero that can fly flaps upward.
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
    /// auto becomes single with a direction and aoe without one.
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
        animator.SetTrigger("Attack");
        return true;
    }

    /// <summary>
    /// Needs RP to cover its cost, which is paid where the special acts.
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

    /// <summary>
    /// The hit box's damage gains the hero's own talent multiplier.
    /// </summary>
    protected virtual void DealDamage(Body body, Vector2 hitPoint)
    {
        bool died;
        body.takeDMG(getDMG() * GetTalentDMG_multiplier(attackType), getKnockbackForce(), hitPoint, out died, this);
    }

    /// <summary>
    /// Armor takes its percent off the damage.
    /// </summary>
    public override void takeDMG(float dmg, Vector2 force, Vector2 hitPoint, out bool died, Body damageDealer, bool softDamage = false)
    {
        base.takeDMG(dmg * (100 - armor) / 100f, force, hitPoint, out died, damageDealer, softDamage);
    }

    /// <summary>
    /// Its special's entry while a special runs, else its combo step's.
    /// </summary>
    public AttackStat GetComboStat()
    {
        if (attackState == AttackState.special || attackState == AttackState.holdSpecial)
            return specialStats.stats[SpecialStats.index(attackDirection)];
        return comboStats[Mathf.Clamp(comboCount - 1, 0, comboStats.Length - 1)];
    }

    Talents.TypeAttack attackType
    {
        get { return attackState == AttackState.special || attackState == AttackState.holdSpecial ? Talents.TypeAttack.special : Talents.TypeAttack.normal; }
    }

    public float getDMG()
    {
        return GetComboStat().dmg * Talents.GetLvlDmgMultiplier(this, attackType);
    }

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
    protected virtual void collideHideSpots()
    {
        hideSpot = null;
        foreach (Collider2D c in overlap(transform, (BoxCollider2D)colliderTrigger))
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

    protected Collider2D[] collideBox(string layerName, Transform transform, BoxCollider2D box)
    {
        return overlap(transform, box, 1 << LayerMask.NameToLayer(layerName));
    }

    static Collider2D[] overlap(Transform t, BoxCollider2D box, int mask = Physics2D.AllLayers)
    {
        Vector3 scale = t.lossyScale;
        Vector2 center = new Vector2(t.position.x + box.offset.x * scale.x, t.position.y + box.offset.y * scale.y);
        return Physics2D.OverlapBoxAll(center, new Vector2(box.size.x * scale.x, box.size.y * scale.y), 0, mask);
    }
}
