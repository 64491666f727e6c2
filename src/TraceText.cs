/*
 * Copies another TextMeshProUGUI's text into the one on this object every frame.
 */
using UnityEngine;
using TMPro;

public class TraceText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI fromText;

    private TextMeshProUGUI toText;

    void Awake()
    {
        toText = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        // Skips the copy while either text component is unassigned or destroyed.
        if (!fromText || !toText) return;

        // Textをそのままコピー
        toText.SetText(fromText.text);
    }
}
