using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts an ad timer down on screen, then hides the panel and, if a scene was set, loads it
/// through SceneFader.
/// </summary>
public class AdLoadPnlHandler : MonoBehaviour
{
    public Text TxtAdTimer;
    public float TimerAd = 2f;
    public float TimerAdPnlHide = 3f;

    private float timerAd;
    private float timerAdPnlHide;

    private string sceneName;
    // Start is called before the first frame update
    void OnEnable()
    {
        timerAd = TimerAd;
        timerAdPnlHide = TimerAdPnlHide;
    }

    // Update is called once per frame
    void Update()
    {
        CustomTimer();
        if (TxtAdTimer)
        {
            // The number is truncated, so 1.7 seconds left shows as 1.
            TxtAdTimer.text = ((int)timerAd).ToString();
        }
    }

    public void FncAfterAdIsShown(string scName)
    {
        sceneName = scName;
    }

    void CustomTimer()
    {
        if (timerAd > 0)
        {
            // Uses unscaled time so the countdown keeps running while timeScale is slowed or set
            // to zero.
            timerAd -= Time.unscaledDeltaTime;
            if (timerAd <= 0)
            {
                timerAd = 0;
            }
        }
        if (timerAdPnlHide > 0)
        {
            timerAdPnlHide -= Time.unscaledDeltaTime;
            if (timerAdPnlHide <= 0)
            {
                timerAdPnlHide = 0;
                // Fires once: after reaching zero the timer stays at 0 until OnEnable resets it.
                gameObject.SetActive(false);
                // sceneName stays null until FncAfterAdIsShown is called; without a name no scene
                // is loaded.
                if (!string.IsNullOrEmpty(sceneName) && FindObjectOfType<SceneFader>())
                {
                    GenericSingleton<SceneFader>.Instance.FncLoadScene(sceneName);
                }
            }
        }
    }
}
