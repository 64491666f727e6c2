/*
 * Plays a list of TextData lines as typewriter-style dialogue, revealing characters over time and
 * advancing on mouse clicks. Init shows the balloon chosen by the first line, fades the panel in,
 * loads the first line and starts newStartText. newStartText loops each frame until the list is
 * exhausted, then fades out and invokes the callback. newSetNextLine and newStartText share
 * currentText_, timeElapsed_, timeUntilDisplay_ and currentLine_; after each load, currentLine_
 * points one past the line being shown. When consecutive lines use different balloons, the panel
 * cross-fades and the active balloon object is swapped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TextController : MonoBehaviour
{
    /// <summary>
    /// Values start at 1, so a balloon type of 0 matches no balloon object, and all three are
    /// hidden.
    /// </summary>
    private enum baloonType
    {
        box = 1,
        cloud,
        cloudRight,
    }

    [SerializeField, Range(0.001f, 0.3f)]
    private float intervalForCharacterDisplay_ = 0.05f;
    private string currentText_ = string.Empty;
    private string[] scenarioList_;
    private float timeElapsed_ = 1.0f;
    private int lastUpdateCharacter_ = -1;
    private List<TextData> tDataList_;

    [SerializeField]
    private TextMeshProUGUI uiText_;

    [SerializeField]
    private Text uiTextSub_;

    private System.Action callback_;
    private int currentBallonType = 0;

    /// <summary>
    /// True once the reveal time has passed. For example, a 20-character line at 0.05 s per
    /// character that starts at t=3 is complete after t=4.
    /// </summary>
    public bool IsCompleteDisplayText
    {
        get
        {
            return Time.time > timeElapsed_ + timeUntilDisplay_;
        }
    }

    [SerializeField] private GameObject box_ = null;
    [SerializeField] private GameObject baloon_ = null;
    [SerializeField] private GameObject baloonRight_ = null;
    [SerializeField] private ScenarioAnimation animation_ = null;
    [SerializeField] private FadeActive blackBase_ = null;
    private float timeUntilDisplay_;
    private int currentLine_;
    [HideInInspector]
    public FadeActive Fade;

    /// <summary>
    /// scenarioダンドロでアニメーションをつける
    /// </summary>
    /// <param name="sData"></param>
    public void SetAnimation(ScenarioData sData)
    {
        animation_.Init(sData);
    }

    /// <summary>
    /// アニメーションを無くす(ちゅうとちゃん用)
    /// </summary>
    public void EndAnimation()
    {
        animation_.EndAnimation();
    }

    /// <summary>
    /// dataList must hold at least one line, because index 0 is read below.
    /// </summary>
    public IEnumerator Init(List<TextData> dataList, System.Action callback)
    {
        tDataList_ = dataList;

        yield return StartCoroutine(animation_.BeforeStart());

        box_.SetActive(tDataList_[0].baloon_type == (int)baloonType.box);
        baloon_.SetActive(tDataList_[0].baloon_type == (int)baloonType.cloud);
        baloonRight_.SetActive(tDataList_[0].baloon_type == (int)baloonType.cloudRight);

        // Requires a FadeActive on this same GameObject.
        Fade = this.gameObject.GetComponent<FadeActive>();
        Fade.SetActiveFade(true);

        currentLine_ = 0;
        currentBallonType = tDataList_[0].baloon_type;

        callback_ = callback;
        newSetNextLine();
        // Not yielded, so Init finishes while the dialogue keeps running; the callback is what
        // signals the end.
        StartCoroutine(newStartText());
        animation_.FirstText();
    }

    IEnumerator newStartText()
    {
        // Waiting one frame means a click in the frame Init ran is not read as a tap.
        yield return null;

        while (true)
        {
            if (IsCompleteDisplayText && Input.GetMouseButtonDown(0))
            {
                Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);

                // currentLine_ is the index of the next line here. If that line is flagged
                // is_fadeout, the black base fades in before the tap animation.
                if (currentLine_ < tDataList_.Count && tDataList_[currentLine_].is_fadeout > 0 && !blackBase_.gameObject.activeSelf)
                {
                    blackBase_.gameObject.SetActive(true);
                    blackBase_.SetActiveFade(true);
                }
                
                yield return StartCoroutine(animation_.TapTextAnimation(currentLine_));
                if (currentLine_ < tDataList_.Count)
                {
                    //吹き出しの変更タイミングならfadeout
                    if (currentBallonType != tDataList_[currentLine_].baloon_type)
                    {
                        // Passing true keeps the panel active at alpha 0, so this coroutine on the
                        // same GameObject is not stopped by deactivation.
                        Fade.SetActiveFade(false, true);

                        // 0.5 s outlasts FadeActive's default 0.3 s fade, so the text is cleared
                        // only after the panel is invisible.
                        yield return new WaitForSeconds(0.5f);

                        if (uiText_ != null)
                        {
                            uiText_.text = string.Empty;
                        }
                        else
                        {
                            uiTextSub_.text = string.Empty;
                        }

                        box_.SetActive(tDataList_[currentLine_].baloon_type == (int)baloonType.box);
                        baloon_.SetActive(tDataList_[currentLine_].baloon_type == (int)baloonType.cloud);
                        baloonRight_.SetActive(tDataList_[currentLine_].baloon_type == (int)baloonType.cloudRight);

                        //fadein
                        Fade.SetActiveFade(true);
                        yield return new WaitForSeconds(0.5f);

                        // Updated only after the swap, so the comparison above fires once per
                        // balloon change.
                        currentBallonType = tDataList_[currentLine_].baloon_type;
                    }

                    animation_.NextText(currentLine_);
                    newSetNextLine();
                }
                else
                {
                    //終了時にFade
                    Fade.SetActiveFade(false, true);
                    yield return new WaitForSeconds(0.5f);

                    yield return StartCoroutine(animation_.EndAllText());
                    Fade.SetActiveObject(false);

                    callback_();
                    yield break;
                }
            }

            else if (Input.GetMouseButtonDown(0))
            {
                // With the duration at zero, IsCompleteDisplayText turns true at once, and on a
                // later frame the ratio below clamps to 1, so the whole line shows.
                timeUntilDisplay_ = 0;  // 一瞬で表示したいのでtimeUntilDisplayが0秒に
            }

            // For example, 20 characters at 0.05 s take 1 s; 0.5 s in, the ratio is 0.5, and 10
            // characters show.
            int displayCharacterCount = (int)(Mathf.Clamp01((Time.time - timeElapsed_) / timeUntilDisplay_) * currentText_.Length);

            // A count of zero is skipped, so the previous line's text stays visible until the
            // first character of the new one is due.
            if (displayCharacterCount != lastUpdateCharacter_ && displayCharacterCount > 0) // 表示文字数が前回の表示文字数と異なっているか？
            {
                if (uiText_ != null)
                {
                    // uiText_ takes priority; uiTextSub_ is used only when uiText_ is unassigned.
                    uiText_.text = currentText_.Substring(0, displayCharacterCount);
                }
                else
                {
                    uiTextSub_.text = currentText_.Substring(0, displayCharacterCount);
                }
                lastUpdateCharacter_ = displayCharacterCount;   // 文字数情報を更新
            }

            yield return null;
        }
    }

    //次のセットアップ
    private void newSetNextLine()
    {
        TextData data = tDataList_[currentLine_];
        // Literal backslash-n pairs in the data become real line breaks, so each break counts as
        // one character in the timing below.
        currentText_ = data.text.Replace("\\n", "\n");   // 文字コードを適切に変換する
        timeUntilDisplay_ = currentText_.Length * intervalForCharacterDisplay_; // 文章が表示完了するまでの時間
        timeElapsed_ = Time.time;   // 文字列の表示を開始した時間
        currentLine_++;
        // Resetting to -1 makes the first nonzero count of the new line always trigger a redraw.
        lastUpdateCharacter_ = -1;
    }
}
