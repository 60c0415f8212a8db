// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour and MonoBehaviour.
// Lifecycle messages are delivered by Host (Host.cs); coroutines and Invoke by Scheduler (Coroutines.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        private string tagName = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform(this);
            components.Add(transform);
            Host.Register(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is accepted as the layer here, whereas Unity logs an error for a layer outside 0
        /// to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && !destroyed && (transform.par == null || transform.par.gameObject.activeInHierarchy);

        public string tag
        {
            get => tagName;
            // Any string is taken as a tag and null becomes "Untagged", whereas Unity throws for a
            // tag that is not defined in its tag list. CompareTag just compares strings, where
            // Unity also logs an error for an undefined tag.
            set => tagName = value ?? "Untagged";
        }

        public bool CompareTag(string tag) => tagName == tag;

        public void SetActive(bool value)
        {
            if (destroyed || activeFlag == value)
                return;
            activeFlag = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the [RequireComponent] types first; Awake and OnEnable run at once if the object is active.</summary>
        public Component AddComponent(Type type)
        {
            if (destroyed || type == typeof(Transform) || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError($"AddComponent of {type?.Name} to '{name}' failed");
                return null;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                        AddComponent(needed);
                }
            }
            var component = Attach(type);
            if (component is Behaviour behaviour)
                Host.UpdateBehaviour(behaviour);
            return component;
        }

        /// <summary>Creates and registers a component without running any message.</summary>
        internal Component Attach(Type type)
        {
            Component.pending = this;
            try
            {
                var component = (Component)Activator.CreateInstance(type, true);
                component.go = this;
                components.Add(component);
                Host.Register(component);
                return component;
            }
            finally
            {
                Component.pending = null;
            }
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>Self first, then the children depth-first; inactive objects are skipped unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false) => Below(includeInactive).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Below(includeInactive).OfType<T>().ToArray();

        private IEnumerable<Component> Below(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                foreach (var c in components.Where(c => !c.destroyed))
                    yield return c;
            }
            foreach (var child in transform.kids.ToArray())
            {
                foreach (var c in child.gameObject.Below(includeInactive))
                    yield return c;
            }
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.FindAll(typeof(GameObject)).Cast<GameObject>().Where(go => go.CompareTag(tag)).ToArray();
    }

    public class Component : Object
    {
        [ThreadStatic]
        internal static GameObject pending;
        internal GameObject go;

        public Component()
        {
            go = pending;
        }

        public GameObject gameObject => go;
        public Transform transform => go?.transform;

        /// <summary>
        /// Only the getter is overridden, so setting name on a component stores it in the Object
        /// base field and leaves the game object's name unchanged, while in Unity it renames the
        /// game object.
        /// </summary>
        public override string name => go?.name ?? base.name;

        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken;
        internal bool live;
        internal bool started;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (!destroyed)
                    Host.UpdateBehaviour(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine);

        /// <summary>Stops the coroutine started with this very enumerator; a fresh one stops nothing.</summary>
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, c => ReferenceEquals(c.root, routine));
        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, c => ReferenceEquals(c, routine));
        public void StopAllCoroutines() => Scheduler.Stop(this, c => true);

        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
    }
}
