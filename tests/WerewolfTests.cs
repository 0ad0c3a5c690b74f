using Rewired;
using UnityEngine;
using Xunit;
using static AnimatorPingCode;

/// <summary>
/// The werewolf from its prefab, driven by player 0's input and the animation events of its clips.
/// </summary>
public class WerewolfTests : EngineTest
{
    public WerewolfTests() => HeroSelect.loadHeroes();

    static CustomController Pad => ReInput.controllers.GetCustomController(0);

    static void Frames(int n = 1) => EngineLoop.RunFrames(n);

    static void Axes(float h, float v)
    {
        Pad.SetAxisValue("Horizontal", h);
        Pad.SetAxisValue("Vertical", v);
    }

    // Without drag, a rigidbody keeps the speed it is given.
    static GameObject Spawn(GameObject prefab, float x, float y = 0f)
    {
        GameObject go = Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
        if (go.GetComponent<Rigidbody2D>()) go.GetComponent<Rigidbody2D>().drag = 0f;
        return go;
    }

    /// <summary>
    /// A werewolf after its first frame; talents are set before, as the saved hero has them.
    /// </summary>
    static BodyWerewolf Wolf(float x = 0f, float rp = 0f)
    {
        BodyWerewolf wolf = Spawn(Prefabs.Werewolf(), x).GetComponent<BodyWerewolf>();
        Frames();
        wolf.RP += rp;
        return wolf;
    }

    static BodyEnemy Imp(float x, float y = 0f, float hp = 100f, bool frozen = false)
    {
        BodyEnemy imp = Spawn(Prefabs.Enemy<BodyEnemy>("Imp", StageInfo.Enemy.imp, hp).gameObject, x, y).GetComponent<BodyEnemy>();
        if (frozen) imp.rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        return imp;
    }

    static void Talent(Talents.Names name, int level) => HeroSelect.heroList[0].talents[(int)name] = level;

    static void Press(string button)
    {
        Pad.SetButtonValue(button, true);
        Frames();
        Pad.SetButtonValue(button, false);
        Frames();
    }

    /// <summary>
    /// Taps the direction twice and presses Special while it is held.
    /// </summary>
    static void DoubleTap(string axis, float value)
    {
        Pad.SetAxisValue(axis, value);
        Frames();
        Pad.SetAxisValue(axis, 0f);
        Frames();
        Pad.SetAxisValue(axis, value);
        Press("Special");
        Pad.SetAxisValue(axis, 0f);
    }

    static void Ping(Body body, params AnimatorPingCode[] codes) => System.Array.ForEach(codes, body.pingFromAnimator);

    static WolfCircleHeadRoot Circle() => Object.FindObjectOfType<WolfCircleHeadRoot>();

    [Fact]
    public void AttackFromInputHitsAnEnemyOnce()
    {
        BodyWerewolf wolf = Wolf();
        BodyEnemy imp = Imp(1.5f, 0f, 30f);
        Press("Attack");
        Assert.True(wolf.animator.IsTriggerSet("Attack"));
        Assert.Equal(20f, imp.HP.Amount);
        Assert.Equal(new Vector2(2f, 1f), imp.rigidbody.velocity);
        Assert.InRange(wolf.RP.Amount, 0.9f, 1f);
        Frames(5);
        Assert.Equal(20f, imp.HP.Amount);
    }

    [Fact]
    public void AttacksPickTheirMoveAndRageComesFromTheFirstBodyOnly()
    {
        BodyWerewolf wolf = Wolf();
        Axes(0f, -1f);
        Press("Attack");
        Assert.True(wolf.animator.IsTriggerSet("Dash Down"));
        Ping(wolf, resetTriggers);
        GameObject ground = new GameObject("Ground");
        ground.layer = Layers.Ground;
        Prefabs.Box(ground, 100f, 1f).transform.position = new Vector3(0f, -1.4f, 0f);
        Frames();
        Press("Attack");
        Assert.False(wolf.animator.IsTriggerSet("Dash Down"));
        foreach (var (h, v, move) in new[] { (0f, -1f, "Dash Down"), (1f, 0f, "Dash Forward"), (0f, 1f, "Dash Up"), (0f, 0f, "Spin") })
        {
            Ping(wolf, idle);
            Axes(h, v);
            Pad.SetButtonValue("Attack", true);
            Frames(25);
            Pad.SetButtonValue("Attack", false);
            Frames();
            Assert.True(wolf.animator.IsTriggerSet(move), move);
        }

        Talent(Talents.Names.CallOfFury, 1);
        wolf.rageGenerationPerDMG = 5f;
        Vector3 at = wolf.hitBox.position;
        BodyEnemy a = Imp(at.x, at.y), b = Imp(at.x + 0.3f, at.y);
        Ping(wolf, idle);
        Press("Attack");
        Assert.Equal(new[] { 90f, 90f }, new[] { a.HP.Amount, b.HP.Amount });
        Assert.InRange(wolf.RP.Amount, 6.9f, 7f);
        Ping(wolf, idle);
        wolf.RP += 50f;
        Press("Special");
        Assert.Equal(AttackState.special, wolf.attackState);
        Assert.Equal(70f, a.HP.Amount);
        Assert.InRange(wolf.RP.Amount, 56.9f, 57f);
    }

    [Fact]
    public void LoneWolfMakesSurvivorsBleedRefreshedNotStacked()
    {
        Talent(Talents.Names.LoneWolf, 2);
        BodyWerewolf wolf = Wolf();
        BodyEnemy imp = Imp(1.5f, 0f, 100f, true);
        Press("Attack");
        Assert.Same(wolf, imp.GetComponentInChildren<BleedingDebuff>().damageDealer);
        Frames(65);
        Assert.Equal(80f, imp.HP.Amount);
        Ping(wolf, idle);
        Press("Attack");
        Assert.Single(imp.GetComponentsInChildren<BleedingDebuff>());
        Frames(200);
        Assert.Equal(40f, imp.HP.Amount);
        Assert.Null(imp.GetComponentInChildren<BleedingDebuff>());

        Talent(Talents.Names.LoneWolf, 1);
        Ping(wolf, idle);
        Press("Attack");
        Assert.Equal(30f, imp.HP.Amount);
        Assert.Null(imp.GetComponentInChildren<BleedingDebuff>());
    }

    [Fact]
    public void WolfHeadsArePaidPerShotOnlyWhenOneFlies()
    {
        Talent(Talents.Names.ChildOfTheMoon, 2);
        BodyWerewolf wolf = Wolf(0f, 100f);
        BodyEnemy imp = Imp(6f);
        Pooler pool = new GameObject("Heads").AddComponent<Pooler>();
        pool.prefab = wolf.wolfHeadPrefab;
        pool.size = 1;
        Press("Special");
        Ping(wolf, shoot1);
        Rigidbody2D head = pool.GetComponentInChildren<Rigidbody2D>();
        Assert.Equal(new Vector2(10f, 0f), head.velocity);
        Ping(wolf, shoot2);
        Assert.InRange(wolf.RP.Amount, 79.9f, 80f);
        Frames(40);
        Assert.Equal(76f, imp.HP.Amount, 3);
        Assert.False(head.gameObject.activeSelf);

        Axes(0f, 1f);
        Frames();
        Ping(wolf, shoot2);
        Assert.Equal(new Vector2(8f, 8f), head.velocity);
        head.gameObject.SetActive(false);
        Axes(-1f, -1f);
        Frames();
        Ping(wolf, shoot3);
        Assert.Equal(new Vector2(-9f, -5f), head.velocity);
        head.gameObject.SetActive(false);
        wolf.RP -= 30f;
        float rp = wolf.RP.Amount;
        Ping(wolf, shoot1);
        Assert.False(head.gameObject.activeSelf);
        Assert.Equal(rp, wolf.RP.Amount);
    }

    [Fact]
    public void WolfCircleHitsDrainsRageAndEndsOnDoubleUpOrEmptyRage()
    {
        BodyWerewolf wolf = Wolf(0f, 100f);
        BodyEnemy imp = Imp(0f, 3f);
        DoubleTap("Vertical", 1f);
        Assert.True(wolf.animator.IsTriggerSet("Wolf Circle"));
        Ping(wolf, special1, idle);
        WolfCircleHeadRoot circle = Circle();
        Assert.Equal(4, circle.GetComponentsInChildren<WolfCircleHead>().Length);
        Assert.InRange(wolf.RP.Amount, 69.9f, 70f);
        Frames(20);
        Assert.Equal(80f, imp.HP.Amount);
        Assert.Equal(new Vector2(2f, 1f), imp.rigidbody.velocity);
        DoubleTap("Vertical", 1f);
        Assert.True(circle);
        Assert.InRange(wolf.RP.Amount, 69.4f, 69.6f);
        Frames(30);
        Assert.InRange(wolf.RP.Amount, 63.5f, 65.5f);
        WolfCircleHead head = circle.GetComponentInChildren<WolfCircleHead>();
        DoubleTap("Vertical", 1f);
        Assert.False(circle);
        Assert.False(head.GetComponent<Collider2D>().enabled);
        wolf.animator.ResetTrigger("Wolf Circle");
        DoubleTap("Vertical", 1f);
        Assert.False(wolf.animator.IsTriggerSet("Wolf Circle"));
        Frames(60);
        Assert.False(head);

        DoubleTap("Vertical", 1f);
        Ping(wolf, special1);
        wolf.RP -= wolf.RP.Amount - 3f;
        Frames(60);
        Assert.False(Circle());
        Assert.Equal(0f, wolf.RP.Amount);
    }

    [Fact]
    public void VulcanShootsTwentySmallHeadsAndDashEndsOnIdle()
    {
        BodyWerewolf wolf = Wolf(0f, 100f);
        BodyEnemy imp = Imp(0.8f, 3f, 100f, true);
        DoubleTap("Vertical", -1f);
        Assert.True(wolf.animator.IsTriggerSet("Wolf Vulcan"));
        Ping(wolf, special3, idle);
        Assert.InRange(wolf.RP.Amount, 69.9f, 70f);
        Frames(40);
        Assert.Equal(100f - 20 * 3f, imp.HP.Amount);
        wolf.animator.currentStateTag = "vulcan";
        wolf.animator.ResetTrigger("Wolf Vulcan");
        DoubleTap("Vertical", -1f);
        Assert.False(wolf.animator.IsTriggerSet("Wolf Vulcan"));

        float rp = wolf.RP.Amount;
        DoubleTap("Horizontal", -1f);
        Assert.True(wolf.animator.IsTriggerSet("Wolf Dash"));
        Ping(wolf, special2);
        Assert.Equal(new Vector2(-12f, 10f), wolf.rigidbody.velocity);
        Assert.InRange(wolf.RP.Amount, rp - 25.1f, rp - 25f);
        Assert.False(wolf.colliderTrigger.enabled);
        Assert.True(wolf.wolfDashParticles.emission.enabled);
        Ping(wolf, idle);
        Assert.True(wolf.colliderTrigger.enabled);
        Assert.False(wolf.wolfDashParticles.emission.enabled);
    }

    [Fact]
    public void RageFallsBackAndHealthRegeneratesWhenLowOrJustHit()
    {
        BodyWerewolf wolf = Wolf(0f, 50f);
        Frames(60);
        Assert.InRange(wolf.RP.Amount, 48.9f, 49.1f);
        wolf.takeDMG(30f);
        Frames(240);
        Assert.InRange(wolf.HP.Amount, 75.9f, 76.1f);
        wolf.HP -= 36f;
        Frames(60);
        Assert.InRange(wolf.HP.Amount, 41.9f, 42.1f);
    }

    [Fact]
    public void TalentsSetArmorMaximaAndSpeeds()
    {
        Talent(Talents.Names.ThickHide, 3);
        Talent(Talents.Names.ChildOfTheMoon, 2);
        Talent(Talents.Names.BattleFrenzy, 2);
        Talent(Talents.Names.CallOfFury, 1);
        BodyWerewolf wolf = Wolf(0f, 100f);
        Assert.Equal(15, wolf.armor);
        Assert.Equal(new[] { 160f, 160f, 120f }, new[] { wolf.HP.max, wolf.HP.Amount, wolf.RP.max });
        Pad.SetAxisValue("Horizontal", 1f);
        Frames(60);
        Assert.InRange(wolf.RP.Amount, 99.2f, 99.3f);
        Assert.InRange(wolf.animator.GetFloat("Attack Speed"), 1.49f, 1.5f);
        Assert.InRange(wolf.rigidbody.velocity.x, 7.45f, 7.5f);
        wolf.takeDMG(20f);
        Assert.Equal(143f, wolf.HP.Amount);
    }

    [Fact]
    public void FormFollowsDayOnTheSurfaceAndEndsTheCircle()
    {
        DayNightCycle clock = new GameObject("Clock").AddComponent<DayNightCycle>();
        clock.hour = 12f;
        clock.hoursPerSecond = 0f;
        BodyWerewolf wolf = Wolf(0f, 100f);
        Assert.True(wolf.isHuman);
        Assert.Same(wolf.humanAnimator, wolf.animator.runtimeAnimatorController);
        Assert.True(wolf.animator.IsTriggerSet("Transform"));
        clock.hour = 22f;
        Frames();
        Assert.False(wolf.isHuman);
        Assert.Same(wolf.werewolfAnimator, wolf.animator.runtimeAnimatorController);

        DoubleTap("Vertical", 1f);
        Ping(wolf, special1);
        wolf.animator.ResetTrigger("Special");
        clock.hour = 12f;
        Frames();
        Assert.True(wolf.isHuman);
        Assert.False(Circle());
        Assert.True(wolf.animator.IsTriggerSet("Special"));
        Assert.Equal(AttackDirection.up, wolf.attackDirection);

        wolf.transform.position = new Vector3(0f, -20f, 0f);
        clock.hour = 22f;
        Frames();
        Assert.True(wolf.isHuman);
    }

    [Fact]
    public void HumanHidesAsScarecrowAndSendsFolkToTheFarBound()
    {
        new GameObject("Clock").AddComponent<DayNightCycle>().hoursPerSecond = 0f;
        GameObject stage = new GameObject("Stage");
        stage.SetActive(false);
        StageController.sc = stage.AddComponent<StageController>();
        StageInfo info = StageController.sc.stageInfo = stage.GetComponent<StageInfo>();
        info.boundLeft = Prefabs.Child(null, "Left", -20f).transform;
        info.boundRight = Prefabs.Child(null, "Right", 20f).transform;
        BodyScarecrow scarecrow = Spawn(Prefabs.Scarecrow(), 3f).GetComponent<BodyScarecrow>();
        Rigidbody2D folk = Spawn(Prefabs.Folk(), 3.8f).GetComponent<Rigidbody2D>();
        BodyWerewolf wolf = Wolf(2.5f);
        Assert.True(wolf.isHuman);
        Assert.Same(scarecrow.transform, wolf.arrow.target);
        Press("Attack");
        Assert.Equal(990f, scarecrow.HP.Amount);
        Assert.Equal(0f, wolf.RP.Amount);
        Ping(wolf, idle);

        Pad.SetAxisValue("Vertical", -1f);
        Frames();
        Pad.SetAxisValue("Vertical", 0f);
        Frames(3);
        Assert.True(wolf.hiddenScarecrow && wolf.isHiden && !wolf.CanMove);
        Assert.Equal(3f, wolf.transform.position.x);
        Assert.True(wolf.scarecrowPointing && wolf.animator.GetBool("ScarecrowPointFinger"));
        Assert.False(wolf.isFacingRight);
        Assert.Equal(4f, folk.velocity.x);
        Frames(180);
        Assert.False(wolf.scarecrowPointing);
        wolf.takeDMG(1f);
        Assert.False(wolf.isHiden || wolf.hiddenScarecrow);
        Assert.True(wolf.CanMove);
    }

    [Fact]
    public void ExplosionHitsEachEnemyOnceAwayFromItAndDestroysEnemyShots()
    {
        Explosion explosion = Spawn(Prefabs.Explosion(), 0f).GetComponent<Explosion>();
        BodyEnemy early = Imp(0f, 1f);
        Frames();
        // Contacts before init are not hits.
        explosion.init((MindPlayer)null, 10f, new Vector2(3f, 1f));
        BodyEnemy right = Imp(1f), left = Imp(-1f);
        GameObject torch = Spawn(Prefabs.Projectile("Torch"), 0f);
        torch.layer = Layers.EnemyProjectiles;
        Frames(5);
        Assert.Equal(new[] { 100f, 90f, 90f }, new[] { early.HP.Amount, right.HP.Amount, left.HP.Amount });
        Assert.Equal(new Vector2(3f, 1f), right.rigidbody.velocity);
        Assert.Equal(new Vector2(-3f, 1f), left.rigidbody.velocity);
        Assert.False(torch);
        Frames(60);
        Assert.False(explosion);
    }

    [Fact]
    public void OlderControllerPicksDamageAndKnockbackByComboStepAndDirection()
    {
        GameObject go = new GameObject("Old Wolf");
        BoxCollider2D box = Prefabs.Box(go, 2f, 2f, true);
        WerewolfController wolf = go.AddComponent<WerewolfController>();
        wolf.hitBox = box;
        (wolf.dmgNormal, wolf.dmgUp, wolf.dmgDown, wolf.dmgForward) = (new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 }, new[] { 10, 11, 12 });
        BodyEnemy imp = Imp(0.5f, 0f, 100f, true);
        float hp = 100f;
        foreach (var (h, v, dmg, force) in new[] { (0f, 0f, 1, new Vector2(-2f, 0f)), (0f, 1f, 5, new Vector2(0.8f, 4f)), (0f, -1f, 9, new Vector2(6f, -3f)), (1f, 0f, 10, new Vector2(3f, 0f)) })
        {
            Axes(h, v);
            Pad.SetButtonValue("Attack", true);
            Frames();
            Pad.SetButtonValue("Attack", false);
            Assert.Equal(hp -= dmg, imp.HP.Amount);
            Assert.True(force == imp.rigidbody.velocity, force + " != " + imp.rigidbody.velocity);
            Frames();
            Assert.Equal(hp, imp.HP.Amount);
        }
        Assert.InRange(wolf.Res, 39f, 40f);
        wolf.Res = 95f;
        Press("Attack");
        Assert.InRange(wolf.Res, 99.9f, 100f);
        Frames(60);
        Assert.InRange(wolf.Res, 94.9f, 95.1f);
    }
}
