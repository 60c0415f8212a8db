/*
 * Runs the dine-in queue: customers spawn on a timer, walk to the counter, join the customers list
 * and are then sent one at a time to a free seat at the first table. Arrival fires
 * CUSTOMER_REACHED, which this manager handles itself by sending the front customer on. Each
 * seated customer then sends the next, so the queue drains in a chain. With no seat free, no-seat
 * mode stops spawning until LateUpdate sees a spot open. A table that needs cleaning turns a
 * customer away instead; seating adds dine-in cash and fires DINE_IN_ORDER_PLACED.
 */
using System.Collections.Generic;
using _Scripts.Helpers;
using _Scripts.Profiles;
using _Scripts.Profiles.Customers;
using _Scripts.Systems;
using DG.Tweening;
using UnityEngine;

namespace _Scripts.Managers
{
    public class DineInCustomerManager : MonoBehaviour
    {
        public static DineInCustomerManager Instance;

        /// <summary>
        /// Queue at the counter, front first. A customer is added on arrival and removed once
        /// seated or turned away.
        /// </summary>
        public List<CustomerProfile> customers;

        /// <summary>
        /// Seated customers still waiting for their food.
        /// </summary>
        public List<CustomerProfile> sittingDineInCustomers;
        [SerializeField] private List<DiningTableProfile> availableTables;

        [SerializeField] private CustomerProfile customerPrefab;

        /// <summary>
        /// Caps queued plus walking-in customers; seated customers don't count toward it.
        /// </summary>
        [SerializeField] private int maxCustomersAtOnce;

        [SerializeField] private Transform spawnPos;
        [SerializeField] private Transform exitingPos;

        public GameObject noSeatError;
        public bool noSeats;

        /// <summary>
        /// Z spacing between queued customers, used both to place new arrivals and to move the
        /// queue up.
        /// </summary>
        [SerializeField] private float customerPlacingOffset;
        [SerializeField] private float spawnDelay;

        [SerializeField] private float startXOffset;
        [SerializeField] private float startZOffset;

        private float curXVal;
        private float curZVal;

        private float curTimer;
        /// <summary>
        /// Spot handed to new spawns. It starts at this object's position and is pushed back in z
        /// as the queue grows.
        /// </summary>
        private Vector3 reachingOffset;
        // Customers still walking in to the counter, not yet in the queue.
        private int walkingIn;
        // The front customer already sent to its seat.
        private CustomerProfile sentCustomer;

        /// <summary>
        /// Spawning waits until this is raised; customers already queued still move on.
        /// </summary>
        public bool startSystem;
        
        
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            reachingOffset = transform.position;
        }

        private void OnEnable()
        {
            EventsManager.AddListener(GameEvents.CUSTOMER_REACHED, SpawnNextCustomer);
            EventsManager.AddListener(GameEvents.CUSTOMER_FOOD_EATEN, PlayAnger);
        }

        private void OnDisable()
        {
            EventsManager.RemoveListener(GameEvents.CUSTOMER_REACHED, SpawnNextCustomer);
            EventsManager.RemoveListener(GameEvents.CUSTOMER_FOOD_EATEN, PlayAnger);
        }

        private void LateUpdate()
        {
            // The timer keeps running while spawning is blocked, so once a slot opens the next
            // spawn can come on the very next frame.
            curTimer += Time.deltaTime;
            // A seat freed while the front customer waits ends no-seat mode and sends it on. The
            // spawn timer restarts as after a spawn, so the next arrival comes once it is seated.
            if (noSeats && availableTables[0].AnySpotAvailable())
            {
                noSeats = false;
                noSeatError.SetActive(false);
                curTimer = 0;
                SpawnNextCustomer();
            }

            if (curTimer >= spawnDelay && customers.Count + walkingIn < maxCustomersAtOnce && spawnPos != null && availableTables.Count > 0 && !noSeats && startSystem)
            {
                curTimer = 0;
                SpawnCustomer();
            }

            // Spacing is recomputed only when the first two customers stand within 1 unit of each
            // other. Example: this object at z = 10, offset 1.5 and 3 customers gives z = 10 - 2 ×
            // 1.5 = 7.
            if (customers.Count >= 2)
            {
                if (Vector3.Distance(customers[0].transform.position, customers[1].transform.position) > 1)
                    return;

                reachingOffset.z = transform.position.z - (customers.Count - 1) * customerPlacingOffset;
            }  
        }

        private void SpawnCustomer()
        {
            CustomerProfile customerProfile = Instantiate(customerPrefab, spawnPos.position, spawnPos.rotation);
            // The spawn is told its queue spot, but it first walks straight to the counter over 1
            // s.
            customerProfile.SetReachingAndLeavingPos(reachingOffset, exitingPos);
            // The customer enters the list only after reaching the counter; until then walkingIn
            // counts it toward the spawn cap in LateUpdate.
            walkingIn++;
            customerProfile.transform.DOMove(transform.position, 1).OnComplete(() =>
            {
                walkingIn--;
                customers.Add(customerProfile);
                EventsManager.FireEvent(GameEvents.CUSTOMER_REACHED);
            });
            customerProfile.transform.DOLookAt(transform.position, 1);

            curXVal += startXOffset;
            curZVal += startZOffset;
        }

        /// <summary>
        /// Works on customers[0] and claims the first table's first free seat; with none free it
        /// turns no-seat mode on and the customer keeps its place. A front customer already sent
        /// is not sent again. It throws if the queue is empty.
        /// </summary>
        private void SpawnNextCustomer()
        {
            CustomerProfile curCustomer = customers[0];
            // CUSTOMER_REACHED can fire again while the front customer is still on its way, so
            // this guard stops a second seat claim for it.
            if (curCustomer == sentCustomer)
                return;
            // Resets the front customer's target to the counter itself, so the first move below
            // brings it there.
            curCustomer.reachedPoint.transform.position = transform.position;
            Transform seat = availableTables[0].CheckForSittingPosition();
            if (seat == null)
            {
                noSeats = true;
                noSeatError.SetActive(true);
                return;
            }

            sentCustomer = curCustomer;
            Vector3 tableSeat = seat.position;
            curCustomer.transform.DOMove(curCustomer.reachedPoint.position, 1).OnComplete(() =>
            {
                DiningOrderManager.Instance.CheckForTableClean();

                // When a table needs cleaning the customer gives its seat back, leaves the queue,
                // walks out and is destroyed.
                if (DiningOrderManager.Instance.cleanError.activeSelf)
                {
                    seat.GetComponent<SittingPoint>().EmptyTheSpot();
                    customers.Remove(curCustomer);
                    curCustomer.transform.DOLookAt(transform.position, 0.2f)
                        .SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            DOVirtual.DelayedCall(0.5f, () =>
                            {
                                curCustomer.transform.DOMove(exitingPos.position, 1).OnComplete(() =>
                                {
                                    // Unparenting the order slip found by the customer's orderId
                                    // keeps it from being destroyed along with the customer as a
                                    // child.
                                    OrderSpawnerSystem.Instance.allDineInOrders[curCustomer.orderId].transform.SetParent(null);

                                    Destroy(curCustomer.gameObject);
                                    EventsManager.FireEvent(GameEvents.CUSTOMER_FOR_ANGER);
                                });
                            });
                        });

                    return;
                }

                // The turn uses the counter's y, so the customer rotates only about the vertical
                // axis. From the counter, seating takes a 0.2 s turn, a 0.5 s wait and a 1 s walk.
                curCustomer.transform.DOLookAt(new Vector3(tableSeat.x, transform.position.y, tableSeat.z), 0.2f)
                    .SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        DOVirtual.DelayedCall(0.5f, () =>
                        {
                            curCustomer.transform.DOMove(tableSeat, 1).OnComplete(
                                () =>
                                {
                                    CashGenerationSystem curGeneration =
                                        CashGenerationSystem.GetGenerationIns(CashType.DINEIN);

                                    // The customer leaves the queue only once seated; arrivals in
                                    // the meantime wait, and the next in line is sent on below.
                                    customers.RemoveAt(0);
                                    curCustomer.SetTableTarget(seat);
                                    sittingDineInCustomers.Add(curCustomer);
                                    // With the queue empty the batch is done and no-seat mode is
                                    // cleared. Otherwise the new front customer is sent on at once
                                    // through this same method.
                                    if (customers.Count == 0)
                                    {
                                        EventsManager.FireEvent(GameEvents.BATCH_COMPLETED);
                                        EventsManager.FireEvent(GameEvents.CUSTOMER_FULL);
                                        noSeatError.SetActive(false);
                                        noSeats = false;
                                    }
                                    else
                                        SpawnNextCustomer();

                                    // Adds one base dine-in order's generation to the dine-in cash
                                    // pile for each seated customer.
                                    curGeneration.accumulatedMass += OrderSpawnerSystem.Instance
                                        .dineInBaseOrder.generation;

                                    // BoardingManager listens for this event to leave its
                                    // DINEINTAKE step.
                                    EventsManager.FireEvent(GameEvents.DINE_IN_ORDER_PLACED);
                                });
                            curCustomer.transform.DOLookAt(tableSeat, 0.2f);
                        });
                    });
            });
            
            curCustomer.transform.DOLookAt(new Vector3(curCustomer.reachedPoint.position.x, transform.position.y, curCustomer.reachedPoint.position.z), 0.2f);

            // Every remaining customer steps one offset forward in z. Starting at 1 skips the
            // front customer, who is the one being sent.
            for (int i = 1; i < customers.Count; i++)
            {
                CustomerProfile customer = customers[i];

                Vector3 targetPos = customer.reachedPoint.position;
                targetPos.z += customerPlacingOffset;
                customer.reachedPoint.position = targetPos;

                customer.transform.DOMove(targetPos, 1).OnComplete(() =>
                {
                    // The count is read when the move ends. If by then the front has been seated
                    // and one customer remains, CUSTOMER_REACHED fires again to send that customer
                    // on.
                    if (customers.Count == 1)
                        EventsManager.FireEvent(GameEvents.CUSTOMER_REACHED);
                }).SetLink(gameObject);
            }
        }

        public bool HasCurrentCustomers()
        {
            return sittingDineInCustomers.Count > 0;
        }

        public void AddTableToTheCounter(DiningTableProfile tableProfile)
        {
            availableTables.Add(tableProfile);
        }

        public bool IsPlaceAvailableAtTable()
        {
            // True only when DiningOrderManager's free-table count equals this manager's table
            // count and is above zero. For example, 2 free of 2 gives true, while 1 of 2 or 0 of 0
            // gives false.
            return DiningOrderManager.Instance.freeTables.Count == availableTables.Count &&
                   DiningOrderManager.Instance.freeTables.Count > 0;
        }

        public void PlayAnger()
        {
            // One second later, every live, active eating customer plays the troubled sitting
            // animation. SetLink kills the delay if this object is destroyed first.
            DOVirtual.DelayedCall(1f, () =>
            {
                for (int i = 0; i < DiningOrderManager.Instance.eatingCustomers.Count; i++)
                {
                    if (DiningOrderManager.Instance.eatingCustomers[i] != null && DiningOrderManager.Instance.eatingCustomers[i].gameObject.activeInHierarchy)
                        {
                            DiningOrderManager.Instance.eatingCustomers[i]
                                .customerAnim.Play("Idle_Sit_Troubled");
                        }
                }
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Destroys all dine-in order slips, seated eaters and queued customers, and empties the
        /// queue. The eaters list keeps its now-destroyed entries, which PlayAnger skips.
        /// </summary>
        public void StopAll()
        {
            for(int i = 0; i < OrderSpawnerSystem.Instance.allDineInOrders.Count; i++)
            {
                if(OrderSpawnerSystem.Instance.allDineInOrders[i] != null)
                    Destroy(OrderSpawnerSystem.Instance.allDineInOrders[i].gameObject);
            }

            for (int i = 0; i < DiningOrderManager.Instance.eatingCustomers.Count; i++)
            {
                if (DiningOrderManager.Instance.eatingCustomers[i] != null)
                    Destroy(DiningOrderManager.Instance.eatingCustomers[i].gameObject);
            }

            for (int i = 0; i < customers.Count; i++)
            {
                if (customers[i] != null)
                    Destroy(customers[i].gameObject);
            }

            customers.Clear();
        }
    }
}
