using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the host's own scenes with the calls that its commands make.
static class Play
{
    public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "milktea-tests-prefs.txt");

    public static void Begin(int level, string scene = "Game", int seed = 1)
    {
        // A fixed seed makes generated levels repeat from run to run.
        UnityEngine.Random.InitState(seed);
        // An empty file leaves every key unset, so level 0 starts on the defaults.
        File.WriteAllText(Prefs, level > 0 ? "level=" + level : "");
        Host.Start(Prefs, scene);
        // One second lets the rider finish driving in before the test acts.
        if (scene == "Game")
            Host.Wait(1);
    }

    public static void Drag(string route) =>
        Host.Drag(route.Split(' ').Select(p => p.Split(',')).Select(p => new Vector3(float.Parse(p[0]), float.Parse(p[1]), 0)).ToArray());

    // runs frames until the screen shows the text
    public static string Until(string text)
    {
        // Stops after 600 frames, so that the assert below fails and shows the screen.
        for (int i = 0; i < 600 && !Host.Show().Contains(text); i++)
            Engine.Frame();
        Assert.Contains(text, Host.Show());
        return Host.Show();
    }

    public static string Said(Action act)
    {
        TextWriter old = Console.Out;
        var said = new StringWriter();
        Console.SetOut(said);
        // The output is put back even when act throws.
        try { act(); }
        finally { Console.SetOut(old); }
        return said.ToString();
    }

    /// <summary>
    /// Only active children count.
    /// </summary>
    public static List<Element> Elements() =>
        GameObject.Find("Elements").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<Element>()).ToList();

    public static string Route(IEnumerable<CheckPoint> path) => string.Join(" ", path.Select(p => p.transform.position));
}
