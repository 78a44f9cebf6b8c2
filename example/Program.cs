/*
 * Runs the game as a console program. Register maps scene names to builder methods. Main loads the
 * saved prefs and the scene named by the first argument, or Menu, then reads one command per line
 * until quit or end of input. Execute dispatches each command, setting input and advancing frames
 * through Engine, and Show prints one object's state with its active direct children. Prefs are
 * written back after every non-blank line.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The host: loads a scene, then reads commands from standard input, runs frames and prints what
/// the game logs. Saved prefs live in a file beside the program.
/// </summary>
public static class Program
{
    static readonly string PrefsFile = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

    public static void Register()
    {
        Engine.Scene("Menu", MenuScene.Build);
        Engine.Scene("Game", GameScene.Build);
        // A registered scene name whose builder creates nothing.
        Engine.Scene("AdditionalNavMesh", () => { });
        Engine.Scene("Level1", GameScene.BuildLevel1);
        Engine.Scene("Start", ScreenScenes.BuildStart);
        Engine.Scene("Garage", ScreenScenes.BuildGarage);
    }

    public static void Main(string[] args)
    {
        Register();
        PlayerPrefs.Load(PrefsFile);
        Engine.Load(args.Length > 0 ? args[0] : "Menu");
        Engine.Step();
        string line;
        // quit sets Engine.quit, which is checked before the next line is read, so the loop ends
        // without reading more.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try { Execute(w); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + line); }
            // Saved even after a failed command.
            PlayerPrefs.Save(PrefsFile);
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Execute(string[] w)
    {
        switch (w[0])
        {
            case "load": Engine.Load(w[1]); Engine.Step(); break;
            case "click":
                // All words after click form the name, so names with spaces such as "Main Camera"
                // work.
                GameObject go = GameObject.Find(string.Join(" ", w, 1, w.Length - 1));
                Button button = go != null ? go.GetComponent<Button>() : null;
                Console.WriteLine(button != null && button.Press() ? "clicked " + w[1] : "no clickable button " + w[1]);
                Engine.Step();
                break;
            case "axis": CrossPlatformInputManager.SetAxis(w[1], Number(w[2])); break;
            case "mouse": Input.SetMouse(true, new Vector3(Number(w[1]), Number(w[2]), 0)); Engine.Run(0.1f); break;
            case "release": Input.SetMouse(false, Input.mousePosition); Engine.Run(0.1f); break;
            case "touch":
                // Numbers are read in pairs: "touch 1 2 3 4" gives 2 points. "touch 1 2 3" also
                // sizes the array at 2, then reads the missing w[4], and the catch in Main reports
                // it.
                Vector2[] points = new Vector2[w.Length / 2];
                for (int i = 0; i < points.Length; i++) points[i] = new Vector2(Number(w[1 + 2 * i]), Number(w[2 + 2 * i]));
                Input.SetTouches(points);
                Engine.Step();
                break;
            case "wait": Engine.Run(Number(w[1])); break;
            case "show": Console.WriteLine(Show(string.Join(" ", w, 1, w.Length - 1))); break;
            case "prefs":
                // A NaN from GetFloat is read as an int key; Equals is used because NaN == NaN is
                // false while NaN.Equals(NaN) is true.
                Console.WriteLine(w[1] + " = " + (!PlayerPrefs.HasKey(w[1]) ? "(none)"
                    : PlayerPrefs.GetFloat(w[1], float.NaN).Equals(float.NaN) ? PlayerPrefs.GetInt(w[1]).ToString() : PlayerPrefs.GetFloat(w[1]).ToString(CultureInfo.InvariantCulture)));
                break;
            case "quit": Engine.quit = true; break;
            default: Console.WriteLine("commands: load NAME, click NAME, axis NAME VALUE, mouse X Y, release, touch [X Y [X Y]], wait SECONDS, show NAME, prefs KEY, quit"); break;
        }
    }

    public static string Show(string name)
    {
        GameObject go = GameObject.Find(name) ?? Engine.FindAny(name);
        if (go == null) return name + ": not found";
        string s = name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position;
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        if (text != null) s += " text \"" + text.text + "\"";
        if (image != null) s += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + " sprite " + image.sprite + " color " + image.color;
        Camera cam = go.GetComponent<Camera>();
        Light light = go.GetComponent<Light>();
        AudioSource audio = go.GetComponent<AudioSource>();
        if (cam != null && cam.orthographic) s += " size " + cam.orthographicSize.ToString("0.00", CultureInfo.InvariantCulture);
        if (light != null) s += " intensity " + light.intensity.ToString("0.00", CultureInfo.InvariantCulture);
        if (audio != null && audio.isPlaying) s += " playing";
        string children = "";
        // The true argument includes inactive descendants and the object itself; the filter keeps
        // only direct children that are themselves active.
        foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
        {
            Text label = child.GetComponent<Text>();
            if (child.parent == go.transform && child.gameObject.activeSelf) children += " " + child.name + (label != null ? " \"" + label.text + "\"" : "");
        }
        return s + (children.Length > 0 ? "; active children:" + children : "");
    }
}
