using System;
using System.Collections.Generic;
using System.Globalization;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

// The start: builds a stage's scene and plays it on the console. Each input line runs one frame
// (or N with "wait N") at 60 frames a second; the buttons named on it are held for its first
// frame, h=X and v=Y set the axes until set again, and an AnimatorPingCode's name is sent to the
// hero's body after that frame, as its clip's event would be. A word prefixed "2:" is player 2's.
// The heroes named after the stage are saved as the menu saves them. The log and every text that
// changes are printed.
public static class Program
{
    static readonly string[] buttons = { "Jump", "Attack", "Special", "Next", "Prev", "Item", "Select" };
    static readonly Dictionary<UnityEngine.Object, string> shown = new Dictionary<UnityEngine.Object, string>();
    static readonly Dictionary<Body, string> alive = new Dictionary<Body, string>();

    public static int Main(string[] args)
    {
        string stage = args.Length > 0 ? args[0] : "Medieval01";
        List<Hero.MonsterID> heroes = new List<Hero.MonsterID>();
        for (int i = 1; i < args.Length; i++)
        {
            if (!Enum.IsDefined(typeof(Hero.MonsterID), args[i]))
            {
                Console.WriteLine("Unknown hero " + args[i] + "; heroes: " + string.Join(", ", Enum.GetNames(typeof(Hero.MonsterID))));
                return 1;
            }
            heroes.Add(Enum.Parse<Hero.MonsterID>(args[i]));
        }
        if (heroes.Count > 0) Scenes.SaveHeroes(Math.Min(heroes.Count, 2), heroes[0], heroes[Math.Min(heroes.Count, 2) - 1]);
        if (Scenes.Build(stage) == null)
        {
            Console.WriteLine("Unknown stage " + stage + "; stages: " + string.Join(", ", Scenes.Stages));
            return 1;
        }

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            int frames = 1;
            List<(CustomController, string)> held = new List<(CustomController, string)>();
            List<(int, AnimatorPingCode)> pings = new List<(int, AnimatorPingCode)>();
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                int player = words[i].StartsWith("2:") ? 1 : 0;
                string word = words[i].Substring(2 * player);
                CustomController input = ReInput.controllers.GetCustomController(player);
                if (word.StartsWith("h=") || word.StartsWith("v="))
                    input.SetAxisValue(word[0] == 'h' ? "Horizontal" : "Vertical", float.Parse(word.Substring(2), CultureInfo.InvariantCulture));
                else if (word == "wait" && i + 1 < words.Length)
                    frames = int.Parse(words[++i]);
                else if (Array.IndexOf(buttons, word) >= 0)
                    held.Add((input, word));
                else if (Enum.IsDefined(typeof(AnimatorPingCode), word))
                    pings.Add((player, Enum.Parse<AnimatorPingCode>(word)));
                else
                    Console.WriteLine("(unknown input: " + words[i] + ")");
            }

            foreach (var (input, button) in held) input.SetButtonValue(button, true);
            for (int f = 0; f < frames; f++)
            {
                EngineLoop.RunFrame(1f / 60f);
                if (f == 0)
                {
                    foreach (var (input, button) in held) input.SetButtonValue(button, false);
                    foreach (var (player, code) in pings)
                    {
                        MindPlayer mind = player == 0 ? MindPlayer.player1 : MindPlayer.player2;
                        if (mind && mind.bodyHero) mind.bodyHero.pingFromAnimator(code);
                    }
                }
                ShowBodies();
                ShowTexts();
            }
            ShowTexts(true);
        }
        return 0;
    }

    // Prints bodies as they appear and go.
    static void ShowBodies()
    {
        foreach (Body body in UnityEngine.Object.FindObjectsOfType<Body>())
        {
            if (alive.ContainsKey(body)) continue;
            alive[body] = body.name;
            Console.WriteLine("+ " + body.name + " at " + Where(body.transform));
        }
        foreach (Body body in new List<Body>(alive.Keys).FindAll(b => !b))
        {
            Console.WriteLine("- " + alive[body]);
            alive.Remove(body);
        }
    }

    static string Where(Transform t)
    {
        return t.position.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + t.position.y.ToString("0.0", CultureInfo.InvariantCulture);
    }

    // Prints each UI Text and TextMesh whose text differs from what was last printed; after each
    // line also where the heroes are.
    static void ShowTexts(bool heroes = false)
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) Show(text, text.text);
        foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>()) Show(mesh, mesh.text);
        if (!heroes) return;
        foreach (BodyHero hero in UnityEngine.Object.FindObjectsOfType<BodyHero>()) Show(hero, "at " + Where(hero.transform));
    }

    static void Show(UnityEngine.Object owner, string text)
    {
        string last;
        if (!shown.TryGetValue(owner, out last)) last = string.Empty;
        if (last == text) return;
        shown[owner] = text;
        Console.WriteLine("[" + owner.name + "] " + text.Replace("\n", " | "));
    }
}
