// Stand-in for the Unity engine (UnityEngine): Object, with Unity's null semantics for destroyed objects,
// Instantiate (deep copy of a GameObject hierarchy with internal references remapped), Destroy and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        public override bool Equals(object other) => other == null ? !IsAlive(this) : other is Object o && this == o;
        public override int GetHashCode() => id;

        internal static bool IsAlive(Object o) => (object)o != null && !o.destroyed;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => IsAlive(a) && IsAlive(b) ? ReferenceEquals(a, b) : IsAlive(a) == IsAlive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);

        public static void Destroy(Object obj, float t = 0f) => Host.QueueDestroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Host.FindAll(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.FindAll(typeof(T)).Cast<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original, Transform parent, bool worldSpace = false) where T : Object => (T)Clone(original, parent, worldSpace, null, null);

        private static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Objects other than game objects and components are copied shallowly by
                // MemberwiseClone, with a Material going through its copy constructor. Lists and
                // arrays they hold stay shared with the original, whereas Unity's Instantiate
                // copies their serialized data.
                var copy = original is Material m ? new Material(m) : (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            // The copy is built inactive, so no message runs before every field is in place.
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(source, null, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            }
            root.name = source.name + "(Clone)";
            if (IsAlive(parent))
                root.transform.SetParent(parent, false);
            if (position.HasValue || worldSpace || !IsAlive(parent))
                root.transform.SetPositionAndRotation(position ?? source.transform.position, rotation ?? source.transform.rotation);
            root.activeFlag = source.activeFlag;
            Host.Refresh(root);
            return original is GameObject ? root : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { activeFlag = parent != null && source.activeFlag, tag = source.tag, layer = source.layer };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            go.transform.Attach(parent);
            foreach (var c in source.components.ToArray())
            {
                if (!(c is Transform) && !c.destroyed)
                    map[c] = go.Attach(c.GetType());
            }
            foreach (var child in source.transform.kids.ToArray())
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies every instance field below the engine base classes (events excepted) into the clone.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabledFlag = b.enabledFlag;
            // Every instance field is copied, private or public, including ones Unity would not
            // serialize, such as private fields without SerializeField or fields marked
            // NonSerialized. Unity's Instantiate leaves those at the values a new component starts
            // with.
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(Fields).Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    field.SetValue(to, CopyValue(field.GetValue(from), map, 0));
            }
        }

        /// <summary>
        /// A field value for a clone: references into the copied hierarchy are remapped, lists, arrays and
        /// dictionaries become new containers, and [Serializable] data classes are copied deeply, as Unity does.
        /// </summary>
        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            var type = value?.GetType();
            if (value == null || value is string || type.IsValueType)
                return value;
            if (map.TryGetValue(value, out var mapped))
                return mapped;
            if (value is Object)
                return value;
            if (value is Array array && array.Rank == 1)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                    list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return Activator.CreateInstance(type, value);
            if (depth > 8 || !type.IsDefined(typeof(SerializableAttribute), false) || (type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal))
                return value;
            var data = RuntimeHelpers.GetUninitializedObject(type);
            // Registering the copy in map makes two fields that hold the same data object share
            // one copy, and it also ends cycles. Unity's default serialization instead gives each
            // field its own copy.
            map[value] = data;
            for (var t = type; t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Fields))
                    field.SetValue(data, CopyValue(field.GetValue(value), map, depth + 1));
            }
            return data;
        }
    }
}
