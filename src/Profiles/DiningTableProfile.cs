/*
 * Keeps a dining table's seats and hands them out. On Start the table registers itself with the
 * scene's DineInCustomerManager, which can then ask whether a seat is free and claim the first
 * free one.
 */
using _Scripts.Helpers;
using _Scripts.Managers;
using UnityEngine;

namespace _Scripts.Profiles
{
    public class DiningTableProfile : MonoBehaviour
    {
        public SittingPoint[] sittingPoints;
        private DineInCustomerManager customerManager;

        private void Start()
        {
            customerManager = FindObjectOfType<DineInCustomerManager>();
            customerManager.AddTableToTheCounter(this);
        }

        /// <summary>
        /// Claims the first free seat in array order and returns its transform, or null when every
        /// seat is taken.
        /// </summary>
        public Transform CheckForSittingPosition()
        {
            for (var i = 0; i < sittingPoints.Length; i++)
            {
                if (!sittingPoints[i].IsOccupied())
                {
                    sittingPoints[i].UseTheSpot();
                    return sittingPoints[i].transform;
                }
            }

            return null;
        }

        public bool AnySpotAvailable()
        {
            for (var i = 0; i < sittingPoints.Length; i++)
            {
                if (!sittingPoints[i].IsOccupied())
                {
                    return true;
                }
            }
            
            return false;
        }
    }
}
