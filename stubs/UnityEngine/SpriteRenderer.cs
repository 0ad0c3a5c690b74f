// Stand-in for UnityEngine's SpriteRenderer: the sprite, tint and flip it would draw with.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipY;
    }
}
