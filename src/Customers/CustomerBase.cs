using UnityEngine;

namespace _Scripts.Customers
{
    /// <summary>
    /// What every customer carries: its order (the food's name and the slip's index in
    /// OrderSpawnerSystem.allDineInOrders) and the point it walks to in the queue.
    /// </summary>
    public class CustomerBase : MonoBehaviour
    {
        public string customerOrderFood;
        public int orderId = -1;
        public Transform reachedPoint;

        private void Awake()
        {
            // A point of its own outside the customer, so moving the customer does not move it.
            reachedPoint = new GameObject($"{name} reached point").transform;
        }

        private void OnDestroy()
        {
            if (reachedPoint != null)
                Destroy(reachedPoint.gameObject);
        }
    }
}
