// Stand-in for Spine's SkeletonAnimation (outside library; nothing is drawn): a skeleton and its AnimationState, advanced each frame.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Host-facing: the length in seconds of every animation this skeleton plays.
        public float AnimationLength = 1f;

        // The skeleton (its bones) is shared with copies made by Instantiate; the state is not.
        private Skeleton skeleton_;
        private AnimationState state_;

        public Skeleton skeleton { get { return skeleton_ ?? (skeleton_ = new Skeleton()); } }
        public Skeleton Skeleton { get { return skeleton; } }

        public AnimationState state
        {
            get
            {
                if (state_ == null || !ReferenceEquals(state_.owner_, this))
                {
                    state_ = new AnimationState(this);
                }
                return state_;
            }
        }
        public AnimationState AnimationState { get { return state; } }

        // Track 0's animation; setting it plays that one looping.
        public string AnimationName
        {
            get
            {
                var entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    state.ClearTrack(0);
                }
                else
                {
                    state.SetAnimation(0, value, true);
                }
            }
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
