/*
 * Drives the serving chain in a test scene: seated customers with order slips, the reception
 * handing tray food to them, the delivery zone moving ordered tray items onto DoneFood, and the
 * pick-up zone handing stock to the player. Each test stands the player in a named zone for some
 * seconds, or runs the host clock. It then reads the StackingHandler lists, customer fields,
 * counters and captured output. Seated builds each customer directly, so a test controls exactly
 * who is waiting and for what.
 */
using System.Linq;
using _Scripts.Managers;
using _Scripts.Profiles;
using _Scripts.Profiles.Customers;
using _Scripts.Systems;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ServingTests : SceneTest
    {
        /// <summary>
        /// Looked up on every access, so each test gets the stack of its freshly built scene.
        /// </summary>
        private static StackingHandler DoneFood => Named("DoneFood").GetComponent<StackingHandler>();
        private static StackingHandler TrayItems => Named("TrayItems").GetComponent<StackingHandler>();

        /// <summary>
        /// A customer seated and waiting for food, with its order slip out.
        /// </summary>
        private static CustomerProfile Seated(string food)
        {
            // Turning startSystem off keeps the manager from adding customers of its own, so only
            // those seated here are present.
            Find<DineInCustomerManager>().startSystem = false;
            var customer = Object.Instantiate(Named("Customer").GetComponent<CustomerProfile>());
            Find<OrderSpawnerSystem>().SpawnDineInOrder(customer);
            // The food is set after the order slip is spawned, and the customer is then added to
            // the seated list that serving and delivery search.
            customer.customerOrderFood = food;
            Find<DineInCustomerManager>().sittingDineInCustomers.Add(customer);
            return customer;
        }

        [Fact]
        public void TheReceptionServesEachSeatedCustomerTheFoodItOrderedWhileThePlayerIsThere()
        {
            var browny = Seated("Browny");
            var customer = Seated("Sandwich");
            Find<CashGenerationSystem>().accumulatedMass = 10;
            // Index 2 is the tray item the delivery test pairs with a Sandwich order.
            var food = TrayItems.grabbables[2];

            // Two seconds with the player away serve nobody, so serving depends on the player
            // standing at the reception.
            Host.Run(2);
            Assert.Null(customer.foodItem);

            // Output captures the lines printed while standing, so the cash-machine sound can be
            // checked.
            var sounds = Output(() => StandAt("Reception", 1.5f));
            Assert.Equal(food, customer.foodItem);
            Assert.Equal(customer.stackPos, food.parent);
            Assert.Null(browny.foodItem);
            Assert.Equal(2, Named("CleanTrays").GetComponent<StackingHandler>().grabbables.Count);
            // Only the served customer leaves the seated list; the Browny customer keeps waiting
            // with no food.
            Assert.Equal(new[] { browny }, Find<DineInCustomerManager>().sittingDineInCustomers);
            Assert.Equal(2, Find<CashGenerationSystem>().cashMade.Count);
            Assert.Contains("[audio] play CashMachine", sounds);

            // A food no seated customer ordered stays on DoneFood.
            var cookie = TrayItems.grabbables[1];
            // The cookie is put on DoneFood while no seated customer ordered Cookie, so it must
            // stay there.
            DoneFood.grabbables.Add(cookie);
            Host.Run(1.5f);
            Assert.Equal(cookie, DoneFood.grabbables.Single());
            Assert.Null(browny.foodItem);

            var reception = Find<_Scripts.Profiles.Counters.ReceptionProfile>();
            reception.UpgradeTheItem();
            // One upgrade leaves servingTime at 0.9, compared to three decimal places.
            Assert.Equal(0.9f, Host.Get<float>(reception, "servingTime"), 3);
        }

        [Fact]
        public void DeliveryMovesTheTopTrayItemsThatSeatedCustomersOrdered()
        {
            var sandwich = TrayItems.grabbables[2];
            var cookie = TrayItems.grabbables[1];
            Seated("Sandwich");
            Seated("Cookie");
            StandAt("DeliveryZone", 1);
            // The sandwich comes first and the cookie second, so DoneFood keeps the order in which
            // the items were moved.
            Assert.Equal(new[] { sandwich, cookie }, DoneFood.grabbables);
            Assert.Equal("Browny", TrayItems.grabbables.Single().parent.name);
        }

        [Fact]
        public void AnItemNobodyOrderedStaysAndNoOrdersMeansNoDelivery()
        {
            Seated("Browny");
            StandAt("DeliveryZone", 1);
            Assert.Empty(DoneFood.grabbables);

            // After StopAll a single Sandwich customer is seated and its order slip is destroyed,
            // so no live order is left to deliver.
            Find<DineInCustomerManager>().StopAll();
            Seated("Sandwich");
            Object.Destroy(Find<OrderSpawnerSystem>().allDineInOrders.Last().gameObject);
            // Stepping onto OnBoard first takes the player out of the delivery zone, so the next
            // stand is a fresh entry.
            StandAt("OnBoard", 0.1f);
            StandAt("DeliveryZone", 1);
            Assert.Empty(DoneFood.grabbables);
        }

        [Fact]
        public void EnteringTheStockHandsEveryItemToThePlayerAndCountsThem()
        {
            StandAt("PickUpZone", 1);
            var player = Find<_Scripts.Systems.Player.PlayerMovement>().GetComponent<StackingSystem>().stackingHandler;
            Assert.Equal(2, player.grabbables.Count);
            Assert.Empty(Named("StockItems").GetComponent<StackingHandler>().grabbables);
            // Every item handed over raises the counter stored under its name, so one Browny and
            // one Cookie each give 1.
            Assert.Equal(1, Find<CashCreationManager>().itemCounters["Browny"]);
            Assert.Equal(1, Find<CashCreationManager>().itemCounters["Cookie"]);
        }

        [Fact]
        public void AStockUpdateBlocksPickUpsForAQuarterSecond()
        {
            // Invoking StockUpdateAction directly starts the pick-up block without changing the
            // stock.
            GameMediator.Instance._actions.StockUpdateAction.Invoke();
            StandAt("PickUpZone", 0.1f);
            Assert.Equal(2, Named("StockItems").GetComponent<StackingHandler>().grabbables.Count);

            // 0.1 s in the zone plus 0.2 s away plus 0.1 s back adds up to 0.4 s, past the quarter
            // second, so the second entry takes everything.
            StandAt("OnBoard", 0.2f);
            StandAt("PickUpZone", 0.1f);
            Assert.Empty(Named("StockItems").GetComponent<StackingHandler>().grabbables);
        }

        [Fact]
        public void StacksTakeItemsHandThemOnAndHandThemOver()
        {
            var from = TrayItems;
            var to = DoneFood;
            var top = from.GetLastSoupItem();
            // Drop with the top item moves only that item, and half a second lets it settle under
            // DoneFood's stackPos.
            from.Drop(to, Vector3.zero, 0, false, top);
            Host.Run(0.5f);
            Assert.Equal(2, from.grabbables.Count);
            Assert.Equal(top, to.GetLastSoupItem());
            Assert.Equal(to.stackPos, top.parent);

            // GetStackedItems takes both remaining items in one call and empties the stack, after
            // which GetLastSoupItem returns null.
            var items = from.GetStackedItems(Vector3.zero, null, false);
            Assert.Equal(2, items.Length);
            Assert.Empty(from.grabbables);
            Assert.Null(from.GetLastSoupItem());

            var tray = Named("Tray").GetComponent<TrayProfile>();
            tray.EnableDirtyTray();
            Assert.True(tray.transform.Find("Dirty").gameObject.activeSelf);
            Assert.False(tray.transform.Find("Clean").gameObject.activeSelf);
            tray.EnableCleanTray();
            Assert.True(tray.transform.Find("Clean").gameObject.activeSelf);
        }
    }
}
