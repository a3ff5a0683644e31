// The game's three scenes, built in code as Unity would load them from the scene files, with the names,
// tags, child order and wiring the scripts look up: in each scene the canvas with UiManager and its
// panels, SceneFader and the music; in S3_GamePlay also the levels with their enemies, the player, the
// cameras and the managers. Art and sound are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Target = ClassObjectTypes.EnumerationObjectTypes;

/// <summary>
/// Static builders that assemble each scene from new GameObjects and components. AddAll is the only
/// public member; every other method is a helper that runs while a scene is being built.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// Registers the build list in the order the scripts take it (S1_MainMenu, S2_SelectScene, S3_GamePlay)
    /// and the project's layer names.
    /// </summary>
    public static void AddAll()
    {
        // The project's layer names that the scripts ask for.
        LayerMask.HostSetLayerName(8, "Player");
        // Register these names before any scene is built, because Player, Enemy and EnemyEyeSight
        // are looked up with LayerMask.NameToLayer at build time. The builders below are only
        // passed to Host.AddScene here, not called.
        LayerMask.HostSetLayerName(9, "Enemy");
        LayerMask.HostSetLayerName(10, "EnemyEyeSight");
        Host.AddScene("S1_MainMenu", BuildMenu);
        // Both menu scenes get the same builder, so they hold identical objects and differ only by
        // scene name.
        Host.AddScene("S2_SelectScene", BuildMenu);
        Host.AddScene("S3_GamePlay", BuildGamePlay);
    }

    /// <summary>
    /// S1_MainMenu and S2_SelectScene: the canvas and the music.
    /// </summary>
    static void BuildMenu()
    {
        // The UiManager that Canvas returns is not needed here; only BuildGamePlay wires it
        // further.
        Canvas();
        Music();
    }

    /// <summary>
    /// Builds the gameplay scene. Canvas must run before any Level call, because TargetImage fills
    /// ui.EnemyImagesHolder, which only exists once Canvas has made it.
    /// </summary>
    static void BuildGamePlay()
    {
        // The tag lets scripts that search by tag find these three managers on one object.
        GameObject controller = Make(null, "GameController", "GameController");
        controller.AddComponent<HashIds>();
        controller.AddComponent<TouchInputManager>();
        controller.AddComponent<TimerManager>();

        // The MainCamera tag is what Camera.main resolves to. The camera sits 3 up and 6 back from
        // the origin.
        GameObject mainCamera = Make(null, "Main Camera", "MainCamera");
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.position = new Vector3(0, 3, -6);

        GameObject ground = Make(null, "Ground");
        ground.transform.position = new Vector3(0, -0.6f, 0);
        // The box is 1 unit thick and centred at y -0.6, so its top face lies at -0.6 + 0.5 =
        // -0.1, just under bodies standing at y 0.
        ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);

        // Follows a fired player bullet; off until a bullet turns it on.
        GameObject actionCamera = Make(null, "BulletActionCamera");
        actionCamera.AddComponent<Camera>();
        actionCamera.AddComponent<SmoothFollowCSharp>();
        // Its transform goes to the player bullet below, which is how a bullet can turn this
        // camera on.
        actionCamera.AddComponent<BulletActionCameraHandler>();
        actionCamera.SetActive(false);

        GameObject player = Make(null, "Player", "Player");
        // This resolves to 8, the index AddAll gave Player.
        player.layer = LayerMask.NameToLayer("Player");
        Body(player);
        // This controller is kept because InputHandler and ScManager both receive it directly.
        AdInvectorTpc tpc = player.AddComponent<AdInvectorTpc>();
        player.AddComponent<ObjectHandler>().ClsObjectType.EnumObjectType = Target.Player;
        player.AddComponent<DamageHandler>().RagdollDummy = Host.Prefab("PlayerRagdoll");
        player.AddComponent<DalraVex.InputHandler>().playerController = tpc;
        // The first-person camera sits at eye height 1.6, inside the two-unit body that Body
        // makes.
        GameObject fpsCamera = Make(player, "FpsCamera");
        fpsCamera.transform.localPosition = new Vector3(0, 1.6f, 0);
        fpsCamera.AddComponent<Camera>();
        GameObject weapon = Make(player, "Weapon");
        weapon.transform.localPosition = new Vector3(0, 1, 0);
        // The player bullet does 100 damage and gets both camera transforms. The enemy bullet
        // below gets 10 damage and null cameras.
        weapon.AddComponent<WeaponHandler>().Bullet = Bullet("BulletPlayer", 100, fpsCamera.transform, actionCamera.transform);

        UiManager ui = Canvas();

        // One ragdoll and one enemy bullet are shared by every enemy in every level. The same
        // enemyBullet is also what the pool below copies.
        GameObject ragdoll = Host.Prefab("EnemyRagdoll");
        GameObject enemyBullet = Bullet("BulletEnemy", 10, null, null);
        GameObject levels = Make(null, "Levels");
        // Each call appends a child to Levels, so these become Level (1), (2) and (3). The second
        // level mixes two types, 2 SpiderBig and 1 Raptor, for 3 enemies in total.
        Level(ui, levels, ragdoll, enemyBullet, "Raptors have broken out near the camp. Take them down before they scatter.", (Target.Raptor, 3));
        Level(ui, levels, ragdoll, enemyBullet, "Big spiders guard the road, with a raptor behind them. Clear the way.", (Target.SpiderBig, 2), (Target.Raptor, 1));
        Level(ui, levels, ragdoll, enemyBullet, "An allosaurus pack is closing in. Hold your ground.", (Target.Allosaurus, 4));

        NpcSpawner spawner = Make(null, "NpcSpawner").AddComponent<NpcSpawner>();

        PoolingManager pooling = Make(null, "PoolingManager").AddComponent<PoolingManager>();
        // Each pool name matches the object it holds; BulletEnemy is also the bullet's tag.
        pooling.ObjectsPool = new PoolingManager.ObjectsToPool[]
        {
            Pool("BlastEffect", Host.Prefab("BlastEffect"), pooling.transform),
            Pool("BulletEnemy", enemyBullet, pooling.transform),
        };

        // ScManager gets its references assigned here, all from objects built above.
        ScManager sc = Make(null, "ScManager").AddComponent<ScManager>();
        sc.Player = player.transform;
        sc.PlayerTpcScript = tpc;
        sc.GoMainCamera = mainCamera;
        sc.CanvasMain = ui.gameObject;
        sc.Levels = levels.transform;
        sc.NpcSpawnerScript = spawner;

        Music();
    }

    /// <summary>
    /// The canvas tagged CanvasMain with UiManager, the same in every scene: its child 0 is the panel root,
    /// and UiManager shows the panels the scene needs.
    /// </summary>
    static UiManager Canvas()
    {
        // Scripts find this canvas by its CanvasMain tag. The AudioSource on it carries the click
        // clip.
        GameObject canvas = Make(null, "Canvas", "CanvasMain");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<AudioSource>().clip = Clip("Click");
        UiManager ui = canvas.AddComponent<UiManager>();
        ClassUi c = ui.ClsUi;
        // This must come first, because Panel parents every panel under ClsUi.Panels.Parent.
        c.Panels.Parent = Make(canvas, "Panels");

        // Panels are created in this order, which is also their sibling order under Panels. Apart
        // from AdLoading, none is deactivated here.
        GameObject menu = c.Panels.MainMenu = Panel(ui, "Pnl_MainMenu");
        Label(menu, "Txt_Title", "Main Menu");
        // The array has one label, which starts empty.
        c.Texts.MoneyInBank = new Text[] { Label(menu, "Txt_MoneyInBank", "") };
        // Btn_SceneNext opens the next scene in the build list, the mission select; Btn_Scene1 the gameplay.
        Buttons(ui, menu, "Btn_SceneNext", "Btn_Scene1", "Btn_Settings", "Btn_Quit", "Btn_Options");
        // The options drawer that Btn_Options slides in and out with its animator.
        GameObject options = Make(menu, "Pnl_Options");
        // The Animator is added here because the drawer is animated in and out.
        options.AddComponent<Animator>();
        Buttons(ui, options, "Btn_Sound", "Btn_MoreGames", "Btn_RateUs", "Btn_PrivacyPolicy");

        GameObject missions = c.Panels.SelectMission = Panel(ui, "Pnl_SelectMission");
        Label(missions, "Txt_Title", "Select Mission");
        // The three buttons are named Btn_Mission (1) to (3), and each gets a Play label and a
        // lock image.
        c.Buttons.Mission1 = MissionButton(ui, missions, 1);
        c.Buttons.Mission2 = MissionButton(ui, missions, 2);
        c.Buttons.Mission3 = MissionButton(ui, missions, 3);
        Btn(ui, missions, "Btn_MainMenu");

        GameObject tutorial = c.Panels.Tutorial = Panel(ui, "Pnl_Tutorial");
        Label(tutorial, "Txt_Tutorial", "Fire at the targets before the time runs out.");
        Btn(ui, tutorial, "Btn_BackToPnlPlayMode");

        GameObject playMode = c.Panels.SelectPlayMode = Panel(ui, "Pnl_SelectPlayMode");
        Label(playMode, "Txt_Title", "Select Mode");
        Buttons(ui, playMode, "Btn_ModeLevel", "Btn_ModeInfinite", "Btn_MainMenu");

        GameObject map = c.Panels.SelectLevel = Panel(ui, "Pnl_SelectLevel");
        Label(map, "Txt_Title", "Select Level");
        GameObject content = Make(map, "Content");
        // Level buttons get ids 0, 1 and 2, matching the three levels BuildGamePlay creates.
        for (int i = 0; i < 3; i++)
        {
            LevelButton(ui, content, i);
        }
        Make(map, "Scrollbar Horizontal").AddComponent<Scrollbar>();
        Buttons(ui, map, "Btn_ScrollLeft", "Btn_ScrollRight", "Btn_BackToPnlPlayMode");

        GameObject intro = c.Panels.LevelIntro = Panel(ui, "Pnl_LevelIntro");
        c.Texts.LevelIntro = Label(intro, "Txt_LevelIntro", "");
        // This holder stays empty until Level calls TargetImage, which happens only in the
        // gameplay scene.
        ui.EnemyImagesHolder = Make(intro, "EnemyImages").transform;
        Btn(ui, intro, "Btn_PlayLevel");

        GameObject gamePlay = c.Panels.GamePlay = Panel(ui, "Pnl_GamePlay");
        GameObject hud = c.Panels.Hud = Make(gamePlay, "Pnl_Hud");
        // HudTimeCount and HudEnemyCount are container objects; the Text that shows the value is
        // their child.
        c.Texts.HudTimeCount = Make(hud, "Hud_TimeCount");
        c.Texts.MissionTime = Label(c.Texts.HudTimeCount, "Txt_MissionTime", "");
        c.Texts.HudEnemyCount = Make(hud, "Hud_EnemyCount");
        c.Texts.CurrentEnemies = Label(c.Texts.HudEnemyCount, "Txt_CurrentEnemies", "");
        GameObject hurt = Make(hud, "Img_PlayerHurtEffects");
        // The loop runs i = 1 to 3, giving Img_Hurt (1), (2) and (3), all hidden at first.
        for (int i = 1; i <= 3; i++)
        {
            FlashImage(hurt, "Img_Hurt (" + i + ")");
        }
        FlashImage(hud, "Img_HeadShot");
        Btn(ui, gamePlay, "Btn_Pause");
        // The Outline is added to the aim button's own object, and the UI keeps it in a
        // one-element array.
        ui.AimLockBtnOutline = new Outline[] { Btn(ui, gamePlay, "Btn_Aim").gameObject.AddComponent<Outline>() };
        c.Images.SniperScope = Make(gamePlay, "Img_SniperScope");
        c.Images.SniperScope.AddComponent<Image>();
        c.Images.SniperScope.SetActive(false);
        // The zoom slider runs from 1 to 10 and starts at 1. Both it and the scope stay hidden
        // until the game shows them.
        c.Sliders.Zoom = Sdr(ui, gamePlay, "Sdr_Zoom", 1, 10, 1);
        c.Sliders.Zoom.gameObject.SetActive(false);
        c.Images.Vignette = Make(gamePlay, "RImg_Vignette").AddComponent<RawImage>();
        GameObject rain = Make(gamePlay, "RImg_Rain");
        rain.AddComponent<RawImage>();
        rain.AddComponent<AudioSource>();
        // The rain effect shares its object with the AudioSource and RawImage added just above.
        ImgRainEffect rainEffect = rain.AddComponent<ImgRainEffect>();
        rainEffect.SoundRain = Clip("Rain");
        rainEffect.SoundThunder = Clip("Thunder");

        GameObject controls = c.Panels.MobileControls = Panel(ui, "Pnl_MobileControls");
        // Each player size has its own one-element array of UI roots.
        ui.AntmanSmallUi = new GameObject[] { Make(controls, "Pnl_AntmanSmall") };
        ui.AntmanNormalUi = new GameObject[] { Make(controls, "Pnl_AntmanNormal") };
        ui.AntmanGiantUi = new GameObject[] { Make(controls, "Pnl_AntmanGiant") };

        GameObject complete = c.Panels.LevelComplete = Panel(ui, "Pnl_LevelComplete");
        // The pass and fail panels are made with Make under LevelComplete, not with Panel, so they
        // are children of it rather than of Panels.
        GameObject pass = c.Panels.LevelPass = Make(complete, "Pnl_LevelPass");
        Label(pass, "Txt_LevelPass", "Level Complete");
        // Btn_Replay occurs three times: here, on the fail panel and on the pause panel. Btn
        // passes the button object itself to FncBtnPress.
        Buttons(ui, pass, "Btn_ContinueToLevelMap", "Btn_NextLevel", "Btn_Replay");
        GameObject fail = c.Panels.LevelFail = Make(complete, "Pnl_LevelFail");
        Label(fail, "Txt_LevelFail", "Level Failed");
        Buttons(ui, fail, "Btn_Replay", "Btn_BackToLevelMap");

        GameObject pause = c.Panels.Pause = Panel(ui, "Pnl_Pause");
        Label(pause, "Txt_Pause", "Paused");
        Buttons(ui, pause, "Btn_Resume", "Btn_Replay", "Btn_BackToLevelMap", "Btn_Settings", "Btn_MainMenu");

        GameObject adLoading = c.Panels.AdLoading = Panel(ui, "Pnl_AdLoading");
        adLoading.AddComponent<AdLoadPnlHandler>().TxtAdTimer = Label(adLoading, "Txt_AdTimer", "");
        // This is the only panel made inactive at build time.
        adLoading.SetActive(false);

        // The settings, quit, extra and the two fader panels are appended last under Panels.
        Settings(ui);
        return ui;
    }

    /// <summary>
    /// A level: PlayerPos, IntroCameraPos and the Enemy holder as children 0, 1 and 2, and the enemies
    /// lined up in front of the player's spot.
    /// </summary>
    static void Level(UiManager ui, GameObject levels, GameObject ragdoll, GameObject enemyBullet, string detail, params (Target type, int count)[] targets)
    {
        // The name is computed before Make adds the child, while the position is computed after.
        // For the third level the name uses 2 + 1 = 3, and x = 100 × (3 − 1) = 200, so levels sit
        // 100 units apart.
        GameObject level = Make(levels, "Level (" + (levels.transform.childCount + 1) + ")");
        level.transform.position = new Vector3(100 * (levels.transform.childCount - 1), 0, 0);
        LevelHandler handler = level.AddComponent<LevelHandler>();
        handler.PlayerPos = Make(level, "PlayerPos").transform;
        handler.IntroCameraPos = Make(level, "IntroCameraPos").transform;
        // IntroCameraPos sits 5 up and 10 back from the level's origin. PlayerPos stays at local
        // zero.
        handler.IntroCameraPos.localPosition = new Vector3(0, 5, -10);
        handler.Enemy = Make(level, "Enemy").transform;
        handler.LevelDetail = detail;
        handler.ClsObjectTypes = new ClassObjectTypes[targets.Length];
        for (int i = 0; i < targets.Length; i++)
        {
            // TargetImage reuses an image per type, so the Raptor entries in levels 1 and 2 share
            // one picture.
            handler.ClsObjectTypes[i] = new ClassObjectTypes { EnumObjectType = targets[i].type, ObjectUiImage = TargetImage(ui, targets[i].type), TotalObjectCount = targets[i].count };
            for (int j = 0; j < targets[i].count; j++)
            {
                Enemy(handler.Enemy, targets[i].type, ragdoll, enemyBullet);
            }
            // The total accumulates the counts; for the second level that is 2 + 1.
            handler.TotalEnemyCount += targets[i].count;
        }
    }

    static void Enemy(Transform holder, Target type, GameObject ragdoll, GameObject enemyBullet)
    {
        // Numbering runs across the whole holder, not per type. The second level gets SpiderBig
        // (1), SpiderBig (2) and Raptor (3).
        GameObject enemy = Make(holder.gameObject, type + " (" + (holder.childCount + 1) + ")", "Enemy");
        enemy.layer = LayerMask.NameToLayer("Enemy");
        // After the add, childCount is n, so z = 5 + 3n, giving 8, 11 and 14. The 180° turn makes
        // the enemies face back toward PlayerPos at the level origin.
        enemy.transform.localPosition = new Vector3(0, 0, 5 + 3 * holder.childCount);
        enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
        Body(enemy);
        enemy.AddComponent<Animator>();
        DamageHandler damage = enemy.AddComponent<DamageHandler>();
        damage.RagdollDummy = ragdoll;
        damage.DeathSounds = new AudioClip[] { Clip("Death") };
        enemy.AddComponent<ObjectHandler>().ClsObjectType.EnumObjectType = type;
        enemy.AddComponent<MapMarker>().MarkerIcon = Make(enemy, "MarkerIcon");
        GameObject eye = Make(enemy, "EyeSight");
        // The sight sphere is a trigger of radius 30 on its own layer at head height. Self points
        // it back at its enemy.
        eye.layer = LayerMask.NameToLayer("EnemyEyeSight");
        eye.transform.localPosition = new Vector3(0, 1.5f, 0);
        SphereCollider sight = eye.AddComponent<SphereCollider>();
        sight.isTrigger = true;
        sight.radius = 30;
        eye.AddComponent<EnemyEyeSight>().Self = enemy;
        GameObject bulletSpawner = Make(enemy, "BulletSpawner");
        bulletSpawner.transform.localPosition = new Vector3(0, 1.4f, 0.6f);
        // The muzzle flash is a hidden child of the bullet spawner.
        Make(bulletSpawner, "MuzzleFlash").SetActive(false);
        EnemyAi ai = enemy.AddComponent<EnemyAi>();
        ai.EnumEnemyType = EnemyAi.EnemyTypes.Stationary;
        ai.EyeSight = eye;
        ai.Bullet = enemyBullet;
        ai.BulletSpawner = bulletSpawner.transform;
        // This is added last because its Awake reads the Animator and EnemyAi, which must already
        // be on the object.
        enemy.AddComponent<ShootingClip>();
    }

    /// <summary>
    /// A character's body standing on its pivot, two units tall: a box as its hit box while alive, a capsule
    /// that DamageHandler turns on for the fallen body, and a kinematic rigidbody.
    /// </summary>
    static void Body(GameObject go)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        // Both colliders are centred 1 up, with extent 2, so each spans y 0 to 2 above the pivot.
        box.size = new Vector3(1, 2, 1);
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 1, 0);
        capsule.height = 2;
        capsule.radius = 0.5f;
        Rigidbody body = go.AddComponent<Rigidbody>();
        // Kinematic and without gravity, the rigidbody is not moved by the physics simulation.
        body.isKinematic = true;
        body.useGravity = false;
    }

    static GameObject Bullet(string tag, float damage, Transform fpsCamera, Transform actionCamera)
    {
        // The tag string is also the name passed to Host.Prefab.
        GameObject bullet = Host.Prefab(tag);
        bullet.tag = tag;
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.AddComponent<AudioSource>();
        BulletHandler handler = bullet.AddComponent<BulletHandler>();
        handler.BulletDamage = damage;
        handler.BulletFireSound = Clip("Shot");
        // The blast effect is a child of the bullet itself.
        handler.BlastEffect = Make(bullet, "BlastEffect");
        handler.fpsCamera = fpsCamera;
        handler.bulletActionCamera = actionCamera;
        // A shot that hits nothing ends: the player's, made per shot, is destroyed; the enemy's goes back
        // to the pool.
        ObjectDestroyer life = bullet.AddComponent<ObjectDestroyer>();
        // Only the exact tag BulletPlayer picks Destroy after 1 second. Any other tag, here
        // BulletEnemy, gets Hide after 3 seconds.
        life.DestroyMethod = tag == "BulletPlayer" ? ObjectDestroyer.DestroyMethods.Destroy : ObjectDestroyer.DestroyMethods.Hide;
        life.ObjLifeTime = tag == "BulletPlayer" ? 1 : 3;
        return bullet;
    }

    /// <summary>
    /// A HUD image that hides itself a second after it is shown.
    /// </summary>
    static void FlashImage(GameObject parent, string name)
    {
        GameObject image = Make(parent, name);
        image.AddComponent<Image>();
        // Unscaled is chosen for the timer type, and the image starts hidden.
        image.AddComponent<ObjectDestroyer>().TimerType = ObjectDestroyer.TimerTypes.Unscaled;
        image.SetActive(false);
    }

    static PoolingManager.ObjectsToPool Pool(string name, GameObject prefab, Transform parent)
    {
        // Each pool holds 5 objects, may grow, and starts with an empty list, all parented under
        // the manager.
        return new PoolingManager.ObjectsToPool { ObjectName = name, ObjectToPool = prefab, PoolAmount = 5, ParentingObject = parent, CanGrow = true, PooledObjects = new List<GameObject>() };
    }

    /// <summary>
    /// Settings, quit dialog, debug text and the two faders.
    /// </summary>
    static void Settings(UiManager ui)
    {
        ClassUi c = ui.ClsUi;
        GameObject settings = c.Panels.Settings = Panel(ui, "Pnl_Settings");
        Label(settings, "Txt_Title", "Settings");
        // The ranges and start values are: touch pad 0.1 to 10 at 3; sfx and music 0 to 1 at full;
        // vignette at 0.5; colour saturation 0 to 2 at 1.
        c.Sliders.TouchPad = Sdr(ui, settings, "Sdr_SettingTouchPad", 0.1f, 10, 3);
        c.Sliders.Sfx = Sdr(ui, settings, "Sdr_SettingSfx", 0, 1, 1);
        c.Sliders.Music = Sdr(ui, settings, "Sdr_SettingMusic", 0, 1, 1);
        c.Sliders.Vignette = Sdr(ui, settings, "Sdr_SettingVignette", 0, 1, 0.5f);
        c.Sliders.ColorSat = Sdr(ui, settings, "Sdr_SettingColorSat", 0, 2, 1);
        c.Toggles.Rain = Make(settings, "Tgl_Rain").AddComponent<Toggle>();
        Buttons(ui, settings, "Btn_ApplySettings", "Btn_ResetSettings", "Btn_HidePnlSettings");

        GameObject quit = c.Panels.Quit = Panel(ui, "Pnl_Quit");
        Label(quit, "Txt_Title", "Quit the game?");
        Buttons(ui, quit, "Btn_QuitYes", "Btn_QuitNo");

        c.Panels.Extra = Panel(ui, "Pnl_Extra");
        Label(c.Panels.Extra, "Txt_DebugMobile", "");

        c.Panels.ScreenTransitioner = Panel(ui, "Pnl_ScreenTransitioner");
        // The fader image is created before the ScreenTransitioner component is added.
        Make(c.Panels.ScreenTransitioner, "Img_Fader").AddComponent<Image>();
        c.Panels.ScreenTransitioner.AddComponent<ScreenTransitioner>();

        GameObject fader = c.Panels.SceneFader = Panel(ui, "Pnl_SceneFader");
        Make(fader, "Img_Fader").AddComponent<Image>();
        GameObject body = Make(fader, "Body");
        Label(body, "Txt_Loading", "Loading...");
        // The body and progress bar are assigned right after the component is added, and the bar
        // sits inside the body.
        SceneFader sceneFader = fader.AddComponent<SceneFader>();
        sceneFader.SceneFaderBodyHolder = body;
        sceneFader.ImgProgressBar = Make(body, "Img_ProgressBar").AddComponent<Image>();
    }

    static Button MissionButton(UiManager ui, GameObject parent, int number)
    {
        Button button = Btn(ui, parent, "Btn_Mission (" + number + ")");
        // The label reads "Play " with a trailing space.
        Label(button.gameObject, "Txt_PlayMission", "Play ");
        Make(button.gameObject, "Img_LevelLock").AddComponent<Image>();
        return button;
    }

    /// <summary>
    /// A level button: its text, unlock image and lock image as children 0, 1 and 2.
    /// </summary>
    static void LevelButton(UiManager ui, GameObject content, int id)
    {
        GameObject go = Make(content, "Btn_Level (" + (id + 1) + ")");
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        Text number = Label(go, "TextMeshPro Text", "Level " + (id + 1));
        GameObject unlocked = Make(go, "Img_Level");
        unlocked.AddComponent<Image>();
        GameObject locked = Make(go, "Img_Lock");
        locked.AddComponent<Image>();
        Label(locked, "Txt_Lock", "Locked");
        // The unlock group holds the Img_Level image and the level text. The lock group holds
        // Img_Lock, whose Txt_Lock label goes with it.
        LevelButtonsHandler handler = go.AddComponent<LevelButtonsHandler>();
        handler.LevelBtnId = id;
        handler.ImgsBtnLock = new GameObject[] { locked };
        handler.ImgsBtnUnlock = new GameObject[] { unlocked, number.gameObject };
        // Unlike Btn, the listener hands UiManager the button's transform through
        // FncLevelBtnPress.
        button.onClick.AddListener(() => ui.FncLevelBtnPress(go.transform));
    }

    /// <summary>
    /// The picture of a target type on the level intro, made on first use.
    /// </summary>
    static GameObject TargetImage(UiManager ui, Target type)
    {
        // Transform.Find with a plain name searches direct children only, which is where this
        // method puts the images.
        Transform found = ui.EnemyImagesHolder.Find("Img_" + type);
        // A Unity object converts to false when it is null or destroyed.
        if (found)
        {
            return found.gameObject;
        }
        GameObject image = Make(ui.EnemyImagesHolder.gameObject, "Img_" + type);
        image.AddComponent<Image>();
        Label(image, "Txt_Target", type.ToString());
        return image;
    }

    /// <summary>
    /// Creates a named GameObject, optionally parented and tagged; a null parent leaves it at the
    /// scene root.
    /// </summary>
    static GameObject Make(GameObject parent, string name, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent)
        {
            // Passing false keeps the local transform at its defaults, so children start at the
            // parent's origin.
            go.transform.SetParent(parent.transform, false);
        }
        // A null tag leaves the object's default tag in place.
        if (tag != null)
        {
            go.tag = tag;
        }
        return go;
    }

    static GameObject Panel(UiManager ui, string name)
    {
        // This is only valid after Canvas has set Panels.Parent.
        return Make(ui.ClsUi.Panels.Parent, name);
    }

    static Text Label(GameObject parent, string name, string text)
    {
        Text label = Make(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(UiManager ui, GameObject parent, string name)
    {
        GameObject go = Make(parent, name);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // The lambda captures the button, so every click reports its own button to FncBtnPress.
        button.onClick.AddListener(() => ui.FncBtnPress(button));
        return button;
    }

    static void Buttons(UiManager ui, GameObject parent, params string[] names)
    {
        // Buttons are created in argument order, which becomes their sibling order.
        foreach (string name in names)
        {
            Btn(ui, parent, name);
        }
    }

    static Slider Sdr(UiManager ui, GameObject parent, string name, float min, float max, float value)
    {
        Slider slider = Make(parent, name).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        // The value is set before the listener is added, so the start value does not reach
        // FncSliderInput. Later changes pass the slider itself, not the new value.
        slider.value = value;
        slider.onValueChanged.AddListener(v => ui.FncSliderInput(slider));
        return slider;
    }

    static void Music()
    {
        // Scripts can find this object by its GameBgMusic tag. The clip loops and starts on awake.
        GameObject music = Make(null, "GameBgMusic", "GameBgMusic");
        AudioSource source = music.AddComponent<AudioSource>();
        source.clip = Clip("Music");
        source.loop = true;
        source.playOnAwake = true;
        music.AddComponent<GameAudioHandler>();
    }

    static AudioClip Clip(string name)
    {
        // The clip has 1 sample, 1 channel and a frequency of 44100, and is not streamed.
        return AudioClip.Create(name, 1, 1, 44100, false);
    }
}
