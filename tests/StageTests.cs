/*
 * Checks the stage runner end to end: loading and hero spawn, the opening cinematic, win and loss
 * screens, the return to MenuLoad, the command-line entry point, the speed-up of time while a hero
 * hides by day, Bro's moves, two-player rules, stage numbers from scene names, start gating, the
 * StageState step list and the static lookups. Most tests build a scene with Scenes and step it
 * with the StagePlay helpers, then read the static StageController, DayNightCycle, camera and
 * end-screen state. BestTime and Message read the leaderboard score and the on-screen message that
 * the win and fast-forward paths set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Rewired;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class StageTests : StagePlay
{
    /// <summary>
    /// Reads the score on the ascending Medieval01 stageTime leaderboard.
    /// </summary>
    static int BestTime()
    {
        int score;
        SteamUserStats.GetLeaderboardScore(SteamUserStats.FindOrCreateLeaderboard("Medieval01 stageTime", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending), out score);
        return score;
    }

    static string Message()
    {
        return GameObject.Find("Message").GetComponent<Text>().text;
    }

    [Fact]
    public void StageRunsFromLoadToTheMenu()
    {
        // pets is a bit set: 1 << the stone dragon's index marks it as owned, and selectedPet
        // makes it the pet spawned with the hero.
        Hero wolf = new Hero("Wolfram", Hero.MonsterID.werewolf) { pets = 1 << (int)PetController.PetType.stoneDragon, selectedPet = (int)PetController.PetType.stoneDragon };
        Scenes.SaveHeroes(1, wolf);
        StageControllerMedieval01 stage = Scenes.Medieval01();
        Frame();
        BodyHero hero = stage.hero1.bodyHero;
        // After one frame, the hero is named from its monster and player, stands at x 0, is
        // followed by camera 1 with the secondary camera hidden, and has the dragon following it.
        Assert.Equal("Werewolf - Player 1", hero.name);
        Assert.Equal(0f, hero.transform.position.x);
        Assert.Same(hero.transform, Follows(1));
        Assert.False(CameraManager.cm.secondaryCamera.show);
        Assert.StartsWith("stoneDragon", hero.activePet.name);
        Assert.Same(hero.transform, hero.activePet.objectToFollow);
        // Medieval01 is stage 1, so the cap is 1000 + 250 = 1250, the same rule
        // StageNumberComesFromTheSceneName checks.
        Assert.Equal(1250f, stage.stageInfo.experienceCap);
        Assert.Equal(0.3f, RainManager.Intensity);
        Assert.Equal(0.2f, RainManager.Wind);
        Assert.Equal(0f, FogManager.Intensity);

        // The opening step holds the heroes in a cinematic on hero1 through the fader's delay.
        StageController.MaxXpCap = 700;
        // At 1.9 s the heroes are still held at x 0 and the cap set above is not applied; by 2.5 s
        // it is 700 and the hero has moved.
        Seconds(1.9f);
        Assert.True(StageController.CinematicIsPlaying && StageController.isFullscreen);
        Assert.Equal(0f, hero.transform.position.x);
        Assert.NotEqual(700, Experience.XpMaxCap);
        Seconds(0.6f);
        Assert.Equal(700, Experience.XpMaxCap);
        Assert.True(hero.transform.position.x > 0);

        // ShouldMoveOn skips the current step; two frames later the flag has been cleared and the
        // first dialog is open.
        StageController.ShouldMoveOn = true;
        Frame();
        Frame();
        Assert.False(StageController.ShouldMoveOn);
        Assert.True(DialogSystem.dialogActive());
        float start = Time.unscaledTime;
        Dialogs();
        // Going through the dialog must take less than 2 s of unscaled time.
        Assert.InRange(Time.unscaledTime - start, 0f, 2f);
        Assert.Contains(Line(1, 0), heard);

        Seconds(3);
        // The win shows the won title and records 3 on the leaderboard; half a second later the
        // message asks to continue, and Select on pad 0 loads MenuLoad with loadedStage cleared.
        stage.win();
        Assert.Equal(Language.get().won, EndText(true));
        Assert.Equal(3, BestTime());
        Seconds(0.5f);
        Assert.Equal(Language.get().pressToContinue, Message());
        Press("Select");
        Frame();
        Assert.Equal("MenuLoad", SceneManager.GetActiveScene().name);
        Assert.False(MenuLoad.loadedStage);
    }

    [Fact]
    public void StartPlaysTheNamedHeroesAndSendsEachPlayersClipEvents()
    {
        // Standard input gives Program.Main two script lines after the stage and hero names on its
        // command line; afterwards the test expects one projectile, player 1 below 100 RP and
        // player 2 moving up.
        Console.SetIn(new StringReader("wait 2\nshoot1 2:jumpGround\n"));
        string shown = Logged(() => Assert.Equal(0, Program.Main(new[] { "Medieval01", "vampire", "werewolf" })));
        Assert.Contains("+ Vampire - Player 1", shown);
        Assert.Contains("+ Werewolf - Player 2", shown);
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        Assert.True(MindPlayer.player1.bodyHero.RP.Amount < 100 && MindPlayer.player2.body.rigidbody.velocity.y > 0);
        // An unknown hero name makes Main return 1 and log the name.
        Assert.Contains("Unknown hero knight", Logged(() => Assert.Equal(1, Program.Main(new[] { "Medieval01", "knight" }))));
    }

    [Fact]
    public void HiddenHeroesByDaySpeedTimeUpAndTheHourWaitsUnderground()
    {
        Scenes.SaveHeroes(1);
        StageControllerMedieval01 stage = Scenes.Medieval01();
        Seconds(6);
        Dialogs();
        WalkTo(14);
        Up(-1);
        // Pushing down at x 14 hides the hero; time keeps a scale of 1 while the hour is left as
        // it is.
        Assert.True(stage.hero1.bodyHero.isHiden);
        Seconds(1);
        Assert.Equal(1f, Time.timeScale);

        // At hour 10 with the hero hidden, timeScale ramps up: between 2 and 3 after 1 s and 4
        // after 2.2 s, with the fast-forward message shown.
        DayNightCycle.dnc.hour = 10;
        Seconds(1);
        Assert.InRange(Time.timeScale, 2f, 3f);
        Assert.Equal(Language.get().fastForwardString, Message());
        Seconds(1.2f);
        Assert.Equal(4f, Time.timeScale);
        WalkTo(15);
        // Leaving the hiding place clears the message and brings the scale back to 1 within 2 s.
        Assert.False(stage.hero1.bodyHero.isHiden);
        Assert.InRange(Time.timeScale, 3.5f, 4f);
        Assert.Equal("", Message());
        Seconds(2);
        Assert.Equal(1f, Time.timeScale);

        // At y -20 the hour stays still; back at the surface it advances again.
        StageController.SetPosition(stage.hero1.body, new Vector3(0, -20));
        Frame();
        float hour = DayNightCycle.Hour;
        Seconds(1);
        Assert.Equal(hour, DayNightCycle.Hour);
        StageController.SetPosition(stage.hero1.body, new Vector3(0, 0));
        Seconds(1);
        Assert.True(DayNightCycle.Hour > hour);
    }

    [Fact]
    public void BroMovesHurtTheHeroOnceEachThrowABatTeleportAndItsKillLosesTheStage()
    {
        Scenes.SaveHeroes(1, Hero.MonsterID.vampire);
        StageController stage = Scenes.Medieval01();
        Seconds(6);
        Dialogs();
        BodyHero hero = stage.hero1.bodyHero;
        // With regen off, every change in HP comes from Bro.
        hero.HP.regen = 0;
        // Bro stands 1.5 to the hero's right and is given a bat projectile prefab.
        BodyBro bro = VampireTests.Bro(hero.transform.position.x + 1.5f);
        bro.batPrefab = Prefabs.Projectile("Bro Bat");
        Frame();
        Ping(bro, AnimatorPingCode.attack1, AnimatorPingCode.attack1, AnimatorPingCode.idle, AnimatorPingCode.attack1);
        // After these four pings the hero has 80 HP and an x velocity of -4; attack2 and the bat
        // from shoot1 bring it down to 50.
        Assert.Equal((80f, -4f), (hero.HP.Amount, hero.rigidbody.velocity.x));
        Frame();
        Ping(bro, AnimatorPingCode.attack2);
        Frame();
        Ping(bro, AnimatorPingCode.shoot1);
        Seconds(0.3f);
        Assert.Equal(50f, hero.HP.Amount);

        hero.transform.position += new Vector3(10, 0, 0);
        Ping(bro, AnimatorPingCode.special1);
        // special1 puts Bro 1.5 left of the hero wherever the hero now is.
        Assert.Equal(hero.transform.position.x - 1.5f, bro.transform.position.x, 3);
        // Clearing hitTimer and raising meleeDamage to 50 lets the next attack1 kill the 50-HP
        // hero, which loses the stage with the die condition.
        bro.hitTimer = 0;
        bro.meleeDamage = 50;
        Frame();
        Ping(bro, AnimatorPingCode.attack1);
        Seconds(0.5f);
        Assert.Equal(Language.get().loseConditionDie, EndText());
    }

    [Fact]
    public void TwoPlayersFollowTheirHeroesAndLoseOnceBothFall()
    {
        Scenes.SaveHeroes(2, Hero.MonsterID.werewolf, Hero.MonsterID.vampire);
        StageController stage = Scenes.Renaissance06();
        Frame();
        // Werewolf and vampire: the second hero spawns at x -1 with its own camera and no shared
        // material on its sprite.
        Assert.Equal("Vampire - Player 2", stage.hero2.body.name);
        Assert.Equal(-1f, stage.hero2.body.transform.position.x);
        Assert.Same(stage.hero1.body.transform, Follows(1));
        Assert.Same(stage.hero2.body.transform, Follows(2));
        Assert.Null(stage.hero2.bodyHero.animator.GetComponent<SpriteRenderer>().sharedMaterial);

        // With two werewolves, hero 2 gets the stage's secondPlayerMaterial. Renaissance06 also
        // sets a cap of 1000 + 250 * 16 = 5000, red-tinted fog at 0.6 and lightning.
        Scenes.SaveHeroes(2, Hero.MonsterID.werewolf, Hero.MonsterID.werewolf);
        stage = Scenes.Renaissance06();
        OnTimerWin timerWin = new GameObject("Timer Win").AddComponent<OnTimerWin>();
        Frame();
        Assert.Same(stage.stageInfo.secondPlayerMaterial, stage.hero2.bodyHero.animator.GetComponent<SpriteRenderer>().sharedMaterial);
        Assert.Equal(5000f, stage.stageInfo.experienceCap);
        Assert.Equal(0.6f, FogManager.Intensity);
        Assert.Equal(new Color(0.8f, 0.2f, 0.1f), FogManager.Color);
        Assert.True(Object.FindObjectOfType<LightningManager>().enable);

        // One fallen hero does not end the stage. The second fall loses it and stops the first
        // poisoner's mind, the clock, the timer text and the timer win.
        stage.hero1.bodyHero.die();
        Seconds(0.5f);
        Assert.Null(EndText());
        Mind poisoner = ((StageControllerRenaissance06)stage).firstPoisoner.mind;
        stage.hero2.bodyHero.die();
        Seconds(0.5f);
        Assert.Equal(Language.get().lost, EndText(true));
        Assert.Equal(Language.get().loseConditionDie, EndText());
        Assert.False(poisoner.enabled);
        Assert.Equal(0f, DayNightCycle.dnc.hoursPerSecond);
        Assert.Equal("", GameObject.FindGameObjectWithTag("Timer").GetComponent<Text>().text);
        Assert.False(timerWin.enabled);
        // After the loss, further lose and win calls leave the end screen as it was.
        stage.lose("again");
        stage.win();
        Assert.Equal(Language.get().loseConditionDie, EndText());
        Assert.Equal(Language.get().lost, EndText(true));

        // Player 2's Select on pad 1 also leads back to MenuLoad.
        Press("Select", 1);
        Frame();
        Assert.Equal("MenuLoad", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The scene's stage number picks its StageValues: expCap is 1000 + 250 a stage number.
    /// </summary>
    [Theory]
    [InlineData("Stage4", 4)]
    [InlineData("R4", 14)]
    [InlineData("Menu", 1)]
    public void StageNumberComesFromTheSceneName(string scene, int number)
    {
        // Builds a bare stage scene with the given name; the expected cap is 1000 + 250 * number,
        // so 2000 for Stage4, 4500 for R4 and 1250 for Menu.
        StageController stage = Scenes.Wake(Scenes.Stage<StageController>(scene, 20f, -5f, 40f, new string[0]));
        Frame();
        Assert.Equal(1000f + 250f * number, stage.stageInfo.experienceCap);
    }

    [Fact]
    public void NothingRunsBeforeTheStageHasLoadedInputIsReadyAndTimeRuns()
    {
        StageController stage = Scenes.Medieval01();
        // Each 3-second phase withholds one start condition: a loaded stage, ready input, then
        // running time. Only once all three hold does a frame put camera 1 on hero 1 and start the
        // cinematic.
        MenuLoad.loadedStage = false;
        Seconds(3);
        ReInput.isReady = false;
        MenuLoad.loadedStage = true;
        Seconds(3);
        ReInput.isReady = true;
        Time.timeScale = 0;
        Seconds(3);
        Assert.Null(Follows(1));
        Assert.Null(stage.Heroes);
        Assert.False(StageController.CinematicIsPlaying);
        Time.timeScale = 1;
        Frame();
        Assert.Same(stage.hero1.body.transform, Follows(1));
        Assert.True(StageController.CinematicIsPlaying);
    }

    [Fact]
    public void StepsRunTheirStartOnceAndEndByTimerConditionOrFault()
    {
        int starts = 0, updates = 0, checks = 0;
        bool done = false;
        // Step one lasts 0.5 s with a start, an update and a check that never passes; step two
        // ends when done is set; step three throws in its start; step four has only a start.
        List<StageState> steps = new List<StageState>
        {
            new StageState(0.5f, () => starts++, () => updates++, () => { checks++; return false; }),
            new StageState(() => starts++, null, () => done),
            new StageState(() => { throw new System.Exception("broken step"); }),
            new StageState(() => { }),
        };
        // Two 0.25 s frames end step one on its timer: started once, updated twice, checked once.
        for (int i = 0; i < 2; i++)
        {
            EngineLoop.RunFrame(0.25f);
            steps.update();
        }
        Assert.Equal(3, steps.Count);
        Assert.Equal(1, starts);
        Assert.Equal(2, updates);
        Assert.Equal(1, checks);

        for (int i = 0; i < 100; i++)
        {
            EngineLoop.RunFrame(0.25f);
            steps.update();
        }
        // However long step two runs, it waits for done.
        Assert.Equal(3, steps.Count);
        Assert.Equal(2, starts);
        done = true;
        steps.update();
        Assert.Equal(2, steps.Count);
        // A step whose start throws is logged and dropped; the start-only step then stays through
        // later updates.
        Assert.Contains("broken step", Logged(() => steps.update()));
        Assert.Single(steps);
        steps.update();
        Assert.Single(steps);
        // Each nextState drops the head step, so two calls empty the list; isFinished is true for
        // an empty list and for null.
        steps.nextState();
        steps.nextState();
        Assert.True(steps.isFinished());
        Assert.True(((List<StageState>)null).isFinished());
    }

    [Fact]
    public void LookupsReadTheStageAndCountKillsPerStage()
    {
        // With no stage the bounds read 0; Medieval01 gives -5 and 40.
        Assert.Equal(0f, StageController.boundRight);
        Scenes.SaveHeroes(1);
        StageController stage = Scenes.Medieval01();
        Frame();
        Assert.Equal(-5f, StageController.boundLeft);
        Assert.Equal(40f, StageController.boundRight);

        Kill(GameObject.Find("Imp").transform, stage.hero1.bodyHero);
        Kill(GameObject.Find("Imp 2").transform, stage.hero1.bodyHero);
        StageInfo.killedEnemy(StageInfo.Enemy.none);
        StageInfo.killedEnemy(StageInfo.Enemy.eyeOfAbbaderon);
        // Two imp kills count 2; killedEnemy with none or eyeOfAbbaderon leaves their counts at 0,
        // and so does a summoner never killed.
        Assert.Equal(2, StageInfo.getKilledEnemies(StageInfo.Enemy.imp));
        Assert.Equal(0, StageInfo.getKilledEnemies(StageInfo.Enemy.none));
        Assert.Equal(0, StageInfo.getKilledEnemies(StageInfo.Enemy.eyeOfAbbaderon));
        Assert.Equal(0, StageInfo.getKilledEnemies(StageInfo.Enemy.summoner));

        // Loading the stage again resets the counts, and a missing bound transform or stageInfo
        // reads as 0.
        stage = Scenes.Medieval01();
        Frame();
        Assert.Equal(0, StageInfo.getKilledEnemies(StageInfo.Enemy.imp));
        stage.stageInfo.boundRight = null;
        Assert.Equal(0f, StageController.boundRight);
        stage.stageInfo = null;
        Assert.Equal(0f, StageController.boundLeft);
    }
}
