// Stand-in for the Unity engine (UnityEngine): the player loop. Host (not a Unity API) plays Unity's part for the
// console example and the tests: it steps frames, delivers messages and resets the world. Also Time, Debug
// and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal enum Msg
        {
            Awake,
            OnEnable,
            Start,
            FixedUpdate,
            Update,
            LateUpdate,
            OnGUI,
            OnDisable,
            OnDestroy,
            OnTriggerEnter,
            OnTriggerStay,
            OnTriggerExit,
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<(Object obj, double time)> doomed = new List<(Object, double)>();
        private static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        private static bool inFrame;

        /// <summary>Raised once per frame after coroutines and invokes, before LateUpdate, with the frame's delta time.</summary>
        internal static event System.Action<float> TweenUpdate;

        /// <summary>Raised at the end of Reset, so other stand-ins can clear their own state.</summary>
        internal static event System.Action WorldReset;

        /// <summary>Snapshot of the live GameObjects, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects.Where(o => !o.destroyed).ToArray();

        /// <summary>The lines recorded by the most recent OnGUI pass that drew anything, one per control.</summary>
        public static IReadOnlyList<string> GuiLines => GuiRecorder.Lines;

        /// <summary>The next Button drawn with exactly this text returns true once (a Toggle with this text flips once).</summary>
        public static void Press(string label) => GuiRecorder.presses.Add(label);

        /// <summary>The next TextField that belongs to this label returns text once.</summary>
        public static void Type(string label, string text) => GuiRecorder.typed.Add((label, text));

        /// <summary>
        /// One frame: Start for behaviours not started yet, FixedUpdate, trigger messages, Update (NavMeshAgent moves),
        /// coroutines, invokes, TweenUpdate, LateUpdate, OnGUI, then the destruction of what Destroy() marked.
        /// </summary>
        public static void Step(float dt = 0.02f)
        {
            if (inFrame)
                throw new InvalidOperationException("Host.Step cannot run inside a frame.");
            inFrame = true;
            try
            {
                Time.BeginFrame(dt);
                RunStarts();
                Dispatch(Msg.FixedUpdate);
                Physics.CheckTriggers();
                Dispatch(Msg.Update);
                Scheduler.Resume();
                Scheduler.RunInvokes();
                try
                {
                    TweenUpdate?.Invoke(Time.deltaTime);
                }
                catch (Exception ex)
                {
                    Report(ex);
                }
                Dispatch(Msg.LateUpdate);
                GuiRecorder.BeginPass();
                Dispatch(Msg.OnGUI);
                GuiRecorder.EndPass();
                FlushDestroyed();
            }
            finally
            {
                inFrame = false;
            }
        }

        /// <summary>Steps frames of dt until the given game time has passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            double end = Time.now + seconds;
            while (Time.now < end - 1e-6)
                Step(dt);
        }

        /// <summary>Destroys every object at once (OnDisable/OnDestroy run) and clears all engine state, then raises WorldReset.</summary>
        public static void Reset()
        {
            for (int round = 0; round < 10 && objects.Any(o => !o.destroyed); round++)
            {
                foreach (var go in objects.ToArray())
                    DestroyNow(go.transform.root.gameObject);
            }
            objects.Clear();
            components.Clear();
            behaviours.Clear();
            doomed.Clear();
            Scheduler.Clear();
            Physics.Clear();
            GuiRecorder.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Random.InitState(0);
            WorldReset?.Invoke();
        }

        /// <summary>
        /// Sets a field by name (any visibility, base classes too), as a scene file sets serialized fields. Returns target.
        /// </summary>
        public static T Set<T>(T target, string field, object value)
        {
            var info = FindField(target.GetType(), field);
            var type = info.FieldType;
            if (value != null && !type.IsInstanceOfType(value))
                throw new ArgumentException($"Cannot assign {value.GetType().Name} to {type.Name} field '{field}' of {target.GetType().Name}");
            info.SetValue(target, value);
            return target;
        }

        /// <summary>Reads a field by name (any visibility, base classes too).</summary>
        public static TValue Get<TValue>(object target, string field) => (TValue)FindField(target.GetType(), field).GetValue(target);

        private static FieldInfo FindField(Type type, string field)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = type; t != null; t = t.BaseType)
            {
                var info = t.GetField(field, flags) ?? t.GetField($"<{field}>k__BackingField", flags);
                if (info != null)
                    return info;
            }
            throw new ArgumentException($"{type.Name} has no field '{field}'");
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Register(Component c)
        {
            components.Add(c);
            if (c is Behaviour b)
                behaviours.Add(b);
        }

        /// <summary>Live objects of the type on active GameObjects, in creation order.</summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            var all = type.IsAssignableFrom(typeof(GameObject)) ? objects.Cast<Object>() : Enumerable.Empty<Object>();
            if (type != typeof(GameObject))
                all = all.Concat(components.Where(type.IsInstanceOfType));
            return all.ToArray().Where(o => !o.destroyed && (o as GameObject ?? ((Component)o).gameObject).activeInHierarchy);
        }

        /// <summary>Brings a behaviour in line with its state: Awake once its object is active, then OnEnable or OnDisable.</summary>
        internal static void UpdateBehaviour(Behaviour b)
        {
            if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, Msg.Awake);
            }
            bool wanted = !b.destroyed && b.awoken && b.enabledFlag && b.gameObject.activeInHierarchy;
            if (wanted != b.live)
            {
                b.live = wanted;
                Send(b, wanted ? Msg.OnEnable : Msg.OnDisable);
            }
        }

        /// <summary>Updates every behaviour under go (depth-first, components in order) after a change of activity.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (var g in Subtree(go).Where(g => !g.destroyed))
            {
                if (!g.activeInHierarchy)
                    Scheduler.StopFor(g, false);
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                    UpdateBehaviour(b);
            }
        }

        private static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                list.InsertRange(i + 1, list[i].transform.kids.Select(k => k.gameObject));
            return list;
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (Object.IsAlive(obj))
                doomed.Add((obj, Time.now + delay));
        }

        /// <summary>OnDisable (if enabled), OnDestroy (if awoken), then the object is marked destroyed and unparented.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
                return;
            if (obj is Transform)
            {
                Debug.LogError($"Can't destroy Transform component of '{obj.name}'. Destroy the GameObject instead.");
                return;
            }
            var all = obj is GameObject go ? Subtree(go) : new List<GameObject>();
            var scripts = obj is Behaviour single ? new[] { single } : all.SelectMany(g => g.components.OfType<Behaviour>()).ToArray();
            foreach (var b in scripts.Where(b => b.live))
            {
                b.live = false;
                Send(b, Msg.OnDisable);
            }
            foreach (var b in scripts.Where(b => b.awoken && !b.destroyed))
                Send(b, Msg.OnDestroy);
            foreach (var g in all)
            {
                Scheduler.StopFor(g, true);
                g.components.ForEach(c => c.destroyed = true);
                g.destroyed = true;
            }
            if (obj is GameObject root)
                root.transform.Attach(null);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Scheduler.Stop(mb, co => true);
                    Scheduler.CancelInvoke(mb, null);
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        private static void FlushDestroyed()
        {
            for (int round = 0; round < 100 && doomed.Any(d => d.time <= Time.now + 1e-6); round++)
            {
                var due = doomed.Where(d => d.time <= Time.now + 1e-6).ToArray();
                doomed.RemoveAll(d => d.time <= Time.now + 1e-6);
                foreach (var d in due)
                    DestroyNow(d.obj);
            }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Start for each enabled behaviour not started yet, in the order added, including ones a Start adds.</summary>
        private static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                var waiting = behaviours.Where(b => b.live && !b.started).ToArray();
                if (waiting.Length == 0)
                    return;
                foreach (var b in waiting.Where(b => b.live && !b.started))
                {
                    b.started = true;
                    Send(b, Msg.Start);
                }
            }
        }

        private static void Dispatch(Msg msg)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.live || !b.started || Methods(b.GetType())[(int)msg] == null)
                    continue;
                if (msg == Msg.OnGUI)
                    GuiRecorder.BeginCall();
                Send(b, msg);
            }
        }

        internal static void Send(Behaviour b, Msg msg, object argument = null)
        {
            var method = Methods(b.GetType())[(int)msg];
            if (method != null)
                Call(b, method, method.GetParameters().Length == 1 ? new[] { argument } : null);
        }

        /// <summary>Calls a script method (an IEnumerator result runs as a coroutine); an exception is printed as an error.</summary>
        internal static void Call(Behaviour b, MethodInfo method, object[] arguments)
        {
            try
            {
                if (method.Invoke(b, arguments) is IEnumerator routine && b is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            }
            catch (Exception ex)
            {
                Report(ex is TargetInvocationException { InnerException: { } inner } ? inner : ex);
            }
        }

        /// <summary>Prints the exception as an error line with the first lines of its stack (reflection frames left out).</summary>
        internal static void Report(Exception ex)
        {
            var lines = ex.ToString().Split('\n').Where(l => !l.TrimStart().StartsWith("at System.Reflection.", StringComparison.Ordinal));
            Debug.LogError(string.Join("\n", lines.Take(4)).TrimEnd());
        }

        /// <summary>The message methods of a type: the most derived declaration, any visibility; cached per type.</summary>
        private static MethodInfo[] Methods(Type type)
        {
            if (messages.TryGetValue(type, out var found))
                return found;
            found = new MethodInfo[Enum.GetValues<Msg>().Length];
            foreach (var msg in Enum.GetValues<Msg>())
            {
                bool takesCollider = msg >= Msg.OnTriggerEnter;
                for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && found[(int)msg] == null; t = t.BaseType)
                {
                    found[(int)msg] = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == msg.ToString() && !m.IsGenericMethodDefinition && m.GetParameters() is var p
                            && (p.Length == 0 || (takesCollider && p.Length == 1 && p[0].ParameterType.IsAssignableFrom(typeof(Collider)))));
                }
            }
            return messages[type] = found;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            deltaTime = dt;
            now += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    /// <summary>Prints one line per call to Console.Out: plain for Log, with "Warning: " or "Error: " before it otherwise.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message ?? "Null"));
    }

    /// <summary>Preferences kept in memory; a key read with another type than it was set with gives the default.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteAll() => values.Clear();
    }
}
