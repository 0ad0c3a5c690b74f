using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Prefabs;

public class WorldPiecesTests : EngineTest
{
    public WorldPiecesTests() { StageController.EndCinematic(false); }

    static GameObject Make(string name, float x = 0, float y = 0) => Child(null, name, x, y);

    /// <summary>A werewolf hero of player id, walked by its MindPlayer from custom controller id.</summary>
    static void Spawn(byte id, float x, float y = 0) =>
        Object.Instantiate(Werewolf(), new Vector3(x, y), Quaternion.identity).GetComponentInChildren<MindPlayer>().playerID = id;

    static void Walk(int id, float horizontal, int frames)
    {
        ReInput.controllers.GetCustomController(id).SetAxisValue("Horizontal", horizontal);
        EngineLoop.RunFrames(frames);
        ReInput.controllers.GetCustomController(id).SetAxisValue("Horizontal", 0);
        EngineLoop.RunFrame(1 / 60f);
    }

    static void Floor(string layer, float x, float y, float z)
    {
        GameObject go = Make(layer, x, y);
        go.transform.position = new Vector3(x, y, z);
        go.layer = LayerMask.NameToLayer(layer);
        Box(go, 6, 1);
    }

    static Checkpoint Point(float x, bool start, params AudioClip[] clips)
    {
        GameObject go = Make("Checkpoint", x);
        go.SetActive(false);
        Box(go, 1, 1, true);
        Child(go, "Particles").AddComponent<ParticleSystem>();
        Checkpoint c = go.AddComponent<Checkpoint>();
        Set(c, "isStartCheckpoint", start);
        Set(c, "eyes1", Child(go, "Eyes1"));
        Set(c, "eyes2", Child(Child(go, "Eyes2Holder"), "Eyes2"));
        for (int i = 0; i < clips.Length; i++) Set(c, new[] { "enableSound", "disableSound", "loopingSound" }[i], clips[i]);
        go.SetActive(true);
        return c;
    }

    static bool Eyes(Checkpoint c, int player) => c.transform.Find(player == 1 ? "Eyes1" : "Eyes2Holder/Eyes2").gameObject.activeSelf;

    /// <summary>Particles on and the loop up, or both off.</summary>
    static bool Lit(Checkpoint c)
    {
        bool on = c.GetComponentInChildren<ParticleSystem>().emission.enabled;
        Assert.Equal(on ? 0.5f : 0, c.GetComponentInChildren<Audio.Speaker>().volume);
        return on;
    }

    static int Played(AudioClip clip) => Object.FindObjectsOfType<AudioSource>().Count(s => s.clip == clip && !s.loop);

    [Fact]
    public void CheckpointsBelongToThePlayerWhoEnteredLast()
    {
        PlayerPrefs.SetInt("Players", 2);
        AudioClip on = new AudioClip { length = 9 }, off = new AudioClip { length = 9 };
        Floor("Ground", 3, -3, 5);
        Checkpoint start = Point(0, true, on, off, new AudioClip()), next = Point(5, false, on, off);
        Spawn(0, 0, -2.5f);
        Spawn(1, 0, -2.5f);
        EngineLoop.RunFrame(1 / 60f);
        Assert.Equal(new Vector3(0, -2.5f, 5), start.transform.position);
        Assert.True(ReviveController.Reviver1.Checkpoint == start && ReviveController.Reviver2.Checkpoint == start);
        Assert.True(Eyes(start, 1) && Eyes(start, 2) && Lit(start) && !Lit(next) && Played(on) == 0);

        Walk(0, 1, 60);
        Assert.Same(next, ReviveController.Reviver1.Checkpoint);
        Assert.True(Eyes(next, 1) && !Eyes(next, 2) && !Eyes(start, 1) && Eyes(start, 2) && Lit(next) && Lit(start));
        Assert.True(Played(on) == 1 && Played(off) == 1);

        Walk(1, 1, 60);
        Assert.Same(next, ReviveController.Reviver2.Checkpoint);
        Assert.True(Eyes(next, 2) && !Eyes(start, 2) && !Lit(start) && Played(on) == 2);
    }

    [Fact]
    public void CheckpointOnePlayerHidesEyes2AndSitsOnlyOnGroundWithinReach()
    {
        Floor("Platform", 0, -4.5f, 2);
        Floor("Default", 0, -2, 0);
        Floor("Ground", 10, -5.5f, 2);
        Checkpoint start = Point(0, true), next = Point(10, false);
        Spawn(0, 8);
        EngineLoop.RunFrame(1 / 60f);
        Assert.True(start.transform.position == new Vector3(0, -4, 2) && next.transform.position == new Vector3(10, 0, 0));
        Assert.False(start.transform.Find("Eyes2Holder").gameObject.activeSelf);

        Walk(0, 1, 30);
        Assert.True(ReviveController.Reviver1.Checkpoint == next && ReviveController.Reviver2.Checkpoint == start);
        Assert.True(Eyes(start, 2) && !Lit(start) && Lit(next));
    }

    static CrowdManager Crowd(float left, float right, int minFolk, int maxFolk)
    {
        Make("Clock").AddComponent<DayNightCycle>().hoursPerSecond = 0;
        StageController stage = Make("Stage").AddComponent<StageController>();
        stage.enabled = false;
        stage.stageInfo.boundLeft = Make("Left", left).transform;
        stage.stageInfo.boundRight = Make("Right", right).transform;
        CameraManager cameras = Make("Cameras").AddComponent<CameraManager>();
        cameras.camera1 = Make("Camera1", 50).AddComponent<CameraFollowScript>();
        cameras.camera1.objectToFollow = Make("Followed", 50).transform;
        cameras.camera2 = Make("Camera2", 50).AddComponent<CameraFollowScript>();
        Make("Escape", 200).tag = "CrowdEscapePoint";
        CrowdManager crowd = Make("Crowd").AddComponent<CrowdManager>();
        crowd.folkPrefab = Folk();
        crowd.minFolk = minFolk;
        crowd.maxFolk = maxFolk;
        EngineLoop.RunFrame(1 / 60f);
        return crowd;
    }

    [Fact]
    public void CrowdManagerPlacesFolkAtEachNewDay()
    {
        CrowdManager crowd = Crowd(0, 100, 3, 6);
        GameObject[] folk = crowd.Folk.Where(f => f).ToArray();
        Assert.InRange(folk.Length, 3, 5);
        Assert.All(folk, f => Assert.True(f.activeInHierarchy && f.transform.position.x is >= 0 and <= 40 or >= 60 and <= 100 or >= 199.5f and <= 200.5f));

        folk[0].transform.position = new Vector3(-50, 0);
        EngineLoop.RunFrames(10);
        DayNightCycle.dnc.hour = 20;
        EngineLoop.RunFrame(1 / 60f);
        Assert.Equal(-50, folk[0].transform.position.x);
        DayNightCycle.dnc.hour = 8;
        EngineLoop.RunFrame(1 / 60f);
        Assert.True(crowd.Folk[0] == folk[0] && folk[0].transform.position.x >= 0);
    }

    [Fact]
    public void CrowdManagerSendsFolkInCameraSightToEscapePoints()
    {
        CrowdManager crowd = Crowd(45, 55, 4, 5);
        Assert.Equal(4, crowd.Folk.Count(f => f));
        Assert.All(crowd.Folk.Where(f => f), f => Assert.InRange(f.transform.position.x, 199.5f, 200.5f));

        Assert.True(crowd.InCameraSight(new Vector3(40.1f, 0)) && crowd.InCameraSight(new Vector3(59.9f, 0)));
        Assert.False(crowd.InCameraSight(new Vector3(40, 0)) || crowd.InCameraSight(new Vector3(60, 0)));
        CameraManager.cm.camera1.objectToFollow = null;
        Assert.False(crowd.InCameraSight(new Vector3(50, 0)));
    }

    [Fact]
    public void PotionsAreCollectedOnceByAHero()
    {
        GameObject hud = Make("Objectives");
        hud.SetActive(false);
        ObjectiveManager objectives = hud.AddComponent<ObjectiveManager>();
        objectives.tasks = new[] { "Go", "Fight", "Cure" }.Select(s => Child(hud, s).AddComponent<Text>()).ToArray();
        objectives.tasks[2].text = "Cure";
        objectives.tasks[2].gameObject.SetActive(false);
        hud.SetActive(true);
        GameObject cure = Make("Cure", 3), plain = Make("Potion", 6);
        foreach (GameObject potion in new[] { cure, plain }) Box(potion, 1, 1, true);
        cure.AddComponent<CurePotion>();
        plain.AddComponent<PotionCollectable>();
        Spawn(0, 0);
        EngineLoop.RunFrame(1 / 60f);
        Assert.True(objectives.tasks[2].gameObject.activeSelf && objectives.tasks[2].text == "[ ] Cure");

        Walk(0, 1, 80);
        Assert.True(objectives.tasks[2].text == "[x] Cure" && cure && !plain);
        ObjectiveManager.completeTask(2, false);
        Walk(0, -1, 80);
        Assert.Equal("[ ] Cure", objectives.tasks[2].text);
    }

    [Fact]
    public void ProjectileTurnsToItsVelocity()
    {
        ProjectileRotationFromRigidBody arrow = Make("Arrow").AddComponent<ProjectileRotationFromRigidBody>();
        SpriteRenderer sprite = arrow.GetComponent<SpriteRenderer>();
        Assert.False(sprite.enabled);
        EngineLoop.RunFrame(1 / 60f);
        Assert.True(sprite.enabled && sprite.flipY);
        Assert.Equal(180, arrow.transform.eulerAngles.z, 3);
        arrow.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -4);
        EngineLoop.RunFrame(1 / 60f);
        Assert.True(sprite.flipY);
        arrow.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 2);
        EngineLoop.RunFrame(1 / 60f);
        Assert.False(sprite.flipY);
    }

    [Theory]
    [InlineData(1, 0, 0), InlineData(0, 1, 90), InlineData(-1, 1, 135), InlineData(-1, 0, 180), InlineData(-1, -1, 225), InlineData(1, -1, 315)]
    public void VectorToAngleRunsCounterclockwiseFromRight(float x, float y, float degrees)
    {
        Assert.Equal(degrees, ProjectileRotationFromRigidBody.vectorToAngle(new Vector2(x, y)), 3);
    }

    [Fact]
    public void CreditsTextDrawsOneOrderAboveItsParent()
    {
        SpriteRenderer panel = Make("Panel").AddComponent<SpriteRenderer>();
        panel.sortingLayerID = 7;
        panel.sortingOrder = 3;
        MeshRenderer text = Child(panel.gameObject, "Line").AddComponent<MeshRenderer>();
        text.gameObject.AddComponent<CreditsText>();
        EngineLoop.RunFrame(1 / 60f);
        Assert.True(text.sortingLayerID == 7 && text.sortingOrder == 4);
    }
}
