/*
 * Hands finished food from the tray stack to the stack tagged DoneFood while the player stands in
 * the trigger. The tray stack is found through the grandparent's StockSystem. One item moves per
 * frame, for as long as the top tray item matches a seated dine-in customer's order. A non-helper
 * checks the tray, the customers and the match before it starts. A helper checks only that orders
 * are available. GiveToDineInCustomer keeps one drop coroutine at a time, and leaving the trigger
 * stops all of them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Customers;
using _Scripts.Managers;
using _Scripts.Profiles;
using _Scripts.Profiles.Counters;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Scripts.Systems
{
    /// <summary>
    /// Decides whether an entry needs the full tray and customer checks before dropping starts.
    /// </summary>
    public class CollisionDetectionSystem : MonoBehaviour
    {
        public bool isForHelper;
        [SerializeField] private StackingSystem playerStackingSystem;
        private Collider col;
        private DineInCustomerManager dineInCustomerManager;
        private Coroutine dropping;

        private void Start()
        {
            dineInCustomerManager = FindObjectOfType<DineInCustomerManager>();
        }

        private void OnTriggerEnter(Collider other)
        {
            // These lookups run for every collider, before the tag check. The parent and the
            // grandparent's children must hold these components, or any collider that enters
            // throws.
            var receptionProfile = transform.parent.GetComponent<ReceptionProfile>();
            var trayStack = transform.parent.parent.GetComponentInChildren<StockSystem>().trayStackingHandler;
            // Null when the collider has no StackingSystem. It is only passed along to the
            // coroutine.
            var stackingHandler = other.gameObject.GetComponent<StackingSystem>()?.stackingHandler;

            if (!other.CompareTag("Player")) return;

            if (!isForHelper)
            {
                if (GameMediator.Instance._generalGameStats.IsOrdersAvailable == false) return;
                if (trayStack.grabbables.Count <= 0) return;
                if (!dineInCustomerManager.HasCurrentCustomers()) return;

                // The order name is the selectedType of the SandwichBuilder beside the last tray
                // item, which is the top of the tray.
                var foodInTray = trayStack.grabbables.Last().transform.parent
                    .GetComponentInChildren<SandwichBuilder>().selectedType.ToString();
                if (dineInCustomerManager.sittingDineInCustomers.Any(cust =>
                    cust.GetComponent<CustomerBase>().customerOrderFood ==
                    foodInTray))
                {
                    GiveToDineInCustomer(stackingHandler, trayStack, receptionProfile);
                }
            }
            else
            {
                if (GameMediator.Instance._generalGameStats.IsOrdersAvailable == false) return;

                GiveToDineInCustomer(stackingHandler, trayStack, receptionProfile);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Player")) return;

            StopAllCoroutines();
        }

        private void GiveToDineInCustomer(StackingHandler stackingHandler, StackingHandler trayStack,
            ReceptionProfile receptionProfile)
        {
            // Replaces any running drop coroutine, so only one ever moves food.
            if (dropping != null) StopCoroutine(dropping);
            dropping = StartCoroutine(DroppingCoroutineDineIn(stackingHandler, trayStack, receptionProfile));
        }

        private IEnumerator DroppingCoroutineDineIn(StackingHandler foodStack, StackingHandler trayStack,
            ReceptionProfile receptionProfile)
        {
            // Each pass moves the top tray item to the DoneFood stack and waits a frame. It stops
            // when the tray is empty, no customers remain, the top entry is null, or no seated
            // customer ordered the top food.
            while (true)
            {
                if (trayStack.grabbables.Count <= 0) break;
                if (!dineInCustomerManager.HasCurrentCustomers()) break;

                var foodInTray = trayStack.grabbables.Last().transform.parent
                    .GetComponentInChildren<SandwichBuilder>().selectedType.ToString();
                if (!dineInCustomerManager.sittingDineInCustomers.Any(customerBase =>
                    customerBase.GetComponent<CustomerBase>().customerOrderFood ==
                    foodInTray))
                {
                    StopCoroutine(DroppingCoroutineDineIn(foodStack, trayStack, receptionProfile));
                    break;
                }

                if (trayStack.grabbables.Count <= 0)
                {
                    StopCoroutine(DroppingCoroutineDineIn(foodStack, trayStack, receptionProfile));
                    break;
                }

                // The top entry can be null, for example once its object is destroyed. Reading its
                // transform would then throw, so the loop stops first.
                if (trayStack.grabbables.Last() == null)
                {
                    StopCoroutine(DroppingCoroutineDineIn(foodStack, trayStack, receptionProfile));
                    break;
                }

                var itemName = trayStack.grabbables.Last().transform.parent
                    .GetComponentInChildren<SandwichBuilder>().selectedType.ToString();

                if (itemName == null)
                {
                    StopCoroutine(DroppingCoroutineDineIn(foodStack, trayStack, receptionProfile));
                    break;
                }

                if (!dineInCustomerManager.sittingDineInCustomers.Any(customerBase =>
                    customerBase.GetComponent<CustomerBase>().customerOrderFood == itemName))
                {
                    StopCoroutine(DroppingCoroutineDineIn(foodStack, trayStack, receptionProfile));
                    break;
                }

                var passedDineInCookedFood = trayStack.grabbables.Last();
                // The DoneFood object is looked up by tag on each pass, so it must exist whenever
                // food is dropped.
                trayStack.Drop(GameObject.FindGameObjectWithTag("DoneFood").GetComponent<StackingHandler>(),
                    Vector3.one,
                    0f, false,
                    passedDineInCookedFood);

                StopCoroutine(DroppingCoroutineDineIn(foodStack, trayStack, receptionProfile));
                yield return null;
            }
        }
    }
}
