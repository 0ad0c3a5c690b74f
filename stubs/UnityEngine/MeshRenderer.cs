// Stand-in for UnityEngine's MeshRenderer: the renderer a TextMesh draws through.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
