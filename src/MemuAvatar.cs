using Spine.Unity;
using UnityEngine;

/// <summary>
/// A character object: shows the skeleton of the worn costume, or of the second character, and
/// hands it to its MemuSpine.
/// </summary>
public class MemuAvatar : MonoBehaviour
{
    public MemuSpine spine_;

    // 衣装ごとのスケルトン (ClothingTable id順)
    [SerializeField] private SkeletonAnimation[] avatarList_ = null;
    // ゆずのスケルトン
    [SerializeField] private SkeletonAnimation yuzu_ = null;

    private SkeletonAnimation current_;

    private void Awake()
    {
        // SetYuzu may have chosen the skeleton already.
        if (current_ == null)
        {
            SetSkeleton(avatarList_[Singleton<UserDataManager>.instance.gameData.avaterId]);
        }
    }

    /// <summary>
    /// The skeleton shown; null until Awake or SetYuzu.
    /// </summary>
    public SkeletonAnimation GetSpine()
    {
        return current_;
    }

    public void SetYuzu()
    {
        SetSkeleton(yuzu_);
    }

    private void SetSkeleton(SkeletonAnimation skeleton)
    {
        foreach (var avatar in avatarList_)
        {
            avatar.gameObject.SetActive(false);
        }
        yuzu_.gameObject.SetActive(false);

        skeleton.gameObject.SetActive(true);
        current_ = skeleton;
        spine_.SetSpine(skeleton);
    }
}
