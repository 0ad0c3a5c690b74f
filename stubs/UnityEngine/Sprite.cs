// Stand-in for UnityEngine's Sprite: an image asset, here only a reference to hand around.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
