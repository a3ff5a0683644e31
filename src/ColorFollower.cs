/*
 * Copies a UI color from a target onto whichever Image, RawImage and Text sit on the same object,
 * once per frame for as long as the component exists. Start caches the local graphics and launches
 * a MEC coroutine. The coroutine waits one frame, then calls UpdateBody, which writes either the
 * full target color or only its alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using MEC;
using System.Collections.Generic;

/// <summary>
/// Target script to mimic it's properties.
/// </summary>
public class ColorFollower : MonoBehaviour
{
	private Transform mTransform;
	public Image TargetImage;
	public RawImage TargetRawImage;
	public Text TargetText;
	/// <summary>
	/// When true, each local graphic keeps its own red, green and blue and takes only the target's
	/// alpha: own (1,0,0,1) with target alpha 0.4 becomes (1,0,0,0.4).
	/// </summary>
	public bool OnlyFollowAlpha;

	private Image mImage;
	private RawImage mRawImage;
	private Text mText;
	private bool isEqualToTargetColor;

	private void Start()
	{
		mTransform = this.transform;
		if(GetComponent<Image>()){mImage = GetComponent<Image>();}
		if(GetComponent<RawImage>()){mRawImage = GetComponent<RawImage>();}
		if(GetComponent<Text>()){mText = GetComponent<Text>();}

		Timing.RunCoroutine(ChangeColor());
	}

	private void UpdateBody()
	{
		// Targets are applied in the order Image, RawImage, Text, and each one overwrites the
		// last. With several targets set, Text wins over RawImage, which wins over Image.
		if (OnlyFollowAlpha)
		{
			if(TargetImage)
			{
				if(mImage){mImage.color = new Color(mImage.color.r,mImage.color.g,mImage.color.b,TargetImage.color.a);}
				if(mRawImage){mRawImage.color = new Color(mRawImage.color.r,mRawImage.color.g,mRawImage.color.b,TargetImage.color.a);}
				if(mText){mText.color = new Color(mText.color.r,mText.color.g,mText.color.b,TargetImage.color.a);}
			}
			if(TargetRawImage)
			{
				if(mImage){mImage.color = new Color(mImage.color.r,mImage.color.g,mImage.color.b,TargetRawImage.color.a);}
				if(mRawImage){mRawImage.color = new Color(mRawImage.color.r,mRawImage.color.g,mRawImage.color.b,TargetRawImage.color.a);}
				if(mText){mText.color = new Color(mText.color.r,mText.color.g,mText.color.b,TargetRawImage.color.a);}
			}
			if(TargetText)
			{
				if(mImage){mImage.color = new Color(mImage.color.r,mImage.color.g,mImage.color.b,TargetText.color.a);}
				if(mRawImage){mRawImage.color = new Color(mRawImage.color.r,mRawImage.color.g,mRawImage.color.b,TargetText.color.a);}
				if(mText){mText.color = new Color(mText.color.r,mText.color.g,mText.color.b,TargetText.color.a);}
			}
		}
		else
		{
			if(TargetImage)
			{
				if(mImage){mImage.color = TargetImage.color;}
				if(mRawImage){mRawImage.color = TargetImage.color;}
				if(mText){mText.color = TargetImage.color;}
			}
			if(TargetRawImage)
			{
				if(mImage){mImage.color = TargetRawImage.color;}
				if(mRawImage){mRawImage.color = TargetRawImage.color;}
				if(mText){mText.color = TargetRawImage.color;}
			}
			if(TargetText)
			{
				if(mImage){mImage.color = TargetText.color;}
				if(mRawImage){mRawImage.color = TargetText.color;}
				if(mText){mText.color = TargetText.color;}
			}
		}
	}

	private IEnumerator<float> ChangeColor()
	{
		// isEqualToTargetColor is never set, so this loop runs every frame until this component
		// is destroyed.
		while (!isEqualToTargetColor && this)
		{
			// Because the wait comes first, the first copy happens on the frame after Start, not
			// during it.
			yield return Timing.WaitForOneFrame;
			UpdateBody ();
		}
	}
}
