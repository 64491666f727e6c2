// Stand-in for Unity UI's Image (outside library; nothing is drawn): holds its sprite and color.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
