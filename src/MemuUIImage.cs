using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one costume's picture.
/// </summary>
public class MemuUIImage : MonoBehaviour
{
    [SerializeField] private Image image_ = null;
    // 衣装ごとの画像 (ClothingTable id順)
    [SerializeField] private Sprite[] spriteList_ = null;

    public void Init(int id)
    {
        image_.sprite = spriteList_[id];
        image_.gameObject.SetActive(true);
    }

    public void Reset()
    {
        image_.gameObject.SetActive(false);
    }
}
