/*
 * Spawns drive-thru cars on a timer, up to a cap, by firing UNLOCK_NEW_DRIVE_THRU_CAR. This
 * manager handles that event itself, instantiating the car and adding it to cars.
 */
using _Scripts.Profiles;
using _Scripts.Profiles.Customers;
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.Managers
{
    public class DriveThruCustomerManager : MonoBehaviour
    {
        public static DriveThruCustomerManager Instance;

        public List<CarProfile> cars;

        [SerializeField] private CarProfile carPrefab;

        [SerializeField] private Transform carSpawnPos;
        [SerializeField] private int maxCarsAllowed;
        [SerializeField] private float carSpawningDelay;

        private float curTimer;
        public bool startSystem;
        
        private void Awake()
        {
            Instance = this;
        }

        private void LateUpdate()
        {
            // The timer keeps growing while the cap blocks spawning, so a car follows on the next
            // frame after a slot frees. For example, with a 5 s delay and the cap full for 20 s,
            // the event fires as soon as a slot opens.
            DriveThruCustomerManager.Instance.curTimer += Time.deltaTime;

            if (curTimer >= carSpawningDelay && cars.Count < maxCarsAllowed && carSpawnPos != null && startSystem)
            {
                curTimer = 0;
                EventsManager.FireEvent(GameEvents.UNLOCK_NEW_DRIVE_THRU_CAR);
            }
        }

        private void OnEnable()
        {
            EventsManager.AddListener(GameEvents.UNLOCK_NEW_DRIVE_THRU_CAR, SpawnNextCar);
        }

        private void OnDisable()
        {
            EventsManager.RemoveListener(GameEvents.UNLOCK_NEW_DRIVE_THRU_CAR, SpawnNextCar);
        }

        private void SpawnNextCar()
        {
            // Checks the cap again here because the event can arrive outside LateUpdate's own
            // check.
            if (cars.Count >= maxCarsAllowed)
                return;

            // The car counts in cars until it is despawned at the bounds, so the cap holds.
            CarProfile carProfile = Instantiate(carPrefab, carSpawnPos.transform.position, carSpawnPos.rotation);
            cars.Add(carProfile);
        }
    }
}
