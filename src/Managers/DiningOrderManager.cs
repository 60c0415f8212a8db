using System.Collections.Generic;
using System.Linq;
using _Scripts.Profiles;
using _Scripts.Profiles.Customers;
using UnityEngine;

namespace _Scripts.Managers
{
    /// <summary>
    /// Tracks the tables: a table with trash on a seat needs cleaning (cleanError shows), a clean
    /// one with no seat taken is free; and the customers who are eating.
    /// </summary>
    public class DiningOrderManager : MonoBehaviour
    {
        public static DiningOrderManager Instance;

        public List<DiningTableProfile> freeTables;
        public List<CustomerProfile> eatingCustomers;
        public GameObject cleanError;

        private void Awake()
        {
            Instance = this;
        }

        public void CheckForTableClean()
        {
            var tables = FindObjectsOfType<DiningTableProfile>();
            var needsCleaning = false;
            freeTables.Clear();

            foreach (var table in tables)
            {
                var hasTrash = table.sittingPoints.Any(x => x.stackingHandler.grabbables.Count > 0);
                needsCleaning |= hasTrash;

                if (!hasTrash && !table.sittingPoints.Any(x => x.IsOccupied()))
                    freeTables.Add(table);
            }

            cleanError.SetActive(needsCleaning);
        }
    }
}
