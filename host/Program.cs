// The app's start: does the engine's part for InterfaceClass and no more. It loads a scene (MainManager,
// the menu; a GameManagerNN calculation screen through GameManagerHelper; or any script of the app by type
// name), runs frames until nothing is pending, then reads commands from the input:
//   tree | click <target> | type <target> <text> | escape | quit
// A target is a '/' path from a root object (quoted if it has spaces) or #id as printed by tree.
// SceneManager.LoadScene or Application.Quit ends the run.
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal static class Program
{
    private static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "MainManager";
        Assembly app = Assembly.Load("InterfaceClass");
        string script = scene;
        // A name such as GameManager61 is not loaded as a script of its own: GameManagerHelper is
        // loaded instead, and its static ScriptName field is set before the component is added, so
        // the helper can read it from its first frame on. If the helper type is absent, the lookup
        // below fails and reports GameManagerHelper.
        if (Regex.IsMatch(scene, "^GameManager[0-9]+$"))
        {
            script = "GameManagerHelper";
            Type helper = app.GetType(script);
            if (helper != null)
            {
                helper.GetField("ScriptName").SetValue(null, scene);
            }
        }
        // Either the short or the full type name matches, but only MonoBehaviour types qualify;
        // the first match in GetTypes order wins.
        Type type = Array.Find(app.GetTypes(), t => (t.Name == script || t.FullName == script) && typeof(MonoBehaviour).IsAssignableFrom(t));
        if (type == null)
        {
            Console.Error.WriteLine("No script " + script + " in InterfaceClass (its file may not compile yet).");
            return 1;
        }
        // Settle runs the new script's Start, coroutines and anything else it queues before the
        // first command is read.
        new GameObject(script).AddComponent(type);
        Settle();
        string line;
        while (!Ended() && (line = Console.ReadLine()) != null)
        {
            string rest = line.Trim();
            string command = Next(ref rest);
            // The target word is taken from rest here, so for "type" rest then holds only the
            // text. If nothing matches, Resolve has already printed "no object"; the case below
            // then does nothing, but frames still run.
            GameObject target = command == "click" || command == "type" ? Resolve(Next(ref rest)) : null;
            switch (command)
            {
                case "tree":
                    foreach (GameObject root in EngineLoop.Roots)
                    {
                        Print(root.transform, "");
                    }
                    // "tree", the empty line and unknown commands change nothing, so they skip
                    // Settle.
                    continue;
                case "click":
                    if (target != null && !Click(target))
                    {
                        Console.WriteLine("nothing to click there");
                    }
                    break;
                case "type":
                    InputField field = target == null ? null : Find<InputField>(target);
                    if (field != null)
                    {
                        // The whole remainder, spaces included, becomes the text: "type Panel/Name
                        // hello world" sets "hello world". Invoking onEndEdit afterwards reaches
                        // listeners that wait for the end of editing, as a user finishing the
                        // field would.
                        field.text = rest;
                        field.onEndEdit.Invoke(field.text);
                    }
                    else if (target != null)
                    {
                        Console.WriteLine("no InputField there");
                    }
                    break;
                case "escape":
                    EngineLoop.PressKey(KeyCode.Escape);
                    break;
                case "quit":
                    EngineLoop.Pause();
                    return 0;
                case "":
                    continue;
                default:
                    Console.WriteLine("commands: tree | click <target> | type <target> <text> | escape | quit");
                    continue;
            }
            Settle();
        }
        // The input ran out without a scene load or quit having been requested, so the engine is
        // paused just as "quit" pauses it.
        if (!Ended())
        {
            EngineLoop.Pause();
        }
        return 0;
    }

    private static bool Ended()
    {
        return EngineLoop.RequestedScene != null || EngineLoop.QuitRequested;
    }

    // Runs one frame, then more while anything is pending (Start, coroutines, Invoke, tweens, Destroy).
    private static void Settle()
    {
        // This is a do-while, so at least one frame runs even when nothing is pending.
        do
        {
            EngineLoop.RunFrame();
        }
        while (EngineLoop.HasPendingWork && !Ended());
    }

    private static string Next(ref string rest)
    {
        // A quoted word ends at the closing quote; for example, rest "\"Canvas/My Panel\" hi"
        // gives end 16, the word Canvas/My Panel and rest "hi". Quote the whole path: with "\"My
        // Panel\"/Row" the part after the quote stays in rest. With no closing quote or space, all
        // of rest becomes the word.
        int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
        string word = end < 0 ? rest.Trim('"') : rest.Substring(0, end + (rest.StartsWith("\"") ? 1 : 0)).Trim('"');
        rest = end < 0 ? "" : rest.Substring(end + 1).TrimStart();
        return word;
    }

    private static GameObject Resolve(string target)
    {
        GameObject found = null;
        foreach (GameObject root in EngineLoop.Roots)
        {
            // The ?? operator skips the search once a root has matched, so the first match in root
            // order is kept.
            found = found ?? (target.StartsWith("#") ? ById(root.transform, target.Substring(1)) : ByPath(root.transform, target.Split('/'), 0));
        }
        if (found == null)
        {
            Console.WriteLine("no object " + target);
        }
        return found;
    }

    private static GameObject ById(Transform t, string id)
    {
        // The search is depth-first, parent before children, and the first object whose id text
        // matches wins.
        GameObject found = t.gameObject.id.ToString() == id ? t.gameObject : null;
        for (int i = 0; found == null && i < t.childCount; i++)
        {
            found = ById(t.GetChild(i), id);
        }
        return found;
    }

    private static GameObject ByPath(Transform t, string[] path, int at)
    {
        // Each path part must equal the name at its depth, starting with the root's own name.
        // Siblings with the same name are tried in turn until one leads to the full path.
        if (t.name != path[at])
        {
            return null;
        }
        GameObject found = at == path.Length - 1 ? t.gameObject : null;
        for (int i = 0; found == null && i < t.childCount; i++)
        {
            found = ByPath(t.GetChild(i), path, at + 1);
        }
        return found;
    }

    // A click: pointer up, then the Button's onClick or the Toggle's switch (a toggle in a group stays on).
    private static bool Click(GameObject target)
    {
        bool clicked = false;
        // The component list is copied first, because a handler may add or remove components
        // during the click.
        foreach (Component c in target.components.ToArray())
        {
            if (c is IPointerUpHandler handler)
            {
                handler.OnPointerUp(new PointerEventData());
            }
            if (c is Button button)
            {
                button.onClick.Invoke();
            }
            if (c is Toggle toggle)
            {
                // A toggle in a group is set on, and a lone toggle flips; for example, on with no
                // group becomes off.
                toggle.isOn = !toggle.isOn || toggle.group != null;
            }
            // Any pointer-up handler, Button or Toggle counts as clickable; a component that is
            // several of these gets each action.
            clicked |= c is IPointerUpHandler || c is Button || c is Toggle;
        }
        return clicked;
    }

    private static T Find<T>(GameObject target) where T : Component
    {
        return (T)target.components.Find(c => c is T);
    }

    private static void Print(Transform t, string indent)
    {
        // A line looks like "#12 Title Text:\"Hello\"". Newlines in a Text are escaped so each
        // object keeps to one line.
        string line = indent + "#" + t.gameObject.id + " " + t.name + (t.gameObject.activeSelf ? "" : " (inactive)");
        foreach (Component c in t.gameObject.components)
        {
            line += c is Text text ? " Text:\"" + text.text.Replace("\n", "\\n") + "\""
                : c is InputField input ? " InputField:\"" + input.text + "\""
                : c is Toggle toggle ? " Toggle:" + (toggle.isOn ? "on" : "off")
                : c is Dropdown dropdown ? " Dropdown:" + dropdown.value + "[" + string.Join("|", dropdown.options.ConvertAll(o => o.text)) + "]"
                : c is Button ? " Button"
                : c is Image image && image.sprite != null ? " Image:" + image.sprite.name
                : c is Transform || c is Graphic ? "" : " " + c.GetType().Name;
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), indent + "  ");
        }
    }
}
