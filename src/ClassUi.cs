/*
 * Groups references to scene UI objects into nested serializable classes, so a single ClassUi
 * field shows panels, buttons, images, sliders, texts, toggles and control types as foldouts.
 * These classes only hold references and have no behaviour.
 */
using UnityEngine;

using UnityEngine.UI;

using System;


/// <summary>
/// Without Serializable, Unity would neither show nor save this plain class when it is used as a
/// field.
/// </summary>
[Serializable]
public class ClassUi
{
	//panels
	public ClassPanels Panels;
	
	//buttons
	public ClassButtons Buttons;
	
	//images
	public ClassImages Images;
	
	//sliders
	public ClassSliders Sliders;
	
	//texts
	public ClassTexts Texts;
	
	//toggles
	public ClassToggles Toggles;
	
	//control types
	[Space(5)]
	public ClassControlTypes ControlTypes;
}

/// <summary>
/// Each screen is held as a GameObject, so each entry refers to a whole panel object rather than
/// one of its components.
/// </summary>
[Serializable]
public class ClassPanels
{
	public GameObject Parent;

	public GameObject MainMenu;
	public GameObject SelectMission;
	public GameObject SelectLevel;
	public GameObject GamePlay;
	public GameObject LevelIntro;
	public GameObject SelectPlayMode;
	public GameObject LevelComplete;
	public GameObject LevelPass;
	public GameObject LevelFail;
	public GameObject Pause;
	public GameObject Settings;
	public GameObject Quit;
	public GameObject Tutorial;
	public GameObject MobileControls;
	public GameObject Hud;
	public GameObject SceneFader;
	public GameObject ScreenTransitioner;
	public GameObject AdLoading;
	public GameObject BuyPlayer;
	public GameObject Extra;

}

[Serializable]
public class ClassButtons
{
	public Button Mission1;
	public Button Mission2;
	public Button Mission3;
	public Button MusicOn;
	public Button MusicOff;
	public Button SoundOn;
	public Button SoundOff;
	public Button ControlTypeButton;
	public Button ControlTypeAccelerometer;
	public Button BuyPlayer;
}

[Serializable]
public class ClassImages
{
	/// <summary>
	/// SniperScope is kept as a plain GameObject, while Vignette is typed as a RawImage.
	/// </summary>
	public GameObject SniperScope;
	public RawImage Vignette;
}

[Serializable]
public class ClassSliders
{
	/// <summary>
	/// Slider components for zoom, the touch pad, music and effects levels, and the vignette and
	/// colour saturation settings.
	/// </summary>
	public Slider Zoom;
	public Slider TouchPad;
	public Slider Music;
	public Slider Sfx;
	public Slider Vignette;
	public Slider ColorSat;
}
