/*
 * Keeps the scene's counters and workers, spawns workers up to a limit, and gives out counters,
 * sinks and tray stations. Claiming calls `SetWorker(true)` or sets `hasWorker`. Lookups skip
 * counters flagged `isMarkedByAi`, except the soup machine search, which skips by `IsBusy()`. The
 * state methods store their result in the shared fields `curState`, `curCounter` and `curSink`, so
 * a caller has to read them right after its own check, before another check overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Enumerators;
using _Scripts.Profiles.Counters;
using _Scripts.Profiles.Machines;
using _Scripts.Systems.Worker;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Scripts.Managers
{
    public class WorkersManager : MonoBehaviour
    {
        #region PUBLIC FIELDS

        /// <summary>
        /// Assigned in Awake; if several managers exist, the last one to wake wins.
        /// </summary>
        public static WorkersManager Instance;

        #endregion

        #region SERIALIZED FIELDS

        /// <summary>
        /// Every search walks this list in order, so earlier entries win when several counters
        /// match.
        /// </summary>
        [SerializeField] private List<CounterHandlerProfile> allCounters;
        /// <summary>
        /// Entry i is the i-th active worker. AddWorker relies on the count equalling
        /// workersInTheScene before it adds a worker.
        /// </summary>
        [SerializeField] private List<WorkerSystem> curWorkers;

        [SerializeField] private WorkerSystem workerPrefab;
        [SerializeField] private int maxWorkerAllowed;
        /// <summary>
        /// Indexed by workersInTheScene, so it needs at least maxWorkerAllowed entries for every
        /// spawn to have a position.
        /// </summary>
        [SerializeField] private Transform[] spawnPositions;
        /// <summary>
        /// Count of active workers. Its serialized starting value covers workers already placed in
        /// the scene.
        /// </summary>
        [SerializeField] private int workersInTheScene;

        /// <summary>
        /// Result of the most recent claim, shared by every caller of the state functions.
        /// </summary>
        private WorkerState curState;
        private CounterHandlerProfile curCounter;
        private SinkMachineProfile curSink;

        #endregion

        #region MONOBEHAVIOUR METHODS

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Start runs after every scene object's Awake, so the workers placed in the scene get
        /// counters once the lists are set up.
        /// </summary>
        private  void Start()=>
            IndicateTrayToCounter();

        private void OnEnable()
        {
            EventsManager.OnAddWorker += AddWorker;
            // A worker limit upgrade runs the tray assignment again for all current workers.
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
        /// type or keep the counter they have.
        /// </summary>
        private void IndicateTrayToCounter()
        {
            if (allCounters.Count <= 0)
                return;
            for (int i = 0; i < workersInTheScene; i++)
                curWorkers[i].SetTrayCounter(CheckForTrayPicking());
        }

        private void AddWorker()
        {
            // For example, with maxWorkerAllowed 3 and three workers present, the request is
            // ignored.
            if (workersInTheScene >= maxWorkerAllowed)
                return;

            // With two workers present, the new worker spawns at `spawnPositions[2]`.
            GameObject obj = Instantiate(workerPrefab.gameObject, spawnPositions[workersInTheScene].position,
                Quaternion.identity);

            curWorkers.Add(obj.GetComponent<WorkerSystem>());
            // Add put the new worker at index workersInTheScene, and the counter is incremented
            // only afterwards, so this index is the new worker.
            curWorkers[workersInTheScene].SetTrayCounter(CheckForTrayPicking());
            workersInTheScene++;
        }

        #region STATE FUNCTIONS

        public WorkerState GetCurState() => curState;

        public void SetCurState(WorkerState newState) => curState = newState;

        /// <summary>
        /// Only stores the given state.
        /// </summary>
        public void CheckState(WorkerState newState) => SetCurState(newState);

        public CounterHandlerProfile GetCurCounter() => curCounter;

        /// <summary>
        /// Returns the same field as GetCurCounter, which is where CheckForAssembly stores its
        /// claim.
        /// </summary>
        public CounterHandlerProfile GetCurAssembly() => curCounter;

        public SinkMachineProfile GetCurSink() => curSink;

        /// <summary>
        /// The counter carried items go to: the first receiving one.
        /// </summary>
        public CounterHandlerProfile GetHandleForDropping() =>
            allCounters.Find(x => x.stackingHandler.isReceivingCounter);

        /// <summary>
        /// Claims the first free counter of that resource; the state says whether one was found.
        /// </summary>
        public void CheckStateForCounter(ResourceType resourceType) =>
            ClaimCounter(x => x.curResourceType == resourceType);

        /// <summary>
        /// True searches for the DineIn assembly type, false for TakeAway.
        /// </summary>
        public void CheckForAssembly(bool isDineIn) =>
            ClaimCounter(x => x.assemblyType == (isDineIn ? AssemblyType.DineIn : AssemblyType.TakeAway));

        /// <summary>
        /// Claims the first sink with no worker at it, in the same way.
        /// </summary>
        public void CheckStateForSink()
        {
            // Searches the scene on every call and takes the first sink with no worker.
            var sink = FindObjectsOfType<SinkMachineProfile>().FirstOrDefault(x => !x.hasWorker);
            // Unity's object-to-bool test is false for null, so a failed search sets
            // WaitingInLine.
            curState = sink ? WorkerState.DoingStuff : WorkerState.WaitingInLine;
            if (!sink)
                return;

            // This manager sets hasWorker but never clears it.
            sink.hasWorker = true;
            curSink = sink;
        }

        private void ClaimCounter(Predicate<CounterHandlerProfile> match)
        {
            // Find returns the first counter in list order that is unmarked and matches, or null.
            var counter = allCounters.Find(x => !x.isMarkedByAi && match(x));
            curState = counter ? WorkerState.DoingStuff : WorkerState.WaitingInLine;
            // When nothing matches, curCounter keeps its previous value, so callers should check
            // curState before using it.
            if (!counter)
                return;

            counter.SetWorker(true);
            curCounter = counter;
        }

        #endregion

        #region COUNTERS FUNCTIONS

        public void AddNewCounter(CounterHandlerProfile counterHandlerProfile)
        {
            // No duplicate check: a profile added twice is listed and searched twice.
            allCounters.Add(counterHandlerProfile);
        }

        /// <summary>
        /// Unlike the other lookups, this one skips counters by IsBusy() rather than
        /// isMarkedByAi.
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

        /// <summary>
        /// Claims the first unmarked DineIn counter before returning it, and returns null when
        /// there is none. The searches below follow the same pattern for other counter types.
        /// </summary>
        public CounterHandlerProfile CheckForDineInCounter()
        {
            foreach (var counter in allCounters)
            {
                if (counter.isMarkedByAi)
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
                if (counter.isMarkedByAi)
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
                if (counter.isMarkedByAi)
                    continue;
                if (counter.CounterType == CounterType.SoupPackageThrow)
                {
                    counter.SetWorker(true);
                    return counter;
                }
            }

            return null;
        }

        public CounterHandlerProfile CheckForTrayPicking()
        {
            CounterHandlerProfile counterToReturn;
            // Prefers an unmarked TrayPicking counter. Only when none is left does it log an error
            // and fall back to an unmarked TrayPickingTemp counter.
            if (!allCounters.Find(x=> 
                    !x.isMarkedByAi && x.CounterType == CounterType.TrayPicking))
            {
                Debug.LogError("No tray picking");
                counterToReturn = allCounters.Find(x=> 
                    !x.isMarkedByAi && x.CounterType == CounterType.TrayPickingTemp);
            }
            else
                counterToReturn = allCounters.Find(x=> 
                    !x.isMarkedByAi && x.CounterType == CounterType.TrayPicking);
            
            // Neither kind found gives null, which the caller receives unclaimed.
            if (counterToReturn)
                counterToReturn.SetWorker(true);
            return counterToReturn;
        }

        /// <summary>
        /// Looks for a TrashPickingSeat counter.
        /// </summary>
        public CounterHandlerProfile CheckForTrashOnSeats()
        {
            foreach (var counter in allCounters)
            {
                if (counter.isMarkedByAi)
                    continue;
                if (counter.CounterType == CounterType.TrashPickingSeat)
                {
                    counter.SetWorker(true);
                    return counter;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks for a TrashThrowOnBin counter.
        /// </summary>
        public CounterHandlerProfile CheckForTrashThrowingArea()
        {
            foreach (var counter in allCounters)
            {
                if (counter.isMarkedByAi)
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
