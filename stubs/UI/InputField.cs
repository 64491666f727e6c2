// Stand-in for Unity UI's InputField (outside library; nothing is drawn): holds the typed text.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : UIBehaviour
    {
        [SerializeField] private string text_ = "";

        public string text { get { return text_; } set { text_ = value ?? ""; } }
    }
}
