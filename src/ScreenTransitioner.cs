/*
 * Covers the screen with a fade to black, runs a callback while fully covered, then fades back to
 * clear and deactivates the fader. FncStartScreenTransition stores the callback and arms the
 * fade-out. Update drives EndScene and then StartScene from two flags, and OnEnable drops any
 * transition in progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenTransitioner : MonoBehaviour
{
	public delegate void FncDelegate();
	public FncDelegate FncScreenTransitionDelegate;

	public GameObject SceneFaderBodyHolder;
	public Image ImgFader;
	public Image ImgProgressBar;
	public Image ImgProgressWheel;
	public Color SceneStartColor = Color.clear;
	public Color SceneEndColor = Color.white;

    public float FadeSpeed = 1.5f;
    public float MinOpacityVal = 0.05f;
    public float MaxOpacityVal = 0.95f;

    private bool isSceneStarting;
    private bool isSceneEnding;
    private float loadingProgress;
    private int levelId;
    private string sceneName;

    private void Awake()
    {
        if(!ImgFader)
        {
            ImgFader = transform.Find("Img_Fader").GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        isSceneStarting = false;
        isSceneEnding = false;
        ImgFader.gameObject.SetActive(false);
    }

    private void Update()
    {
        if(isSceneEnding)
        {
            // EndScene runs before StartScene, so on the frame the cover completes, the fade back
            // to clear already takes its first step.
            EndScene();
        }
        if(isSceneStarting)
        {
            StartScene();
        }
    }

    private void FadeToClear()
    {
        // Each frame closes FadeSpeed × deltaTime of the remaining gap. At 1.5 and 60 fps that is
        // 2.5%, so reaching 0.95 alpha from 0 takes about 118 frames, near 2 s.
        ImgFader.color = Color.Lerp(ImgFader.color, Color.clear, FadeSpeed * Time.deltaTime);
    }
    private void FadeToBlack()
    {
        ImgFader.color = Color.Lerp(ImgFader.color, Color.black, FadeSpeed * Time.deltaTime);
    }

    private void StartScene()
    {
        FadeToClear();
        if (ImgFader.color.a <= 0.8f)
        {
            if (ImgProgressBar)
            {
                ImgProgressBar.gameObject.SetActive(false);
            }
            if (ImgProgressWheel)
            {
                ImgProgressWheel.gameObject.SetActive(false);
            }
        }
        if (ImgFader.color.a <= MinOpacityVal)
        {
            ImgFader.color = Color.clear;
            ImgFader.enabled = false;
            ImgFader.gameObject.SetActive(false);
            // Ends the cycle by clearing isSceneStarting; EndScene already cleared isSceneEnding.
            isSceneStarting = false;
        }
    }
    private void EndScene()
    {
        ImgFader.gameObject.SetActive(true);
        ImgFader.enabled = true;

        FadeToBlack();

        if (ImgFader.color.a >= MaxOpacityVal)
        {
            ImgFader.color = Color.black;
            if (ImgProgressBar)
            {
                ImgProgressBar.gameObject.SetActive(true);
            }
            if (ImgProgressWheel)
            {
                ImgProgressWheel.gameObject.SetActive(true);
            }

            isSceneStarting = true;
            isSceneEnding = false;

            // The callback runs while the screen is fully black, so any swap it makes is hidden. A
            // callback must be stored before the fade completes, since it is invoked directly.
            FncScreenTransitionDelegate();
        }
    }

    public void FncStartScreenTransition(FncDelegate fncScreenTransitionDelegate, bool isTranisitionStarting)
    {
        FncScreenTransitionDelegate = fncScreenTransitionDelegate;
        // Passing false only stores the callback and halts a fade-out still under way.
        isSceneEnding = isTranisitionStarting;
    }
}
