/*
 * Makes the attached object bounce in place and opens an external link on tap. While enabled, a
 * looping coroutine plays five hops of shrinking height and length, then pauses four seconds. Each
 * hop rises with one curve and falls with another, and then snaps back to its exact start
 * position.
 */
using System.Collections;
using UnityEngine;

public class IconAnimation : MonoBehaviour
{
    [SerializeField]
    AnimationCurve tweenCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    /// <summary>
    /// Drives the fall half of each hop, lerping from the peak back to the start.
    /// </summary>
    [SerializeField]
    AnimationCurve tweenCurve2 = AnimationCurve.EaseInOut(1f, 1f, 0f, 0f);

    float tweenTime = 0f;
    Vector3 destPos;
    /// <summary>
    /// Guard that makes MoveCor return at once if a hop is already running, so hops never overlap.
    /// </summary>
    bool isTweening = false;
    Coroutine coroutine;

    private void OnEnable()
    {
        coroutine = StartCoroutine(this.UpdateMove());
    }

    private void OnDisable()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        // A hop cut off by the disable never clears the flag itself.
        isTweening = false;
    }

    IEnumerator UpdateMove()
    {
        while (true)
        {
            // Each hop rises y units over time seconds and falls over the same time, so the first
            // hop lasts 0.56 s.
            yield return StartCoroutine(MoveCor(0.4f, 0.28f));
            yield return StartCoroutine(MoveCor(0.25f, 0.17f));
            yield return StartCoroutine(MoveCor(0.15f, 0.10f));
            yield return StartCoroutine(MoveCor(0.06f, 0.04f));
            yield return StartCoroutine(MoveCor(0.03f, 0.02f));
            yield return new WaitForSeconds(4f);
        }
    }

    IEnumerator MoveCor(float y, float time)
    {
        if (isTweening)
        {
            yield break;
        }

        isTweening = true;
        var startTime = Time.time;
        var initPos = transform.position;

        destPos = new Vector3(initPos.x, initPos.y + y, initPos.z);
        tweenTime = time;
        while (Time.time - startTime < tweenTime )
        {
            float rate = (Time.time - startTime) / tweenTime;
            float curvedRate = tweenCurve.Evaluate(rate);
            transform.position = Vector3.Lerp(initPos, destPos, curvedRate);
            yield return new WaitForEndOfFrame();
        }

        startTime = Time.time;
        while (Time.time - startTime < tweenTime)
        {
            float rate = (Time.time - startTime) / tweenTime;
            float curvedRate = tweenCurve2.Evaluate(rate);
            transform.position = Vector3.Lerp(destPos, initPos, curvedRate);
            yield return new WaitForEndOfFrame();
        }
        // Snapping to the saved start removes any leftover offset from the last interpolated
        // frame, so repeated hops do not drift.
        transform.position = initPos;
        
        isTweening = false;
        yield break;
    }

    public void OnTap()
    {
        Application.OpenURL(
"https://app.adjust.com/TRACKER_TOKEN?redirect=https%3A%2F%2Fwww.publisher.example%2Fcampaign%2F");
    }
}
