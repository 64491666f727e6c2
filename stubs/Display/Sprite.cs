// Stand-in for Unity's Sprite (engine asset; nothing is drawn): a blank named placeholder made by the host.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Sprite() { }

        // Host-facing (Unity's Sprite.Create takes a texture): a blank sprite with that name.
        public static Sprite Create(string name)
        {
            return new Sprite { name = name };
        }
    }
}
