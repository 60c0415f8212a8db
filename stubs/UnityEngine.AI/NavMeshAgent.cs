// Stand-in for Unity's navigation (UnityEngine.AI): NavMeshAgent walks straight to its destination on the
// horizontal plane (no obstacles, y kept) at speed units per second, facing the way it goes, and stops just
// inside stoppingDistance. Its Update runs in the Host's Update phase.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 target;
        private bool hasTarget;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }

        public Vector3 destination
        {
            get => hasTarget ? target : transform.position;
            set => SetDestination(value);
        }

        /// <summary>Straight-line distance on the horizontal plane from the agent to its destination, measured now.</summary>
        public float remainingDistance => hasTarget ? Flat(target - transform.position).magnitude : 0f;

        public bool hasPath => hasTarget && remainingDistance > stoppingDistance;

        public bool SetDestination(Vector3 target)
        {
            (this.target, hasTarget) = (target, true);
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            (hasTarget, velocity) = (false, Vector3.zero);
            return true;
        }

        private static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        private void Update()
        {
            velocity = Vector3.zero;
            var toTarget = Flat(target - transform.position);
            float distance = toTarget.magnitude;
            if (!hasTarget || isStopped || distance <= stoppingDistance || distance < 1e-5f)
                return;
            // The last step ends 1 mm inside the stopping distance, so remainingDistance <= stoppingDistance holds after it.
            var direction = toTarget / distance;
            transform.position += direction * Mathf.Min(speed * Time.deltaTime, distance - Mathf.Max(0f, stoppingDistance - 0.001f));
            transform.rotation = Quaternion.LookRotation(direction);
            velocity = direction * speed;
        }
    }
}
