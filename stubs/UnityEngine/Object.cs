// Stand-in for the Unity engine API (Object, Instantiate, Destroy): plain C#, no renderer, physics or window system.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Base of every engine object: name, instance id, "destroyed equals null", copy and destroy.</summary>
    public class Object
    {
        /// <summary>
        /// Gives every engine object an increasing id, and a destroyed flag that makes it compare
        /// equal to null and convert to false. Instantiate copies a GameObject tree in two passes.
        /// Build creates matching objects and components and fills a reference-keyed map from
        /// originals to copies. CopyFields then copies field values, turning references to copied
        /// objects into references to their copies through that map. ApplyDefaults gives null
        /// script fields empty values before the root is refreshed.
        /// </summary>
        static int nextId;
        internal int instanceId = ++nextId;
        internal bool destroyed;
        internal string objName;

        /// <summary>A component answers with its GameObject's name.</summary>
        public string name
        {
            get { var c = this as Component; return c != null && c.go != null ? c.go.objName : objName; }
            set { var c = this as Component; if (c != null && c.go != null) c.go.objName = value; else objName = value; }
        }

        public int GetInstanceID() { return instanceId; }

        protected internal virtual Object CloneAsset()
        {
            var o = (Object)MemberwiseClone();
            o.instanceId = ++nextId;
            o.destroyed = false;
            return o;
        }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && !this; }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- copy ----------------------------------------------------------------------------

        /// <summary>Deep copy of a GameObject (or of a component's GameObject, returning the copied component); other objects CloneAsset.</summary>
        public static Object Instantiate(Object original)
        {
            if (original is GameObject g) return CopyHierarchy(g, new Dictionary<Object, Object>(RefEq.Instance));
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>(RefEq.Instance);
                CopyHierarchy(c.go, map);
                return map[c];
            }
            // A null original reaches this call and throws NullReferenceException, unlike Unity,
            // which throws ArgumentException. The base CloneAsset also keeps objName without
            // adding "(Clone)", while Unity appends "(Clone)" to the name of every instantiated
            // object.
            return original.CloneAsset();
        }

        static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var root = Build(src, null, map);
            root.objName = src.objName + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);
            foreach (var kv in map)
            {
                if (kv.Key is RectTransform) CopyFields(kv.Key, kv.Value, map, 0);
                if (kv.Value is Component d) ApplyDefaults(d, 0);
            }
            root.Refresh();
            return root;
        }

        static GameObject Build(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.objName);
            g.liveState = false;
            g.tag = s.tag; g.layer = s.layer; g.activeSelfField = s.activeSelfField;
            if (s.transform is RectTransform) g.ReplaceTransform(new RectTransform());
            var t = g.transform;
            t.lp = s.transform.lp; t.lr = s.transform.lr; t.ls = s.transform.ls;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            map[s] = g; map[s.transform] = t;
            foreach (var c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.go = g;
                g.components.Add(d);
                map[c] = d;
            }
            foreach (var ch in s.transform.children) Build(ch.go, t, map);
            return g;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly;
        }

        /// <summary>Copies the fields of src onto dst: all of them for engine types (bar bookkeeping), the serialized ones otherwise.</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Transform) || t == typeof(MonoBehaviour)) continue;
                bool eng = t.Assembly == engine;
                foreach (var f in t.GetFields(Fields))
                {
                    if (!eng && !Serialized(f)) continue;
                    if (!Copyable(f.FieldType, false)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.Namespace == "UnityEngine.Events" && t.Name.StartsWith("UnityEvent")) return true;
            return false;
        }
        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System.")
                && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && !IsList(t);
        }

        static bool Copyable(Type t, bool element)
        {
            if (typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsValueType) return true;
            if (t.IsArray) return !element && t.GetArrayRank() == 1 && Copyable(t.GetElementType(), true);
            if (IsList(t)) return !element && Copyable(t.GetGenericArguments()[0], true);
            return IsUnityEvent(t) || IsSerializableClass(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(CopyValue(e, map, depth));
                return n;
            }
            if (IsUnityEvent(v.GetType())) return CopyEvent(v, map);
            if (depth >= 7) return null;
            var c = New(v.GetType());
            CopyFields(v, c, map, depth + 1);
            return c;
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
        }

        /// <summary>A fresh event with the listeners of ev; listeners on a copied component call the copy.</summary>
        static object CopyEvent(object ev, Dictionary<Object, Object> map)
        {
            var n = New(ev.GetType());
            for (var t = ev.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    var v = f.GetValue(ev);
                    if (v is Delegate d) f.SetValue(n, Retarget(d, map));
                    else if (v is IList l && IsList(v.GetType()) && typeof(Delegate).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (Delegate e in l) nl.Add(Retarget(e, map));
                        f.SetValue(n, nl);
                    }
                }
            return n;
        }

        static Delegate Retarget(Delegate d, Dictionary<Object, Object> map)
        {
            if (d == null) return null;
            Delegate r = null;
            foreach (var inv in d.GetInvocationList())
            {
                Object m;
                var o = inv.Target as Object;
                r = Delegate.Combine(r, o != null && map.TryGetValue(o, out m) ? Delegate.CreateDelegate(inv.GetType(), m, inv.Method) : inv);
            }
            return r;
        }

        /// <summary>Serializer defaults (B17): null string, List, array, event or serializable class fields of scripts get an empty value.</summary>
        internal static void ApplyDefaults(object o, int depth)
        {
            if (depth >= 7) return;
            for (var t = o.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (!Serialized(f)) continue;
                    var ft = f.FieldType;
                    var v = f.GetValue(o);
                    if (v == null)
                    {
                        if (ft == typeof(string)) v = "";
                        else if (ft.IsArray && Copyable(ft, false)) v = Array.CreateInstance(ft.GetElementType(), 0);
                        else if ((IsList(ft) && Copyable(ft, false)) || IsUnityEvent(ft)) v = Activator.CreateInstance(ft);
                        else if (IsSerializableClass(ft) && !typeof(Object).IsAssignableFrom(ft)) v = New(ft);
                        else continue;
                        f.SetValue(o, v);
                    }
                    if (IsSerializableClass(ft) && !typeof(Object).IsAssignableFrom(ft) && !IsUnityEvent(ft)) ApplyDefaults(v, depth + 1);
                }
        }

        sealed class RefEq : IEqualityComparer<Object>
        {
            public static readonly RefEq Instance = new RefEq();
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        // ---- destroy -------------------------------------------------------------------------

        /// <summary>Destroyed at the end of the frame (B13).</summary>
        public static void Destroy(Object o)
        {
            if (o) EngineLoop.pendingDestroy.Add(o);
        }

        public static void DestroyImmediate(Object o)
        {
            if (!o) return;
            if (o is GameObject g) g.DestroyNow();
            else if (o is Component c) c.DestroyNow();
            else o.destroyed = true;
        }

        /// <summary>
        /// Empty body: the object stays where it is, unlike Unity, which moves its root GameObject
        /// into a scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }
    }
}
