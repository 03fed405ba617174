/*
 * The game's start, doing the engine's part: it registers and loads the scene "Main", runs its
 * first frame, then reads the player's commands from standard input, one a line, and runs each at
 * once (README.md lists them). What the player hears and sees comes from the stand-ins' output.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// An empty key set, used to release every key and to run frames with nothing held.
    /// </summary>
    static readonly KeyCode[] none = new KeyCode[0];

    public static void Main()
    {
        Start();
        // Runs until standard input ends, when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    public static void Start()
    {
        // The builder must be registered first, because LoadScene only logs for a name it does not
        // know. The one frame that follows runs each behaviour's Start before the first command.
        SceneManager.Register("Main", MainScene.Build);
        SceneManager.LoadScene("Main");
        Engine.RunFrame();
    }

    public static void Run(string line)
    {
        // Splits on whitespace, but a double-quoted part becomes one word without its quotes. For
        // example, show "Main Camera" gives show and Main Camera.
        var words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (words.Length == 0) return;
        try
        {
            Command(words);
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException)
        {
            Console.WriteLine("cannot read: " + line);
        }
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "hold":
                // Several keys are joined with +, as in hold W+Space 0.5, and each must parse as a
                // KeyCode.
                var keys = words[1].Split('+').Select(name => Enum.TryParse(name, out KeyCode key) ? key : throw new FormatException()).ToArray();
                // Set before Frames so that the first frame sees these keys as just pressed.
                Input.Set(keys);
                Frames(Number(words[2]), keys);
                break;
            case "wait":
                Frames(Number(words[1]), none);
                break;
            // Three words make a click at a screen point, which lasts the one frame that
            // Frames(0.02) runs. A two-word click falls through to the object case below.
            case "click" when words.Length == 3:
                Input.Set(none, new Vector3(Number(words[1]), Number(words[2]), 0));
                Frames(0.02f, none);
                break;
            case "enter" or "exit" or "touch" or "untouch" or "click" or "button" or "show":
                // Find sees only active objects still in the scene, so an inactive object or a
                // prefab gives this message.
                var target = GameObject.Find(words[1]);
                if (!target)
                {
                    Console.WriteLine("no object named " + words[1]);
                    return;
                }
                if (words[0] == "show")
                {
                    Show(target.transform, "");
                    return;
                }
                Act(words, target);
                // One frame follows so the scripts can respond to what was sent.
                Frames(0.02f, none);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static void Act(string[] words, GameObject target)
    {
        var player = GameObject.Find("Player");
        switch (words[0])
        {
            // enter and exit tell the target that the Player's collider passed into or out of its
            // trigger. touch and untouch instead tell the Player that it collided with the target.
            case "enter": Engine.Send(target, "OnTriggerEnter", player.GetComponent<Collider>()); break;
            case "exit": Engine.Send(target, "OnTriggerExit", player.GetComponent<Collider>()); break;
            case "touch": Engine.Send(player, "OnCollisionEnter", new Collision(target)); break;
            case "untouch": Engine.Send(player, "OnCollisionExit", new Collision(target)); break;
            case "click":
                // Calls every click handler on the object directly, enabled or not, since
                // GetComponents does not filter by enabled.
                foreach (var handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData());
                break;
            // The third word names the method, and the fourth, if given, is passed as a string;
            // otherwise null is passed.
            case "button": target.SendMessage(words[2], words.ElementAtOrDefault(3)); break;
        }
    }

    /// <summary>
    /// Uses the invariant culture, so the decimal separator is always a dot, whatever the machine's
    /// locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Runs 0.02 s frames for that long with the keys held, then lets them go.
    /// </summary>
    static void Frames(float seconds, KeyCode[] keys)
    {
        // The frame count is seconds / 0.02 rounded, but at least 1: wait 1 runs 50 frames and
        // wait 0 runs one. It counts 0.02 s frames whatever Time.timeScale is.
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds / 0.02f)); frame++)
        {
            // Frame 0 keeps the input the caller set, with its just-pressed keys and any click.
            // Setting the same keys again from frame 1 on empties the just-pressed set and ends
            // the click.
            if (frame > 0) Input.Set(keys);
            Engine.RunFrame();
        }
        // Releasing here means a key held in the next command counts as just pressed again.
        Input.Set(none);
    }

    /// <summary>
    /// Prints an object and its children as the screen would show them.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        var go = t.gameObject;
        // Position and rotation are world values. The active state is the object's own, so an
        // active child of an inactive parent still prints active.
        var line = $"{indent}{go.name}: {(go.activeSelf ? "active" : "inactive")}, position {t.position}, rotation {t.rotation.eulerAngles}, parent {(t.parent ? t.parent.name : "none")}";
        foreach (var behaviour in go.GetComponents<Behaviour>()) line += $", {behaviour.GetType().Name} {(behaviour.enabled ? "on" : "off")}";
        if (go.GetComponent<Text>() is Text text) line += $", text \"{text.text}\"";
        if (go.GetComponent<MeshRenderer>() is MeshRenderer renderer) line += $", tiling {renderer.material.mainTextureScale}, colour {renderer.material.color}";
        Console.WriteLine(line);
        // Walks all children, inactive ones too, two spaces deeper per level.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
