// Stand-in for UnityEngine's Renderer: drawing state kept as plain values (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingLayerID;
        public int sortingOrder;
    }
}
