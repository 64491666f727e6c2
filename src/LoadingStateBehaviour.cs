/*
 * Animator state behaviour that reports whether its state is currently playing. It is tagged with
 * a FadeType so LoadingManager can tell the fade-in state from the fade-out state.
 */
using UnityEngine;

public enum FadeType
{
    In, Out, None,
}

public class LoadingStateBehaviour : StateMachineBehaviour
{
    [SerializeField] private FadeType fadeType_ = FadeType.None;

    public FadeType fadeType => fadeType_;
    public bool isPlaying { get; private set; }


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        isPlaying = true;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        isPlaying = false;
    }
}
