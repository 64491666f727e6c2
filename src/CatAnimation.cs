/*
 * Plays a short hop-and-slide on a UI cat. After a 0.8 second delay, the shadow slides sideways
 * while the cat rises and falls above it, with the cat's x locked to the shadow's each frame. When
 * the slide ends, the cat's Image gets the new sprite and the callback passed to Init runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class CatAnimation : MonoBehaviour
{
    [SerializeField]
    private GameObject cat_;
    [SerializeField]
    private GameObject shadow_;
    [SerializeField]
    private Sprite sprite_;
    [SerializeField]
    private AnimationCurve tweenCurve = AnimationCurve.EaseInOut(0,0,1,1);
    [SerializeField]
    private AnimationCurve tweenCurve2 = AnimationCurve.EaseInOut(1,1,0,0);
    /// <summary>
    /// Set while MoveY runs, so a hop started during another one stops at once instead of fighting
    /// over the cat's position.
    /// </summary>
    private bool isTweening;
    private System.Action CallBack;

    public void Init(System.Action callback) {
        CallBack = callback;
        // Both coroutines run side by side. With these arguments the hop lasts 0.2 s up plus 0.2 s
        // down, as long as the 0.4 s slide, so the cat lands as the slide ends.
        StartCoroutine(MoveY(0.4f, 0.2f));
        StartCoroutine(MoveX(-1f, 0.4f));
    }

    private IEnumerator MoveY (float y, float time) {
        yield return new WaitForSeconds(0.8f);
        if (isTweening) yield break;
        isTweening = true;
        float startTime = Time.time;
        Vector3 initPos = cat_.transform.position;
        Vector3 destPos = new Vector3(initPos.x, initPos.y + y, initPos.z);
        float tweenTime = time;
        while(Time.time - startTime < tweenTime) {
            // Fraction of the phase elapsed. For example, 0.1 s into a 0.2 s phase gives 0.5,
            // which the curve reshapes before the lerp.
            float rate = (Time.time - startTime) / tweenTime;
            float curvedRate = tweenCurve.Evaluate(rate);
            cat_.transform.position = Vector3.Lerp(initPos, destPos, curvedRate);
            // Replaces the lerped x so the cat follows the shadow's slide; only y comes from the
            // tween.
            cat_.transform.position = new Vector3(shadow_.transform.position.x, cat_.transform.position.y ,cat_.transform.position.z);
            yield return new WaitForEndOfFrame();
        }
        startTime = Time.time;
        while(Time.time - startTime < tweenTime) {
            float rate = (Time.time - startTime) / tweenTime;
            float curvedRate = tweenCurve2.Evaluate(rate);
            cat_.transform.position = Vector3.Lerp(destPos, initPos, curvedRate);
            cat_.transform.position = new Vector3(shadow_.transform.position.x, cat_.transform.position.y ,cat_.transform.position.z);
            yield return new WaitForEndOfFrame();
        }
        // Snaps to the exact start height, since the loop can exit before rate reaches 1.
        cat_.transform.position = new Vector3(shadow_.transform.position.x, initPos.y ,initPos.z);
        isTweening = false;
        yield break;
    }

    private IEnumerator MoveX (float x, float time) {
        yield return new WaitForSeconds(0.8f);
        float startTime = Time.time;
        Vector3 initPos = shadow_.transform.position;
        Vector3 destPos = new Vector3(initPos.x + x, initPos.y, initPos.z);
        float tweenTime = time;
        while(Time.time - startTime < tweenTime) {
            float rate = (Time.time - startTime) / tweenTime;
            // Linear, with no curve. With x = -1 and 0.4 s, after 0.2 s the shadow sits 0.5 units
            // left of its start.
            shadow_.transform.position = Vector3.Lerp(initPos, destPos, rate);
            yield return new WaitForEndOfFrame();
        }
        shadow_.transform.position = destPos;
        // The sprite changes only after the slide finishes, and then the caller is signalled
        // through the callback stored by Init.
        cat_.GetComponent<Image>().sprite = sprite_;
        CallBack.Invoke();
        yield break;
    }
}
