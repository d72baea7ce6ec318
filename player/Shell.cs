// The player's touch screen and the driver of the engine: boots the game into scene "Splash" and runs
// typed commands (show, click, down, up, drag, type, key escape, net, pause, wait, quit). Public so tests
// can drive the game in-process the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Shell
{
    // What `show` adds after a node's name, e.g. `[text="Play"]`; null or "" for nothing.
    public static readonly List<Func<GameObject, string>> Annotators = new List<Func<GameObject, string>>
    {
        g => Note<Text>(g, t => "[text=\"" + t.text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"]"),
        g => Note<Toggle>(g, t => t.isOn ? "[toggle=on]" : "[toggle=off]"),
        g => { var b = g.GetComponent<Button>(); return b == null ? null : b.enabled && b.interactable ? "[button]" : "[button=disabled]"; },
        g => Note<Image>(g, i => i.sprite == null ? null : "[sprite=" + i.sprite.name + "]"),
    };
    static string Note<T>(GameObject g, Func<T, string> f) where T : Behaviour
    {
        var c = g.GetComponent<T>();
        return c != null && c.enabled ? f(c) : null;
    }

    // Commands by their first word; each gets the shell and the rest of the line and returns its output.
    // After a command (other than show, wait and quit) one frame runs so that handlers settle.
    public static readonly Dictionary<string, Func<Shell, string, string>> Commands = new Dictionary<string, Func<Shell, string, string>>
    {
        ["show"] = (s, arg) => s.Show(arg),
        ["wait"] = (s, arg) => { Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return ""; },
        ["quit"] = (s, arg) => { s.quit = true; return ""; },
        ["key"] = (s, arg) =>
        {
            if (arg.ToLowerInvariant() != "escape") return "unknown key: " + arg + "\n";
            Engine.KeyDown(KeyCode.Escape);
            return "";
        },
        // The network (Application.internetReachability) and the app sent to the background and back.
        ["net"] = (s, arg) => OnOff(arg, on => Engine.InternetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable),
        ["pause"] = (s, arg) => OnOff(arg, on => Engine.Pause(on)),
        // The touch screen: a finger on the named object (see PointerInput for what is raised).
        ["click"] = (s, arg) => OnObject(arg, g => { PointerInput.Click(g); return null; }),
        ["down"] = (s, arg) => OnObject(arg, g => { PointerInput.Down(g); return null; }),
        ["up"] = (s, arg) => OnObject(arg, g => PointerInput.Up(g) ? null : "no pointer down\n"),
        ["drag"] = (s, arg) =>
        {
            var a = arg.Split(' ');
            if (a.Length < 3) return "usage: drag PATH DX DY\n";
            var d = new Vector2(float.Parse(a[a.Length - 2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(a[a.Length - 1], System.Globalization.CultureInfo.InvariantCulture));
            return OnObject(string.Join(" ", a, 0, a.Length - 2), g => { PointerInput.Drag(g, d); return null; });
        },
        ["type"] = (s, arg) =>
        {
            int sp = arg.IndexOf(' ');
            string text = sp < 0 ? "" : arg.Substring(sp + 1);
            return OnObject(sp < 0 ? arg : arg.Substring(0, sp), g =>
            {
                var f = g.GetComponent<InputField>();
                if (f == null) return "no input field: " + g.name + "\n";
                if (f.IsActive() && f.IsInteractable()) f.text = text;
                return null;
            });
        },
    };
    static string OnOff(string arg, Action<bool> set)
    {
        if (arg != "on" && arg != "off") return "usage: on or off\n";
        set(arg == "on");
        return "";
    }
    static string OnObject(string path, Func<GameObject, string> act)
    {
        var g = Find(path);
        return g == null ? "no such object: " + path + "\n" : act(g) ?? "";
    }
    static readonly HashSet<string> noFrame = new HashSet<string> { "show", "wait", "quit" };

    bool quit;
    public bool Finished => quit || Engine.QuitRequested;
    // What booting printed (errors while loading the first scene).
    public string Output { get; }

    public Shell(string projectRoot, string dataDir)
    {
        Directory.CreateDirectory(dataDir);
        string sql = Path.Combine(projectRoot, "Assets", "StreamingAssets", "SniperShootData.sql");
        Engine.StreamingAssetsPath = null;
        if (File.Exists(sql))
        {
            string dir = Path.Combine(dataDir, "StreamingAssets");
            MakeDatabase(sql, Path.Combine(dir, "SniperShootData.db"));
            Engine.StreamingAssetsPath = dir;
        }
        // The project's Script Execution Order: a UI root takes windows before the controller above it
        // pushes the first one (UIGameController.Awake).
        Engine.ExecutionOrder["GameUIRoot"] = -100;
        Engine.Boot(projectRoot, dataDir);
        SceneManager.LoadScene("Splash");
        Output = Guard(() => { Engine.Frame(); Engine.Frame(); return ""; });
    }

    // Executes the whole SQL script into a fresh database file.
    static void MakeDatabase(string sqlFile, string dbFile)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(dbFile));
        if (File.Exists(dbFile)) File.Delete(dbFile);
        using (var con = new SqliteConnection("Data Source=" + dbFile + ";Pooling=False"))
        {
            con.Open();
            using (var cmd = con.CreateCommand()) { cmd.CommandText = File.ReadAllText(sqlFile); cmd.ExecuteNonQuery(); }
        }
    }

    // The folder that holds Assets/ (or src/Game.csproj), from the current directory or the program's.
    public static string FindProjectRoot()
    {
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets")) || File.Exists(Path.Combine(d.FullName, "src", "Game.csproj")))
                    return d.FullName;
        throw new DirectoryNotFoundException("No project root (a folder with Assets/) above " + Directory.GetCurrentDirectory());
    }

    public string Run(string commandLine)
    {
        string line = commandLine.Trim();
        if (line == "") return "";
        int sp = line.IndexOf(' ');
        string word = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        if (!Commands.TryGetValue(word, out var cmd)) return "unknown command: " + line + "\n";
        return Guard(() =>
        {
            string output = cmd(this, arg);
            if (!noFrame.Contains(word) && !Finished) Engine.Frame();
            return output;
        });
    }

    static string Guard(Func<string> f)
    {
        try { return f(); }
        catch (Exception e) { return "error: " + e + "\n"; }
    }

    // PATH: names separated by '/'; the first is found anywhere in the active hierarchy (the last match
    // in depth-first order, the one drawn on top), the rest descend by the names of active children.
    // A name may end in #N (N from 1) to take the Nth match, in that order, instead of the last: for
    // items made from one view, e.g. Levels/Button_Level(Clone)#3.
    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        (string name, int nth) Part(string p)
        {
            int h = p.LastIndexOf('#');
            return h > 0 && int.TryParse(p.Substring(h + 1), out int n) && n > 0 ? (p.Substring(0, h), n) : (p, 0);
        }
        var matches = new List<GameObject>();
        var (first, firstNth) = Part(parts[0]);
        void Walk(GameObject g)
        {
            if (!g.activeSelf) return;
            if (g.name == first) matches.Add(g);
            foreach (Transform c in g.transform) Walk(c.gameObject);
        }
        foreach (var r in Engine.Roots) Walk(r);
        GameObject Pick(int nth) => matches.Count == 0 || nth > matches.Count ? null : matches[nth == 0 ? matches.Count - 1 : nth - 1];
        GameObject found = Pick(firstNth);
        for (int i = 1; i < parts.Length && found != null; i++)
        {
            var (name, nth) = Part(parts[i]);
            matches.Clear();
            foreach (Transform c in found.transform) if (c.gameObject.activeSelf && c.name == name) matches.Add(c.gameObject);
            found = Pick(nth);
        }
        return found;
    }

    string Show(string path)
    {
        var sb = new StringBuilder();
        void Print(GameObject g, int depth)
        {
            if (!g.activeSelf) return;
            var notes = Annotators.Select(a => a(g)).Where(n => !string.IsNullOrEmpty(n)).ToList();
            sb.Append(new string(' ', 2 * depth)).Append(g.name);
            if (notes.Count > 0) sb.Append("  ").Append(string.Join(" ", notes));
            sb.Append('\n');
            foreach (Transform c in g.transform) Print(c.gameObject, depth + 1);
        }
        if (path == "") foreach (var r in Engine.Roots) Print(r, 0);
        else
        {
            var g = Find(path);
            if (g == null) return "no such object: " + path + "\n";
            Print(g, 0);
        }
        return sb.ToString();
    }
}
