/*
 * Exercises the game's input and helper types on the stub engine: touch controls that feed Rewired
 * player 0, the menu reading the pad that Controls.Player1 names, the stored player ids and their
 * wrapping enum, Pool's clamping and regeneration, MultiKeyDictionary's add-on-read indexer and
 * testIXI's context-menu methods. Tests advance the engine with Frames and capture log text with
 * Logged. xUnit builds a new instance for each test, so the constructor clears the static
 * MenuManager.initialized, which a player change is expected to clear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Prefabs;

public class ControlsTests : EngineTest
{
    public ControlsTests() => MenuManager.initialized = false;

    static PointerEventData At(float x, float y) => new PointerEventData { position = new Vector2(x, y) };

    /// <summary>The on-screen controls: six buttons and a 100 x 100 joystick at the origin.</summary>
    static TouchInput Touch()
    {
        var touch = new GameObject("Touch").AddComponent<TouchInput>();
        // Each public TouchButton field gets its own object, named after the field.
        foreach (var f in typeof(TouchInput).GetFields().Where(f => f.FieldType == typeof(TouchButton)))
            f.SetValue(touch, new GameObject(f.Name).AddComponent<TouchButton>());
        // Image brings a RectTransform, so the cast holds. A 100 x 100 pad has its centre at (50,
        // 50) and a reach of 50, and the expected axis values below fit that.
        var pad = new GameObject("Joystick", typeof(Image));
        ((RectTransform)pad.transform).sizeDelta = new Vector2(100, 100);
        Add<Image>(pad, "Knob");
        touch.joystick = pad.AddComponent<TouchJoystick>();
        return touch;
    }

    [Fact]
    public void TouchControlsReachRewiredPlayer0()
    {
        var touch = Touch();
        Player player = ReInput.players.GetPlayer(0);
        string[] actions = { "Jump", "Attack", "Special", "Next", "Prev", "Item" };
        TouchButton[] buttons = { touch.jump, touch.atack, touch.special, touch.next, touch.prev, touch.item };
        ReInput.isReady = false;
        buttons[0].OnPointerDown(At(0, 0));
        Frames();
        Assert.False(player.GetButton("Jump"));
        ReInput.isReady = true;
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].OnPointerDown(At(0, 0));
            Frames();
            // Only the pressed button's action may read true among all six.
            Assert.Equal(new[] { actions[i] }, actions.Where(player.GetButton));
            buttons[i].OnPointerUp(At(0, 0));
            Assert.False(buttons[i].isPressed);
        }
        // (75, 25) lies 25 right of and 25 below the centre, which is half the reach, so the axes
        // are 0.5 and -0.5.
        touch.joystick.OnPointerDown(At(75, 25));
        touch.joystick.OnDrag(At(75, 25));
        Frames();
        Assert.True(player.GetAxis("Horizontal") == 0.5f && player.GetAxis("Vertical") == -0.5f && !player.GetButton("Item"));
        touch.joystick.OnPointerUp(At(75, 25));
        Frames();
        Assert.True(player.GetAxis("Horizontal") == 0 && player.GetAxis("Vertical") == 0);
    }

    [Fact]
    public void JoystickClampsToUnitCircleAndMovesItsKnob()
    {
        TouchJoystick pad = Touch().joystick;
        var knob = (RectTransform)pad.transform.GetChild(0);
        // (100, 100) is (1, 1) in reach units, outside the unit circle. It scales to about 0.7071
        // on each axis, and the knob moves 0.7071 x 50 = 35.36.
        pad.OnDrag(At(100, 100));
        Assert.Equal(0.7071f, pad.GetHorizontal(), 3);
        Assert.Equal(0.7071f, pad.GetVertical(), 3);
        Assert.Equal(35.36f, knob.anchoredPosition.x, 2);
        // (50, 300) is straight up at five times the reach, so it clamps to (0, 1) with the knob
        // 50 up. A release recentres both.
        pad.OnDrag(At(50, 300));
        Assert.True(pad.GetHorizontal() == 0 && pad.GetVertical() == 1 && knob.anchoredPosition == new Vector2(0, 50));
        pad.OnPointerUp(At(50, 300));
        Assert.True(pad.GetVertical() == 0 && knob.anchoredPosition == Vector2.zero);
    }

    [Fact]
    public void MenuReadsTheRewiredPlayerOfControlsPlayer1()
    {
        new GameObject("Menu").AddComponent<MenuManager>();
        Frames();
        Controls.Player1 = Controls.Players.pad1;
        // Once Player1 is pad1, Select on Pad must not load Medieval01, but Select on custom
        // controller 2 must.
        Pad.SetButtonValue("Select", true);
        Frames();
        Assert.NotEqual("Medieval01", SceneManager.GetActiveScene().name);
        ReInput.controllers.GetCustomController(2).SetButtonValue("Select", true);
        Frames();
        Assert.Equal("Medieval01", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ControlsStoreOnlyIds0To3AndTheEnumWraps()
    {
        Assert.True(Controls.player1 == 0 && Controls.player2 == 1);
        Controls.player1 = 3;
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerControls1"));
        // Ids outside 0 to 3 are logged as bad and leave the stored values unchanged.
        string log = Logged(() => { Controls.player1 = 4; Controls.player2 = -1; });
        Assert.True(log.Contains("Bad player ID: 4") && log.Contains("Bad player ID: -1"));
        Assert.True(Controls.player1 == 3 && Controls.player2 == 1);

        MenuManager.initialized = true;
        // The enum setter wraps instead of rejecting: one past pad2 gives keyboard1 and -1 gives
        // pad2. Each change clears MenuManager.initialized.
        Controls.Player2 = Controls.Players.pad2 + 1;
        Assert.True(Controls.Player2 == Controls.Players.keyboard1 && !MenuManager.initialized);
        MenuManager.initialized = true;
        Logged(() => Controls.Player1 = (Controls.Players)(-1));
        Assert.True(Controls.Player1 == Controls.Players.pad2 && !MenuManager.initialized);
    }

    [Fact]
    public void PoolClampsFillsOnFirstReadAndOperatorsChangeIt()
    {
        // The pool reads as full, 100, on first use. Minus returns the same object, so hp itself
        // drops to 70.
        var hp = new Pool(100, 10);
        Assert.Same(hp, hp - 30);
        Assert.Equal(70, hp.Amount);
        // Results are clamped: 70 x 2 = 140 caps at 100, and 100 / 20 = 5 rises to the minimum of
        // 10.
        Assert.Equal(100, (hp *= 2).Amount);
        Assert.Equal(10, (hp /= 20).Amount);
        Assert.True(hp == 10 && hp != 9 && hp < 11 && hp <= 10 && hp > 9 && hp >= 10);
        Assert.Equal(10, (int)(hp + 0.9f));
        Assert.True((bool)hp && !(bool)(Pool)null);
        Assert.Equal(25, (float)(new Pool { max = 40 } - 15));
    }

    [Fact]
    public void PoolRegensPerSecondForcedEvenWhenDisabled()
    {
        // One frame lasts 0.5 s, so a regen of 10 per second adds 5 per update. A disabled pool
        // regenerates only when update is given true.
        Frames(1, 0.5f);
        var rp = new Pool(100, 0, 10);
        rp.makeZero();
        rp.update();
        Assert.Equal(5, rp.Amount);
        rp.isEnable = false;
        rp.update();
        Assert.Equal(5, rp.Amount);
        rp.update(true);
        Assert.Equal(10, rp.Amount);
    }

    [Fact]
    public void PoolMakeMinMaxZeroAndItsState()
    {
        var hp = new Pool(200, 20);
        // Percent runs from min to max: 20 gives 0, and 110 gives (110 - 20) / (200 - 20) = 0.5.
        hp.makeMin();
        Assert.True(hp.Amount == 20 && hp.Percent == 0 && !hp.isEmpty && !hp.isFull);
        Assert.Equal(0.5f, (hp += 90).Percent, 4);
        hp.makeMax();
        Assert.True(hp.isFull && hp.Percent == 1);
        // makeZero lowers min to 0 as well, so a later makeMin stays at 0 and the pool counts as
        // empty.
        hp.makeZero();
        hp.makeMin();
        Assert.True(hp.Amount == 0 && hp.min == 0 && hp.isEmpty);
        var fresh = new Pool(30);
        fresh.makeZero();
        Assert.Equal(0, fresh.Amount);
    }

    [Fact]
    public void MultiKeyDictionaryAddsTheInnerTableOnRead()
    {
        var table = new MultiKeyDictionary<string, int, float>();
        // ContainsKey adds nothing, while merely reading table["b"] adds an empty inner table,
        // which brings the count to 2.
        Assert.False(table.ContainsKey("a", 1));
        Assert.Empty(table);
        table["a"][1] = 2;
        Assert.True(table.ContainsKey("a", 1) && !table.ContainsKey("a", 2) && table["a"][1] == 2);
        Assert.True(table["b"].Count == 0 && table.Count == 2);
        // Through the base Dictionary indexer a missing key still throws, so only the derived
        // indexer adds.
        Assert.Throws<KeyNotFoundException>(() => ((Dictionary<string, Dictionary<int, float>>)table)["c"]);
    }

    [Fact]
    public void TestIXIMenuEntriesNameItsMethods()
    {
        var ixi = ScriptableObject.CreateInstance<testIXI>();
        MethodInfo Method(string name) => typeof(testIXI).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
        var items = typeof(testIXI).GetField("playerBiography").GetCustomAttributes<ContextMenuItemAttribute>().ToArray();
        Assert.Equal(2, items.Length);
        foreach (var item in items)
        {
            ixi.playerBiography = "Born at night";
            Method(item.function).Invoke(ixi, null);
            // ResetBiography must empty the text, and the other entry must replace it with
            // different, non-empty text.
            Assert.True(item.function == "ResetBiography" ? ixi.playerBiography == "" : ixi.playerBiography.Length > 0 && ixi.playerBiography != "Born at night");
        }
        Assert.Equal("Do Something", Method("DoSomething").GetCustomAttribute<ContextMenu>().menuItem);
        Assert.Contains("Perform operation", Logged(() => Method("DoSomething").Invoke(ixi, null)));
    }
}
