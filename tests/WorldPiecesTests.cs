/*
 * Checks checkpoints, crowd placement, potion pickup, projectile rotation and credits text sorting
 * in small scenes built from plain GameObjects and prefabs. Heroes are walked through Rewired
 * custom controllers by id: player 0 with controller 0, player 1 with controller 1. Checkpoint and
 * objective objects are assembled while inactive and switched on only after their fields are set.
 * Reviver1 and Reviver2 hold each player's current checkpoint.
 */
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Prefabs;
using static ReviveController;

public class WorldPiecesTests : EngineTest
{
    public WorldPiecesTests() => StageController.EndCinematic(false);

    static GameObject Make(string name, float x = 0, float y = 0) => Child(null, name, x, y);

    /// <summary>A werewolf of player id, walked from custom controller id.</summary>
    static void Wolf(byte id, float x, float y = 0) => Spawn<MindPlayer>(Werewolf(), x, y).playerID = id;

    static void Walk(int id, float horizontal, int frames)
    {
        CustomController pad = ReInput.controllers.GetCustomController(id);
        pad.SetAxisValue("Horizontal", horizontal);
        Frames(frames);
        // The axis is zeroed and one more frame runs, so the hero has stopped before the test
        // asserts.
        pad.SetAxisValue("Horizontal", 0);
        Frames();
    }

    static Checkpoint Point(float x, bool start, params AudioClip[] clips)
    {
        var go = Make("Checkpoint", x);
        // Unity delays Awake and OnEnable on an inactive object until it is activated, so
        // Checkpoint sees the fields set below.
        go.SetActive(false);
        Box(go, 1, 1, true);
        Add<ParticleSystem>(go, "Particles");
        var c = go.AddComponent<Checkpoint>();
        Set(c, "isStartCheckpoint", start);
        Set(c, "eyes1", Child(go, "Eyes1"));
        Set(c, "eyes2", Child(Child(go, "Eyes2Holder"), "Eyes2"));
        // Clips fill enableSound, disableSound and loopingSound in that order; with fewer clips,
        // the rest stay unset.
        for (int i = 0; i < clips.Length; i++) Set(c, new[] { "enableSound", "disableSound", "loopingSound" }[i], clips[i]);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Player 1 maps to Eyes1; any other number maps to the nested Eyes2.
    /// </summary>
    static bool Eyes(Checkpoint c, int player) => c.transform.Find(player == 1 ? "Eyes1" : "Eyes2Holder/Eyes2").gameObject.activeSelf;

    /// <summary>Particles on and the loop up, or both off.</summary>
    static bool Lit(Checkpoint c)
    {
        bool on = c.GetComponentInChildren<ParticleSystem>().emission.enabled;
        // The looping speaker's volume must agree with the particles: 0.5 while emitting, 0 when
        // not.
        Assert.Equal(on ? 0.5f : 0, c.GetComponentInChildren<Audio.Speaker>().volume);
        return on;
    }

    /// <summary>
    /// Only one-shot sources are counted, so the looping clip never is.
    /// </summary>
    static int Played(AudioClip clip) => Object.FindObjectsOfType<AudioSource>().Count(s => s.clip == clip && !s.loop);

    [Fact]
    public void CheckpointsBelongToThePlayerWhoEnteredLast()
    {
        PlayerPrefs.SetInt("Players", 2);
        AudioClip on = new AudioClip { length = 9 }, off = new AudioClip { length = 9 };
        Floor(new Vector3(3, -3, 5), 6);
        Checkpoint start = Point(0, true, on, off, new AudioClip()), next = Point(5, false, on, off);
        Wolf(0, 0, -2.5f);
        Wolf(1, 0, -2.5f);
        Frames();
        // The start checkpoint snaps onto the floor below and takes its z of 5.
        Assert.Equal(new Vector3(0, -2.5f, 5), start.transform.position);
        Assert.True(Reviver1.Checkpoint == start && Reviver2.Checkpoint == start);
        Assert.True(Eyes(start, 1) && Eyes(start, 2) && Lit(start) && !Lit(next) && Played(on) == 0);

        Walk(0, 1, 60);
        Assert.Same(next, Reviver1.Checkpoint);
        // Player 1 takes next and one enable and one disable sound play; start keeps eyes 2 and
        // stays lit because player 2 still owns it.
        Assert.True(Eyes(next, 1) && !Eyes(next, 2) && !Eyes(start, 1) && Eyes(start, 2) && Lit(next) && Lit(start));
        Assert.True(Played(on) == 1 && Played(off) == 1);

        Walk(1, 1, 60);
        Assert.Same(next, Reviver2.Checkpoint);
        // Once player 2 follows, start has no owner and goes dark.
        Assert.True(Eyes(next, 2) && !Eyes(start, 2) && !Lit(start) && Played(on) == 2);
    }

    [Fact]
    public void CheckpointOnePlayerHidesEyes2AndSitsOnlyOnGroundWithinReach()
    {
        Floor(new Vector3(0, -4.5f, 2), 6, 1, "Platform");
        Floor(new Vector3(0, -2), 6, 1, "Default");
        Floor(new Vector3(10, -5.5f, 2), 6);
        Checkpoint start = Point(0, true), next = Point(10, false);
        Wolf(0, 8);
        Frames();
        // Start drops past the Default floor onto the Platform one at z 2; next, with its floor at
        // -5.5, is out of reach and stays put.
        Assert.True(start.transform.position == new Vector3(0, -4, 2) && next.transform.position == new Vector3(10, 0, 0));
        Assert.False(start.transform.Find("Eyes2Holder").gameObject.activeSelf);

        Walk(0, 1, 30);
        // With no second hero, Reviver2 stays on start, which keeps eyes 2 but is unlit.
        Assert.True(Reviver1.Checkpoint == next && Reviver2.Checkpoint == start);
        Assert.True(Eyes(start, 2) && !Lit(start) && Lit(next));
    }

    static CrowdManager Crowd(float left, float right, int minFolk, int maxFolk)
    {
        Clock();
        Stage(left, right);
        var cameras = Make("Cameras").AddComponent<CameraManager>();
        cameras.camera1 = Make("Camera1", 50).AddComponent<CameraFollowScript>();
        cameras.camera1.objectToFollow = Make("Followed", 50).transform;
        cameras.camera2 = Make("Camera2", 50).AddComponent<CameraFollowScript>();
        // Cameras and their target sit at x 50, with an escape point tagged CrowdEscapePoint at x
        // 200.
        Make("Escape", 200).tag = "CrowdEscapePoint";
        var crowd = Make("Crowd").AddComponent<CrowdManager>();
        (crowd.folkPrefab, crowd.minFolk, crowd.maxFolk) = (Folk(), minFolk, maxFolk);
        Frames();
        return crowd;
    }

    [Fact]
    public void CrowdManagerPlacesFolkAtEachNewDay()
    {
        var crowd = Crowd(0, 100, 3, 6);
        GameObject[] folk = crowd.Folk.Where(f => f).ToArray();
        Assert.InRange(folk.Length, 3, 5);
        // Folk land in the stage but outside camera sight (40 to 60), or within 0.5 of the escape
        // point.
        Assert.All(folk, f => Assert.True(f.activeInHierarchy && f.transform.position.x is >= 0 and <= 40 or >= 60 and <= 100 or >= 199.5f and <= 200.5f));

        folk[0].transform.position = new Vector3(-50, 0);
        Frames(10);
        DayNightCycle.dnc.hour = 20;
        Frames();
        // A night hour leaves moved folk in place; the next morning reuses the same object and
        // puts it back in the stage.
        Assert.Equal(-50, folk[0].transform.position.x);
        DayNightCycle.dnc.hour = 8;
        Frames();
        Assert.True(crowd.Folk[0] == folk[0] && folk[0].transform.position.x >= 0);
    }

    [Fact]
    public void CrowdManagerSendsFolkInCameraSightToEscapePoints()
    {
        // Stage 45 to 55 lies wholly in camera sight, so all four folk go to the escape point.
        var crowd = Crowd(45, 55, 4, 5);
        Assert.Equal(4, crowd.Folk.Count(f => f));
        Assert.All(crowd.Folk.Where(f => f), f => Assert.InRange(f.transform.position.x, 199.5f, 200.5f));

        // Sight is the open interval 40 to 60 around the followed object; with nothing followed,
        // no point is in sight.
        Assert.True(crowd.InCameraSight(new Vector3(40.1f, 0)) && crowd.InCameraSight(new Vector3(59.9f, 0)));
        Assert.False(crowd.InCameraSight(new Vector3(40, 0)) || crowd.InCameraSight(new Vector3(60, 0)));
        CameraManager.cm.camera1.objectToFollow = null;
        Assert.False(crowd.InCameraSight(new Vector3(50, 0)));
    }

    [Fact]
    public void PotionsAreCollectedOnceByAHero()
    {
        var hud = Make("Objectives");
        hud.SetActive(false);
        var objectives = hud.AddComponent<ObjectiveManager>();
        objectives.tasks = new[] { "Go", "Fight", "Cure" }.Select(s => Add<Text>(hud, s)).ToArray();
        Text task = objectives.tasks[2];
        task.text = "Cure";
        task.gameObject.SetActive(false);
        hud.SetActive(true);
        GameObject cure = Make("Cure", 3), plain = Make("Potion", 6);
        foreach (var potion in new[] { cure, plain }) Box(potion, 1, 1, true);
        cure.AddComponent<CurePotion>();
        plain.AddComponent<PotionCollectable>();
        Wolf(0, 0);
        Frames();
        // The hidden task is shown unchecked once the manager starts.
        Assert.True(task.gameObject.activeSelf && task.text == "[ ] Cure");

        Walk(0, 1, 80);
        // Walking right picks up both potions: the cure checks the task and stays in the scene,
        // while the plain potion is destroyed.
        Assert.True(task.text == "[x] Cure" && cure && !plain);
        ObjectiveManager.completeTask(2, false);
        Walk(0, -1, 80);
        // After the task is unchecked, walking back over the cure does not check it again.
        Assert.Equal("[ ] Cure", task.text);
    }

    [Fact]
    public void ProjectileTurnsToItsVelocity()
    {
        var body = Make("Arrow").AddComponent<Rigidbody2D>();
        body.velocity = new Vector2(-3, 3);
        var arrow = body.gameObject.AddComponent<ProjectileRotationFromRigidBody>();
        var sprite = arrow.GetComponent<SpriteRenderer>();
        // The sprite stays hidden until the first frame sets its rotation.
        Assert.False(sprite.enabled);
        Frames();
        Assert.True(sprite.enabled && sprite.flipY);
        // (-3, 3) points at 135 degrees, leftward, so the sprite is flipped; (2, 2) unflips it.
        Assert.Equal(135, arrow.transform.eulerAngles.z, 3);
        body.velocity = new Vector2(0, -4);
        Frames();
        Assert.True(sprite.flipY);
        body.velocity = new Vector2(2, 2);
        Frames();
        Assert.False(sprite.flipY);
        Vector2[] at = { Vector2.right, Vector2.up, new Vector2(-1, 1), new Vector2(1, -1) };
        // Angles come out in [0, 360): (1, -1) gives 315, not -45.
        Assert.Equal(new[] { 0f, 90, 135, 315 }, at.Select(v => (float)System.Math.Round(ProjectileRotationFromRigidBody.vectorToAngle(v), 3)));
    }

    [Fact]
    public void CreditsTextDrawsOneOrderAboveItsParent()
    {
        var panel = Make("Panel").AddComponent<SpriteRenderer>();
        (panel.sortingLayerID, panel.sortingOrder) = (7, 3);
        var text = Add<MeshRenderer>(panel.gameObject, "Line");
        text.gameObject.AddComponent<CreditsText>();
        Frames();
        // The text copies the parent's sorting layer and draws one order higher: 3 + 1 = 4.
        Assert.Equal((7, 4), (text.sortingLayerID, text.sortingOrder));
    }
}
