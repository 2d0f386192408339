// Stand-in for the Unity engine API (UnityEngine.Events: actions and events): plain C#, no renderer,
// physics or window system.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Common part of the events: the listeners, in the order they were added.
    /// Object.Instantiate reads and rebuilds this list when it copies a component.
    /// Invoke calls them on a snapshot, in order; an exception goes to the caller.</summary>
    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();
        public void RemoveAllListeners() { listeners.Clear(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
}
