/*
 * Runs two one-shot countdowns, one in scaled and one in unscaled time, and invokes a stored
 * callback when either reaches zero. Both share one callback field, so starting either timer
 * replaces the callback the other will call.
 */
using UnityEngine;

public class TimerManager : GenericSingleton<TimerManager>
{
    public delegate void FncDelegate();
    public FncDelegate FncTimerDelegate;

    #region Private Variables
    float timerScaledDelay;
    float timerUnScaledDelay;
    #endregion

    #region Unity Defined Function
    void Update()
    {
        //timer for unscaled and scaled time
        CustomTimer();
    }
    /// <summary>
    /// Each countdown fires once when it crosses zero, then stays idle at zero until it is
    /// restarted.
    /// </summary>
    void CustomTimer()
    {
        if (timerScaledDelay > 0)
        {
            timerScaledDelay -= Time.deltaTime;
            if (timerScaledDelay <= 0)
            {
                timerScaledDelay = 0;
                FncTimerDelegate();
            }
        }

        if (timerUnScaledDelay > 0)
        {
            timerUnScaledDelay -= Time.unscaledDeltaTime;
            if (timerUnScaledDelay <= 0)
            {
                timerUnScaledDelay = 0;
                FncTimerDelegate();
            }
        }
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// A delay of zero or less never fires the callback, since only positive delays are counted
    /// down.
    /// </summary>
    public void FncCustomScaledTimer(FncDelegate fncTimerDelegate, float timerDelay)
    {
        FncTimerDelegate = fncTimerDelegate;
        this.timerScaledDelay = timerDelay;
    }
    public void FncCustomUnScaledTimer(FncDelegate fncTimerDelegate, float timerDelay)
    {
        FncTimerDelegate = fncTimerDelegate;
        this.timerUnScaledDelay = timerDelay;
    }
    #endregion
}
