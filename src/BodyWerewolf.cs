/*
 * Drives a hero that is a werewolf at night and a human by day. It swaps animator controllers when
 * its form disagrees with the day-night state while it stands on a surface. Each frame it
 * recomputes talent-based health regen, rage regen, armor and attack speed, and drains rage while
 * a wolf circle is active. Attack and special inputs only set animator triggers; the clips then
 * call pingFromAnimator, which spends rage and spawns wolf heads, the circle, dashes or the vulcan
 * burst. Dealing damage earns rage and can start a bleed, while taking damage opens a healing
 * window and forces the body out of hiding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class BodyWerewolf : BodyHero {
    /// <summary>
    /// True while layer 0 plays a state tagged "vulcan"; special uses it to keep a new vulcan
    /// trigger from stacking on a running one.
    /// </summary>
    bool isAnimatorVulcano { get { return animator.GetCurrentAnimatorStateInfo(0).IsTag("vulcan"); } }

    #region component variables (set in editor)
    [Header("BODY WEREWOLF")]
    public RuntimeAnimatorController werewolfAnimator;
    public GameObject wolfHeadPrefab;
    public GameObject wolfHeadSmallPrefab;
    public GameObject wolfCircleHeadPrefab;
    /// <summary>
    /// Seconds between bleed ticks, passed to each BleedingDebuff started by InitializeBleeding.
    /// </summary>
    private float bleedingInterval = 1;

    /// <summary>
    /// Non-null only while a circle exists; Update, special and finishWolfCircle test it to know
    /// whether one is active.
    /// </summary>
    private WolfCircleHeadRoot wolfCircleHeadRoot;
    /// <summary>
    /// Lock length after a circle is created or finished, during which it can be neither finished
    /// nor created again.
    /// </summary>
    private float timeBetweenCirclesActivation = 0.5f;
    /// <summary>
    /// Cleared by invokeEnablingFinishingCircle and set back by enableFinishingCircle when the lock
    /// ends; while false it also pauses the circle's rage drain.
    /// </summary>
    private bool canFinishOrActivateCircle = true;

    /// <summary>
    /// Base rage per counted hit, before the generation multiplier and the rounding up in
    /// DealDamage.
    /// </summary>
    public float rageGenerationPerDMG;
    public ParticleSystem wolfDashParticles;
    [SerializeField] private GameObject bleedingPrefab;

    #endregion
    #region dynamic variables
    [Header("HUMAN")] public bool isHuman = false;
    public ObjectiveArrow arrow;
    public RuntimeAnimatorController humanAnimator;
    [SerializeField] public bool hiddenScarecrow;
    [SerializeField] public bool hiddenBarrel;
    public bool scarecrowPointing;
    public bool crowdOnRight;
    public float pointingTimer;

    #endregion
    #region private variables
    /// <summary>
    /// Total time budget of the vulcan burst; startShootingRandomHeads divides it by the head count
    /// to get its step.
    /// </summary>
    [SerializeField] private float shootingRandomWolfHeadsTime = 0.2f;
    /// <summary>
    /// Seconds left in the window set to 3 by takeDMG; while above zero, updateHealth lets HP
    /// regenerate regardless of the threshold.
    /// </summary>
    private float healingTimer;
    #endregion

    /// <summary>
    /// Casts the base stats to the werewolf type; the special code needs the assigned stats to be
    /// of that type, otherwise this yields null.
    /// </summary>
    private WerewolfSpecialStats specialStats { get { return base.specialStats as WerewolfSpecialStats; } }

    protected override void Awake() {
        base.Awake();
        setWolfDashParticles(false);
    }

    protected override void Start() {
        base.Start();
        // Runs once after base setup, so talent bonuses are added on top of the base maxima.
        addHP_RP_fromTalents();
    }

    protected override void Update() {
        // Talent-derived values are refreshed every frame before base.Update, so talent level
        // changes apply without a restart.
        updateHealth();
        updateRage();
        setArmorFromTalentsAndPets();

        updateWolfCircle();

        base.Update();
        // at day, you can be only a human. At night human = bad, werewolf = good
        if (isHuman != DayNightCycle.Day || (isHuman && !DayNightCycle.Day)) {
            if (this.IsOnSurface) {
                TurnInto();
            }
        }
        if (isHuman) {
            // A human cannot hold a wolf circle, so any circle left over is closed each frame.
            finishWolfCircle();
            if (arrow) {
                // Points the objective arrow at the current hide spot, or clears its target when
                // there is none.
                arrow.target = hideSpot != null ? hideSpot.getTransform() : null;
            }
            if (isHiden) {
                if (hiddenScarecrow) {
                    checkIfPointing();
                }
            }
            else {

            }
            // Clears the pointing pose once the countdown call returns true.
            if (Utils.Countdown(ref pointingTimer))
                scarecrowPointing = false;
        }
    }

    private void updateWolfCircle() {
        // The drain starts only after the activation lock ends. Example: circleCostPerSecond 10 at
        // 60 fps takes about 0.17 rage per frame, and the circle closes as soon as RP is empty.
        if (wolfCircleHeadRoot && canFinishOrActivateCircle) {
            RP -= specialStats.circleCostPerSecond * Time.deltaTime;

            if (RP.isEmpty) {
                finishWolfCircle();
            }
        }
    }

    #region attacks
    /// <summary>
    /// Returns true only when base.attack accepts the input and this override sets a trigger. A
    /// single tap only adds a downward dash while airborne; held attacks map up, down and side
    /// directions to dash triggers, and held area attacks spin. Every other case returns false even
    /// though base.attack has already run.
    /// </summary>
    public override bool attack(AttackDirection direction = AttackDirection.normal, AttackState state = AttackState.auto) {
        if (base.attack(direction, state)) {
            switch (state) {
            case AttackState.single:
                if (!groundCheck.grounded && direction == AttackDirection.down) {
                    animator.SetTrigger("Dash Down");
                }
                else return false;
                break;
            case AttackState.holdSingle:
                switch (direction) {
                case AttackDirection.up:
                    animator.SetTrigger("Dash Up");
                    break;
                case AttackDirection.down:
                    animator.SetTrigger("Dash Down");
                    break;
                case AttackDirection.forward:
                case AttackDirection.right:
                case AttackDirection.left:
                    animator.SetTrigger("Dash Forward");
                    break;
                default: return false;
                }
                break;
            case AttackState.holdAoe:
                animator.SetTrigger("Spin");
                break;
            default:
                return false;
            }

            return true;
        }
        return false;
    }

    public override bool special(AttackDirection direction = AttackDirection.normal, AttackState state = AttackState.auto) {
        // With a circle active, double up closes it instead of starting anything, and base.special
        // is not called; the SPECIAL trigger is reset so the animator does not start a special
        // anyway.
        if (wolfCircleHeadRoot && direction == AttackDirection.doubleUp) {
            if (canFinishOrActivateCircle) {
                finishWolfCircle();
            }
            // rmeove trigger for not doing any special attack
            animator.ResetTrigger(SPECIAL);
            return false;
        }

        // Directions not listed below still return true after base.special, with no extra trigger
        // set here.
        if (base.special(direction, state)) {
            switch (direction) {
            case AttackDirection.doubleDown:
                // Skipped while a vulcan state is already playing.
                if (isAnimatorVulcano) return false;
                animator.SetTrigger("Wolf Vulcan");
                break;
            case AttackDirection.doubleUp:
                // Blocked during the lock that follows the previous circle's creation or finish.
                if (!canFinishOrActivateCircle) return false;
                animator.SetTrigger("Wolf Circle");
                break;
            case AttackDirection.doubleRight:
            case AttackDirection.doubleLeft:
                // Faces the dash direction before the trigger, so the dash moves where the input
                // pointed.
                flip(direction == AttackDirection.doubleRight);
                animator.SetTrigger("Wolf Dash");
                break;
            }
            return true;
        }
        return false;
    }

    protected override void DealDamage(Body body, Vector2 hitPoint) {
        // Rage is awarded only while the hit list holds at most one entry and the target is not
        // tagged HideSpot. Example: rageGenerationPerDMG 3 with a multiplier of 1.25 gives 3.75,
        // rounded up to 4; during specials the multiplier is 0, so nothing is gained.
        if (bodyHitList.Count <= 1 && body.tag != "HideSpot")
            RP += Mathf.Ceil(rageGenerationPerDMG * getRageGenerationMultiplier());
        base.DealDamage(body, hitPoint);
        // Bleeding is applied after base damage and only to targets still alive.
        if (body.IsAlive) {
            InitializeBleeding(body.gameObject);
        }
    }
    #endregion

    #region ping from animation
    /// <summary>
    /// Receives animation events, so clip timing decides when heads spawn, the circle appears,
    /// dashes start and end, and sounds play. The base handler runs first for every code.
    /// </summary>
    public override void pingFromAnimator(AnimatorPingCode code) {
        base.pingFromAnimator(code);

        switch (code) {
        case AnimatorPingCode.idle:
            // Returning to idle ends any dash or dive, restoring the trigger collider and stopping
            // the particles.
            endWolfDash();
            break;
        case AnimatorPingCode.attack1:
            break;
        case AnimatorPingCode.attack2:
            break;
        case AnimatorPingCode.attack3:
            break;
        case AnimatorPingCode.move1:
            break;
        case AnimatorPingCode.move2:
            break;
        case AnimatorPingCode.move3:
            wolfDive();
            break;
        case AnimatorPingCode.shoot1:
            shootWolfHead(1);
            break;
        case AnimatorPingCode.shoot2:
            shootWolfHead(2);
            break;
        case AnimatorPingCode.shoot3:
            shootWolfHead(3);
            break;
        case AnimatorPingCode.special1:
            createWolfCircle();
            break;
        case AnimatorPingCode.special2:
            wolfDash();
            break;
        case AnimatorPingCode.special3:
            StartCoroutine(startShootingRandomHeads());
            break;
        case AnimatorPingCode.sound1:
            break;
        case AnimatorPingCode.sound2:
            Audio.Play(specialStats.stats[0].sound, transform);
            break;
        case AnimatorPingCode.sound3:
            break;
        case AnimatorPingCode.sound4:
            break;
        case AnimatorPingCode.sound5:
            break;
        case AnimatorPingCode.resetTriggers:
            // Clears a Dash Down trigger that was set but not consumed, so it does not fire later.
            animator.ResetTrigger("Dash Down");
            break;
        }
    }
    #endregion

    #region attack methods
    /// <summary>
    /// Fires one head per animation ping and spends rage only after launching it; with too little
    /// rage or no pooled object nothing happens. number sets the extra speed: 2 adds
    /// wolfHeadSpeedDelta on both axes, 3 adds twice that, and any other value adds nothing.
    /// Example: delta 1, number 3, facing left gives an extra (-2, 2).
    /// </summary>
    private void shootWolfHead(int number) {
        float cost = GetSpecialCost(AttackDirection.normal);
        if (RP < cost)
            return;
        GameObject go = Pooler.get(wolfHeadPrefab);
        if (!go) return;

        go.transform.position = hitBox.position;
        go.transform.rotation = hitBox.rotation;
        Vector2 velocity = specialStats.wolfHeadSpeedNormal;
        if (mindPlayer.Input.y>0) {
            velocity = specialStats.wolfHeadSpeedUp;
        }
        else if (mindPlayer.Input.y<0) {
            velocity = specialStats.wolfHeadSpeedDown;
        }

        // localScale.x carries the facing, so a negative scale mirrors the shot to the left.
        velocity.x *= transform.localScale.x;

        float dmg = getDMG() * GetTalentDMG_multiplier(Talents.TypeAttack.special);

        Vector2 add = Vector2.one * specialStats.wolfHeadSpeedDelta;
        if (number == 3) {
            add *= 2;
        }
        else if (number != 2) {
            add *= 0;
        }
        // The extra speed follows the shot's horizontal direction, so it always adds range instead
        // of braking.
        add.x *= Mathf.Sign(velocity.x);
    
        go.GetComponent<Projectile>().init(this, velocity + add, dmg, getKnockbackForce());
        go.transform.localScale = Vector3.one * 0.8f;

        RP -= cost;
    }

    private void createWolfCircle() {
        if (!wolfCircleHeadPrefab) {
            throw new Exception("Lack of wolfCirclePrefab");
        }

        // Closing an existing circle first also starts a lock, which invokeEnablingFinishingCircle
        // restarts below.
        finishWolfCircle(); // in case any other circle exists

        // The up special's cost is deducted once on creation; the per-second drain in
        // updateWolfCircle comes on top of it.
        RP -= GetSpecialCost(AttackDirection.up);
        GameObject root = Utils.Instantiate(wolfCircleHeadPrefab, bloodPoint.position);
        wolfCircleHeadRoot = root.GetComponent<WolfCircleHeadRoot>();
        wolfCircleHeadRoot.owner = this;
        wolfCircleHeadRoot.dmg = getDMG() * GetTalentDMG_multiplier(Talents.TypeAttack.special);
        wolfCircleHeadRoot.knockback = GetComboStat().knockback;
        wolfCircleHeadRoot.objectToFollow = bloodPoint;

        invokeEnablingFinishingCircle();
        // The lock was just set, so this call drains nothing yet.
        updateWolfCircle();
        PlaySpecialSound();
    }

    private void invokeEnablingFinishingCircle() {
        // Cancelling a pending re-enable makes each call restart the full lock, instead of an
        // earlier timer ending it early.
        CancelInvoke(Utils.GetFunctionName(enableFinishingCircle));
        canFinishOrActivateCircle = false;
        Utils.Invoke(this, enableFinishingCircle, timeBetweenCirclesActivation);
    }

    private void finishWolfCircle() {
        if (!wolfCircleHeadRoot)
            return;

        // Lets the root run its own teardown before the reference is dropped, then starts the lock
        // and resets the attack state.
        wolfCircleHeadRoot.finish();
        wolfCircleHeadRoot = null;
        invokeEnablingFinishingCircle();
        attackState = AttackState.none;

    }

    private void enableFinishingCircle() {
        canFinishOrActivateCircle = true;
    }

    /// <summary>
    /// Reuses the base move and jump ping handlers to start the dash motion, then spends the
    /// forward special's cost. The trigger collider stays off until the idle ping calls
    /// endWolfDash.
    /// </summary>
    private void wolfDash() {
        pingFromAnimator(AnimatorPingCode.move1);
        pingFromAnimator(AnimatorPingCode.jumpGround);
        pingFromAnimator(AnimatorPingCode.jumpAir);

        RP -= GetSpecialCost(AttackDirection.forward);
        colliderTrigger.enabled = false;
        setWolfDashParticles(true);
    }

    /// <summary>
    /// Like wolfDash but starts a fall and spends no rage.
    /// </summary>
    private void wolfDive() {
        pingFromAnimator(AnimatorPingCode.fallAir);
        colliderTrigger.enabled = false;
        setWolfDashParticles(true);
    }

    private void endWolfDash() {
        colliderTrigger.enabled = true;
        setWolfDashParticles(false);
    }

    private void setWolfDashParticles(bool active) {
        if (!wolfDashParticles)
            return;

        var emission = wolfDashParticles.emission;
        emission.enabled = active;
    }

    /// <summary>
    /// Spends the down special's cost once, then fires 20 small heads at 10% of the talent-scaled
    /// damage, alternating sides. The step t is shootingRandomWolfHeadsTime / 20, 0.01 s by
    /// default. Because the inner loop needs time strictly above t, the first pass fires nothing
    /// and later passes usually fire one head each; WaitForSeconds cannot resume before the next
    /// frame, so the burst lasts about 20 frames rather than 0.2 s.
    /// </summary>
    private IEnumerator startShootingRandomHeads() {
        float cost = GetSpecialCost(AttackDirection.down);
        int n = 10;
        float dmg = 0.1f * getDMG() * GetTalentDMG_multiplier(Talents.TypeAttack.special);
        RP -= cost;
        n *= 2;
        float t = shootingRandomWolfHeadsTime / n;
        bool forward = true;

        float time = 0;
        while (n > 0) {
            time += t;

            bool increasedRange = false;
            if (mindPlayer) {
                // Holding left or right aims the next head toward that side and widens its spread;
                // the flag is reset at every step.
                AttackDirection ad = mindPlayer.getAttackDirection();
                if (ad == AttackDirection.left || ad == AttackDirection.right) {
                    if (ad == AttackDirection.left) {
                        forward = !isFacingRight;
                    } else if (ad == AttackDirection.right) {
                        forward = isFacingRight;
                    }
                    increasedRange = true;
                }
            }

            while (time > t) {
                shootRandomWolfHead(forward, dmg, increasedRange);
                forward = !forward;
                time -= t;
                n--;
            }

            yield return new WaitForSeconds(t);
        }
        yield return null;
    }

    private void shootRandomWolfHead(bool forward, float dmg, bool increasedRange = false) {
        GameObject go = Pooler.get(wolfHeadSmallPrefab);
        if (!go) return;

        go.transform.position = hitBox.position;
        go.transform.rotation = hitBox.rotation;
        Vector2 velocity = specialStats.wolfVulcanoSpeed;
        // Horizontal speed is scaled by facing and a random factor, 0.2 to 0.7 with widened range
        // or 0 to 0.5 otherwise, so some heads go almost straight up; vertical speed is then
        // randomly one to two times the base.
        velocity.x *= transform.localScale.x * (increasedRange ? UnityEngine.Random.Range(0.2f,0.7f):UnityEngine.Random.Range(0, 0.5f));
        if (!forward) velocity.x *= -1;
        velocity.y *= UnityEngine.Random.Range(1f, 2f);
        go.transform.localScale = Vector3.one * 0.5f;

        go.GetComponent<Projectile>().init(this, velocity, dmg, getKnockbackForce());
    }
    #endregion

    public override void takeDMG(float dmg, Vector2 force, Vector2 hitPoint, out bool died, Body damageDealer, bool softDamage = false) {
        base.takeDMG(dmg, force, hitPoint, out died, damageDealer, softDamage);
        // Opens a three-second window in which updateHealth regenerates HP whatever the threshold.
        healingTimer = 3;
        // wolf can exit all hide spots
        if (isHiden) {
            isHiden = hiddenScarecrow = scarecrowPointing = hiddenBarrel = false;
            CanMove = true;
            autoFlippingByRigidbody = true;
            animator.runtimeAnimatorController = isHuman ? humanAnimator : werewolfAnimator;
        }
    }

    #region talents
    /// <summary>
    /// Normal attacks get the LoneWolf percent and every other type the ChildOfTheMoon percent,
    /// each added only when that talent has a level.
    /// </summary>
    protected override float GetTalentDMG_multiplier(Talents.TypeAttack type) {
        float multiplier = base.GetTalentDMG_multiplier(type);
        switch (type) {
        case Talents.TypeAttack.normal:
            int talentLevel = Talents.getTalentLevel(Talents.Names.LoneWolf, this);
            if (talentLevel > 0) {
                multiplier += Talents.getTalentStats(Talents.Names.LoneWolf, this).percent;
            }
            break;
        default:
            talentLevel = Talents.getTalentLevel(Talents.Names.ChildOfTheMoon, this);
            if (talentLevel > 0) {
                multiplier += Talents.getTalentStats(Talents.Names.ChildOfTheMoon, this).percent;
            }
            break;
        }
        return multiplier;
    }

    private void setArmorFromTalentsAndPets() {
        // Recomputed every frame from defaultArmor; the percent becomes whole points by
        // truncation, so 0.155 gives 15.
        armor = defaultArmor + (int)(Talents.getTalentStats(Talents.Names.ThickHide, this).percent*100);
    }

    private void addHP_RP_fromTalents() {
        // Health starts full at the raised maximum, while rage starts empty.
        HP.max += Talents.getTalentStats(Talents.Names.ThickHide, this).bonus;
        HP.makeMax();
        HP.isEnable = false;

        RP.max += Talents.getTalentStats(Talents.Names.ChildOfTheMoon, this).bonus;
        RP.makeZero();
        RP.isEnable = false;
    }

    private void updateHealth() {
        // Example: a WoundLicking percent of 0.5 gives 1.5 times defaultRegenHP.
        HP.regen = defaultRegenHP * (1+Talents.getTalentStats(Talents.Names.WoundLicking, this).percent);
        float threshold = Talents.getTalentStats(Talents.Names.WoundLicking, this).bonus;

        if (threshold<=0) // no 50% hp threshold, so we access level 1 talent
            threshold = Talents.getTalentStats(Talents.Names.WoundLicking, this,1).bonus;

        // The window counts down every frame, even after death.
        Utils.Countdown(ref healingTimer);
        if (IsAlive) {
            if (HP<threshold || healingTimer > 0) // active only if HP under 50%
                HP.update(true);
        }
    }

    private void updateRage() {
        // A CallOfFury bonus lowers passive rage regen: bonus 20 leaves 80% of defaultRegenRP.
        RP.regen = defaultRegenRP * ((100-Talents.getTalentStats(Talents.Names.CallOfFury,this).bonus)/100f);
        RP.update(true);

        // With BattleFrenzy, attack speed grows linearly with rage, capped at 100 RP. Example:
        // percent 0.5 and 80 RP give 1 + 0.005 × 80 = 1.4. Without the talent the parameter keeps
        // its last value.
        if (Talents.getTalentLevel(Talents.Names.BattleFrenzy, this)>0) {
            float a = 1;
            float b = Talents.getTalentStats(Talents.Names.BattleFrenzy, this).percent;
            float c = b / 100;
            a += c * Mathf.Min(100, RP.Amount);
            animator.SetFloat("Attack Speed", a);
        }
    }

    private float getRageGenerationMultiplier() {
        // Specials earn no rage; otherwise the base 1 grows by the CallOfFury percent when that
        // talent has a level.
        if (attackState == AttackState.special || attackState == AttackState.holdSpecial)
            return 0;

        float result = 1;
        if (Talents.getTalentLevel(Talents.Names.CallOfFury, this) > 0) {
            result += Talents.getTalentStats(Talents.Names.CallOfFury, this).percent;
        }

        return result;
    }

    public override void move(float speed) {
        // From BattleFrenzy level 2, move speed scales with rage, capped at 100 RP, using the
        // bonus divided twice by 100. Example: bonus 20 and 100 RP multiply speed by 1.2.
        if (Talents.getTalentLevel(Talents.Names.BattleFrenzy, this) > 1) {
            float a = 1;
            float b = Talents.getTalentStats(Talents.Names.BattleFrenzy, this).bonus/100f;
            float c = b/100;
            a += c*Mathf.Min(100, RP.Amount);
            speed *= a;
        }
        base.move(speed);
    }

    #endregion

    #region bleeding
    public void InitializeBleeding(GameObject target) {
        // Bleeding needs LoneWolf above level 1. The duration comes from the level-1 stats and the
        // total damage from the current level, spread per whole second of duration: bonus 30 and
        // duration 3.5 give 10 per tick.
        if (Talents.getTalentLevel(Talents.Names.LoneWolf, this) <= 1)
            return;

        float duration = Talents.getTalentStats(Talents.Names.LoneWolf, this, 1).bonus;
        float damage = Talents.getTalentStats(Talents.Names.LoneWolf, this).bonus / Mathf.Floor(duration);
        BleedingDebuff[] results = target.GetComponentsInChildren<BleedingDebuff>();
        BleedingDebuff debuff = null;
        
        // Reuses this werewolf's existing debuff on the target, so repeated hits restart it
        // instead of stacking; debuffs from other dealers are left alone.
        for (int i = 0; i < results.Length; i++) {
            if (results[i] != null && results[i].damageDealer == this) {
                debuff = results[i];
                break;
            }
        }
        
        if (!debuff) {
            GameObject instance = Utils.Instantiate(bleedingPrefab, target.transform);
            debuff = instance.GetComponent<BleedingDebuff>();
        }
        
        debuff.StartDebuff(damage, duration, this, bleedingInterval, true);
    }
    #endregion

    public override void animate() {
        base.animate();

        // The scarecrow parameters are set only while the human controller is assigned, which
        // hideInScarecrow also uses for the wolf.
        if (animator.runtimeAnimatorController == humanAnimator) {
            animator.SetBool("HiddenScarecrow", this.hiddenScarecrow);
            animator.SetBool("ScarecrowPointFinger", scarecrowPointing);
        }
    }

    protected override void Hide(bool hide = true) {
        base.Hide(hide);

        if (!hide) {
            hiddenScarecrow = scarecrowPointing = false;
            // Leaving a hide spot restores the controller of the current form, since hiding in a
            // scarecrow swaps it.
            animator.runtimeAnimatorController = isHuman ? humanAnimator : werewolfAnimator;
        }
    }

    /// <summary>
    /// Flips the form and swaps the controller. The transform animation and the reset of movement
    /// and hide flags run on every change to wolf, but on a change to human only when not hidden,
    /// so a body hidden at dawn stays hidden.
    /// </summary>
    void TurnInto() {
        //current state is changing to opposite
        isHuman = !isHuman;
        if (isHuman) {
            //then play human
            animator.runtimeAnimatorController = humanAnimator;
        }
        else {
            // play wolf
            animator.runtimeAnimatorController = werewolfAnimator;
        }
        if (isHuman && !isHiden || !isHuman) {
            animator.SetTrigger("Transform");
            CanMove = autoFlippingByRigidbody = true;
            isHiden = hiddenScarecrow = scarecrowPointing = hiddenBarrel = false;
            setWolfDashParticles(false);
        }
    }

    //playing wolves can go into hide pots

    protected override void HideInHideSpot() {
        // Scarecrow spots switch the body into scarecrow mode and drop the hide spot reference;
        // other spots keep it.
        base.HideInHideSpot();

        if (hideSpot != null) {
            hideSpot.hide(this);
            Transform target = hideSpot.getTransform();
            if (target.GetComponent<BodyScarecrow>()) {
                hideInScarecrow();
                hideSpot = null;
            }
        }
    }

    void hideInScarecrow() {
        animator.runtimeAnimatorController = humanAnimator;
        isHiden = hiddenScarecrow = true;
        scarecrowPointing = false;
        // The scarecrow body stays put and does not flip with its rigidbody until it leaves hiding
        // or is hit.
        CanMove = autoFlippingByRigidbody = false;

    }


    void checkIfPointing() {
        // colliderTrigger must be a BoxCollider2D for this cast. On the first overlap with the
        // Crowd layer, pointing starts for 3 s and the body faces the first collider found, a
        // crowd on the right giving a negative scale; while pointing, later overlaps keep the
        // facing.
        Collider2D[] points = collideBox("Crowd", transform, (BoxCollider2D)colliderTrigger);
        if (points.Length>0) {
            if (!scarecrowPointing) {
                ScarecrowPointing(3);
                crowdOnRight = points[0].transform.position.x > transform.position.x;
                Vector3 scale = transform.localScale;
                float x = Mathf.Abs(scale.x);
                scale.x = crowdOnRight? -x:x;
                transform.localScale = scale;
            }
            for (int i = 0; i<points.Length; i++) {
                // Every overlapping crowd member gets GoToBoundPosition with the inverse of
                // crowdOnRight, on each frame the overlap lasts.
                points[i].GetComponentInChildren<MindFolk>().GoToBoundPosition(!crowdOnRight);
            }
        }
    }

    void ScarecrowPointing(float cooldown) {
        scarecrowPointing = true;
        pointingTimer = cooldown;

    }


    protected override void collideHideSpots() {
        base.collideHideSpots();

        //only wolf can exit from hide spots
        if (hideSpot != null) {
            // A spot whose target has an Igor component is discarded, so the body cannot hide in
            // it.
            Transform target = hideSpot.getTransform();
            if (target.GetComponent<Igor>()) {
                hideSpot = null;
            }
        }

    }
}
