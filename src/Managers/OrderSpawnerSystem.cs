using System;
using System.Collections.Generic;
using _Scripts.Profiles.Customers;
using _Scripts.Systems;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Scripts.Managers
{
    /// <summary>
    /// Gives each dine-in customer an order slip; a customer's orderId is its slip's index in
    /// allDineInOrders.
    /// </summary>
    public class OrderSpawnerSystem : MonoBehaviour
    {
        public static OrderSpawnerSystem Instance;

        public List<OrderSlip> allDineInOrders;
        public BaseOrder dineInBaseOrder;
        [SerializeField] private OrderSlip orderSlipPrefab;

        private void Awake()
        {
            Instance = this;
        }

        public void SpawnDineInOrder(CustomerProfile customer)
        {
            var food = ((SandwichBuilder.SandwichType) Random.Range(0, 3)).ToString();
            var slip = Instantiate(orderSlipPrefab, customer.stackPos);
            slip.SetOrder(food);

            customer.customerOrderFood = food;
            customer.orderId = allDineInOrders.Count;
            allDineInOrders.Add(slip);
        }
    }

    /// <summary>
    /// The cash one order adds to the dine-in pile.
    /// </summary>
    [Serializable]
    public class BaseOrder
    {
        public int generation;
    }
}
