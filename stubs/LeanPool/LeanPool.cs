// Stand-in for Lean Pool (Lean.Pool.LeanPool): spawns clones of prefabs and keeps despawned
// clones for reuse.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Lean.Pool
{
    public static class LeanPool
    {
        // Reference comparison: Unity's Equals treats every destroyed object as equal to null.
        private static readonly Dictionary<GameObject, GameObject> prefabOfClone =
            new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<GameObject, List<GameObject>> despawned =
            new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);

        static LeanPool()
        {
            Host.WorldReset += () =>
            {
                prefabOfClone.Clear();
                despawned.Clear();
            };
        }

        // Reuses a despawned clone of prefab if one is left, else instantiates a new one.
        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            if (prefab == null)
            {
                Debug.LogError("Attempting to spawn a null prefab.");
                return null;
            }
            if (despawned.TryGetValue(prefab, out List<GameObject> free))
            {
                while (free.Count > 0)
                {
                    GameObject clone = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                    if (clone == null)
                    {
                        prefabOfClone.Remove(clone);
                        continue;
                    }
                    clone.transform.parent = parent;
                    clone.transform.position = position;
                    clone.transform.rotation = rotation;
                    clone.SetActive(true);
                    return clone;
                }
            }
            GameObject created = Object.Instantiate(prefab, position, rotation, parent);
            prefabOfClone[created] = prefab;
            return created;
        }

        // Deactivates a pooled clone (unparented, so it leaves its parent's children) and keeps it
        // for reuse; an object the pool did not spawn is destroyed.
        public static void Despawn(GameObject clone, float delay = 0f)
        {
            if (clone == null)
            {
                Debug.LogWarning("Attempting to despawn a null clone.");
                return;
            }
            if (delay > 0f)
            {
                DOVirtual.DelayedCall(delay, () => Despawn(clone)).SetLink(clone);
                return;
            }
            if (!prefabOfClone.TryGetValue(clone, out GameObject prefab))
            {
                Object.Destroy(clone);
                return;
            }
            if (!despawned.TryGetValue(prefab, out List<GameObject> free))
            {
                free = new List<GameObject>();
                despawned[prefab] = free;
            }
            if (free.Exists(o => ReferenceEquals(o, clone)))
            {
                Debug.LogWarning("You're attempting to despawn " + clone.name + ", but it's already despawned.");
                return;
            }
            clone.SetActive(false);
            clone.transform.parent = null;
            free.Add(clone);
        }
    }
}
