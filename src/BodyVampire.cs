/*
 * Adds a vampire hero's attacks, specials and passives on top of BodyHero. The attack and special
 * calls only check their conditions and set animator triggers. The effects happen later, when
 * animation events arrive through pingFromAnimator: waves, charm, the bat projectile, leech
 * detonation, the dash and the storm. Special hits attach leech debuffs that are tracked in
 * LeechList, and a repeating invoke drains them until the list is empty. Each frame, Update
 * regenerates dodge stacks and applies daylight damage, and takeDMG spends those stacks.
 */
using UnityEngine;
using System.Collections.Generic;
public class BodyVampire : BodyHero 
{

	[Header("BODY VAMPIRE")]
	public PhysicsMaterial2D dashPhysicsMaterial;
	public ParticleSystem batDashParticles;
	public ParticleSystem smokeParticles;
	[Range(0, 10)]
	public float dayDPS;
	
	/// <summary>
	/// Casts the base stats asset to the vampire type, so every read through this property assumes
	/// a VampireSpecialStats asset is assigned.
	/// </summary>
	VampireSpecialStats specialStats {
		get {
			return base.specialStats as VampireSpecialStats;
		}
	}

	/// <summary>
	/// Number of hits takeDMG will absorb; MasterOfEvasion refills it up to maxStack.
	/// </summary>
	int dodgeStack;
	float maxStack;
	/// <summary>
	/// Remaining countdown until the next dodge stack, decremented through Utils.Countdown.
	/// </summary>
	float stackCooldown;
	float dayDamageTimer;

	/// <summary>
	/// Captured in Awake before any dash or storm changes them, so EndBatDash and
	/// SetBatStorm(false) can restore them.
	/// </summary>
	RigidbodyConstraints2D defaultConstrains;
	bool isLevitating;
	PhysicsMaterial2D defaultPhysicsMaterial;

	ParticleSystem charmParticles;

	[HideInInspector]
	public List<LeechDebuff> LeechList = new List<LeechDebuff>();
	
	protected override void Awake()
	{
		base.Awake();
		SetBatDashParticles(false);	
		defaultConstrains = rigidbody.constraints;
		if (colliderPhysical) {
			defaultPhysicsMaterial = colliderPhysical.sharedMaterial;
		}
	}

	protected override void Start() {
		base.Start();
		AncientWisdom();
		// Must run before Update's MasterOfEvasion reads maxStack and stackCooldown; without it
		// both stay zero.
		InitiateStack();

		// The true argument also finds the particle system while it is inactive.
		charmParticles = hitBox.GetComponentInChildren<ParticleSystem>(true);

		if (Talents.getTalentLevel(Talents.Names.PowerfulMind, this)>0)
		{
			// Example: with percent 0.2, a regen of 5 becomes 6; max rises by bonus, then RP is
			// refilled.
			RP.regen *= 1+Talents.getTalentStats(Talents.Names.PowerfulMind, this).percent;
			RP.max += Talents.getTalentStats(Talents.Names.PowerfulMind, this).bonus;
			RP.makeMax();
		}

		if (Talents.getTalentLevel(Talents.Names.SwiftWings, this)>0)
		{
			// Bonus is a percentage: 15 gives 1.15, which scales walk, fly and the animator's
			// xSpeed.
			float mult = 1 + Talents.getTalentStats(Talents.Names.SwiftWings, this).bonus/100f;
			speeds.walk *= mult;
			speeds.fly *= mult;
			animator.SetFloat("xSpeed", mult);
		}
	}

	protected override void Update()
	{
		base.Update();
		MasterOfEvasion();
		dayUpdate();
	}
	
	public override bool attack(AttackDirection direction = AttackDirection.normal, AttackState state = AttackState.auto)
	{

		// While levitating the method returns before base.attack is called.
		if (isLevitating || !base.attack(direction, state))
			return false;
		
		switch (state)
		{	
			case AttackState.holdSingle:
				// RP is only checked here; Charm deducts charmCost later, on the attack3 animation
				// ping.
				if (RP >= specialStats.charmCost)
					animator.SetTrigger("Charm");
				else
					return false;
			break;
		
			case AttackState.holdAoe:
				animator.SetTrigger("Push Hold");
			break;

			default:
				return false;
		}
		
		return true;
	}
	
	public override bool special (AttackDirection direction = AttackDirection.normal, AttackState state = AttackState.auto)
	{
		if (isLevitating || !base.special (direction, state))
			return false;

		switch (direction)
		{
			case AttackDirection.doubleDown:
				if (isLevitating)
					return false;
				animator.SetTrigger("Bat Storm");
			break;
		
			case AttackDirection.doubleUp:
				// Detonate is triggered only if some leech is not destroyed; either way this case
				// returns true.
				bool leechExists = false;
				foreach (var item in LeechList)
				{
					if (item) {
						leechExists = true;
						break;
					}
				}	
				if (leechExists)
					animator.SetTrigger("Detonate");
			break;
			case AttackDirection.doubleRight:
			case AttackDirection.doubleLeft:
				flip(direction == AttackDirection.doubleRight);
				animator.SetTrigger("Bat Dash");
			break;
			
			default:
				return false;
		}
		
		return true;
	}
	
	public override bool hitBoxTriggered(Body body, Vector2 hitPoint)
	{
		// During an aoe attack at combo count 7, hits skip base damage handling and only charm
		// enemies implementing ICharmable; all other bodies return false.
		if (attackState == AttackState.aoe && comboCount == 7)
		{
			if (body is BodyEnemy && body is ICharmable)
			{
				// Duration is base plus the AncientWisdom bonus, e.g. 5 + 2 = 7.
				float charmCondition = specialStats.charmBaseDuration + Talents.getTalentStats(Talents.Names.AncientWisdom, this).bonus;
				Debuff.init<CharmDebuff>(specialStats.charmDebuffPrefab, body.gameObject, this, 0, charmCondition, 1);
			return true;				
			}
			return false;
		}

		if (!base.hitBoxTriggered(body, hitPoint))
			return false;

		if (attackState == AttackState.special)
		{
			// Only special-state hits that passed base handling attach or refresh a leech.
			InitializeLeech(body.gameObject);
		}
		
		
		return true;
	}

	public override void KilledMe (Body body)
	{
		base.KilledMe (body);
		RP += Talents.getTalentStats(Talents.Names.ChildOfNight, this).bonus;
	}

	public override void takeDMG (float dmg, Vector2 force, Vector2 hitPoint, out bool died, Body damageDealer, bool softDamage = false)
	{
		// A stack is spent only for hits with a damage dealer that are not soft damage; died must
		// still be assigned because it is an out parameter.
		if (dodgeStack > 0 && damageDealer && !softDamage)
		{
			died = false;
			dodgeStack--;
			FloatingText.ShowString(Language.get().dodge, transform.position, ColorManager.cm.buffColor, true);
		}
		else
			base.takeDMG (dmg, force, hitPoint, out died, damageDealer, softDamage);
	}
	
	protected override float GetTalentDMG_multiplier(Talents.TypeAttack type)
	{
		float mult = base.GetTalentDMG_multiplier(type);

		// Ground attacks keep the base multiplier; other types add ChildOfNight's percent, e.g.
		// 1.0 + 0.25 = 1.25.
		switch(type) {
		case Talents.TypeAttack.ground:
		break;
		default:
			var talent = Talents.getTalentLevel(Talents.Names.ChildOfNight, this);
			if (talent > 0)
				mult += Talents.getTalentStats(Talents.Names.ChildOfNight, this).percent;
		break;
		}

		
		return mult;
	}

	public override void pingFromAnimator (AnimatorPingCode code)
	{
		base.pingFromAnimator (code);
		switch (code) 
		{
		// Idle, move2 and move3 undo dash and storm state; these calls also run when neither was
		// active and then just re-apply defaults.
		case AnimatorPingCode.idle:
			EndBatDash();
			SetBatStorm(false);
			EndBatDash ();
			break;

		case AnimatorPingCode.attack1:
			ShootWaves(1);
			break;
		case AnimatorPingCode.attack2:
			ShootWaves(2);
			break;
		case AnimatorPingCode.attack3:
			Charm ();
			break;

		case AnimatorPingCode.move1:
			break;
		case AnimatorPingCode.move2:
			EndBatDash();
			break;
		case AnimatorPingCode.move3:
			SetBatStorm(false);
			break;

		case AnimatorPingCode.shoot1:
			ShootBat();
			break;
		case AnimatorPingCode.shoot2:
			break;
		case AnimatorPingCode.shoot3:
			break;

		case AnimatorPingCode.special1:
			DetonateLeeches();
			break;
		case AnimatorPingCode.special2:
			BatDash();
			break;
		case AnimatorPingCode.special3:
			SetBatStorm(true);
			break;

		case AnimatorPingCode.sound1:
			break;
		case AnimatorPingCode.sound2:
			break;
		case AnimatorPingCode.sound3:
			break;
		case AnimatorPingCode.sound4:
			break;
		case AnimatorPingCode.sound5:
			break;
		case AnimatorPingCode.zoom:
			break;
		case AnimatorPingCode.flip:
			break;
		case AnimatorPingCode.clear:
			break;
		case AnimatorPingCode.jumpGround:
			break;
		case AnimatorPingCode.jumpAir:
			break;
		case AnimatorPingCode.fallAir:
			break;
		case AnimatorPingCode.resetTriggers:
			break;
		}
	}	
	
	protected override bool CanFlip()
	{
		// BatDash sets drag to zero, which blocks flipping until EndBatDash restores defaultDrag.
		return rigidbody.drag > 0;
	}
	
	private void Charm()
	{
		// Sizes the emission box to the hitbox scale so the particles cover the charm area.
		var shapeModule = charmParticles.shape;
		shapeModule.box = hitBox.localScale;
		charmParticles.Play();
		RP -= specialStats.charmCost;
	}


	/// <summary>
	/// Vertical input picks the y component: down negates it, neutral zeroes it, up keeps it; x
	/// takes the facing sign. Example: (10,4) with down input facing left gives (-10,-4).
	/// </summary>
	private Vector2 getProjectileSpeed(Vector2 speed) {
		var speed2 = speed;
		if (mindPlayer.Input.y < 0)
		{
			speed2.y *= -1;
		}
		else
		if (mindPlayer.Input.y == 0)
			speed2.y = 0;

		speed2.x *= Mathf.Sign(transform.localScale.x);
		return speed2;
	}
	
	private void ShootWaves(int amount = 1)
	{
		var stats = GetComboStat();

		for(int i = 0; i < amount; i++) {
			// One wave uses index 0 (straight); two waves use indices 1 and 2, which ShootWave
			// angles up and down. mirrorKnockback adds a backward copy of each.
			int realIndex = i;
			if (amount > 1)
				realIndex += 1;

			ShootWave(realIndex); 

			if (stats.mirrorKnockback) {
				ShootWave(realIndex, true);
			}
		}
	}

	private void ShootWave(int index, bool back = false)
	{
		
		var projectile = Utils.Instantiate(specialStats.wavePrefab, hitBox.position).GetComponent<Projectile>();
		var speed = getProjectileSpeed(specialStats.waveSpeed);

		if (back){
			speed.x *= -1;
		}

		// Example: waveSpeed.y 4 with neutral input gives y 0, then +2 for index 1 or -2 for index
		// 2.
		if (index == 1) {
			speed.y += specialStats.waveSpeed.y/2;
		}
		if (index == 2) {
			speed.y -= specialStats.waveSpeed.y/2;
		}
		

		// On solid ground that is not a platform, shots never aim downward.
		if (groundCheck.grounded && !groundCheck.groundedPlatform)
			speed.y = Mathf.Max(speed.y, 0);
		
		float dmg = getDMG();
		
		// The body's own velocity is subtracted from the knockback.
		projectile.init(this, speed, dmg, getKnockbackForce() - (Vector2)rigidbody.velocity);  
		
		// waveSpeed.z is the travel distance, scaled by SwiftWings' percent: z 8 with 0.25 gives
		// 10.
		float distanceToCross = specialStats.waveSpeed.z * (1 + Talents.getTalentStats(Talents.Names.SwiftWings, this).percent);
		projectile.DestroyAfterDistance(distanceToCross);
	}
	
	private void ShootBat ()
	{	
		GameObject obj = Utils.Instantiate(specialStats.batPrefab, hitBox.position);
		Vector2 speed = getProjectileSpeed(specialStats.batSpeed);

		if (groundCheck.grounded && !groundCheck.groundedPlatform)
			speed.y = Mathf.Max(speed.y, 0);
		
		float dmg = getDMG();
		
		obj.GetComponent<Projectile>().init (this, speed, dmg,getKnockbackForce() );
		RP -= GetSpecialCost(AttackDirection.normal);
	}
	
	public void InitializeLeech (GameObject target)
	{
		float duration = specialStats.LeechDuration;
		// Example: LeechDPS 3 × (level multiplier 1.0 + Bloodthirst 0.2) = 3.6.
		float dps = specialStats.LeechDPS * (Talents.GetLvlDmgMultiplier(this, Talents.TypeAttack.special) + Talents.getTalentStats(Talents.Names.Bloodthirst, this).percent);
		
		// Reuses this body's existing leech on the target, so repeated hits refresh it instead of
		// stacking; a new one is only parented to the target when none is found.
		var leeches = target.GetComponentsInChildren<LeechDebuff>();
		LeechDebuff leech = null;
		for (int i = 0; i < leeches.Length; i++)
		{
			if (leeches[i] != null && leeches[i].damageDealer == this) {
				leech = leeches[i];
				break;
			}
		}
		
		
		if (!leech || leech.damageDealer!=this) {
			leech = Utils.Instantiate(specialStats.LeechDebuffPrefab, target.transform).GetComponent<LeechDebuff>();
		}
		
		leech.StartDebuff(dps, duration, this, specialStats.LeechInterval, true);
		
		if (!LeechList.Contains(leech))
			LeechList.Add(leech);
		
		// Order matters because UpdateLeeches lets only the first maxDebuffs entries suck with
		// true.
		LeechList.Sort(leech);
		
		// The IsInvoking guard keeps a single repeating UpdateLeeches timer.
		if (!IsInvoking(Utils.GetFunctionName(UpdateLeeches)))
		{
			Utils.InvokeRepeating(this, UpdateLeeches, specialStats.LeechInterval, specialStats.LeechInterval);
		}
	}
	
	void UpdateLeeches (){
		if (LeechList.Count > 0)
		{	
			Audio.Play (specialStats.leechSuckSound, transform);
			// Example: LeechTargets 3 + Bloodthirst bonus 1 gives indices 0–3 Suck(true) and the
			// rest Suck(false); destroyed entries still take an index.
			int maxDebuffs  = specialStats.LeechTargets  + Talents.getTalentStats(Talents.Names.Bloodthirst, this).bonus;
			for (int i = 0; i < LeechList.Count; i++)
			{
				if (!LeechList[i])
					continue;
				
				LeechList[i].Suck((i<maxDebuffs));
			}
		}
		else
			CancelInvoke(Utils.GetFunctionName(UpdateLeeches));
	}
	
	private void BatDash ()
	{		
		bodyHitList.Clear();
		pingFromAnimator(AnimatorPingCode.move1);
		// Zero drag, low gravity, the dash material and the ghost layer all stay in effect until
		// EndBatDash restores the defaults.
		rigidbody.drag = 0;
		RP -= GetSpecialCost(AttackDirection.forward);

		rigidbody.gravityScale = 0.2f;

		if (colliderPhysical)
		{
			colliderPhysical.sharedMaterial = dashPhysicsMaterial;
		}

		int ghostID = Layers.PlayerGhost.id;
		
		colliderPhysical.gameObject.layer = ghostID;
		this.gameObject.layer = ghostID;
	}
	
	private void EndBatDash ()
	{
		// Also restores constraints and the groundCheck object, which SetBatStorm and other code
		// may have changed.
		groundCheck.gameObject.SetActive(true);
		rigidbody.constraints = defaultConstrains;
		rigidbody.drag = defaultDrag;
		this.gameObject.layer = defaultLayerID;
		colliderPhysical.gameObject.layer = defaultPhysicalLayerID;
		colliderPhysical.sharedMaterial = defaultPhysicsMaterial;
		rigidbody.gravityScale = defaultGravity;
	}	

	void SetBatDashParticles(bool active) {
		if (!batDashParticles)
			return;

		var emission = batDashParticles.emission;
		emission.enabled = active;
	}
	
	void DetonateLeeches()
	{
		// The cost is charged once per detonation whatever the leech count, and one damage value
		// is shared by every explosion.
		RP -= GetSpecialCost(AttackDirection.same);
		float dmg = getDMG();
		
		for (int i = 0; i < LeechList.Count; i++)
		{
			if (LeechList[i] == null)
				continue;
			
			
			LeechList[i].isActive = false;
			
			Explosion exp = Pooler.get(specialStats.detonateExplosionPrefab).GetComponent<Explosion>();
			
			// If reading bloodPoint throws, the explosion is placed at the owner body's transform
			// instead.
			try
			{
				exp.transform.position = LeechList[i].ownerBody.bloodPoint.position;
			}
			catch
			{	
				exp.transform.position = LeechList[i].ownerBody.transform.position;
			}
			 
			exp.init (this, dmg, GetComboStat().knockback);
		}	
		
		
		// The next UpdateLeeches tick sees an empty list and cancels its timer.
		LeechList.Clear();
	}
	
	void SetBatStorm (bool shouldBeLetivating)
	{
		
		// Repeated calls with the same state do nothing, so RP is charged only when entering the
		// storm.
		if (shouldBeLetivating == isLevitating)
			return;
		
		isLevitating = shouldBeLetivating;
		
		if (isLevitating)
		{
			// Freezing position and disabling both colliders holds the body in place without
			// contacts until the storm ends.
			rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
			RP -= GetSpecialCost(AttackDirection.down);
			colliderTrigger.enabled = colliderPhysical.enabled = false; 
			animator.SetTrigger("skip");
		}
		else
		{
			rigidbody.constraints = defaultConstrains;
			colliderTrigger.enabled = colliderPhysical.enabled = true; 
		}
	}
	
	public void InitiateStack ()
	{
		if (Talents.getTalentLevel(Talents.Names.MasterOfEvasion, this)>0)
		{
			// Bonus is the maximum stack count; percent × 100 is the cooldown, e.g. 0.05 gives 5.
			maxStack = Talents.getTalentStats(Talents.Names.MasterOfEvasion, this).bonus;
			stackCooldown = Talents.getTalentStats(Talents.Names.MasterOfEvasion, this).percent*100;
		}
	}

	void MasterOfEvasion(bool getFullStacks = false)
	{
		var playerMind = ((MindPlayer)mind);

		if (Talents.getTalentLevel(Talents.Names.MasterOfEvasion, this)>0)
		{
			
			if (dodgeStack < maxStack)
			{	
				// When the countdown expires, the full-stacks path fills all stacks and returns;
				// Update uses the default, which resets the cooldown and adds one stack.
				if (Utils.Countdown (ref stackCooldown))
				{
					if (getFullStacks)
					{
						dodgeStack = Mathf.RoundToInt(maxStack);
						return;
					}
					else
					{
						stackCooldown = Talents.getTalentStats(Talents.Names.MasterOfEvasion, this).percent*100;
						dodgeStack ++;
						if (playerMind.HUD != null) playerMind.HUD.buffs[2].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animator>().SetTrigger("TexGrow");
					}
				}
				if (playerMind.HUD == null)
					return;
				if (playerMind.HUD.buffs[2].transform.GetChild(0).childCount == 0)
					return;
				// The bar shows elapsed cooldown: 2 remaining of 5 gives a fill of 0.6.
				float countdownBar = 1-(stackCooldown/(Talents.getTalentStats(Talents.Names.MasterOfEvasion, this).percent*100));
				var buffBar = playerMind.HUD.buffs[2].transform.GetChild(0).GetChild(0);
				buffBar.GetComponent<UnityEngine.UI.Image>().fillAmount = countdownBar;
				buffBar.GetComponentInChildren<UnityEngine.UI.Text>().text = dodgeStack.ToString();

				// This block runs only while below max on entry, so this fills the bar when the
				// last stack was just gained.
				if (dodgeStack ==maxStack)
					buffBar.GetComponent<UnityEngine.UI.Image>().fillAmount = 1;
			}	
		}
	}

	void AncientWisdom ()
	{
		// Casting speed is 1 + bonus/100, so a bonus of 20 gives 1.2.
		animator.SetFloat("Casting Speed", 1+Talents.getTalentStats(Talents.Names.AncientWisdom, this).bonus/100f);
	}

	protected override void HideInHideSpot ()
	{
		base.HideInHideSpot ();	
		
		if (hideSpot != null)
		{
			hideSpot.hide(this);		
			var hideSpotTransform = hideSpot.getTransform();
			if (hideSpotTransform.GetComponent<Igor>()) {
				IgorHide();
			}
		}
	}

	void IgorHide()
	{

		isHiden = true;
		CanMove = false;
		autoFlippingByRigidbody = false;
		// After 1.5, Hide sets igorHide only if the body is still hidden.
		Utils.Invoke(this, Hide, 1.5f);

	}

	void Hide()
	{
		if (isHiden)
			animator.SetBool("igorHide", true);
	}

	protected override void collideHideSpots ()
	{
		base.collideHideSpots();
		if (hideSpot != null)
		{
			var hideSpotTransform = hideSpot.getTransform();
			// Scarecrow hide spots are dropped, so this body cannot use them.
			if (hideSpotTransform.GetComponent<BodyScarecrow>())
				hideSpot = null;
		}
	}

	void dayUpdate()
	{
		if (smokeParticles)
		{
			var emission = smokeParticles.emission;

			// Last frame's emission state differs from Day at a transition, which resets the
			// damage timer.
			if (emission.enabled != DayNightCycle.Day) {
				dayDamageTimer = 0;
			}

			emission.enabled = DayNightCycle.Day && IsOnSurface && !isHiden;

			if (emission.enabled && Utils.Countdown(ref dayDamageTimer))
			{
				takeDMG(dayDPS);
				// After each hit the timer restarts at 1, so dayDPS is the damage per tick of that
				// period.
				dayDamageTimer = 1;
			}

		}
	}
}
