using UnityEngine;

namespace _Scripts.TestingFolder
{
    /// <summary>
    /// Marker that stands over its target each frame.
    /// </summary>
    public class WaypointMarker : MonoBehaviour
    {
        public Transform target;
        [SerializeField] private Vector3 offset;

        private void LateUpdate()
        {
            if (target == null)
                return;

            transform.position = target.position + offset;
        }
    }
}
