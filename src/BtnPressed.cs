/*
 * Tracks a pointer hovering over a button with two chained countdowns. Entering arms a short
 * breath delay, its expiry arms the press-detect delay, and that expiry raises a flag marking the
 * button as held. Leaving clears the flag at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnPressed : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private float timerBreathDelay;
    private float timerBtnPressDetectDelay;
    private float timerBtnPressedDown;
    private bool isStartBtnPressedCounter;
    private bool isPointerOver;

    private GameObject player;
    private PlayerHandler playerHandlerScript;

    public float BreathDelay = 0.1f;
    public float BtnPressDetectDelay = 0.3f;
    public float Sensitivity = 3f;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerHandlerScript = player.GetComponent<PlayerHandler>();
    }

    private void Update()
    {
        CustomTimer();
    }

    /// <summary>
    /// Runs one countdown per frame in sequence; with the defaults of 0.1 s then 0.3 s, the flag is
    /// raised about 0.4 s after entry.
    /// </summary>
    void CustomTimer()
    {
        if (timerBreathDelay > 0f)
        {
            timerBreathDelay -= Time.deltaTime;

            if (timerBreathDelay <= 0f)
            {
                timerBreathDelay = 0f;
                timerBtnPressDetectDelay = BtnPressDetectDelay;
            }
        }

        if (timerBtnPressDetectDelay > 0f)
        {
            timerBtnPressDetectDelay -= Time.deltaTime;

            if (timerBtnPressDetectDelay <= 0f)
            {
                timerBtnPressDetectDelay = 0f;
                isStartBtnPressedCounter = true;
            }
        }
    }

    public void OnPointerEnter(PointerEventData data)
    {
        isPointerOver = true;
        timerBreathDelay = BreathDelay;
    }

    /// <summary>
    /// Exit does not stop a running countdown, so a quick enter and exit can still raise the flag
    /// afterwards.
    /// </summary>
    public void OnPointerExit(PointerEventData data)
    {
        isPointerOver = false;
        isStartBtnPressedCounter = false;
    }
}
