/*
 * A static event hub with two paths. Named static events are raised through one wrapper method
 * each. Listeners for `GameEvents` values are kept as combined delegates in a dictionary and run
 * by `FireEvent`. Raising either kind with no subscribers does nothing, because every invoke uses
 * `?.`.
 */
using System;
using System.Collections.Generic;
using _Scripts.Enumerators;
using UnityEngine;

namespace _Scripts.Managers
{
    public class EventsManager : MonoBehaviour
    {
        /// <summary>
        /// These events are static, so subscribers stay attached until they unsubscribe themselves,
        /// whatever happens to this component.
        /// </summary>
        public static event Action OnDineInCustomerServed;
        public static event Action OnAddWorker;
        public static event Action OnIncrementSpeedPlayer;
        public static event Action OnIncrementLimitPlayer;

        public static event Action OnIncrementLimitWorker;
        public static event Action OnIncrementSpeedWorker;
        public static event Action OnIncrementProfits;

        public static event Action OnCashUpdated;
        public static event Action OnDriveThruCustomerServed;
        public static event Action OnCloseUpgradePanel;
        /// <summary>
        /// Carries which resource area was entered; UIManager uses it to pick the upgrade panel.
        /// </summary>
        public static event Action<ResourceType> OnEnterResourceArea;

        /// <summary>
        /// Listeners of the GameEvents raised with FireEvent, kept per event.
        /// </summary>
        private static readonly Dictionary<GameEvents, Action> listeners = new Dictionary<GameEvents, Action>();

        public static void AddListener(GameEvents gameEvent, Action listener)
        {
            // For a new key `current` is null, and null plus a delegate gives that delegate, so
            // the first add creates the entry.
            listeners.TryGetValue(gameEvent, out var current);
            listeners[gameEvent] = current + listener;
        }

        /// <summary>
        /// Removing a listener that was never added leaves the delegate unchanged. Removing the
        /// last one stores null but keeps the key.
        /// </summary>
        public static void RemoveListener(GameEvents gameEvent, Action listener)
        {
            if (listeners.TryGetValue(gameEvent, out var current))
                listeners[gameEvent] = current - listener;
        }

        public static void FireEvent(GameEvents gameEvent)
        {
            // An unknown event, or a key left holding null after removals, fires nothing.
            if (listeners.TryGetValue(gameEvent, out var current))
                current?.Invoke();
        }

        public static void DineInCustomerServed()
        {
            OnDineInCustomerServed?.Invoke();
        }

        public static void DriveThruCustomerServed()
        {
            OnDriveThruCustomerServed?.Invoke();
        }

        public static void EnterResourceArea(ResourceType obj)
        {
            OnEnterResourceArea?.Invoke(obj);
        }

        public static void CloseUpgradePanel()
        {
            OnCloseUpgradePanel?.Invoke();
        }

        public static void CashUpdated()
        {
            OnCashUpdated?.Invoke();
        }

        public static void AddWorkerEvent()
        {
            OnAddWorker?.Invoke();
        }

        public static void IncrementSpeedPlayer()
        {
            OnIncrementSpeedPlayer?.Invoke();
        }

        public static void IncrementSpeedWorker()
        {
            OnIncrementSpeedWorker?.Invoke();
        }

        public static void IncrementLimitPlayer()
        {
            OnIncrementLimitPlayer?.Invoke();
        }

        public static void IncrementLimitWorker()
        {
            OnIncrementLimitWorker?.Invoke();
        }

        public static void IncrementProfits()
        {
            OnIncrementProfits?.Invoke();
        }
    }
}
