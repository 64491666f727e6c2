/*
 * Shows the sprite for a given id on the image; ids start at 1, so id 1 picks the first sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボールの画像を切り替えるクラス
/// </summary>
public class BallChange : MonoBehaviour
{
    // 画像
    [SerializeField] private Image imageBase_;
    [SerializeField] private Sprite[] imageSpriteList_;

    public void Init(int id)
    {
        imageBase_.sprite = imageSpriteList_[id - 1];
    }
}
