// Stand-in for the Unity player loop: runs MonoBehaviour messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines, Invoke/InvokeRepeating, 2D trigger messages, destroys at
// the end of the frame and scene loads, all in simulated time. The host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Player
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        static readonly Queue<Action> posted = new Queue<Action>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Runs once a frame after Update and the coroutines; the tween stand-ins hook in here.</summary>
        public static event Action OnUpdate;

        /// <summary>Default length of one simulated frame, in seconds.</summary>
        const float FrameTime = 1f / 30f;

        public static IEnumerable<GameObject> RootObjects { get { return Roots.ToArray(); } }

        internal static bool IsLive(GameObject go) { return Roots.Contains(go); }

        /// <summary>Takes a root object out of the scene: it becomes an asset (a prefab) that only its copies bring to life.</summary>
        public static void MakeAsset(GameObject go) { Roots.Remove(go); }

        /// <summary>Queues an action for the start of the next frame, as a network reply would arrive.</summary>
        public static void Post(Action action) { posted.Enqueue(action); }

        /// <summary>Runs the player loop for the given simulated time.</summary>
        public static void Run(float seconds)
        {
            // Every frame lasts exactly FrameTime, unlike Unity's varying frame times, and a span
            // is rounded up to whole frames: Run(1f) gives 30 frames, Run(0.05f) gives 1.5 rounded
            // up to 2, and Run(0f) still runs 1.
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 0.0001));
            for (int i = 0; i < frames; i++)
                RunFrame(FrameTime);
        }

        static void RunFrame(float dt)
        {
            Time.Advance(dt);

            int count = posted.Count;
            for (int i = 0; i < count; i++)
                posted.Dequeue()();

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    CallMessage(mb, "Start", null, false);
                }

            // Triggers are checked once a frame, right after Start; Unity checks them in its
            // fixed-time physics step, and this loop never sends FixedUpdate.
            UpdateTriggers();

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled)
                    CallMessage(mb, "Update", null, false);

            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry) || Time.time < entry.due)
                    continue;
                if (entry.repeat > 0f)
                    entry.due += entry.repeat;
                else
                    invokes.Remove(entry);
                if (!entry.owner.destroyed)
                    CallMessage(entry.owner, entry.method, null, false);
            }

            foreach (Coroutine c in coroutines.ToArray())
                if (coroutines.Contains(c) && !(c.waitingFor is WaitForEndOfFrame))
                    c.Step(false);

            OnUpdate?.Invoke();

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled)
                    CallMessage(mb, "LateUpdate", null, false);

            foreach (Coroutine c in coroutines.ToArray())
                if (coroutines.Contains(c) && c.waitingFor is WaitForEndOfFrame)
                    c.Step(true);

            foreach (KeyValuePair<float, Object> entry in destroyQueue.ToArray())
                if (entry.Key <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.Value);
                }

            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Destroys every object, clears the loop and resets time and PlayerPrefs: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots.ToArray())
                DestroyNow(root);
            Roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            posted.Clear();
            touching.Clear();
            OnUpdate = null;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Application.StandInOpenedUrl = null;
        }

        // ------------------------------------------------------------------ lifecycle

        internal static void ComponentActivated(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!behaviours.Contains(mb))
                    behaviours.Add(mb);
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    CallMessage(mb, "Awake", null, false);
                }
                if (mb.enabledValue && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.enableCalled = true;
                    CallMessage(mb, "OnEnable", null, false);
                }
            }
        }

        static void ComponentDeactivated(Component c)
        {
            if (c is MonoBehaviour mb && mb.enableCalled)
            {
                mb.enableCalled = false;
                CallMessage(mb, "OnDisable", null, false);
            }
            if (c is MonoBehaviour owner)
                StopCoroutines(owner);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.enabledValue)
                ComponentActivated(mb);
            else if (mb.enableCalled)
            {
                mb.enableCalled = false;
                CallMessage(mb, "OnDisable", null, false);
            }
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down a hierarchy whose activity changed.</summary>
        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (wasActive == isActive)
                return;
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                GameObject g = t.gameObject;
                if (g != go && !g.activeSelfValue)
                    continue;
                if (g != go && !AncestorsActiveSelf(t, go.transform))
                    continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (isActive)
                    {
                        if (g.activeInHierarchy && !c.destroyed)
                            ComponentActivated(c);
                    }
                    else
                        ComponentDeactivated(c);
                }
            }
        }

        static bool AncestorsActiveSelf(Transform t, Transform stop)
        {
            for (Transform p = t; p != null && p != stop; p = p.parentValue)
                if (!p.gameObject.activeSelfValue)
                    return false;
            return true;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        /// <summary>
        /// A Transform passed here destroys its whole GameObject, whereas Unity refuses to destroy
        /// a transform component and logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                List<Transform> all = go.transform.SelfAndDescendants().ToList();
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components.ToArray())
                        if (wasActive && t.gameObject.activeInHierarchy)
                            ComponentDeactivated(c);
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components.ToArray())
                        DestroyComponent(c);
                foreach (Transform t in all)
                    t.gameObject.destroyed = true;
                if (go.transform.parentValue != null)
                    go.transform.parentValue.children.Remove(go.transform);
                Roots.Remove(go);
            }
            else if (obj is Transform)
                DestroyNow(((Component)obj).gameObject);
            else if (obj is Component c)
            {
                if (c.gameObject.activeInHierarchy)
                    ComponentDeactivated(c);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
            EndTouchesOfDestroyed();
        }

        /// <summary>A destroyed collider's touches end at once: the one it touched gets OnTriggerExit2D, as in Unity's 2D physics.</summary>
        static void EndTouchesOfDestroyed()
        {
            foreach (var pair in touching.Where(p => p.Item1.destroyed || p.Item2.destroyed).ToList())
            {
                touching.Remove(pair);
                if (!pair.Item1.destroyed)
                    SendMessage(pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2);
                if (!pair.Item2.destroyed)
                    SendMessage(pair.Item2.gameObject, "OnTriggerExit2D", pair.Item1);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken)
                    CallMessage(mb, "OnDestroy", null, false);
                behaviours.Remove(mb);
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        /// <summary>Destroys every root object not kept with DontDestroyOnLoad (a scene unload).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject root in Roots.ToArray())
                if (!root.keepOnLoad)
                    DestroyNow(root);
        }

        // ------------------------------------------------------------------ messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            if (methodCache.TryGetValue(key, out MethodInfo cached))
                return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            methodCache[key] = found;
            return found;
        }

        /// <summary>
        /// Calls a message by name, as Unity does: a missing method is skipped, an exception is logged, and a
        /// returned routine (IEnumerator Start) runs as a coroutine, unless StartCoroutine asked for it.
        /// </summary>
        internal static object CallMessage(MonoBehaviour mb, string name, object arg, bool forCoroutine)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            if (method == null)
            {
                if (forCoroutine)
                    Debug.LogError("Coroutine '" + name + "' couldn't be started on " + mb.GetType().Name);
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                object result = method.Invoke(mb, args);
                if (result is IEnumerator routine && !forCoroutine)
                {
                    StartCoroutine(mb, routine);
                    return null;
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                CallMessage(mb, name, value, false);
        }

        // ------------------------------------------------------------------ coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step(false);
            return c;
        }

        internal static void Finished(Coroutine c) { coroutines.Remove(c); }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            coroutines.RemoveAll(c => c.owner == owner);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        // ------------------------------------------------------------------ 2D triggers

        static void UpdateTriggers()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject root in Roots.ToArray())
                foreach (Transform t in root.transform.SelfAndDescendants())
                    if (t.gameObject.activeInHierarchy)
                        colliders.AddRange(t.gameObject.GetComponents<Collider2D>().Where(c => c.enabled));

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].bounds.Intersects(colliders[j].bounds))
                        now.Add((colliders[i], colliders[j]));

            foreach (var pair in now)
                if (!touching.Contains(pair))
                {
                    SendMessage(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
                    SendMessage(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
                }
            foreach (var pair in touching)
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed)
                {
                    SendMessage(pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2);
                    SendMessage(pair.Item2.gameObject, "OnTriggerExit2D", pair.Item1);
                }
            touching = now;
        }
    }
}
