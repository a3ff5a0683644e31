/*
 * Runs the gameplay scene's level flow as a singleton. It finds the player, camera and main
 * canvas, hides every level under Levels, and activates one on FncSelectLevel, which also sets the
 * enemy count and mission time. FncStartLevel resets the player and enemies, moves the player to
 * the level's start point and marks the mission started. Kills reported through FncEnemyKilled
 * lower the remaining count, and at zero a countdown starts that Update advances. When it ends,
 * UiManager is told the mission is complete and the level is reset. Most of this work runs only
 * while the active scene is S3_GamePlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScManager : GenericSingleton<ScManager>
{
    #region Data
    [Header("-----Data-----")]
    public Transform Player;
    public Invector.CharacterController.vThirdPersonController PlayerTpcScript;
    public GameObject GoMainCamera;
    [HideInInspector] public Camera MainCameraComponent;
    public GameObject CanvasMain;

    public Transform Levels;
    public AnimalPooler AnimalPoolerScript;
    public NpcSpawner NpcSpawnerScript;
    public bool IsCursorLocked;
    public bool IsGamePaused;
    public bool IsMissionStarted;
    public bool IsLevelStarted;
    #endregion

    #region Classes
    [Header("-----Classes-----")]
    public ClassObjectTypes[] ClsSelectedTargetTypes;
    /// <summary>
    /// Enemies still alive in the current run; CountEnemies sets it to the level total and
    /// FncEnemyKilled lowers it, never below zero.
    /// </summary>
    int enemiesRemaining;
    int totalEnemyCount;
    int enemyHeadShot;
    /// <summary>
    /// Parent transform whose children are the selected level's enemies, taken from the
    /// LevelHandler's Enemy object.
    /// </summary>
    Transform tSelectedEnemyHolder;
    [HideInInspector] public LevelHandler levelHandlerScript;
    GameObject selectedLevel;
    #endregion

    #region Bools
    [Header("-----Bools-----")]
    public bool IsMobile = true;
    #endregion

    #region Floats
    [Header("-----Floats-----")]
    public float TotalMissionTime = 120;
    public float MissionCompleteDelay = 5;
    public float LevelTimePerEnemy = 30;
    #endregion

    #region Private Variables
    List<AudioSource> allAudioSources = new List<AudioSource>();
    bool isCfRigEnabled = true;
    /// <summary>
    /// Seconds left before the mission is reported complete; zero means no countdown is running.
    /// </summary>
    float timerMissionCompleteDelay;
    #endregion

    #region Public Properties
    public int EnemiesRemaining
    {
        get
        {
            return enemiesRemaining;
        }
    }

    public int TotalEnemyCount
    {
        get
        {
            return totalEnemyCount;
        }
    }

    public int EnemyHeadShot
    {
        get
        {
            return enemyHeadShot;
        }

        private set
        {
            enemyHeadShot = value;
        }
    }

    /// <summary>
    /// Builds a new list on every read by rescanning the scene for audio sources and keeping those
    /// whose object is not tagged GameBgMusic, so sources added after Start are included.
    /// </summary>
    public List<AudioSource> SfxAudioSources
    {
        get
        {
            List<AudioSource> tempSfxSources = new List<AudioSource>();
            GetAllAudioSources();
            for (int i = 0; i < allAudioSources.Count; i++)
            {
                if (!(allAudioSources[i].gameObject.CompareTag("GameBgMusic")))
                {
                    tempSfxSources.Add(allAudioSources[i]);
                }
            }
            return tempSfxSources;
        }
    }
    #endregion
    #region Unity Defined Functions
    void Awake()
    {
        // Outside the gameplay scene the manager does nothing here and leaves its references
        // unset.
        if (SceneManager.GetActiveScene().name == "S3_GamePlay")
        {
            GetGameObjects();
            DisableAllLevels();
        }
    }
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "S3_GamePlay")
        {
            // GetGameObjects only looks up fields that are still empty, so this second pass fills
            // only what Awake could not find.
            GetGameObjects();
            GetAllAudioSources();
            DisableAllLevels();
            EnableImportantGameObjects();
        }
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().name == "S3_GamePlay")
        {
            // Advances the mission-complete countdown every frame while the gameplay scene is
            // active.
            CustomTimer();

            if (Application.isMobilePlatform)
            {
                if (IsMissionStarted)
                {
                    if (!isCfRigEnabled)
                    {
                        isCfRigEnabled = true;
                    }
                }
                else
                {
                    if (isCfRigEnabled)
                    {
                        isCfRigEnabled = false;
                    }
                }
            }
        }
    }
    #endregion

    #region Private Functions
    void GetGameObjects()
    {
        // Fields set in the Inspector are kept, and tags are searched only for those left empty. A
        // Player-tagged object must exist, since its transform is read straight from the search
        // result.
        if (!Player)
        {
            Player = GameObject.FindGameObjectWithTag("Player").transform;
        }
        if (!PlayerTpcScript)
        {
            PlayerTpcScript = Player.GetComponent<Invector.CharacterController.vThirdPersonController>();
        }
        if (!GoMainCamera)
        {
            GoMainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        }
        // The Camera component is read only when a camera object was found.
        if (!MainCameraComponent && GoMainCamera)
        {
            MainCameraComponent = GoMainCamera.GetComponent<Camera>();
        }
        if (!CanvasMain)
        {
            CanvasMain = GameObject.FindGameObjectWithTag("CanvasMain");
        }
    }
    void GetAllAudioSources()
    {
        // Collects the AudioSource components on active objects in the loaded scenes.
        AudioSource[] _gameAudioSources = FindObjectsOfType<AudioSource>();
        // The list is rebuilt from the sources found now, so each is listed once and destroyed
        // ones drop out.
        allAudioSources.Clear();
        if (allAudioSources.Count < _gameAudioSources.Length)
        {
            for (int i = 0; i < _gameAudioSources.Length; i++)
            {
                allAudioSources.Add(_gameAudioSources[i]);
            }
        }
    }

    void DisableAllLevels()
    {
        if (SceneManager.GetActiveScene().name == "S3_GamePlay")
        {
            // Each direct child of Levels is one level; all of them are deactivated so that only
            // the one chosen later is shown.
            for (int i = 0; i < Levels.childCount; i++)
            {
                Levels.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    void EnableImportantGameObjects()
    {
        // CanvasMain must be set by now, either in the Inspector or by the tag search.
        CanvasMain.SetActive(true);
        if (NpcSpawnerScript)
        {
            NpcSpawnerScript.gameObject.SetActive(true);
        }
    }
    #endregion

    #region Public Function
    /// <summary>
    /// Called with the number of enemies just killed. At zero or below, the count is clamped to
    /// zero, the level stops, bullets are disabled and the completion countdown starts. For
    /// example, 1 left and 2 reported gives 0 and, with MissionCompleteDelay 5, a five-second wait.
    /// The UI is notified on every call.
    /// </summary>
    public void FncEnemyKilled(int numberOfEnemiesKilled)
    {
        enemiesRemaining -= numberOfEnemiesKilled;
        if (enemiesRemaining <= 0)
        {
            enemiesRemaining = 0;
            IsLevelStarted = false;
            DestroyAllBullets();
            timerMissionCompleteDelay = MissionCompleteDelay;
        }
        UiManager.Instance.FncEnemyKilled();
    }
    void DestroyAllBullets()
    {
        // Bullets are deactivated rather than destroyed, so their objects remain in the scene.
        BulletHandler[] bullets = FindObjectsOfType<BulletHandler>();
        for (int i = 0; i < bullets.Length; i++)
        {
            bullets[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Activates the level at child index levelId of Levels and loads its handler, enemy holder and
    /// target types. An id at or above the child count leaves every level inactive and keeps the
    /// previous handler. Mission time is enemies times LevelTimePerEnemy plus the level's extra
    /// time: 4 enemies at 30 seconds with 10 extra gives 130.
    /// </summary>
    public void FncSelectLevel(int levelId)
    {
        DisableAllLevels();
        if (levelId < Levels.childCount)
        {
            selectedLevel = Levels.GetChild(levelId).gameObject;
            selectedLevel.SetActive(true);
            levelHandlerScript = selectedLevel.GetComponent<LevelHandler>();
            tSelectedEnemyHolder = levelHandlerScript.Enemy.transform;
            ClsSelectedTargetTypes = levelHandlerScript.ClsObjectTypes;
            CountEnemies();
            TotalMissionTime = (enemiesRemaining * LevelTimePerEnemy) + levelHandlerScript.ExtraLevelTime;
        }
    }

    /// <summary>
    /// Sums the object counts of every selected target type and sets both the remaining and the
    /// total count to that sum; an empty array gives zero.
    /// </summary>
    void CountEnemies()
    {
        int _newNo = 0;
        for (int i = 0; i < ClsSelectedTargetTypes.Length; i++)
        {
            _newNo += ClsSelectedTargetTypes[i].TotalObjectCount;
        }
        enemiesRemaining = totalEnemyCount = _newNo;
    }

    /// <summary>
    /// Needs FncSelectLevel first, since it reads levelHandlerScript and the selected target types;
    /// the player is placed at the level's PlayerPos after the reset.
    /// </summary>
    public void FncStartLevel()
    {
        ShowSelectedEnemyTypesOnMap();
        FncResetLevel();
        Player.position = levelHandlerScript.PlayerPos.position;
        Player.rotation = levelHandlerScript.PlayerPos.rotation;
        IsMissionStarted = true;
        IsLevelStarted = true;
    }

    public void FncLevelCompleted()
    {
    }

    /// <summary>
    /// Turns on the map marker of each spawned animal whose object type matches any selected type
    /// and turns it off otherwise. The break stops a match from being switched off by later types.
    /// If no types are selected, the inner loop never runs and the markers keep their state.
    /// </summary>
    void ShowSelectedEnemyTypesOnMap()
    {
        for (int i = 0; i < NpcSpawnerScript.ListAnimalAi.Count; i++)
        {
            for (int j = 0; j < ClsSelectedTargetTypes.Length; j++)
            {
                if (NpcSpawnerScript.ListAnimalAi[i].GetComponent<ObjectHandler>().ClsObjectType.EnumObjectType == ClsSelectedTargetTypes[j].EnumObjectType)
                {
                    NpcSpawnerScript.ListAnimalAi[i].GetComponent<MapMarker>().enabled = true;
                    break;
                }
                else
                {
                    NpcSpawnerScript.ListAnimalAi[i].GetComponent<MapMarker>().enabled = false;
                }
            }
        }
    }

    public void FncResetPlayer(LevelHandler lvlHandlerScript)
    {
        Player.GetComponent<ObjectHandler>().FncReset();
        // A dead player was switched off, so it is switched on again after its reset.
        Player.gameObject.SetActive(true);
    }

    public void FncResetEnemies(LevelHandler lvlHandlerScript)
    {
        // Recounts from the target types, then reactivates every child of the enemy holder,
        // re-enabling its NavMeshAgent when it has one and resetting its ObjectHandler; every
        // child must carry an ObjectHandler.
        tSelectedEnemyHolder = lvlHandlerScript.Enemy.transform;
        CountEnemies();
        for (int i = 0; i < tSelectedEnemyHolder.childCount; i++)
        {
            GameObject goChild = tSelectedEnemyHolder.GetChild(i).gameObject;
            if (goChild.GetComponent<UnityEngine.AI.NavMeshAgent>())
            {
                goChild.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
            }
            goChild.GetComponent<ObjectHandler>().FncReset();
            goChild.SetActive(true);
        }
    }
    public void FncRegisterEnemyHeadShot()
    {
        // Counts the head shot for this run and lets the UI show it.
        enemyHeadShot++;
        UiManager.Instance.FncShowHeadShot();
    }
    public void FncPlayerDied(Transform targetBody)
    {
        DestroyAllBullets();
    }

    public void FncResetLevel()
    {
        FncResetPlayer(levelHandlerScript);
        FncResetEnemies(levelHandlerScript);
        // Each run of a level counts its own head shots.
        EnemyHeadShot = 0;
        // Clearing the countdown stops a pending completion from firing after the restart.
        timerMissionCompleteDelay = 0;
    }

    public void FncDisableAllLevels()
    {
        DisableAllLevels();
    }

    /// <summary>
    /// Counts the delay down in scaled time, so it pauses while the time scale is zero. When it
    /// runs out with a mission active, the mission ends and UiManager gets the success flag, total
    /// enemies and head shots. Only then is the level reset, because the reset sets head shots back
    /// to zero.
    /// </summary>
    void CustomTimer()
    {
        if (timerMissionCompleteDelay > 0)
        {
            timerMissionCompleteDelay -= Time.deltaTime;
            if (timerMissionCompleteDelay <= 0)
            {
                timerMissionCompleteDelay = 0;
                print("reset level.");
                if (IsMissionStarted)
                {
                    IsLevelStarted = false;
                    IsMissionStarted = false;
                    UiManager.Instance.FncMissionComplete(true, totalEnemyCount, enemyHeadShot);
                    FncResetLevel();
                }
            }
        }
    }
    #endregion
}
