/*
 * Keeps a static handle set in Awake and checks CashManager's total against a price. When an item
 * is bought it takes the fixed itemPrice off that total, and it counts handed-out items by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.Managers
{
    /// <summary>
    /// Buys placed items with the player's cash and counts the products handed out by name.
    /// </summary>
    public class CashCreationManager : MonoBehaviour
    {
        public static CashCreationManager InstanceCashCreation;

        [SerializeField] private int itemPrice;
        public readonly Dictionary<string, int> itemCounters = new Dictionary<string, int>();

        private void Awake()
        {
            InstanceCashCreation = this;
        }

        public bool HasEnoughCash(int amount)
        {
            return CashManager.Instance.GetTotalCash() >= amount;
        }

        public void BuyItem(Vector3 itemPosition)
        {
            CashManager.Instance.DecrementCashAmount(itemPrice);
            Debug.Log($"Bought the item at {itemPosition} for {itemPrice}");
        }

        public void IncrementCounter(string itemName)
        {
            // TryGetValue leaves count at 0 for a name not seen yet, so the first call stores 1
            // and each later call adds one.
            itemCounters.TryGetValue(itemName, out var count);
            itemCounters[itemName] = count + 1;
        }
    }
}
