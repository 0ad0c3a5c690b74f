// Stand-in for UnityEngine's Material: a shading asset, here only a reference that renderers hold.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
