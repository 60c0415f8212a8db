// Stand-in for the Unity engine (UnityEngine): colliders as world-space boxes (rotation ignored), trigger
// enter/stay/exit between them, raycasts against those boxes, Rigidbody as plain state, LayerMask and Bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Intersects(Bounds o) => Math.Abs(center.x - o.center.x) <= extents.x + o.extents.x
            && Math.Abs(center.y - o.center.y) <= extents.y + o.extents.y && Math.Abs(center.z - o.center.z) <= extents.z + o.extents.z;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>World box: the local center through the transform, half-extents scaled by lossyScale.</summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var half = Vector3.Scale(size * 0.5f, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), half * 2f);
            }
        }
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>Plain state: MovePosition sets the transform at once; nothing is simulated.</summary>
    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        private static Dictionary<long, (Collider a, Collider b)> touching = new Dictionary<long, (Collider, Collider)>();

        /// <summary>
        /// The nearest collider on an active object whose layer is in the mask, hit within maxDistance;
        /// as in Unity, a box that contains the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = default;
            var dir = direction.normalized;
            foreach (var c in Active().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var box = c.bounds;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Slab(origin.x, dir.x, box.min.x, box.max.x, ref near, ref far);
                Slab(origin.y, dir.y, box.min.y, box.max.y, ref near, ref far);
                Slab(origin.z, dir.z, box.min.z, box.max.z, ref near, ref far);
                if (near <= far && near >= 0f && near <= maxDistance && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Narrows [near, far] to where the ray is between min and max on one axis (empty if it never is).</summary>
        private static void Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                if (o < min || o > max)
                    (near, far) = (float.PositiveInfinity, float.NegativeInfinity);
                return;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
        }

        private static List<Collider> Active() =>
            Host.components.OfType<Collider>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();

        /// <summary>
        /// Pairs of boxes that touch, one of them a trigger, on different GameObjects: OnTriggerExit for pairs that
        /// stopped (or whose collider went away), then OnTriggerEnter for new pairs and OnTriggerStay for the others.
        /// </summary>
        internal static void CheckTriggers()
        {
            var live = Active();
            var boxes = live.Select(c => c.bounds).ToArray();
            var now = new Dictionary<long, (Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && !ReferenceEquals(a.gameObject, b.gameObject) && boxes[i].Intersects(boxes[j]))
                        now[a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id] = (a, b);
                }
            }
            var before = touching;
            touching = now;
            foreach (var pair in before.Where(p => !now.ContainsKey(p.Key)))
                Notify(pair.Value.a, pair.Value.b, Host.Msg.OnTriggerExit);
            foreach (var pair in now)
                Notify(pair.Value.Item1, pair.Value.Item2, before.ContainsKey(pair.Key) ? Host.Msg.OnTriggerStay : Host.Msg.OnTriggerEnter);
        }

        /// <summary>Every MonoBehaviour on each side's active GameObject (disabled ones too, as in Unity) gets the other collider.</summary>
        private static void Notify(Collider a, Collider b, Host.Msg msg)
        {
            foreach (var (receiver, other) in new[] { (a, b), (b, a) })
            {
                foreach (var mb in receiver.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                        Host.Send(mb, msg, other);
                }
            }
        }

        internal static void Clear() => touching.Clear();
    }
}
