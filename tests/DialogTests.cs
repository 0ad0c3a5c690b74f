/*
 * Drives DialogSystem on the stub engine and reads back what each side of the dialog box shows.
 * The constructor builds the panel, a MessageGUI text and player 1, then runs one frame. The
 * helpers run frames of 0.125 s, format the visible line and play a queued dialog to its end. The
 * tests cover typing, skipping, speaker sides, timing and fades, hero-specific lines, the choice
 * of hero and how new lines join the queue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DialogSystem;
using static Prefabs;

public class DialogTests : EngineTest
{
    readonly DialogSystem dialogs;
    readonly Text message;
    readonly MindPlayer player1;

    public DialogTests()
    {
        HeroSelect.loadHeroes();
        OnTriggerWin.LastTriggerPlayer = null;
        GameObject root = Child(null, "Dialogs"), left = Child(root, "Left"), right = Child(root, "Right");
        // The root stays inactive until every reference and timing field is set, so DialogSystem
        // starts only once they are in place.
        root.SetActive(false);
        dialogs = root.AddComponent<DialogSystem>();
        (dialogs.leftImage, dialogs.leftNameText, dialogs.leftText) = (Add<Image>(left, "Image"), Add<Text>(left, "Name"), Add<Text>(left, "Text"));
        (dialogs.rightImage, dialogs.rightNameText, dialogs.rightText) = (Add<Image>(right, "Image"), Add<Text>(right, "Name"), Add<Text>(right, "Text"));
        // Each portrait sprite is named after its face, which is how Shown tells which portrait is
        // up.
        foreach (string face in "werewolf vampire sage folk furrious abbadorem bro wife ghost thug".Split())
            Set(dialogs, face + "Texture", new Sprite { name = face });
        (dialogs.alfa, dialogs.fadingTime, dialogs.timeForOneLetter, dialogs.extraTime) = (255, 0.25f, 0.25f, 0.5f);
        root.SetActive(true);
        message = new GameObject("Message").AddComponent<MessageGUI>().GetComponent<Text>();
        player1 = new GameObject("Player1").AddComponent<MindPlayer>();
        Run();
    }

    static void Run(int n = 1) => Frames(n, 0.125f);

    string Shown()
    {
        bool r = dialogs.rightVisible;
        Sprite face = (r ? dialogs.rightImage : dialogs.leftImage).sprite;
        return (r ? "R " : "L ") + (face ? face.name : "-") + " " + (r ? dialogs.rightNameText : dialogs.leftNameText).text + ":" + (r ? dialogs.rightText : dialogs.leftText).text;
    }

    /// <summary>Runs the queued dialog to its end, skipping each line once it has started.</summary>
    List<string> PlayAll()
    {
        List<string> said = new List<string>();
        Run(3);
        while (dialogActive())
        {
            // The first Skip finishes the line being typed, so its full text is recorded. The
            // second Skip moves on to the next line.
            Skip();
            Run();
            said.Add(Shown());
            Skip();
        }
        return said;
    }

    [Fact]
    public void StageDialogTypesOutAndSkips()
    {
        StageController.SetDialog(1, 1);
        Run();
        Assert.Equal("L werewolf Wolfram:", Shown());
        string Typed() { Run(); return dialogs.leftText.text; }
        // At 0.125 s a frame and 0.25 s a letter, a new letter shows every second frame, giving O,
        // O and then On.
        Assert.Equal(new[] { "O", "O", "On" }, new[] { Typed(), Typed(), Typed() });
        Assert.Equal((1f, 0f), (dialogs.leftImage.color.a, dialogs.rightImage.color.a));

        // A Skip mid-line shows the whole line at once. The next Skip starts the sage's line on
        // the right, which swaps the portrait alphas.
        Skip();
        Run();
        Assert.Equal("One imp less.", dialogs.leftText.text);
        Skip();
        Run(2);
        Assert.Equal("R sage Sage:T", Shown());
        Assert.Equal((0f, 1f), (dialogs.leftImage.color.a, dialogs.rightImage.color.a));

        // Two Skips with no frame between them complete the last line and close the dialog. The
        // skip prompt clears on the next frame.
        Skip();
        Skip();
        Assert.False(dialogActive());
        Run();
        Assert.Equal("", message.text);
    }

    [Fact]
    public void EachSpeakerHasItsSidePortraitAndName()
    {
        // Each speaker tag picks its side, portrait and name. HERO takes the hero passed in, here
        // Drake on the left.
        setDialog("HERO:x SAGE:x FOLK:x FURR:x ABBA:x BRO:x WIFE:x GHOST:x THUG:x".Split(), HeroSelect.heroList[1]);
        Assert.Equal(new[] { "L vampire Drake:x", "R sage Sage:x", "R folk Villager:x", "R furrious Furrious:x",
            "R abbadorem Abbaderon:x", "R bro Vampire Brother:x", "R wife Vampire Wife:x", "R ghost Abbaderon:x",
            "R thug Thug:x" }, PlayAll());
    }

    [Fact]
    public void LineLastsItsLettersPlusExtraTimeThenWaitsForTheFade()
    {
        setDialog(new[] { "SAGE:Hello", "FOLK:Yes" });
        Assert.Equal(Language.get().pressToSkip, message.text);
        // Hello has 5 letters at 0.25 s each plus 0.5 s extra, so it lasts 1.75 s, or 14 frames.
        // The 0.25 s fade keeps Sage up for two more frames.
        Run(14);
        Assert.Equal("Hello", dialogs.rightText.text);
        Run(2);
        Assert.Equal("Sage", dialogs.rightNameText.text);
        Run();
        Assert.Equal("Villager", dialogs.rightNameText.text);

        // The last line keeps the prompt until its own time and fade have run out, and the dialog
        // ends one frame later.
        Run(9);
        Assert.Equal((true, Language.get().pressToSkip), (dialogActive(), message.text));
        Run();
        Assert.Equal((false, ""), (dialogActive(), message.text));
    }

    [Fact]
    public void ExclusiveLinesPlayOnlyForTheirMonsterAndTagsBecomeNames()
    {
        string walk = "R sage Sage:Imps have crossed into the village. Walk on and see.";
        // The same stage dialog plays for Wolfram or for Drake, and each hears only the lines
        // meant for its monster.
        StageController.SetDialog(1, 0);
        Assert.Equal(new[] { "R sage Sage:At last you wake, Wolfram.", "L werewolf Wolfram:My head is heavy. Is the moon up yet?", walk }, PlayAll());
        setDialog(Language.get().dialogs[1][0], HeroSelect.heroList[1]);
        Assert.Equal(new[] { "R sage Sage:At last you wake, Drake.", "L vampire Drake:The sun still burns. Why wake me now?", walk }, PlayAll());

        // The default hero is a werewolf, so the VAMP_ lines are dropped, and <SAGE> and <hero>
        // become names.
        setDialog(new[] { "HERO:<SAGE> and <hero>", "VAMP_HERO:a", "VAMP_SAGE:b" });
        Assert.Equal(new[] { "L werewolf Wolfram:Sage and Wolfram" }, PlayAll());
        Run();
        Assert.Equal("", message.text);
    }

    [Fact]
    public void WithoutMindLastTriggerPlayerElsePlayer1ElsePlayer2()
    {
        var player2 = new GameObject("Player2").AddComponent<MindPlayer>();
        player2.playerID = 1;
        Run();
        string[] hero = { "HERO:<hero>" }, wolfram = { "L werewolf Wolfram:Wolfram" };
        // With no player given and no last trigger, player 1's hero Wolfram speaks.
        setDialog(hero, (MindPlayer)null);
        Assert.Equal(wolfram, PlayAll());

        // The last trigger player decides the hero over player 1, unless a player is passed in.
        OnTriggerWin.LastTriggerPlayer = player2;
        StageController.SetDialog(1, 5);
        Assert.Equal(new[] { "L vampire Drake:The crystal is gone. Back to the surface." }, PlayAll());
        setDialog(hero, player1);
        Assert.Equal(wolfram, PlayAll());

        OnTriggerWin.LastTriggerPlayer = null;
        // With player 1 gone and no last trigger, player 2's hero Drake speaks.
        UnityEngine.Object.DestroyImmediate(player1.gameObject);
        setDialog(hero);
        Assert.Equal(new[] { "L vampire Drake:Drake" }, PlayAll());
    }

    [Fact]
    public void NullEmptiesTheQueueClearingReplacesItElseLinesAppend()
    {
        string[] ab = { "SAGE:a", "SAGE:b" }, c = { "FOLK:c" };
        setDialog(ab);
        Run();
        // Lines set during a dialog join its queue, so c follows the remaining b.
        setDialog(c);
        Assert.Equal(new[] { "R sage Sage:b", "R folk Villager:c" }, PlayAll());
        setDialog(ab);
        Run();
        // Clearing drops the lines that were left, and null empties the queue and ends the dialog.
        setDialog(c, shouldClearOldDialog: true);
        Assert.Equal(new[] { "R folk Villager:c" }, PlayAll());
        setDialog(ab);
        Run();
        setDialog(null);
        Run();
        Assert.Equal((false, ""), (dialogActive(), message.text));
    }

    [Fact]
    public void MissingStageDialogIsLoggedNotThrown()
    {
        // A missing index on either axis is logged as an error and starts nothing.
        string log = Logged(() => { StageController.SetDialog(1, 99); StageController.SetDialog(99, 0); });
        Assert.Contains("[Error] Dialog [1][99] is missing", log);
        Assert.Contains("[Error] Dialog [99][0] is missing", log);
        Assert.Equal((false, ""), (dialogActive(), message.text));
    }
}
