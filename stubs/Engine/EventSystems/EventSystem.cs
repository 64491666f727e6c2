// Stand-in for Unity's EventSystems.EventSystem (engine; not rebuilt): the current one is the last enabled.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        protected virtual void OnEnable()
        {
            current = this;
        }

        protected virtual void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}
