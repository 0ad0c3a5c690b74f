/// <summary>
/// A hero's level 0 to 3 in each talent gives a percent and a bonus that the bodies read.
/// </summary>
public static class Talents
{
    public enum Names
    {
        LoneWolf,
        ChildOfTheMoon,
        ThickHide,
        WoundLicking,
        CallOfFury,
        BattleFrenzy,
        PowerfulMind,
        SwiftWings,
        MasterOfEvasion,
        ChildOfNight,
        AncientWisdom,
        Bloodthirst,
    }

    public enum TypeAttack { normal, special, ground }

    public struct Stats
    {
        public float percent;
        public int bonus;

        public Stats(float percent, int bonus)
        {
            this.percent = percent;
            this.bonus = bonus;
        }
    }

    // Levels 1 to 3 of each talent, in Names order.
    static readonly Stats[,] table =
    {
        // LoneWolf: normal damage +percent; bonus: bleeding time in s at level 1, then its damage.
        { new Stats(0.1f, 3), new Stats(0.15f, 30), new Stats(0.2f, 45) },
        // ChildOfTheMoon: special damage +percent, rage maximum +bonus.
        { new Stats(0.1f, 10), new Stats(0.2f, 20), new Stats(0.3f, 30) },
        // ThickHide: armor +percent x 100, HP maximum +bonus.
        { new Stats(0.05f, 20), new Stats(0.1f, 40), new Stats(0.15f, 60) },
        // WoundLicking: HP regeneration +percent, regenerating below bonus HP.
        { new Stats(0.25f, 50), new Stats(0.5f, 75), new Stats(1f, 100) },
        // CallOfFury: rage from hits +percent, rage falling back bonus % slower.
        { new Stats(0.25f, 25), new Stats(0.5f, 50), new Stats(0.75f, 75) },
        // BattleFrenzy: attack speed +percent / 100 a rage point; move speed by bonus from level 2.
        { new Stats(0.25f, 0), new Stats(0.5f, 50), new Stats(0.75f, 100) },
        // PowerfulMind: RP regeneration +percent, RP maximum +bonus.
        { new Stats(0.1f, 10), new Stats(0.2f, 20), new Stats(0.3f, 30) },
        // SwiftWings: wave distance +percent, walk, fly and animation speed +bonus %.
        { new Stats(0.2f, 10), new Stats(0.3f, 15), new Stats(0.4f, 20) },
        // MasterOfEvasion: percent x 100 s to build a dodge stack, up to bonus stacks.
        { new Stats(0.05f, 1), new Stats(0.04f, 2), new Stats(0.03f, 3) },
        // ChildOfNight: damage +percent except ground attacks, RP +bonus a kill.
        { new Stats(0.1f, 5), new Stats(0.15f, 10), new Stats(0.2f, 15) },
        // AncientWisdom: casting speed +bonus %, charm +bonus s.
        { new Stats(0f, 2), new Stats(0f, 10), new Stats(0f, 25) },
        // Bloodthirst: leech damage +percent, +bonus leeches sucking fully.
        { new Stats(0.1f, 1), new Stats(0.2f, 2), new Stats(0.3f, 3) },
    };

    // Damage gained a hero level above the first, by attack type.
    static readonly float[] levelDmg = { 0.05f, 0.1f, 0.05f };

    /// <summary>
    /// 0 for a body without a hero.
    /// </summary>
    public static int getTalentLevel(Names name, Body body)
    {
        MindPlayer player = body ? body.mind as MindPlayer : null;
        return player ? player.hero.talents[(int)name] : 0;
    }

    /// <summary>
    /// The stats of the hero's level, or of the given level; zeros at level 0.
    /// </summary>
    public static Stats getTalentStats(Names name, Body body, int level = -1)
    {
        if (level < 0) level = getTalentLevel(name, body);
        return level > 0 ? table[(int)name, level - 1] : new Stats();
    }

    public static float GetLvlDmgMultiplier(Body body, TypeAttack type)
    {
        MindPlayer player = body ? body.mind as MindPlayer : null;
        return player ? 1 + (player.hero.level - 1) * levelDmg[(int)type] : 1;
    }
}
