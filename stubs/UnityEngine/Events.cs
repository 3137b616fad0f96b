// Stand-in for the Unity engine's UnityEngine.Events: UnityEvent holds its listeners and Invoke calls them,
// after the calls wired in the editor (an object's method by name, given the event's arguments or none;
// Instantiate points them at the copy).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();

        public void RemoveAllListeners() { Clear(); }
        protected abstract void Clear();
        public void StandInAddPersistentListener(Object target, string method) { persistent.Add(new KeyValuePair<Object, string>(target, method)); }

        /// <summary>Whether the editor wired this event to that object's method.</summary>
        public bool StandInCalls(Object target, string method) { return persistent.Contains(new KeyValuePair<Object, string>(target, method)); }

        public bool StandInWired { get { return persistent.Count > 0; } }

        protected void InvokePersistent(Type[] types, params object[] args)
        {
            foreach (KeyValuePair<Object, string> call in persistent.ToArray())
                if (call.Key)
                {
                    System.Reflection.MethodInfo method = call.Key.GetType().GetMethod(call.Value, types);
                    // A wired method that throws reaches the caller as a TargetInvocationException
                    // wrapping its exception, since this stub calls it through reflection; Unity
                    // calls persistent listeners through delegates, so the exception arrives as
                    // thrown.
                    if (method != null)
                        method.Invoke(call.Key, args);
                    else
                        call.Key.GetType().GetMethod(call.Value, Type.EmptyTypes).Invoke(call.Key, null);
                }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        protected override void Clear() { listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent(Type.EmptyTypes);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        protected override void Clear() { listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new[] { typeof(T0) }, arg0);
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
        protected override void Clear() { listeners.Clear(); }
        /// <summary>
        /// Calls wired in the editor are not run for a two-argument event in this stub, unlike
        /// Unity, which runs them as it does for the other UnityEvent types.
        /// </summary>
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in listeners.ToArray()) a(arg0, arg1); }
    }
}
