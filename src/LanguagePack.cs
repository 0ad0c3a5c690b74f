/*
 * Every player-facing string lives in public fields with English defaults: speaker names, one-line
 * messages, quest titles keyed by stage number, and dialog scripts keyed by stage and then dialog
 * index. Indices may skip numbers; stage 21 has 0, 2, 8 and 9. Each dialog line begins with an
 * upper-case speaker tag and a colon, such as SAGE, HERO, WOLF_HERO, VAMP_HERO, FOLK, FURR or
 * ABBA, and some texts carry tokens like <hero> and <sage>.
 */
using System.Collections.Generic;

/// <summary>
/// Every text of the game. Dialog lines are "SPEAKER:text", so the text holds no colon.
/// </summary>
public class LanguagePack
{
    // Speaker names
    public string sage = "Sage";
    /// <summary>
    /// Field names and texts differ here: folk reads as Villager, and furrious and abbaderon hold
    /// full names, while the dialog tags in use are FOLK, FURR and ABBA.
    /// </summary>
    public string folk = "Villager";
    public string furrious = "Furrious";
    public string abbaderon = "Abbaderon";
    /// <summary>
    /// No dialog line in this pack is tagged for vampireBro, vampireWife or thug.
    /// </summary>
    public string vampireBro = "Vampire Brother";
    public string vampireWife = "Vampire Wife";
    public string thug = "Thug";

    // Messages
    public string pressToSkip = "Press Select to skip";
    /// <summary>
    /// Select is the same Rewired action MenuManager reads to start a stage.
    /// </summary>
    public string pressToContinue = "Press Select to continue";
    public string fastForwardString = "Hidden, time flies...";
    /// <summary>
    /// Describes the HellRune rule: a hero within reach of the rune who presses up activates it,
    /// and then the stage's portal sequence runs.
    /// </summary>
    public string howToEnterThePortal = "Stand at the rune and press up to enter the portal";
    public string dodge = "Dodge!";
    public string loseConditionDie = "All heroes have fallen";
    public string loseConditionTimeRunOut = "Time has run out";
    /// <summary>
    /// EndScreen.Show puts won or lost in its title, while its description text comes from its
    /// caller.
    /// </summary>
    public string won = "Victory";
    public string lost = "Defeat";
    /// <summary>
    /// The word for a stage title. Quest names are looked up by the number shown in that title, so
    /// only stages 1, 2 and 16 have one here.
    /// </summary>
    public string stage = "Stage";

    // Quest names by the stage number shown in the title.
    public Dictionary<int, string> questNames = new Dictionary<int, string>
    {
        { 1, "Imps in the Village" },
        { 2, "The Hound Gate" },
        { 16, "Hell Runes" },
    };

    // dialogs[stage][index]; stage 21 holds the enemy introductions of all stages.
    public Dictionary<int, Dictionary<int, string[]>> dialogs = new Dictionary<int, Dictionary<int, string[]>>
    {
        { 1, new Dictionary<int, string[]>
            {
                { 0, new[] {
                    "SAGE:At last you wake, <hero>.",
                    "WOLF_HERO:My head is heavy. Is the moon up yet?",
                    "VAMP_HERO:The sun still burns. Why wake me now?",
                    "SAGE:Imps have crossed into the village. Walk on and see." } },
                { 1, new[] {
                    "HERO:One imp less.",
                    "SAGE:They came through a portal. Find the rune that opens it." } },
                { 2, new[] {
                    "SAGE:This is the rune, <hero>. Step in." } },
                { 3, new[] {
                    "HERO:The air down here stinks of sulphur.",
                    "HERO:<sage> spoke of a crystal that feeds the portal. It must be near." } },
                { 4, new[] {
                    "HERO:There it is. Break the crystal and the portal dies." } },
                { 5, new[] {
                    "HERO:The crystal is gone. Back to the surface." } },
                { 6, new[] {
                    "FOLK:There! The monster from the crypt!",
                    "FOLK:Burn it!",
                    "HERO:No time to explain. Run!" } },
            }
        },
        { 2, new Dictionary<int, string[]>
            {
                { 0, new[] {
                    "SAGE:The hounds grow bold, <hero>. Their master waits below.",
                    "HERO:Then I go below." } },
                { 1, new[] {
                    "FURR:Who walks in my woods?",
                    "HERO:That howl... Not this one, not yet." } },
                { 2, new[] {
                    "HERO:This path leads to the kennels. The cerber must be there." } },
                { 3, new[] {
                    "HERO:Three heads, one hunger. Let us end this." } },
                { 4, new[] {
                    "HERO:The gate is free. Time to leave." } },
            }
        },
        { 16, new Dictionary<int, string[]>
            {
                { 0, new[] {
                    "SAGE:Abbaderon opens hell portals under the city.",
                    "HERO:Then I close them. Show me the way in." } },
                { 1, new[] {
                    "ABBA:You knock at my door, <hero>? Then burn.",
                    "SAGE:Each hell rune opens the next portal. Activate them all." } },
                { 2, new[] {
                    "HERO:One rune done. On to the next portal." } },
                { 3, new[] {
                    "ABBA:Stop meddling with my runes!" } },
                { 4, new[] {
                    "SAGE:Every rune is spent. His portals fail.",
                    "HERO:Now we leave." } },
                { 5, new[] {
                    "ABBA:Too late. My portals are open." } },
            }
        },
        { 21, new Dictionary<int, string[]>
            {
                { 0, new[] {
                    "HERO:An imp patrol. They must not reach the houses." } },
                { 2, new[] {
                    "HERO:A summoner. It calls more of them out of the fire." } },
                { 8, new[] {
                    "HERO:A poisoner. Keep clear of its fumes." } },
                { 9, new[] {
                    "HERO:The poisoner was only a shell. A lich rises from it!" } },
            }
        },
    };
}
