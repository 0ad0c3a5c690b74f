/*
 * Drives whole scripted stages through the frame loop the way player 1 would, and checks each
 * story beat of Medieval01, Medieval02 and Renaissance06 in order. StagePlay's Frame is the single
 * step every helper goes through: it advances one 1/60 s frame, runs the optional everyFrame hook,
 * and appends the dialog line on screen to heard whenever that line changes. WalkTo, Up, Press and
 * Dialogs build inputs out of Frame. Line rebuilds the expected text from the language table, so
 * the tests can look for it in heard. Kill ends a fight at once with 10000 damage credited to a
 * hero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays a stage as player 1 does: frames at 60 a second, walking, up at a rune, Select through
/// dialogs (noting each line shown) and the fights' results through takeDMG.
/// </summary>
public abstract class StagePlay : EngineTest
{
    /// <summary>
    /// Consecutive distinct texts shown in the dialog box, including "" while no dialog is up; only
    /// changes are added, so a line that stays on screen for many frames appears once.
    /// </summary>
    protected readonly List<string> heard = new List<string>();
    /// <summary>
    /// Optional hook run after every Frame; Medieval02 uses it to track the furrious's leftmost and
    /// rightmost x over the whole run.
    /// </summary>
    protected Action everyFrame;
    /// <summary>
    /// Cached dialog box, looked up again while it is missing or destroyed, since Unity's bool test
    /// on a destroyed object is false.
    /// </summary>
    DialogSystem dialog;

    /// <summary>
    /// Runs one frame and then records the visible line: the right box's text when rightVisible,
    /// else the left box's, or "" with no dialog. While heard is empty, LastOrDefault gives null,
    /// which differs from "", so the first value is always added.
    /// </summary>
    protected void Frame()
    {
        EngineLoop.RunFrame(1 / 60f);
        everyFrame?.Invoke();
        if (!dialog) dialog = Object.FindObjectOfType<DialogSystem>();
        string shown = dialog ? (dialog.rightVisible ? dialog.rightText : dialog.leftText).text : "";
        if (heard.LastOrDefault() != shown) heard.Add(shown);
    }

    /// <summary>
    /// Hides the base Seconds so that waiting also records dialog lines and runs everyFrame. The
    /// count is the rounded seconds*60, so 0.05 s is 3 frames and 0.1 s is 6; unlike the base, a
    /// time under 1/120 s runs no frame at all.
    /// </summary>
    protected new void Seconds(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) Frame();
    }

    /// <summary>
    /// Presses and releases on the given pad over two recorded frames. This overload is declared in
    /// the derived class, so C# picks it over the base static Press(string) for calls like
    /// Press("Select") here, and those presses also feed heard.
    /// </summary>
    protected void Press(string button, int pad = 0)
    {
        ReInput.controllers.GetCustomController(pad).SetButtonValue(button, true);
        Frame();
        ReInput.controllers.GetCustomController(pad).SetButtonValue(button, false);
        Frame();
    }

    /// <summary>
    /// Holds the way to x until player 1's hero passes it or a cinematic takes over.
    /// </summary>
    protected void WalkTo(float x)
    {
        Transform hero = MindPlayer.player1.body.transform;
        // Direction of travel, +1 or -1. Mathf.Sign gives +1 at zero, so a hero standing exactly
        // on x already fails the loop test below.
        float way = Mathf.Sign(x - hero.position.x);
        Pad.SetAxisValue("Horizontal", way);
        // Stops once the hero reaches or passes x (the product is no longer positive), once a
        // cinematic starts, or after 1800 frames (30 s), so a stuck hero cannot hang the test.
        for (int i = 0; i < 1800 && (x - hero.position.x) * way > 0 && !StageController.CinematicIsPlaying; i++) Frame();
        Pad.SetAxisValue("Horizontal", 0);
        Frame();
    }

    /// <summary>
    /// Pushes the vertical stick for 6 frames and releases it for 6; the tests pass 1 at portals
    /// and runes and -1 to hide.
    /// </summary>
    protected void Up(float vertical = 1)
    {
        Pad.SetAxisValue("Vertical", vertical);
        Seconds(0.1f);
        Pad.SetAxisValue("Vertical", 0);
        Seconds(0.1f);
    }

    /// <summary>
    /// Waits up to 3 s for a dialog, then presses Select through it and any queued after it. Every
    /// frame notes the line shown in heard.
    /// </summary>
    protected void Dialogs()
    {
        for (int i = 0; i < 180 && !DialogSystem.dialogActive(); i++) Frame();
        // Each Press takes two frames, so up to 600 frames of dialog are allowed; the loop keeps
        // going while dialogActive stays true, which also covers dialogs queued after the first.
        for (int i = 0; i < 300 && DialogSystem.dialogActive(); i++) Press("Select");
        // Three settling frames after the last dialog closes.
        Seconds(0.05f);
    }

    /// <summary>
    /// The first line of a dialog as shown to player 1's hero.
    /// </summary>
    protected static string Line(int stage, int index)
    {
        // Takes index 0 of the entry and drops the text up to the first ':', with player 1's hero
        // name put in place of <hero>. For example "X: hi <hero>" becomes " hi " plus the name,
        // keeping the leading space. With no ':', IndexOf gives -1 and the whole line is kept.
        string line = Language.get().dialogs[stage][index][0];
        return line.Substring(line.IndexOf(':') + 1).Replace("<hero>", MindPlayer.player1.hero.name);
    }

    protected static void Kill(Component body, BodyHero by)
    {
        bool died;
        // Zero knockback at the target's own position, with the kill credited to by; the died flag
        // is not read. The Component parameter lets callers pass a Transform or any component on
        // the body's object.
        body.GetComponent<Body>().takeDMG(10000, Vector2.zero, body.transform.position, out died, by);
    }

    protected static Transform Follows(int camera)
    {
        // Any camera number other than 1 reads camera2.
        return (camera == 1 ? CameraManager.cm.camera1 : CameraManager.cm.camera2).objectToFollow;
    }

    protected static string EndText(bool title = false)
    {
        EndScreen end = Object.FindObjectOfType<EndScreen>();
        // Null while there is no end screen, which lets tests check that the stage has not ended
        // yet.
        return end ? (title ? end.titleText : end.descriptionText).text : null;
    }
}

public class StageScriptTests : StagePlay
{
    [Fact]
    public void Medieval01RunsFromTheImpsToTheChase()
    {
        // Two heroes, so the return through the portal can check both positions.
        Scenes.SaveHeroes(2);
        StageControllerMedieval01 stage = Scenes.Medieval01();
        Seconds(6);
        BodyHero hero = stage.hero1.bodyHero, second = stage.hero2.bodyHero;
        Assert.True(hero.transform.position.x > 10);
        Dialogs();
        Assert.Contains(Line(1, 0), heard);

        WalkTo(20);
        Seconds(0.5f);
        // Reaching x 20 moves camera 1 onto the first imp patrol; after the dialog, both players'
        // main arrows point at the imp.
        Assert.Same(stage.firstImpPatrol, Follows(1));
        Dialogs();
        Assert.Contains(Line(21, 0), heard);
        Seconds(1.5f);
        Assert.Same(stage.imp, ObjectiveArrow.mainArrow1.target);
        Assert.Same(stage.imp, ObjectiveArrow.mainArrow2.target);

        Kill(stage.imp, hero);
        Dialogs();
        Assert.Contains(Line(1, 1), heard);
        // Killing the imp moves the right bound to 77.78 and points arrow 1 at spawner 1's enter
        // portal.
        Assert.Equal(77.78f, StageController.boundRight, 3);
        SpawnerID portals = SpawnerID.FindSpawnerByID(1);
        Assert.Same(portals.enterPortal.transform, ObjectiveArrow.mainArrow1.target);

        WalkTo(64);
        Dialogs();
        WalkTo(70);
        Up();
        Seconds(1);
        BodySummoner summoner = Object.FindObjectOfType<BodySummoner>();
        // Counts live imps, so the summoner's dialogs can be checked to add exactly two.
        Func<int> imps = () => Object.FindObjectsOfType<BodyEnemy>().Count(e => e.enemy == StageInfo.Enemy.imp);
        int before = imps();
        Dialogs();
        Assert.Contains(Line(1, 3), heard);
        Assert.Same(summoner.transform, Follows(1));
        Dialogs();
        Assert.Contains(Line(21, 2), heard);
        Assert.Equal(before + 2, imps());
        Seconds(2);

        BodyCrystal crystal = Object.FindObjectOfType<BodyCrystal>();
        WalkTo(13);
        Seconds(0.5f);
        // Walking back to x 13 puts the crystal on camera 1; breaking it sends the arrow to the
        // return portal.
        Assert.Same(crystal.transform, Follows(1));
        Dialogs();
        Assert.Contains(Line(1, 4), heard);
        Seconds(2);
        Kill(crystal, hero);
        Dialogs();
        Assert.Contains(Line(1, 5), heard);
        Assert.Same(portals.returnPortal.transform, ObjectiveArrow.mainArrow1.target);

        WalkTo(0);
        Up();
        Seconds(0.5f);
        // Half a second after Up, the fader screen is more than 30% opaque.
        Assert.True(Object.FindObjectOfType<StageFader>().screen.color.a > 0.3f);
        Seconds(1);
        // After the fade, hero 1 stands at 70.5 and hero 2 one unit behind at 69.5; the crowd
        // manager and the second imp are gone, and the clock reads 11.
        Assert.Equal(70.5f, hero.transform.position.x, 3);
        Assert.Equal(69.5f, second.transform.position.x, 3);
        Transform folk = GameObject.Find("Crowd Folk 0").transform;
        Assert.Null(GameObject.Find("Crowd Manager"));
        Assert.Null(GameObject.Find("Imp 2"));
        Assert.Equal(11f, DayNightCycle.Hour, 1);

        Dialogs();
        Assert.Contains(Line(1, 6), heard);
        float folkX = folk.position.x;
        Seconds(0.2f);
        // The first projectile shortly after the dialog must be moving right.
        Rigidbody2D torch = Collector.projectiles.GetChild(0).GetComponent<Rigidbody2D>();
        Assert.True(torch.velocity.x > 0);
        Seconds(3);
        Assert.True(folk.position.x > folkX + 5);
        Assert.True(hero.transform.position.x > 75);
        Seconds(3);
        // The fifth objective is marked "[x] " and the end screen shows the won title.
        Assert.StartsWith("[x] ", Object.FindObjectOfType<ObjectiveManager>().tasks[4].text);
        Assert.Equal(Language.get().won, EndText(true));
    }

    [Fact]
    public void Medieval02RunsFromTheWoodsToTheGate()
    {
        // Seeds Unity's random number generator so that the run repeats exactly.
        UnityEngine.Random.InitState(2);
        Scenes.SaveHeroes(1);
        StageControllerMedieval02 stage = Scenes.Medieval02();
        BodyFurrious furrious = Object.FindObjectOfType<BodyFurrious>();
        // left and right start at the furrious's spawn x and are widened each frame by everyFrame.
        float furriousFrom = furrious.transform.position.x, left = furriousFrom, right = furriousFrom;
        everyFrame = () =>
        {
            left = Mathf.Min(left, furrious.transform.position.x);
            right = Mathf.Max(right, furrious.transform.position.x);
        };
        Seconds(6);
        Dialogs();
        Assert.Contains(Line(2, 0), heard);
        BodyCerber cerber = Object.FindObjectOfType<BodyCerber>();
        Assert.False(cerber.mind.enabled);
        // Pushing the clock to 22.9 checks that it stops just after 23: a second later
        // hoursPerSecond is 0 and the hour is between 23 and 23.1.
        DayNightCycle.dnc.hour = 22.9f;
        Seconds(1);
        Assert.Equal(0f, DayNightCycle.dnc.hoursPerSecond);
        Assert.InRange(DayNightCycle.Hour, 23f, 23.1f);

        WalkTo(16);
        Seconds(0.2f);
        Assert.True(furrious.animator.IsTriggerSet("Howl"));
        Dialogs();
        Assert.Contains(Line(2, 1), heard);
        Seconds(1.5f);
        // After the howl dialog, the left bound is 40 and the hero stands between 43 and 44.
        Assert.Equal(40f, StageController.boundLeft);
        Assert.InRange(stage.hero1.body.transform.position.x, 43f, 44f);

        WalkTo(50);
        Up();
        Seconds(1);
        Dialogs();
        WalkTo(20);
        Up();
        // The cerber stays asleep through the dialog at x 20 and wakes 1.5 s after it; by then the
        // third objective is shown and the first is still unchecked.
        Assert.False(cerber.mind.enabled);
        Dialogs();
        Assert.Contains(Line(2, 3), heard);
        ObjectiveManager objectives = Object.FindObjectOfType<ObjectiveManager>();
        Assert.True(objectives.tasks[2].gameObject.activeSelf);
        Assert.StartsWith("[ ] ", objectives.tasks[0].text);
        Seconds(1.5f);
        Assert.True(cerber.mind.enabled);

        Kill(cerber, stage.hero1.bodyHero);
        Dialogs();
        Assert.Contains(Line(2, 4), heard);
        // With the cerber dead, arrow 1 points at the object tagged Objective.
        Assert.Same(GameObject.FindGameObjectWithTag("Objective").transform, ObjectiveArrow.mainArrow1.target);
        WalkTo(30);
        Seconds(3);
        Assert.True(stage.hero1.body.transform.position.x > 36);
        Assert.Equal(Language.get().won, EndText(true));
        // The furrious must have roamed: never more than 5.2 from its start either way, more than
        // 1 unit in total, and it must have fired up or down.
        Assert.InRange(left, furriousFrom - 5.2f, furriousFrom);
        Assert.InRange(right, furriousFrom, furriousFrom + 5.2f);
        Assert.True(right - left > 1);
        Assert.True(furrious.animator.IsTriggerSet("FireUp") || furrious.animator.IsTriggerSet("FireDown"));
    }

    [Fact]
    public void Renaissance06RunsThroughTheHellRunes()
    {
        Scenes.SaveHeroes(1);
        StageControllerRenaissance06 stage = Scenes.Renaissance06();
        Seconds(6);
        Dialogs();
        Assert.Contains(Line(16, 0), heard);
        SpawnerID portals = SpawnerID.FindSpawnerByID(1);
        Assert.Same(portals.enterPortal.transform, ObjectiveArrow.mainArrow1.target);

        WalkTo(16);
        Dialogs();
        Assert.Contains(Line(21, 8), heard);
        // At x 16 the arrow moves to the first poisoner; its death brings the lich, and the lich's
        // death sets the right bound to 40.
        Assert.Same(stage.firstPoisoner.transform, ObjectiveArrow.mainArrow1.target);
        Kill(stage.firstPoisoner, stage.hero1.bodyHero);
        Dialogs();
        Assert.Contains(Line(21, 9), heard);
        BodyLich lich = Object.FindObjectOfType<BodyLich>();
        Seconds(1.5f);
        Assert.Same(lich.transform, ObjectiveArrow.mainArrow1.target);
        Kill(lich, stage.hero1.bodyHero);
        Seconds(0.5f);
        Assert.Equal(40f, StageController.boundRight, 3);

        WalkTo(34);
        Up();
        Seconds(1);
        WalkTo(6);
        Dialogs();
        Assert.Contains(Line(16, 1), heard);
        HellTeleportController hell = Object.FindObjectOfType<HellTeleportController>();
        // The rune count is read from the scene, and rune n is expected at x 10 + 10n: rune 0 at
        // 10, rune 3 at 40.
        int runes = Object.FindObjectsOfType<HellRune>().Length;
        for (int rune = 0; rune < runes; rune++)
        {
            Seconds(1.5f);
            WalkTo(10 + 10 * rune);
            Up();
            Assert.True(StageController.CinematicIsPlaying);
            // Up at a rune starts a cinematic with camera 1 placed on the rune.
            Assert.Equal(10 + 10 * rune, Follows(1).position.x, 3);
            Seconds(1.5f);
            Assert.True(hell.portals[rune + 1].activeSelf);
            // The next portal opens, and the arrow moves to it for every rune except the last.
            if (rune < runes - 1) Assert.Same(hell.portals[rune + 1].transform, ObjectiveArrow.mainArrow1.target);
            Seconds(2);
            // Two seconds later this rune's cage is off, and 1.5 s after that camera 1 is back on
            // the hero.
            Assert.False(hell.cages[rune].activeSelf);
            Seconds(1.5f);
            Assert.Same(stage.hero1.body.transform, Follows(1));
            if (rune == 0) Assert.Contains(Line(16, 2), heard);
            if (rune == 3) Assert.Contains(Line(16, 3), heard);
        }
        Assert.Contains(Line(16, 4), heard);
        Seconds(1.5f);
        Assert.Equal(Language.get().won, EndText(true));
    }

    [Fact]
    public void Renaissance06WithoutAPoisonerOpensTheWayAndIsLostByDefeat()
    {
        Scenes.SaveHeroes(1);
        // With no first poisoner, reaching x 16 must log no error and still open the right bound
        // to 40.
        Scenes.Renaissance06().firstPoisoner = null;
        Seconds(6);
        Dialogs();
        Assert.DoesNotContain("[Error]", Logged(() => { WalkTo(16); Seconds(3); }));
        Assert.Equal(40f, StageController.boundRight, 3);
        // Defeat plays its dialog and then shows the lost title with the time-run-out text.
        StageController.Defeat();
        Dialogs();
        Assert.Contains(Line(16, 5), heard);
        Seconds(1.5f);
        Assert.Equal(Language.get().lost, EndText(true));
        Assert.Equal(Language.get().loseConditionTimeRunOut, EndText());
    }
}
