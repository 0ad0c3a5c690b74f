// Stand-in for UnityEngine.UI's Image: a UI picture kept as its sprite and filled share (0 to 1).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
}
