/*
 * Animates a label on this object's TextMeshProUGUI, cycling through zero to three trailing dots
 * at one step per second while the object is active.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class WaitText : MonoBehaviour
{
    /// <summary>
    /// Start declared as an IEnumerator runs as a coroutine. Deactivating the object stops it, and
    /// Start is not called again when the object is reactivated.
    /// </summary>
    private IEnumerator Start()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        while (true)
        {
            text.text = "つうしん中";
            yield return new WaitForSeconds(1.0f);

            text.text = "つうしん中.";
            yield return new WaitForSeconds(1.0f);

            text.text = "つうしん中..";
            yield return new WaitForSeconds(1.0f);

            text.text = "つうしん中...";
            yield return new WaitForSeconds(1.0f);
        }
    }
}
