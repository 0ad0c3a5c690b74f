/*
 * Runs one stage scene from spawn to end screen. Awake resets the spawn settings and cinematic
 * state, Start spawns or finds the heroes and applies the stage's weather and experience values,
 * and each Update lazily binds input and cameras, advances the play timer and day-clock rules,
 * checks the lose condition, and drives a queue of StageState steps. The static sc instance lets
 * any code reach the live controller, and the static camera and cinematic helpers below act on it
 * through CameraManager.cm and MindPlayer. win or lose replaces the queue with a continue-prompt
 * step and a menu-load step.
 */
using Rewired;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(StageInfo))]
public class StageController : MonoBehaviour
{
    public enum PlayerActions
    {
        none,
        find,
        spawn
    }
    public enum HeroSpawnOptions
    {
        load,
        onePlayer,
        twoPlayers
    }
    public enum HeroSpawnMonster
    {
        load,
        werewolf,
        vampire
    }

    /// <summary>
    /// The last controller to run Awake; the static bounds, Defeat and other static helpers all go
    /// through it.
    /// </summary>
    public static StageController sc;
    /// <summary>
    /// Set from outside to advance the queue by one step; Update clears it as it consumes it, so
    /// one assignment skips only one step.
    /// </summary>
    public static bool ShouldMoveOn;

    public bool isActive = true;
    public PlayerActions playerActions = PlayerActions.spawn;
    public HeroSpawnOptions heroSpawnOptions;
    public StageController.HeroSpawnMonster heroSpawn1, heroSpawn2;

    public MindPlayer hero1;
    public MindPlayer hero2;

    [HideInInspector]
    public StageInfo stageInfo;

    protected List<StageState> states = new List<StageState>();
    protected List<BodyHero> heroes;

    [Header("Controls")]
    public bool forceControls;
    public Controls.Players controlsPlayer1;
    public Controls.Players controlsPlayer2 = Controls.Players.keyboard2;

    [Header("CUSTOMIZE")]
    public CinematicsMovementSpeed speeds;

    protected Player controls1, controls2;
    protected CrowdManager crowdManager;
    protected LightningManager lightningManager;

    protected List<BodyWerewolf> werewolves = new List<BodyWerewolf>();
    protected List<BodyVampire> vampires = new List<BodyVampire>();

    private bool crownSpawned, gameEnded;
    private bool initialized;
    private bool cameraAssigned;

    /// <summary>
    /// Hour saved while a hero is on the surface, written back to the clock while none is, so the
    /// clock stays put underground.
    /// </summary>
    private float lastHour;
    /// <summary>
    /// Unscaled seconds played, excluding pauses and cinematics; win uploads it rounded as the
    /// stage time.
    /// </summary>
    private float timeFromStart;
    private bool timeModified;
    private float timeFaster = 4f;
    /// <summary>
    /// Ramp for switching between normal and fast-forward time scale; cooldown of two seconds is
    /// the ramp length.
    /// </summary>
    private Timer timeScaleTimer = new Timer(2f);

    public static bool CinematicIsPlaying { get; private set; }
    public static string fadingText = null;

    public static float boundLeft { get { return getBound(false); } }
    public static float boundRight { get { return getBound(true); } }

    /// <summary>
    /// Returns the x of the chosen StageInfo bound transform, or 0 when there is no controller, no
    /// StageInfo, or that bound is unset.
    /// </summary>
    static float getBound(bool right)
    {
        float ret = 0f;
        if (sc && sc.stageInfo)
        {
            if (right ? sc.stageInfo.boundRight : sc.stageInfo.boundLeft)
            {
                ret = (right ? sc.stageInfo.boundRight : sc.stageInfo.boundLeft).transform.position.x;
            }
        }
        return ret;
    }

    /// <summary>
    /// A fresh copy of the hero list, or null until the first Update that processes states.
    /// </summary>
    public BodyHero[] Heroes { get { return heroes?.ToArray(); } }

    protected LanguagePack L { get { return Language.get(); } }

    /// <summary>
    /// Spawn settings are reset here, so whatever was chosen in the inspector Start always spawns
    /// from the saved hero selection.
    /// </summary>
    protected virtual void Awake()
    {
        sc = this;
        stageInfo = GetComponent<StageInfo>();
        lightningManager = GetComponentInChildren<LightningManager>();

        // Only in the editor, and only with forceControls, the inspector devices replace the
        // chosen player control slots.
        if (Application.isEditor && forceControls)
        {
            Controls.player1 = (int)controlsPlayer1;
            Controls.player2 = (int)controlsPlayer2;
        }
        playerActions = PlayerActions.spawn;
        heroSpawnOptions = HeroSpawnOptions.load;
        heroSpawn2 = heroSpawn1 = HeroSpawnMonster.load;
        // Cinematic and fullscreen flags are static and outlive the previous scene, so they are
        // cleared on every stage load.
        EndCinematic(true);
        // Reset so that only a cap set during this stage is sent to Experience by SetMaxXpCap two
        // seconds after Start.
        MaxXpCap = 0;
    }

    protected virtual void Start()
    {
        TimeScaler.Init();

        if (playerActions == PlayerActions.find)
        {
            findPlayers();
        }
        if (playerActions == PlayerActions.spawn)
        {
            spawnPlayers();
        }
        // Second-map stages are numbered ten above first-map ones, e.g. stage 3 on another map
        // shows as 13.
        StageFader.OnStageStartFadeingOut(StageSelect.GetActiveStageNumber() + (StageSelect.activeMap == StageSelect.ActiveMap.map1 ? 0 : 10),
                          StageSelect.GetActiveStageQuestName(), stageInfo.fadingTime, stageInfo.fadingDelay);

        crowdManager = GetComponentInChildren<CrowdManager>();

        // Looks up this stage's weather and experience values by the number parsed from the scene
        // name.
        StageValues.Values values = stageInfo.stageValues.stageValues[getStageNumber()];
        stageInfo.experienceCap = values.expCap;

        RainManager.Intensity = values.rain;
        RainManager.Wind = values.wind;
        FogManager.Intensity = values.fog;
        FogManager.Color = values.fogColor;

        if (lightningManager)
        {
            lightningManager.minTime = values.lightningMin;
            lightningManager.maxTime = values.lightningMax;
            lightningManager.enable = values.lightningOn;
        }

        // The queue starts with one timed step: it switches to a cinematic with hero1's camera
        // full screen, then moves on once the fader delay counts down.
        states.Clear();
        states.Add(new StageState(StageFader.GetDelayTime,
                                () => { StartCinematic(hero1); }));

        Utils.Invoke(this, SetMaxXpCap, 2f);
    }

    public static int MaxXpCap { get; set; }

    void SetMaxXpCap()
    {
        Experience.SetXpMaxCap(MaxXpCap);
    }

    /// <summary>
    /// Run once from Update instead of Start so it waits for Rewired to be ready.
    /// </summary>
    void Initialize()
    {
        controls1 = ReInput.players.GetPlayer(Controls.player1);
        controls2 = ReInput.players.GetPlayer(Controls.player2);

        initialized = true;

        Audio.PlayMusic(stageInfo.music, true);
    }

    /// <summary>
    /// Retried each Update until it gets a camera manager and hero1; sets cameraAssigned only on
    /// success.
    /// </summary>
    void assignCameras()
    {
        if (!CameraManager.cm || !hero1) return;

        if (hero1)
        {
            CameraManager.cm.camera1.objectToFollow = hero1.body.transform;
            hero1.camera = CameraManager.cm.camera1;
            CameraManager.cm.camera1.transform.position = hero1.transform.position;
            CameraManager.cm.primaryCamera.show = true;
        }

        if (hero2)
        {
            CameraManager.cm.camera2.objectToFollow = hero2.body.transform;
            hero2.camera = CameraManager.cm.camera2;
            CameraManager.cm.camera2.transform.position = hero2.transform.position;
            CameraManager.cm.secondaryCamera.show = true;

            // When both heroes are the same monster, the second hero's sprite gets the alternate
            // material so players can tell them apart.
            if(stageInfo.secondPlayerMaterial)
            {
                BodyHero hero3 = (BodyHero)hero1.body;
                BodyHero hero4 = (BodyHero)hero2.body;
                if (hero3.monsterID == hero4.monsterID)
                {
                    hero4.animator.GetComponent<SpriteRenderer>().sharedMaterial = stageInfo.secondPlayerMaterial;
                }
            }
        }
        else
        {
            // With no second hero only the primary view stays visible.
            CameraManager.cm.camera2.GetComponentInChildren<SecondaryCamera>().show = false;
        }

        PrimaryCamera.instant = true;

        cameraAssigned = true;

        // The werewolf and vampire lists are taken only once, at the moment cameras are first
        // bound.
        werewolves = new List<BodyWerewolf>(FindObjectsOfType<BodyWerewolf>());
        vampires = new List<BodyVampire>(FindObjectsOfType<BodyVampire>());
    }

    /// <summary>
    /// A lone MindPlayer becomes hero1 whatever its ID; with several, IDs 0 and 1 pick hero1 and
    /// hero2, and other IDs are ignored.
    /// </summary>
    void findPlayers()
    {
        HeroSelect.loadHeroes();

        var players = FindObjectsOfType<MindPlayer>();

        if (players.Length == 1)
        {
            hero1 = players[0];
        }
        else if (players.Length > 1)
        {
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i] != null)
                {
                    if (players[i].playerID == 0)
                    {
                        hero1 = players[i];
                    }
                    if (players[i].playerID == 1)
                    {
                        hero2 = players[i];
                    }
                }
            }
        }

        // A one-player setting drops any second hero found.
        if (heroSpawnOptions == HeroSpawnOptions.onePlayer)
        {
            hero2 = null;
        }
    }

    void spawnPlayers()
    {
        // Heroes placed in the scene are destroyed first so only the spawned ones remain.
        destroyPlayers();

        // load resolves from the menu choice: exactly one player gives onePlayer, any other count
        // gives twoPlayers.
        if (heroSpawnOptions == HeroSpawnOptions.load)
        {
            heroSpawnOptions = HeroSelect.players == 1 ? HeroSpawnOptions.onePlayer : HeroSpawnOptions.twoPlayers;
        }

        HeroSelect.loadHeroes();

        if (heroSpawn1 == HeroSpawnMonster.load)
        {
            heroSpawn1 = getHeroSpawnMonster(HeroSelect.heroList[HeroSelect.hero1]);
        }

        hero1 = spawnPlayer(getPlayerPrefab(heroSpawn1), 0);

        if (heroSpawnOptions == HeroSpawnOptions.twoPlayers)
        {
            if (heroSpawn2 == HeroSpawnMonster.load)
            {
                heroSpawn2 = getHeroSpawnMonster(HeroSelect.heroList[HeroSelect.hero2]);
            }

            hero2 = spawnPlayer(getPlayerPrefab(heroSpawn2), 1);
        }
    }

    void destroyPlayers()
    {
        var players = FindObjectsOfType<MindPlayer>();
        for (int i = 0; i < players.Length; i++)
        {
            Destroy(players[i].body.gameObject);
        }
    }

    /// <summary>
    /// A missing hero or an unlisted monster falls back to werewolf.
    /// </summary>
    HeroSpawnMonster getHeroSpawnMonster(Hero hero)
    {
        if (hero == null) return HeroSpawnMonster.werewolf;

        switch (hero.monsterID)
        {
            case Hero.MonsterID.werewolf: return HeroSpawnMonster.werewolf;
            case Hero.MonsterID.vampire: return HeroSpawnMonster.vampire;
        }

        return HeroSpawnMonster.werewolf;
    }

    /// <summary>
    /// load and any unlisted value give null, which makes spawnPlayer return null without spawning.
    /// </summary>
    GameObject getPlayerPrefab(HeroSpawnMonster hero)
    {
        switch (hero)
        {
            case HeroSpawnMonster.werewolf: return stageInfo.werewolfPrefab;
            case HeroSpawnMonster.vampire: return stageInfo.vampirePrefab;
        }

        return null;
    }

    /// <summary>
    /// Order matters each frame: input and cameras bind before timing, the lose check and the state
    /// queue run.
    /// </summary>
    protected virtual void Update()
    {
        // Nothing runs while Rewired is not ready, the stage is still loading or the game is
        // paused at time scale 0.
        if (!ReInput.isReady || !MenuLoad.loadedStage || Time.timeScale == 0f) return;

        if (!initialized)
        {
            Initialize();
        }

        if (!hero1 && playerActions == PlayerActions.find)
        {
            findPlayers();
        }

        if (!cameraAssigned)
        {
            assignCameras();
        }

        updateTime();

        // With more than one player, the stage is lost only when both heroes are gone; solo, when
        // hero1 is gone.
        if (HeroSelect.players > 1 && !hero1 && !hero2 ||
            HeroSelect.players <= 1 && !hero1)
        {
            if (!gameEnded)
            {
                lose(Language.get().loseConditionDie);
            }
        }

        // The component disables itself but finishes this frame; the queue block below is skipped
        // because isActive is false.
        if (!isActive)
        {
            enabled = false;
        }

        if (isActive && !states.isFinished())
        {
            // Heroes are collected the first frame a queued step runs, not at spawn.
            if (heroes == null)
            {
                heroes = new List<BodyHero>(FindObjectsOfType<BodyHero>());
            }

            states.update();

            if (isSelectClicked())
            {
                DialogSystem.Skip();
            }

            // ShouldMoveOn skips a step on top of any step the update already finished this frame.
            if (ShouldMoveOn)
            {
                ShouldMoveOn = false;
                states.nextState();
            }
        }
    }

    /// <summary>
    /// Freezes the day clock underground, and at dawn or day fast-forwards time while every present
    /// hero is hidden.
    /// </summary>
    private void updateTime()
    {
        if (Time.timeScale > 0f && !CinematicIsPlaying)
        {
            timeFromStart += Time.unscaledDeltaTime;
        }

        if (!hero1 && !hero2)
        {
            return;
        }

        // If no present hero's body is on the surface the clock is pinned to the last surface
        // hour; otherwise the hour is recorded.
        if (!(hero1 && hero1.body.IsOnSurface) && !(hero2 && hero2.body.IsOnSurface))
        {
            DayNightCycle.dnc.hour = lastHour;
        }
        else
        {
            lastHour = DayNightCycle.Hour;
        }

        // While the two-second ramp runs the scale is interpolated, e.g. halfway into fast-forward
        // gives Lerp(1, 4, 0.5) = 2.5; after it the scale holds at 4 or 1.
        if (!timeScaleTimer.update())
        {
            if (timeModified)
            {
                TimeScaler.TimeScale = Mathf.Lerp(1f, timeFaster, timeScaleTimer.percentDone);
            }
            else
            {
                TimeScaler.TimeScale = Mathf.Lerp(timeFaster, 1f, timeScaleTimer.percentDone);
            }
        }
        else
        {
            TimeScaler.TimeScale = timeModified ? timeFaster : 1;
        }

        if (DayNightCycle.Dawn || DayNightCycle.Day)
        {
            // Starts true and is ANDed per present hero, so any visible hero cancels fast-forward.
            bool isHiden = true;
            if (hero1)
            {
                isHiden &= hero1.bodyHero.isHiden;
            }
            if (hero2)
            {
                isHiden &= hero2.bodyHero.isHiden;
            }
            if (isHiden && !timeModified)
            {
                timeModified = true;
                timeScaleTimer.reset();
                MessageGUI.setMessage(Language.get().fastForwardString);
            }
            else if (!isHiden && timeModified)
            {
                // The ramp is mirrored instead of restarted, so switching back mid-ramp starts the
                // ramp down from the speed already reached.
                timeModified = false;
                float elapsed = timeScaleTimer.timer;
                timeScaleTimer.reset();
                timeScaleTimer.timer = (float)timeScaleTimer.cooldown - elapsed;
                MessageGUI.setMessage(string.Empty);
            }
        }
        else if (!DayNightCycle.Dawn || !DayNightCycle.Day)
        {
            // Outside dawn and day, fast-forward ends at once with a restarted ramp back to normal
            // speed.
            if (timeModified)
            {
                timeModified = false;
                timeScaleTimer.reset();
                MessageGUI.setMessage(string.Empty);
            }
        }
    }

    public void nextState()
    {
        states.nextState();
    }

    [BitStrap.Button]
    public void DebugWin()
    {
        win();
    }
    [BitStrap.Button]
    public void DebugLose()
    {
        lose("bo tak!");
    }
    public static MindPlayer LastTriggerHero { get { return OnTriggerWin.LastTriggerPlayer; } }

    /// <summary>
    /// Both endings are guarded by gameEnded so only the first result shows.
    /// </summary>
    public void lose(string loseDescription)
    {
        if (gameEnded) return;

        Debug.Log("YOU LOST!");
        EndScreen.Show(false, loseDescription);
        end();
    }

    public void win()
    {
        if (gameEnded) return;

        Debug.Log("YOU WON!");
        EndScreen.Show(true, string.Empty);
        end();

        // Score is rounded seconds, e.g. 125.6 uploads as 126, keeping the player's best entry.
        SteamLeaderboards.UpdateScore(Mathf.RoundToInt(timeFromStart), SteamLeaderboards.Leaderboard.stageTime, Steamworks.ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest);
    }

    /// <summary>
    /// Replaces the queue: the first step shows the continue prompt and waits for Select, the
    /// second loads the menu scene on its first update.
    /// </summary>
    void end()
    {
        gameEnded = true;
        states.Clear();
        states.AddRange(new StageState[]
        {
            new StageState(this,float.MinValue,()=>{MessageGUI.setMessage(Language.get().pressToContinue); }, shouldMoveOn:()=> isSelectClicked()),
            new StageState(this,float.MinValue,()=>{LevelLoad.loadScene("MenuLoad", false); }),
        });

        // Every Mind, player or not, stops acting once the stage ends.
        var minds = FindObjectsOfType<Mind>();

        for (int i = 0; i < minds.Length; i++)
        {
            minds[i].enabled = false;
        }

        // Setting hours per second to zero stops the day clock on the end screen.
        if (DayNightCycle.dnc)
        {
            DayNightCycle.dnc.hoursPerSecond = 0f;
        }

        // Expects an object tagged Timer with a Text component in the scene.
        GameObject.FindGameObjectWithTag("Timer").GetComponent<Text>().text = string.Empty;

        // Timer-based win triggers are switched off so they cannot fire after the result.
        var onTimeWin = FindObjectsOfType<OnTimerWin>();

        for (int i = 0; i < onTimeWin.Length; i++)
        {
            onTimeWin[i].enabled = false;
        }
    }

    /// <summary>
    /// playerID 0 uses spawn point 1, any other ID uses spawn point 2.
    /// </summary>
    MindPlayer spawnPlayer(GameObject prefab, byte playerID)
    {
        if (prefab == null) return null;

        Vector2 spawnPoint = playerID == 0 ? stageInfo.spawnPoint1.position : stageInfo.spawnPoint2.position;

        GameObject create = Utils.Instantiate(prefab, spawnPoint);
        // Names the instance by player, e.g. "X(Clone)" becomes "X - Player 1".
        create.name = create.name.Replace("(Clone)", string.Empty) + " - Player " + (playerID + 1);
        MindPlayer player = create.GetComponentInChildren<MindPlayer>();
        // Awake and Start are called directly after playerID is set so their setup uses the
        // assigned ID.
        if (player)
        {
            player.playerID = playerID;
            player.Awake();
            player.Start();
        }

        // Each pet type the hero owns and has selected is spawned next to its body.
        PetController.PetType[] pets = (PetController.PetType[])System.Enum.GetValues(typeof(PetController.PetType));
        foreach (PetController.PetType pet in pets)
        {
            if (player.hero.hasPet(pet) &&
               player.hero.selectedPet == (int)pet)
            {
                BodyHero hero = (BodyHero)player.body;
                switch (pet)
                {
                    case PetController.PetType.shadowBat: stageInfo.SpawnPet(hero, PetController.PetType.shadowBat); break;
                    case PetController.PetType.stoneDragon: stageInfo.SpawnPet(hero, PetController.PetType.stoneDragon); break;
                    case PetController.PetType.owlSpirit: stageInfo.SpawnPet(hero, PetController.PetType.owlSpirit); break;
                }
            }
        }

        return player;
    }

    /// <summary>
    /// Kills every hero body in the scene, whatever its player.
    /// </summary>
    public static void killPlayers()
    {
        var results = FindObjectsOfType<BodyHero>();
        for (int i = 0; i < results.Length; i++)
        {
            results[i].die();
        }
    }

    /// <summary>
    /// Player two's Select counts only when more than one player was chosen; controls1 must already
    /// be set by Initialize.
    /// </summary>
    bool isSelectClicked()
    {
        bool o = false;
        o |= isSelectClicked(controls1);
        if (HeroSelect.players > 1)
        {
            o |= isSelectClicked(controls2);
        }
        return o;
    }

    bool isSelectClicked(Player player)
    {
        return player.GetButtonDown("Select");
    }

    /// <summary>
    /// Compares horizontal distance only; false when neither player exists.
    /// </summary>
    protected static bool isAnyPlayerInRangeX(Transform target, float distance)
    {
        bool ret = false;

        if (MindPlayer.player1)
        {
            ret |= Mathf.Abs(MindPlayer.player1.body.transform.position.x - target.position.x) <= distance;
        }
        if (MindPlayer.player2)
        {
            ret |= Mathf.Abs(MindPlayer.player2.body.transform.position.x - target.position.x) <= distance;
        }

        return ret;
    }

    /// <summary>
    /// Goes through the live controller so a subclass's defeat override decides what defeat means.
    /// </summary>
    public static void Defeat()
    {
        sc.defeat();
    }

    protected virtual void defeat()
    {
        killPlayers();
    }

    /// <summary>
    /// Reads the first run of digits in the scene name and adds 10 when the name starts with R,
    /// e.g. "R3" gives 13 and "Stage5" gives 5.
    /// </summary>
    int getStageNumber()
    {
        string name = gameObject.scene.name;
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"\d+");
        System.Text.RegularExpressions.Match match = reg.Match(name);
        if (match.Success)
        {
            int number;
            if (int.TryParse(match.Value, out number))
            {
                if (name[0] == 'R')
                {
                    number += 10;
                }
                Debug.LogWarning("Scene Number Parsed: " + number);
                return number;
            }
            // A digit run that cannot fit an int falls through to the no-digits message and the
            // default.
            Debug.Log("Scene name error parsing: " + name + " => " + match.Value + " => " + number);
        }
        // Names without digits map to stage 1.
        Debug.Log("Scene name doesn't have any digits: " + name);
        return 1;
    }

    #region Actions and Events
    public static bool isFullscreen { get; private set; }
    /// <summary>
    /// Primary and secondary camera visibility saved on entering fullscreen, restored by
    /// turnOfFullscreen.
    /// </summary>
    static bool[] lastCameraShows;

    /// <summary>
    /// With a player, only that player's view is shown; without one, any fullscreen is undone.
    /// </summary>
    public static void StartCinematic(MindPlayer fullscreenPlayer = null)
    {
        CinematicIsPlaying = true;

        // Visibility is saved only on the first entry, so a nested call keeps the state from
        // before the first cinematic.
        if (fullscreenPlayer && !isFullscreen)
        {
            isFullscreen = true;

            lastCameraShows = new bool[] { CameraManager.cm.primaryCamera.show, CameraManager.cm.secondaryCamera.show };
            CameraManager.cm.primaryCamera.show = fullscreenPlayer.playerID == 0;
            CameraManager.cm.secondaryCamera.show = !CameraManager.cm.primaryCamera.show;
        }
        else if (!fullscreenPlayer)
        {
            turnOfFullscreen();
        }
    }
    /// <summary>
    /// Passing false ends the cinematic but leaves the fullscreen view in place.
    /// </summary>
    public static void EndCinematic(bool trurnOffFull = true)
    {
        CinematicIsPlaying = false;
        if (trurnOffFull)
        {
            turnOfFullscreen();
        }
    }
    /// <summary>
    /// Does nothing unless a fullscreen view is active, so it is safe to call repeatedly.
    /// </summary>
    static void turnOfFullscreen()
    {
        if (isFullscreen)
        {
            isFullscreen = false;
            CameraManager.cm.primaryCamera.show = lastCameraShows[0];
            CameraManager.cm.secondaryCamera.show = lastCameraShows[1];
        }
    }

    /// <summary>
    /// y = -10 splits two levels; each camera follows the target only if its player is on the
    /// target's side, e.g. a target at -15 is followed by a player at -12 but not one at 0.
    /// </summary>
    public static void CamerasFocus(Transform objectToFollow)
    {
        if (!objectToFollow) return;

        float height = -10f;
        bool targetUnder = objectToFollow.position.y < height;

        if (MindPlayer.player1)
        {
            var player1trans = MindPlayer.player1.body.transform;

            if (!targetUnder && player1trans.position.y >= height)
                CameraManager.cm.camera1.objectToFollow = objectToFollow;
            if (targetUnder && player1trans.position.y <= height)
                CameraManager.cm.camera1.objectToFollow = objectToFollow;
        }
        if (MindPlayer.player2)
        {
            var player2trans = MindPlayer.player2.body.transform;

            if (!targetUnder && player2trans.position.y >= height)
                CameraManager.cm.camera2.objectToFollow = objectToFollow;
            if (targetUnder && player2trans.position.y <= height)
                CameraManager.cm.camera2.objectToFollow = objectToFollow;
        }
    }

    /// <summary>
    /// Jumps each present player's camera onto the target at once instead of gliding.
    /// </summary>
    public static void CamerasForceFocus(Transform objectToFollow)
    {
        if (MindPlayer.player1)
        {
            CameraManager.cm.camera1.transform.position = objectToFollow.position;
            CameraManager.cm.camera1.objectToFollow = objectToFollow;
        }
        if (MindPlayer.player2)
        {
            CameraManager.cm.camera2.transform.position = objectToFollow.position;
            CameraManager.cm.camera2.objectToFollow = objectToFollow;
        }
    }

    public static void SetCamerasFree()
    {
        if (MindPlayer.player1)
        {
            CameraManager.cm.camera1.objectToFollow = null;
        }
        if (MindPlayer.player2)
        {
            CameraManager.cm.camera2.objectToFollow = null;
        }
    }

    /// <summary>
    /// Optionally restores split view, then hands cameras back to the players.
    /// </summary>
    public static void ResetCameras(bool instant = false, bool fullScreenTurnOff = true)
    {
        if (fullScreenTurnOff)
        {
            turnOfFullscreen();
        }
        MindPlayer.ReturnsCameras(instant);
    }

    public static void CamerasZoomIn(float xOffset, float yOffset, float zOffset, float time = 1f)
    {
        CameraManager.cm.CamerasZoomIn(xOffset, yOffset, zOffset, time);
    }
    public static void CamerasZoomOut()
    {
        CameraManager.cm.CamerasZoomOut();
    }

    public static void ScreenFadingIn(float time, float delay = 0f)
    {
        StageFader.ScreenFadingIn(time, delay);
    }

    public static void ScreenFadingOut(float time, float delay = 0f)
    {
        StageFader.ScreenFadingOut(time, delay);
    }

    /// <summary>
    /// Speeds are per second, e.g. 2 at 60 frames per second moves about 0.033 per frame.
    /// </summary>
    public static void MoveItem(Transform item, float horizontalSpeed, float verticalSpeed = 0f)
    {
        item.transform.position += new Vector3(horizontalSpeed, verticalSpeed) * Time.deltaTime;
    }

    public static void SetPosition(Mind mind, Transform position, bool facingRight = true, float offsetX = 0f, float offsetY = 0f)
    {
        if (!mind) return;
        SetPosition(mind.body, position.position, facingRight, offsetX, offsetY);
    }

    /// <summary>
    /// Velocity is zeroed so the body does not keep moving from its old momentum after the jump.
    /// </summary>
    public static void SetPosition(Body body, Vector3 position, bool facingRight = true, float offsetX = 0f, float offsetY = 0f)
    {
        if (!body) return;
        if (body.rigidbody)
        {
            body.rigidbody.velocity = Vector2.zero;
        }
        body.transform.position = (Vector3)position + new Vector3(offsetX, offsetY);
        body.flip(facingRight);
    }

    /// <summary>
    /// Without a mind, the dialog is given to the last hero that touched a win trigger.
    /// </summary>
    public static void SetDialog(int stageNumber, int dialogIndex, MindPlayer mind = null, bool clearOldDialog = false)
    {
        try
        {
            if (!mind)
            {
                mind = LastTriggerHero;
            }
            DialogSystem.setDialog(Language.get().dialogs[stageNumber][dialogIndex], mind, clearOldDialog);
        }
        catch
        {
            // Any exception from the lookup or display is reported as a missing dialog rather than
            // thrown.
            Debug.LogError("Dialog [" + stageNumber + "][" + dialogIndex + "] is missing");
        }
    }
    #endregion
}
