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
        public float stoppingDistance { get; set; }

        public Vector3 destination
        {
            set => SetDestination(value);
        }

        /// <summary>Straight-line distance on the horizontal plane from the agent to its destination, measured now.</summary>
        public float remainingDistance => hasTarget ? Flat(target - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            (this.target, hasTarget) = (target, true);
            return true;
        }

        private static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        private void Update()
        {
            var toTarget = Flat(target - transform.position);
            float distance = toTarget.magnitude;
            if (!hasTarget || distance <= stoppingDistance || distance < 1e-5f)
                return;
            // The last step ends 1 mm inside the stopping distance, so remainingDistance <= stoppingDistance holds after it.
            var direction = toTarget / distance;
            transform.position += direction * Mathf.Min(speed * Time.deltaTime, distance - Mathf.Max(0f, stoppingDistance - 0.001f));
            transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
