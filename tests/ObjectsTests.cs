/*
 * Checks scene objects driven by frames, pointer calls, touches, context menus and gizmo drawing.
 * Static helpers build the common setup: Box makes a positioned collider, Player wires a tagged
 * controller into a new ScManager, GamePlay registers three scenes and loads the third, and Touch
 * replays one finger phase by phase. Near compares vectors within 0.01, Field reads private fields
 * by reflection, Shapes compares the recorded gizmo list and Menu calls a method by its
 * ContextMenu label. Each test runs after the base class reset, so scenes and singletons start
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Object reset and packages, touch input and buttons, cameras, gizmos and context menus.
/// </summary>
public class ObjectsTests : WorldTest
{
    /// <summary>
    /// One default pointer event is reused for every enter, exit, down, up and click call whose
    /// result does not depend on position or delta.
    /// </summary>
    static readonly PointerEventData Pointer = new PointerEventData(null);

    /// <summary>
    /// A null tag leaves the default tag; the collider is centred on the object with the given
    /// size.
    /// </summary>
    static GameObject Box(string name, string tag, Vector3 position, Vector3 size)
    {
        GameObject go = new GameObject(name);
        if (tag != null)
        {
            go.tag = tag;
        }
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // 0.01 absorbs float error from smoothing and physics; the message prints both vectors on
        // failure.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + " got " + actual);
    }

    static object Field(object target, string name)
    {
        // GetField returns null for an unknown or public name, so a wrong name fails here with a
        // NullReferenceException.
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    // A Player-tagged controller and an ScManager pointing at it (with the levels and canvas S3 needs).
    static vThirdPersonController Player()
    {
        GameObject player = new GameObject("Player") { tag = "Player" };
        vThirdPersonController tpc = player.AddComponent<vThirdPersonController>();
        ScManager sc = new GameObject("ScManager").AddComponent<ScManager>();
        sc.Player = player.transform;
        sc.PlayerTpcScript = tpc;
        sc.Levels = new GameObject("Levels").transform;
        sc.CanvasMain = new GameObject("Canvas");
        return tpc;
    }

    // Loads S3_GamePlay (build index 2) built by build.
    static void GamePlay(Action build)
    {
        // Registration order gives build indices 0, 1 and 2, so LoadScene(2) picks the gameplay
        // scene; two steps let the load finish and the built objects run before the test acts.
        Host.AddScene("S1_MainMenu", () => { });
        Host.AddScene("S2_SelectScene", () => { });
        Host.AddScene("S3_GamePlay", build);
        SceneManager.LoadScene(2);
        Host.Step(0.02f);
        Host.Step(0.02f);
    }

    // One finger: down at the first point, moved through the others, lifted at the last.
    static void Touch(params Vector2[] points)
    {
        // One frame per point, Began first and Moved after; then Ended at the last point and an
        // empty touch list, so three points take five frames and the next gesture starts clean.
        for (int i = 0; i < points.Length; i++)
        {
            Input.SetTouches(new Touch { position = points[i], phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
            Host.Step(0.02f);
        }
        Input.SetTouches(new Touch { position = points[points.Length - 1], phase = TouchPhase.Ended });
        Host.Step(0.02f);
        Input.SetTouches();
        Host.Step(0.02f);
    }

    [Fact]
    public void ObjectResetAndPackageGoBackToTheirStartPose()
    {
        ObjectReset crate = null;
        PackageHandler package = null;
        Rigidbody body = null;
        Host.Build(() =>
        {
            // ScManager only gets a Player transform, which is all the crate and package need
            // here.
            new GameObject("ScManager").AddComponent<ScManager>().Player = new GameObject("Player").transform;
            crate = new GameObject("Crate").AddComponent<ObjectReset>();
            crate.transform.position = new Vector3(1, 2, 3);
            // The ground's top face is at y = 0 and the drop point sits at (10, 5, 0), away from
            // the package's start.
            Box("Ground", "Ground", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
            Box("DropPoint", "DropPoint", new Vector3(10, 5, 0), Vector3.one);
            GameObject go = Box("Package", null, new Vector3(0, 3, 0), Vector3.one);
            body = go.AddComponent<Rigidbody>();
            // Gravity is off so the package stays at its start pose until the test gives it a
            // velocity.
            body.useGravity = false;
            package = go.AddComponent<PackageHandler>();
            package.Shield = new GameObject("Shield");
        });
        // One step lets both objects record their start pose before the test moves them.
        Host.Step(0.02f);
        crate.transform.position = Vector3.zero;
        crate.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Reset must restore the recorded pose, (1, 2, 3) with no rotation, from wherever the
        // crate was moved.
        crate.FncReset();
        Near(new Vector3(1, 2, 3), crate.transform.position);
        Assert.True(crate.transform.rotation == Quaternion.identity);

        package.FncCollected();
        Assert.False(package.Shield.activeSelf);
        // The package's bottom is at y = 2.5, so at 10 units/s it reaches the ground in 0.25 s,
        // within the 0.3 s run; landing clears the collected flag and shows the shield again.
        body.velocity = new Vector3(0, -10, 0);
        Host.Run(0.3f);
        Assert.False(package.IsCollected);
        Assert.True(package.Shield.activeSelf);

        // Setting a spin first makes the zeroed angular velocity after the drop-point contact a
        // real check.
        body.angularVelocity = Vector3.one;
        package.transform.position = new Vector3(10, 5, 0);
        Host.Step(0.02f);
        Assert.False(package.gameObject.activeSelf);
        Near(new Vector3(0, 3, 0), package.transform.position);
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Equal(Vector3.zero, body.angularVelocity);
    }

    [Fact]
    public void TouchButtonsMoveTheAxesAtTheirSensitivityWhileFire1IsHeld()
    {
        TouchInputManager input = null;
        var buttons = new Dictionary<string, AxisTouchButton>();
        Host.Build(() =>
        {
            // The input manager sits on a GameController-tagged object.
            input = new GameObject("GameController") { tag = "GameController" }.AddComponent<TouchInputManager>();
            foreach (var axis in new[] { AxisTouchButton.AxisTypes.Vertical, AxisTouchButton.AxisTypes.Horizontal })
            {
                foreach (var value in new[] { AxisTouchButton.AxisValues.Positive, AxisTouchButton.AxisValues.Negative })
                {
                    // Names come from the enum values, such as "Vertical Positive"; vertical
                    // buttons use sensitivity 2 and horizontal ones 4.
                    AxisTouchButton b = new GameObject(axis + " " + value).AddComponent<AxisTouchButton>();
                    b.AxisType = axis;
                    b.AxisValue = value;
                    b.Sensitivity = axis == AxisTouchButton.AxisTypes.Vertical ? 2 : 4;
                    buttons[b.name] = b;
                }
            }
        });
        Host.Step(0.05f);
        Input.SetButton("Fire1", true);
        buttons["Vertical Positive"].OnPointerEnter(Pointer);
        buttons["Horizontal Positive"].OnPointerEnter(Pointer);
        // 0.25 s while held: vertical 2 × 0.25 = 0.5, horizontal 4 × 0.25 = 1; Mouse X has no
        // button and stays 0.
        Host.Run(0.25f, 0.05f);
        Assert.Equal(0.5f, input.GetAxis("Vertical"), 3);
        Assert.Equal(1f, input.GetAxis("Horizontal"), 3);
        Assert.Equal(0f, input.GetAxis("Mouse X"));

        buttons["Vertical Positive"].OnPointerExit(Pointer);
        buttons["Vertical Negative"].OnPointerEnter(Pointer);
        buttons["Horizontal Positive"].OnPointerExit(Pointer);
        buttons["Horizontal Negative"].OnPointerEnter(Pointer);
        // A second of pushing the other way would give 0.5 − 2 = −1.5 and 1 − 4 = −3; both read
        // −1, so the axes stop at −1.
        Host.Run(1f, 0.05f);
        Assert.Equal(-1f, input.GetAxis("Vertical"), 3);
        Assert.Equal(-1f, input.GetAxis("Horizontal"), 3);

        Input.SetButton("Fire1", false);
        // With Fire1 released the axes move back toward zero at their sensitivity: −1 + 0.5 = −0.5
        // and −1 + 1 = 0.
        Host.Run(0.25f, 0.05f);
        Assert.Equal(-0.5f, input.GetAxis("Vertical"), 3);
        Assert.Equal(0f, input.GetAxis("Horizontal"), 3);
    }

    [Fact]
    public void TouchPadDragTurnsThePlayerCameraForOneFrame()
    {
        vThirdPersonController player = null;
        TouchPad pad = null;
        GamePlay(() =>
        {
            player = Player();
            pad = new GameObject("TouchPad").AddComponent<TouchPad>();
        });
        // A drag of (10, −20) gives MouseX 0.5 and MouseY −1, and the next frame MouseX is back to
        // 0.
        pad.OnDrag(new PointerEventData(null) { delta = new Vector2(10, -20) });
        Host.Step(0.02f);
        Assert.Equal(0.5f, player.MouseX, 4);
        Assert.Equal(-1f, player.MouseY, 4);
        Host.Step(0.02f);
        Assert.Equal(0f, player.MouseX);

        // In the mission select scene there is no player to turn: the pad stays idle.
        SceneManager.LoadScene("S2_SelectScene");
        Host.Step(0.02f);
        Host.Build(() => pad = new GameObject("TouchPad").AddComponent<TouchPad>());
        // Console.Error is captured for one step and restored in finally; an empty log shows the
        // pad's frame wrote no error with no player in the scene.
        var log = new System.IO.StringWriter();
        var console = Console.Error;
        Console.SetError(log);
        try { Host.Step(0.02f); }
        finally { Console.SetError(console); }
        Assert.Equal("", log.ToString());
    }

    [Fact]
    public void VerticalSwipesAskForOneActionATouchAndATapResetsTheGiantAnimsAndClearsTheDebugText()
    {
        // All game scenes are registered so the real gameplay scene loads; 0.1 s lets its player
        // and UI come up.
        GameScenes.AddAll();
        SceneManager.LoadScene("S3_GamePlay");
        Host.Run(0.1f);
        vThirdPersonController player = GameObject.FindGameObjectWithTag("Player").GetComponent<vThirdPersonController>();
        UiManager ui = UiManager.Instance;
        ui.IsDebugOn = true;
        ui.FncDebug(true, "debug");
        // An upward swipe (+200 px), a downward one (−200 px) and a mostly sideways one (+100,
        // +50); only the two vertical swipes add actions, 1 then 2.
        Touch(new Vector2(100, 100), new Vector2(110, 200), new Vector2(110, 300));
        Touch(new Vector2(100, 300), new Vector2(105, 100));
        Touch(new Vector2(100, 100), new Vector2(200, 150));
        Assert.Equal(new[] { 1, 2 }, player.Actions);
        Assert.Equal(0, player.ResetGiantAnimsCount);
        Assert.True(ui.ClsUi.Panels.Extra.activeSelf);

        // A movement of 3 by 2 pixels counts as a tap: the giant anims reset once and the Extra
        // panel hides with its debug text cleared.
        Touch(new Vector2(50, 50), new Vector2(53, 52));
        Assert.Equal(1, player.ResetGiantAnimsCount);
        Assert.False(ui.ClsUi.Panels.Extra.activeSelf);
        Assert.Equal("", ui.ClsUi.Panels.Extra.transform.Find("Txt_DebugMobile").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void TutorialButtonActsOnceItsEventHoldDelayAndTapsAreMet()
    {
        vThirdPersonController player = null;
        DalraVex.ButtonHandler hold = null, taps = null, quick = null;
        GameObject hide = null, show = null, gone = null, held = null;
        Host.Build(() =>
        {
            player = Player();
            hide = new GameObject("Hide");
            show = new GameObject("Show");
            show.SetActive(false);
            gone = new GameObject("Gone");
            // Needs a 0.5 s hold on pointer-down, then waits 0.2 s more before acting.
            hold = new GameObject("Hint").AddComponent<DalraVex.ButtonHandler>();
            hold.EnumPointerHandler = DalraVex.ButtonHandler.PointerHandler.PointerDown;
            hold.TimeMinBtnHold = 0.5f;
            hold.TimeActionDelay = 0.2f;
            hold.GosToHide = new[] { hide };
            hold.GosToShow = new[] { show };
            hold.GosToDestroy = new[] { gone };
            taps = new GameObject("Taps").AddComponent<DalraVex.ButtonHandler>();
            taps.EnumPointerHandler = DalraVex.ButtonHandler.PointerHandler.PointerClick;
            taps.MinBtnTapsRequired = 2;
            held = new GameObject("Held");
            quick = new GameObject("Quick").AddComponent<DalraVex.ButtonHandler>();
            quick.TimeMinBtnHold = 0.3f;
            quick.GosToHide = new[] { held };
        });
        Host.Step(0.02f);
        // Let go before the hold time is up: the hint stays.
        hold.OnPointerDown(Pointer);
        Host.Run(0.1f);
        hold.OnPointerUp(Pointer);
        Host.Run(1f);
        Assert.True(hide.activeSelf);

        // Held throughout: at 0.6 s the 0.7 s total is not reached, at 0.8 s it is, so hide goes
        // off, show on, gone is destroyed and the player starts strafing.
        hold.OnPointerDown(Pointer);
        Host.Run(0.6f);
        Assert.True(hide.activeSelf);
        Host.Run(0.2f);
        Assert.False(hide.activeSelf);
        Assert.True(show.activeSelf);
        Assert.False(gone);
        Assert.True(player.isStrafing);

        // The first click is not enough for MinBtnTapsRequired 2; the second turns strafing off.
        taps.OnPointerClick(Pointer);
        Assert.True(player.isStrafing);
        taps.OnPointerClick(Pointer);
        Assert.False(player.isStrafing);

        // With no action delay a pointer-down hint acts once the hold is done, not on the press.
        quick.OnPointerDown(Pointer);
        // Nothing happens on the press itself; 0.4 s passes the 0.3 s hold.
        Assert.True(held.activeSelf);
        Host.Run(0.4f);
        Assert.False(held.activeSelf);
        Assert.True(player.isStrafing);
    }

    [Fact]
    public void PressCounterTurnsOnAfterBothDelaysAndOffOnLeave()
    {
        PlayerHandler handler = null;
        BtnPressed button = null;
        Host.Build(() =>
        {
            // Tagged Player so the button can find this handler, which the next assert checks it
            // has stored.
            handler = new GameObject("Player") { tag = "Player" }.AddComponent<PlayerHandler>();
            button = new GameObject("Btn").AddComponent<BtnPressed>();
        });
        Host.Step(0.02f);
        Assert.Same(handler, Field(button, "playerHandlerScript"));

        // The counter is still off at 0.35 s and on by 0.45 s, so both delays together end between
        // the two; leaving clears it at once.
        button.OnPointerEnter(Pointer);
        Host.Run(0.35f);
        Assert.False((bool)Field(button, "isStartBtnPressedCounter"));
        Host.Run(0.1f);
        Assert.True((bool)Field(button, "isStartBtnPressedCounter"));
        button.OnPointerExit(Pointer);
        Assert.False((bool)Field(button, "isStartBtnPressedCounter"));
    }

    [Fact]
    public void SmoothFollowSettlesBehindAndAboveItsTargetLookingAtIt()
    {
        Transform target = null;
        SmoothFollowCSharp cam = null;
        Host.Build(() =>
        {
            target = new GameObject("Target").transform;
            target.position = new Vector3(5, 1, 5);
            target.rotation = Quaternion.Euler(0, 90, 0);
            cam = new GameObject("Camera").AddComponent<SmoothFollowCSharp>();
            cam.Target = target;
        });
        // The camera starts at the origin, below the target's height of 1, and after 4 s settles
        // 10 units behind the target's +x facing and 5 above, at (−5, 6, 5), looking at a point
        // 2.5 above it.
        Host.Step(0.02f);
        Assert.True(cam.transform.position.y < 1f);
        Host.Run(4f);
        Near(new Vector3(-5, 6, 5), cam.transform.position);
        Near((target.position + Vector3.up * 2.5f - cam.transform.position).normalized, cam.transform.forward);
        // Walking sideways (+z, facing +x): behind the motion, or without FollowVelocity behind the facing.
        foreach (bool follow in new[] { true, false })
        {
            cam.FollowVelocity = follow;
            // 200 steps of 0.1 along z move the target 20 units in 4 s, enough for the camera to
            // settle behind the chosen direction.
            for (int i = 0; i < 200; i++)
            {
                target.position += new Vector3(0, 0, 0.1f);
                Host.Step(0.02f);
            }
            Near(target.position + (follow ? new Vector3(0, 5, -10) : new Vector3(-10, 5, 0)), cam.transform.position);
        }
    }

    [Fact]
    public void CameraShakeMovesWhileItsDurationRunsThenGoesBack()
    {
        CameraShake shake = null;
        Host.Build(() =>
        {
            shake = new GameObject("Camera").AddComponent<CameraShake>();
            shake.transform.localPosition = new Vector3(1, 2, 3);
            // With decreaseFactor 2 the 0.5 s duration runs out after 0.25 s; the first 0.02 s
            // step must move the camera by a small nonzero amount.
            shake.shakeDuration = 0.5f;
            shake.decreaseFactor = 2;
        });
        Host.Step(0.02f);
        float moved = Vector3.Distance(new Vector3(1, 2, 3), shake.transform.localPosition);
        Assert.InRange(moved, 0.0001f, 0.7f);
        Host.Run(0.25f);
        // 0.02 + 0.25 s has used up the duration, which stays at 0, and the camera is back at its
        // start position.
        Assert.Equal(0f, shake.shakeDuration);
        Near(new Vector3(1, 2, 3), shake.transform.localPosition);
    }

    [Fact]
    public void ObjectFollowerFollowsOrOrbitsThePlayerAndLooksAtItInRange()
    {
        ObjectFollower follow = null, orbit = null, far = null;
        Host.Build(() =>
        {
            Transform player = new GameObject("Player").transform;
            // The player at (5, 0, 5) is the target all three followers read from ScManager.
            player.position = new Vector3(5, 0, 5);
            new GameObject("ScManager").AddComponent<ScManager>().Player = player;
            follow = new GameObject("Follow").AddComponent<ObjectFollower>();
            follow.IsFollowTarget = true;
            orbit = new GameObject("Orbit").AddComponent<ObjectFollower>();
            // At 90 degrees per second, one second carries the orbiter a quarter turn from (5, 3,
            // 2) to (2, 3, 5) around the player.
            orbit.IsRotateAroundTarget = true;
            orbit.RotateSpeed = 90;
            orbit.TargetFollowRange = 0;
            far = new GameObject("Far").AddComponent<ObjectFollower>();
            far.IsFollowTarget = true;
            // The player is √18 ≈ 4.24 away from the far follower, beyond its range of 1, so it
            // follows the position but keeps facing forward.
            far.TargetFollowRange = 1;
        });
        Host.Step(0.02f);
        Host.Run(1f, 0.02f);
        Near(new Vector3(5, 3, 2), follow.transform.position);
        Near(new Vector3(0, -3, 3).normalized, follow.transform.forward);
        Near(new Vector3(2, 3, 5), orbit.transform.position);
        Near(new Vector3(3, -3, 0).normalized, orbit.transform.forward);
        Near(new Vector3(5, 3, 2), far.transform.position);
        Near(Vector3.forward, far.transform.forward);
    }

    [Fact]
    public void LaserLineReachesTheHitOrMaxDistanceAndTestLaserAimsAlongTheMainCamera()
    {
        LaserBeam laser = null, aim = null;
        GameObject wall = null;
        Host.Build(() =>
        {
            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            // The camera sits at (0, 1, −5) and is set as ScManager's main camera for the test
            // laser.
            cam.transform.position = new Vector3(0, 1, -5);
            new GameObject("ScManager").AddComponent<ScManager>().GoMainCamera = cam;
            // The wall's front face is at z = 9.5, 2 units either side of x = 0.
            wall = Box("Wall", null, new Vector3(0, 1, 10), new Vector3(4, 4, 1));
            laser = new GameObject("Laser").AddComponent<LineRenderer>().gameObject.AddComponent<LaserBeam>();
            laser.transform.position = new Vector3(0, 1, 0);
            // The line end (0, 0.1, 9.5) is the 9.5-unit hit distance along z plus this offset.
            laser.LaserOffset = new Vector3(0, 0.1f, 0);
            aim = new GameObject("Aim").AddComponent<LineRenderer>().gameObject.AddComponent<LaserBeam>();
            // The test laser points from (1, 0, 0) at the camera ray's hit (0, 1, 9.5), and its
            // line is 14.5 long, the camera's distance to the wall.
            aim.transform.position = new Vector3(1, 0, 0);
            aim.IsTestLaser = true;
        });
        Host.Step(0.02f);
        Near(new Vector3(0, 0.1f, 9.5f), laser.GetComponent<LineRenderer>().GetPosition(1));
        Near(new Vector3(0, 0, 14.5f), aim.GetComponent<LineRenderer>().GetPosition(1));
        Near(new Vector3(-1, 1, 9.5f).normalized, aim.transform.forward);

        // With the wall gone neither ray hits: both lines run 500 along z and the test laser faces
        // straight ahead.
        wall.SetActive(false);
        Host.Step(0.02f);
        Near(new Vector3(0, 0, 500), laser.GetComponent<LineRenderer>().GetPosition(1));
        Near(new Vector3(0, 0, 500), aim.GetComponent<LineRenderer>().GetPosition(1));
        Near(Vector3.forward, aim.transform.forward);
    }

    static void Shapes(params (string kind, Color color)[] expected)
    {
        // Compares kind and colour as text, in draw order, so a missing, extra or reordered shape
        // fails.
        Assert.Equal(expected.Select(e => e.kind + e.color), Gizmos.HostDrawn.Select(s => s.Kind + s.Color));
    }

    [Fact]
    public void PathPointsAndMarkersDrawTheirShapesInTheirColours()
    {
        Host.Build(() =>
        {
            // Three points at cube size 2 draw blue (2, 2, 2) cubes joined by green lines.
            AiPath path = new GameObject("Path").AddComponent<AiPath>();
            path.IsDrawGizmo = true;
            path.GizmoShape = SpawnedObjectsHolder.GizmoShapes.Cube;
            path.GizmoColor = Color.blue;
            path.GizmoSize = 2;
            foreach (Vector3 p in new[] { Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 10) })
            {
                Transform point = new GameObject("Point").transform;
                point.position = p;
                point.SetParent(path.transform);
                path.PathPoints.Add(point);
            }
            // Drawn as a red wire cube at its position plus CenterOffset, (3, 1, 0).
            ObjectGizmo marker = new GameObject("Marker").AddComponent<ObjectGizmo>();
            marker.transform.position = new Vector3(3, 0, 0);
            marker.IsDrawGizmo = true;
            marker.GizmoShape = ObjectGizmo.GizmoShapes.WiredCube;
            marker.GizmoColor = Color.red;
            marker.CenterOffset = Vector3.up;
            // A marker left with the defaults adds no shape to the list.
            new GameObject("Hidden").AddComponent<ObjectGizmo>();
            AnimalSpawnPoint spawn = new GameObject("Spawn").AddComponent<AnimalSpawnPoint>();
            spawn.IsDrawGizmos = true;
            spawn.GizmoShapes = AnimalSpawnPoint.EnumGizmoShapes.WireCube;
            // The yellow wire cube is drawn at twice this size, (2, 4, 6).
            spawn.SpawnAreaSize = new Vector3(1, 2, 3);
            spawn.GizmoColor = Color.yellow;
        });
        Host.DrawGizmos();

        Shapes(("Cube", Color.blue), ("Line", Color.green), ("Line", Color.green), ("Cube", Color.blue), ("Line", Color.green),
            ("Cube", Color.blue), ("WireCube", Color.red), ("WireCube", Color.yellow));
        Assert.Equal(new Vector3(2, 2, 2), Gizmos.HostDrawn[0].Size);
        Near(new Vector3(10, 0, 10), Gizmos.HostDrawn[2].Position);
        Near(new Vector3(10, 0, 0), Gizmos.HostDrawn[3].Position);
        Near(new Vector3(3, 1, 0), Gizmos.HostDrawn[6].Position);
        Assert.Equal(new Vector3(2, 4, 6), Gizmos.HostDrawn[7].Size);
    }

    [Fact]
    public void SpawnersAndAisDrawTheirShapesInTheirColours()
    {
        Host.Build(() =>
        {
            // Twelve shapes are expected; the wire square is recorded as a black (2, 1, 2) wire
            // cube.
            NpcSpawner npcs = new GameObject("Npcs").AddComponent<NpcSpawner>();
            npcs.IsDrawGizmos = true;
            npcs.GizmoShapes = NpcSpawner.EnumGizmoShapes.WireSquare;
            npcs.GizmoColor = Color.black;
            SpawnedObjectsHolder holder = new GameObject("Holder").AddComponent<SpawnedObjectsHolder>();
            holder.IsDrawGizmo = true;
            holder.SpawnedObjects.Add(new GameObject("Spawned").transform);
            holder.SpawnedObjects[0].SetParent(holder.transform);
            ObjectSpawner spawner = new GameObject("Spawner").AddComponent<ObjectSpawner>();
            spawner.IsDrawGizmo = true;
            spawner.GizmoShape = ObjectSpawner.GizmoShapes.Sphere;
            spawner.GizmoColor = Color.yellow;
            // The red wire cube at index 3 takes this scale, (20, 1, 30), as its size.
            new GameObject("Area").AddComponent<AreaSpawn>().transform.localScale = new Vector3(20, 1, 30);
            new GameObject("Animal").AddComponent<AnimalAi>().IsDrawGizmos = true;
            NpcAi npc = new GameObject("Npc").AddComponent<NpcAi>();
            npc.IsDrawGizmos = true;
            npc.GizmoColor = Color.green;
            // The green (10, 10, 10) wire cube at index 10 is twice this range of 5.
            npc.RandomPatrolRange = 5;
        });
        Host.DrawGizmos();

        Shapes(("WireCube", Color.black), ("WireSphere", Color.white), ("Sphere", Color.yellow), ("WireCube", Color.red),
            ("WireSphere", Color.white), ("WireSphere", Color.gray), ("WireSphere", Color.blue), ("WireSphere", Color.green),
            ("WireSphere", Color.yellow), ("WireSphere", Color.red), ("WireCube", Color.green), ("WireSphere", Color.red));
        Assert.Equal(new Vector3(2, 1, 2), Gizmos.HostDrawn[0].Size);
        Assert.Equal(new Vector3(20, 1, 30), Gizmos.HostDrawn[3].Size);
        Assert.Equal(150f, Gizmos.HostDrawn[4].Radius);
        Assert.Equal(new Vector3(10, 10, 10), Gizmos.HostDrawn[10].Size);
    }

    static void Menu(Component c, string item)
    {
        // Single throws unless exactly one method carries the label, so a renamed or duplicated
        // menu item fails here.
        c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .Single(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item).Invoke(c, null);
    }

    [Fact]
    public void ContextMenusFillTheirFields()
    {
        Component[] layered = null;
        LevelButtonsHandler button = null;
        LevelIntro intro = null;
        Host.Build(() =>
        {
            // All three have a LayersToSpawnOn field; the path's is changed first so its reset is
            // visible.
            layered = new Component[] { new GameObject("Path").AddComponent<AiPath>(), new GameObject("Holder").AddComponent<SpawnedObjectsHolder>(),
                new GameObject("Mover").AddComponent<MoveObjectWithMouseClick>() };
            GameObject content = new GameObject("Content");
            // The level button is Content's second child (index 1), and its id comes out as 1.
            new GameObject("Btn_Level (1)").transform.SetParent(content.transform);
            button = new GameObject("Btn_Level (2)").AddComponent<UnityEngine.UI.Button>().gameObject.AddComponent<LevelButtonsHandler>();
            button.transform.SetParent(content.transform);
            // The lock list gets Img_Lock, the unlock list the other two children.
            foreach (string name in new[] { "Img_Lock", "Img_Level", "TextMeshPro Text" })
            {
                new GameObject(name).transform.SetParent(button.transform);
            }
            intro = new GameObject("Intro").AddComponent<LevelIntro>();
        });
        ((AiPath)layered[0]).LayersToSpawnOn = new[] { "Water" };
        foreach (Component c in layered)
        {
            Menu(c, "Reset Layers To Spawn On");
            Assert.Equal(new[] { "Ground", "Environment" }, (string[])c.GetType().GetField("LayersToSpawnOn").GetValue(c));
        }

        Menu(button, "GetInspectorData");
        Assert.Equal(1, button.LevelBtnId);
        Assert.Equal(new[] { "Img_Lock" }, button.ImgsBtnLock.Select(g => g.name));
        Assert.Equal(new[] { "Img_Level", "TextMeshPro Text" }, button.ImgsBtnUnlock.Select(g => g.name));

        // Filling the intros leaves mission 3 with 10 lines and mission 1 opening with the
        // expected sentence.
        Menu(intro, "Get Level Intros");
        Assert.Equal(10, intro.IntroMission3.Length);
        Assert.StartsWith("Prisoners have taken over", intro.IntroMission1[0]);
    }
}
