// Stand-in for UnityEngine's TextMesh: world-space text and colour; it comes with a MeshRenderer.
namespace UnityEngine
{
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
