// Stand-in for Spine's Bone (outside library; nothing is animated): a bone's world position and rotation, as the host set them.
namespace Spine
{
    public class Bone
    {
        public float worldX;
        public float worldY;

        internal Bone(string name, float x, float y, float rotation)
        {
            Name = name;
            worldX = x;
            worldY = y;
            WorldRotationX = rotation;
        }

        public string Name { get; private set; }
        public float WorldX { get { return worldX; } }
        public float WorldY { get { return worldY; } }
        public float WorldRotationX { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
