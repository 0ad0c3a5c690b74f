// Stand-in for UnityEngine's Camera: a component to switch on and off (nothing is rendered).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
