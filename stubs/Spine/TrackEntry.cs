// Stand-in for Spine's TrackEntry (outside library; nothing is animated): one animation playing on a track.
namespace Spine
{
    public class TrackEntry
    {
        internal int passes_;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }

        public override string ToString()
        {
            return Animation.Name;
        }
    }
}
