using UnityEngine;

/// <summary>
/// Holds the same enter, update and exit signatures as AnimationHandler, with no behaviour.
/// </summary>
public class AnimatorStateHandler : MonoBehaviour
{
    private Transform myTransform;
    private Animator myAnimator;

    //Whenever the animation is about to play
    public void OnStateEnter(Animator animator)
    {
    }

    //During update of the animator mixer
    public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    //Whenever the animation is done playing
    public void OnStateExit()
    {
    }
}
