using System;
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The vampire from its prefab, driven by player 0's input and its clips' animation events, and the
/// vampire Bro boss with its MindBro. Script errors the engine logs fail the tests.
/// </summary>
public class VampireTests : EngineTest, IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public VampireTests()
    {
        HeroSelect.loadHeroes();
        StageController.EndCinematic(false);
        Console.SetOut(log);
        ColorManager cm = new GameObject("Colors").AddComponent<ColorManager>();
        cm.buffColor = Color.green;
        cm.friendlyColor = Color.blue;
    }

    public new void Dispose()
    {
        Console.SetOut(console);
        base.Dispose();
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    static CustomController Pad { get { return ReInput.controllers.GetCustomController(0); } }

    static void Seconds(float s)
    {
        EngineLoop.RunFrames(Mathf.Max(1, Mathf.RoundToInt(s * 60f)));
    }

    static GameObject Spawn(GameObject prefab, float x, float y = 0f)
    {
        return Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
    }

    static BodyVampire Vampire(float x = 0f, float y = 0f)
    {
        BodyVampire v = Spawn(Prefabs.Vampire(), x, y).GetComponent<BodyVampire>();
        Seconds(0f);
        return v;
    }

    /// <summary>
    /// Frozen, so that knockback keeps it in the hit box.
    /// </summary>
    static BodyEnemy Enemy<T>(float x, float hp = 500f) where T : BodyEnemy
    {
        BodyEnemy enemy = Spawn(Prefabs.Enemy<T>(typeof(T).Name, StageInfo.Enemy.imp, hp).gameObject, x).GetComponent<BodyEnemy>();
        enemy.rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        return enemy;
    }

    static void Talent(Talents.Names name, int level)
    {
        HeroSelect.heroList[0].talents[(int)name] = level;
    }

    static void Press(string button)
    {
        Pad.SetButtonValue(button, true);
        Seconds(0f);
        Pad.SetButtonValue(button, false);
        Seconds(0f);
    }

    static void DoubleTapSpecial(string axis, float value)
    {
        Pad.SetAxisValue(axis, value);
        Seconds(0f);
        Pad.SetAxisValue(axis, 0f);
        Seconds(0f);
        Pad.SetAxisValue(axis, value);
        Press("Special");
        Pad.SetAxisValue(axis, 0f);
    }

    /// <summary>
    /// Velocities of the projectiles, which are then taken away.
    /// </summary>
    static Vector2[] Shots(bool clear = true)
    {
        Projectile[] shots = Object.FindObjectsOfType<Projectile>();
        Vector2[] speeds = shots.Select(p => p.GetComponent<Rigidbody2D>().velocity).OrderBy(s => s.x).ThenBy(s => s.y).ToArray();
        if (clear) foreach (Projectile p in shots) Object.DestroyImmediate(p.gameObject);
        return speeds;
    }

    [Fact]
    public void SpecialHitLeechesAndDoubleUpDetonatesAtBloodPoints()
    {
        BodyVampire v = Vampire();
        BodyEnemy imp = Enemy<BodyEnemy>(1f, 100f), noBlood = Enemy<BodyEnemy>(1f, 100f);
        noBlood.bloodPoint = null;
        Press("Special");
        Assert.Equal(new Body[] { imp, noBlood }, v.LeechList.Select(l => l.ownerBody).OrderBy(b => b == noBlood));
        v.pingFromAnimator(AnimatorPingCode.idle);

        DoubleTapSpecial("Vertical", 1f);
        Assert.True(v.animator.IsTriggerSet("Detonate"));
        v.pingFromAnimator(AnimatorPingCode.special1);
        Assert.Empty(v.LeechList);
        Vector3[] at = Object.FindObjectsOfType<Explosion>().Select(e => e.transform.position).OrderBy(p => p.y).ToArray();
        Assert.Equal(new[] { noBlood.transform.position, imp.bloodPoint.position }, at);
        Seconds(0f);
        Assert.Equal(new[] { 5f, 5f }, new[] { imp.HP.Amount, noBlood.HP.Amount });
    }

    static BodyBro Bro(float x, float y = 0f)
    {
        BodyBro bro = Prefabs.Body<BodyBro>("Bro", Layers.Enemy, 500f, typeof(MindBro));
        MindBro mind = bro.GetComponentInChildren<MindBro>(true);
        string[] zones = { "mele", "spin", "bat" };
        for (int i = 0; i < 3; i++) Prefabs.Set(mind, zones[i], Prefabs.Box(Prefabs.Child(bro.gameObject, zones[i]), 4 << i, 2f, true));
        bro.startAttack = bro.shouldAttackOnSurface = true;
        bro = Spawn(bro.gameObject, x, y).GetComponent<BodyBro>();
        bro.animator.currentStateTag = "idle";
        return bro;
    }

    [Fact]
    public void BroFocusesHeroFacesItAndStartsMelee()
    {
        BodyVampire v = Vampire(1.5f);
        BodyBro bro = Bro(3f);
        Seconds(0f);
        Assert.Same(v.transform, bro.GetComponentInChildren<MindBro>().focusedTarget);
        Assert.False(bro.isFacingRight);
        Assert.True(bro.animator.IsTriggerSet("Melee"));
        Assert.True(bro.hitTimer > bro.hitCooldown - 0.1f);
    }

    [Fact]
    public void HeldAttackCharmsWithDirectionPushesWithoutAndNotWhileLevitating()
    {
        BodyVampire v = Vampire();
        Pad.SetAxisValue("Horizontal", 1f);
        Pad.SetButtonValue("Attack", true);
        Seconds(0.4f);
        Assert.True(v.animator.IsTriggerSet("Charm"));
        v.hitBox.localScale = new Vector3(2f, 1.5f, 1f);
        v.pingFromAnimator(AnimatorPingCode.attack3);
        Assert.Equal(80f, v.RP.Amount, 1);
        ParticleSystem particles = v.hitBox.GetComponentInChildren<ParticleSystem>();
        Assert.True(particles.isPlaying);
        Assert.Equal(v.hitBox.localScale, particles.shape.box);

        v.animator.ResetTrigger("Charm");
        v.RP -= 70f;
        foreach (float x in new[] { 1f, 0f })
        {
            Pad.SetButtonValue("Attack", false);
            Pad.SetAxisValue("Horizontal", x);
            Seconds(0f);
            Pad.SetButtonValue("Attack", true);
            Seconds(0.4f);
        }
        Assert.False(v.animator.IsTriggerSet("Charm"));
        Assert.True(v.animator.IsTriggerSet("Push Hold"));

        v.pingFromAnimator(AnimatorPingCode.special3);
        Assert.False(v.attack(AttackDirection.normal, AttackState.holdAoe));
        Assert.False(v.special(AttackDirection.doubleDown, AttackState.special));
    }

    [Fact]
    public void WavesFollowInputFacingAndGroundAndBatPaysItsCost()
    {
        Talent(Talents.Names.SwiftWings, 1);
        BodyVampire v = Vampire();
        v.pingFromAnimator(AnimatorPingCode.attack1);
        Assert.Equal(new[] { new Vector2(8f, 0f) }, Shots(false));
        Seconds(0.85f);
        Assert.Single(Shots(false));
        Seconds(0.1f);
        Assert.Empty(Shots());

        Pad.SetAxisValue("Horizontal", -1f);
        Seconds(0f);
        Pad.SetAxisValue("Horizontal", 0f);
        Pad.SetAxisValue("Vertical", -1f);
        Seconds(0f);
        v.pingFromAnimator(AnimatorPingCode.attack2);
        Assert.Equal(new[] { new Vector2(-8f, -6f), new Vector2(-8f, -2f) }, Shots());

        v.comboStats[0].mirrorKnockback = true;
        GameObject ground = new GameObject("Ground");
        ground.layer = Layers.Ground;
        ground.transform.position = v.transform.position + Vector3.down;
        Prefabs.Box(ground, 4f, 0.5f);
        Seconds(0f);
        v.pingFromAnimator(AnimatorPingCode.attack1);
        Assert.Equal(new[] { new Vector2(-8f, 0f), new Vector2(8f, 0f) }, Shots());

        Pad.SetAxisValue("Vertical", 0f);
        Seconds(0f);
        float rp = v.RP.Amount;
        v.pingFromAnimator(AnimatorPingCode.shoot1);
        Assert.Equal(new[] { new Vector2(-9f, 0f) }, Shots());
        Assert.Equal(rp - 20f, v.RP.Amount, 2);
    }

    [Fact]
    public void SeventhAoeHitCharmsCharmableEnemyForBasePlusAncientWisdom()
    {
        Talent(Talents.Names.AncientWisdom, 1);
        BodyVampire v = Vampire();
        BodyEnemy summoner = Enemy<BodySummoner>(1f), imp = Enemy<BodyEnemy>(1f);
        for (int i = 0; i < 7; i++)
        {
            Press("Attack");
            v.pingFromAnimator(AnimatorPingCode.idle);
        }
        float hurt = 500f - 10f - 12f - 15f * 4;
        Assert.Equal(new[] { hurt, hurt }, new[] { summoner.HP.Amount, imp.HP.Amount });
        Assert.Null(imp.GetComponentInChildren<CharmDebuff>());
        Assert.False(summoner.mind.enabled);
        SpriteRenderer sprite = summoner.GetComponentInChildren<SpriteRenderer>();
        Assert.Equal(Color.blue, sprite.color);

        Seconds(6.9f);
        Assert.False(summoner.mind.enabled);
        Seconds(0.2f);
        Assert.True(summoner.mind.enabled);
        Assert.Equal(Color.white, sprite.color);
    }

    [Fact]
    public void LeechesRefreshNewestSuckFullyUpToTargetsPlusBloodthirstAndStopWhenGone()
    {
        Talent(Talents.Names.Bloodthirst, 1);
        BodyVampire v = Vampire();
        ((VampireSpecialStats)((BodyHero)v).specialStats).LeechTargets = 1;
        BodyEnemy[] imps = { Enemy<BodyEnemy>(1f), Enemy<BodyEnemy>(10f), Enemy<BodyEnemy>(10f) };
        v.HP.regen = 0f;
        v.HP -= 50f;
        for (int i = 0; i < 2; i++)
        {
            Press("Special");
            v.pingFromAnimator(AnimatorPingCode.idle);
        }
        Assert.Single(imps[0].GetComponentsInChildren<LeechDebuff>());
        Seconds(0.3f);
        v.InitializeLeech(imps[1].gameObject);
        Seconds(0.3f);
        v.InitializeLeech(imps[2].gameObject);
        Assert.Equal(3, v.LeechList.Count);

        Seconds(0.45f);
        Assert.Equal(460f - 1.65f, imps[0].HP.Amount, 3);
        Assert.Equal(500f - 3.3f, imps[1].HP.Amount, 3);
        Assert.Equal(500f - 3.3f, imps[2].HP.Amount, 3);
        Assert.Equal(50f + 8.25f, v.HP.Amount, 3);

        Seconds(6f);
        Assert.Empty(v.LeechList);
        Assert.False(v.IsInvoking("UpdateLeeches"));
    }

    [Fact]
    public void BatDashAndBatStormChangeTheBodyUntilTheirEndEvents()
    {
        BodyVampire v = Vampire();
        DoubleTapSpecial("Horizontal", -1f);
        Assert.True(v.animator.IsTriggerSet("Bat Dash"));
        v.pingFromAnimator(AnimatorPingCode.special2);
        Assert.Equal(new Vector2(-v.dashSpeed, 0f), v.rigidbody.velocity);
        Assert.Equal(new[] { 0f, 0.2f }, new[] { v.rigidbody.drag, v.rigidbody.gravityScale });
        Assert.Equal(Layers.PlayerGhost.id, v.gameObject.layer);
        Assert.Same(v.dashPhysicsMaterial, v.colliderPhysical.sharedMaterial);
        v.flip(true);
        Assert.False(v.isFacingRight);
        v.pingFromAnimator(AnimatorPingCode.move2);
        Assert.Equal(new[] { Prefabs.Drag, 1f }, new[] { v.rigidbody.drag, v.rigidbody.gravityScale });
        Assert.Equal(Layers.Player.id, v.gameObject.layer);
        Assert.Null(v.colliderPhysical.sharedMaterial);

        v.pingFromAnimator(AnimatorPingCode.idle);
        DoubleTapSpecial("Vertical", -1f);
        Assert.True(v.animator.IsTriggerSet("Bat Storm"));
        float rp = v.RP.Amount;
        v.pingFromAnimator(AnimatorPingCode.special3);
        v.pingFromAnimator(AnimatorPingCode.special3);
        Assert.Equal(rp - 30f, v.RP.Amount);
        Assert.False(v.colliderPhysical.enabled || v.colliderTrigger.enabled);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, v.rigidbody.constraints);
        v.pingFromAnimator(AnimatorPingCode.special2);
        v.pingFromAnimator(AnimatorPingCode.idle);
        Assert.True(v.colliderPhysical.enabled && v.colliderTrigger.enabled);
        Assert.Equal(RigidbodyConstraints2D.None, v.rigidbody.constraints);
        Assert.Equal(Prefabs.Drag, v.rigidbody.drag);
        Assert.Equal(Layers.Player.id, v.gameObject.layer);
    }

    [Fact]
    public void EvasionStacksShowOnHudAndTakeWholeHitsFromDealers()
    {
        Talent(Talents.Names.MasterOfEvasion, 2);
        HUD hud = new GameObject("HUD").AddComponent<HUD>();
        hud.buffs = new[] { null, null, Prefabs.Child(hud.gameObject, "Buff") };
        GameObject bar = Prefabs.Child(Prefabs.Child(hud.buffs[2], "Frame"), "Bar");
        Image fill = bar.AddComponent<Image>();
        Animator icon = Prefabs.Child(bar, "Icon").AddComponent<Animator>();
        Text stacks = Prefabs.Child(bar, "Stacks").AddComponent<Text>();
        BodyVampire v = Vampire();
        BodyEnemy imp = Enemy<BodyEnemy>(5f);
        v.HP.regen = 0f;
        Seconds(2f);
        Assert.Equal(0.5f, fill.fillAmount, 1);
        Assert.Equal("0", stacks.text);
        Seconds(6.1f);
        Assert.True(icon.IsTriggerSet("TexGrow"));
        Assert.Equal("2", stacks.text);
        Assert.Equal(1f, fill.fillAmount);

        bool died;
        v.takeDMG(10f, Vector2.zero, Vector2.zero, out died, imp, true);
        v.takeDMG(10f);
        for (int i = 0; i < 3; i++) v.takeDMG(10f, Vector2.zero, Vector2.zero, out died, imp);
        Assert.Equal(70f, v.HP.Amount);
        TextMesh text = Object.FindObjectOfType<TextMesh>();
        Assert.Equal(Language.get().dodge, text.text);
        Assert.Equal(Color.green, text.color);
        Assert.Equal(2, Object.FindObjectsOfType<TextMesh>().Length);
    }

    [Fact]
    public void DaylightBurnsOnlyOnTheSurfaceUnhiddenWithSmoke()
    {
        BodyVampire v = Vampire(), below = Vampire(0f, -20f);
        v.HP.regen = below.HP.regen = 0f;
        DayNightCycle clock = new GameObject("Clock").AddComponent<DayNightCycle>();
        clock.hour = 12f;
        clock.hoursPerSecond = 0f;
        Seconds(2.5f);
        Assert.Equal(new[] { 94f, 100f }, new[] { v.HP.Amount, below.HP.Amount });
        Assert.True(v.smokeParticles.emission.enabled);
        Assert.False(below.smokeParticles.emission.enabled);

        v.isHiden = true;
        Seconds(2f);
        Assert.False(v.smokeParticles.emission.enabled);
        Assert.Equal(94f, v.HP.Amount);
    }

    [Fact]
    public void TalentsScaleRpSpeedsCastingAndKillsGiveChildOfNightRp()
    {
        Talent(Talents.Names.PowerfulMind, 1);
        Talent(Talents.Names.SwiftWings, 1);
        Talent(Talents.Names.AncientWisdom, 3);
        Talent(Talents.Names.ChildOfNight, 1);
        BodyVampire v = Vampire();
        float[] scaled = { v.RP.max, v.RP.Amount, v.RP.regen, v.speeds.walk, v.speeds.fly, v.animator.GetFloat("xSpeed"), v.animator.GetFloat("Casting Speed") };
        Assert.Equal(new[] { 110f, 110f, 5.5f, 5.5f, 6.6f, 1.1f, 1.25f }, scaled.Select(f => (float)Math.Round(f, 3)));

        v.RP.regen = 0f;
        v.RP -= 50f;
        Enemy<BodyEnemy>(1f, 5f);
        Press("Attack");
        Assert.Equal(65f, v.RP.Amount);
    }

    [Fact]
    public void VampireHidesAtIgorAndPlaysItLaterButNotAtScarecrow()
    {
        Spawn(Prefabs.Igor(), 0.4f);
        BodyVampire v = Vampire();
        Pad.SetAxisValue("Vertical", -1f);
        Seconds(0.05f);
        Pad.SetAxisValue("Vertical", 0f);
        Assert.True(v.isHiden && !v.CanMove);
        Assert.Equal(0.4f, v.transform.position.x, 3);
        Seconds(1.3f);
        Assert.False(v.animator.GetBool("igorHide"));
        Seconds(0.3f);
        Assert.True(v.animator.GetBool("igorHide"));

        Spawn(Prefabs.Scarecrow(), 20f);
        Pad.SetAxisValue("Horizontal", 1f);
        Seconds(0f);
        Pad.SetAxisValue("Horizontal", 0f);
        Assert.False(v.isHiden);
        v.transform.position = new Vector3(20f, 0f, 0f);
        Pad.SetAxisValue("Vertical", -1f);
        Seconds(0.05f);
        Assert.False(v.isHiden);
    }

    [Fact]
    public void BroWaitsForCinematicStartAndDepthThenTakesMovesInOrder()
    {
        BodyVampire v = Vampire(1.5f, -20f);
        BodyBro bro = Bro(3f, -20f);
        MindBro mind = bro.GetComponentInChildren<MindBro>(true);
        bro.startAttack = false;
        Seconds(0.05f);
        Assert.Null(mind.focusedTarget);
        bro.startAttack = true;
        StageController.StartCinematic();
        Seconds(0.05f);
        Assert.Null(mind.focusedTarget);
        StageController.EndCinematic();

        bro.animator.currentStateTag = "attack";
        MindBro.Action[] order = new MindBro.Action[5];
        for (int i = 0; i < 5; i++)
        {
            Seconds(0f);
            order[i] = mind.chosenAction;
        }
        Assert.Equal("melee spin bat teleport 0", string.Join(" ", order));
        Assert.True(bro.isFacingRight);
        Assert.All(new[] { "Melee", "Spin", "Bat", "Teleport" }, move => Assert.True(bro.animator.IsTriggerSet(move)));

        Vampire(3f);
        bro.shouldAttackOnSurface = false;
        v.transform.position = new Vector3(3f, -40f, 0f);
        for (int i = 0; i < 8; i++)
        {
            mind.focusTimer = 0.01f;
            Seconds(0f);
            Assert.Same(v.transform, mind.focusedTarget);
        }
        Seconds(0.5f);
        Assert.Equal(mind.focusCooldown - 0.5f, mind.focusTimer, 1);
    }
}
