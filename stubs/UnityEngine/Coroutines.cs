// Stand-in for the Unity engine (UnityEngine): coroutines (YieldInstruction, WaitForSeconds, Coroutine)
// and MonoBehaviour.Invoke/InvokeRepeating, driven once per frame by Host.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Resumes the coroutine once the given seconds of game time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int readyFrame;
        internal double readyTime;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }
    }

    internal static class Scheduler
    {
        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double time;
            public float rate;
            public bool cancelled;
        }

        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        /// <summary>Resumes every coroutine whose wait is over; those of destroyed or inactive objects end.</summary>
        internal static void Resume()
        {
            foreach (var c in running.ToArray())
            {
                c.done |= c.owner.destroyed || !c.owner.gameObject.activeInHierarchy;
                if (c.done || Time.frameCount < c.readyFrame || Time.now + 1e-6 < c.readyTime || (c.waitFor != null && !c.waitFor.done))
                    continue;
                c.waitFor = null;
                Advance(c);
            }
            running.RemoveAll(c => c.done);
        }

        /// <summary>Runs the coroutine up to its next yield; a yielded IEnumerator runs at once as a sub-coroutine.</summary>
        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    c.done = true;
                    Host.Report(ex);
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                c.readyFrame = Time.frameCount + 1;
                c.readyTime = top.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
                c.waitFor = top.Current as Coroutine;
                if (!(top.Current is IEnumerator nested))
                    return;
                c.stack.Push(nested);
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match) =>
            running.ForEach(c => c.done |= ReferenceEquals(c.owner, owner) && match(c));

        /// <summary>Ends the coroutines of every behaviour on go; when it is destroyed, its invokes too.</summary>
        internal static void StopFor(GameObject go, bool destroyed)
        {
            running.ForEach(c => c.done |= ReferenceEquals(c.owner.gameObject, go));
            if (destroyed)
                invocations.ForEach(i => i.cancelled |= ReferenceEquals(i.owner.gameObject, go));
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            MethodInfo method = null;
            for (var t = owner.GetType(); t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
            }
            if (method == null)
                Debug.LogError($"Trying to Invoke method: {owner.GetType().Name}.{name} couldn't be called.");
            else if (rate >= 0f && rate <= 0.00001f)
                Debug.LogError("Invoke repeat rate has to be larger than 0.00001F");
            else
                invocations.Add(new Invocation { owner = owner, name = name, method = method, time = Time.now + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name) =>
            invocations.ForEach(i => i.cancelled |= ReferenceEquals(i.owner, owner) && (name == null || i.name == name));

        /// <summary>Calls every due invoke (skipped while the object is inactive); a fast repeating one catches up.</summary>
        internal static void RunInvokes()
        {
            foreach (var i in invocations.ToArray())
            {
                for (int guard = 0; !i.cancelled && Time.now + 1e-6 >= i.time && guard < 10000; guard++)
                {
                    i.cancelled = i.owner.destroyed || i.rate < 0f;
                    i.time += i.rate;
                    if (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy)
                        Host.Call(i.owner, i.method, null);
                }
            }
            invocations.RemoveAll(i => i.cancelled);
        }

        internal static void Clear()
        {
            running.Clear();
            invocations.Clear();
        }
    }
}
