/// <summary>
/// What the last scene load brought: a stage or the menu. Stages wait for it before they run.
/// </summary>
public static class MenuLoad
{
    public static bool loadedStage;
}
