// Stand-in for UnityEngine's Application: a built player that is running.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
    }
}
