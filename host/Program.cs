// The host: plays Unity's part for the game's scripts. It loads the Opening scene, then reads one command
// a line from standard input and turns it into clicks, drags and waits on the stand-in engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

/// <summary>
/// Main calls Start once and then hands each input line to Run, which turns it into a call to
/// Click, Drag, Wait or Show. All of these work through the static Engine, and each input step is
/// followed by Engine.Frame so the game gets a frame before the next command is read. PathOf builds
/// the slash-joined hierarchy path that Click matches against and Show prints. An exception from
/// one command is printed and the loop goes on. Only a line reading quit (spaces trimmed) or the
/// end of input stops it.
/// </summary>
public static class Host
{
    const string Help = "commands: click PATH | drag X,Y X,Y ... | wait SECONDS | show | quit";

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Start("PlayerPrefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e);
            }
        }
    }

    public static void Start(string prefsFile, string scene = "Opening")
    {
        // Setting FilePath reads the stored values at once, so it comes before the scene is built.
        PlayerPrefs.FilePath = prefsFile;
        Scenes.Register();
        Engine.LoadScene(scene);
        // Runs one frame, so the freshly loaded scene gets a frame before the first command is
        // read.
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so extra spaces don't matter, and rest joins the words after
        // the command with single spaces. For example, "click   Top/SettingButton" gives rest
        // "Top/SettingButton".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", words.Skip(1));
        // A blank line has no words and returns quietly, without printing the help.
        if (words.Length == 0)
            return;
        if (words[0] == "click" && words.Length > 1)
        {
            if (!Click(rest))
                Console.WriteLine("no active button " + rest);
        }
        else if (words[0] == "drag" && words.Length > 1 && words.Skip(1).All(w => w.Split(',').Length == 2 && w.Split(',').All(IsNumber)))
            Drag(words.Skip(1).Select(w => w.Split(',')).Select(p => new Vector3(Number(p[0]), Number(p[1]), 0)).ToArray());
        else if (words[0] == "wait" && words.Length == 2 && IsNumber(words[1]))
            Wait(Number(words[1]));
        else if (words[0] == "show")
            Console.Write(Show());
        else
            Console.WriteLine(Help);
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any system locale. Run checks IsNumber
    /// before every call to Number, so Number does not throw there.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static bool IsNumber(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

    // presses the active button whose path ends with the given one, then runs a frame
    public static bool Click(string path)
    {
        // Both sides get a leading "/", so the match is on whole path segments. "SettingButton"
        // matches "Canvas/Top/SettingButton" but not "Canvas/Top/XSettingButton". The first match
        // in Engine.Objects order that has a Button wins.
        Button button = Engine.Objects(true).Where(g => ("/" + PathOf(g)).EndsWith("/" + path))
            .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null)
            return false;
        button.onClick.Invoke();
        Engine.Frame();
        return true;
    }

    public static void Drag(params Vector3[] points)
    {
        // Expects at least one point, which Run ensures. A single point gives a press and a
        // release with no move between them.
        Engine.Press(points[0]);
        Engine.Frame();
        foreach (Vector3 p in points.Skip(1))
        {
            Engine.MoveMouse(p);
            Engine.Frame();
        }
        Engine.Release();
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds divided by frame time, rounded. If deltaTime were 0.02, "wait
        // 1" would run 50 frames, and a wait under half a frame would run none.
        for (int i = (int)Math.Round(seconds / Engine.deltaTime); i > 0; i--)
            Engine.Frame();
    }

    // what is shown: UI text and images, sprites with their world position, lines and music
    public static string Show()
    {
        var s = new StringBuilder();
        foreach (GameObject g in Engine.Objects(true))
        {
            string path = PathOf(g);
            // Objects under LevelGenerator/Block are left out of the listing.
            if (path.StartsWith("LevelGenerator/Block/"))
                continue;
            var what = new List<string>();
            if (g.GetComponent<Text>() is Text text) what.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
            if (g.GetComponent<Image>() is Image img)
                what.Add(F($"{img.sprite?.name ?? "no sprite"} alpha {img.color.a:0.##} {(img.enabled ? "enabled" : "disabled")}"));
            if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sr) what.Add(sr.sprite?.name ?? "no sprite");
            if (g.GetComponent<ParticleSystem>() is ParticleSystem ps && ps.isPlaying) what.Add("particles playing");
            if (g.GetComponent<Button>() != null) what.Add("button");
            // Only objects with something listed are printed. Paths starting with Canvas get no
            // world position; other objects add x and y through Vector3.ToString.
            if (what.Count > 0)
                s.AppendLine(path + (path.StartsWith("Canvas") ? "" : " " + g.transform.position) + ": " + string.Join(", ", what));
        }
        foreach (VectorLine line in VectorLine.lines)
            s.AppendLine(line.name + ": " + string.Join(" ", line.points3));
        // Only sources that loop and are playing count as music. One-shot sounds show up as lines
        // printed by AudioSource.Play.
        foreach (AudioSource music in Engine.Objects(true).SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.loop && a.isPlaying))
            s.AppendLine(F($"music: {music.clip.name} volume {music.volume:0.##}"));
        return s.ToString();
    }

    /// <summary>
    /// Numbers in the interpolated string are formatted with the invariant culture, so a half
    /// prints as 0.5 with a dot on any locale.
    /// </summary>
    static string F(FormattableString s) => s.ToString(CultureInfo.InvariantCulture);

    public static string PathOf(GameObject g) =>
        g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
}
