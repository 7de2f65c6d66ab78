/*
 * Reads commands from standard input, one per line, and drives the game through Engine. Startup
 * registers the scenes, points PlayerPrefs at the prefs file, loads scene 0 and runs one frame
 * before the first command is read. Run resolves a target with Find, calls Engine, and runs one
 * frame after any command that changes state. Find searches every object under Engine.Roots. Show
 * prints the active widgets below a root. A command that is unknown or whose object is not found
 * is echoed back with a leading "?".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the loading scene, then plays the game on typed commands, one a line:
/// click/press/release PATH, wait SECONDS, show [PATH], pause, resume, quit.
/// </summary>
public static class Program
{
    public const string PrefsFile = "game.prefs";

    public static void Main()
    {
        // Registration has to come before LoadScene(0), because that call refers to a scene index.
        Scenes.Register();
        PlayerPrefs.UseFile(PrefsFile);
        Engine.LoadScene(0);
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The line splits into at most two parts, so a path that contains spaces stays whole.
            // For example, "click UI Root/Game" gives ["click", "UI Root/Game"].
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
            string arg = parts.Length > 1 ? parts[1].Trim() : null;
            if (parts[0] == "quit") break;
            if (!Run(parts[0], arg)) Console.WriteLine($"? {line}");
        }
        Engine.Quit();
    }

    /// <summary>Runs one command; false when it is unknown or its object can't be found.</summary>
    public static bool Run(string command, string arg)
    {
        GameObject target = null;
        // && binds tighter than ||. So "show" looks up a target only when it has an argument, and
        // a bare "show" prints every root.
        if (command == "click" || command == "press" || command == "release" || command == "show" && arg != null)
        {
            target = Find(arg);
            if (target == null) return false;
        }
        switch (command)
        {
            case "click":
                if (!Engine.Click(target)) Console.WriteLine($"({arg} takes no touch now)");
                break;
            case "press":
            case "release":
                Engine.Press(target, command == "press");
                break;
            case "wait":
                // "wait" and "show" return early and skip the extra Frame. The invariant culture
                // makes "0.5" parse the same way in every locale.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "show":
                foreach (var root in target != null ? new[] { target } : Engine.Roots) Show(root, Path(root));
                return true;
            case "pause":
            case "resume":
                Engine.Pause(command == "pause");
                break;
            default:
                return false;
        }
        Engine.Frame();
        return true;
    }

    /// <summary>An object by name or by the end of its '/' path; NAME#N is the N-th child of that name.</summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        // All lists the objects depth-first in tree order. OrderBy is stable, so active matches
        // come first and tree order holds among equals. The first match wins.
        return All(Engine.Roots)
            .Where(go => Matches(go, names, names.Length - 1))
            .OrderBy(go => !go.activeInHierarchy)
            .FirstOrDefault();
    }

    static bool Matches(GameObject go, string[] names, int i)
    {
        // Once every segment has matched, the path need not reach a root. For example, "Game/Race"
        // matches any Race whose parent is named Game.
        if (i < 0) return true;
        var parent = go.transform.parent;
        // Twins are the same-named siblings in child order. A root object counts as its own only
        // twin.
        var twins = parent == null ? new List<GameObject> { go } : Children(parent.gameObject).Where(c => c.name == go.name).ToList();
        var name = names[i].Split('#');
        // N is zero-based among the twins. Under a parent with children A, B, A, the path "A#1"
        // picks the second A.
        if (go.name != name[0] || name.Length == 2 && twins.IndexOf(go) != int.Parse(name[1])) return false;
        return i == 0 || parent != null && Matches(parent.gameObject, names, i - 1);
    }

    static IEnumerable<GameObject> All(IEnumerable<GameObject> roots) =>
        roots.SelectMany(r => new[] { r }.Concat(All(Children(r))));

    static IEnumerable<GameObject> Children(GameObject go) =>
        Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject);

    static IEnumerable<string> PathNames(GameObject go) =>
        go.transform.parent == null ? new[] { go.name } : PathNames(go.transform.parent.gameObject).Append(go.name);

    static string Path(GameObject go) => string.Join("/", PathNames(go));

    /// <summary>One line per active widget: labels with their text, sprites with name and fill, buttons on or off.</summary>
    static void Show(GameObject go, string path)
    {
        // Returning here skips the whole subtree of an inactive object.
        if (!go.activeInHierarchy) return;
        var widget = go.GetComponent<UIWidget>();
        string what = widget switch
        {
            UILabel l => $"\"{l.text}\"",
            UI2DSprite s => $"sprite {s.sprite2D?.name ?? "-"}" + (s.fillAmount < 1 ? $" fill {s.fillAmount:0.00}" : ""),
            UITexture t => $"texture {t.mainTexture?.name ?? "-"}",
            _ => null,
        };
        var button = go.GetComponent<UIButton>();
        // On an object without a described widget, what is null, and null plus the suffix gives
        // just " [button]". Trim then removes the leading space.
        if (button != null) what += button.isEnabled ? " [button]" : " [button, disabled]";
        if (what != null) Console.WriteLine($"{path}: {what.Trim()}");
        foreach (var child in Children(go)) Show(child, path + "/" + child.name);
    }
}
