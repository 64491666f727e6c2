// Stand-in for Unity's Events.UnityEvent (engine; not rebuilt): only held as a serialized field here.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
    }
}
