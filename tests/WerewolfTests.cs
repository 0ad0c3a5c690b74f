/*
 * Checks the werewolf hero's attacks, rage (RP), health, wolf-head specials, day and night forms
 * and scarecrow hiding, plus an explosion and an older controller. Each test builds a scene from
 * prefabs and steps it frame by frame. Helpers spawn drag-free bodies, so asserted velocities
 * equal the knockback or launch speed that was applied. Rage falls back over time, so RP is
 * checked with narrow ranges rather than exact values.
 */
using UnityEngine;
using Xunit;
using static AnimatorPingCode;
using static Prefabs;
using static Talents.Names;

public class WerewolfTests : EngineTest
{
    public WerewolfTests() => HeroSelect.loadHeroes();

    /// <summary>Without drag, a rigidbody keeps the speed it is given.</summary>
    static T Free<T>(GameObject prefab, float x, float y = 0)
    {
        var go = Spawn(prefab, x, y);
        go.GetComponent<Rigidbody2D>().drag = 0;
        return go.GetComponent<T>();
    }

    /// <summary>Set talents first: the hero reads them when it spawns.</summary>
    static BodyWerewolf Wolf(float x = 0, float rp = 0)
    {
        var w = Free<BodyWerewolf>(Werewolf(), x);
        // RP is added only after one frame has run, on top of what the spawned hero holds by then;
        // tests pass 100 to afford the specials.
        Frames();
        w.RP += rp;
        return w;
    }

    static BodyEnemy Imp(float x, float y = 0, float hp = 100, bool frozen = false)
    {
        var imp = Free<BodyEnemy>(Enemy<BodyEnemy>("Imp", StageInfo.Enemy.imp, hp).gameObject, x, y);
        // FreezeAll pins position and rotation, so the imp stays in reach of repeated hits and
        // bleeds.
        if (frozen) imp.rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        return imp;
    }

    /// <summary>
    /// Gives null once no circle root exists, which the tests use to see that a circle has ended.
    /// </summary>
    static WolfCircleHeadRoot Circle() => Object.FindObjectOfType<WolfCircleHeadRoot>();

    [Fact]
    public void AttackFromInputHitsAnEnemyOnce()
    {
        var w = Wolf();
        BodyEnemy imp = Imp(1.5f, 0, 30);
        Press("Attack");
        AssertTriggered(w, "Attack");
        // One hit takes 30 to 20, sets knockback (2, 1) and raises rage by about 1.
        Assert.Equal((20, new Vector2(2, 1)), (imp.HP.Amount, imp.rigidbody.velocity));
        Assert.InRange(w.RP.Amount, 0.9f, 1);
        Frames(5);
        // HP is still 20 five frames later, so one swing strikes a body once.
        Assert.Equal(20, imp.HP.Amount);
    }

    [Fact]
    public void AttacksPickTheirMoveAndRageComesFromTheFirstBodyOnly()
    {
        var w = Wolf();
        Axes(0, -1);
        Press("Attack");
        AssertTriggered(w, "Dash Down");
        Ping(w, resetTriggers);
        Floor(new Vector3(0, -1.4f), 100);
        Frames();
        Press("Attack");
        // Once the dash is reset and the hero stands on a floor, a single down press no longer
        // sets Dash Down.
        Assert.False(w.animator.IsTriggerSet("Dash Down"));
        // Holding Attack for 25 frames picks the move from the axes: down, forward, up, or Spin
        // with no direction.
        foreach (var (h, v, move) in new[] { (0, -1, "Dash Down"), (1, 0, "Dash Forward"), (0, 1, "Dash Up"), (0, 0, "Spin") })
        {
            Ping(w, idle);
            Axes(h, v);
            Hold("Attack", 25);
            AssertTriggered(w, move);
        }

        Talent(CallOfFury, 1);
        w.rageGenerationPerDMG = 5;
        Vector3 at = w.hitBox.position;
        BodyEnemy a = Imp(at.x, at.y), b = Imp(at.x + 0.3f, at.y);
        Ping(w, idle);
        Press("Attack");
        // Both imps sit in the hitbox and each lose 10, yet RP ends near 7, a single gain rather
        // than one per body.
        Assert.Equal((90, 90), (a.HP.Amount, b.HP.Amount));
        Assert.InRange(w.RP.Amount, 6.9f, 7);
        Ping(w, idle);
        w.RP += 50;
        Press("Special");
        // The special takes imp a from 90 to 70, and RP stays at 7 + 50 = 57, so the net rage
        // change is zero.
        Assert.Equal((AttackState.special, 70), (w.attackState, a.HP.Amount));
        Assert.InRange(w.RP.Amount, 56.9f, 57);
    }

    [Fact]
    public void LoneWolfMakesSurvivorsBleedRefreshedNotStacked()
    {
        Talent(LoneWolf, 2);
        var w = Wolf();
        BodyEnemy imp = Imp(1.5f, 0, 100, true);
        Press("Attack");
        Assert.Same(w, imp.GetComponentInChildren<BleedingDebuff>().damageDealer);
        Frames(65);
        // The hit plus the bleed so far leave the imp at 78.5 after 65 frames.
        Assert.Equal(78.5f, imp.HP.Amount);
        Ping(w, idle);
        Press("Attack");
        // A second hit refreshes the existing bleed instead of adding another one.
        Assert.Single(imp.GetComponentsInChildren<BleedingDebuff>());
        Frames(200);
        // The bleed has run out and removed itself, leaving the imp at 37.
        Assert.Equal((37, null), (imp.HP.Amount, imp.GetComponentInChildren<BleedingDebuff>()));

        Talent(LoneWolf, 1);
        Ping(w, idle);
        Press("Attack");
        // At rank 1 a hit takes 37 to 26 and leaves no bleed.
        Assert.Equal((26, null), (imp.HP.Amount, imp.GetComponentInChildren<BleedingDebuff>()));
    }

    [Fact]
    public void WolfHeadsArePaidPerShotOnlyWhenOneFlies()
    {
        Talent(ChildOfTheMoon, 2);
        var w = Wolf(0, 100);
        BodyEnemy imp = Imp(6);
        // With one slot, the head must be inactive before another shot can reuse it, so the test
        // deactivates it between shots.
        var pool = new GameObject("Heads").AddComponent<Pooler>();
        (pool.prefab, pool.size) = (w.wolfHeadPrefab, 1);
        Press("Special");
        Ping(w, shoot1);
        var head = pool.GetComponentInChildren<Rigidbody2D>();
        Assert.Equal(new Vector2(10, 0), head.velocity);
        Ping(w, shoot2);
        // Two shot pings with one head in flight cost 20 (100 to 80), so only the shot that
        // launched was paid.
        Assert.InRange(w.RP.Amount, 79.9f, 80);
        Frames(40);
        // The head deals 24 (100 to 76) and is inactive after 40 frames.
        Assert.Equal(76, imp.HP.Amount, 3);
        Assert.False(head.gameObject.activeSelf);

        Axes(0, 1);
        Frames();
        Ping(w, shoot2);
        // Launch velocity follows the axes: none gives (10, 0), up gives (8, 8), down-left gives
        // (-9, -5).
        Assert.Equal(new Vector2(8, 8), head.velocity);
        head.gameObject.SetActive(false);
        Axes(-1, -1);
        Frames();
        Ping(w, shoot3);
        Assert.Equal(new Vector2(-9, -5), head.velocity);
        head.gameObject.SetActive(false);
        w.RP -= 30;
        float rp = w.RP.Amount;
        Ping(w, shoot1);
        // With RP lowered by 30, a shoot1 ping launches no head and RP does not change.
        Assert.Equal((false, rp), (head.gameObject.activeSelf, w.RP.Amount));
    }

    [Fact]
    public void WolfCircleHitsDrainsRageAndEndsOnDoubleUpOrEmptyRage()
    {
        var w = Wolf(0, 100);
        BodyEnemy imp = Imp(0, 3);
        DoubleTap("Vertical", 1);
        AssertTriggered(w, "Wolf Circle");
        Ping(w, special1, idle);
        var circle = Circle();
        // Casting costs 30 (100 to 70) and raises four heads; the imp three units above loses 20
        // and gets knockback (2, 1).
        Assert.Equal(4, circle.GetComponentsInChildren<WolfCircleHead>().Length);
        Assert.InRange(w.RP.Amount, 69.9f, 70);
        Frames(20);
        Assert.Equal((80, new Vector2(2, 1)), (imp.HP.Amount, imp.rigidbody.velocity));
        DoubleTap("Vertical", 1);
        // A second double tap keeps the circle; rage drains while it stands, to about 69.5 here,
        // then 4 to 6 more over 30 frames.
        Assert.True(circle);
        Assert.InRange(w.RP.Amount, 69.4f, 69.6f);
        Frames(30);
        Assert.InRange(w.RP.Amount, 63.5f, 65.5f);
        var head = circle.GetComponentInChildren<WolfCircleHead>();
        DoubleTap("Vertical", 1);
        // The third tap ends the circle and turns head colliders off at once; the heads themselves
        // are gone 60 frames later.
        Assert.False(circle || head.GetComponent<Collider2D>().enabled);
        w.animator.ResetTrigger("Wolf Circle");
        DoubleTap("Vertical", 1);
        // Right after the circle ends, a new double tap does not set the trigger.
        Assert.False(w.animator.IsTriggerSet("Wolf Circle"));
        Frames(60);
        Assert.False(head);

        DoubleTap("Vertical", 1);
        Ping(w, special1);
        // Subtracting Amount - 3 leaves exactly 3; draining to zero ends the circle and RP stops
        // at 0, not below.
        w.RP -= w.RP.Amount - 3;
        Frames(60);
        Assert.Equal((null, 0), (Circle(), w.RP.Amount));
    }

    [Fact]
    public void VulcanShootsTwentySmallHeadsAndDashEndsOnIdle()
    {
        var w = Wolf(0, 100);
        BodyEnemy imp = Imp(0.8f, 3, 100, true);
        DoubleTap("Vertical", -1);
        AssertTriggered(w, "Wolf Vulcan");
        Ping(w, special3, idle);
        Assert.InRange(w.RP.Amount, 69.9f, 70);
        Frames(40);
        // Twenty heads of 3 each: 100 - 60 = 40.
        Assert.Equal(100 - 20 * 3, imp.HP.Amount);
        // While the state tag is vulcan, a down double tap does not recast.
        w.animator.currentStateTag = "vulcan";
        w.animator.ResetTrigger("Wolf Vulcan");
        DoubleTap("Vertical", -1);
        Assert.False(w.animator.IsTriggerSet("Wolf Vulcan"));

        float rp = w.RP.Amount;
        DoubleTap("Horizontal", -1);
        AssertTriggered(w, "Wolf Dash");
        Ping(w, special2);
        // A left double tap dashes at (-12, 10) for 25 rage, turns the trigger collider off and
        // the particles on; idle reverses both.
        Assert.Equal(new Vector2(-12, 10), w.rigidbody.velocity);
        Assert.InRange(w.RP.Amount, rp - 25.1f, rp - 25);
        Assert.Equal((false, true), (w.colliderTrigger.enabled, w.wolfDashParticles.emission.enabled));
        Ping(w, idle);
        Assert.Equal((true, false), (w.colliderTrigger.enabled, w.wolfDashParticles.emission.enabled));
    }

    [Fact]
    public void RageFallsBackAndHealthRegeneratesWhenLowOrJustHit()
    {
        var w = Wolf(0, 50);
        Frames(60);
        // Idle, RP falls back from 50 to about 49 in 60 frames.
        Assert.InRange(w.RP.Amount, 48.9f, 49.1f);
        w.takeDMG(30);
        Frames(240);
        // After a hit, health regenerates to about 76 over 240 frames.
        Assert.InRange(w.HP.Amount, 75.9f, 76.1f);
        w.HP -= 36;
        Frames(60);
        // Lowered to 40 without a hit, HP still rises to about 42 in 60 frames: the low-health
        // case.
        Assert.InRange(w.HP.Amount, 41.9f, 42.1f);
    }

    [Fact]
    public void TalentsSetArmorMaximaAndSpeeds()
    {
        Talent(ThickHide, 3);
        Talent(ChildOfTheMoon, 2);
        Talent(BattleFrenzy, 2);
        Talent(CallOfFury, 1);
        var w = Wolf(0, 100);
        // These talents give armor 15, max HP 160 filled at spawn, and max RP 120.
        Assert.Equal((15, 160, 160, 120), (w.armor, w.HP.max, w.HP.Amount, w.RP.max));
        Pad.SetAxisValue("Horizontal", 1);
        Frames(60);
        // While walking, RP falls only from 100 to about 99.25, with attack speed 1.5 and x speed
        // about 7.5.
        Assert.InRange(w.RP.Amount, 99.2f, 99.3f);
        Assert.InRange(w.animator.GetFloat("Attack Speed"), 1.49f, 1.5f);
        Assert.InRange(w.rigidbody.velocity.x, 7.45f, 7.5f);
        w.takeDMG(20);
        // 20 damage removes 17, matching armor 15 taking 15 percent off: 20 × 0.85 = 17.
        Assert.Equal(143, w.HP.Amount);
    }

    [Fact]
    public void FormFollowsDayOnTheSurfaceAndEndsTheCircle()
    {
        var clock = Clock(12);
        var w = Wolf(0, 100);
        // At noon the hero spawns human with the Transform trigger and the human controller; at 22
        // it switches to the wolf controller.
        Assert.True(w.isHuman && w.animator.IsTriggerSet("Transform") && w.animator.runtimeAnimatorController == w.humanAnimator);
        clock.hour = 22;
        Frames();
        Assert.True(!w.isHuman && w.animator.runtimeAnimatorController == w.werewolfAnimator);

        DoubleTap("Vertical", 1);
        Ping(w, special1);
        w.animator.ResetTrigger("Special");
        clock.hour = 12;
        Frames();
        // Day returning mid-circle ends the circle, sets Special and leaves attackDirection up.
        Assert.True(w.isHuman && !Circle() && w.animator.IsTriggerSet("Special"));
        Assert.Equal(AttackDirection.up, w.attackDirection);

        w.transform.position = new Vector3(0, -20);
        clock.hour = 22;
        Frames();
        // At y = -20, night does not turn the human into the wolf.
        Assert.True(w.isHuman);
    }

    [Fact]
    public void HumanHidesAsScarecrowAndSendsFolkToTheFarBound()
    {
        var clock = Clock();
        Stage(-20, 20);
        var scarecrow = Spawn<BodyScarecrow>(Scarecrow(), 3);
        var folk = Free<Rigidbody2D>(Folk(), 3.8f);
        var w = Wolf(2.5f);
        // The arrow targets the scarecrow; hitting it leaves it at 990 and gives no rage.
        Assert.True(w.isHuman && w.arrow.target == scarecrow.transform);
        Press("Attack");
        Assert.Equal((990, 0), (scarecrow.HP.Amount, w.RP.Amount));
        Ping(w, idle);

        Tilt("Vertical", -1);
        Frames(3);
        // Tilting down hides the human at the scarecrow's x 3, locks movement and faces left while
        // pointing, sending the folk at 3.8 moving right at 4.
        Assert.True(w.hiddenScarecrow && w.isHiden && !w.CanMove && w.scarecrowPointing && w.animator.GetBool("ScarecrowPointFinger") && !w.isFacingRight);
        Assert.Equal((3, 4), (w.transform.position.x, folk.velocity.x));
        Frames(180);
        // Pointing ends within 180 frames, and a hit then unhides and restores the human
        // controller.
        Assert.False(w.scarecrowPointing);
        w.takeDMG(1);
        Assert.True(!w.isHiden && !w.hiddenScarecrow && w.CanMove && w.animator.runtimeAnimatorController == w.humanAnimator);

        // At night the wolf has the human controller only while hidden: walking out or a hit gives its own back.
        clock.hour = 22;
        Frames();
        foreach (bool walk in new[] { true, false })
        {
            Tilt("Vertical", -1, 3);
            Assert.Same(w.humanAnimator, w.animator.runtimeAnimatorController);
            if (walk) Tilt("Horizontal", 1); else w.takeDMG(1);
            Assert.Same(w.werewolfAnimator, w.animator.runtimeAnimatorController);
        }
    }

    [Fact]
    public void ExplosionHitsEachEnemyOnceAwayFromItAndDestroysEnemyShots()
    {
        var explosion = Spawn<Explosion>(Explosion(), 0);
        BodyEnemy early = Imp(0, 1);
        Frames();
        // Contacts before init are not hits.
        explosion.init((MindPlayer)null, 10, new Vector2(3, 1));
        BodyEnemy right = Imp(1), left = Imp(-1);
        var torch = Spawn(Projectile("Torch"), 0);
        torch.layer = Layers.EnemyProjectiles;
        Frames(5);
        // The imp overlapping before init keeps 100; right and left each lose 10 and are pushed
        // away mirrored, (3, 1) and (-3, 1).
        Assert.Equal((100, 90, 90), (early.HP.Amount, right.HP.Amount, left.HP.Amount));
        Assert.Equal((new Vector2(3, 1), new Vector2(-3, 1)), (right.rigidbody.velocity, left.rigidbody.velocity));
        // A torch moved to the enemy projectile layer is destroyed; the explosion itself is gone
        // within 60 frames.
        Assert.False(torch);
        Frames(60);
        Assert.False(explosion);
    }

    [Fact]
    public void OlderControllerPicksDamageAndKnockbackByComboStepAndDirection()
    {
        var go = new GameObject("Old Wolf");
        var w = go.AddComponent<WerewolfController>();
        w.hitBox = Box(go, 2, 2, true);
        (w.dmgNormal, w.dmgUp, w.dmgDown, w.dmgForward) = (new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 }, new[] { 10, 11, 12 });
        BodyEnemy imp = Imp(0.5f, 0, 100, true);
        float hp = 100;
        // Damage is indexed by combo step, then direction: dmgNormal[0] = 1, dmgUp[1] = 5,
        // dmgDown[2] = 9, and the fourth press wraps to step 0, dmgForward[0] = 10.
        foreach (var (h, v, dmg, force) in new[] { (0, 0, 1, new Vector2(-2, 0)), (0, 1, 5, new Vector2(0.8f, 4)), (0, -1, 9, new Vector2(6, -3)), (1, 0, 10, new Vector2(3, 0)) })
        {
            Axes(h, v);
            Pad.SetButtonValue("Attack", true);
            Frames();
            Pad.SetButtonValue("Attack", false);
            Assert.Equal((hp -= dmg, force), (imp.HP.Amount, imp.rigidbody.velocity));
            Frames();
            // The next frame deals nothing more, so each press hits once.
            Assert.Equal(hp, imp.HP.Amount);
        }
        Assert.InRange(w.Res, 39, 40);
        w.Res = 95;
        Press("Attack");
        // Res is capped at 100 and falls back by about 5 over 60 frames.
        Assert.InRange(w.Res, 99.9f, 100);
        Frames(60);
        Assert.InRange(w.Res, 94.9f, 95.1f);
    }
}
