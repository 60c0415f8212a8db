/*
 * Drives the dine-in flow in the test scene. Customers spawn, queue, claim free table seats,
 * order, eat, leave trash and walk out, and the door, the anger effects, the seat bookkeeping and
 * the no-seat and clean errors are checked along the way. The constructor enables the table and
 * sets the spawn delay, so each test starts from the same timing. Time advances only through
 * Host.Run and Host.Step, so the seconds given decide which stage of the flow each assertion sees.
 */
using System.Linq;
using _Scripts.Helpers;
using _Scripts.Managers;
using _Scripts.Profiles;
using _Scripts.Profiles.Customers;
using _Scripts.Systems;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DineInTests : SceneTest
    {
        private static DineInCustomerManager Manager => Find<DineInCustomerManager>();

        public DineInTests()
        {
            // Spaced so that each customer is seated before the next one arrives.
            Host.Set(Manager, "spawnDelay", 3f);
            Named("Table").SetActive(true);
            // One step after enabling the table lets the scene take it in before any test runs
            // time.
            Host.Step();
        }

        /// <summary>
        /// 5.5 s lets the first customer arrive. Turning startSystem off before a further 1.5 s
        /// means exactly one customer is seated, and Single fails otherwise.
        /// </summary>
        private static CustomerProfile SeatOne()
        {
            Host.Run(5.5f);
            Manager.startSystem = false;
            Host.Run(1.5f);
            return Manager.sittingDineInCustomers.Single();
        }

        [Fact]
        public void CustomersArriveQueueAndSitInTurnPlacingTheirOrders()
        {
            // With a 3 s spawn delay, 10.5 s is enough for two customers to be seated, in seat
            // order 0 then 1.
            var sounds = Output(() => Host.Run(10.5f));
            var seated = Manager.sittingDineInCustomers;
            var seats = Named("Table").GetComponent<DiningTableProfile>().sittingPoints;
            Assert.Equal(2, seated.Count);
            Assert.Equal(seats[0].transform.position, seated[0].transform.position);
            Assert.Equal(seats[1].transform.position, seated[1].transform.position);
            // Each seated order adds 10 to the pile's mass: 2 customers give 20.
            Assert.Equal(10 * seated.Count, Find<CashGenerationSystem>().accumulatedMass);
            Assert.Contains("[audio] play Order", sounds);
            Assert.All(seated, c => Assert.Contains(c.customerOrderFood, new[] { "Browny", "Cookie", "Sandwich" }));
        }

        [Fact]
        public void ACustomerArrivingWhileTheFrontOneWalksToItsSeatIsSeatedNext()
        {
            // A 1.5 s delay brings the second customer while the first is still walking. Both must
            // end up in distinct seats 0 and 1, leaving seat 2 free.
            Host.Set(Manager, "spawnDelay", 1.5f);
            Host.Run(4.4f);
            Manager.startSystem = false;
            Host.Run(5f);
            var seats = Named("Table").GetComponent<DiningTableProfile>().sittingPoints;
            Assert.Empty(Manager.customers);
            Assert.Equal(2, Manager.sittingDineInCustomers.Distinct().Count());
            Assert.Equal(seats[1].transform.position, Manager.sittingDineInCustomers[1].transform.position);
            Assert.False(seats[2].IsOccupied());
        }

        [Fact]
        public void WaitingCustomersStepForwardByThePlacingOffset()
        {
            Manager.startSystem = false;
            var prefab = Named("Customer").GetComponent<CustomerProfile>();
            var front = Object.Instantiate(prefab);
            var next = Object.Instantiate(prefab);
            // The queue step is checked on the reached point: CUSTOMER_REACHED moves the second
            // customer's point from z 3 to z 4, one placing offset forward.
            next.reachedPoint.position = new Vector3(0, 0, 3);
            Manager.customers.AddRange(new[] { front, next });

            EventsManager.FireEvent(GameEvents.CUSTOMER_REACHED);
            Assert.Equal(4f, next.reachedPoint.position.z);
        }

        [Fact]
        public void WithATableToCleanTheFrontCustomerLeavesAndItsSlipStays()
        {
            var trash = new GameObject("Trash").transform;
            // Trash in the seat's stacking handler makes the table need cleaning, so the front
            // customer leaves instead of sitting.
            Named("SeatTrash").GetComponent<StackingHandler>().grabbables.Add(trash);
            Host.Run(4.2f);
            var customer = Manager.customers.Single();
            Manager.startSystem = false;

            Host.Run(3f);
            Assert.True(Find<DiningOrderManager>().cleanError.activeSelf);
            // == null rather than Assert.Null, because a destroyed Unity object compares equal to
            // null while the C# reference itself is still set.
            Assert.True(customer == null);
            Assert.Empty(Manager.customers);
            Assert.DoesNotContain(Named("Table").GetComponent<DiningTableProfile>().sittingPoints, s => s.IsOccupied());
            Assert.Empty(Manager.sittingDineInCustomers);
            var slip = Find<OrderSpawnerSystem>().allDineInOrders[0];
            Assert.True(slip != null);
            // The order slip outlives its customer and is left at the scene root with no parent.
            Assert.Null(slip.transform.parent);
        }

        [Fact]
        public void APlaceIsAvailableOnlyWhenEveryTableIsFree()
        {
            var orders = Find<DiningOrderManager>();
            // Each availability query is preceded by CheckForTableClean; using a single spot is
            // enough to make the answer false.
            orders.CheckForTableClean();
            Assert.True(Manager.IsPlaceAvailableAtTable());

            Named("Table").GetComponent<DiningTableProfile>().sittingPoints[2].UseTheSpot();
            orders.CheckForTableClean();
            Assert.False(Manager.IsPlaceAvailableAtTable());
        }

        [Fact]
        public void AServedCustomerEatsLeavesTrashFreesItsSeatAndWalksOut()
        {
            var customer = SeatOne();
            var seat = Named("Table").GetComponent<DiningTableProfile>().sittingPoints[0];
            Assert.True(seat.IsOccupied());

            // Giving the seated customer a food item starts eating within 1 s; by 7 s the seat is
            // free with one piece of trash, and by 13 s the customer is destroyed.
            customer.foodItem = new GameObject("Food").transform;
            Host.Run(1);
            Assert.Contains(customer, Find<DiningOrderManager>().eatingCustomers);
            Host.Run(6);
            Assert.False(seat.IsOccupied());
            Assert.Single(seat.stackingHandler.grabbables);
            Assert.Empty(Find<DiningOrderManager>().eatingCustomers);
            Host.Run(6);
            Assert.True(customer == null);
        }

        [Fact]
        public void ACustomerKeptWaitingGetsAngryAndTheBatchEndResetsIt()
        {
            // chaosDelay is set on the prefab, so the customer spawned from it turns angry 1 s
            // after it begins waiting; 1.5 s allows for that.
            Host.Set(Named("Customer").GetComponent<CustomerProfile>(), "chaosDelay", 1f);
            var customer = SeatOne();
            Host.Run(1.5f);
            Assert.True(customer.GetComponentInChildren<ParticleSystem>().isPlaying);

            EventsManager.FireEvent(GameEvents.BATCH_COMPLETED);
            Assert.False(customer.GetComponentInChildren<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void PlayAngerTroublesTheEatersAndStopAllClearsEveryone()
        {
            var customer = SeatOne();
            customer.foodItem = new GameObject("Food").transform;
            Host.Run(0.5f);
            // Eating must already have started (0.5 s after the food) for CUSTOMER_FOOD_EATEN to
            // switch the customer to the troubled sitting animation.
            EventsManager.FireEvent(GameEvents.CUSTOMER_FOOD_EATEN);
            Host.Run(1.1f);
            Assert.True(customer.customerAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle_Sit_Troubled"));

            Manager.StopAll();
            // One step after StopAll, both the customer and its slip are destroyed.
            Host.Step();
            Assert.True(customer == null);
            Assert.True(Find<OrderSpawnerSystem>().allDineInOrders[0] == null);
        }

        [Fact]
        public void ASeatIsClaimedFirstFreeFirstAndWithAFullTableTheNextCustomerWaits()
        {
            var table = Named("Table").GetComponent<DiningTableProfile>();
            // Each CheckForSittingPosition call claims the lowest free spot, so four calls take
            // seats 0 to 3 in order, and a fifth returns null.
            for (var i = 0; i < 4; i++)
            {
                Assert.True(table.AnySpotAvailable());
                Assert.Equal(table.sittingPoints[i].transform, table.CheckForSittingPosition());
            }

            Assert.False(table.AnySpotAvailable());
            Assert.Null(table.CheckForSittingPosition());

            Host.Run(8f);
            var customer = Manager.customers.Single();
            Assert.True(Manager.noSeats);
            Assert.True(Manager.noSeatError.activeSelf);
            // With the table full, the customer waits at the manager's own position and the
            // no-seat error is shown.
            Assert.Equal(Manager.transform.position, customer.transform.position);

            // A freed seat sends the waiting customer to it; the next one arrives once it is seated.
            table.sittingPoints[2].EmptyTheSpot();
            Host.Run(3f);
            Assert.Empty(Manager.customers);
            Assert.False(Manager.noSeatError.activeSelf);
            Assert.Equal(table.sittingPoints[2].transform.position, customer.transform.position);
            Host.Run(1.5f);
            Assert.Single(Manager.customers);
        }

        [Fact]
        public void TheDoorOpensForTheFirstCustomerAndClosesWhenOneLeaves()
        {
            var pivot = Named("DoorPivot").transform;
            var guest = new GameObject("Guest") { tag = "Customer" };
            guest.AddComponent<BoxCollider>();
            guest.transform.position = new Vector3(0, 0, 15);
            Host.Run(0.5f);
            // A Customer-tagged collider at z 15 swings the door pivot to 90 degrees in 0.5 s; the
            // precision 1 compares to one decimal place.
            Assert.Equal(90f, pivot.localEulerAngles.y, 1);

            guest.transform.position = new Vector3(0, 0, 30);
            // Moving the guest to z 30 closes the door back to 0 within a second.
            Host.Run(1f);
            Assert.Equal(0f, pivot.localEulerAngles.y, 1);
        }
    }
}
