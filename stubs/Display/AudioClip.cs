// Stand-in for Unity's AudioClip (engine asset; nothing is heard): a blank named placeholder made by the host.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        // Host-facing (Unity's AudioClip.Create takes samples): a blank clip with that name.
        public static AudioClip Create(string name)
        {
            return new AudioClip { name = name };
        }
    }
}
