// Stand-in for the Unity engine (UnityEngine): Transform, a node of the parent chain (world = parent * T * R * S).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        internal Transform(GameObject owner)
        {
            go = owner;
        }

        public Transform parent
        {
            get => par;
            set => SetParent(value, true);
        }

        public Transform root => par == null ? this : par.root;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public Vector3 localPosition
        {
            get => lp;
            set => lp = value;
        }

        /// <summary>
        /// This stub gives localRotation a setter only, unlike Unity, where it can be read as well.
        /// </summary>
        public Quaternion localRotation
        {
            set => lr = value;
        }

        public Vector3 localScale
        {
            get => ls;
            set => ls = value;
        }

        public Vector3 localEulerAngles
        {
            get => lr.eulerAngles;
            set => lr = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => par == null ? lp : par.TransformPoint(lp);
            set => lp = par == null ? value : par.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => par == null ? lr : par.rotation * lr;
            set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value;
        }

        /// <summary>
        /// Read-only in this stub, whereas Unity's eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
        }

        /// <summary>
        /// Read-only in this stub, whereas setting forward in Unity turns the transform to face the
        /// given direction.
        /// </summary>
        public Vector3 forward
        {
            get => rotation * Vector3.forward;
        }

        public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = lr * Vector3.Scale(ls, point) + lp;
            return par == null ? p : par.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point) => Divide(Quaternion.Inverse(lr) * ((par == null ? point : par.InverseTransformPoint(point)) - lp), ls);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        /// <summary>Turns forward toward the target, with up toward Vector3.up; a null target does nothing.</summary>
        public void LookAt(Transform target)
        {
            if (target != null)
                LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f)
                rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>Appends this node to p's children; with worldPositionStays the world position, rotation and scale are kept.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            p = IsAlive(p) ? p : null;
            if (destroyed || ReferenceEquals(p, par))
                return;
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError($"Cannot parent '{name}' under its own child '{p.name}'");
                return;
            }
            Vector3 worldPosition = position, worldScale = lossyScale;
            var worldRotation = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                SetPositionAndRotation(worldPosition, worldRotation);
                ls = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            Host.Refresh(gameObject);
        }

        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.par)
            {
                if (ReferenceEquals(t, p))
                    return true;
            }
            return false;
        }

        /// <summary>The descendant at a '/'-separated path of child names, or null.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
                t = t?.kids.Find(k => k.name == part);
            return t;
        }

        internal void Attach(Transform p)
        {
            par?.kids.Remove(this);
            par = p;
            p?.kids.Add(this);
        }

        internal void CopyLocal(Transform source) => (lp, lr, ls) = (source.lp, source.lr, source.ls);

        private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
    }
}
