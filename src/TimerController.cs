using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// The round's countdown in seconds, and in the assessment the boss's anger, which grows with the
/// time passing and is lowered by the player's actions.
/// </summary>
public class TimerController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI timeText_ = null;

    // 制限時間(秒)
    [SerializeField] public int LimitTime = 30;
    // この怒りに達したら負け
    [SerializeField] public float LimitTimeAngry = 10.0f;

    private float angryTime_ = 0.0f;

    /// <summary>
    /// Anger never goes below 0.
    /// </summary>
    public void AddAngryTime(float time)
    {
        angryTime_ = Mathf.Max(angryTime_ + time, 0.0f);
    }

    public float GetAngryTime()
    {
        return angryTime_;
    }

    /// <summary>
    /// とっくんのカウントダウン: ends when time is up.
    /// </summary>
    public IEnumerator Countdown()
    {
        return Count(false);
    }

    /// <summary>
    /// 査定のカウントダウン: anger grows by the time passing; ends when time is up.
    /// </summary>
    public IEnumerator CountdownAssessment()
    {
        return Count(true);
    }

    private IEnumerator Count(bool isAngry)
    {
        float time = LimitTime;
        timeText_.text = LimitTime.ToString();

        while (time > 0.0f)
        {
            yield return null;

            time -= Time.deltaTime;
            if (isAngry)
            {
                angryTime_ += Time.deltaTime;
            }

            timeText_.text = Mathf.Max(Mathf.CeilToInt(time), 0).ToString();
        }
    }
}
