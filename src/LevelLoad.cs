using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes: a stage (its number and map taken from the scene name) or the menu.
/// </summary>
public static class LevelLoad
{
    /// <summary>
    /// loadedStage is false while the scene loads and tells afterwards whether it was a stage.
    /// </summary>
    public static void loadScene(string name, bool isStage = true)
    {
        MenuLoad.loadedStage = false;
        if (isStage)
        {
            StageSelect.SetActiveStage(name);
        }
        SceneManager.LoadScene(name);
        MenuLoad.loadedStage = isStage;
    }
}
