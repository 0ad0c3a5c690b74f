using System;
using System.Collections.Generic;
using System.IO;
using Rewired;
using UnityEngine;
using Xunit;

public class StageScratchTests : EngineTest
{
    static CustomController Pad { get { return ReInput.controllers.GetCustomController(0); } }
    static StreamWriter log;
    static List<StageState> States(StageController s) { return (List<StageState>)typeof(StageController).GetField("states", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s); }
    StageController stage; int last = -1;
    void F(float sec) { for (int i = 0; i < (int)(sec * 60); i++) Frame(); }
    void Frame()
    {
        EngineLoop.RunFrame(1 / 60f);
        int n = States(stage).Count;
        if (n != last) { Console.WriteLine("t=" + Time.time.ToString("0.00") + " states " + n + " dialog " + DialogSystem.dialogActive() + " hero " + (stage.hero1 ? stage.hero1.body.transform.position.ToString() : "-") + " cin " + StageController.CinematicIsPlaying); last = n; }
    }
    void Press(string b) { Pad.SetButtonValue(b, true); Frame(); Pad.SetButtonValue(b, false); Frame(); }
    void Skip() { for (int i = 0; i < 200 && DialogSystem.dialogActive(); i++) { Press("Select"); F(0.1f); } }
    void Walk(float x) { float d = Mathf.Sign(x - stage.hero1.body.transform.position.x); Pad.SetAxisValue("Horizontal", d); for (int i = 0; i < 2000 && Mathf.Sign(x - stage.hero1.body.transform.position.x) == d; i++) Frame(); Pad.SetAxisValue("Horizontal", 0); Frame(); }
    void Up() { Pad.SetAxisValue("Vertical", 1); Frame(); Frame(); Pad.SetAxisValue("Vertical", 0); Frame(); }

    [Fact]
    public void M01()
    {
        var w = new StreamWriter("/tmp/stages/m01.txt"); w.AutoFlush = true; Console.SetOut(w);
        try {
        Scenes.SaveHeroes(1);
        stage = Scenes.Medieval01();
        F(7); Skip(); F(0.5f);
        Console.WriteLine("walk to 21"); Walk(21); F(1.5f); Skip(); F(2f);
        var imp = GameObject.Find("Imp").GetComponent<BodyEnemy>();
        bool died; imp.takeDMG(1000, Vector2.zero, imp.transform.position, out died, stage.hero1.body);
        Console.WriteLine("imp died " + died); F(1f); Skip();
        Console.WriteLine("walk to 65"); Walk(65); F(1f); Skip();
        Console.WriteLine("walk to 70"); Walk(70); Up(); F(2f); Skip(); F(3); Skip(); F(3); Skip(); F(2);
        Console.WriteLine("walk to 13"); Walk(13.5f); F(2f); Skip(); F(3f);
        var cr = GameObject.Find("Crystal").GetComponent<Body>();
        cr.takeDMG(1000, Vector2.zero, cr.transform.position, out died, stage.hero1.body); F(1f); Skip();
        Console.WriteLine("walk to 0"); Walk(0f); Up(); F(4f); Skip(); F(10f);
        } finally { w.Flush(); }
    }

    [Fact]
    public void M02()
    {
        var w = new StreamWriter("/tmp/stages/m02.txt"); w.AutoFlush = true; Console.SetOut(w);
        try {
        Scenes.SaveHeroes(1);
        stage = Scenes.Medieval02();
        F(7); Skip(); F(0.5f);
        Console.WriteLine("walk to 17"); Walk(17); F(1.5f); Skip(); F(2f);
        Console.WriteLine("hero at " + stage.hero1.body.transform.position + " hour " + DayNightCycle.dnc.hour);
        Console.WriteLine("walk to 50"); Walk(50); Up(); F(2f); Skip();
        Console.WriteLine("walk to 20"); Walk(20); Up(); F(3f); Skip(); F(3);
        var c = GameObject.Find("Cerber").GetComponent<BodyEnemy>();
        bool died; c.takeDMG(10000, Vector2.zero, c.transform.position, out died, stage.hero1.body);
        Console.WriteLine("cerber died " + died); F(1f); Skip();
        Console.WriteLine("walk to 30"); Walk(30); F(5f);
        Console.WriteLine("hero at " + stage.hero1.body.transform.position + " hour " + DayNightCycle.dnc.hour);
        } finally { w.Flush(); }
    }

    [Fact]
    public void R06()
    {
        var w = new StreamWriter("/tmp/stages/r06.txt"); w.AutoFlush = true; Console.SetOut(w);
        try {
        Scenes.SaveHeroes(1);
        stage = Scenes.Renaissance06();
        F(7); Skip(); F(0.5f);
        Console.WriteLine("walk to 17"); Walk(17); F(1.5f); Skip(); F(2f);
        var c = ((StageControllerRenaissance06)stage).firstPoisoner;
        bool died; c.takeDMG(10000, Vector2.zero, c.transform.position, out died, stage.hero1.body);
        Console.WriteLine("poisoner died " + died); F(2f); Skip(); F(3);
        var l = FindObjectLich();
        Console.WriteLine("lich " + (l ? l.name + l.gameObject.activeInHierarchy : "none"));
        if (l) { l.takeDMG(10000, Vector2.zero, l.transform.position, out died, stage.hero1.body); Console.WriteLine("lich died " + died);} F(2f);
        Console.WriteLine("walk to 34 bound " + StageController.boundRight); Walk(34); Up(); F(2f); Skip();
        Console.WriteLine("walk to 10"); Walk(10); F(3f); Skip(); F(3);Up(); F(1f); Skip(); F(6); Skip();
        Console.WriteLine("walk to 20"); Walk(20); Up(); F(6); Skip();
        Console.WriteLine("walk to 30"); Walk(30); Up(); F(6); Skip(); F(2); Skip(); F(4);
        } finally { w.Flush(); }
    }
    static BodyLich FindObjectLich() { return UnityEngine.Object.FindObjectOfType<BodyLich>(); }

    [Fact]
    public void Hide()
    {
        var w = new StreamWriter("/tmp/stages/hide.txt"); w.AutoFlush = true; Console.SetOut(w);
        try {
        Scenes.SaveHeroes(1);
        stage = Scenes.Medieval01();
        F(7); Skip(); F(0.5f);
        DayNightCycle.dnc.hour = 10;
        Walk(14); Pad.SetAxisValue("Vertical", -1); F(0.2f); Pad.SetAxisValue("Vertical", 0);
        Console.WriteLine("hidden " + stage.hero1.bodyHero.isHiden + " ts " + Time.timeScale + " msg " + GameObject.Find("Message").GetComponent<UnityEngine.UI.Text>().text);
        for (int i=0;i<5;i++){ F(0.5f); Console.WriteLine("ts " + Time.timeScale + " hour " + DayNightCycle.dnc.hour); }
        Pad.SetAxisValue("Horizontal", 1); F(0.1f); Pad.SetAxisValue("Horizontal", 0);
        Console.WriteLine("hidden " + stage.hero1.bodyHero.isHiden + " ts " + Time.timeScale + " msg " + GameObject.Find("Message").GetComponent<UnityEngine.UI.Text>().text);
        for (int i=0;i<5;i++){ F(0.5f); Console.WriteLine("ts " + Time.timeScale + " hour " + DayNightCycle.dnc.hour); }
        StageController.SetPosition(stage.hero1.body, new Vector3(0,-20), true);
        for (int i=0;i<3;i++){ F(0.5f); Console.WriteLine("ts " + Time.timeScale + " hour " + DayNightCycle.dnc.hour + " y " + stage.hero1.body.transform.position.y); }
        } finally { w.Flush(); }
    }
    [Fact]
    public void Lose2()
    {
        var w = new StreamWriter("/tmp/stages/lose.txt"); w.AutoFlush = true; Console.SetOut(w);
        try {
        Scenes.SaveHeroes(2, Hero.MonsterID.werewolf, Hero.MonsterID.werewolf);
        stage = Scenes.Renaissance06();
        EngineLoop.RunFrame(1/60f);
        Console.WriteLine(stage.hero1.body.name + " / " + stage.hero2.body.name + " " + CameraManager.cm.secondaryCamera.show + " " + (CameraManager.cm.camera2.objectToFollow == stage.hero2.body.transform));
        Console.WriteLine(stage.hero2.bodyHero.animator.GetComponent<SpriteRenderer>().sharedMaterial);
        Console.WriteLine("exp " + stage.stageInfo.experienceCap + " fog " + FogManager.Intensity + " " + FogManager.Color);
        F(3);
        stage.hero1.bodyHero.die(); F(0.5f);
        Console.WriteLine("after 1 " + GameObject.Find("End Screen").activeSelf);
        stage.hero2.bodyHero.die(); F(0.5f);
        Console.WriteLine("after 2 " + GameObject.Find("End Screen").activeSelf + GameObject.Find("End Description").GetComponent<UnityEngine.UI.Text>().text);
        } finally { w.Flush(); }
    }
}
