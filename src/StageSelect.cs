using System.Text.RegularExpressions;

/// <summary>
/// The stage chosen to play, set when a stage scene is loaded.
/// </summary>
public static class StageSelect
{
    public enum ActiveMap
    {
        map1,
        map2
    }

    static int activeStage = 1;
    public static ActiveMap activeMap = ActiveMap.map1;

    /// <summary>
    /// The name's first digits are the number; a name starting with 'R' is on map2.
    /// </summary>
    public static void SetActiveStage(string sceneName)
    {
        Match match = Regex.Match(sceneName, @"\d+");
        activeStage = match.Success ? int.Parse(match.Value) : 1;
        activeMap = sceneName.StartsWith("R") ? ActiveMap.map2 : ActiveMap.map1;
    }

    public static int GetActiveStageNumber()
    {
        return activeStage;
    }

    /// <summary>
    /// map2 stages count from 11.
    /// </summary>
    public static string GetActiveStageQuestName()
    {
        string name;
        Language.get().questNames.TryGetValue(activeStage + (activeMap == ActiveMap.map1 ? 0 : 10), out name);
        return name ?? string.Empty;
    }
}
