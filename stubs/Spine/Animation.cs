// Stand-in for Spine's Animation (outside library; nothing is animated): a name and a fixed duration.
namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
