/*
 * Marks a seat as free or taken through UseTheSpot and EmptyTheSpot, and holds public references
 * to the seated customer, a stacking handler and a cash system, which other components fill in and
 * read.
 */
using _Scripts.Profiles;
using _Scripts.Profiles.Customers;
using _Scripts.Systems;
using UnityEngine;

namespace _Scripts.Helpers
{
    public class SittingPoint : MonoBehaviour
    {
        /// <summary>
        /// Serialized so the occupied state can be seen and set in the Inspector.
        /// </summary>
        [SerializeField] private bool isOccupied;
        public CustomerProfile curCustomer;
        public StackingHandler stackingHandler;
        public CashGenerationSystem cashGenerationSystem;
        
        
        public void UseTheSpot()
        {
            isOccupied = true;
        }

        public void EmptyTheSpot()
        {
            isOccupied = false;
        }

        public bool IsOccupied()
        {
            return isOccupied;
        }
    }
}
