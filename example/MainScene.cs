/*
 * Builds the scene "Main" in code, as the engine would load it from the scene file: just the
 * objects that the scripts look for or are wired to, with their names, tags, fields and children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;

public static class MainScene
{
    public static void Build()
    {
        // Placed behind and above the ball's start at the origin, and tagged so that a lookup by
        // the MainCamera tag finds it.
        var camera = Make("Main Camera", null, new Vector3(0, 10.5f, -15)).AddComponent<Camera>();
        camera.tag = "MainCamera";
        var cameraLookAt = Make("CameraLookAt", null, new Vector3(0, -0.5f, 4.5f));
        // The ground is 1 high and centred at y = -0.5, so its top is at y = 0. The Player, a unit
        // box centred at y = 0.5, starts resting on it.
        Box(Make("Ground", null, new Vector3(0, -0.5f, 0)), new Vector3(200, 1, 200), false);

        var player = Make("Player", null, new Vector3(0, 0.5f, 0));
        player.tag = "Player";
        Box(player, Vector3.one, false);
        player.AddComponent<Rigidbody>();
        var ball = player.AddComponent<BallController>();
        ball.camera = camera;
        ball.cameraLookAt = cameraLookAt;

        // The machine stands ahead of the ball, with a ghost of each song piece around it.
        var platform = Make("mainPlatform", null, new Vector3(0, 0, 80));
        // A 20 by 20 trigger at z = 80, past the last note at z = 62, so the ball passes the row
        // of notes before it reaches the machine.
        Box(platform, new Vector3(20, 1, 20), true);
        platform.AddComponent<ActivateMachine>();
        // Two sets of gears on the platform: Outer has three at speed 1, Inner two at -2, with the
        // opposite sign and twice the size.
        Gears(Make("Outer", platform, Vector3.zero), 3, 1);
        Gears(Make("Inner", platform, Vector3.zero), 2, -2);
        var circles = Make("NoteCircleParent", platform, new Vector3(0, 3, 0));
        // i = 1 and 2 put NoteCircle1 at x = -1.5 and NoteCircle2 at x = 1.5, each spinning at 0.5
        // with a Particles child that does not spin.
        for (int i = 1; i <= 2; i++)
        {
            Make("Particles", Spinner("NoteCircle" + i, circles, new Vector3(i * 3 - 4.5f, 0, 0), 0.5f), Vector3.zero);
        }

        var notes = Make("Notes", null, Vector3.zero);
        notes.AddComponent<NoteManager>();
        for (int i = 1; i <= 26; i++)
        {
            // The 26 ghosts are spread evenly, each step turning 360/26 (about 13.85 degrees)
            // about y; i = 26 is a full turn.
            var turn = Quaternion.Euler(0, i * 360f / 26, 0);
            // Turning (0, 1, 6) puts each ghost on a circle of radius 6, one unit up, around the
            // platform's centre. For example, i = 13 turns 180 degrees and gives about (0, 1, -6).
            // The ghost's own rotation is set to the same turn.
            var ghost = Make("Ghost" + i, platform, turn * new Vector3(0, 1, 6));
            ghost.transform.localRotation = turn;
            ghost.AddComponent<MeshRenderer>();
            ghost.AddComponent<Transparency>();

            // Note1 to Note26 stand two apart from z = 12 to z = 62 on the line from the ball's
            // start to the platform. Each is a one-unit trigger, and Note i is paired with Ghost
            // i.
            var piece = Make("Note" + i, notes, new Vector3(0, 0.5f, 10 + 2 * i));
            Box(piece, Vector3.one, true);
            piece.AddComponent<MeshRenderer>();
            piece.AddComponent<NoteTextureAnimation>();
            var note = piece.AddComponent<Note>();
            note.ghostNote = ghost;
            // Each Note gets six empty entries in both active and inactive, at indices 0 to 5,
            // before any frame runs.
            for (int channel = 0; channel < 6; channel++)
            {
                note.active.Add(new MultiDimList { list = new List<float>() });
                note.inactive.Add(new MultiDimList { list = new List<float>() });
            }
        }

        // Each organ holds its gears one level deeper, beside pipes that do not turn.
        var organs = Make("PipeOrgans", null, new Vector3(0, 0, 95));
        organs.AddComponent<ActivatePipeOrgan>();
        // Each organ repeats the same child names, and GameObject.Find returns the first active
        // match in creation order. Find("Gears") therefore gives the bronze organ's, and
        // Find("Gear1") gives the one under Outer.
        foreach (var metal in new[] { "bronze", "silver", "gold" })
        {
            var organ = Make("PipeOrgan(" + metal + ")", organs, Vector3.zero);
            Make("Pipes", organ, Vector3.zero);
            Gears(Make("Gears", organ, Vector3.zero), 2, 1);
        }

        // The box is 2 by 0.5 by 2 with its bottom on the ground at y = 0. It spans x = 3 to 5,
        // beside the ball's start.
        var obstacle = Spinner("Obstacle", null, new Vector3(4, 0.25f, 0), 1);
        obstacle.tag = "Obstacle";
        Box(obstacle, new Vector3(2, 0.5f, 2), false);

        var cameraSwitch = Make("CameraSwitch", null, Vector3.zero);
        var views = new[] { Make("Follow view", cameraSwitch, Vector3.zero), Make("Overview", cameraSwitch, Vector3.zero) };
        // Only Follow view starts active. GameObject.Find and the frames skip Overview until it is
        // turned on.
        views[1].SetActive(false);
        var switcher = cameraSwitch.AddComponent<CameraSwitch>();
        switcher.objects = views;
        switcher.text = Make("CameraName", cameraSwitch, Vector3.zero).AddComponent<Text>();

        var eventSystem = Make("EventSystem", null, Vector3.zero);
        eventSystem.AddComponent<EventSystem>();
        // MakePrefab takes EventSystem and its children out of the scene's object list, so they
        // are not woken, run or found by name; the checker only holds it. It removes only the
        // hierarchy that exists at the call, so children and components must be added first.
        Engine.MakePrefab(eventSystem);
        Make("EventSystemChecker", null, Vector3.zero).AddComponent<EventSystemChecker>().eventSystem = eventSystem;

        var menu = Make("Menu", null, Vector3.zero);
        menu.AddComponent<SceneAndURLLoader>();
        Make("PauseMenu", menu, Vector3.zero).AddComponent<PauseMenu>();
        // Menu and its PauseMenu child likewise leave the scene, kept only through
        // MenuSceneLoader's menuUI field.
        Engine.MakePrefab(menu);
        Make("MenuSceneLoader", null, Vector3.zero).AddComponent<MenuSceneLoader>().menuUI = menu;

        Make("LevelReset", null, Vector3.zero).AddComponent<LevelReset>();
        Make("TestingScript", null, Vector3.zero).AddComponent<TestingScript>();
        Make("Target", null, new Vector3(0, 1.5f, 5)).AddComponent<PlaceTargetWithMouse>();
    }

    /// <summary>
    /// A null parent leaves the object at the root. The position is set after the parent, so it is
    /// relative to that parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    static void Box(GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<Collider>();
        box.size = size;
        box.isTrigger = trigger;
    }

    static GameObject Spinner(string name, GameObject parent, Vector3 localPosition, float speed)
    {
        var go = Make(name, parent, localPosition);
        go.AddComponent<Spin>().rotationSpeed = speed;
        return go;
    }

    /// <summary>
    /// Adds Gear1 to Gear&lt;count&gt; under parent, one unit up and two apart along x, all at the
    /// same speed. For example, count 3 gives x = 2, 4 and 6.
    /// </summary>
    static void Gears(GameObject parent, int count, float speed)
    {
        for (int i = 1; i <= count; i++) Spinner("Gear" + i, parent, new Vector3(i * 2, 1, 0), speed);
    }
}
