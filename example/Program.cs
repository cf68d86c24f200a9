/*
 * The start: opens the scene named by the first argument (TitleScreen if none), then runs one
 * command a line from standard input until it ends. The log goes to standard error.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// The scene name is checked against Scenes.Names before Boot, so a mistyped argument opens
    /// TitleScreen rather than a scene no builder has a case for.
    /// </summary>
    public static void Main(string[] args)
    {
        string first = args.Length > 0 ? args[0] : "TitleScreen";
        if (!Scenes.Names.Contains(first))
        {
            Console.WriteLine("unknown scene " + first + "; opening TitleScreen");
            first = "TitleScreen";
        }
        Scenes.Boot(first);
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene " + scene.name);
        EngineHost.Frame();

        string line;
        // Reading stops when ReadLine returns null at end of input. Every other line, blank ones
        // included, goes to Commands.Run, whose replies go to standard output.
        while ((line = Console.ReadLine()) != null)
            Commands.Run(line, Console.Out);
    }
}

// The typed commands: wait, press, release, stick, key, keyup, axis, touch, part and show.
public static class Commands
{
    /// <summary>
    /// Words are split on spaces with empties dropped, so a blank line does nothing and runs of
    /// spaces collapse to one. Each case's when clause checks the word count, and a count that fits
    /// no case falls to default as an unknown command: "press 0" is one.
    /// </summary>
    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string rest = string.Join(" ", words.Skip(1));
        bool ok = true;
        switch (words[0])
        {
            // Each second is 50 frames, rounded to the nearest whole frame. "wait 0.5" runs 25
            // frames, "wait 0.005" runs none, and a negative or NaN time runs none.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                for (int i = 0; i < Math.Round(seconds * 50); i++)
                    EngineHost.Frame();
                break;
            // Both labels share this body. words[1] is the pad index, and words[2] is matched to
            // InputControlType ignoring case. Press sets 1 and release sets 0.
            case "press" when words.Length == 3:
            case "release" when words.Length == 3:
                ok = SetControl(words[1], words[2], words[0] == "press" ? 1 : 0);
                break;
            case "stick" when words.Length == 5:
                // The third word prefixes StickX and StickY, so "stick 0 left 0.5 -1" sets
                // LeftStickX to 0.5 and LeftStickY to -1. && stops at the first failure, so a good
                // X with a bad Y leaves X set and still reports failure.
                ok = SetControl(words[1], words[2] + "StickX", Number(words[3])) && SetControl(words[1], words[2] + "StickY", Number(words[4]));
                break;
            case "key" when words.Length > 1:
            case "keyup" when words.Length > 1:
                // The rest of the line, rejoined with single spaces, is the key name, so a name
                // with spaces passes whole.
                Input.SetKey(rest, words[0] == "key");
                break;
            // The last word is the value and every word between is the axis name. A last word that
            // is not a number fails the guard and reaches default.
            case "axis" when words.Length > 2 && !float.IsNaN(Number(words[^1])):
                Input.SetAxis(string.Join(" ", words.Skip(1).SkipLast(1)), Number(words[^1]));
                break;
            case "touch" when words.Length == 3:
                // The names here can't hold spaces, since exactly three words are required.
                ok = EngineHost.Touch(Find(words[1]), Find(words[2]));
                break;
            case "part" when words.Length == 3:
                ok = EngineHost.Part(Find(words[1]), Find(words[2]));
                break;
            case "show" when words.Length == 1:
                output.WriteLine(string.Join(", ", All().Where(o => o.activeInHierarchy).Select(o => o.name)));
                break;
            // With arguments, the whole rest is one object name, so "show Main Camera" finds the
            // camera.
            case "show":
                ok = Show(Find(rest), output);
                break;
            default:
                output.WriteLine("unknown command: " + line);
                return;
        }
        if (!ok)
            output.WriteLine("no such pad, control or object (with a collider): " + rest);
    }

    /// <summary>
    /// NaN marks a failed parse for callers, so the word NaN itself also counts as a failure.
    /// </summary>
    static float Number(string word) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : float.NaN;

    /// <summary>
    /// The pad must parse as an index below Devices.Count, which is 0 to 3 after Boot attaches four
    /// pads.
    /// </summary>
    static bool SetControl(string pad, string control, float value)
    {
        if (!int.TryParse(pad, out int p) || p < 0 || p >= InputManager.Devices.Count || float.IsNaN(value)
            || !Enum.TryParse(control, true, out InputControlType type))
            return false;
        InputManager.Devices[p].SetControl(type, value);
        return true;
    }

    // Every object, inactive ones too, active ones first.
    static GameObject[] All() => Resources.FindObjectsOfTypeAll<GameObject>().OrderBy(o => !o.activeInHierarchy).ToArray();

    /// <summary>
    /// This is an exact, case-sensitive match. Among duplicates an active object wins, and null
    /// means there is none.
    /// </summary>
    public static GameObject Find(string name) => All().FirstOrDefault(o => o.name == name);

    /// <summary>
    /// Each component but Transform is printed on one line with its public instance fields and
    /// readable, non-indexed properties. Members declared on Component or its bases, such as name
    /// and transform, are left out, and so are the methods that GetMembers also returns.
    /// </summary>
    static bool Show(GameObject go, TextWriter output)
    {
        if (go == null)
            return false;
        output.WriteLine($"{go.name} active {go.activeInHierarchy} position {go.transform.position} angle {go.transform.eulerAngles.z:0.##}");
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Transform)
                continue;
            var values = c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.DeclaringType.IsSubclassOf(typeof(Component)) && m.DeclaringType != typeof(Component)
                    && (m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0 && p.CanRead && p.Name != "isActiveAndEnabled"))
                .Select(m => m.Name + " " + Format(m));
            output.WriteLine($"  {c.GetType().Name}: {string.Join(", ", values)}");

            // This is a local function so it can read c. Unity objects print by name, collections
            // print as bracketed items, and floats print with up to three decimals (1.23456 gives
            // 1.235).
            string Format(MemberInfo m)
            {
                try
                {
                    object value = m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c);
                    if (value is UnityEngine.Object o)
                        return o == null ? "null" : o.name;
                    // A string is IEnumerable too, so it is excluded here to print as text rather
                    // than as characters.
                    if (value is IEnumerable list && !(value is string))
                        return "[" + string.Join(" ", list.Cast<object>().Select(v => v is UnityEngine.Object u ? (u != null ? u.name : "null") : v?.ToString() ?? "null")) + "]";
                    return value is float v ? v.ToString("0.###", CultureInfo.InvariantCulture) : value?.ToString().Replace("\n", "\\n") ?? "null";
                }
                catch (TargetInvocationException)
                {
                    // Reflection wraps an exception from a property getter in
                    // TargetInvocationException. That member shows ?, and the remaining members
                    // still print.
                    return "?";
                }
            }
        }
        return true;
    }
}
