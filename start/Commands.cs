// Typed input: one command a line, standing in for the user's clicks, keys and looks at the screen.
//
//   call <object> <Component>.<method> [args...]   call a method (public or private); args are converted to the
//                                                  parameter types: int, float, bool, string, enum value name,
//                                                  object name (GameObject, or the named component on it),
//                                                  x,y,z (Vector3), r,g,b,a (Color); a result is printed
//   set <object> <Component>.<field> <value>       set a field or property (no event raised)
//   type <object> <text...>                        InputField: set the text, then raise onEndEdit
//   toggle <object> on|off                         Toggle.isOn (raises onValueChanged when it changes)
//   slider <object> <value>                        Slider.value (raises onValueChanged when it changes)
//   click <object>                                 Button.onClick
//   key <combo>                                    press for one frame, then release: key Ctrl+Z, key F1,
//                                                  key Delete, key Ctrl+Shift+1 (digits are the Alpha keys)
//   hold <key> / release <key>                     keep a key (or Mouse0, Mouse1, Mouse2) down / let it go
//   mouse <object> OnMouseDown|OnMouseUp|OnMouseEnter|OnMouseExit    send that message to the object if active (after
//                                                  OnMouseDown: OnMouseDrag while Mouse0 is held, OnMouseUp at release)
//   pointer <object> enter|exit|click|drop [<dragged object>]        call the pointer / drop handlers
//   drag <source> <target>                         OnBeginDrag on source, OnDrop on target, OnEndDrag on source
//   move <x> <y>                                   mouse position in pixels (y up; screen 1280 x 720)
//   axis <name> <value>                            axis value for the next frame: axis Mouse ScrollWheel 0.1
//   wait <seconds>                                 let the frames run that much game time before the next command
//   print <object> [<Component>.<member>[.<member>|[index]]...]      print a value (lists: one line per element;
//                                                  GameObject.<member> reads the object itself); with no member:
//                                                  name, active state, position, rotation, scale, components
//   list [<object>]                                the hierarchy under the object, or the scene roots
//   quit                                           Application.Quit()
//
// Objects are named by name or by path A/B/C (the first active match, else the first inactive one); quote names with
// spaces: "Main Camera". Printed values start with "> ", command errors with "! "; everything else is the log
// (an exception thrown by a handler is logged as "Error: ...", as the engine does).
// Example: print Managers SceneManager.version | call Managers SceneManager.ouvrirOptions 1 | key Ctrl+Z
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Executes typed commands on the running scene; frames run between them.</summary>
public class Commands
{
    public TextWriter output = EngineLoop.log;
    double waitUntil = -1;
    int framesToWait;
    readonly List<KeyCode> releaseAfterFrame = new List<KeyCode>();

    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>True while a wait or a key press is still running: the next command must wait for more frames.</summary>
    public bool Busy { get { return framesToWait > 0 || Time.time < waitUntil - 1e-4; } }

    /// <summary>To call after each frame: releases the keys pressed for one frame.</summary>
    public void FrameDone()
    {
        if (framesToWait > 0) framesToWait--;
        foreach (var k in releaseAfterFrame) EngineLoop.ReleaseKey(k);
        if (releaseAfterFrame.Count > 0) framesToWait = Math.Max(framesToWait, 1);
        releaseAfterFrame.Clear();
    }

    void Print(string s) { output.WriteLine("> " + s); output.Flush(); }
    void Error(string s) { output.WriteLine("! " + s); output.Flush(); }

    /// <summary>Executes one line. A wrong command prints an error line ("! "); an exception thrown by the handler
    /// it reaches is logged as an error (Debug.LogError, EngineLoop.errors) as the engine does.</summary>
    public void Execute(string line)
    {
        var a = Split(line);
        if (a.Count == 0 || a[0].StartsWith("#")) return;
        try { Run(a[0].ToLowerInvariant(), a, line); }
        catch (Exception e) { Error(a[0] + ": " + (e is TargetInvocationException ? e.InnerException.Message : e.Message)); }
    }

    static List<string> Split(string line)
    {
        var l = new List<string>();
        var sb = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char ch in line)
        {
            if (ch == '"') { quoted = !quoted; any = true; }
            else if (char.IsWhiteSpace(ch) && !quoted) { if (any) l.Add(sb.ToString()); sb.Clear(); any = false; }
            else { sb.Append(ch); any = true; }
        }
        if (any) l.Add(sb.ToString());
        return l;
    }

    void Need(List<string> a, int n, string usage) { if (a.Count < n) throw new ArgumentException("usage: " + usage); }

    void Run(string cmd, List<string> a, string line)
    {
        switch (cmd)
        {
            case "call":
                {
                    Need(a, 3, "call <object> <Component>.<method> [args...]");
                    var c = Comp(Obj(a[1]), a[2], out string method);
                    Licence(c, method);
                    var m = Method(c, method, a.Skip(3).ToArray(), out object[] args);
                    object r = null;
                    Handler(() => r = m.Invoke(m.IsStatic ? null : c, args));
                    if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
                    else if (m.ReturnType != typeof(void)) Show(r);
                    break;
                }
            case "set":
                {
                    Need(a, 4, "set <object> <Component>.<field> <value>");
                    var c = Comp(Obj(a[1]), a[2], out string member);
                    Licence(c, member);
                    var f = c.GetType().GetField(member, All);
                    if (f != null) f.SetValue(c, Convert(string.Join(" ", a.Skip(3)), f.FieldType));
                    else
                    {
                        var p = c.GetType().GetProperty(member, All) ?? throw new ArgumentException("no field " + member);
                        p.SetValue(c, Convert(string.Join(" ", a.Skip(3)), p.PropertyType));
                    }
                    break;
                }
            case "type":
                {
                    Need(a, 2, "type <object> <text...>");
                    var f = Widget<InputField>(a[1]);
                    string text = Rest(line, 2);
                    Handler(() => { f.text = text; f.onEndEdit.Invoke(text); });
                    break;
                }
            case "toggle":
                Need(a, 3, "toggle <object> on|off");
                {
                    var t = Widget<Toggle>(a[1]);
                    var on = (bool)Convert(a[2], typeof(bool));
                    Handler(() => t.isOn = on);
                }
                break;
            case "slider":
                Need(a, 3, "slider <object> <value>");
                {
                    var s = Widget<Slider>(a[1]);
                    var v = (float)Convert(a[2], typeof(float));
                    Handler(() => s.value = v);
                }
                break;
            case "click":
                Need(a, 2, "click <object>");
                {
                    var b = Widget<Button>(a[1]);
                    Handler(() => b.onClick.Invoke());
                }
                break;
            case "key":
                Need(a, 2, "key <combo>");
                foreach (var k in a[1].Split('+').Select(Key)) { EngineLoop.PressKey(k); releaseAfterFrame.Add(k); }
                framesToWait = 1;
                break;
            case "hold":
            case "release":
                {
                    Need(a, 2, cmd + " <key>");
                    bool down = cmd == "hold";
                    if (a[1].StartsWith("Mouse", StringComparison.OrdinalIgnoreCase) && a[1].Length == 6 && char.IsDigit(a[1][5]))
                    {
                        int b = a[1][5] - '0';
                        if (down) EngineLoop.PressMouse(b); else EngineLoop.ReleaseMouse(b);
                    }
                    else if (down) EngineLoop.PressKey(Key(a[1]));
                    else EngineLoop.ReleaseKey(Key(a[1]));
                    framesToWait = 1;
                    break;
                }
            case "mouse":
                Need(a, 3, "mouse <object> OnMouseDown|OnMouseUp|OnMouseEnter|OnMouseExit");
                {
                    var target = Obj(a[1]);
                    if (target.activeInHierarchy) EngineLoop.SendMessage(target, a[2]);
                }
                break;
            case "pointer":
                {
                    Need(a, 3, "pointer <object> enter|exit|click|drop [<dragged object>]");
                    var go = Obj(a[1]);
                    var data = Data(a.Count > 3 ? Obj(a[3]) : null);
                    string kind = a[2].ToLowerInvariant();
                    if (kind != "enter" && kind != "exit" && kind != "click" && kind != "drop") throw new ArgumentException("enter, exit, click or drop");
                    Handler(() =>
                    {
                        if (kind == "enter") foreach (var h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
                        if (kind == "exit") foreach (var h in go.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
                        if (kind == "click") foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
                        if (kind == "drop") foreach (var h in go.GetComponents<IDropHandler>()) h.OnDrop(data);
                    });
                    break;
                }
            case "drag":
                {
                    Need(a, 3, "drag <source> <target>");
                    GameObject src = Obj(a[1]), dst = Obj(a[2]);
                    var data = Data(src);
                    Handler(() => { foreach (var h in src.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data); });
                    Handler(() => { foreach (var h in dst.GetComponents<IDropHandler>()) h.OnDrop(data); });
                    Handler(() => { foreach (var h in src.GetComponents<IEndDragHandler>()) h.OnEndDrag(data); });
                    break;
                }
            case "move":
                Need(a, 3, "move <x> <y>");
                EngineLoop.mousePosition = new Vector3((float)Convert(a[1], typeof(float)), (float)Convert(a[2], typeof(float)), 0);
                break;
            case "axis":
                Need(a, 3, "axis <name> <value>");
                EngineLoop.SetAxis(string.Join(" ", a.Skip(1).Take(a.Count - 2)), (float)Convert(a[a.Count - 1], typeof(float)));
                break;
            case "wait":
                Need(a, 2, "wait <seconds>");
                waitUntil = Time.time + (float)Convert(a[1], typeof(float));
                break;
            case "print":
                {
                    Need(a, 2, "print <object> [<Component>.<member>...]");
                    var go = Obj(a[1]);
                    if (a.Count == 2) { Describe(go); break; }
                    object v;
                    string path;
                    if (a[2].StartsWith("GameObject.")) { v = go; path = a[2].Substring(11); }
                    else v = Comp(go, a[2], out path);
                    Show(Member(v, path));
                    break;
                }
            case "list":
                if (a.Count > 1) Tree(Obj(a[1]), 0);
                else foreach (var g in EngineLoop.FindAll("")) Tree(g, 0);
                break;
            case "quit":
                Handler(Application.Quit);
                break;
            default:
                throw new ArgumentException("unknown command (call, set, type, toggle, slider, click, key, hold, release, mouse, pointer, drag, move, axis, wait, print, list, quit)");
        }
    }

    /// <summary>The text after the first n words of the line (one separating space dropped).</summary>
    static string Rest(string line, int n)
    {
        int i = 0;
        for (int k = 0; k < n; k++)
        {
            while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
            bool q = false;
            while (i < line.Length && (q || !char.IsWhiteSpace(line[i]))) { if (line[i] == '"') q = !q; i++; }
        }
        return i < line.Length ? line.Substring(i + 1) : "";
    }

    // ---- objects, components, members ------------------------------------------------------------

    static GameObject Obj(string name)
    {
        var l = EngineLoop.FindAll(name);
        if (l.Count == 0) throw new ArgumentException("no object named " + name);
        return l.FirstOrDefault(g => g.activeInHierarchy) ?? l[0];
    }

    T Widget<T>(string name) where T : Component
    {
        var c = Obj(name).GetComponent<T>();
        if (c == null) throw new ArgumentException(name + " has no " + typeof(T).Name);
        return c;
    }

    /// <summary>The licence stays in force: typed input neither writes the licence level nor reaches the unlock file.</summary>
    static void Licence(Component c, string member)
    {
        if (c is FileBinaire || (c is SocketClient && (member == "limited" || member == "verifLimited" || member == "Limit")))
            throw new ArgumentException("the licence is not for typed input");
    }

    /// <summary>"Component.rest": the component of that type name on go, and the rest of the path.</summary>
    static Component Comp(GameObject go, string spec, out string rest)
    {
        int dot = spec.IndexOf('.');
        if (dot < 0) throw new ArgumentException("expected <Component>.<member>, got " + spec);
        string type = spec.Substring(0, dot);
        rest = spec.Substring(dot + 1);
        var c = go.GetComponent(type);
        if (c == null) throw new ArgumentException(go.name + " has no component " + type);
        return c;
    }

    /// <summary>Follows "a.b[2].c" from v: fields and properties of any access, [index] into lists, arrays and dictionaries.</summary>
    static object Member(object v, string path)
    {
        foreach (var part in path.Split('.'))
        {
            string name = part;
            var indexes = new List<string>();
            int br = part.IndexOf('[');
            if (br >= 0)
            {
                name = part.Substring(0, br);
                foreach (var ix in part.Substring(br).Split(new[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries)) indexes.Add(ix);
            }
            if (name.Length > 0)
            {
                if (v == null) throw new ArgumentException("null before ." + name);
                var t = v.GetType();
                var f = t.GetField(name, All);
                PropertyInfo p = f == null ? t.GetProperty(name, All) : null;
                if (f == null && p == null) throw new ArgumentException(t.Name + " has no member " + name);
                v = f != null ? f.GetValue(v) : p.GetValue(v, null);
            }
            foreach (var ix in indexes)
            {
                if (v is IDictionary d)
                {
                    var kt = d.GetType().IsGenericType ? d.GetType().GetGenericArguments()[0] : typeof(string);
                    v = d[Convert(ix, kt)];
                }
                else if (v is IList l) v = l[int.Parse(ix, CultureInfo.InvariantCulture)];
                else throw new ArgumentException("cannot index " + (v == null ? "null" : v.GetType().Name));
            }
        }
        return v;
    }

    /// <summary>Runs a UI handler: as in the engine, an exception it throws is logged as an error and input goes on.</summary>
    static void Handler(Action a)
    {
        try { a(); }
        catch (Exception e) { Debug.LogError(e is TargetInvocationException ? e.InnerException : e); }
    }

    /// <summary>The method of that name whose parameters take the arguments (optional ones may be left out).</summary>
    static MethodInfo Method(Component c, string name, string[] args, out object[] values)
    {
        var candidates = new List<MethodInfo>();
        for (var t = c.GetType(); t != null; t = t.BaseType)
            candidates.AddRange(t.GetMethods(All | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
        if (candidates.Count == 0) throw new ArgumentException(c.GetType().Name + " has no method " + name);
        Exception last = null;
        values = null;
        foreach (var m in candidates)
        {
            var ps = m.GetParameters();
            if (args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional)) continue;
            try { values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
            catch (Exception e) { last = e; continue; }
            return m;
        }
        throw last ?? new ArgumentException("no overload of " + name + " takes " + args.Length + " arguments");
    }

    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (s == "null" && !t.IsValueType) return null;
        if (t == typeof(bool))
        {
            switch (s.ToLowerInvariant())
            {
                case "true": case "on": case "1": return true;
                case "false": case "off": case "0": return false;
            }
            throw new FormatException("not a bool: " + s);
        }
        if (t.IsEnum) return Enum.Parse(t, s.Substring(s.LastIndexOf('.') + 1), true);
        if (t.IsPrimitive) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        if (t == typeof(GameObject)) return Obj(s);
        if (typeof(Component).IsAssignableFrom(t))
        {
            var go = Obj(s);
            var c = t == typeof(Transform) ? go.transform : go.GetComponents<Component>().FirstOrDefault(t.IsInstanceOfType);
            if (c == null) throw new ArgumentException(s + " has no " + t.Name);
            return c;
        }
        var f = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
        if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
        if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
        throw new ArgumentException("cannot convert to " + t.Name);
    }

    static PointerEventData Data(GameObject dragged)
    {
        var m = Input.mousePosition;
        return new PointerEventData { pointerDrag = dragged, position = new Vector2(m.x, m.y) };
    }

    static KeyCode Key(string name)
    {
        switch (name.ToLowerInvariant())
        {
            case "ctrl": case "control": return KeyCode.LeftControl;
            case "shift": return KeyCode.LeftShift;
            case "alt": return KeyCode.LeftAlt;
            case "up": return KeyCode.UpArrow;
            case "down": return KeyCode.DownArrow;
            case "left": return KeyCode.LeftArrow;
            case "right": return KeyCode.RightArrow;
            case "del": return KeyCode.Delete;
            case "+": return KeyCode.Plus;
            case "-": return KeyCode.Minus;
        }
        if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    // ---- printing --------------------------------------------------------------------------------

    static string F(float f) { return f.ToString(CultureInfo.InvariantCulture); }
    static string V(Vector3 v) { return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")"; }

    static string Format(object v)
    {
        switch (v)
        {
            case null: return "null";
            case string s: return s;
            case float f: return F(f);
            case Vector3 v3: return V(v3);
            case Vector2 v2: return "(" + F(v2.x) + ", " + F(v2.y) + ")";
            case Vector4 v4: return "(" + F(v4.x) + ", " + F(v4.y) + ", " + F(v4.z) + ", " + F(v4.w) + ")";
            case Quaternion q: return "(" + F(q.x) + ", " + F(q.y) + ", " + F(q.z) + ", " + F(q.w) + ") euler " + V(q.eulerAngles);
            case Color c: return "RGBA(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
            case IFormattable x: return x.ToString(null, CultureInfo.InvariantCulture);
        }
        var o = v as UnityEngine.Object;
        if (!ReferenceEquals(o, null))
        {
            if (o == null) return "null (destroyed)";
            if (o is GameObject) return o.name;
            if (o is Material) return o.name + " (Material, shader " + (((Material)o).shader == null ? "none" : ((Material)o).shader.name) + ")";
            if (o is Texture) return o.name + " (" + o.GetType().Name + " " + ((Texture)o).width + "x" + ((Texture)o).height + ")";
            return o.name + " (" + o.GetType().Name + ")";
        }
        return v.ToString();
    }

    void Show(object v)
    {
        if (v is IDictionary d)
        {
            Print(d.GetType().Name + " (" + d.Count + ")");
            foreach (DictionaryEntry e in d) Print(Format(e.Key) + ": " + Format(e.Value));
        }
        else if (v is IEnumerable l && !(v is string) && !(v is Transform))
        {
            var items = l.Cast<object>().ToList();
            Print(v.GetType().Name + " (" + items.Count + ")");
            for (int i = 0; i < items.Count; i++) Print("[" + i + "] " + Format(items[i]));
        }
        else Print(Format(v));
    }

    void Describe(GameObject g)
    {
        var t = g.transform;
        Print("name: " + g.name);
        Print("active: " + g.activeSelf + " (in hierarchy: " + g.activeInHierarchy + ")");
        Print("position: " + V(t.position));
        Print("rotation: " + V(t.eulerAngles));
        Print("scale: " + V(t.localScale));
        Print("components: " + string.Join(", ", g.GetComponents<Component>().Select(c => c.GetType().Name)));
    }

    void Tree(GameObject g, int depth)
    {
        var comps = g.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
        Print(new string(' ', depth * 2) + g.name + (g.activeSelf ? "" : " (inactive)") + " [" + string.Join(", ", comps) + "]");
        foreach (Transform c in g.transform) Tree(c.gameObject, depth + 1);
    }
}
