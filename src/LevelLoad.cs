using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes: a stage (its number and map taken from the scene name) or the menu.
/// </summary>
public static class LevelLoad
{
    public static void loadScene(string name, bool isStage = true)
    {
        if (isStage) StageSelect.SetActiveStage(name);
        SceneManager.LoadScene(name);
        MenuLoad.loadedStage = isStage;
    }
}
