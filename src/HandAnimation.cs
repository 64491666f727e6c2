/*
 * Loops a hand sprite from a start marker to an end marker while the object is enabled. Each cycle
 * snaps the hand to the start, waits 0.2 s, eases it over 0.5 s along the curve and then pauses
 * 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class HandAnimation : MonoBehaviour
{
    // 操作用の手のオブジェクト
    [SerializeField] private GameObject hand_;
    // 開始地点と終点
    [SerializeField] private GameObject startPos_;
    [SerializeField] private GameObject endPos_;

    // カーブ関係
    [SerializeField] private AnimationCurve tweenCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    private Coroutine runningCoroutine_;

    private void OnEnable()
    {
        // The handle is kept so OnDisable can stop the running cycle; each cycle restarts by
        // calling this method again, which replaces the handle.
        runningCoroutine_ = StartCoroutine(HandMoveAnimation());
    }

    private void OnDisable()
    {
        StopCoroutine(runningCoroutine_);
    }

    /// <summary>
    /// 手の動きのアニメーション
    /// </summary>
    /// <returns></returns>
    private IEnumerator HandMoveAnimation()
    {
        hand_.transform.position = startPos_.transform.position;

        yield return new WaitForSeconds(0.2f);

        // Positions are read once per cycle, so markers moved during a cycle take effect on the
        // next one.
        float startTime = Time.timeSinceLevelLoad;

        Vector3 startPos = startPos_.transform.position;
        Vector3 endPos = endPos_.transform.position;

        float moveTime = 0.5f;

        while(true)
        {
            float diff = Time.timeSinceLevelLoad - startTime;
            
            if(diff > moveTime)
            {
                yield return new WaitForSeconds(0.5f);
                OnEnable();
                yield break;
            }

            float rate = diff / moveTime;

            hand_.transform.position = Vector3.Lerp(startPos, endPos, tweenCurve.Evaluate(rate));

            yield return null;
        }
    }
}
