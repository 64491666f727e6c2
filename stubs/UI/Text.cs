// Stand-in for Unity UI's Text (outside library; nothing is drawn): holds its text.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string text_ = "";

        public virtual string text { get { return text_; } set { text_ = value ?? ""; } }
    }
}
