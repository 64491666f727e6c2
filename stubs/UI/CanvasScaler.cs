// Stand-in for Unity UI's CanvasScaler (outside library; nothing is scaled): holds how width or height is matched.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }
}
