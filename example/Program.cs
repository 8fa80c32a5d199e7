// The start. It stands in for the Unity player, which cannot be had here, and does the host's part and no more:
// `dotnet run --project example -- <Screen>` builds that screen as its scene would (Scenes.cs), activates it, runs
// a frame and prints every active text; then it reads commands from standard input, one a line, runs a frame after
// each, and prints what changed. The commands are listed in README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Used for every reflective lookup, so that commands can reach private, static and instance
    /// members alike.
    /// </summary>
    private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
    /// <summary>
    /// The current screen's root; Resolve starts its paths here, and Open and FollowScene replace
    /// it.
    /// </summary>
    private static MonoBehaviour screen;
    /// <summary>
    /// The number of loaded scenes already accounted for; FollowScene compares it with
    /// SceneManager.loaded.Count to notice a scene loaded since.
    /// </summary>
    private static int scenesSeen;
    /// <summary>
    /// The texts printed last time, keyed by object path; Print compares against it so that only
    /// new or changed texts are printed.
    /// </summary>
    private static Dictionary<string, string> shown = new Dictionary<string, string>();
    /// <summary>
    /// Objects active at the last print, and every object that existed then; an object created
    /// since is not in known, so its appearance is not reported as shown.
    /// </summary>
    private static HashSet<GameObject> wasActive = new HashSet<GameObject>(), known = new HashSet<GameObject>();

    public static int Main(string[] args)
    {
        // Exit code 2 and the usage text when no screen is named or the name maps to no screen.
        if (args.Length == 0 || Scenes.ScreenOf(args[0]) == null)
        {
            Console.WriteLine("usage: dotnet run --project example -- <Screen>\nscreens: " + string.Join(", ", Scenes.Screens));
            return 2;
        }
        // The screen is built and all its texts are printed before any command is read.
        Open(args[0]);
        Print(true);
        string line;
        // Reads until end of input; blank lines and lines starting with # are skipped, so a
        // commented script can be piped in.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // The scene count before the command decides below between a full print (a scene was
            // loaded) and a changes-only print.
            int scenes = SceneManager.loaded.Count;
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                // Methods run through reflection throw TargetInvocationException; unwrapping shows
                // the game code's own exception. An error is printed and the loop goes on to the
                // next line.
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                // Any value of EXAMPLE_TRACE, even an empty one, adds the stack trace.
                if (Environment.GetEnvironmentVariable("EXAMPLE_TRACE") != null) Console.WriteLine(e.StackTrace);
            }
            // Runs even after an error, because the command may have loaded a scene before it
            // threw.
            FollowScene();
            // A new scene is printed whole.
            Print(scenes != SceneManager.loaded.Count);
        }
        return 0;
    }

    private static void Open(string name)
    {
        // The gift screen shows the award that HandleAward handled; with none, its Start has nothing to show.
        if (name == "ManagerGift" && HandleAward.set1 == null)
        {
            // Nothing is built, so the previous screen stays current.
            Console.WriteLine("(no award has been handled yet: set GAMESTATE.award, call HandleAward OK_Start, then load ManagerGift)");
            return;
        }
        // Build loads a scene, so the count is taken afterwards; otherwise FollowScene would
        // rebuild the screen that was just opened.
        screen = Scenes.Build(name);
        scenesSeen = SceneManager.loaded.Count;
    }

    // A scene that the code asked for replaces the screen when it is one of these screens.
    private static void FollowScene()
    {
        // Only scenes loaded after the last one seen count; when several were loaded, only the
        // last is followed.
        if (scenesSeen >= SceneManager.loaded.Count) return;
        string scene = SceneManager.loaded.Last();
        scenesSeen = SceneManager.loaded.Count;
        // ScreenOf maps Clan to ClanHomeManager; any other scene outside the list is reported
        // instead of opened.
        string next = Scenes.ScreenOf(scene);
        if (next != null)
            screen = Scenes.Open(next);
        else
            Console.WriteLine("(the " + scene + " scene is not among these screens; `load <Screen>` opens one)");
    }

    // Runs the command, then a frame.
    private static void Run(string line)
    {
        // Splits into at most three words, so everything after the target stays in rest, spaces
        // included: "type nameSearch my clan" gives rest "my clan".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // A one-word command leaves target null and rest empty.
        string command = words[0], target = words.Length > 1 ? words[1] : null, rest = words.Length > 2 ? words[2] : "";
        switch (command)
        {
            case "click":
                // The target may resolve to a GameObject or to any Component; AsObject reaches the
                // GameObject either way.
                var button = AsObject(Resolve(target)).GetComponent<Button>();
                // A tap is refused as it would be for a player: no Button, a Button that is
                // inactive or disabled, or one that is not interactable.
                if (button == null || !button.isActiveAndEnabled || !button.interactable)
                    Console.WriteLine("(" + target + " cannot be tapped: " + (button == null ? "no button" : button.interactable ? "not shown" : "disabled") + ")");
                else
                    button.onClick.Invoke();
                break;
            case "type":
                var field = AsObject(Resolve(target)).GetComponent<InputField>();
                // The text is set and then onEndEdit is raised with the same string, as when a
                // player finishes typing.
                field.text = rest;
                field.onEndEdit.Invoke(rest);
                break;
            case "press":
                // Only the PointerDown entries of the target's EventTrigger run, each with an
                // empty event data; a target without an EventTrigger throws and is reported as an
                // error.
                foreach (var entry in AsObject(Resolve(target)).GetComponent<EventTrigger>().triggers.Where(e => e.eventID == EventTriggerType.PointerDown))
                    entry.callback.Invoke(new BaseEventData());
                break;
            case "key":
                // The key name is matched case-insensitively to a KeyCode and passed into the
                // frame; the return skips the second frame at the end.
                Engine.Frame((KeyCode)Enum.Parse(typeof(KeyCode), target, true));
                return;
            // Nothing but the frame below.
            case "frame":
                break;
            case "call":
                Call(target, rest);
                break;
            case "set":
                Set(target, rest);
                break;
            case "pref":
                // rest must be an integer in invariant-culture form; "pref Level1 3" stores 3
                // under Level1.
                PlayerPrefs.SetInt(target, int.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "load":
                // Open records the new scene count, so FollowScene leaves it alone; the changed
                // count still makes Main print the new screen whole.
                Open(target);
                break;
            case "show":
                Print(true);
                break;
            default:
                // An unknown command lists the commands and returns without running a frame.
                Console.WriteLine("commands: click, type, press, key, frame, call, set, pref, load, show");
                return;
        }
        // Every other command ends with one frame, so the game can react before Main prints.
        Engine.Frame();
    }

    private static GameObject AsObject(object o)
    {
        // Any value that is neither a GameObject nor a Component fails the cast and is reported as
        // an error.
        return o as GameObject ?? ((Component)o).gameObject;
    }

    private static void Call(string target, string rest)
    {
        // For a static class the owner is null, and only static methods can then be invoked.
        object owner = Resolve(target, out Type type);
        string[] parts = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string name = parts[0];
        string argText = parts.Length > 1 ? parts[1].Trim() : "";
        // Text starting with { or [ is one JSON argument, spaces included; otherwise arguments are
        // split on spaces: "Give 3 gold" gives ["3", "gold"].
        string[] args = argText.Length == 0 ? new string[0]
            : argText.StartsWith("{") || argText.StartsWith("[") ? new[] { argText } : argText.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Overloads are tried in the order reflection returns them; the first one whose arity fits
        // and whose arguments all convert is invoked.
        foreach (var method in type.GetMethods(All).Where(m => m.Name == name))
        {
            var ps = method.GetParameters();
            // The argument count must lie between the number of required parameters and the total;
            // missing trailing parameters take their default values.
            if (args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional)) continue;
            object[] values;
            try
            {
                // Any conversion error skips this overload instead of failing the command.
                values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            }
            catch (Exception)
            {
                continue;
            }
            // A static method is invoked with a null target.
            object result = method.Invoke(method.IsStatic ? null : owner, values);
            // A void method prints nothing; any other prints its result, null included, after "=".
            if (method.ReturnType != typeof(void)) Console.WriteLine("= " + Show(result));
            return;
        }
        // Reached only when no overload matched both in count and in conversion.
        throw new ArgumentException("no method " + name + " on " + type.Name + " taking " + args.Length + " arguments");
    }

    private static void Set(string path, string value)
    {
        // Everything before the last dot resolves to the owner, and the last segment names the
        // member: "GAMESTATE.award" sets award on the GAMESTATE class or its instance.
        int dot = path.LastIndexOf('.');
        object owner = Resolve(path.Substring(0, dot), out Type type);
        string name = path.Substring(dot + 1);
        // A field is preferred; a property is looked up only when no field has that name.
        var field = type.GetField(name, All);
        if (field != null)
            field.SetValue(owner, Convert(value, field.FieldType));
        else
        {
            var property = type.GetProperty(name, All);
            property.SetValue(owner, Convert(value, property.PropertyType));
        }
    }

    private static object Resolve(string path)
    {
        // Used where only the object matters, not its type.
        return Resolve(path, out _);
    }

    // A path of serialized field names from the screen, [i] for elements; or one that starts with a class name: then
    // that class's object in the scene, or its Instance, or its static members.
    private static object Resolve(string path, out Type type)
    {
        string[] segments = path.Split('.');
        object current = screen;
        type = screen?.GetType();
        int i = 0;
        // The first segment without its index; when the screen has no member of that name, or
        // there is no screen, the segment is taken as a class name.
        string head = segments[0].Split('[')[0];
        if (head.Length > 0 && (screen == null || Member(type, head) == null))
        {
            // For a class, the search is: its component in the scene, else its Instance; for a
            // static class current stays null and type stays the class, so its static members are
            // read with a null target.
            type = FindType(head);
            current = Instance(type);
            if (current != null) type = current.GetType();
            i = 1;
        }
        for (; i < segments.Length; i++)
        {
            // Empty segments are skipped, so a doubled or trailing dot is ignored.
            if (segments[i].Length == 0) continue;
            string[] pieces = segments[i].Split('[');
            var member = Member(type, pieces[0]) ?? throw new ArgumentException("no field " + pieces[0] + " on " + type.Name);
            // For static members current may be null, since the target is not used.
            current = member is FieldInfo f ? f.GetValue(current) : ((PropertyInfo)member).GetValue(current);
            foreach (var index in pieces.Skip(1))
                current = ((IList)current)[int.Parse(index.TrimEnd(']'))];
            // A null midway ends the path with a named error rather than a later
            // NullReferenceException.
            if (current == null) throw new ArgumentException(path + " is empty");
            // The runtime type drives the next lookup, so fields declared on a subclass are
            // reachable through a field of a base type.
            type = current.GetType();
        }
        return current;
    }

    private static MemberInfo Member(Type type, string name)
    {
        // Walks the base types one by one with DeclaredOnly, because reflection on a derived type
        // does not return private members declared on its base classes.
        for (Type t = type; t != null; t = t.BaseType)
        {
            // At each level a field wins over a property, and the nearest type wins over its
            // bases.
            MemberInfo m = (MemberInfo)t.GetField(name, All | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, All | BindingFlags.DeclaredOnly);
            if (m != null) return m;
        }
        return null;
    }

    private static Type FindType(string name)
    {
        // Only the assembly holding GAMESTATE is searched, by simple name; if two types share the
        // name, the first one returned wins.
        return typeof(GAMESTATE).Assembly.GetTypes().FirstOrDefault(t => t.Name == name)
            ?? throw new ArgumentException("no field or class named " + name);
    }

    // The class's object in the scene (an active one first), else its Instance; null for a static class.
    private static object Instance(Type type)
    {
        // Components are searched among the engine's objects, active ones ordered first, so an
        // active instance wins over an inactive one.
        if (typeof(Component).IsAssignableFrom(type))
        {
            var found = Engine.Objects.OrderBy(o => o.activeInHierarchy ? 0 : 1).Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
            if (found != null) return found;
        }
        // A static property named Instance is tried first, then a field named instance.
        var instance = type.GetProperty("Instance", All) ?? (MemberInfo)type.GetField("instance", All);
        if (instance is PropertyInfo p) return p.GetValue(null);
        // Neither was found: null, the case of a static class.
        return (instance as FieldInfo)?.GetValue(null);
    }

    private static object Convert(string text, Type type)
    {
        // Conversion by target type: strings unchanged, enums by name ignoring case, DateTime in
        // invariant culture read as UTC, primitives through ChangeType ("1.5" to float), and
        // anything else as JSON.
        if (type == typeof(string)) return text;
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        if (type.IsPrimitive) return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        return JsonConvert.DeserializeObject(text, type);
    }

    private static string Show(object value)
    {
        // Unity objects are shown by type and name rather than serialized.
        if (value is UnityEngine.Object o) return value.GetType().Name + " " + o.name;
        // Strings and primitives print through ToString; other values, lists and classes included,
        // print as JSON.
        return value == null ? "null" : value is string || value.GetType().IsPrimitive ? value.ToString() : JsonConvert.SerializeObject(value);
    }

    // Every active text, by the path of its object in the scene.
    private static Dictionary<string, string> Texts()
    {
        var texts = new Dictionary<string, string>();
        // Only texts on active objects count, and only when the Text component is enabled and its
        // string is not empty.
        foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var text = go.GetComponent<Text>();
            if (text == null || !text.enabled || string.IsNullOrEmpty(text.text)) continue;
            string path = PathOf(go);
            string key = path;
            // Texts that share a path get " #2", " #3" in the order Engine.Objects yields them:
            // two "Canvas/Label" texts become "Canvas/Label" and "Canvas/Label #2".
            for (int n = 2; texts.ContainsKey(key); n++) key = path + " #" + n;
            texts[key] = text.text;
        }
        return texts;
    }

    private static string PathOf(GameObject go)
    {
        string path = go.name;
        // Names are joined with "/" from the root down to the object itself.
        for (var t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
        return path;
    }

    private static void Print(bool all)
    {
        var now = Texts();
        var objects = Engine.Objects.ToList();
        var active = new HashSet<GameObject>(objects.Where(o => o.activeInHierarchy));
        // In changes-only mode, visibility changes are printed before the texts.
        if (!all)
        {
            // An object shown or hidden is told once, by the highest object that changed.
            foreach (var go in objects)
            {
                var parent = go.transform.parent?.gameObject;
                bool was = wasActive.Contains(go), isNow = active.Contains(go);
                // An object is reported only if it existed at the last print and its parent kept
                // its active state: hiding a panel prints the panel, not every child that turned
                // inactive with it.
                if (was != isNow && known.Contains(go) && (parent == null || wasActive.Contains(parent) == active.Contains(parent)))
                    Console.WriteLine("  " + PathOf(go) + (isNow ? ": (shown)" : ": (hidden)"));
            }
        }
        // A full print lists every text; otherwise only new texts and changed values are printed.
        // A text that disappeared is not printed.
        foreach (var pair in now)
            if (all || !shown.TryGetValue(pair.Key, out var was) || was != pair.Value)
                Console.WriteLine("  " + pair.Key + ": " + pair.Value);
        // This snapshot becomes the baseline for the next changes-only print.
        shown = now;
        wasActive = active;
        known = new HashSet<GameObject>(objects);
    }
}
