using System;
using System.Collections.Generic;
using _Scripts.Profiles.Counters;
using _Scripts.Systems.Worker;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Scripts.Managers
{
    /// <summary>
    /// Hands counters to workers. Each Check method claims the first free counter of its type with
    /// SetWorker(true) before returning it, so two callers never get the same counter; null means
    /// none of that type is free.
    /// </summary>
    public class WorkersManager : MonoBehaviour
    {
        #region PUBLIC FIELDS

        public static WorkersManager Instance;

        #endregion

        #region SERIALIZED FIELDS

        [SerializeField] private List<CounterHandlerProfile> allCounters;
        [SerializeField] private List<WorkerSystem> curWorkers;

        [SerializeField] private WorkerSystem workerPrefab;
        [SerializeField] private int maxWorkerAllowed;
        [SerializeField] private Transform[] spawnPositions;
        [SerializeField] private int workersInTheScene;

        #endregion

        #region MONOBEHAVIOUR METHODS

        private void Awake()
        {
            Instance = this;
        }

        private  void Start()=>
            IndicateTrayToCounter();

        private void OnEnable()
        {
            EventsManager.OnAddWorker += AddWorker;
            EventsManager.OnIncrementLimitWorker += IndicateTrayToCounter;
        }

        private void OnDisable()
        {
            EventsManager.OnAddWorker -= AddWorker;
            EventsManager.OnIncrementLimitWorker -= IndicateTrayToCounter;
        }

        #endregion

        /// <summary>
        /// Gives each of the first workersInTheScene workers a tray counter, again on every worker
        /// limit upgrade. curWorkers must hold at least workersInTheScene entries. Every call
        /// claims a counter, so when free tray counters run out, later workers get the temporary
        /// type or null.
        /// </summary>
        private void IndicateTrayToCounter()
        {
            if (allCounters.Count <= 0)
                return;
            for (int i = 0; i < workersInTheScene; i++)
                curWorkers[i].SetTrayCounter(CheckForTrayPicking());
        }

        /// <summary>
        /// workersInTheScene is also the index into spawnPositions, so that array needs
        /// maxWorkerAllowed entries: with 2 workers, the third spawns at spawnPositions[2]. At the
        /// cap the event is ignored.
        /// </summary>
        private void AddWorker()
        {
            if (workersInTheScene >= maxWorkerAllowed)
                return;

            GameObject obj = Instantiate(workerPrefab.gameObject, spawnPositions[workersInTheScene].position,
                Quaternion.identity);

            curWorkers.Add(obj.GetComponent<WorkerSystem>());
            workersInTheScene++;
        }

        #region COUNTERS FUNCTIONS

        public void AddNewCounter(CounterHandlerProfile counterHandlerProfile)
        {
            allCounters.Add(counterHandlerProfile);
        }

        /// <summary>
        /// Unlike the other lookups, this one skips counters by IsBusy() rather than
        /// WorkerAtBusiness.
        /// </summary>
        public CounterHandlerProfile CheckForSoupMachine()
        {
            foreach (var counter in allCounters)
            {
                if (counter.IsBusy())
                    continue;
                if (counter.CounterType == CounterType.SoupMachine)
                {
                    counter.SetWorker(true);
                    return counter;
                }
            }

            return null;
        }

        public CounterHandlerProfile CheckForDineInCounter()
        {
            foreach (var counter in allCounters)
            {
                if (counter.WorkerAtBusiness)
                    continue;
                if (counter.CounterType == CounterType.DineIn)
                {
                    counter.SetWorker(true);
                    return counter;
                }
            }

            return null;
        }

        public CounterHandlerProfile CheckForDriveThruCounter()
        {
            foreach (var counter in allCounters)
            {
                if (counter.WorkerAtBusiness)
                    continue;
                if (counter.CounterType == CounterType.DriveThru)
                {
                    counter.SetWorker(true);
                    return counter;
                }
            }

            return null;
        }

        public CounterHandlerProfile CheckForSoupPackageThrowing()
        {
            foreach (var counter in allCounters)
            {
                if (counter.WorkerAtBusiness)
                    continue;
                if (counter.CounterType == CounterType.SoupPackageThrow)
                {
                    counter.SetWorker(true);
                    return counter;
                }
            }

            return null;
        }

        /// <summary>
        /// Falls back to a free TrayPickingTemp counter when no TrayPicking counter is free,
        /// logging an error each time. Unity's bool conversion treats a destroyed counter as
        /// absent.
        /// </summary>
        public CounterHandlerProfile CheckForTrayPicking()
        {
            CounterHandlerProfile counterToReturn;
            if (!allCounters.Find(x=> 
                    !x.WorkerAtBusiness && x.CounterType == CounterType.TrayPicking))
            {
                Debug.LogError("No tray picking");
                counterToReturn = allCounters.Find(x=> 
                    !x.WorkerAtBusiness && x.CounterType == CounterType.TrayPickingTemp);
            }
            else
                counterToReturn = allCounters.Find(x=> 
                    !x.WorkerAtBusiness && x.CounterType == CounterType.TrayPicking);
            
            // With neither type free, null is returned and nothing is claimed.
            if (counterToReturn)
                counterToReturn.SetWorker(true);
            return counterToReturn;
        }

        public CounterHandlerProfile CheckForTrashOnSeats()
        {
            foreach (var counter in allCounters)
            {
                if (counter.WorkerAtBusiness)
                    continue;
                if (counter.CounterType == CounterType.TrashPickingSeat)
                {
                    counter.SetWorker(true);
                    return counter;
                }
            }

            return null;
        }

        public CounterHandlerProfile CheckForTrashThrowingArea()
        {
            foreach (var counter in allCounters)
            {
                if (counter.WorkerAtBusiness)
                    continue;
                if (counter.CounterType == CounterType.TrashThrowOnBin)
                {
                    counter.SetWorker(true);
                    return counter;
                }
            }

            return null;
        }

        #endregion
    }
}
