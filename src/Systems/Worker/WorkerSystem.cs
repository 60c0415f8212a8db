/*
 * Runs a worker with a NavMeshAgent: each LateUpdate reads the state held by the scene's
 * WorkersManager and walks the worker either to its target counter or to a drop point. On arrival
 * MoveToTarget starts the counter's work coroutine once, then picks up through StackingSystem when
 * the counter has grabbables. A worker that is carrying items is instead sent to the manager's
 * drop handle and unloads there. Between steps the manager re-evaluates state for the current
 * counter's resource, and while that state stays DoingStuff the worker is retargeted to the
 * counter, assembly or sink the manager chooses.
 */
using UnityEngine;
using UnityEngine.AI;
using _Scripts.Enumerators;
using _Scripts.Managers;
using _Scripts.Profiles.Counters;

namespace _Scripts.Systems.Worker
{
    public class WorkerSystem : MonoBehaviour
    {
        [SerializeField] private Animator workerAnim;
        [SerializeField] private NavMeshAgent agentSettings;
        [SerializeField] private Transform targetPos;
        /// <summary>
        /// This is the counter being served; its resource type and assembly type choose every
        /// branch below.
        /// </summary>
        [SerializeField] private CounterHandlerProfile curCounterToHandle;
        [SerializeField] private Collider workerCol;
        [SerializeField] private float moveSpeed;
        [SerializeField] private float accuracy;
        [SerializeField] private float speedIncrement;
        [SerializeField] private GameObject idleVfx;

        private WorkersManager workersManager;
        private static readonly int Move = Animator.StringToHash("move");
        private StackingSystem stackingSystem;

        private void Awake()
        {
            workersManager = FindObjectOfType<WorkersManager>();
            // The StackingSystem on the same GameObject holds what this worker carries.
            stackingSystem = GetComponent<StackingSystem>();
        }

        private void Start()
        {
            // Until a counter is chosen, the worker heads to the waiting spot's taskPos.
            targetPos = FindObjectOfType<WaitingForTask>().taskPos;
            agentSettings.speed = moveSpeed;
            // A very high acceleration lets the agent reach full speed almost at once.
            agentSettings.acceleration = 999;
        }

        private void LateUpdate()
        {
            FiniteStateMachine();
        }

        private void FiniteStateMachine()
        {
            // The state comes from the manager found at Awake, so a change made through that
            // manager is seen by any worker that found the same one; states not listed here leave
            // the worker untouched this frame.
            switch (workersManager.GetCurState())
            {
                case WorkerState.DoingStuff:
                    WaitingState();
                    CheckForStatesWhenNoContent();
                    break;
                case WorkerState.RecheckForContent:
                    CheckForStatesWhenNoContent();
                    break;
                case WorkerState.WaitingInLine:
                    WaitingState();
                    CheckForStatesWhenNoContent();
                    break;
            }
        }

        private void WaitingState()
        {
            // The idle effect is shown first, and MoveToTarget turns it off again while the worker
            // walks.
            idleVfx.SetActive(true);
            
            // An empty-handed worker walks to its target; one carrying items heads for the drop
            // point instead.
            if (stackingSystem.GetStackedItemsCount() <= 0)
            {
                MoveToTarget();
            }
            else
            {
                CheckForSinkAreaToDrop();
                CheckForStatesWhenNoContent();
            }
        }

        private void CheckForStatesWhenNoContent()
        {
            // Meat and any other type do nothing here; each handled case stops as soon as the
            // manager's state is no longer DoingStuff.
            switch (curCounterToHandle.curResourceType)
            {
                // Bread counters lead on to an assembly, chosen by the counter's assembly type.
                case ResourceType.Bread:
                {
                    workersManager.CheckStateForCounter(ResourceType.Bread);
                    if (workersManager.GetCurState() != WorkerState.DoingStuff) return;
                    CheckForStatesWhenBread();
                }
                    break;
                // The worker switches to whichever counter the manager now reports and walks to
                // its worker spot.
                case ResourceType.Burger:
                {
                    workersManager.CheckStateForCounter(ResourceType.Burger);
                    if (workersManager.GetCurState() != WorkerState.DoingStuff) return;
                    curCounterToHandle = workersManager.GetCurCounter();
                    targetPos = curCounterToHandle.targetPosForWorkers;
                    MoveToTarget();
                }
                    break;
                case ResourceType.Coffee:
                {
                    workersManager.CheckStateForCounter(ResourceType.Coffee);
                    if (workersManager.GetCurState() != WorkerState.DoingStuff) return;
                    curCounterToHandle = workersManager.GetCurCounter();
                    targetPos = curCounterToHandle.targetPosForWorkers;
                    MoveToTarget();
                }
                    break;
                // For dishes only the target changes, to the sink's worker task spot; the counter
                // stays as it is.
                case ResourceType.Dish:
                {
                    workersManager.CheckStateForSink();
                    if (workersManager.GetCurState() != WorkerState.DoingStuff) return;
                    targetPos = workersManager.GetCurSink().workerTask;
                    MoveToTarget();
                }
                    break;
            }
        }

        private void CheckForStatesWhenBread()
        {
            // The bool passed to CheckForAssembly is true for dine-in and false for take-away;
            // other assembly types leave the target unchanged.
            switch (curCounterToHandle.assemblyType)
            {
                case AssemblyType.DineIn:
                {
                    workersManager.CheckForAssembly(true);
                    if (workersManager.GetCurState() != WorkerState.DoingStuff) return;

                    curCounterToHandle = workersManager.GetCurAssembly();
                    targetPos = curCounterToHandle.targetPosForWorkers;
                    MoveToTarget();
                }
                    break;
                case AssemblyType.TakeAway:
                {
                    workersManager.CheckForAssembly(false);
                    if (workersManager.GetCurState() != WorkerState.DoingStuff) return;

                    curCounterToHandle = workersManager.GetCurAssembly();
                    targetPos = curCounterToHandle.targetPosForWorkers;
                    MoveToTarget();
                }
                    break;
            }
        }

        private void CheckForSinkAreaToDrop()
        {
            // The drop handle is read from the manager on each call, so a change there redirects
            // the worker.
            agentSettings.destination = workersManager.GetHandleForDropping().pivotPos.position;
            agentSettings.stoppingDistance = accuracy;
            // The walk animation stops once the worker is within accuracy of the drop point.
            if(agentSettings.remainingDistance <= agentSettings.stoppingDistance) workerAnim.SetBool(Move, false);
            else workerAnim.SetBool(Move, true);
            
            // The pivot is turned to face the worker and then 80 degrees more about y; a worker
            // lying straight along +x from the pivot gives a 90-degree look, or 170 degrees in
            // all.
            var point = transform.position - workersManager.GetHandleForDropping().pivotPos.position;
            point = Vector3.Normalize(point);
            var newRot = Quaternion.LookRotation(point);
            newRot *= Quaternion.Euler(0f, 80, 0f);
            workersManager.GetHandleForDropping().pivotPos.transform.rotation = newRot;
            
            // Dropping starts once the worker has arrived at the receiving counter.
            if (agentSettings.remainingDistance <= agentSettings.stoppingDistance)
                stackingSystem.StartDropping(workersManager.GetHandleForDropping().stackingHandler);
        }

        private void MoveToTarget()
        {
            // Sets the walk pose and destination on every call; the rest runs only once the agent
            // is within accuracy.
            workerAnim.SetBool(Move, true);
            idleVfx.SetActive(false);
            agentSettings.destination = targetPos.position;
            agentSettings.stoppingDistance = accuracy;
            
            if (agentSettings.remainingDistance > agentSettings.stoppingDistance) return;

            // On arrival the target spot takes the worker's facing.
            targetPos.transform.rotation = transform.rotation;
            
            // A carrying worker at a receiving counter unloads there instead of picking up.
            if (stackingSystem.GetStackedItemsCount() != 0 && curCounterToHandle.stackingHandler.isReceivingCounter)
            {
                stackingSystem.StartDropping(curCounterToHandle.stackingHandler);
            }
            else
            {
                switch (curCounterToHandle.assemblyType)
                {
                    case AssemblyType.DineIn:
                    {
                        // workerHasStartedToWork lives on the counter, so the assembly coroutine
                        // starts once for that counter, not once per arrival.
                        if (!curCounterToHandle.workerHasStartedToWork)
                        {
                            StartCoroutine(curCounterToHandle.Assembly());
                            curCounterToHandle.workerHasStartedToWork = true;
                            idleVfx.SetActive(false);
                        }
                        
                        // With no grabbables the worker stops animating and returns, trying again
                        // next frame.
                        if(curCounterToHandle.stackingHandler.grabbables.Count == 0)
                        {
                            workerAnim.SetBool(Move, false);
                            return;
                        }
                        stackingSystem.StartStacking(curCounterToHandle.stackingHandler);
                    }
                        break;
                    case AssemblyType.TakeAway:
                    {
                        idleVfx.SetActive(false);
                        if (!curCounterToHandle.workerHasStartedToWork)
                        {
                            StartCoroutine(curCounterToHandle.Assembly());
                            curCounterToHandle.workerHasStartedToWork = true;
                            idleVfx.SetActive(false);
                        }
                        
                        if(curCounterToHandle.stackingHandler.grabbables.Count == 0)
                        {
                            workerAnim.SetBool(Move, false);
                            return;
                        }
                        stackingSystem.StartStacking(curCounterToHandle.stackingHandler);
                    }
                        break;
                    default:

                        // Coffee counters get the AddCups coroutine and other non-bread, non-meat
                        // counters get StartProcessing; bread and meat counters start nothing, and
                        // the worker only picks up.
                        if (curCounterToHandle.curResourceType == ResourceType.Coffee)
                        {
                            if (!curCounterToHandle.workerHasStartedToWork)
                            {
                                StartCoroutine(curCounterToHandle.AddCups());
                                curCounterToHandle.workerHasStartedToWork = true;
                                idleVfx.SetActive(false);
                            }
                        }
                        else if (curCounterToHandle.curResourceType != ResourceType.Bread && curCounterToHandle.curResourceType != ResourceType.Meat)
                        {
                            if (!curCounterToHandle.workerHasStartedToWork)
                            {
                                StartCoroutine(curCounterToHandle.StartProcessing());
                                curCounterToHandle.workerHasStartedToWork = true;
                                idleVfx.SetActive(false);
                            }
                        }
                        else if (curCounterToHandle.curResourceType == ResourceType.Dish)
                        {
                            if (!curCounterToHandle.workerHasStartedToWork)
                            {
                                idleVfx.SetActive(false);
                                curCounterToHandle.workerHasStartedToWork = false;
                                StartCoroutine(curCounterToHandle.StartProcessing());
                            }
                        }

                        // With nothing made yet, the worker stops animating and waits; stacking
                        // starts once the counter holds items.
                        if (curCounterToHandle.stackingHandler.grabbables.Count == 0)
                        {
                            workerAnim.SetBool(Move, false);
                            return;
                        }
                        stackingSystem.StartStacking(curCounterToHandle.stackingHandler);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Null (no counter free) leaves the worker with the counter it has.
        /// </summary>
        public void SetTrayCounter(CounterHandlerProfile counter) => curCounterToHandle = counter ? counter : curCounterToHandle;

        /// <summary>
        /// Puts the shared manager back into DoingStuff.
        /// </summary>
        public void SetStateToDefault() => workersManager.SetCurState(WorkerState.DoingStuff);

        /// <summary>
        /// Passes a state on to the manager, such as the RecheckForContent that StackingSystem
        /// sends after an empty fetch.
        /// </summary>
        public void CheckForState(WorkerState newState) => workersManager.CheckState(newState);
        
        private void OnEnable()
        {
            // Awake runs before OnEnable on the same component, so workersManager is already set
            // here; every enable resets the shared state to DoingStuff.
            workersManager.SetCurState(WorkerState.DoingStuff);
            EventsManager.OnIncrementSpeedWorker += IncrementWorkerSpeed;
        }
        
        private void OnDisable()
        {
            EventsManager.OnIncrementSpeedWorker -= IncrementWorkerSpeed;
        }

        private void IncrementWorkerSpeed()
        {
            // The agent speed grows by speedIncrement and moveSpeed mirrors it; 3.5 plus 0.5 gives
            // 4.
            agentSettings.speed += speedIncrement;
            moveSpeed = agentSettings.speed;
        }
    }
}
