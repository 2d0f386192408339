// Stand-in for the Unity engine API (the player loop, as a driver for the start program and tests): plain C#, no renderer, physics or window system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Drives the scene: frames in engine order (B5), input feed, templates, resources and message calls.</summary>
    public static class EngineLoop
    {
        public static float frameTime = 0.02f;
        public static bool running = true;
        public static List<string> errors = new List<string>();
        public static TextWriter log = Console.Out;
        public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Visualiseur_Data");
        public static Vector3 mousePosition;

        internal static double time;
        internal static int frameCount;
        internal static int screenWidth = 1280, screenHeight = 720;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> templates = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static GameObject mouseTarget;   // got OnMouseDown: OnMouseDrag each frame while Mouse0 is held, OnMouseUp at its release

        /// <summary>Empty scene, no templates, resources or coroutines, input cleared, time 0, running.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) Forget(g);
            foreach (var g in templates) Forget(g);
            objects.Clear(); templates.Clear(); coroutines.Clear(); pendingDestroy.Clear(); resources.Clear();
            mouseTarget = null;
            Input.Clear();
            time = 0; frameCount = 0;
            running = true;
            Application.quitting = false;
            lock (Debug.gate) errors.Clear();
        }

        static void Forget(GameObject g)
        {
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
            foreach (var ch in g.transform.children) Forget(ch.go);
        }

        /// <summary>One frame: Starts, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys, input flags cleared.</summary>
        public static void Frame()
        {
            frameCount++;
            time += Time.deltaTime;
            Input.BeginFrame();
            foreach (var c in LiveComponents())
                if (c.enabledState && !c.started && !c.destroyed && !pendingDestroy.Contains(c) && !pendingDestroy.Contains(c.gameObject)) { c.started = true; Call(c, "Start"); }
            Phase("FixedUpdate");
            MouseMessages();
            Phase("Update");
            RunCoroutines(false);
            Phase("LateUpdate");
            RunCoroutines(true);
            while (pendingDestroy.Count > 0)
            {
                var l = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in l) Object.DestroyImmediate(o);
            }
            Input.EndFrame();
        }

        /// <summary>The engine's mouse events after the physics step: the object that got OnMouseDown gets OnMouseDrag
        /// while the button is held and OnMouseUp when it is released.</summary>
        static void MouseMessages()
        {
            var go = mouseTarget;
            if (go == null) return;
            if (Input.mouseUp.Contains(0)) SendMessage(go, "OnMouseUp");
            else if (Input.mouseHeld.Contains(0)) SendMessage(go, "OnMouseDrag");
        }

        static List<Component> LiveComponents()
        {
            var l = new List<Component>();
            foreach (var g in objects.ToArray()) if (g.liveState) l.AddRange(g.components);
            return l;
        }

        static void Phase(string message)
        {
            foreach (var c in LiveComponents())
                if (c.enabledState && c.started && !c.destroyed) Call(c, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (endOfFrame ? co.wait is WaitForEndOfFrame : co.Ready()) co.Step();
            }
            coroutines.RemoveAll(co => co.done);
        }

        /// <summary>Coroutines of destroyed or deactivated objects stop (B11).</summary>
        internal static void StopDeadCoroutines()
        {
            foreach (var co in coroutines)
                if (co.owner.destroyed || !co.owner.go.liveState) co.done = true;
        }

        // ---- messages ------------------------------------------------------------------------

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method of that name and parameter count, any access, the most derived one (B6).</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((m.Name == name || m.Name.EndsWith("." + name)) && m.GetParameters().Length == parameters) { found = m; break; }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the message if the component has it; an exception is logged and the caller goes on (B8).</summary>
        internal static void Call(Component c, string message, params object[] args)
        {
            var m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        public static void SendMessage(GameObject go, string method, params object[] args)
        {
            if (method == "OnMouseDown") mouseTarget = go;
            else if (method == "OnMouseUp") mouseTarget = null;
            foreach (var c in go.components.ToArray()) if (!c.destroyed) Call(c, method, args ?? new object[0]);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>A component class by simple name over all loaded assemblies (B19).</summary>
        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (var t in all)
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                if (found != null) break;
            }
            return types[name] = found;
        }

        // ---- scene set-up --------------------------------------------------------------------

        /// <summary>Takes go and its children out of the scene: a prefab, with no messages and not found (B16).</summary>
        public static GameObject MakeTemplate(GameObject go)
        {
            Vector3 pos = go.transform.position;
            Quaternion rot = go.transform.rotation;
            Mark(go);
            var t = go.transform;
            if (t.parentT != null) { t.parentT.children.Remove(t); t.parentT = null; t.lp = pos; t.lr = rot; }
            go.Refresh();
            templates.Add(go);
            return go;
        }

        internal static void Mark(GameObject g)
        {
            g.template = true;
            objects.Remove(g);
            foreach (var c in g.transform.children) Mark(c.go);
        }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        /// <summary>Scene objects, inactive ones included (templates excluded): those named so, or at the path
        /// "A/B/C" (A any object, then children by name); null or "" gives the roots. GameObject.Find sees active objects only.</summary>
        public static List<GameObject> FindAll(string nameOrPath)
        {
            var found = new List<GameObject>();
            var parts = string.IsNullOrEmpty(nameOrPath) ? new string[0] : nameOrPath.Split('/');
            foreach (var g in objects)
                if (parts.Length == 0 ? g.transform.parentT == null : g.objName == parts[0]) found.Add(g);
            for (int i = 1; i < parts.Length; i++)
            {
                var next = new List<GameObject>();
                foreach (var g in found)
                    foreach (var c in g.transform.children) if (c.go.objName == parts[i]) next.Add(c.go);
                found = next;
            }
            return found;
        }

        // ---- input ---------------------------------------------------------------------------

        public static void SetScreen(int width, int height) { screenWidth = width; screenHeight = height; }
        public static void PressKey(KeyCode k) { Input.pendingDown.Add(k); }
        public static void ReleaseKey(KeyCode k) { Input.pendingUp.Add(k); }
        public static void PressMouse(int button) { Input.pendingMouseDown.Add(button); }
        public static void ReleaseMouse(int button) { Input.pendingMouseUp.Add(button); }
        public static void SetAxis(string axis, float value) { Input.pendingAxes[axis] = value; }
    }
}
