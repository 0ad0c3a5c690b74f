/*
 * Heroes are loaded from PlayerPrefs on the first access to heroList. The player count and the two
 * chosen hero indices are read from PlayerPrefs again on every access.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved heroes and the players' choice, kept in PlayerPrefs.
/// </summary>
public static class HeroSelect
{
    static List<Hero> list;

    public static List<Hero> heroList
    {
        get
        {
            if (list == null) loadHeroes();
            return list;
        }
    }

    public static int players { get { return PlayerPrefs.GetInt("Players", 1); } }
    public static int hero1 { get { return PlayerPrefs.GetInt("Hero1", 0); } }
    /// <summary>
    /// The defaults pick the first two list entries, which match the two built-in heroes.
    /// </summary>
    public static int hero2 { get { return PlayerPrefs.GetInt("Hero2", 1); } }

    /// <summary>
    /// Hero i is kept under "Hero" + i + "Name", "Monster", "Level", "Pet", "Pets" and "Talents".
    /// </summary>
    public static void loadHeroes()
    {
        list = new List<Hero>();
        int count = PlayerPrefs.GetInt("Heroes", 0);
        for (int i = 0; i < count; i++)
        {
            string key = "Hero" + i;
            // Missing keys fall back to an empty name and monster 0, a werewolf.
            Hero hero = new Hero(PlayerPrefs.GetString(key + "Name", string.Empty), (Hero.MonsterID)PlayerPrefs.GetInt(key + "Monster", 0));
            hero.level = PlayerPrefs.GetInt(key + "Level", 1);
            hero.selectedPet = PlayerPrefs.GetInt(key + "Pet", 0);
            hero.pets = PlayerPrefs.GetInt(key + "Pets", 0);
            string talents = PlayerPrefs.GetString(key + "Talents", string.Empty);
            // Each character is one digit, a talent level: "0310" sets levels 0, 3, 1, 0. Extra
            // characters are ignored, and talents with no character stay at level 0.
            for (int t = 0; t < talents.Length && t < hero.talents.Length; t++)
                hero.talents[t] = talents[t] - '0';
            list.Add(hero);
        }

        // With no saved heroes, two defaults are supplied, so a fresh install still has heroes to
        // choose.
        if (count == 0)
        {
            list.Add(new Hero("Wolfram", Hero.MonsterID.werewolf));
            list.Add(new Hero("Drake", Hero.MonsterID.vampire));
        }
    }
}
