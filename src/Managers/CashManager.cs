/*
 * Holds the player's cash as an int and resets it to startingCash on Awake. After every change it
 * clamps the value at zero, refreshes the label and raises EventsManager.CashUpdated.
 */
using TMPro;
using UnityEngine;

namespace _Scripts.Managers
{
    public class CashManager : MonoBehaviour
    {
        public static CashManager Instance;
        
        [SerializeField] private int totalCash;
        [SerializeField] private int startingCash;
        [SerializeField] private TextMeshProUGUI cashText;
        
        private void Awake()
        {
            Instance = this;
            totalCash = startingCash;
            cashText.text = startingCash.ToString("0");
        }

        private void CheckForFloatingErrorForCurCash()
        {
            // Clamps after the change: 30 cash minus 50 leaves 0, not -20, and the missing 20 is
            // simply dropped.
            if (totalCash < 0)
                totalCash = 0;
        }

        public void DecrementCashAmount(int amount)
        {
            totalCash -= amount;
            CheckForFloatingErrorForCurCash();
            cashText.text = totalCash.ToString("0");
            EventsManager.CashUpdated();
        }
        
        /// <summary>
        /// A negative amount goes through the same clamp.
        /// </summary>
        public void IncrementCash(int amount)
        {
            totalCash += amount;
            CheckForFloatingErrorForCurCash();
            cashText.text = totalCash.ToString("0");
            EventsManager.CashUpdated();
        }

        public int GetTotalCash()
        {
            return totalCash;
        }
    }
}
