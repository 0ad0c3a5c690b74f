// Stand-in for UnityEngine.SceneManagement's SceneManager: a load unloads the scene's objects and names
// the active scene; objects made after it belong to it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string activeName = "";

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeName };
        }

        public static void LoadScene(string sceneName)
        {
            EngineLoop.UnloadScene();
            activeName = sceneName;
        }
    }
}
