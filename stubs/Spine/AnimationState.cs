// Stand-in for Spine's AnimationState (outside library; nothing is animated): tracks of named animations of a fixed length, raising Complete at each end.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        private readonly List<TrackEntry> tracks_ = new List<TrackEntry>();
        internal readonly Unity.SkeletonAnimation owner_;

        internal AnimationState(Unity.SkeletonAnimation owner)
        {
            owner_ = owner;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, new Animation(animationName, owner_.AnimationLength), loop);
            while (tracks_.Count <= trackIndex)
            {
                tracks_.Add(null);
            }
            tracks_[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks_.Count ? tracks_[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks_.Count)
            {
                tracks_[trackIndex] = null;
            }
        }

        // Advances every track; Complete is raised (after all tracks moved) each time a looping
        // animation passes its end, and once for one that does not loop.
        internal void Update(float delta)
        {
            var completed = new List<TrackEntry>();
            foreach (var entry in tracks_)
            {
                if (entry == null)
                {
                    continue;
                }
                entry.TrackTime += delta;
                float duration = entry.Animation.Duration;
                // (a small tolerance, so frame steps adding up to the length count as reaching it)
                int passes = duration <= 0f ? 1 : (int)((entry.TrackTime + 1e-4f) / duration);
                if (!entry.Loop)
                {
                    passes = System.Math.Min(passes, 1);
                }
                for (; entry.passes_ < passes; entry.passes_++)
                {
                    completed.Add(entry);
                }
            }
            foreach (var entry in completed)
            {
                Complete?.Invoke(entry);
            }
        }
    }
}
