/*
 * Runs a recurring rain overlay: a RawImage that fades in, scrolls its texture and fades out, with
 * a looping rain clip and random thunder. Update acts only outside the main menu and only once the
 * mission has started. With the rain preference on, CustomTimer alternates a dry countdown and a
 * rain countdown and raises start and end flags. StartRain and EndRain serve those flags by fading
 * a step each frame until a threshold snaps the final state. With the preference off, ResetRain
 * returns everything to idle every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MEC;

public class ImgRainEffect : MonoBehaviour
{
	private AudioSource mAudioSource;
	public AudioClip SoundRain;
	public AudioClip SoundThunder;
	[SerializeField]private float timerRaining;
	[SerializeField]private float timerNotRaining;
	[SerializeField]private float timerTillThunder;

	[Space(5)]
	public Color InitialColor = new Color(1f,1f,1f,0f);
	public Color TargetColor = new Color(1f,1f,1f,1f);
	[Space(5)]
	public float FadeSpeed = 2f;

	public float MinOpacityVal = 0.05f;
	public float MaxOpacityVal = 0.95f;

	[Space(5)]
	public Vector2 RainfallTimeRange = new Vector2(10f,15f);
	public Vector2 RainStopTimeRange = new Vector2(15f,20f);
	public Vector2 ThunderTimeGap = new Vector2(1f,5f);

	[Space(5)]
	public Vector2 Speed = new Vector2(0f,2f);

	private RawImage rImgRain;
	private bool isRaining;
	private bool isRainStarting;
	private bool isRainEnding;

	private void Awake()
	{
		if(GetComponent<AudioSource>()){mAudioSource = GetComponent<AudioSource>();}

		if (GetComponent<RawImage> ()) {
			rImgRain = GetComponent<RawImage> ();
			rImgRain.color = InitialColor;
		}
	}

	private void OnEnable()
	{
		// Each enable begins with a dry spell, by default 15 to 20 seconds, before the first rain.
		timerNotRaining = Random.Range (RainStopTimeRange.x,RainStopTimeRange.y);
	}

	private void Update()
	{
		if (SceneManager.GetActiveScene ().name != "S1_MainMenu" && GenericSingleton<ScManager>.Instance.IsMissionStarted) {
			if (PlayerPrefs.GetInt ("TglRain") == 1) {
				CustomTimer ();

				if (rImgRain) {
					if (isRainStarting) {
						StartRain ();
					}
					if (isRainEnding) {
						EndRain ();
					}
					if (isRaining) {
						// Scrolling moves only the UV offset, by Speed per second, and keeps the
						// rect's size. With Speed (0,2) at 60 fps, y grows by about 0.033 per
						// frame.
						rImgRain.uvRect = new Rect (new Vector2 (rImgRain.uvRect.x + (Speed.x * Time.deltaTime), rImgRain.uvRect.y + (Speed.y * Time.deltaTime)), new Vector2 (rImgRain.uvRect.width, rImgRain.uvRect.height));
					}
				}
			} else {
				ResetRain ();
			}
		}
	}

	private void FadeIn()
	{
		// Lerp with t = FadeSpeed × deltaTime closes a fixed share of the remaining gap each
		// frame. At FadeSpeed 2 and 60 fps that share is about 3.3%, so alpha climbs from 0 past
		// 0.95 in roughly 88 frames, about 1.5 s.
		rImgRain.color = Color.Lerp (rImgRain.color, TargetColor, FadeSpeed * Time.deltaTime);
		mAudioSource.volume = Mathf.Lerp (mAudioSource.volume, 1f, FadeSpeed * Time.deltaTime);
	}
	private void FadeOut()
	{
		rImgRain.color = Color.Lerp (rImgRain.color, InitialColor, FadeSpeed * Time.deltaTime);
		mAudioSource.volume = Mathf.Lerp (mAudioSource.volume, 0f, FadeSpeed * Time.deltaTime);
	}

	private void StartRain()
	{
		rImgRain.enabled = true;
		FadeIn ();
		if(rImgRain.color.a >= MaxOpacityVal)
		{
			rImgRain.color = Color.white;
			mAudioSource.volume = 1f;
			isRainStarting = false;
		}
	}

	private void EndRain()
	{
		FadeOut ();
		if (rImgRain.color.a <= MinOpacityVal) {
			rImgRain.color = Color.clear;
			mAudioSource.volume = 0f;
			mAudioSource.Stop ();
			rImgRain.enabled = false;
			isRainEnding = false;
			// isRaining stays true through the whole fade-out, so scrolling and thunder continue
			// until the overlay is hidden.
			isRaining = false;
		}
	}

	private void ResetRain()
	{
		isRaining = false;
		isRainStarting = false;
		isRainEnding = false;

		timerNotRaining = Random.Range (RainStopTimeRange.x, RainStopTimeRange.y);

		rImgRain.color = new Color(InitialColor.r,InitialColor.g,InitialColor.b,InitialColor.a);
		// Back to the whole texture, which rain scrolls again from the start.
		rImgRain.uvRect = new Rect (new Vector2 (0f,0f), new Vector2 (1f, 1f));
		rImgRain.enabled = false;
		if(mAudioSource){mAudioSource.Stop ();}
	}

	private void CustomTimer()
	{
		if(timerNotRaining > 0)
		{
			timerNotRaining -= Time.deltaTime;

			if (timerNotRaining <= 0f)
			{
				timerNotRaining = 0;

				timerRaining = Random.Range (RainfallTimeRange.x, RainfallTimeRange.y);
				timerTillThunder = Random.Range (ThunderTimeGap.x, ThunderTimeGap.y);
				isRainStarting = true;
				isRaining = true;

				mAudioSource.clip = SoundRain;
				mAudioSource.Play ();
			}
		}

		if (timerRaining > 0) {
			timerRaining -= Time.deltaTime;

			if (timerRaining <= 0f) {
				timerRaining = 0;

				timerNotRaining = Random.Range (RainStopTimeRange.x, RainStopTimeRange.y);
				isRainEnding = true;
			}
		}

		if (timerTillThunder > 0 && SoundThunder && isRaining) {
			timerTillThunder -= Time.deltaTime;

			if (timerTillThunder <= 0f) {
				timerTillThunder = 0;
				// A new gap is drawn after each clap, so by default thunder repeats every 1 to 5
				// seconds while isRaining holds. PlayOneShot layers it over the rain clip.
				timerTillThunder = Random.Range (ThunderTimeGap.x, ThunderTimeGap.y);
				mAudioSource.PlayOneShot (SoundThunder);
			}
		}
	}
}
