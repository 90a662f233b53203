/*
 * Reads commands from standard input and carries each out against the objects of the loaded scene,
 * printing what comes of it. Main registers the scenes, loads "Menu" and passes every line to
 * Commands.Run, which splits the line into tokens and dispatches on the first one. Controls are
 * reached by object name through Find and Use, which print why an object can't be used and give
 * null instead. The set and call commands reach instance members by reflection, with Convert
 * turning text into the needed type and Format printing results. Parse and lookup errors print one
 * error line instead of ending the loop.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: builds the scenes, starts on "Menu", and reads one command a line from
/// standard input until it ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        StandInEngine.Load("Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Echoing piped input puts each command into the transcript just above its output;
            // blank lines are not echoed but still reach Run, which returns at once when they give
            // no tokens.
            if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line);
            Commands.Run(line);
        }
    }
}

/// <summary>The typed commands of shared/JOBS.md.</summary>
public static class Commands
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Run(string line)
    {
        // A double-quoted run becomes one token without its quotes, and anything else splits on
        // whitespace, so `type NickName "Big Al"` gives ["type", "NickName", "Big Al"]; an
        // unclosed quote stays part of its token.
        string[] a = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (a.Length == 0) return;
        // A missing argument (a[1] on a one-word line) throws IndexOutOfRangeException, and bad
        // numbers or enum names throw FormatException or ArgumentException; all of these are
        // caught below, while other exception types leave Run.
        try
        {
            switch (a[0])
            {
                case "load": StandInEngine.Load(a[1]); break;
                // With no count one frame runs; "wait 0" or a negative count runs none.
                case "wait": for (int i = a.Length > 1 ? int.Parse(a[1]) : 1; i > 0; i--) StandInEngine.Frame(); break;
                // Use has already printed why the button can't be used when it gives null, so the
                // ?. just skips the click.
                case "click": Use<Button>(a[1])?.onClick.Invoke(); break;
                // Everything after the name is rejoined with single spaces, so `type N a   b` sets
                // "a b".
                case "type": { var field = Use<InputField>(a[1]); if (field) field.text = string.Join(" ", a.Skip(2)); break; }
                case "slide": { var slider = Use<Slider>(a[1]); if (slider) slider.value = Number(a[2]); break; }
                // Only the exact word "on" turns the toggle on; any other word, including "On",
                // turns it off.
                case "toggle": { var toggle = Use<Toggle>(a[1]); if (toggle) toggle.isOn = a[2] == "on"; break; }
                case "pick": { var dropdown = Use<Dropdown>(a[1]); if (dropdown) dropdown.value = int.Parse(a[2]); break; }
                // The key name is matched ignoring case, so "escape" and "Escape" give the same
                // KeyCode.
                case "key": Input.PressKey(Enum.Parse<KeyCode>(a[1], true)); break;
                case "touch": Input.AddTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(Number(a[1]), Number(a[2])) }); break;
                case "set": Set(a[1], a[2], string.Join(" ", a.Skip(3))); break;
                case "call": Call(a[1], a[2], a.Skip(3).ToArray()); break;
                case "destroy": { var g = Find(a[1]); if (g) Object.DestroyImmediate(g); break; }
                case "show": Show(); break;
                case "inspect": Inspect(a[1]); break;
                default: Console.WriteLine("unknown command: " + a[0]); break;
            }
        }
        catch (Exception e) when (e is TargetInvocationException || e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidCastException)
        {
            // For a TargetInvocationException from call or set this prints the invoked member's
            // own exception rather than the reflection wrapper.
            Exception cause = e.InnerException ?? e;
            Console.WriteLine("error: " + cause.GetType().Name + ": " + cause.Message);
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>The object of that name in the loaded scene, an active one first.</summary>
    public static GameObject Find(string name)
    {
        // OrderBy is stable, so active objects come first and scene order is kept within each
        // group; of the several "ButtonBack" objects in Menu, the one under the shown panel wins.
        GameObject g = StandInEngine.SceneObjects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (!g) Console.WriteLine("no object named " + name);
        return g;
    }

    /// <summary>
    /// Checks run in order: no object, no such component, object hidden, control not interactable.
    /// When the object is missing, g and control are both null, no branch prints and the else
    /// returns null, because Find has already printed the reason.
    /// </summary>
    static T Use<T>(string name) where T : Selectable
    {
        GameObject g = Find(name);
        T control = g ? g.GetComponent<T>() : null;
        if (g && !control) Console.WriteLine(name + " has no " + typeof(T).Name);
        else if (control && !g.activeInHierarchy) Console.WriteLine(name + " is not shown");
        else if (control && !control.interactable) Console.WriteLine(name + " is not interactable");
        else return control;
        return null;
    }

    static Component Part(string name, string componentName)
    {
        GameObject g = Find(name);
        // The component is matched by its short type name, so "Slider" finds
        // UnityEngine.UI.Slider; if several match, the first the object lists is used.
        Component c = g ? g.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == componentName) : null;
        if (g && !c) Console.WriteLine(name + " has no " + componentName);
        return c;
    }

    static void Set(string name, string member, string value)
    {
        // The member is written as Component.member, e.g. "UIMenuManager.startMoney"; without a
        // dot parts[1] throws IndexOutOfRangeException, and anything after a second dot is
        // ignored.
        string[] parts = member.Split('.');
        Component c = Part(name, parts[0]);
        if (!c) return;
        // A field is looked up first and a property only when no field has that name; public and
        // non-public instance members count, static ones don't.
        FieldInfo f = c.GetType().GetField(parts[1], Members);
        PropertyInfo p = f == null ? c.GetType().GetProperty(parts[1], Members) : null;
        if (f != null) f.SetValue(c, Convert(value, f.FieldType));
        else if (p != null) p.SetValue(c, Convert(value, p.PropertyType));
        else Console.WriteLine(parts[0] + " has no field " + parts[1]);
    }

    static void Call(string name, string member, string[] args)
    {
        string[] parts = member.Split('.');
        Component c = Part(name, parts[0]);
        if (!c) return;
        // Only the name and the argument count are checked, so among overloads with the same count
        // the first one GetMethods lists is used.
        MethodInfo m = c.GetType().GetMethods(Members).FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == args.Length);
        if (m == null) { Console.WriteLine(parts[0] + " has no method " + parts[1] + " taking " + args.Length + " arguments"); return; }
        object result = m.Invoke(c, m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
        // A method returning IEnumerator is run as a coroutine on the component rather than
        // printed.
        if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
        else if (result != null) Console.WriteLine("returned " + Format(result));
    }

    /// <summary>
    /// Text becomes string, int, float, bool, enum (any case), Vector3 written as "x,y,z" with no
    /// spaces so it stays one token, or a GameObject or component found by object name; a missing
    /// object gives null after Find prints its message.
    /// </summary>
    static object Convert(string s, Type type)
    {
        if (type == typeof(string)) return s;
        if (type == typeof(int)) return int.Parse(s);
        if (type == typeof(float)) return Number(s);
        if (type == typeof(bool)) return bool.Parse(s);
        if (type.IsEnum) return Enum.Parse(type, s, true);
        if (type == typeof(Vector3)) { float[] v = s.Split(',').Select(Number).ToArray(); return new Vector3(v[0], v[1], v[2]); }
        if (type == typeof(GameObject)) return Find(s);
        if (typeof(Component).IsAssignableFrom(type)) { GameObject g = Find(s); return g ? g.GetComponent(type) : null; }
        throw new ArgumentException("can't read a " + type.Name);
    }

    static string Format(object v)
    {
        // Unity objects come first because a destroyed one compares false and prints "null";
        // string comes before IEnumerable so it isn't printed as a list of characters; a float of
        // 1.23456 prints "1.235" and 0.5 prints "0.5".
        if (v is Object o) return o ? o.ToString() : "null";
        if (v is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
        if (v is string s) return "\"" + s + "\"";
        if (v is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        // SpriteState is neither a Unity object nor a list, so its three sprites are printed by
        // hand.
        if (v is SpriteState st) return "{" + Format(st.highlightedSprite) + ", " + Format(st.pressedSprite) + ", " + Format(st.disabledSprite) + "}";
        return v?.ToString() ?? "null";
    }

    /// <summary>Prints the screen: scene, time scale, active texts, panels and controls, and what OnGUI drew.</summary>
    public static void Show()
    {
        Console.WriteLine($"scene {StandInEngine.SceneName} (level {Application.loadedLevel}), time scale {Format(Time.timeScale)}");
        var shown = StandInEngine.SceneObjects.Where(g => g.activeInHierarchy).ToList();
        // Only enabled Text components with non-empty text are printed, so blank labels stay out
        // of the listing.
        foreach (Text t in shown.SelectMany(g => g.GetComponents<Text>()).Where(t => t.enabled && t.text != ""))
            Console.WriteLine($"  {t.name}: {t.text}");
        // Panels lists every registered panel, but only those active in the hierarchy are printed.
        Console.WriteLine("  panels: " + string.Join(", ", Scenes.Panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        foreach (GameObject g in shown)
        {
            if (g.GetComponent<Slider>() is Slider s) Console.WriteLine($"  slider {g.name}: {Format(s.value)}");
            if (g.GetComponent<Toggle>() is Toggle t) Console.WriteLine($"  toggle {g.name}: {(t.isOn ? "on" : "off")}{(t.interactable ? "" : " (locked)")}");
            if (g.GetComponent<Dropdown>() is Dropdown d) Console.WriteLine($"  dropdown {g.name}: {d.value}");
            if (g.GetComponent<InputField>() is InputField i) Console.WriteLine($"  input {g.name}: \"{i.text}\"");
        }
        foreach (string drawn in StandInEngine.Drawn) Console.WriteLine("  drawn: " + drawn);
    }

    /// <summary>Prints each component of an object with its fields, as the inspector shows them.</summary>
    public static void Inspect(string name)
    {
        GameObject g = Find(name);
        if (!g) return;
        Console.WriteLine($"{g.name} (tag {g.tag}, layer {g.layer}, {(g.activeInHierarchy ? "active" : "inactive")})");
        foreach (Component c in g.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name);
            foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                // Members declared on Component and Object themselves are skipped; of the rest,
                // only fields and writable, non-indexed properties are printed.
                if (m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(Object)) continue;
                if (m is FieldInfo f) Console.WriteLine($"    {f.Name} = {Format(f.GetValue(c))}");
                else if (m is PropertyInfo p && p.CanWrite && p.GetIndexParameters().Length == 0) Console.WriteLine($"    {p.Name} = {Format(p.GetValue(c))}");
            }
        }
    }
}
