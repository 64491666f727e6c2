/*
 * Plays the steps of a tutorial sequence of panels: a caller yields on FirstAnimation and then on
 * SetAnimation with step numbers 1 to 3. Panels bob up and back with MoveY, or slide to the
 * destination with MoveX, and a black overlay fades in between steps. Both moves share the
 * isTweening flag, so a move asked for while another is running is skipped rather than queued.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialAnimation : MonoBehaviour
{
    [SerializeField] private GameObject[] koma_;

    // チュートリアル表示フェード用
    [SerializeField] private FadeActive black_;
    /// <summary>
    /// Set for the length of a MoveX or MoveY; any move started while it is set returns at once
    /// without moving.
    /// </summary>
    private bool isTweening;

    // 移動先
    [SerializeField] private Transform dest_;
    // カーブ関係
    [SerializeField] private AnimationCurve tweenCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    [SerializeField] private AnimationCurve tweenCurve2 = AnimationCurve.EaseInOut(1f, 1f, 0f, 0f);

    public IEnumerator FirstAnimation()
    {
        koma_[0].SetActive(true);
        // Bobs the first panel 0.1 up and back, taking 0.2 s in total.
        yield return StartCoroutine(MoveY(koma_[0], 0.1f, 0.1f));
    }

    public IEnumerator SetAnimation(int num)
    {
        switch (num)
        {
            case 0:
                break;
            case 1:
                koma_[0].SetActive(false);
                koma_[1].SetActive(true);
                // The two bobs are awaited in turn, so the second one starts after the flag
                // clears; the whole step takes 0.2 + 0.2 + 1.0 + 0.5 = 1.9 s.
                yield return StartCoroutine(MoveY(koma_[1], 0.1f, 0.1f));
                yield return StartCoroutine(MoveY(koma_[1], 0.1f, 0.1f));
                yield return new WaitForSeconds(1.0f);
                black_.gameObject.SetActive(true);
                black_.SetActiveFade(true, false);
                yield return new WaitForSeconds(0.5f);
                koma_[1].SetActive(false);
                break;
            case 2:
                // Waits 2.5 s before fading the overlay and showing the third panel.
                yield return new WaitForSeconds(2.5f);
                black_.SetActiveFade(false, false);
                koma_[2].SetActive(true);
                break;
            case 3:
                yield return new WaitForSeconds(1.5f);
                black_.gameObject.SetActive(true);
                // 少しだけ黒くする
                black_.GetComponent<CanvasGroup>().alpha = 0.5f;
                koma_[3].SetActive(true);
                // Not awaited, so this step returns while the panel is still sliding for 0.4 s.
                StartCoroutine(MoveX(koma_[3], 0.4f));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// X方向の移動
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    private IEnumerator MoveX(GameObject obj,float time)
    {
        if (isTweening)
        {
            // 動いていたら処理しない
            yield break;
        }

        isTweening = true;

        float startTime = Time.time;
        Vector3 initPos = obj.transform.position;
        Vector3 destPos = dest_.position;
        float tweenTime = time;

        // The rate runs from 0 toward 1 over the tween time, and the curve shapes it before the
        // lerp.
        while (Time.time - startTime < tweenTime)
        {
            float rate = (Time.time - startTime) / tweenTime;
            float curvedRate = tweenCurve.Evaluate(rate);

            obj.transform.position = Vector3.Lerp(initPos, destPos, curvedRate);

            yield return new WaitForEndOfFrame();
        }

        // 動きが中途半端にセットされることへの対策
        obj.transform.position = destPos;

        isTweening = false;
    }

    /// <summary>
    /// Y方向の移動
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="y"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    private IEnumerator MoveY(GameObject obj, float y, float time)
    {
        if (isTweening)
        {
            // 動いていたら処理しない
            yield break;
        }

        isTweening = true;

        float startTime = Time.time;
        Vector3 initPos = obj.transform.position;
        // Only y changes: the panel goes up by y and then comes back to where it began.
        Vector3 destPos = new Vector3(initPos.x, initPos.y + y, initPos.z);
        float tweenTime = time;

        while (Time.time - startTime < tweenTime)
        {
            float rate = (Time.time - startTime) / tweenTime;
            float curvedRate = tweenCurve.Evaluate(rate);

            obj.transform.position = Vector3.Lerp(initPos, destPos, curvedRate);

            yield return new WaitForEndOfFrame();
        }

        // The second half restarts the clock and lerps from the raised point back down with the
        // second curve, so one call lasts twice the given time.
        startTime = Time.time;

        while (Time.time - startTime < tweenTime)
        {
            float rate = (Time.time - startTime) / tweenTime;
            float curvedRate = tweenCurve2.Evaluate(rate);

            obj.transform.position = Vector3.Lerp(destPos, initPos, curvedRate);

            yield return new WaitForEndOfFrame();
        }

        // 動きが中途半端にセットされることへの対策
        obj.transform.position = initPos;

        isTweening = false;
    }
}
