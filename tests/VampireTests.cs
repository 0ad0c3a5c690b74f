/*
 * Exercises the vampire hero's moves and talents in small hand-built scenes. Each test spawns a
 * vampire prefab and places enemies, Bro or props. It then drives player 0's pad or pings animator
 * events directly and checks HP, RP, velocities, triggers and spawned objects. The constructor
 * loads heroes, ends any cinematic, sets colours and captures console output, and Dispose fails
 * the test if the engine logged "[Error]" meanwhile. Enemies are frozen so they stay in the hit
 * boxes, Shots reads and clears projectiles, and Bro builds a Bro body with three attack zones
 * that StageTests also uses.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static AnimatorPingCode;
using static Prefabs;
using static Talents.Names;
using Object = UnityEngine.Object;

/// <summary>Script errors the engine logs fail these tests.</summary>
public class VampireTests : EngineTest, IDisposable
{
    /// <summary>
    /// The console in use before the test, restored in Dispose.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public VampireTests()
    {
        HeroSelect.loadHeroes();
        StageController.EndCinematic(false);
        // From here on, every console line the test produces goes to log.
        Console.SetOut(log);
        // Colours read back by the tests: a dodge popup is green and a charmed enemy's sprite
        // blue.
        var cm = new GameObject("Colors").AddComponent<ColorManager>();
        (cm.buffColor, cm.friendlyColor) = (Color.green, Color.blue);
    }

    /// <summary>
    /// IDisposable is listed again on this class, so xUnit's Dispose call through the interface
    /// maps here and not to EngineTest.Dispose; without that, the log check would never run. The
    /// console is restored before the assert so it is back even when the assert throws.
    /// </summary>
    public new void Dispose()
    {
        Console.SetOut(console);
        base.Dispose();
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    static BodyVampire Vampire(float x = 0, float y = 0)
    {
        var v = Spawn<BodyVampire>(Prefabs.Vampire(), x, y);
        // One frame after spawning lets the vampire start up before the test acts.
        Frames();
        return v;
    }

    /// <summary>Frozen, so that knockback keeps it in the hit box.</summary>
    static BodyEnemy Enemy<T>(float x, float hp = 500) where T : BodyEnemy
    {
        var enemy = Spawn<BodyEnemy>(Prefabs.Enemy<T>(typeof(T).Name, StageInfo.Enemy.imp, hp).gameObject, x);
        enemy.rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        return enemy;
    }

    /// <summary>Velocities of the projectiles, which are then taken away.</summary>
    static Vector2[] Shots(bool clear = true)
    {
        var shots = Object.FindObjectsOfType<Projectile>();
        // Sorted by x then y so tests can compare against a fixed order, e.g. (-8, -6) before (-8,
        // -2).
        var speeds = shots.Select(p => p.GetComponent<Rigidbody2D>().velocity).OrderBy(s => s.x).ThenBy(s => s.y).ToArray();
        if (clear) foreach (var p in shots) Object.DestroyImmediate(p.gameObject);
        return speeds;
    }

    internal static BodyBro Bro(float x, float y = 0)
    {
        var bro = Body<BodyBro>("Bro", Layers.Enemy, 500, typeof(MindBro));
        var mind = bro.GetComponentInChildren<MindBro>(true);
        string[] zones = { "mele", "spin", "bat" };
        // Zone widths are 4 << i: mele 4, spin 8 and bat 16, each 2 high.
        for (int i = 0; i < 3; i++) Set(mind, zones[i], Box(Child(bro.gameObject, zones[i]), 4 << i, 2, true));
        bro.startAttack = bro.shouldAttackOnSurface = true;
        bro = Spawn<BodyBro>(bro.gameObject, x, y);
        bro.animator.currentStateTag = "idle";
        return bro;
    }

    [Fact]
    public void SpecialHitLeechesAndDoubleUpDetonatesAtBloodPoints()
    {
        var v = Vampire();
        // Both imps stand at x 1 with 100 HP; noBlood has no blood point.
        BodyEnemy imp = Enemy<BodyEnemy>(1, 100), noBlood = Enemy<BodyEnemy>(1, 100);
        noBlood.bloodPoint = null;
        Press("Special");
        // One Special leeches both; the ordering puts noBlood last.
        Assert.Equal(new Body[] { imp, noBlood }, v.LeechList.Select(l => l.ownerBody).OrderBy(b => b == noBlood));
        Ping(v, idle);
        // After idle, a double tap up triggers Detonate, and special1 explodes every leech: at the
        // imp's blood point, and at noBlood's own position since it has no blood point.
        DoubleTap("Vertical", 1);
        AssertTriggered(v, "Detonate");
        Ping(v, special1);
        Assert.Empty(v.LeechList);
        Assert.Equal(new[] { noBlood.transform.position, imp.bloodPoint.position }, Object.FindObjectsOfType<Explosion>().Select(e => e.transform.position).OrderBy(p => p.y));
        Frames();
        // One frame later each is down to 5 of 100 HP.
        Assert.Equal((5, 5), (imp.HP.Amount, noBlood.HP.Amount));
    }

    [Fact]
    public void HeldAttackCharmsWithDirectionPushesWithoutAndNotWhileLevitating()
    {
        var v = Vampire();
        Pad.SetAxisValue("Horizontal", 1);
        Pad.SetButtonValue("Attack", true);
        Seconds(0.4f);
        // Attack held for 0.4 s with the stick right sets Charm; the attack3 ping brings RP to 80
        // and plays the hit-box particles in a box of the hit box's scale.
        AssertTriggered(v, "Charm");
        v.hitBox.localScale = new Vector3(2, 1.5f, 1);
        Ping(v, attack3);
        Assert.Equal(80, v.RP.Amount, 1);
        var particles = v.hitBox.GetComponentInChildren<ParticleSystem>();
        Assert.Equal((true, v.hitBox.localScale), (particles.isPlaying, particles.shape.box));

        v.animator.ResetTrigger("Charm");
        // At 10 RP, held attacks with the stick right and then centred end with Push Hold and no
        // Charm.
        v.RP -= 70;
        foreach (int x in new[] { 1, 0 })
        {
            Pad.SetButtonValue("Attack", false);
            Pad.SetAxisValue("Horizontal", x);
            Frames();
            Pad.SetButtonValue("Attack", true);
            Seconds(0.4f);
        }
        Assert.True(!v.animator.IsTriggerSet("Charm") && v.animator.IsTriggerSet("Push Hold"));
        Ping(v, special3);
        // After the special3 ping, both a held AoE attack and a double-down special are refused.
        Assert.False(v.attack(AttackDirection.normal, AttackState.holdAoe) || v.special(AttackDirection.doubleDown, AttackState.special));
    }

    [Fact]
    public void WavesFollowInputFacingAndGroundAndBatPaysItsCost()
    {
        Talent(SwiftWings, 1);
        var v = Vampire();
        Ping(v, attack1);
        // attack1 standing still fires one wave at (8, 0); it is still there at 0.85 s and gone by
        // 0.95 s.
        Assert.Equal(new[] { new Vector2(8, 0) }, Shots(false));
        Seconds(0.85f);
        Assert.Single(Shots(false));
        Seconds(0.1f);
        Assert.Empty(Shots());

        Tilt("Horizontal", -1);
        Pad.SetAxisValue("Vertical", -1);
        Frames();
        Ping(v, attack2);
        // Facing left while holding down, attack2 fires two downward waves.
        Assert.Equal(new[] { new Vector2(-8, -6), new Vector2(-8, -2) }, Shots());
        // With mirrorKnockback on the first combo stat and ground under the vampire, attack1 fires
        // both ways.
        v.comboStats[0].mirrorKnockback = true;
        Floor(v.transform.position + Vector3.down, 4, 0.5f);
        Frames();
        Ping(v, attack1);
        Assert.Equal(new[] { new Vector2(-8, 0), new Vector2(8, 0) }, Shots());

        Axes(0, 0);
        Frames();
        float rp = v.RP.Amount;
        Ping(v, shoot1);
        // The bat from shoot1 flies left at 9 and costs 20 RP.
        Assert.Equal(new[] { new Vector2(-9, 0) }, Shots());
        Assert.Equal(rp - 20, v.RP.Amount, 2);
    }

    [Fact]
    public void SeventhAoeHitCharmsCharmableEnemyForBasePlusAncientWisdom()
    {
        Talent(AncientWisdom, 1);
        var v = Vampire();
        BodyEnemy summoner = Enemy<BodySummoner>(1), imp = Enemy<BodyEnemy>(1);
        for (int i = 0; i < 7; i++)
        {
            Press("Attack");
            Ping(v, idle);
        }
        // 500 - 10 - 12 - 60 = 418 HP left on both enemies.
        float hurt = 500 - 10 - 12 - 15 * 4;
        Assert.Equal((hurt, hurt), (summoner.HP.Amount, imp.HP.Amount));
        Assert.Null(imp.GetComponentInChildren<CharmDebuff>());
        var sprite = summoner.GetComponentInChildren<SpriteRenderer>();
        // Only the summoner is charmed: its mind is off and its sprite friendly blue, while the
        // imp has no CharmDebuff. The charm still holds at 6.9 s and has ended by 7.1 s.
        Assert.Equal((false, Color.blue), (summoner.mind.enabled, sprite.color));
        Seconds(6.9f);
        Assert.False(summoner.mind.enabled);
        Seconds(0.2f);
        Assert.Equal((true, Color.white), (summoner.mind.enabled, sprite.color));
    }

    [Fact]
    public void LeechesRefreshNewestSuckFullyUpToTargetsPlusBloodthirstAndStopWhenGone()
    {
        Talent(Bloodthirst, 1);
        var v = Vampire();
        ((VampireSpecialStats)((BodyHero)v).specialStats).LeechTargets = 1;
        BodyEnemy[] imps = { Enemy<BodyEnemy>(1), Enemy<BodyEnemy>(10), Enemy<BodyEnemy>(10) };
        v.HP.regen = 0;
        // 50 HP down with no regen, so any HP gain comes from leeching.
        v.HP -= 50;
        for (int i = 0; i < 2; i++)
        {
            Press("Special");
            Ping(v, idle);
        }
        // Two Specials on the nearest imp leave a single LeechDebuff on it.
        Assert.Single(imps[0].GetComponentsInChildren<LeechDebuff>());
        Seconds(0.3f);
        v.InitializeLeech(imps[1].gameObject);
        Seconds(0.3f);
        v.InitializeLeech(imps[2].gameObject);
        // Two more leeches through InitializeLeech make three at once.
        Assert.Equal(3, v.LeechList.Count);
        Seconds(0.45f);
        float[] hp = { imps[0].HP.Amount, imps[1].HP.Amount, imps[2].HP.Amount, v.HP.Amount };
        // Expected HP after the waits, rounded to 3 places.
        Assert.Equal(new[] { 458.35f, 496.7f, 496.7f, 58.25f }, hp.Select(f => (float)Math.Round(f, 3)));
        Seconds(6);
        // After 6 s every leech has ended and UpdateLeeches is no longer scheduled.
        Assert.True(v.LeechList.Count == 0 && !v.IsInvoking("UpdateLeeches"));
    }

    [Fact]
    public void BatDashAndBatStormChangeTheBodyUntilTheirEndEvents()
    {
        var v = Vampire();
        DoubleTap("Horizontal", -1);
        AssertTriggered(v, "Bat Dash");
        Ping(v, special2);
        // special2 starts the dash: leftward at dashSpeed, no drag, gravity 0.2, on the
        // PlayerGhost layer with the dash material.
        Assert.Equal(new Vector2(-v.dashSpeed, 0), v.rigidbody.velocity);
        Assert.Equal((0, 0.2f, Layers.PlayerGhost.id), (v.rigidbody.drag, v.rigidbody.gravityScale, v.gameObject.layer));
        Assert.Same(v.dashPhysicsMaterial, v.colliderPhysical.sharedMaterial);
        float x = v.transform.position.x;
        v.flip(true);
        Seconds(0.1f);
        Assert.False(v.isFacingRight);
        // The dash carries on through flip: in 0.1 s x falls by dashSpeed * 0.1.
        Assert.Equal(x - v.dashSpeed * 0.1f, v.transform.position.x, 2);
        Ping(v, move2);
        // move2 ends the dash and restores Drag, gravity 1, the Player layer and no material.
        Assert.Equal((Drag, 1, Layers.Player.id), (v.rigidbody.drag, v.rigidbody.gravityScale, v.gameObject.layer));
        Assert.Null(v.colliderPhysical.sharedMaterial);

        Ping(v, idle);
        DoubleTap("Vertical", -1);
        AssertTriggered(v, "Bat Storm");
        float rp = v.RP.Amount;
        Ping(v, special3, special3);
        // The two special3 pings together cost 30 RP and leave both colliders off and the body
        // frozen, until special2 and idle restore them.
        Assert.Equal(rp - 30, v.RP.Amount);
        Assert.Equal((false, false, RigidbodyConstraints2D.FreezeAll), (v.colliderPhysical.enabled, v.colliderTrigger.enabled, v.rigidbody.constraints));
        Ping(v, special2, idle);
        Assert.True(v.colliderPhysical.enabled && v.colliderTrigger.enabled);
        Assert.Equal((RigidbodyConstraints2D.None, Drag, Layers.Player.id), (v.rigidbody.constraints, v.rigidbody.drag, v.gameObject.layer));
    }

    [Fact]
    public void EvasionStacksShowOnHudAndTakeWholeHitsFromDealers()
    {
        Talent(MasterOfEvasion, 2);
        var hud = new GameObject("HUD").AddComponent<HUD>();
        // The talent is at rank 2; the HUD is built by hand, with the third buff slot holding a
        // fill image, an icon animator and a stacks text.
        hud.buffs = new[] { null, null, Child(hud.gameObject, "Buff") };
        var bar = Child(Child(hud.buffs[2], "Frame"), "Bar");
        var fill = bar.AddComponent<Image>();
        var icon = Add<Animator>(bar, "Icon");
        var stacks = Add<Text>(bar, "Stacks");
        var v = Vampire();
        var imp = Enemy<BodyEnemy>(5);
        v.HP.regen = 0;
        Seconds(2);
        // Half filled with no stack after 2 s; after 8.1 s the icon grows and shows 2 stacks at
        // full fill.
        Assert.Equal(0.5f, fill.fillAmount, 1);
        Assert.Equal("0", stacks.text);
        Seconds(6.1f);
        Assert.Equal((true, "2", 1f), (icon.IsTriggerSet("TexGrow"), stacks.text, fill.fillAmount));

        v.takeDMG(10, Vector2.zero, Vector2.zero, out _, imp, true);
        v.takeDMG(10);
        for (int i = 0; i < 3; i++) v.takeDMG(10, Vector2.zero, Vector2.zero, out _, imp);
        // Five hits of 10 leave 70 HP, so two were dodged, matching the two stacks and the two
        // TextMesh popups; the one found reads dodge in buff green.
        Assert.Equal(70, v.HP.Amount);
        var text = Object.FindObjectOfType<TextMesh>();
        Assert.Equal((Language.get().dodge, Color.green), (text.text, text.color));
        Assert.Equal(2, Object.FindObjectsOfType<TextMesh>().Length);
        ((MindPlayer)v.mind).HUD = null;
        Seconds(4.1f);
        v.takeDMG(10, Vector2.zero, Vector2.zero, out _, imp);
        Assert.Equal(70, v.HP.Amount);
    }

    [Fact]
    public void DaylightBurnsOnlyOnTheSurfaceUnhiddenWithSmoke()
    {
        BodyVampire v = Vampire(), below = Vampire(0, -20);
        v.HP.regen = below.HP.regen = 0;
        Clock(12);
        Seconds(2.5f);
        // With the clock stopped at noon, in 2.5 s the surface vampire drops to 94 and smokes
        // while the one at y -20 stays at 100; once hidden, the smoke stops and HP holds.
        Assert.Equal((94, 100), (v.HP.Amount, below.HP.Amount));
        Assert.True(v.smokeParticles.emission.enabled && !below.smokeParticles.emission.enabled);
        v.isHiden = true;
        Seconds(2);
        Assert.Equal((false, 94), (v.smokeParticles.emission.enabled, v.HP.Amount));
    }

    [Fact]
    public void TalentsScaleRpSpeedsCastingAndKillsGiveChildOfNightRp()
    {
        Talent(PowerfulMind, 1);
        Talent(SwiftWings, 1);
        Talent(AncientWisdom, 3);
        Talent(ChildOfNight, 1);
        var v = Vampire();
        float[] scaled = { v.RP.max, v.RP.Amount, v.RP.regen, v.speeds.walk, v.speeds.fly, v.animator.GetFloat("xSpeed"), v.animator.GetFloat("Casting Speed") };
        // Expected values rounded to 3 places: RP max and amount 110, RP regen 5.5, walk 5.5, fly
        // 6.6, xSpeed 1.1 and casting speed 1.25.
        Assert.Equal(new[] { 110f, 110f, 5.5f, 5.5f, 6.6f, 1.1f, 1.25f }, scaled.Select(f => (float)Math.Round(f, 3)));
        v.RP.regen = 0;
        v.RP -= 50;
        Enemy<BodyEnemy>(1, 5);
        Press("Attack");
        // With regen off and RP at 60, killing a 5-HP imp raises RP to 65.
        Assert.Equal(65, v.RP.Amount);
    }

    [Fact]
    public void VampireHidesAtIgorAndPlaysItLaterButNotAtScarecrow()
    {
        Spawn(Igor(), 0.4f);
        var v = Vampire();
        Tilt("Vertical", -1, 3);
        // Pushing down for 3 frames near Igor hides the vampire, snaps it to Igor's x of 0.4 and
        // stops it moving; igorHide comes on between 1.3 s and 1.6 s.
        Assert.True(v.isHiden && !v.CanMove);
        Assert.Equal(0.4f, v.transform.position.x, 3);
        Seconds(1.3f);
        Assert.False(v.animator.GetBool("igorHide"));
        Seconds(0.3f);
        Assert.True(v.animator.GetBool("igorHide"));

        Spawn(Scarecrow(), 20);
        Tilt("Horizontal", 1);
        // Moving away unhides the vampire, and pushing down at the scarecrow does not hide it.
        Assert.False(v.isHiden);
        v.transform.position = new Vector3(20, 0);
        Tilt("Vertical", -1, 3);
        Assert.False(v.isHiden);
    }

    [Fact]
    public void BroWaitsForCinematicStartAndDepthThenTakesMovesInOrder()
    {
        var v = Vampire(1.5f, -20);
        var bro = Bro(3, -20);
        var mind = bro.GetComponentInChildren<MindBro>(true);
        bro.startAttack = false;
        Seconds(0.05f);
        // The mind picks no target while startAttack is off, nor during a cinematic.
        Assert.Null(mind.focusedTarget);
        bro.startAttack = true;
        StageController.StartCinematic();
        Seconds(0.05f);
        Assert.Null(mind.focusedTarget);
        StageController.EndCinematic();

        bro.animator.currentStateTag = "attack";
        string order = "";
        for (int i = 0; i < 5; i++)
        {
            Frames();
            order += mind.chosenAction + " ";
        }
        // With an attack state tag, the mind takes one move per frame in this order, ending with
        // 0, and Bro faces right.
        Assert.Equal("melee spin bat teleport 0 ", order);
        Assert.True(bro.isFacingRight);
        AssertTriggered(bro, "Melee", "Spin", "Bat", "Teleport");

        // A second vampire on the surface at x 3, with shouldAttackOnSurface off: each refocus
        // still picks the one at y -40.
        Vampire(3);
        bro.shouldAttackOnSurface = false;
        v.transform.position = new Vector3(3, -40);
        for (int i = 0; i < 8; i++)
        {
            mind.focusTimer = 0.01f;
            Frames();
            Assert.Same(v.transform, mind.focusedTarget);
        }
        Seconds(0.5f);
        // After a focus the timer starts from focusCooldown and counts down, so 0.5 s later it
        // matches focusCooldown - 0.5 to one decimal.
        Assert.Equal(mind.focusCooldown - 0.5f, mind.focusTimer, 1);
    }
}
