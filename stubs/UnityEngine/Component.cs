// Stand-in for the Unity engine API (Component, Behaviour, MonoBehaviour, coroutines): plain C#, no renderer, physics or window system.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A part of a GameObject; keeps the life-cycle state the loop needs (awoken, enabled, started).</summary>
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enabledState;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>Calls OnEnable / OnDisable when "awake, on a live object and enabled" changes.</summary>
        internal void RefreshEnabled()
        {
            var b = this as Behaviour;
            bool should = awoken && !destroyed && go.liveState && (b == null || b.enabledField);
            if (should == enabledState) return;
            enabledState = should;
            EngineLoop.Call(this, should ? "OnEnable" : "OnDisable");
        }

        internal void DestroyNow()
        {
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + go.objName + "'"); return; }
            if (enabledState) { enabledState = false; EngineLoop.Call(this, "OnDisable"); }
            go.components.Remove(this);
            destroyed = true;
            EngineLoop.StopDeadCoroutines();
        }
    }

    /// <summary>A component that can be enabled or disabled.</summary>
    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set { if (enabledField == value) return; enabledField = value; if (go != null) RefreshEnabled(); }
        }
    }

    /// <summary>A script: coroutines and repeated calls.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now, then from the loop (B10, B12).</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        /// <summary>Finds the IEnumerator method by name, whatever its access (B9).</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            for (var t = GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != methodName || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType) || n > 1) continue;
                    return Begin((IEnumerator)m.Invoke(this, n == 0 ? null : new[] { value }), methodName);
                }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!go.liveState)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + go.objName + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine, methodName = methodName };
            EngineLoop.coroutines.Add(co);
            co.Step();
            return co;
        }

        /// <summary>Stops every coroutine started by that name on this component (B11).</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var co in EngineLoop.coroutines)
                if (co.owner == (object)this && co.methodName == methodName) co.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Begin(Repeat(methodName, time, repeatRate), null);
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                EngineLoop.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine: its routine and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object wait;
        internal int frame;
        internal double until;

        /// <summary>One step; an exception ends this coroutine only (B8).</summary>
        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e) { done = true; Debug.LogError(e); return; }
            wait = routine.Current;
            frame = EngineLoop.frameCount;
            var w = wait as WaitForSeconds;
            if (w != null) until = EngineLoop.time + w.seconds;
        }

        /// <summary>Ready in the coroutine phase after Update (not for WaitForEndOfFrame).</summary>
        internal bool Ready()
        {
            if (wait is WaitForEndOfFrame || frame >= EngineLoop.frameCount) return false;
            if (wait is WaitForSeconds) return EngineLoop.time >= until - 1e-6;
            if (wait is WWW) return ((WWW)wait).isDone;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
