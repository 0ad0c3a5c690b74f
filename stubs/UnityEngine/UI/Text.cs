// Stand-in for UnityEngine.UI's Text: a UI label kept as its string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
