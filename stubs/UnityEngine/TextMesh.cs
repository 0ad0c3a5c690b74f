// Stand-in for UnityEngine's TextMesh: world-space text kept as its string and colour; like the
// engine's, it comes with a MeshRenderer.
namespace UnityEngine
{
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
