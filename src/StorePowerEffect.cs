/*
 * Pulses the tint of all child renderers between two colors. It fades toward EndColor until the
 * alpha reaches an upper threshold, then back toward StartColor until the alpha falls below a
 * lower one, and repeats. An attached audio source, if any, eases toward half volume. Enabling or
 * disabling the component clears the tint and silences the sound.
 */
using UnityEngine;

public class StorePowerEffect : MonoBehaviour
{
    private Renderer[] myRenderers;
    private Material[] myMaterials;
    private AudioSource myAudioSource;
    private Renderer selectedRenderer;
    private Material selectedMaterial;
    private Color targetColor;

    public Color StartColor = Color.white;
    public Color EndColor = Color.white;
    public float ColorLerpSpeed = 2f;
    public float MinOpacityVal;
    public float MaxOpacityVal;
    [Tooltip("If this is checked then MinOpacityVal and MaxOpacityVal are calculated automatically otherwise Public values are used.")]
    public bool AutoCalculateMinMaxOpacityVal = true;
    [Tooltip("Difference from the target color before it changes to the target color.")]
    public float DiffVal = 0.5f;
    private float minOpacityVal;
    private float maxOpacityVal;
    private bool isStarting = true;
    private bool isEnding;

    private void Awake()
    {
        myRenderers = this.GetComponentsInChildren<Renderer>();

        myMaterials = new Material[myRenderers.Length];

        for (int i = 0; i < myMaterials.Length; i++)
        {
            // Reading material gives each renderer its own instance, so tint changes affect only
            // these objects.
            myMaterials[i] = myRenderers[i].material;
        }

        if (this.GetComponent<AudioSource>())
            myAudioSource = this.GetComponent<AudioSource>();
    }

    private void Start()
    {
        if (AutoCalculateMinMaxOpacityVal)
        {
            // Thresholds are on a 0 to 255 scale. StartColor alpha 0, EndColor alpha 255 and
            // DiffVal 0.5 give 0.5 and 254.5, so once divided by 255 the fade turns at about 0.002
            // and 0.998.
            MinOpacityVal = ((Color32)StartColor).a + DiffVal;
            MaxOpacityVal = ((Color32)EndColor).a - DiffVal;
        }

        minOpacityVal = MinOpacityVal / 255f;
        maxOpacityVal = MaxOpacityVal / 255f;
    }

    private void Update()
    {
        FncLerpColor();

        if (myAudioSource)
            myAudioSource.volume = Mathf.Lerp(myAudioSource.volume, 0.5f, ColorLerpSpeed * Time.deltaTime);
    }

    private void OnEnable()
    {
        Reset();
    }

    private void OnDisable()
    {
        Reset();
    }

    void Reset()
    {
        // Starting the target from transparent means the next fade begins from zero alpha.
        targetColor = Color.clear;

        for (int i = 0; i < myRenderers.Length; i++)
        {
            myRenderers[i].material.SetColor("_TintColor", Color.clear);
        }

        if(myAudioSource)
            myAudioSource.volume = 0f;
    }

    public void FncLerpColor()
    {
        if (isStarting)
        {
            StartFading();
        }

        if (isEnding)
        {
            EndFading();
        }
    }

    void FadeIn()
    {
        targetColor = Color.Lerp(targetColor, EndColor, ColorLerpSpeed * Time.deltaTime);
        selectedRenderer.material.SetColor("_TintColor", targetColor);
    }

    void FadeOut()
    {
        targetColor = Color.Lerp(targetColor, StartColor, ColorLerpSpeed * Time.deltaTime);
        selectedRenderer.material.SetColor("_TintColor", targetColor);
    }

    void StartFading()
    {
        // targetColor is shared and lerped once per renderer, so with several renderers it
        // advances several steps each frame, and later renderers receive a color further along.
        for (int i = 0; i < myRenderers.Length; i++)
        {
            selectedRenderer = myRenderers[i];
            selectedMaterial = selectedRenderer.material;

            FadeIn();
        }

        // Only the last renderer's tint alpha decides when to turn around.
        if (selectedRenderer.material.GetColor("_TintColor").a >= maxOpacityVal)
        {
            selectedMaterial.color = EndColor;
            isStarting = false;
            isEnding = true;
        }
    }
 

    void EndFading()
    {
        for (int i = 0; i < myRenderers.Length; i++)
        {
            selectedRenderer = myRenderers[i];
            selectedMaterial = selectedRenderer.material;

            FadeOut();
        }

        // Mirror of the fade-in check, against the lower threshold.
        if (selectedRenderer.material.GetColor("_TintColor").a <= minOpacityVal)
        {
            selectedMaterial.color = StartColor;
            isStarting = true;
            isEnding = false;
        }
    }
}
