// Stand-in for UnityEngine.SceneManagement's Scene: a scene known by its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }
}
