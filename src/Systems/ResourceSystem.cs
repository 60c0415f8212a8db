/*
 * When the player enters, moves every item on the sibling StockSystem's stack onto the player's
 * stack. For each item named Browny, Cookie or Sandwich, it bumps the matching counter in
 * CashCreationManager. Each StockUpdateAction event blocks transfers for 0.25 s.
 */
using _Scripts.Managers;
using UnityEngine;

namespace _Scripts.Systems
{
    public class ResourceSystem : MonoBehaviour
    {
        private bool stopCollision;

        private void OnTriggerEnter(Collider other)
        {
            // Looked up before the tag check, so the parent must hold a StockSystem in its
            // children for any collider that enters.
            var itemStacks = transform.parent.GetComponentInChildren<StockSystem>();
            var stackingHandler = other.gameObject.GetComponent<StackingSystem>()?.stackingHandler;

            if (!itemStacks.itemsStacked) return;
            if (!other.CompareTag("Player")) return;
            if (stackingHandler == null) return;
            if (stopCollision) return;


            // Loops over a copy of grabbables, so changes Drop makes to the list do not disturb
            // the loop.
            foreach (var sandwich in itemStacks.stackingHandler.grabbables.ToArray())
            {
                // The food name is read before the item is dropped. Names other than the three
                // below bump no counter.
                var foodString = sandwich.transform.parent.GetComponentInChildren<SandwichBuilder>().selectedType
                    .ToString();

                itemStacks.stackingHandler.Drop(stackingHandler, Vector3.zero, 0, false, sandwich);
                if (foodString == "Browny")
                {
                    CashCreationManager.InstanceCashCreation.IncrementCounter("Browny");
                }
                else if (foodString == "Cookie")
                {
                    CashCreationManager.InstanceCashCreation.IncrementCounter("Cookie");
                }
                else if (foodString == "Sandwich")
                {
                    CashCreationManager.InstanceCashCreation.IncrementCounter("Sandwich");
                }
            }
        }
        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Player")) return;
        }

        private void OnEnable()
        {
            // Subscribes here and unsubscribes in OnDisable. GameMediator.Instance must exist
            // whenever the object is enabled or disabled.
            GameMediator.Instance._actions.StockUpdateAction += StopCollisionForAWhile;
        }

        private void OnDisable()
        {
            GameMediator.Instance._actions.StockUpdateAction -= StopCollisionForAWhile;
        }

        /// <summary>
        /// Each event schedules its own resume, so the first one to fire clears the flag. For
        /// example, events at 0 s and 0.2 s both resume at 0.25 s, not at 0.45 s.
        /// </summary>
        private void StopCollisionForAWhile()
        {
            stopCollision = true;
            Invoke(nameof(ResumeCollision), 0.25f);
        }

        private void ResumeCollision()
        {
            stopCollision = false;
        }
    }
}
