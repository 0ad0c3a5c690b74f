/// <summary>
/// Whether the last scene load brought a stage; stages wait for it before they run.
/// </summary>
public static class MenuLoad
{
    public static bool loadedStage;
}
