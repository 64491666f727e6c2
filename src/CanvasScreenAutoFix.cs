/*
 * Chooses the CanvasScaler match mode once at startup from the screen's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScreenAutoFix : MonoBehaviour
{
    private void Awake()
    {
        // Multiplying by 1.0f forces float division. For example, 1080x2400 gives 0.45, which is
        // below 0.5625, so width is matched.
        if (1.0f * Screen.width / Screen.height < (9.0f / 16.0f))
        {
            // 幅
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0.0f;
        }
        else
        {
            // 高さ
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
        }
    }
}
