/*
 * Drives the game's menus and in-mission HUD across the main menu, mission select and gameplay
 * scenes, working with the ScManager singleton for level, enemy and mission state. Awake enables
 * the canvas, caches child UI references and seeds or restores saved settings; Start then chooses
 * which panels to show from the active scene name. Each frame the class polls the debug and escape
 * keys, advances the player-death countdown and, in gameplay scenes, ticks the mission clock that
 * fails the mission at zero. Buttons and sliders route through FncBtnPress and FncSliderInput by
 * object name, so renaming a UI object silently disconnects its handler. Pausing sets
 * Time.timeScale and pauses audio sources, and many flows call FncPauseGame in pairs.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reached elsewhere through GenericSingleton&lt;UiManager&gt;.Instance; all panel and widget
/// references come from the ClsUi groups.
/// </summary>
public class UiManager : GenericSingleton<UiManager> {

    private Animator myChildAnimator;
    private AudioSource myAudioSource;
    private GameObject player;

    public bool IsDebugOn;

    public ClassUi ClsUi;

    public UnityEngine.UI.Outline[] AimLockBtnOutline;
    /// <summary>
    /// Remaining mission seconds; overwritten from ScManager.TotalMissionTime whenever a level is
    /// reset.
    /// </summary>
    private float missionTime = 120f;
    /// <summary>
    /// Holds the last string built by ConvertToWatchTime, which returns this field.
    /// </summary>
    private string strWatchTime = "00:00";
    private int totalEnemies = 5;
    private int curEnemies = 5;

    private Transform playerHurtEffectsHolder;
    /// <summary>
    /// Pool of hurt overlay images, one per child of Img_PlayerHurtEffects, filled in
    /// AwakeGetGameObjects.
    /// </summary>
    private GameObject[] playerHurtImages;
    private List<AudioSource> sfxAudioSources = new List<AudioSource>();
    private AudioSource gameAudioSource;

    private Image imgFgPlayerHealth;
    private Image imgFgBreath;
    private Image imgHeadShot;
    private Scrollbar scrollbarHorizontal;
    private Scrollbar scrollbarVertical;
    private Text txtDebugMobile;
    private Text txtAdStatus;

    private bool IsMissionStarted;
    private string sceneName;
    private int levelId;
    public Transform EnemyImagesHolder;
    private TouchPad touchPadScript;
    private PlayerHandler playerHandlerScript;
    private ScreenTransitioner screenTransitionerScript;
    private LevelIntro levelIntroScript;
    private bool isPnlOptionsShowing = false;
    private float curPlayerHealth;
    private float totalPlayerHealth;
    private bool isSoundOn = true;
    private Image btnSoundImage;

    private float timerPnlMissionCompleteDelay;
    /// <summary>
    /// Seconds left before a death turns into a failed mission; zero means no countdown is running.
    /// </summary>
    private float timerPlayerDied;

    /// <summary>
    /// Three groups of scale-specific HUD objects; FncChangeAntmanUi shows exactly one group and
    /// hides the other two.
    /// </summary>
    [Header("-----Antman Specific UI-----")]
    public GameObject[] AntmanSmallUi;
    public GameObject[] AntmanNormalUi;
    public GameObject[] AntmanGiantUi;


    void Awake() {
        // Must run before the lookups below, because GetComponentInChildren skips inactive objects
        // and the animator sits under the first child.
        AwakeEnableAllChildObjects();
        AwakeGetGameObjects();

        //Configuring game Time configuration
        Time.timeScale = 1;

        // Reads the slider values, so ClsUi has to be assigned in the inspector by the time Awake
        // runs.
        FirstGameRun();

        SetIds();
    }

    // Use this for initialization
    void Start() {
        StartBody();
        AwakeEnableDisableGameObjects();
    }

    private void StartBody() {
        // Keeps the device screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1;
        sceneName = SceneManager.GetActiveScene().name;
        SetIds();
        // Only gameplay scenes have ScManager's enemy and player data, so the two menu scenes skip
        // the lookup.
        if (sceneName != "S1_MainMenu" && sceneName != "S2_SelectScene") {
            StartGetGamePlayObjects();
        }
        UpdateMoneyInBank();
    }

    private void StartGetGamePlayObjects() {
        totalEnemies = ScManager.Instance.TotalEnemyCount;
        curEnemies = totalEnemies;
        ClsUi.Texts.CurrentEnemies.text = curEnemies.ToString();
        // Current and total health start equal; FncUpdatePlayerHealth later clamps current health
        // into the range 0 to total.
        curPlayerHealth = totalPlayerHealth = ScManager.Instance.Player.GetComponent<DamageHandler>().TotalHealth;
    }

    // Update is called once per frame
    void Update() {
        DeletePlayerPrefs();
        Quitting();
        CustomTimer();
        // The mission clock is ticked only outside the two menu scenes.
        if (sceneName != "S1_MainMenu" && sceneName != "S2_SelectScene") {
            MissionTime();
        }
    }

    private void ShowAdmobAdStatus() {
    }

    private void AwakeEnableAllChildObjects() {
        this.GetComponent<Canvas>().enabled = true;
        this.transform.GetChild(0).gameObject.SetActive(true);
    }

    private void AwakeGetGameObjects() {
        myChildAnimator = GetComponentInChildren<Animator>();
        myAudioSource = GetComponent<AudioSource>();
        screenTransitionerScript = ClsUi.Panels.ScreenTransitioner.GetComponent<ScreenTransitioner>();
        // Needs an object tagged GameBgMusic in the scene; the music slider later drives this
        // source's volume.
        gameAudioSource = GameObject.FindGameObjectWithTag("GameBgMusic").GetComponent<AudioSource>();
        playerHurtEffectsHolder = ClsUi.Panels.Hud.transform.Find("Img_PlayerHurtEffects");
        // Sizing the array from childCount means adding child images to the holder grows the
        // hurt-effect pool with no code change.
        playerHurtImages = new GameObject[playerHurtEffectsHolder.childCount];
        for (int i = 0; i < playerHurtImages.Length; i++) {
            playerHurtImages[i] = playerHurtEffectsHolder.GetChild(i).gameObject;
        }
        imgHeadShot = ClsUi.Panels.Hud.transform.Find("Img_HeadShot").GetComponent<Image>();
        scrollbarHorizontal = ClsUi.Panels.SelectLevel.transform.Find("Scrollbar Horizontal").GetComponent<Scrollbar>();
        txtDebugMobile = ClsUi.Panels.Extra.transform.Find("Txt_DebugMobile").GetComponent<Text>();
    }

    private void AwakeEnableDisableGameObjects() {
        // Everything under the panel root is hidden first, and then only the panels for the
        // current scene are turned back on.
        EnableAllChildPanels(false);
        if (SceneManager.GetActiveScene().name == "S1_MainMenu") {
            ClsUi.Panels.MainMenu.SetActive(true);
        }
        if (SceneManager.GetActiveScene().name == "S2_SelectScene") {
            ClsUi.Panels.SelectMission.SetActive(true);
            LockMissionButtons();
        }

        if (SceneManager.GetActiveScene().name != "S1_MainMenu") {
            if (SceneManager.GetActiveScene().name != "S2_SelectScene") {
                EnableAllChildPanels(false);
                CheckForTutorial();
                ClsUi.Panels.GamePlay.SetActive(true);
                // Scale id 0 selects the normal-size HUD group.
                FncChangeAntmanUi(0);
            }
        }
    }

    private void LockMissionButtons() {
        // Mission 1 always appears unlocked.
        ClsUi.Buttons.Mission1.transform.Find("Img_LevelLock").gameObject.SetActive(false);
        // Missions 2 and 3 share one threshold: for example, passing level index 9 in S3_GamePlay
        // stores 10 under this key, which unlocks both.
        if (PlayerPrefs.GetInt("S3_GamePlayTotalLevelsUnlocked") >= 10) {
            ClsUi.Buttons.Mission2.interactable = true;
            ClsUi.Buttons.Mission2.transform.Find("Txt_PlayMission").GetComponent<Text>().text = "Play ";
            ClsUi.Buttons.Mission2.transform.Find("Img_LevelLock").gameObject.SetActive(false);
        } else {
            ClsUi.Buttons.Mission2.interactable = false;
            ClsUi.Buttons.Mission2.transform.Find("Txt_PlayMission").GetComponent<Text>().text = "Locked ";
            ClsUi.Buttons.Mission2.transform.Find("Img_LevelLock").gameObject.SetActive(true);

        }

        if (PlayerPrefs.GetInt("S3_GamePlayTotalLevelsUnlocked") >= 10) {
            ClsUi.Buttons.Mission3.interactable = true;
            ClsUi.Buttons.Mission3.transform.Find("Txt_PlayMission").GetComponent<Text>().text = "Play ";
            ClsUi.Buttons.Mission3.transform.Find("Img_LevelLock").gameObject.SetActive(false);
        } else {
            ClsUi.Buttons.Mission3.interactable = false;
            ClsUi.Buttons.Mission3.transform.Find("Txt_PlayMission").GetComponent<Text>().text = "Locked ";
            ClsUi.Buttons.Mission3.transform.Find("Img_LevelLock").gameObject.SetActive(true);

        }
    }

    private void EnableAllChildPanels(bool isOn) {
        // Toggles every child of the first child, which acts as the panel root.
        for (int i = 0; i < this.transform.GetChild(0).childCount; i++) {
            this.transform.GetChild(0).GetChild(i).gameObject.SetActive(isOn);
        }
        // The scene fader is switched back on even when hiding, so transitions stay visible.
        if (ClsUi.Panels.SceneFader) {
            ClsUi.Panels.SceneFader.SetActive(true);
        }
    }

    private void HideAllPanels() {
        ClsUi.Panels.MainMenu.SetActive(false);
        ClsUi.Panels.SelectMission.SetActive(false);
        ClsUi.Panels.LevelIntro.SetActive(false);
        ClsUi.Panels.GamePlay.SetActive(false);
        ClsUi.Panels.LevelComplete.SetActive(false);
        ClsUi.Panels.Settings.SetActive(false);
        ClsUi.Panels.Pause.SetActive(false);
        ClsUi.Panels.Quit.SetActive(false);
    }

    private void FirstGameRun() {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install or a wiped store
        // takes this branch.
        if (PlayerPrefs.GetInt("FirstGameRun") == 0) {
            // Wipes every stored key, level unlock counts and money included, before seeding the
            // defaults.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("FirstGameRun", 1);

            // The slider values set in the scene become the first saved settings.
            PlayerPrefs.SetFloat("SdrTouchPadSenitivityVal", ClsUi.Sliders.TouchPad.value);
            PlayerPrefs.SetFloat("SdrSfxVal", ClsUi.Sliders.Sfx.value);
            PlayerPrefs.SetFloat("SdrMusicVal", ClsUi.Sliders.Music.value);
            PlayerPrefs.SetFloat("SdrVignetteVal", ClsUi.Sliders.Vignette.value);
            PlayerPrefs.SetFloat("SdrColorSatVal", ClsUi.Sliders.ColorSat.value);

            // Rain starts off, on the toggle and in the pref alike.
            ClsUi.Toggles.Rain.isOn = false;
            PlayerPrefs.SetInt("TglRain", 0);
        } else {
            // Later starts show the saved settings.
            ResetUiToLastSettings();
        }
    }

    private void SetIds() {
    }

    private void DeletePlayerPrefs() {
        // Ctrl+Shift+R wipes all saved prefs at runtime; the next scene load then treats the game
        // as a first run again.
        if (Input.GetKey(KeyCode.LeftControl) & Input.GetKey(KeyCode.LeftShift) & Input.GetKeyDown(KeyCode.R)) { //This command clearer all preferances deleter command.//
            PlayerPrefs.DeleteAll();
            Debug.Log("All PlayerPrefs deleted");
        }

    }

    private void Quitting() {
        // Escape toggles the quit dialog, so pressing it a second time closes the dialog and
        // resumes play.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ExitGame();
        }
    }

    private void ExitGame() {
        if (ClsUi.Panels.Quit.activeInHierarchy) {
            ClsUi.Panels.Quit.SetActive(false);
            FncPauseGame(false);
        } else {
            ClsUi.Panels.Quit.SetActive(true);
            FncPauseGame(true);
        }
    }

    private void MissionTime() { //This class updates the Mission Time text.//
        // Both ScManager flags must be set; the local IsMissionStarted field is not consulted
        // here.
        if (ScManager.Instance.IsMissionStarted && ScManager.Instance.IsLevelStarted) {
            // The text shows the value from before this frame's decrement.
            ClsUi.Texts.MissionTime.text = ConvertToWatchTime(missionTime); //This function is converting seconds to Minutes and Seconds.//
            if (missionTime > 0) {//If time is over than 00:00, keep countdown the time.//
                missionTime -= Time.deltaTime;
            } else {
                // Clearing both flags first makes the timeout path run only once, because the
                // outer check fails on later frames.
                ScManager.Instance.IsLevelStarted = false;
                ScManager.Instance.IsMissionStarted = false;
                FncMissionComplete(false, 0, 0);
            }
        }
    }

    /// <summary>
    /// Truncates to whole seconds and zero-pads each part: 125.7 gives 2 minutes and 5 seconds, so
    /// "02:05"; 600 gives "10:00"; zero or less gives "00:00".
    /// </summary>
    private string ConvertToWatchTime(float timeInSeconds) {
        if (timeInSeconds > 0) {
            var minutes = (int)timeInSeconds / 60; //This calculates the Second/60  to give us the minutes.//
            var seconds = (int)timeInSeconds % 60; //This calculates the remaining seconds using mod function.//
            // Minutes are padded to two digits only when under 10, so 100 minutes or more prints
            // three digits.
            if (minutes >= 10) {
                if (seconds >= 10) {
                    strWatchTime = minutes + ":" + seconds;
                } else {
                    strWatchTime = minutes + ":0" + seconds;
                }
            } else {
                if (seconds >= 10) {
                    strWatchTime = "0" + minutes + ":" + seconds;
                } else {
                    strWatchTime = "0" + minutes + ":0" + seconds;
                }
            }
        } else {
            strWatchTime = "00:00";
        }
        return strWatchTime;
    }

    /// <summary>
    /// True saves the current slider and toggle values; false writes the fixed defaults without
    /// touching the UI.
    /// </summary>
    private void ApplySettings(bool isApply) {
        if (isApply) {
            SaveCurrentSettingsInPrefs();
        } else {
            SaveDefaultSettingsInPrefs();
        }
    }

    private void SaveCurrentSettingsInPrefs() {
        PlayerPrefs.SetFloat("SdrTouchPadSenitivityVal", ClsUi.Sliders.TouchPad.value);
        PlayerPrefs.SetFloat("SdrMusicVal", ClsUi.Sliders.Music.value);
        PlayerPrefs.SetFloat("SdrSfxVal", ClsUi.Sliders.Sfx.value);
        PlayerPrefs.SetFloat("SdrVignetteVal", ClsUi.Sliders.Vignette.value);
        PlayerPrefs.SetFloat("SdrColorSatVal", ClsUi.Sliders.ColorSat.value);

        if (ClsUi.Toggles.Rain.isOn) {
            PlayerPrefs.SetInt("TglRain", 1);
        } else {
            PlayerPrefs.SetInt("TglRain", 0);
        }
    }

    private void SaveDefaultSettingsInPrefs() {
        // These defaults match the ones ResetUiToDefaultSettings puts on the UI.
        PlayerPrefs.SetFloat("SdrTouchPadSenitivityVal", 3.0f);
        PlayerPrefs.SetFloat("SdrSfxVal", 1);
        PlayerPrefs.SetFloat("SdrMusicVal", 1);
        PlayerPrefs.SetFloat("SdrVignetteVal", .5f);
        PlayerPrefs.SetFloat("SdrColorSatVal", 1);
        PlayerPrefs.SetInt("TglRain", 0);
    }

    /// <summary>
    /// Changes only the UI; nothing is saved until the Apply button calls
    /// SaveCurrentSettingsInPrefs.
    /// </summary>
    private void ResetUiToDefaultSettings() {
        ClsUi.Sliders.TouchPad.value = 3;
        ClsUi.Sliders.Sfx.value = 1;
        ClsUi.Sliders.Music.value = 1;
        ClsUi.Sliders.Vignette.value = .5f;
        ClsUi.Sliders.ColorSat.value = 1;

        ClsUi.Toggles.Rain.isOn = false;
    }

    /// <summary>
    /// Used by the close-settings button to discard unapplied edits, and on later launches to load
    /// saved values into the UI.
    /// </summary>
    private void ResetUiToLastSettings() {
        ClsUi.Sliders.TouchPad.value = PlayerPrefs.GetFloat("SdrTouchPadSenitivityVal");
        ClsUi.Sliders.Sfx.value = PlayerPrefs.GetFloat("SdrSfxVal");
        ClsUi.Sliders.Music.value = PlayerPrefs.GetFloat("SdrMusicVal");
        ClsUi.Sliders.Vignette.value = PlayerPrefs.GetFloat("SdrVignetteVal");
        ClsUi.Sliders.ColorSat.value = PlayerPrefs.GetFloat("SdrColorSatVal");

        if (PlayerPrefs.GetInt("TglRain") == 0) {
            ClsUi.Toggles.Rain.isOn = false;
        } else {
            ClsUi.Toggles.Rain.isOn = true;
        }
    }

    private void ShowPnlOptions() {
        // Each call flips the state, so the options panel alternates between shown and hidden
        // through the animator's Show flag.
        isPnlOptionsShowing = !isPnlOptionsShowing;
        if (isPnlOptionsShowing) {
            myChildAnimator.SetBool("Show", true);
        } else {
            myChildAnimator.SetBool("Show", false);
        }
    }

    private void ShowPnlSelectLevel(bool isOn) {
        ClsUi.Panels.SelectLevel.SetActive(isOn);
    }

    private void UpdateMoneyInBank() {
        for (int i = 0; i < ClsUi.Texts.MoneyInBank.Length; i++) {
            // Every text in the MoneyInBank array shows the same stored balance; a missing key
            // shows 0.
            ClsUi.Texts.MoneyInBank[i].text = string.Empty + PlayerPrefs.GetInt("MoneyInBank");
        }
    }

    private void HideAllEnemyImages() {
        for (int i = 0; i < EnemyImagesHolder.childCount; i++) {
            EnemyImagesHolder.GetChild(i).gameObject.SetActive(false);
        }
    }

    //Exposed functions
    public void FncPauseGame(bool isGamePaused) { //This makes the game either from pause to play or from play to pause.//
        // Only gameplay scenes report pause to ScManager; menus still change time scale and audio.
        if (sceneName != "S1_MainMenu" && sceneName != "S2_SelectScene") {
            ScManager.Instance.IsGamePaused = isGamePaused;
        }
        // Collects the audio sources present when the call runs, and pauses or resumes each one.
        AudioSource[] audioArray = FindObjectsOfType<AudioSource>();
        if (isGamePaused) {
            for (int i = 0; i < audioArray.Length; i++) {
                audioArray[i].Pause();
            }
            // A zero time scale also freezes Time.deltaTime, which stops the mission clock and the
            // death countdown.
            Time.timeScale = 0;
        } else {
            for (int i = 0; i < audioArray.Length; i++) {
                audioArray[i].UnPause();
            }
            Time.timeScale = 1;
        }
    }

    public void FncShowPnlPause(bool isGamePaused) {
        if (isGamePaused) {
            ClsUi.Panels.Pause.SetActive(true);
        } else {
            ClsUi.Panels.Pause.SetActive(false);
        }
    }

    public void FncMissionTime(float lvlTime, bool isMissionStarted) {
        missionTime = lvlTime;
        IsMissionStarted = isMissionStarted;
    }

    public void FncMissionComplete(bool isMissionPassed, int totalEnemiesKilled, int totalHeadShots) {
        // The end screen appears over a paused game; leaving it through the continue or replay
        // buttons unpauses.
        FncPauseGame(true);
        if (isMissionPassed) {
            ClsUi.Panels.LevelComplete.SetActive(true);
            ClsUi.Panels.LevelPass.SetActive(true);
            ClsUi.Panels.LevelFail.SetActive(false);
            // Raises the per-scene unlocked count only upward: passing levelId 2 with 1 stored
            // saves 3, and replaying an older level never lowers it.
            if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "TotalLevelsUnlocked") < (levelId + 1)) { //This increases the total unlocked levels count.//
                PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "TotalLevelsUnlocked", levelId + 1);
            }
        } else {
            ClsUi.Panels.LevelComplete.SetActive(true);
            ClsUi.Panels.LevelPass.SetActive(false);
            ClsUi.Panels.LevelFail.SetActive(true);
        }
        // Clears the clock text so no stale time remains on the end screen.
        ClsUi.Texts.MissionTime.text = string.Empty;
    }

    //This function will control the weapon Scope/Sight activity for the player
    public void FncWeaponAim(bool isAiming) {
        ClsUi.Images.SniperScope.SetActive(isAiming); //This turns on the Sniper Scope cross lines//
        ClsUi.Sliders.Zoom.gameObject.SetActive(isAiming);
    }

    //This function is called when user selects a certain mission/level from map
    public void FncSelectLevel(int lvlId) {
        // Stored first because FncGoToLevelIntro and the unlock logic in FncMissionComplete read
        // levelId.
        levelId = lvlId;
        // Selects, resets and starts the level and shows gameplay; the lines below then switch the
        // view back to the intro panel.
        FncGoToLevelIntro();
        ClsUi.Texts.LevelIntro.text = ScManager.Instance.levelHandlerScript.LevelDetail;
        for (int i = 0; i < ScManager.Instance.ClsSelectedTargetTypes.Length; i++) {
            // Shows the UI image of each selected target type that has one; entries with no image
            // are skipped.
            GameObject objClone = ScManager.Instance.ClsSelectedTargetTypes[i].ObjectUiImage;
            if (objClone) {
                objClone.SetActive(true);
            }
        }
        ClsUi.Panels.LevelIntro.SetActive(true);
        ClsUi.Panels.GamePlay.SetActive(false);
    }

    public void FncStartLevel() {
        ClsUi.Panels.LevelIntro.SetActive(true);
        totalEnemies = ScManager.Instance.TotalEnemyCount;
        curEnemies = totalEnemies;
        ClsUi.Texts.CurrentEnemies.text = curEnemies.ToString();
    }

    //This function called during a mission on Btn_BackToLevelMap, Btn_ContinueToLevelMap press
    public void FncGoToLevelMap() {
        // Level ids 0 to 8 return to the in-scene level map; any higher id loads the main menu
        // instead.
        if (levelId < 9) {
            HideAllPanels();
            ClsUi.Panels.SelectLevel.SetActive(true);
            ResetLevel();
        } else {
            GenericSingleton<SceneFader>.Instance.FncLoadScene("S1_MainMenu");
        }
    }

    public void FncGoToLevelIntro() {
        ShowPnlSelectLevel(false);
        HideAllEnemyImages();
        ScManager.Instance.FncSelectLevel(levelId);
        FncGotoLevelStart();
    }

    //Starts the whole level from start
    public void FncGotoLevelStart() {
        // Timer, health and enemy count are reset before ScManager starts the level, so the level
        // starts from fresh values.
        ResetLevel();
        ClsUi.Panels.LevelIntro.SetActive(false);
        ClsUi.Panels.GamePlay.SetActive(true);
        ClsUi.Panels.LevelComplete.SetActive(false);
        ScManager.Instance.FncStartLevel();
    }

    private void ResetLevel() {
        ResetMissionTime();
        ResetPlayer();
        ResetEnemy();
    }

    private void ResetMissionTime() {
        missionTime = ScManager.Instance.TotalMissionTime;
    }

    private void ResetPlayer() {
        // Passing zero damage re-clamps current health and can show a hurt image, but it does not
        // refill health.
        FncUpdatePlayerHealth(0);
    }

    private void ResetEnemy() {
        totalEnemies = GenericSingleton<ScManager>.Instance.TotalEnemyCount;
        curEnemies = totalEnemies;
        ClsUi.Texts.CurrentEnemies.text = curEnemies.ToString();
    }

    public void FncShowHeadShot() {
        imgHeadShot.gameObject.SetActive(true);
    }

    public void FncChangeAimBtnEffect(bool isEffectOn) {
        for (int i = 0; i < AimLockBtnOutline.Length; i++) {
            AimLockBtnOutline[i].enabled = isEffectOn;
        }
    }

    /// <summary>
    /// Damage is subtracted and the result clamped into 0 to totalPlayerHealth, so negative damage
    /// heals only up to the maximum.
    /// </summary>
    public void FncUpdatePlayerHealth(float damage) {
        curPlayerHealth -= damage;
        curPlayerHealth = Mathf.Clamp(curPlayerHealth, 0, totalPlayerHealth);
        // When every pooled image is already active, the hit shows no new overlay.
        GameObject obj = GetPlayerHurtEffect();
        if (obj == null) {
            return;
        }
        obj.SetActive(true);
    }

    /// <summary>
    /// Returns the first inactive image in pool order, or null when all are in use.
    /// </summary>
    private GameObject GetPlayerHurtEffect() {
        for (int i = 0; i < playerHurtImages.Length; i++) {
            if (!playerHurtImages[i].activeSelf) {
                return playerHurtImages[i];
            }
        }
        return null;
    }

    public void FncEnemyKilled() {
        // Shows ScManager's remaining count rather than the local curEnemies field.
        ClsUi.Texts.CurrentEnemies.text = ScManager.Instance.EnemiesRemaining.ToString();
    }

    public void FncActionCameraActive(bool isActionCameraActive) {
        if (isActionCameraActive) {
            // Disables the whole canvas, hiding every panel at once while the action camera is on.
            this.GetComponent<Canvas>().enabled = false;
        } else {
            this.GetComponent<Canvas>().enabled = true;
        }
    }

    public void FncPlayerDied() {
        // Mission failure is deferred three seconds through CustomTimer while all panels are
        // hidden.
        timerPlayerDied = 3f;
        EnableAllChildPanels(false);
    }

    /// <summary>
    /// Sibling index below the unlocked count shows child 1, the index equal to it is playable with
    /// neither marker shown, and higher indices show the lock child 2 and cannot be pressed. With 3
    /// unlocked, buttons 0 to 2 are marked, button 3 is open and 4 onward are locked.
    /// </summary>
    private void CheckLevelStatus(Transform btnTransform, int btnSiblingIndex) {
        int totalLevelsUnlocked = PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "TotalLevelsUnlocked");
        if (btnSiblingIndex < totalLevelsUnlocked) {
            btnTransform.GetChild(1).gameObject.SetActive(true); //This is unlocked
            btnTransform.GetChild(2).gameObject.SetActive(false); //This is locked
            btnTransform.GetComponent<Button>().interactable = true;
        } else if (btnSiblingIndex == totalLevelsUnlocked) {
            btnTransform.GetChild(1).gameObject.SetActive(false); //This is unlocked
            btnTransform.GetChild(2).gameObject.SetActive(false); //This is locked
            btnTransform.GetComponent<Button>().interactable = true;
        } else {
            btnTransform.GetChild(1).gameObject.SetActive(false); //This is unlocked
            btnTransform.GetChild(2).gameObject.SetActive(true); //This is locked
            btnTransform.GetComponent<Button>().interactable = false;
        }
    }

    public void FncBtnPress(Button btn) {
        // Dispatch is by the GameObject name of the pressed button, so each case string must match
        // the scene object exactly.
        switch (btn.name) {
            case "Btn_MainMenu":
                GenericSingleton<SceneFader>.Instance.FncLoadScene("S1_MainMenu");
                break;

            case "Btn_SelectScene":
                break;

            case "Btn_Scene1":
                GenericSingleton<SceneFader>.Instance.FncLoadScene("S3_GamePlay");
                break;

            case "Btn_SceneNext":
                // Loads by build index, so scene order in the build settings decides where these
                // buttons go.
                Application.LoadLevel(SceneManager.GetActiveScene().buildIndex + 1);
                break;

            case "Btn_ScenePrev":
                Application.LoadLevel(SceneManager.GetActiveScene().buildIndex - 1);
                break;

            case "Btn_Mission (1)":
                GenericSingleton<SceneFader>.Instance.FncLoadScene("S3_GamePlay");
                break;

            case "Btn_Mission (2)":
                GenericSingleton<SceneFader>.Instance.FncLoadScene("S3_GamePlay");
                break;

            case "Btn_Mission (3)":
                GenericSingleton<SceneFader>.Instance.FncLoadScene("S3_GamePlay");
                break;

            case "Btn_Options":
                ShowPnlOptions();
                break;

            case "Btn_Sound":
                BtnSound(btn);
                break;

            case "Btn_ModeLevel":
                EnableAllChildPanels(false);
                ClsUi.Texts.HudTimeCount.SetActive(true);
                ClsUi.Texts.HudEnemyCount.SetActive(true);
                ShowPnlSelectLevel(true);
                // The game stays paused while the player picks a level from the map.
                FncPauseGame(true);
                break;

            case "Btn_ModeInfinite":
                EnableAllChildPanels(false);
                ClsUi.Texts.HudTimeCount.SetActive(false);
                ClsUi.Texts.HudEnemyCount.SetActive(false);
                ClsUi.Panels.GamePlay.SetActive(true);
                // Infinite mode turns off every level, hides the timer and enemy counters and
                // starts the mission straight away.
                ScManager.Instance.FncDisableAllLevels();
                ScManager.Instance.IsMissionStarted = true;
                FncPauseGame(false);
                break;

            case "Btn_BackToPnlPlayMode":
                EnableAllChildPanels(false);
                ClsUi.Panels.SelectPlayMode.SetActive(true);
                break;

            case "Btn_ScrollLeft":
                // Moves the level map scrollbar by 0.3 of its range per press.
                scrollbarHorizontal.value -= .3f;
                break;

            case "Btn_ScrollRight":
                scrollbarHorizontal.value += .3f;
                break;

            case "Btn_Fire":

                break;

            case "Btn_Aim":

                break;

            case "Btn_Pause":
                FncPauseGame(true);
                ClsUi.Panels.Pause.SetActive(true);
                break;

            case "Btn_Resume":
                FncPauseGame(false);
                ClsUi.Panels.Pause.SetActive(false);
                break;

            case "Btn_PlayLevel":
                FncPauseGame(false);
                ClsUi.Panels.LevelIntro.SetActive(false);
                ClsUi.Panels.GamePlay.SetActive(true);
                break;

            case "Btn_NextLevel":
                ClsUi.Panels.LevelComplete.SetActive(false);
                // The next level's intro comes up as from the level map; after the scene's last
                // level, the level map itself.
                if (levelId + 1 < ScManager.Instance.Levels.childCount) {
                    FncSelectLevel(levelId + 1);
                } else {
                    FncGoToLevelMap();
                }
                break;

            case "Btn_BackToLevelMap":
                FncPauseGame(false);
                // Leaving the level stops its mission, so its countdown cannot fail it on the map.
                ScManager.Instance.IsLevelStarted = false;
                ScManager.Instance.IsMissionStarted = false;
                ShowPnlSelectLevel(true);
                FncGoToLevelMap();
                break;

            case "Btn_ContinueToLevelMap":
                FncPauseGame(false);
                ShowPnlSelectLevel(true);
                // The level map is shown through a screen transition that calls FncGoToLevelMap as
                // its callback.
                GenericSingleton<SceneFader>.Instance.FncStartScreenTransition(FncGoToLevelMap, true);
                break;

            case "Btn_Replay":
                FncPauseGame(false);
                ClsUi.Panels.Pause.SetActive(false);
                // Stopping the mission first keeps the clock from running out during the
                // transition before FncGotoLevelStart resets the level.
                if (ScManager.Instance.IsMissionStarted) {
                    ScManager.Instance.IsLevelStarted = false;
                    ScManager.Instance.IsMissionStarted = false;
                }
                GenericSingleton<SceneFader>.Instance.FncStartScreenTransition(FncGotoLevelStart, true);
                break;

            case "Btn_Settings":
                if (SceneManager.GetActiveScene().name != "S1_MainMenu") {
                    if (SceneManager.GetActiveScene().name != "S2_SelectScene") {
                        EnableAllChildPanels(false);
                        ClsUi.Panels.GamePlay.SetActive(true);
                        // Resets the gameplay panel's scale to 1 so it is shown at full size
                        // behind settings.
                        ClsUi.Panels.GamePlay.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
                ClsUi.Panels.Settings.SetActive(true);
                break;

            case "Btn_HidePnlSettings":
                // Closing without applying throws away slider changes by reloading the saved
                // values.
                ResetUiToLastSettings();
                ClsUi.Panels.Settings.SetActive(false);
                FncPauseGame(false);
                break;

            case "Btn_ApplySettings":
                ApplySettings(true);
                ClsUi.Panels.Settings.SetActive(false);
                FncPauseGame(false);
                break;

            case "Btn_ResetSettings":
                ResetUiToDefaultSettings();
                break;

            case "Btn_Quit":
                ExitGame();

                break;

            case "Btn_QuitYes":
                Application.Quit();
                break;

            case "Btn_QuitNo":
                ClsUi.Panels.Quit.SetActive(false);
                FncPauseGame(false);
                break;

            case "Btn_MoreGames":
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
                break;

            case "Btn_RateUs":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplegames.antman.battle.survival");
                break;

            case "Btn_Facebook":
                break;

            case "Btn_PrivacyPolicy":
                Application.OpenURL("https://privacy.example/policy");
                
                break;

            case "Btn_MediationSuite":
                break;

            case "Btn_ShowVideo":
                break;
        }
    }

    public void FncLevelBtnPress(Transform btn) {
        // Plays this object's audio source as press feedback before the level is selected.
        myAudioSource.Play();
        LevelButtonsHandler lvlBtnHandler = btn.GetComponent<LevelButtonsHandler>();
        // The level id comes from the pressed button's LevelButtonsHandler component.
        FncSelectLevel(lvlBtnHandler.LevelBtnId);
    }

    public void FncSliderInput(Slider sdr) {
        // Chooses a case by the slider's name but reads the value from the matching ClsUi slider,
        // not from the argument.
        switch (sdr.name) {
            case "Sdr_SettingTouchPad":
                break;
            case "Sdr_SettingSfx":
                GenericSingleton<AudioManager>.Instance.SfxVolume = ClsUi.Sliders.Sfx.value;
                // Takes ScManager's current list on each change, so sources added there later also
                // get the new volume.
                sfxAudioSources = GenericSingleton<ScManager>.Instance.SfxAudioSources;
                for (int i = 0; i < sfxAudioSources.Count; i++) {
                    sfxAudioSources[i].volume = ClsUi.Sliders.Sfx.value;
                }
                break;
            case "Sdr_SettingMusic":
                GenericSingleton<AudioManager>.Instance.MusicVolume = ClsUi.Sliders.Music.value;
                gameAudioSource.volume = ClsUi.Sliders.Music.value;
                break;
            case "Sdr_SettingVignette":
                // Only the alpha channel follows the slider; the vignette's color is kept.
                ClsUi.Images.Vignette.color = new Color(ClsUi.Images.Vignette.color.r, ClsUi.Images.Vignette.color.g, ClsUi.Images.Vignette.color.b, ClsUi.Sliders.Vignette.value);
                break;
            case "Sdr_SettingColorSat":
                break;
            default:
                break;
        }
    }

    private void BtnSound(Button btnSound) {
        // The button's image is cached on first use.
        if (!btnSoundImage) {
            btnSoundImage = btnSound.GetComponent<Image>();
        }
        // Sound starts on, so the first press mutes: it shows the disabled sprite and pauses the
        // global AudioListener.
        isSoundOn = !isSoundOn;
        if (isSoundOn) {
            btnSoundImage.sprite = btnSound.spriteState.pressedSprite;
            AudioListener.pause = false;
        } else {
            btnSoundImage.sprite = btnSound.spriteState.disabledSprite;
            AudioListener.pause = true;
        }
    }

    public void FncDebug(bool isOn, string msg) {
        // Does nothing unless IsDebugOn is ticked on this component.
        if (IsDebugOn) {
            ClsUi.Panels.Extra.SetActive(isOn);
            txtDebugMobile.text = msg;
        }
    }

    private void CheckForTutorial() {
        // A value of 1, set by FirstGameRun, shows the tutorial once and moves it to 2, so later
        // gameplay loads show play-mode selection. A stored 0 also shows it.
        if (PlayerPrefs.GetInt("FirstGameRun") <= 1) {
            PlayerPrefs.SetInt("FirstGameRun", 2);
            ClsUi.Panels.MobileControls.SetActive(false);
            ClsUi.Panels.Tutorial.SetActive(true);
            ClsUi.Panels.SelectPlayMode.SetActive(false);
            ClsUi.Texts.HudTimeCount.SetActive(false);
            ClsUi.Texts.HudEnemyCount.SetActive(false);
        } else {
            ClsUi.Panels.MobileControls.SetActive(true);
            ClsUi.Panels.Tutorial.SetActive(false);
            ClsUi.Panels.SelectPlayMode.SetActive(true);
        }

    }

    private void DeactivateTutorial() {

    }

    #region Custom Timer
    private void CustomTimer() {
        if (timerPnlMissionCompleteDelay > 0) {
            timerPnlMissionCompleteDelay -= Time.deltaTime;
            // Clamps to zero so the timer stops exactly at zero.
            if (timerPnlMissionCompleteDelay <= 0) {
                timerPnlMissionCompleteDelay = 0;
            }
        }
        if (timerPlayerDied > 0) {
            timerPlayerDied -= Time.deltaTime;
            // The death countdown ends in a failed mission that reports no kills and no headshots.
            if (timerPlayerDied <= 0) {
                timerPlayerDied = 0;
                FncMissionComplete(false, 0, 0);
            }
        }
    }
    #endregion

    public void _TestBtn() {
        print("Btn is pressed: ");
    }

    public void FncChangeAntmanUi(int scaleId) {
        HideAllAntmanUi();
        // 0 shows the normal group, 1 small and 2 giant; any other id leaves all three groups
        // hidden.
        switch (scaleId) {
            case 0:
                for (int i = 0; i < AntmanNormalUi.Length; i++) {
                    AntmanNormalUi[i].SetActive(true);
                }
                break;
            case 1:
                for (int i = 0; i < AntmanSmallUi.Length; i++) {
                    AntmanSmallUi[i].SetActive(true);
                }
                break;
            case 2:
                for (int i = 0; i < AntmanGiantUi.Length; i++) {
                    AntmanGiantUi[i].SetActive(true);
                }
                break;
        }
    }

    private void HideAllAntmanUi() {
        for (int i = 0; i < AntmanSmallUi.Length; i++) {
            AntmanSmallUi[i].SetActive(false);
        }
        for (int i = 0; i < AntmanNormalUi.Length; i++) {
            AntmanNormalUi[i].SetActive(false);
        }
        for (int i = 0; i < AntmanGiantUi.Length; i++) {
            AntmanGiantUi[i].SetActive(false);
        }
    }
}
