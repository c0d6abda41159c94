// The start: does the engine's part. Loads the scene named on the command line, then reads commands
// from standard input, one a line, and turns them into input and frames (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Play
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Main(string[] args)
    {
        Scenes.Register();
        if (args.Length > 0)
            Execute("scene " + args[0]);
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line);
    }

    static void Execute(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#"))
            return;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        try
        {
            if (Act(words, rest))
                Engine.Frame();
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Error: bad or missing value in '" + line + "'");
        }
        catch (ArgumentException e)
        {
            Console.WriteLine("Error: " + e.Message);
        }
    }

    // Carries out one command; true when a frame is to run after it.
    static bool Act(string[] words, string rest)
    {
        switch (words[0])
        {
            case "scene":
                // Loaded at once, so that its first frame (Start) has run before the next command.
                SceneManager.LoadScene(rest);
                SceneManager.LoadPending();
                return true;
            case "wait":
                int frames = (int)Math.Round(float.Parse(words[1], Invariant) / Time.deltaTime);
                for (int i = 0; i < frames; i++)
                    Engine.Frame();
                return false;
            case "key":
                KeyCode[] keys = words.Skip(1).Select(key => Enum.GetNames<KeyCode>().Contains(key) ? Enum.Parse<KeyCode>(key) : throw new ArgumentException("no key " + key)).ToArray();
                foreach (KeyCode key in keys)
                    Input.Press(key);
                return true;
            case "mouse":
                Input.Move(float.Parse(words[1], Invariant), float.Parse(words[2], Invariant));
                return true;
            case "scroll":
                Input.Scroll(float.Parse(words[1], Invariant));
                return true;
            case "click":
                Input.Click();
                return true;
            case "call":
                Call(Find(words[1]), words[2]);
                return true;
            case "type":
                Component<TMP_InputField>(Find(words[1])).text = rest.Substring(words[1].Length).Trim();
                return true;
            case "select":
                Component<TMP_Dropdown>(Find(words[1])).value = int.Parse(words[2], Invariant);
                return true;
            case "show":
                foreach (GameObject root in Engine.SceneRoots)
                    Show(root, root.name);
                return false;
            case "inspect":
                Inspect(Find(rest));
                return false;
            case "friend-invite":
                Steamworks.SteamService.FriendInvites(rest);
                return true;
            case "friend-join":
                return Steamworks.SteamService.FriendJoins(rest) ? true : throw new ArgumentException("you are in no lobby");
            case "friend-start":
                return Steamworks.SteamService.FriendStarts(rest) ? true : throw new ArgumentException(rest + " has no lobby");
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    // A scene object's GameObject by name, active or not, first match.
    static GameObject Find(string name)
    {
        foreach (GameObject root in Engine.SceneRoots)
        {
            GameObject found = Find(root, name);
            if (found != null)
                return found;
        }
        throw new ArgumentException("no object " + name);
    }

    static GameObject Find(GameObject go, string name)
    {
        if (go.name == name)
            return go;
        return Engine.Children(go).Select(child => Find(child, name)).FirstOrDefault(found => found != null);
    }

    static T Component<T>(GameObject go)
    {
        T found = go.GetComponent<T>();
        return found != null ? found : throw new ArgumentException(go.name + " has no " + typeof(T).Name);
    }

    // As a button's OnClick set in a scene: a public method without parameters on a component.
    static void Call(GameObject go, string method)
    {
        foreach (Component c in Engine.ComponentsOf(go))
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            if (m != null)
            {
                Engine.Call(() => m.Invoke(c, null));
                return;
            }
        }
        throw new ArgumentException(go.name + " has no public method " + method);
    }

    static void Show(GameObject go, string path)
    {
        if (!go.activeInHierarchy)
            return;
        TMP_Text text = go.GetComponent<TMP_Text>();
        if (text != null && text.enabled)
            Console.WriteLine(path + ": " + text.text.Replace("\n", "\\n"));
        foreach (GameObject child in Engine.Children(go))
            Show(child, path + "/" + child.name);
    }

    static void Inspect(GameObject go)
    {
        Console.WriteLine(go.name + (go.activeSelf ? "" : " (inactive)") + " at " + go.transform.position + " forward " + go.transform.forward);
        foreach (GameObject child in Engine.Children(go))
            Console.WriteLine("  child " + child.name + (child.activeSelf ? "" : " (inactive)"));
        foreach (Component c in Engine.ComponentsOf(go).Where(c => !(c is Transform)))
        {
            StringBuilder line = new StringBuilder("  " + c.GetType().Name + ":");
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        line.Append(" " + f.Name + "=" + Describe(f.GetValue(c)));
            Console.WriteLine(line);
        }
    }

    static string Describe(object value)
    {
        if (value is UnityEngine.Object o)
            return o ? o.name : "null";
        if (value is System.Collections.IEnumerable list && !(value is string))
            return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
        if (value is IFormattable f)
            return f.ToString(null, Invariant);
        return value == null ? "null" : value is string s ? "\"" + s.Replace("\n", "\\n") + "\"" : value.ToString();
    }
}
