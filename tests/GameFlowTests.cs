/*
 * Tests play the example's scenes and menus through a test host. Host.Run and Host.Step advance
 * time, and the test then reads the outcome from UiManager.Instance.ClsUi, the scene singletons,
 * PlayerPrefs and the active scene name. Load registers every game scene before loading one. Find,
 * UiObject and Click reach controls by name under the UI root and fire them. UI, scene and save
 * state are shared through singletons and PlayerPrefs, so each test seeds the PlayerPrefs keys it
 * depends on before its first load, and re-reads handles after a scene change.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Game flow and menus on the example's scenes: scene changes, mission locks, first run, the level map,
/// a level from start to pass or fail, pause and quit, settings, the HUD, the faders and the level intros.
/// </summary>
public class GameFlowTests : WorldTest
{
    /// <summary>
    /// Each access goes through UiManager.Instance again, so the result follows the current
    /// instance; a panel or slider group already held in a local is re-read after a scene load, as
    /// the settings test does with sdr.
    /// </summary>
    static ClassUi Ui => UiManager.Instance.ClsUi;

    static string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Registers every game scene with the host first, so LoadScene can resolve any of them. The
    /// 0.1 s run lets the load complete and the new scene's start-up code run before the caller
    /// asserts.
    /// </summary>
    static void Load(string scene)
    {
        GameScenes.AddAll();
        SceneManager.LoadScene(scene);
        Host.Run(0.1f);
    }

    /// <summary>
    /// Depth-first, pre-order search by exact name that includes t itself. Children are tried in
    /// index order, so with duplicate names the first match on that walk wins; it returns null when
    /// nothing matches.
    /// </summary>
    static Transform Find(Transform t, string name)
    {
        if (t.name == name)
        {
            return t;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = Find(t.GetChild(i), name);
            if (found)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches only under the UI root. An unknown name makes .gameObject fail with a
    /// NullReferenceException instead of returning null.
    /// </summary>
    static GameObject UiObject(string name)
    {
        return Find(UiManager.Instance.transform, name).gameObject;
    }

    /// <summary>
    /// Invokes the listeners directly, bypassing the EventSystem and the button's interactable
    /// flag, so a locked button still runs its handlers; lock state is therefore checked through
    /// interactable in the asserts.
    /// </summary>
    static void Click(string name)
    {
        UiObject(name).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// An open mission is interactable with its lock image hidden. Every mission except Mission1
    /// also has its caption checked, and the expected text keeps its trailing space.
    /// </summary>
    static void AssertMission(Button mission, bool open)
    {
        Assert.Equal(open, mission.interactable);
        Assert.Equal(!open, mission.transform.Find("Img_LevelLock").gameObject.activeSelf);
        if (mission != Ui.Buttons.Mission1)
        {
            Assert.Equal(open ? "Play " : "Locked ", mission.transform.Find("Txt_PlayMission").GetComponent<Text>().text);
        }
    }

    /// <summary>
    /// Only the first image of each unlock and lock array is checked.
    /// </summary>
    static void AssertLevelButton(string name, bool open)
    {
        LevelButtonsHandler handler = UiObject(name).GetComponent<LevelButtonsHandler>();
        Assert.Equal(open, handler.GetComponent<Button>().interactable);
        Assert.Equal(open, handler.ImgsBtnUnlock[0].activeSelf);
        Assert.Equal(!open, handler.ImgsBtnLock[0].activeSelf);
    }

    /// <summary>
    /// Holds the key for one 60 Hz frame and releases it for another, so a second PressKey starts
    /// from a released key and is read as a new press.
    /// </summary>
    static void PressKey(KeyCode key)
    {
        Input.SetKey(key, true);
        Host.Step(1f / 60f);
        Input.SetKey(key, false);
        Host.Step(1f / 60f);
    }

    [Fact]
    public void FirstRunSeedsSettingsMissionsUnlockAtTenLevelsAndScenesFadeInAndOut()
    {
        // The key is seeded before the first run so the test can show that the first run clears
        // PlayerPrefs.
        PlayerPrefs.SetInt("MoneyInBank", 50);
        Load("S1_MainMenu");
        // The first run leaves FirstGameRun at 1. Other tests seed 2 so that gameplay starts past
        // the first-run tutorial.
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGameRun"));
        Assert.False(PlayerPrefs.HasKey("MoneyInBank"));
        // The first run saves each slider's current value as its setting.
        Assert.Equal(Ui.Sliders.TouchPad.value, PlayerPrefs.GetFloat("SdrTouchPadSenitivityVal"));
        Assert.Equal(Ui.Sliders.Vignette.value, PlayerPrefs.GetFloat("SdrVignetteVal"));

        Click("Btn_SceneNext");
        Host.Run(0.1f);
        Assert.Equal("S2_SelectScene", ActiveScene);
        Assert.True(Ui.Panels.SelectMission.activeSelf);
        // With no levels unlocked, only the first mission is open.
        AssertMission(Ui.Buttons.Mission1, true);
        AssertMission(Ui.Buttons.Mission2, false);
        AssertMission(Ui.Buttons.Mission3, false);

        // The new scene fades in from the cover.
        SceneFader fader = SceneFader.Instance;
        // 0.1 s after the load, the cover is part-way faded: neither opaque nor clear.
        Assert.InRange(fader.ImgFader.color.a, 0.5f, 0.99f);
        // By 3 s the fade-in is over and the image is disabled, so it no longer covers the screen.
        Host.Run(3f);
        Assert.False(fader.ImgFader.enabled);

        // A mission fades to cover while the scene loads asynchronously.
        Click("Btn_Mission (1)");
        // One frame after the click, the cover is back on and rising. On the next frame the
        // progress bar has moved while the old scene is still active, which shows the load runs
        // asynchronously.
        Host.Step(1f / 60f);
        Assert.True(fader.ImgFader.enabled);
        Assert.True(fader.ImgFader.color.a > 0);
        Host.Step(1f / 60f);
        Assert.True(fader.ImgProgressBar.fillAmount > 0);
        Assert.Equal("S2_SelectScene", ActiveScene);
        Host.Run(0.1f);
        Assert.Equal("S3_GamePlay", ActiveScene);

        // First gameplay load: the tutorial.
        Assert.True(Ui.Panels.Tutorial.activeSelf);
        Assert.False(Ui.Panels.SelectPlayMode.activeSelf);
        Assert.False(Ui.Panels.MobileControls.activeSelf);

        // Waits out the 3 s fade-in measured above before the next click.
        Host.Run(3f);
        Click("Btn_MainMenu");
        Host.Run(0.2f);
        Assert.Equal("S1_MainMenu", ActiveScene);

        // Ten unlocked gameplay levels are enough to open missions 2 and 3.
        PlayerPrefs.SetInt("S3_GamePlayTotalLevelsUnlocked", 10);
        Click("Btn_SceneNext");
        Host.Run(0.1f);
        AssertMission(Ui.Buttons.Mission2, true);
        AssertMission(Ui.Buttons.Mission3, true);

        Host.Run(3f);
        Click("Btn_Mission (3)");
        Host.Run(0.2f);
        Assert.Equal("S3_GamePlay", ActiveScene);
        // On a later gameplay load the tutorial is skipped and the mode choice and mobile controls
        // show instead.
        Assert.False(Ui.Panels.Tutorial.activeSelf);
        Assert.True(Ui.Panels.SelectPlayMode.activeSelf);
        Assert.True(Ui.Panels.MobileControls.activeSelf);
    }

    [Fact]
    public void AdPanelCountsDownInUnscaledTimeThenHidesAndLoadsItsScene()
    {
        Load("S1_MainMenu");
        GameObject panel = Ui.Panels.AdLoading;
        AdLoadPnlHandler ad = panel.GetComponent<AdLoadPnlHandler>();
        panel.SetActive(true);
        // A scene name is given, so the panel loads that scene once its countdown ends.
        ad.FncAfterAdIsShown("S2_SelectScene");
        // Time is stopped after the panel starts, so the countdown can only advance on unscaled
        // time.
        Time.timeScale = 0;

        // Worked timing: the timer reads "1" at 0.5 s and "0" at 2.95 s. The panel hides by 3.05
        // s, and the scene changes on the following run.
        Host.Run(0.5f);
        Assert.Equal("1", ad.TxtAdTimer.text);
        Host.Run(2.45f);
        Assert.Equal("0", ad.TxtAdTimer.text);
        Assert.True(panel.activeSelf);
        Host.Step(0.1f);
        Assert.False(panel.activeSelf);
        Assert.Equal("S1_MainMenu", ActiveScene);
        Host.Run(0.1f);
        Assert.Equal("S2_SelectScene", ActiveScene);

        // Shown with no scene given, it only hides: nothing loads and the screen stays uncovered.
        panel = Ui.Panels.AdLoading;
        panel.SetActive(true);
        // Without FncAfterAdIsShown the panel hides after about 3 s, and the extra 2 s confirm
        // that no load or fade follows.
        Host.Run(3.1f);
        Assert.False(panel.activeSelf);
        Host.Run(2f);
        Assert.Equal("S2_SelectScene", ActiveScene);
        Assert.False(SceneFader.Instance.ImgFader.enabled);
    }

    [Fact]
    public void LevelMapStartsALevelWhoseKilledTargetsPassItAndUnlockTheNext()
    {
        PlayerPrefs.SetInt("FirstGameRun", 2);
        // With the count at 1, Btn_Level (1) and (2) are open and (3) is locked. Passing the
        // second level raises the count to 2, which opens (3).
        PlayerPrefs.SetInt("S3_GamePlayTotalLevelsUnlocked", 1);
        Load("S3_GamePlay");
        ScManager sc = ScManager.Instance;

        Click("Btn_ModeLevel");
        Assert.True(Ui.Panels.SelectLevel.activeSelf);
        Assert.True(Ui.Texts.HudTimeCount.activeSelf);
        Assert.True(Ui.Texts.HudEnemyCount.activeSelf);
        // The level map stops time; Btn_PlayLevel sets the time scale back to 1.
        Assert.Equal(0f, Time.timeScale);
        AssertLevelButton("Btn_Level (1)", true);
        AssertLevelButton("Btn_Level (2)", true);
        AssertLevelButton("Btn_Level (3)", false);

        // Child 1 of Levels is the level behind Btn_Level (2). ExtraLevelTime is set before the
        // click so that the level start reads it, and the expected total is 100 s.
        LevelHandler level = sc.Levels.GetChild(1).GetComponent<LevelHandler>();
        level.ExtraLevelTime = 10;
        Click("Btn_Level (2)");
        // Selecting a level deactivates the other levels, moves the player to the level's
        // PlayerPos, and fills the intro with the level's detail, target images and enemy count.
        Assert.False(sc.Levels.GetChild(0).gameObject.activeSelf);
        Assert.True(level.gameObject.activeSelf);
        Assert.Equal(100f, sc.TotalMissionTime);
        Assert.True(Ui.Panels.LevelIntro.activeSelf);
        Assert.Equal(level.LevelDetail, Ui.Texts.LevelIntro.text);
        Assert.True(UiObject("Img_SpiderBig").activeSelf);
        Assert.True(UiObject("Img_Raptor").activeSelf);
        Assert.False(UiObject("Img_Allosaurus").activeSelf);
        Assert.Equal(level.PlayerPos.position, sc.Player.position);
        Assert.Equal("3", Ui.Texts.CurrentEnemies.text);

        Click("Btn_PlayLevel");
        Assert.Equal(1f, Time.timeScale);
        Host.Run(1.5f);
        // Worked clock: 100 s minus the 1.5 s run leaves 98.5 s, which shows as 01:38, so the
        // fraction of a second is dropped.
        Assert.Equal("01:38", Ui.Texts.MissionTime.text);

        // ObjectHandler: attack parts show for the attack's length.
        ObjectHandler first = level.Enemy.GetChild(0).GetComponent<ObjectHandler>();
        // The part starts hidden. FncAttackLength(0.5f) shows it at once and hides it after 0.5 s,
        // and the 0.6 s run gives a margin.
        GameObject part = new GameObject("Claw");
        part.SetActive(false);
        first.ActionsOnAnimation.GosToHide = new[] { part };
        first.FncAttackLength(0.5f);
        Assert.True(part.activeSelf);
        Host.Run(0.6f);
        Assert.False(part.activeSelf);

        // Death hides and destroys its parts and counts it; the HUD count falls.
        GameObject hidden = new GameObject("Hidden");
        GameObject destroyed = new GameObject("Destroyed");
        first.ActionsOnDeath.GosToHide = new[] { hidden };
        first.ActionsOnDeath.GosToDestroy = new[] { destroyed };
        first.FncDead();
        // IsDead is set by hand here, because only FncDead is called and not the damage path.
        first.GetComponent<DamageHandler>().IsDead = true;
        // One frame lets the deferred Destroy take effect. Unity's overloaded bool on the
        // destroyed object is then false, which the assert below relies on.
        Host.Step(1f / 60f);
        Assert.Equal("2", Ui.Texts.CurrentEnemies.text);
        Assert.False(first.GetComponent<MapMarker>().MarkerIcon.activeSelf);
        Assert.False(hidden.activeSelf);
        Assert.False(destroyed);

        Vector3 start = first.transform.position;
        // The target is moved 3 units up so the reset can be seen putting it back. The head shot
        // is registered so the reset can be seen clearing the count.
        first.transform.position += Vector3.up * 3;
        sc.FncRegisterEnemyHeadShot();
        level.Enemy.GetChild(1).GetComponent<ObjectHandler>().FncDead();
        level.Enemy.GetChild(2).GetComponent<ObjectHandler>().FncDead();
        Assert.Equal("0", Ui.Texts.CurrentEnemies.text);
        // The result appears only after MissionCompleteDelay: nothing shows 0.2 s before it, and
        // the pass panel shows 0.1 s after it.
        Host.Run(sc.MissionCompleteDelay - 0.2f);
        Assert.False(Ui.Panels.LevelComplete.activeSelf);
        Host.Run(0.3f);
        Assert.True(Ui.Panels.LevelPass.activeSelf);
        Assert.False(Ui.Panels.LevelFail.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Passing the level with index 1 while the count is 1 raises the count to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("S3_GamePlayTotalLevelsUnlocked"));

        // The pass resets the level: the dead target is back at its start pose, alive, with its parts and marker,
        // and the head shots count from none again.
        Assert.Equal(0, sc.EnemyHeadShot);
        Assert.Equal(start, first.transform.position);
        Assert.True(first.IsAlive);
        Assert.False(first.GetComponent<DamageHandler>().IsDead);
        Assert.True(hidden.activeSelf);
        Assert.True(first.GetComponent<MapMarker>().MarkerIcon.activeSelf);
        // A type that is not a selected target gets no marker.
        ObjectHandler other = sc.Levels.GetChild(2).GetComponent<LevelHandler>().Enemy.GetChild(0).GetComponent<ObjectHandler>();
        other.FncReset();
        Assert.False(other.GetComponent<MapMarker>().MarkerIcon.activeSelf);

        Click("Btn_ContinueToLevelMap");
        // The 3 s run covers the transition back to the map.
        Host.Run(3f);
        Assert.True(Ui.Panels.SelectLevel.activeSelf);
        Assert.False(Ui.Panels.LevelComplete.activeSelf);
        AssertLevelButton("Btn_Level (3)", true);

        // Passing a lower level again leaves the unlocked count as it is.
        UiManager.Instance.FncSelectLevel(0);
        UiManager.Instance.FncMissionComplete(true, 3, 0);
        Assert.Equal(2, PlayerPrefs.GetInt("S3_GamePlayTotalLevelsUnlocked"));

        // Next level brings up the following level's intro; after the last level, the level map.
        Click("Btn_NextLevel");
        Assert.False(Ui.Panels.LevelComplete.activeSelf);
        Assert.True(Ui.Panels.LevelIntro.activeSelf);
        Assert.Equal(level.LevelDetail, Ui.Texts.LevelIntro.text);
        Assert.True(level.gameObject.activeSelf && sc.IsMissionStarted);
        // Passing index 2 and pressing Next goes to the map rather than to another intro.
        UiManager.Instance.FncSelectLevel(2);
        UiManager.Instance.FncMissionComplete(true, 4, 0);
        Click("Btn_NextLevel");
        Assert.False(Ui.Panels.LevelIntro.activeSelf);
        Assert.True(Ui.Panels.SelectLevel.activeSelf);
    }

    [Fact]
    public void LevelFailsOnTimeOutAndAfterThePlayersDeathAndItsButtonsReplayOrLeave()
    {
        PlayerPrefs.SetInt("FirstGameRun", 2);
        Load("S3_GamePlay");
        ScManager sc = ScManager.Instance;

        // Infinite mode starts at once with time running, no level active, the HUD clock hidden
        // and the mission time text empty.
        Click("Btn_ModeInfinite");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(sc.IsMissionStarted);
        Assert.False(Ui.Texts.HudTimeCount.activeSelf);
        for (int i = 0; i < sc.Levels.childCount; i++)
        {
            Assert.False(sc.Levels.GetChild(i).gameObject.activeSelf);
        }
        Host.Run(1f);
        Assert.Equal("", Ui.Texts.MissionTime.text);

        // Replay from pause while the scene's opening fade-in is still under way.
        Click("Btn_ModeLevel");
        // All four clicks run in one frame, while the scene's fade-in is still in progress.
        Click("Btn_Level (1)");
        Click("Btn_PlayLevel");
        Click("Btn_Pause");
        Click("Btn_Replay");
        Host.Run(3f);
        Assert.False(Ui.Panels.Pause.activeSelf);
        Assert.True(Ui.Panels.GamePlay.activeSelf);
        Assert.True(sc.IsMissionStarted && sc.IsLevelStarted);
        // The clock restarted after the replay and now reads somewhere between 01:20 and 01:29.
        Assert.StartsWith("01:2", Ui.Texts.MissionTime.text);

        // The player outlasts the enemies' fire here, so the clock runs out.
        DamageHandler player = sc.Player.GetComponent<DamageHandler>();
        // The health is too large for the enemies' fire to use up within the mission time.
        player.CurrentHealth = 1e6f;
        Host.Run(sc.TotalMissionTime, 0.25f);
        Assert.True(Ui.Panels.LevelFail.activeSelf);
        Assert.False(Ui.Panels.LevelPass.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // A fail writes no unlock, and the key still reads its default of 0.
        Assert.Equal(0, PlayerPrefs.GetInt("S3_GamePlayTotalLevelsUnlocked"));

        // The enemies fire back until the player falls, and the level fails 3 s later.
        Click("Btn_Replay");
        Host.Run(3f);
        // The wait is capped at 3600 frames, 60 s at 60 Hz, so the test ends even if the player
        // never dies.
        for (int i = 0; i < 3600 && !player.IsDead; i++)
        {
            Host.Step(1f / 60f);
        }
        Assert.False(player.gameObject.activeSelf);
        // Worked timing: nothing shows 2.9 s after the death, and the fail panel is up by 3.1 s.
        Host.Run(2.9f);
        Assert.False(Ui.Panels.LevelComplete.activeSelf);
        Host.Run(0.2f);
        Assert.True(Ui.Panels.LevelFail.activeSelf);

        // Replay brings the player back, and it fires again.
        Click("Btn_Replay");
        Host.Run(3f);
        Assert.True(player.gameObject.activeSelf);
        Assert.False(player.IsDead);
        // The mouse button is held for one frame, and a BulletPlayer-tagged bullet in the scene
        // shows that the replayed player can shoot again.
        Input.SetMouseButton(0, true);
        Host.Step(1f / 60f);
        Input.SetMouseButton(0, false);
        Assert.Contains(Object.FindObjectsOfType<BulletHandler>(), b => b.CompareTag("BulletPlayer"));

        // Leaving from pause stops the mission: its clock fails nothing on the map.
        Click("Btn_Pause");
        Click("Btn_BackToLevelMap");
        Assert.True(Ui.Panels.SelectLevel.activeSelf);
        // The full mission time runs out on the map without any result panel appearing.
        Host.Run(sc.TotalMissionTime, 0.25f);
        Assert.False(Ui.Panels.LevelComplete.activeSelf);

        // From level id 9 on, the way back leads to the main menu.
        UiManager.Instance.FncSelectLevel(9);
        Click("Btn_BackToLevelMap");
        Host.Run(0.2f);
        Assert.Equal("S1_MainMenu", ActiveScene);
    }

    [Fact]
    public void PauseAndTheQuitDialogStopAndRestartGameTimeAndSound()
    {
        PlayerPrefs.SetInt("FirstGameRun", 2);
        Load("S3_GamePlay");
        // Pause and the quit dialog both stop time and music, and closing either one restores
        // both.
        AudioSource music = GameObject.FindGameObjectWithTag("GameBgMusic").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

        Click("Btn_Pause");
        Assert.True(Ui.Panels.Pause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Click("Btn_Resume");
        Assert.False(Ui.Panels.Pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);

        // Escape opens the quit dialog and a second Escape closes it. Each press goes through
        // PressKey so the two are read as separate presses.
        PressKey(KeyCode.Escape);
        Assert.True(Ui.Panels.Quit.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        PressKey(KeyCode.Escape);
        Assert.False(Ui.Panels.Quit.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);

        PressKey(KeyCode.Escape);
        Click("Btn_QuitNo");
        Assert.False(Ui.Panels.Quit.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // QuitNo closes the dialog and restores time without requesting a quit; only QuitYes sets
        // QuitRequested.
        Assert.False(Host.QuitRequested);
        Click("Btn_QuitYes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SettingsApplyRestoreResetAndDriveVolumesVignetteSoundAndOptions()
    {
        Load("S1_MainMenu");
        ClassSliders sdr = Ui.Sliders;
        AudioSource music = GameObject.FindGameObjectWithTag("GameBgMusic").GetComponent<AudioSource>();
        AudioSource click = UiManager.Instance.GetComponent<AudioSource>();

        // The sound-effects slider sets the manager's volume and the UI click source's volume and
        // leaves the music volume alone. The music slider sets both the music volume and the
        // source.
        float musicVolume = music.volume;
        sdr.Sfx.value = 0.3f;
        Assert.Equal(0.3f, AudioManager.Instance.SfxVolume);
        Assert.Equal(0.3f, click.volume);
        Assert.Equal(musicVolume, music.volume);
        sdr.Music.value = 0.4f;
        Assert.Equal(0.4f, AudioManager.Instance.MusicVolume);
        Assert.Equal(0.4f, music.volume);
        // The vignette slider value is used directly as the image's alpha.
        sdr.Vignette.value = 0.2f;
        Assert.Equal(0.2f, Ui.Images.Vignette.color.a);
        // Each sound source is listed once: a new one as it appears, a destroyed one no longer.
        int sources = ScManager.Instance.SfxAudioSources.Count;
        // The list grows as soon as the component is added. Destroy is deferred, so one step is
        // needed before the entry leaves the list.
        AudioSource added = new GameObject("Added").AddComponent<AudioSource>();
        Assert.Equal(sources + 1, ScManager.Instance.SfxAudioSources.Count);
        Object.Destroy(added.gameObject);
        Host.Step(0.02f);
        Assert.Equal(sources, ScManager.Instance.SfxAudioSources.Count);

        Ui.Toggles.Rain.isOn = true;
        // Apply writes the slider values and the toggle to PlayerPrefs, with an on toggle stored
        // as 1.
        Click("Btn_ApplySettings");
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("SdrSfxVal"));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("SdrMusicVal"));
        Assert.Equal(1, PlayerPrefs.GetInt("TglRain"));

        sdr.Sfx.value = 0.9f;
        Ui.Toggles.Rain.isOn = false;
        // Closing without applying restores the last applied values to the controls.
        Click("Btn_HidePnlSettings");
        Assert.Equal(0.3f, sdr.Sfx.value);
        Assert.True(Ui.Toggles.Rain.isOn);

        // Reset returns the controls to 3, 1, 1, 0.5 and 1 with rain off, but it writes nothing:
        // the saved sound-effects value is still 0.3.
        Click("Btn_ResetSettings");
        Assert.Equal(new[] { 3f, 1f, 1f, 0.5f, 1f }, new[] { sdr.TouchPad.value, sdr.Sfx.value, sdr.Music.value, sdr.Vignette.value, sdr.ColorSat.value });
        Assert.False(Ui.Toggles.Rain.isOn);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("SdrSfxVal"));

        // The next start shows the saved settings.
        SceneManager.LoadScene("S1_MainMenu");
        Host.Run(0.1f);
        // The reload replaces the UI, so the slider group is read again.
        sdr = Ui.Sliders;
        Assert.Equal(new[] { 0.3f, 0.4f }, new[] { sdr.Sfx.value, sdr.Music.value });
        Assert.True(Ui.Toggles.Rain.isOn);

        Button sound = UiObject("Btn_Sound").GetComponent<Button>();
        // The sprites are named so the test can tell which one the button shows: "Off" comes from
        // disabledSprite while audio is paused, and "On" comes from pressedSprite once it resumes.
        sound.spriteState = new SpriteState { pressedSprite = new Sprite("On"), disabledSprite = new Sprite("Off") };
        Click("Btn_Sound");
        Assert.True(AudioListener.pause);
        Assert.Equal("Off", sound.GetComponent<Image>().sprite.name);
        Click("Btn_Sound");
        Assert.False(AudioListener.pause);
        Assert.Equal("On", sound.GetComponent<Image>().sprite.name);

        // Each options click flips the first Animator under the UI root between shown and hidden
        // through its "Show" bool.
        Animator drawer = UiManager.Instance.GetComponentInChildren<Animator>();
        Click("Btn_Options");
        Assert.True(drawer.GetBool("Show"));
        Click("Btn_Options");
        Assert.False(drawer.GetBool("Show"));
    }

    [Fact]
    public void HudShowsHurtHeadShotScopeOutlinesSizeControlsDebugAndScrollsTheMap()
    {
        PlayerPrefs.SetInt("FirstGameRun", 2);
        Load("S3_GamePlay");
        UiManager ui = UiManager.Instance;
        // curPlayerHealth is private, so it is read through reflection.
        FieldInfo health = typeof(UiManager).GetField("curPlayerHealth", BindingFlags.NonPublic | BindingFlags.Instance);
        Transform hurt = UiObject("Img_PlayerHurtEffects").transform;

        // A first hit of 30 leaves 70 and shows only the first hurt overlay.
        ScManager.Instance.Player.GetComponent<DamageHandler>().FncApplyDamage(30, ScManager.Instance.Player, Vector3.zero, 0);
        Assert.Equal(70f, (float)health.GetValue(ui));
        Assert.True(hurt.GetChild(0).gameObject.activeSelf);
        Assert.False(hurt.GetChild(1).gameObject.activeSelf);
        for (int i = 0; i < hurt.childCount; i++)
        {
            // The health lands on exactly 0 even though 70 minus any multiple of 30 is never 0, so
            // the value is floored at 0. The last overlay then shows.
            ui.FncUpdatePlayerHealth(30);
        }
        Assert.Equal(0f, (float)health.GetValue(ui));
        Assert.True(hurt.GetChild(hurt.childCount - 1).gameObject.activeSelf);

        ScManager.Instance.FncRegisterEnemyHeadShot();
        Assert.Equal(1, ScManager.Instance.EnemyHeadShot);
        Assert.True(UiObject("Img_HeadShot").activeSelf);
        // The scene's ObjectDestroyer hides them again.
        Host.Run(1.1f);
        Assert.False(UiObject("Img_HeadShot").activeSelf || hurt.GetChild(0).gameObject.activeSelf);

        // Aiming shows the sniper scope and the zoom slider, and ending the aim hides the scope.
        ui.FncWeaponAim(true);
        Assert.True(Ui.Images.SniperScope.activeSelf);
        Assert.True(Ui.Sliders.Zoom.gameObject.activeSelf);
        ui.FncWeaponAim(false);
        Assert.False(Ui.Images.SniperScope.activeSelf);

        ui.FncChangeAimBtnEffect(true);
        Assert.True(ui.AimLockBtnOutline[0].enabled);
        ui.FncChangeAimBtnEffect(false);
        Assert.False(ui.AimLockBtnOutline[0].enabled);

        // Mode 1 shows the small UI and hides the normal and giant UI.
        ui.FncChangeAntmanUi(1);
        Assert.True(ui.AntmanSmallUi[0].activeSelf);
        Assert.False(ui.AntmanNormalUi[0].activeSelf);
        Assert.False(ui.AntmanGiantUi[0].activeSelf);

        // FncDebug shows nothing until IsDebugOn is set, and then it shows the Extra panel with
        // the given text.
        ui.FncDebug(true, "hit");
        Assert.False(Ui.Panels.Extra.activeSelf);
        ui.IsDebugOn = true;
        ui.FncDebug(true, "hit");
        Assert.True(Ui.Panels.Extra.activeSelf);
        Assert.Equal("hit", UiObject("Txt_DebugMobile").GetComponent<Text>().text);

        Scrollbar scroll = UiObject("Scrollbar Horizontal").GetComponent<Scrollbar>();
        // Worked scroll: from 0, Right moves the bar to 0.3 and Left brings it back to 0, checked
        // to 4 decimals.
        Click("Btn_ScrollRight");
        Assert.Equal(0.3f, scroll.value, 4);
        Click("Btn_ScrollLeft");
        Assert.Equal(0f, scroll.value, 4);

        // The action camera hides the whole UI by disabling its Canvas.
        ui.FncActionCameraActive(true);
        Assert.False(ui.GetComponent<Canvas>().enabled);
        ui.FncActionCameraActive(false);
        Assert.True(ui.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void ScreenTransitionerFadesToBlackCallsOnceAndFadesBack()
    {
        ScreenTransitioner transitioner = null;
        Image overlay = null;
        // The transitioner is built in the host and starts with a clear overlay, which it
        // deactivates after the first frame.
        Host.Build(() =>
        {
            transitioner = new GameObject("Pnl_ScreenTransitioner").AddComponent<ScreenTransitioner>();
            overlay = new GameObject("Img_Fader").AddComponent<Image>();
            overlay.transform.SetParent(transitioner.transform);
            overlay.color = Color.clear;
        });
        Host.Step(1f / 60f);
        Assert.False(overlay.gameObject.activeSelf);

        int calls = 0;
        float alphaAtCall = 0;
        // The callback records the overlay alpha at the moment it runs, to show that it fires only
        // once the screen is fully covered.
        transitioner.FncStartScreenTransition(() => { calls++; alphaAtCall = overlay.color.a; }, true);
        Host.Step(1f / 60f);
        Assert.True(overlay.gameObject.activeSelf);
        Assert.Equal(0, calls);
        Host.Run(4f);
        Assert.Equal(1, calls);
        Assert.Equal(1f, alphaAtCall);
        // A further 4 s fades the overlay back and deactivates it, and the callback still has run
        // just once.
        Host.Run(4f);
        Assert.Equal(1, calls);
        Assert.False(overlay.gameObject.activeSelf);
    }

    [Fact]
    public void LevelIntroGivesTheMissionLineInGamePlayAndTheFixedLineElsewhere()
    {
        // Each scene gets its own intro object, so the same lookup can be compared across two
        // scenes.
        Host.AddScene("S3_GamePlay", () => new GameObject("LevelIntro").AddComponent<LevelIntro>());
        Host.AddScene("S1_MainMenu", () => new GameObject("LevelIntro").AddComponent<LevelIntro>());
        // GetLevelIntros is private and is invoked through reflection before reading any intro.
        MethodInfo getIntros = typeof(LevelIntro).GetMethod("GetLevelIntros", BindingFlags.NonPublic | BindingFlags.Instance);

        SceneManager.LoadScene("S3_GamePlay");
        Host.Step(0.01f);
        LevelIntro intro = Object.FindObjectOfType<LevelIntro>();
        getIntros.Invoke(intro, null);
        Assert.Equal("Kill the incoming wave of prisoners.", intro.FncGetLevelIntro(1));
        // In S3_GamePlay each id gives its own mission line, while S1_MainMenu gives the fixed
        // shooter line for id 1.
        Assert.StartsWith("Ok! We have acquired the files", intro.FncGetLevelIntro(9));

        SceneManager.LoadScene("S1_MainMenu");
        Host.Step(0.01f);
        intro = Object.FindObjectOfType<LevelIntro>();
        getIntros.Invoke(intro, null);
        Assert.Equal("Kill the enemy shooter before you run out of time.", intro.FncGetLevelIntro(1));
    }
}
