/*
 * Makes this object's Animator copy the current base-layer state of TargetAnimator. It checks
 * every UpdateDelay seconds and cross-fades over 0.3 seconds when the two states differ, and a
 * zero or negative UpdateDelay makes the check run every frame. Keypad 5 also cross-fades into the
 * state named start_swinging.
 */
using UnityEngine;

public class AnimatorFollower : MonoBehaviour
{
    public Animator TargetAnimator;

    private Animator myAnimator;

    private float timerUpdateDelay;
    public float UpdateDelay = 0.5f;

    // Use this for initialization
    void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        timerUpdateDelay = UpdateDelay;
        print("OnEnable()");
    }

    void Start()
    {
        timerUpdateDelay = UpdateDelay;
    }

    // Update is called once per frame
    void Update()
    {
        if (UpdateDelay > 0.0f)
        {
            CustomTimer();
        }
        else
        {
            UpdateDelayBody();
        }

        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            myAnimator.CrossFade("start_swinging", 0.3f);
        }

        
    }

    void UpdateDelayBody()
    {
        AnimatorStateInfo state = myAnimator.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo targetState = TargetAnimator.GetCurrentAnimatorStateInfo(0);

        if (state.fullPathHash != targetState.fullPathHash)
        {
            myAnimator.CrossFade(targetState.fullPathHash, 0.3f);
        }

        // Rearming the timer restarts the countdown in CustomTimer, so each check schedules the
        // next one.
        timerUpdateDelay = UpdateDelay;
        print("UpdateDelay: " + targetState.fullPathHash);
    }

    void CustomTimer()
    {
        if (timerUpdateDelay > 0)
        {
            timerUpdateDelay -= Time.deltaTime;
            if (timerUpdateDelay <= 0)
            {
                // Clamping to zero stops further countdown until UpdateDelayBody refills the
                // timer.
                timerUpdateDelay = 0;
                UpdateDelayBody();
            }
        }
    }
}
