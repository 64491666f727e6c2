/*
 * Fades this object's CanvasGroup in or out over fadeTime_ seconds using coroutines. SetActiveFade
 * is the entry point: it stops any running fade and starts FadeEnable or FadeDisable. Both
 * coroutines share canvasGroup_ and the isAnimation_ flag that GetIsAnimation reports. A fade-in
 * activates the GameObject first; a fade-out sets the requested active state only once alpha
 * reaches 0.
 */
using UnityEngine;
using System.Collections;

public class FadeActive : MonoBehaviour
{
    [Header("CanvasGroupも一緒につけて！")]
    public float fadeTime_ = 0.3f;
    private CanvasGroup canvasGroup_;

    private bool isAnimation_ = false;

    private Coroutine fade_;

    private void Awake()
    {
        this.canvasGroup_ = this.gameObject.GetComponent<CanvasGroup>();
    }

    public void SetActiveFade(bool isEnable, bool isActive = false)
    {
        // Fetching the CanvasGroup again covers calls that arrive before Awake has run, such as on
        // an object that starts inactive.
        canvasGroup_ = this.gameObject.GetComponent<CanvasGroup>();
        // A fade still running is stopped, so only the new one writes alpha and the flag.
        if (fade_ != null)
        {
            StopCoroutine(fade_);
        }
        if (isEnable)
        {
            // Activation must come before StartCoroutine, because a coroutine cannot be started on
            // an inactive GameObject.
            this.gameObject.SetActive(true);
            fade_ = StartCoroutine(FadeEnable());
        }
        else
        {
            // With the default isActive of false, the object is deactivated after the fade.
            // Passing true leaves it active at alpha 0, so coroutines on it keep running.
            fade_ = StartCoroutine(FadeDisable(isActive));
        }
    }

    IEnumerator FadeEnable()
    {
        isAnimation_ = true;
        var startTime = Time.timeSinceLevelLoad;
        while (true)
        {
            var diff = Time.timeSinceLevelLoad - startTime;
            if (diff > fadeTime_)
            {
                canvasGroup_.alpha = 1.0f;
                isAnimation_ = false;
                yield break;
            }
            // Alpha rises linearly: with fadeTime_ 0.3, a frame 0.15 s in gives 0.5. The last
            // frame overshoots, so it is forced to exactly 1 above.
            canvasGroup_.alpha = diff / fadeTime_;

            yield return null;
        }
    }
    IEnumerator FadeDisable(bool isActive)
    {
        isAnimation_ = true;
        var startTime = Time.timeSinceLevelLoad;
        while (true)
        {
            var diff = Time.timeSinceLevelLoad - startTime;
            if (diff > fadeTime_)
            {
                canvasGroup_.alpha = 0f;
                // Deactivating here ends the object's coroutines, including this one, which has
                // finished anyway.
                this.gameObject.SetActive(isActive);
                isAnimation_ = false;
                yield break;
            }
            canvasGroup_.alpha = 1.0f - diff / fadeTime_;

            yield return null;
        }
    }

    public void SetActiveObject(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }

    public void SetAlpha(float alpha)
    {
        // Writes alpha directly; a fade still running overwrites it on its next frame.
        canvasGroup_.alpha = alpha;
    }
    public bool GetIsAnimation()
    {
        return isAnimation_;
    }
}
