/*
 * Modal dialog. Init activates it with a title, a message, an optional callback, and either a
 * single-button or a two-button layout. OnYes hides the dialog and runs the callback; OnNo hides
 * it without running the callback. Both play a sound effect through UserDataManager.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TextDialog : MonoBehaviour
{
    System.Action callback_;

    [SerializeField] private TextMeshProUGUI title_ = null;
    [SerializeField] private Text text_ = null;

    [SerializeField] private GameObject button_ = null;
    [SerializeField] private GameObject buttons_ = null;

    public void Init(string title, string text, System.Action callback = null,bool isNo_ = false)
    {
        this.gameObject.SetActive(true);
        title_.text = title;
        text_.text = text;
        callback_ = callback;

        // When isNo_ is false, button_ shows alone; when it is true, buttons_ shows instead.
        button_.SetActive(!isNo_);
        buttons_.SetActive(isNo_);
    }

    public void OnYes()
    {
        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);

        this.gameObject.SetActive(false);
        // The callback is optional; with none set, OnYes only hides the dialog.
        if (callback_ != null)
        {
            callback_();
        }
    }

    public void OnNo()
    {
        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Cancel);

        this.gameObject.SetActive(false);
    }
}
