/*
 * Runs scene transitions through an Animator-driven loading canvas. The sequence is: fade out,
 * load the new scene additively, unload the previous scenes, free unused assets, then fade back
 * in. ChangeScene builds the unload list and starts ChangeSceneRoutine, which polls
 * LoadingStateBehaviour flags to learn when each fade state has finished. currentRoutine_ and
 * loadingSceneName_ track a transition in flight, so a new call can interrupt it and also unload
 * the scene it was loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

// シーン遷移の処理
[Prefab("Singleton/LoadingManager")]
public class LoadingManager : Singleton<LoadingManager>
{
    [SerializeField] private Animator canvasAnimator_ = null;
    private LoadingStateBehaviour fadeInState_ = null;
    private LoadingStateBehaviour fadeOutState_ = null;

    readonly string FADE_IN_TRIGGER = "FadeIn";
    readonly string FADE_OUT_TRIGGER = "FadeOut";

    Coroutine currentRoutine_;
    /// <summary>
    /// True from ChangeScene until the routine reaches its last step; an interrupting call replaces
    /// the stored routine with the new one.
    /// </summary>
    public bool isLoading => currentRoutine_ != null;

    string loadingSceneName_;

    void Start()
    {
        // The loading canvas stays hidden until a transition starts.
        canvasAnimator_.gameObject.SetActive(false);
    }

    // シーンを切り替える処理
    public void ChangeScene(string sceneName)
    {
        var nameList = new List<string>();
        nameList.Add(SceneManager.GetActiveScene().name);

        if (currentRoutine_ != null)
        {
            StopCoroutine(currentRoutine_);
        }

        // A transition that was interrupted may already have loaded its target scene, so that
        // scene is queued for unloading as well.
        if (loadingSceneName_ != null)
        {
            nameList.Add(loadingSceneName_);
        }

        loadingSceneName_ = sceneName;
        currentRoutine_ = StartCoroutine(ChangeSceneRoutine(sceneName, nameList.ToArray()));
    }

    IEnumerator ChangeSceneRoutine(string loadScene, string[] unloadScenes)
    {
        // Input through the current EventSystem is disabled while the transition runs.
        if (EventSystem.current != null)
        {
            EventSystem.current.enabled = false;
        }

        canvasAnimator_.gameObject.SetActive(true);

        // The fade states are looked up again on every transition; if several behaviours share a
        // FadeType, the last one found is used.
        var states = canvasAnimator_.GetBehaviours<LoadingStateBehaviour>();
        for (int i = 0; i < states.Length; i++)
        {
            if (states[i].fadeType == FadeType.In)
            {
                fadeInState_ = states[i];
            }
            else if (states[i].fadeType == FadeType.Out)
            {
                fadeOutState_ = states[i];
            }
        }

        canvasAnimator_.SetTrigger(FADE_OUT_TRIGGER);

        // The do-while yields at least one frame, giving the trigger time to move the animator
        // into the fade-out state before isPlaying is read.
        do
        {
            yield return null;
        } while (fadeOutState_.isPlaying);

        // Loading additively keeps the old scene in place behind the covering fade until it is
        // unloaded explicitly below.
        yield return SceneManager.LoadSceneAsync(loadScene, LoadSceneMode.Additive);

        for (int i = 0; i < unloadScenes.Length; i++)
        {
            yield return SceneManager.UnloadSceneAsync(unloadScenes[i]);
        }

        // Runs after the unloads so that assets used only by the removed scenes can be released.
        yield return Resources.UnloadUnusedAssets();


        canvasAnimator_.SetTrigger(FADE_IN_TRIGGER);

        do
        {
            yield return null;
        } while (fadeInState_.isPlaying);

        canvasAnimator_.gameObject.SetActive(false);
        // Clearing the routine makes isLoading false, and clearing the name stops the next
        // ChangeScene from unloading this scene a second time.
        currentRoutine_ = null;
        loadingSceneName_ = null;
    }
}
