/*
 * Fades a full-screen image in and out for scene loads and in-scene screen swaps, as a singleton.
 * Update serves two flags. isSceneStarting fades toward SceneStartColor and then disables the
 * image. isSceneEnding fades toward SceneEndColor and then shows the loading widgets. FncLoadScene
 * starts the fade-out and an asynchronous load together. FncStartScreenTransition fades out, runs
 * a callback at full cover, then fades back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneFader : GenericSingleton<SceneFader>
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

    /// <summary>
    /// Starts true, so the fader begins fading toward SceneStartColor from whatever color it holds
    /// when this component starts.
    /// </summary>
    private bool isSceneStarting = true;
    private bool isSceneEnding;
    private bool isScreenTransition;
    private float loadingProgress;
    private int levelId;
    private string sceneName;

    private void Awake()
    {
        if (!ImgFader)
        {
            ImgFader = transform.Find("Img_Fader").GetComponent<Image>();
        }
    }

    private void Update()
    {
        if (isSceneStarting)
        {
            StartScene();
        }
        if (isSceneEnding)
        {
            EndScene();
        }
    }

    private void FadeToClear()
    {
        ImgFader.color = Color.Lerp(ImgFader.color, SceneStartColor, FadeSpeed * Time.deltaTime);
    }
    private void FadeToBlack()
    {
        ImgFader.color = Color.Lerp(ImgFader.color, SceneEndColor, FadeSpeed * Time.deltaTime);
    }

    private void StartScene()
    {
        FadeToClear();
        SceneFaderBodyHolder.SetActive(false);
        // The progress widgets are hidden once the cover drops to 0.8 alpha, before the fade
        // finishes.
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
            ImgFader.color = SceneStartColor;
            ImgFader.enabled = false;
            isSceneStarting = false;
        }
    }
    private void EndScene()
    {
        ImgFader.enabled = true;

        FadeToBlack();

        if (ImgFader.color.a >= MaxOpacityVal)
        {
            ImgFader.color = SceneEndColor;

            if (ImgProgressBar)
            {
                ImgProgressBar.gameObject.SetActive(true);
            }
            if (ImgProgressWheel)
            {
                ImgProgressWheel.gameObject.SetActive(true);
            }

            isSceneEnding = false;
            SceneFaderBodyHolder.SetActive(true);
            if (isScreenTransition)
            {
                // The flag is set before the callback runs. Because StartScene is checked before
                // EndScene in Update, the fade back in begins on the next frame.
                isSceneStarting = true;
                FncScreenTransitionDelegate();
                isScreenTransition = false;
            }
        }
    }

    public void FncLoadScene(string scName)
    {
        sceneName = scName;
        isSceneEnding = true;
        // A null or empty name still fades out but loads nothing.
        if (scName != null && sceneName != string.Empty)
        {
            StartCoroutine(LoadNewScene(sceneName));
        }
    }

	private IEnumerator LoadNewScene(string sceneName)
	{
        print(sceneName);
		AsyncOperation async = SceneManager.LoadSceneAsync (sceneName);

		while (!async.isDone) {
			loadingProgress = async.progress;
			if (ImgProgressBar) {
				ImgProgressBar.fillAmount = loadingProgress;
			}
			if (ImgProgressWheel) {
				// The wheel turns a fixed 50 degrees per frame, so its speed follows the frame
				// rate.
				ImgProgressWheel.rectTransform.Rotate (Vector3.forward, 50f);
			}
			yield return null;
		}
	}

    public void FncStartScreenTransition(FncDelegate fncScreenTransitionDelegate, bool isTranisitionStarting)
    {
        FncScreenTransitionDelegate = fncScreenTransitionDelegate;
        isScreenTransition = isTranisitionStarting;
        // Passing false clears both flags, which freezes the fader at its current color.
        isSceneEnding = isTranisitionStarting;
        isSceneStarting = false;
    }
}
