// Stand-in for Spine's Skeleton (outside library; nothing is animated): the bones the host gives it.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly List<Bone> bones_ = new List<Bone>();

        // Host-facing: adds a bone with its world position and rotation (degrees).
        public Bone AddBone(string name, float x, float y, float rotation)
        {
            var bone = new Bone(name, x, y, rotation);
            bones_.Add(bone);
            return bone;
        }

        public Bone FindBone(string boneName)
        {
            return bones_.Find(b => b.Name == boneName);
        }
    }
}
