// Stand-in for the Unity engine API (GameObject): plain C#, no renderer, physics or window system.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A scene object: components, transform hierarchy, active state, tag and layer.</summary>
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool liveState = true;   // receives messages: active in hierarchy, in the scene, not dying
        internal bool template, dying;
        Transform tr;

        /// <summary>
        /// The tag is a plain field that accepts any string, unlike Unity, where assigning a tag
        /// not defined in the Tag Manager throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            objName = name;
            tr = new Transform { go = this };
            components.Add(tr);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy { get { return activeSelfField && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool live { get { return !dying && !destroyed && !template && activeInHierarchy; } }

        /// <summary>Activation runs pending Awakes then OnEnable; deactivation runs OnDisable and stops coroutines (B2, B3).</summary>
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Refresh();
        }

        /// <summary>Brings the message state of this subtree in line with "live".</summary>
        internal void Refresh()
        {
            var on = new List<GameObject>();
            var off = new List<GameObject>();
            Walk(this, on, off);
            foreach (var g in off)
                foreach (var c in g.components.ToArray()) c.RefreshEnabled();
            if (off.Count > 0) EngineLoop.StopDeadCoroutines();
            foreach (var g in on)
                foreach (var c in g.components.ToArray())
                    if (!c.awoken && !c.destroyed && g.liveState) { c.awoken = true; EngineLoop.Call(c, "Awake"); }
            foreach (var g in on)
                foreach (var c in g.components.ToArray()) c.RefreshEnabled();
        }

        static void Walk(GameObject g, List<GameObject> on, List<GameObject> off)
        {
            bool now = g.live;
            if (now == g.liveState) return;
            g.liveState = now;
            (now ? on : off).Add(g);
            foreach (var c in g.tr.children.ToArray()) Walk(c.go, on, off);
        }

        internal void ReplaceTransform(RectTransform rt)
        {
            var old = tr;
            rt.go = this; rt.lp = old.lp; rt.lr = old.lr; rt.ls = old.ls;
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children = old.children;
            foreach (var c in rt.children) c.parentT = rt;
            components[components.IndexOf(old)] = rt;
            tr = rt;
            old.destroyed = true;
        }

        // ---- components ----------------------------------------------------------------------

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(EngineLoop.FindType(className)); }

        /// <summary>Adds the [RequireComponent] types first; Awake and OnEnable run now when the object is live (B1).</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(tr is RectTransform)) ReplaceTransform(new RectTransform());
                return tr;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            // No [DisallowMultipleComponent] check is made, so a second instance of such a
            // component is always added, unlike Unity, which refuses it.
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            ApplyDefaults(c, 0);
            components.Add(c);
            if (liveState)
            {
                c.awoken = true;
                EngineLoop.Call(c, "Awake");
                if (!c.destroyed) c.RefreshEnabled();
            }
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T) return (T)(object)c; return default(T); }
        public Component GetComponent(string type) { return GetComponent(EngineLoop.FindType(type)); }
        internal Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components) if (c is T) l.Add((T)(object)c);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var a = GetComponentsInChildren<T>(false);
            return a.Length > 0 ? a[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        /// <summary>Self first, depth-first in child order; inactive objects only when asked (B20).</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, l);
            return l.ToArray();
        }

        static void Collect<T>(GameObject g, bool all, List<T> l)
        {
            foreach (var c in g.components) if (c is T) l.Add((T)(object)c);
            foreach (var ch in g.tr.children) if (all || ch.go.activeSelfField) Collect(ch.go, all, l);
        }

        // ---- scene queries -------------------------------------------------------------------

        /// <summary>An active scene object by name (B18).</summary>
        public static GameObject Find(string name)
        {
            // Only the whole name is compared; Unity's Find also accepts a path such as
            // "Parent/Child", which finds nothing in this stub.
            foreach (var g in EngineLoop.objects) if (g.liveState && g.objName == name) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            // Any tag string is accepted here and gives an empty array when nothing matches,
            // unlike Unity, which throws when the tag is not defined in the Tag Manager.
            foreach (var g in EngineLoop.objects) if (g.liveState && g.tag == tag) l.Add(g);
            return l.ToArray();
        }

        // ---- destroy -------------------------------------------------------------------------

        /// <summary>OnDisable through the subtree, then children, components and the object go; it leaves its parent.</summary>
        internal void DestroyNow()
        {
            dying = true;
            Refresh();
            if (tr.parentT != null) tr.parentT.children.Remove(tr);
            tr.parentT = null;
            Kill(this);
            EngineLoop.StopDeadCoroutines();
        }

        static void Kill(GameObject g)
        {
            foreach (var ch in g.tr.children) Kill(ch.go);
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
            EngineLoop.objects.Remove(g);
        }
    }
}
