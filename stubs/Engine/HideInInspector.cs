// Stand-in for Unity's HideInInspector attribute (engine; not rebuilt): inspector only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
