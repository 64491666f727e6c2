using Spine.Unity;
using UnityEngine;
using static Game.Example.Build;

namespace Game.Example
{
    /// <summary>The character objects the scenes and the MemuNew prefab share.</summary>
    public static class Characters
    {
        /// <summary>Length of each of the character's animations, in seconds.</summary>
        public const float MemuAnimationLength = 1f;

        /// <summary>Where the arm bone sits on every character skeleton.</summary>
        public static readonly (string, float, float, float) Arm = (ArmBoneName, 0.35f, 0.55f, 30f);

        /// <summary>
        /// The character: MemuSpine and MemuAvatar on the root, one skeleton per costume
        /// (ClothingTable id order) and the second character's skeleton as children, all off until
        /// MemuAvatar shows one.
        /// </summary>
        public static GameObject Memu(string name, GameObject parent, bool active = true)
        {
            GameObject root = Go(name, parent, active);
            var spine = root.AddComponent<MemuSpine>();
            var avatar = root.AddComponent<MemuAvatar>();
            avatar.spine_ = spine;

            int count = MasterTable<ClothingTable>.instance.clothings.Count;
            var costumes = new SkeletonAnimation[count];
            for (int i = 0; i < count; i++)
            {
                costumes[i] = Skeleton("Costume_" + i, root, false, MemuAnimationLength, Arm);
            }
            Set(avatar, "avatarList_", costumes);
            Set(avatar, "yuzu_", Skeleton("Yuzu", root, false, MemuAnimationLength, Arm));
            return root;
        }
    }
}
