using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Builds what each stage scene holds, after loading the stage through LevelLoad.loadScene. The
// objects are made inactive and all woken at the end, as a scene's objects wake together. The
// stage runs with the frames of EngineLoop; the saved hero selection is read by the game.
public static class Scenes
{
    public static readonly string[] Stages = { "Medieval01", "Medieval02", "Renaissance06" };

    static readonly List<GameObject> roots = new List<GameObject>();

    // Saves a selection as HeroSelect reads it: player 1 plays the first hero, player 2 the second.
    public static void SaveHeroes(int players, Hero.MonsterID monster1 = Hero.MonsterID.werewolf, Hero.MonsterID monster2 = Hero.MonsterID.vampire)
    {
        string name1 = monster1 == Hero.MonsterID.werewolf ? "Wolfram" : "Drake";
        string name2 = monster2 == Hero.MonsterID.werewolf ? "Wolfram" : "Drake";
        SaveHeroes(players, new Hero(name1, monster1), new Hero(name2 == name1 ? name2 + " II" : name2, monster2));
    }

    public static void SaveHeroes(int players, params Hero[] heroes)
    {
        PlayerPrefs.SetInt("Players", players);
        PlayerPrefs.SetInt("Heroes", heroes.Length);
        for (int i = 0; i < heroes.Length; i++)
        {
            string key = "Hero" + i;
            PlayerPrefs.SetString(key + "Name", heroes[i].name);
            PlayerPrefs.SetInt(key + "Monster", (int)heroes[i].monsterID);
            PlayerPrefs.SetInt(key + "Level", heroes[i].level);
            PlayerPrefs.SetInt(key + "Pet", heroes[i].selectedPet);
            PlayerPrefs.SetInt(key + "Pets", heroes[i].pets);
            PlayerPrefs.SetString(key + "Talents", string.Concat(heroes[i].talents));
        }
        PlayerPrefs.SetInt("Hero1", 0);
        PlayerPrefs.SetInt("Hero2", heroes.Length > 1 ? 1 : 0);
        HeroSelect.loadHeroes();
    }

    // The stage by its scene name, or null for an unknown name.
    public static StageController Build(string stage) => stage switch
    {
        "Medieval01" => Medieval01(),
        "Medieval02" => Medieval02(),
        "Renaissance06" => Renaissance06(),
        _ => null
    };

    // An inactive root object, woken with the rest of the scene.
    public static GameObject Root(string name, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = new Vector3(x, y, 0f);
        roots.Add(go);
        return go;
    }

    // A copy of the prefab placed in the scene under the given name, woken with the scene.
    public static GameObject Place(GameObject prefab, string name, float x, float y)
    {
        prefab.SetActive(false);
        GameObject go = Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
        prefab.SetActive(true);
        go.name = name;
        roots.Add(go);
        return go;
    }

    // A trigger zone that moves the stage on when a hero enters it.
    public static OnTriggerWin Zone(string name, float x, float y)
    {
        GameObject go = Root(name, x, y);
        Prefabs.Box(go, 1f, 6f, true);
        return go.AddComponent<OnTriggerWin>();
    }

    public static SpawnerID Portals(int id, string enter, float ex, float ey, string back, float bx, float by)
    {
        SpawnerID spawner = Root("Portals " + id).AddComponent<SpawnerID>();
        spawner.id = id;
        spawner.enterPortal = Place(Prefabs.Rune(), enter, ex, ey).GetComponent<Rune>();
        spawner.returnPortal = Place(Prefabs.Rune(), back, bx, by).GetComponent<Rune>();
        return spawner;
    }

    static void Ground(string name, float y, float left, float right)
    {
        GameObject go = Root(name, (left + right) / 2f, y - 1.5f);
        go.layer = Layers.Ground;
        Prefabs.Box(go, right - left, 1.2f);
    }

    static Text Label(GameObject parent, string name, string text = "")
    {
        Text t = Prefabs.Add<Text>(parent, name);
        t.text = text;
        return t;
    }

    // Loads the stage and builds what every stage has: clock, weather, cameras, UI, dialogs, the
    // ground, bounds and spawn points, and the stage's controller with its StageInfo.
    public static T Stage<T>(string scene, float hour, float left, float right, string[] tasks) where T : StageController
    {
        roots.Clear();
        LevelLoad.loadScene(scene);

        DayNightCycle clock = Root("Day Night Cycle").AddComponent<DayNightCycle>();
        clock.hour = hour;
        clock.hoursPerSecond = 0.02f;
        Root("Rain", 0f, 10f).AddComponent<ParticleSystem>().gameObject.AddComponent<RainManager>();
        Root("Fog").AddComponent<SpriteRenderer>().gameObject.AddComponent<FogManager>();
        ColorManager palette = Root("Colors").AddComponent<ColorManager>();
        (palette.expColor, palette.p1Color, palette.p2Color, palette.damageColor, palette.buffColor, palette.debuffColor, palette.friendlyColor) =
            (new Color(1f, 0.8f, 0.2f), new Color(0.3f, 0.5f, 1f), new Color(1f, 0.4f, 0.3f), new Color(1f, 0.1f, 0.1f), Color.green, new Color(0.6f, 0.2f, 0.8f), new Color(0.5f, 0.8f, 1f));

        CameraManager cameras = Root("Cameras").AddComponent<CameraManager>();
        cameras.camera1 = Root("Camera 1").AddComponent<CameraFollowScript>();
        cameras.primaryCamera = cameras.camera1.gameObject.AddComponent<PrimaryCamera>();
        cameras.camera2 = Root("Camera 2").AddComponent<CameraFollowScript>();
        cameras.secondaryCamera = cameras.camera2.gameObject.AddComponent<SecondaryCamera>();

        GameObject canvas = Root("Canvas");
        StageFader fader = Prefabs.Add<StageFader>(canvas, "Fader");
        fader.screen = Prefabs.Add<Image>(fader.gameObject, "Screen");
        fader.screen.color = Color.black;
        fader.title = Label(fader.gameObject, "Title");
        Prefabs.Add<MessageGUI>(canvas, "Message");
        Label(canvas, "Timer").gameObject.tag = "Timer";
        ObjectiveManager objectives = Prefabs.Add<ObjectiveManager>(canvas, "Objectives");
        objectives.tasks = new Text[tasks.Length];
        for (int i = 0; i < tasks.Length; i++)
        {
            objectives.tasks[i] = Label(objectives.gameObject, "Task " + i, tasks[i]);
            objectives.tasks[i].gameObject.SetActive(false);
        }
        for (byte p = 0; p < 2; p++)
        {
            // Each buff slot holds a frame with a bar: an icon with its Animator and a stack count.
            HUD hud = Prefabs.Add<HUD>(canvas, "HUD " + (p + 1));
            hud.playerID = p;
            hud.buffs = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                hud.buffs[i] = Prefabs.Child(hud.gameObject, "Buff " + i);
                Image bar = Prefabs.Add<Image>(Prefabs.Child(hud.buffs[i], "Frame"), "Bar");
                Prefabs.Add<Animator>(bar.gameObject, "Icon");
                Label(bar.gameObject, "Stacks " + (p + 1));
            }
        }
        EndScreen end = Prefabs.Add<EndScreen>(canvas, "End Screen");
        end.titleText = Label(end.gameObject, "End Title");
        end.descriptionText = Label(end.gameObject, "End Description");
        DialogSystem dialog = Prefabs.Add<DialogSystem>(canvas, "Dialog");
        GameObject leftPanel = Prefabs.Child(dialog.gameObject, "Left Panel");
        GameObject rightPanel = Prefabs.Child(dialog.gameObject, "Right Panel");
        dialog.leftImage = Prefabs.Add<Image>(leftPanel, "Left Image");
        dialog.leftNameText = Label(leftPanel, "Left Name");
        dialog.leftText = Label(leftPanel, "Left Text");
        dialog.rightImage = Prefabs.Add<Image>(rightPanel, "Right Image");
        dialog.rightNameText = Label(rightPanel, "Right Name");
        dialog.rightText = Label(rightPanel, "Right Text");
        dialog.alfa = 255f;
        dialog.fadingTime = 0.3f;
        dialog.timeForOneLetter = 0.04f;
        dialog.extraTime = 1.5f;
        foreach (System.Reflection.FieldInfo portrait in typeof(DialogSystem).GetFields())
        {
            if (portrait.FieldType == typeof(Sprite)) portrait.SetValue(dialog, new Sprite { name = portrait.Name });
        }

        Ground("Ground", 0f, left - 20f, right + 120f);

        GameObject stage = Root("Stage");
        T controller = stage.AddComponent<T>();
        controller.speeds = new CinematicsMovementSpeed();
        StageInfo info = stage.GetComponent<StageInfo>();
        info.spawnPoint1 = Root("Spawn 1", 0f, 0f).transform;
        info.spawnPoint2 = Root("Spawn 2", -1f, 0f).transform;
        info.boundLeft = Root("Bound Left", left, 0f).transform;
        info.boundRight = Root("Bound Right", right, 0f).transform;
        info.music = new AudioClip { name = scene + " Music", length = 120f };
        info.bossMusic = new AudioClip { name = scene + " Boss Music", length = 120f };
        info.werewolfPrefab = Prefabs.Werewolf();
        info.vampirePrefab = Prefabs.Vampire();
        info.secondPlayerMaterial = new Material { name = "Second Player" };
        info.bat = Prefabs.Pet(PetController.PetType.shadowBat);
        info.dragon = Prefabs.Pet(PetController.PetType.stoneDragon);
        info.owl = Prefabs.Pet(PetController.PetType.owlSpirit);
        info.stageValues = Values();

        LightningManager lightning = Prefabs.Add<LightningManager>(stage, "Lightning");
        lightning.flash = Prefabs.Add<SpriteRenderer>(lightning.gameObject, "Flash").gameObject;
        lightning.thunder = new AudioClip { name = "Thunder", length = 2f };
        return controller;
    }

    // The weather and experience cap of every stage number, 0 to 16.
    static StageValues Values()
    {
        StageValues values = ScriptableObject.CreateInstance<StageValues>();
        values.name = "Stage Values";
        values.stageValues = new StageValues.Values[17];
        for (int i = 0; i < values.stageValues.Length; i++)
        {
            values.stageValues[i] = new StageValues.Values { expCap = 1000f + 250f * i };
        }
        StageValues.Values[] v = values.stageValues;
        v[1].rain = 0.3f;
        v[1].wind = 0.2f;
        v[2].fog = 0.4f;
        v[2].lightningOn = v[16].lightningOn = true;
        v[16].fog = 0.6f;
        v[16].fogColor = new Color(0.8f, 0.2f, 0.1f);
        return values;
    }

    // Wakes every object of the scene, in the order they were made.
    public static T Wake<T>(T controller) where T : StageController
    {
        foreach (GameObject go in roots)
        {
            if (go) go.SetActive(true);
        }
        roots.Clear();
        return controller;
    }

    // The village and its dungeon: the imp patrol, the surface and dungeon portals, the summoner
    // and the crystal below, and the crowd of the chase. Night, hour 20.
    public static StageControllerMedieval01 Medieval01()
    {
        StageControllerMedieval01 stage = Stage<StageControllerMedieval01>("Medieval01", 20f, -5f, 40f,
            new[] { "Stop the imp patrol", "Find the portal rune", "Destroy the crystal", "Return to the surface", "Escape the village" });
        Ground("Dungeon Ground", -20f, -20f, 40f);
        Root("Sage", 3f, 0f).AddComponent<Sage>();
        Place(Prefabs.Scarecrow(), "Scarecrow", 14f, 0f);
        Place(Prefabs.Igor(), "Igor", 16f, 0f);
        Zone("Trigger Imp Patrol", 20f, 0f);
        stage.firstImpPatrol = Root("Imp Patrol", 30f, 1f).transform;
        GameObject imp = Place(Prefabs.Imp(), "Imp", 30f, 0f);
        imp.GetComponent<BodyEnemy>().isObjective = true;
        stage.imp = imp.transform;
        Place(Prefabs.Imp(), "Imp 2", 32f, 0f);
        Zone("Trigger Portal", 64f, 0f);
        Portals(1, "Surface Portal", 70f, 0f, "Dungeon Portal", 0f, -20f);
        // The summoner calls its imps only when the stage forces it.
        Place(Prefabs.Summoner(), "Summoner", 10f, -20f).GetComponentInChildren<Mind>(true).enabled = false;
        Zone("Trigger Crystal", 13f, -20f);
        Place(Prefabs.Crystal(), "Crystal", 16f, -20f);

        BodyFolk[] crowd = new BodyFolk[3];
        for (int i = 0; i < crowd.Length; i++)
        {
            crowd[i] = Place(Prefabs.Folk(), "Crowd Folk " + i, 60f - i, 0f).GetComponent<BodyFolk>();
        }
        Prefabs.Set(stage, "crowd", crowd);
        CrowdManager crowdManager = Prefabs.Add<CrowdManager>(stage.gameObject, "Crowd Manager");
        crowdManager.folkPrefab = Prefabs.Folk();
        crowdManager.minFolk = 2;
        crowdManager.maxFolk = 4;
        Root("Escape Left", -4f, 0f).tag = "CrowdEscapePoint";
        Root("Escape Right", 39f, 0f).tag = "CrowdEscapePoint";
        return Wake(stage);
    }

    // The woods of furrious, the dungeon behind the surface portal and the cerber's arena behind
    // the cerber portal, with the finish point. Night, hour 20.
    public static StageControllerMedieval02 Medieval02()
    {
        StageControllerMedieval02 stage = Stage<StageControllerMedieval02>("Medieval02", 20f, -5f, 100f,
            new[] { "Cross the woods", "Find the kennels", "Defeat the cerber", "Leave through the gate" });
        Ground("Dungeon Ground", -20f, -20f, 40f);
        Ground("Arena Ground", -40f, -20f, 40f);
        Zone("Trigger Furrious", 16f, 0f);
        Place(Prefabs.Furrious(), "Furrious", 24f, 0f);
        Prefabs.Set(stage, "furriousCameraPosition", Root("Furrious View", 24f, 2f).transform);
        Portals(1, "Surface Portal", 50f, 0f, "Dungeon Portal", 0f, -20f);
        Portals(3, "Cerber Portal", 20f, -20f, "Arena Portal", 0f, -40f);
        Place(Prefabs.Cerber(), "Cerber", 12f, -40f).GetComponent<BodyEnemy>().isObjective = true;
        Zone("Finish", 30f, -40f).gameObject.tag = "Objective";
        return Wake(stage);
    }

    // The city with the poisoner (its lich inside) before the entry portal, and hell with its
    // portals, cages and five hell runes. Night, hour 22.
    public static StageControllerRenaissance06 Renaissance06()
    {
        StageControllerRenaissance06 stage = Stage<StageControllerRenaissance06>("Renaissance06", 22f, -5f, 28f,
            new[] { "Find the way to hell", "Activate the hell runes" });
        Ground("Hell Ground", -20f, -20f, 60f);
        Zone("Trigger Poisoner", 16f, 0f);
        stage.firstPoisoner = Place(Prefabs.Poisoner(), "Poisoner", 22f, 0f).GetComponent<BodyEnemy>();
        Portals(1, "Entry Portal", 34f, 0f, "Hell Gate", 0f, -20f);
        Zone("Trigger Hell", 5f, -20f);
        HellTeleportController hell = Root("Hell Portals").AddComponent<HellTeleportController>();
        hell.portals = new GameObject[6];
        hell.cages = new GameObject[5];
        for (int i = 0; i < hell.portals.Length; i++)
        {
            hell.portals[i] = Prefabs.Child(hell.gameObject, "Hell Portal " + i, 8f + 10f * i, -20f);
            hell.portals[i].AddComponent<SpriteRenderer>();
        }
        for (int i = 0; i < hell.cages.Length; i++)
        {
            hell.cages[i] = Prefabs.Child(hell.gameObject, "Cage " + i, 14f + 10f * i, -20f);
            hell.cages[i].AddComponent<SpriteRenderer>();
            Place(Prefabs.HellRune(), "Hell Rune " + i, 10f + 10f * i, -20f);
        }
        return Wake(stage);
    }
}
