// Stand-in for Unity's SerializeField attribute (engine; not rebuilt): JsonUtility also reads and writes such non-public fields.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
