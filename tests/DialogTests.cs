using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests : EngineTest
{
    const float dt = 0.125f;
    readonly DialogSystem dialogs;
    readonly Text message;
    readonly MindPlayer player1;

    public DialogTests()
    {
        HeroSelect.loadHeroes();
        OnTriggerWin.LastTriggerPlayer = null;
        GameObject root = new GameObject("Dialogs");
        root.SetActive(false);
        dialogs = root.AddComponent<DialogSystem>();
        Transform left = Part<Transform>("Left", root.transform), right = Part<Transform>("Right", root.transform);
        dialogs.leftImage = Part<Image>("LeftImage", left);
        dialogs.rightImage = Part<Image>("RightImage", right);
        dialogs.leftNameText = Part<Text>("LeftName", left);
        dialogs.leftText = Part<Text>("LeftText", left);
        dialogs.rightNameText = Part<Text>("RightName", right);
        dialogs.rightText = Part<Text>("RightText", right);
        dialogs.werewolfTexture = S("wolf");
        dialogs.vampireTexture = S("vamp");
        dialogs.sageTexture = S("sage");
        dialogs.folkTexture = S("folk");
        dialogs.furriousTexture = S("furr");
        dialogs.abbadoremTexture = S("abba");
        dialogs.broTexture = S("bro");
        dialogs.wifeTexture = S("wife");
        dialogs.ghostTexture = S("ghost");
        dialogs.thugTexture = S("thug");
        dialogs.alfa = 255;
        dialogs.fadingTime = 0.25f;
        dialogs.timeForOneLetter = 0.25f;
        dialogs.extraTime = 0.5f;
        root.SetActive(true);
        message = new GameObject("Message").AddComponent<MessageGUI>().GetComponent<Text>();
        player1 = new GameObject("Player1").AddComponent<MindPlayer>();
        EngineLoop.RunFrame(dt);
    }

    static T Part<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name);
        T part = typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        go.transform.SetParent(parent);
        return part;
    }

    static Sprite S(string name)
    {
        return new Sprite { name = name };
    }

    static MindPlayer Player2()
    {
        MindPlayer mind = new GameObject("Player2").AddComponent<MindPlayer>();
        mind.playerID = 1;
        EngineLoop.RunFrame(dt);
        return mind;
    }

    string Shown()
    {
        bool right = dialogs.rightVisible;
        Image image = right ? dialogs.rightImage : dialogs.leftImage;
        return (right ? "R " : "L ") + (image.sprite ? image.sprite.name : "-") + " " +
            (right ? dialogs.rightNameText : dialogs.leftNameText).text + ":" + (right ? dialogs.rightText : dialogs.leftText).text;
    }

    /// <summary>
    /// Runs the queued dialog to its end, skipping each line once it has started (after the
    /// portraits have faded out).
    /// </summary>
    List<string> PlayAll()
    {
        List<string> said = new List<string>();
        EngineLoop.RunFrames(3, dt);
        while (DialogSystem.dialogActive())
        {
            DialogSystem.Skip();
            EngineLoop.RunFrame(dt);
            said.Add(Shown());
            DialogSystem.Skip();
        }
        return said;
    }

    [Fact]
    public void StageDialogTypesOutAndSkips()
    {
        StageController.SetDialog(1, 1);
        EngineLoop.RunFrame(dt);
        Assert.Equal("L wolf Wolfram:", Shown());
        EngineLoop.RunFrame(dt);
        Assert.Equal("O", dialogs.leftText.text);
        EngineLoop.RunFrame(dt);
        Assert.Equal("O", dialogs.leftText.text);
        EngineLoop.RunFrame(dt);
        Assert.Equal("On", dialogs.leftText.text);
        Assert.Equal(1f, dialogs.leftImage.color.a);
        Assert.Equal(0f, dialogs.rightImage.color.a);

        DialogSystem.Skip();
        EngineLoop.RunFrame(dt);
        Assert.Equal("One imp less.", dialogs.leftText.text);
        DialogSystem.Skip();
        EngineLoop.RunFrames(2, dt);
        Assert.Equal("R sage Sage:T", Shown());
        Assert.Equal(0f, dialogs.leftImage.color.a);
        Assert.Equal(1f, dialogs.rightImage.color.a);

        DialogSystem.Skip();
        DialogSystem.Skip();
        Assert.False(DialogSystem.dialogActive());
        EngineLoop.RunFrame(dt);
        Assert.Equal("", message.text);
    }

    [Fact]
    public void EachSpeakerHasItsSidePortraitAndName()
    {
        string[] speakers = { "HERO", "SAGE", "FOLK", "FURR", "ABBA", "BRO", "WIFE", "GHOST", "THUG" };
        DialogSystem.setDialog(Array.ConvertAll(speakers, s => s + ":x"), HeroSelect.heroList[1]);
        Assert.Equal(new[] { "L vamp Drake:x", "R sage Sage:x", "R folk Villager:x", "R furr Furrious:x",
            "R abba Abbaderon:x", "R bro Vampire Brother:x", "R wife Vampire Wife:x", "R ghost Abbaderon:x",
            "R thug Thug:x" }, PlayAll());
    }

    [Fact]
    public void LineLastsItsLettersPlusExtraTimeThenWaitsForTheFade()
    {
        DialogSystem.setDialog(new[] { "SAGE:Hello", "FOLK:Yes" });
        Assert.Equal(Language.get().pressToSkip, message.text);
        EngineLoop.RunFrames(14, dt);
        Assert.Equal("Hello", dialogs.rightText.text);
        EngineLoop.RunFrames(2, dt);
        Assert.Equal("Sage", dialogs.rightNameText.text);
        EngineLoop.RunFrame(dt);
        Assert.Equal("Villager", dialogs.rightNameText.text);

        EngineLoop.RunFrames(9, dt);
        Assert.True(DialogSystem.dialogActive());
        Assert.Equal(Language.get().pressToSkip, message.text);
        EngineLoop.RunFrame(dt);
        Assert.False(DialogSystem.dialogActive());
        Assert.Equal("", message.text);
    }

    [Fact]
    public void ExclusiveLinesPlayOnlyForTheirMonsterAndTagsBecomeNames()
    {
        StageController.SetDialog(1, 0);
        Assert.Equal(new[] { "R sage Sage:At last you wake, Wolfram.", "L wolf Wolfram:My head is heavy. Is the moon up yet?",
            "R sage Sage:Imps have crossed into the village. Walk on and see." }, PlayAll());

        DialogSystem.setDialog(Language.get().dialogs[1][0], HeroSelect.heroList[1]);
        Assert.Equal(new[] { "R sage Sage:At last you wake, Drake.", "L vamp Drake:The sun still burns. Why wake me now?",
            "R sage Sage:Imps have crossed into the village. Walk on and see." }, PlayAll());

        DialogSystem.setDialog(new[] { "HERO:<SAGE> and <hero>", "VAMP_HERO:a", "VAMP_SAGE:b" });
        Assert.Equal(new[] { "L wolf Wolfram:Sage and Wolfram" }, PlayAll());
        EngineLoop.RunFrame(dt);
        Assert.Equal("", message.text);
    }

    [Fact]
    public void WithoutMindLastTriggerPlayerElsePlayer1ElsePlayer2()
    {
        MindPlayer player2 = Player2();
        DialogSystem.setDialog(new[] { "HERO:<hero>" }, (MindPlayer)null);
        Assert.Equal(new[] { "L wolf Wolfram:Wolfram" }, PlayAll());

        OnTriggerWin.LastTriggerPlayer = player2;
        StageController.SetDialog(1, 5);
        Assert.Equal(new[] { "L vamp Drake:The crystal is gone. Back to the surface." }, PlayAll());
        DialogSystem.setDialog(new[] { "HERO:<hero>" }, player1);
        Assert.Equal(new[] { "L wolf Wolfram:Wolfram" }, PlayAll());

        OnTriggerWin.LastTriggerPlayer = null;
        UnityEngine.Object.DestroyImmediate(player1.gameObject);
        DialogSystem.setDialog(new[] { "HERO:<hero>" });
        Assert.Equal(new[] { "L vamp Drake:Drake" }, PlayAll());
    }

    [Fact]
    public void NullEmptiesTheQueueClearingReplacesItElseLinesAppend()
    {
        DialogSystem.setDialog(new[] { "SAGE:a", "SAGE:b" });
        EngineLoop.RunFrame(dt);
        DialogSystem.setDialog(new[] { "FOLK:c" });
        Assert.Equal(new[] { "R sage Sage:b", "R folk Villager:c" }, PlayAll());

        DialogSystem.setDialog(new[] { "SAGE:a", "SAGE:b" });
        EngineLoop.RunFrame(dt);
        DialogSystem.setDialog(new[] { "FOLK:c" }, shouldClearOldDialog: true);
        Assert.Equal(new[] { "R folk Villager:c" }, PlayAll());

        DialogSystem.setDialog(new[] { "SAGE:a", "SAGE:b" });
        EngineLoop.RunFrame(dt);
        DialogSystem.setDialog(null);
        EngineLoop.RunFrame(dt);
        Assert.False(DialogSystem.dialogActive());
        Assert.Equal("", message.text);
    }

    [Fact]
    public void MissingStageDialogIsLoggedNotThrown()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        StageController.SetDialog(1, 99);
        StageController.SetDialog(99, 0);
        Console.SetOut(console);
        Assert.Contains("[Error] Dialog [1][99] is missing", log.ToString());
        Assert.Contains("[Error] Dialog [99][0] is missing", log.ToString());
        Assert.False(DialogSystem.dialogActive());
        Assert.Equal("", message.text);
    }
}
