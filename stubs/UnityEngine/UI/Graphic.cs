// Stand-in for UnityEngine.UI's Graphic: the base of UI elements, a tint and the RectTransform
// that places it (nothing is drawn).
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
}
