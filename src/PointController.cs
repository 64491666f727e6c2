/*
 * Keeps the experience total for one session. Init zeroes the total and reads the avatar's
 * clothing data. Each UpdatePoint call adds a scaled amount, refreshes the label and spawns a ball
 * icon under the point base.
 */
using UnityEngine;
using TMPro;

public class PointController : MonoBehaviour
{
    [SerializeField] private GameObject pointBase_;
    [SerializeField] private TextMeshProUGUI pointNum_;

    private int point_;

    private ClothingData mData_;

    //ポイント生成
    private readonly string goodPrefab_ = "Prefabs/GoodBall";
    private readonly string justPrefab_ = "Prefabs/JustBall";
    private readonly string pointText_ = "けいけんち {0}";
    private readonly int COOKIE_VALUE = 5;

    /// <summary>
    /// 点数の初期化
    /// </summary>
    public void Init()
    {
        point_ = 0;
        pointNum_.text = string.Format(pointText_, point_);
        mData_ = MasterTable<ClothingTable>.instance.getClothingData(Singleton<UserDataManager>.instance.gameData.avaterId);
    }

    public void UpdatePoint(int point, bool isCookie, bool isJust, int id, int level)
    {
        // The gain is the base × 5 with a cookie × (0.9 + 0.1 × level) × (1 + clothing boost),
        // rounded up: a base of 10 with a cookie at level 2 and no boost gives 10 × 5 × 1.1 = 55.
        // Init must run first to load the clothing data.
        point_ += Mathf.CeilToInt((float)(point * (isCookie ? COOKIE_VALUE : 1) * (0.9 + level * 0.1) * (1f + mData_.boost_experience)));
        pointNum_.text = string.Format(pointText_, point_);

        string prefabName = isJust ? justPrefab_ : goodPrefab_;
        GameObject pointObj = (GameObject)Resources.Load(prefabName);
        GameObject pointObj_ = Instantiate(pointObj, transform.position, Quaternion.identity);
        pointObj_.transform.parent = pointBase_.transform;
        pointObj_.transform.localScale = Vector3.one;

        // The prefab depends on whether the catch was just or good, and the training id picks the
        // icon's sprite.
        pointObj_.GetComponent<BallChange>().Init(id);
    }

    public int GetPoint()
    {
        return point_;
    }
}
