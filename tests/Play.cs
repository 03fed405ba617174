/*
 * Plays the game as a player does: the start builds the scene "Main" and runs its first frame,
 * then a test types commands and reads what the game printed (the Pd messages and the logs) and
 * the state of the scene's objects. Tests run one at a time, as they share the engine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    readonly StringWriter output = new StringWriter();
    protected readonly string started;

    protected Play()
    {
        Console.SetOut(output);
        Time.timeScale = 1;
        Game.Start();
        started = Take();
    }

    protected string Do(params string[] commands)
    {
        foreach (var command in commands) Game.Run(command);
        return Take();
    }

    string Take()
    {
        var printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    protected static string[] Lines(string printed, string receiver) =>
        printed.Split('\n').Where(line => line.StartsWith(receiver + ": ")).Select(line => line.Substring(receiver.Length + 2).Trim()).ToArray();

    protected static float[] List(string printed, string receiver) =>
        Lines(printed, receiver).Last().Split(' ').Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray();

    protected static Transform Find(string name) => GameObject.Find(name).transform;

    /// <summary>
    /// Whether each Spin below the object is on.
    /// </summary>
    protected static bool[] Spins(string name) => Below(Find(name)).Select(t => t.GetComponent<Spin>()).Where(spin => spin != null).Select(spin => spin.enabled).ToArray();

    static IEnumerable<Transform> Below(Transform t) => Enumerable.Range(0, t.childCount).SelectMany(i => Below(t.GetChild(i)).Prepend(t.GetChild(i)));

    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");
}
