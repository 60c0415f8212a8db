/*
 * Opens the player or worker upgrade panel when EventsManager reports entering that resource area,
 * and hides both panels on the close event. Instance is assigned in Awake.
 */
using _Scripts.Helpers;
using UnityEngine;

namespace _Scripts.Managers
{
    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance;
        [SerializeField] private CanvasGroup workerUpgradePanel, playerUpgradePanel;
        private void Awake() => Instance = this;

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable stops a disabled or destroyed manager
        /// from receiving the static events.
        /// </summary>
        private void OnEnable()
        {
            EventsManager.OnEnterResourceArea += EnableUpgradePanelFor;
            EventsManager.OnCloseUpgradePanel += CloseUpgradesPanel;
        }

        private void OnDisable()

        {
            EventsManager.OnEnterResourceArea -= EnableUpgradePanelFor;
            EventsManager.OnCloseUpgradePanel -= CloseUpgradesPanel;
        }

        private void EnableUpgradePanelFor(Enumerators.ResourceType obj)
        {
            // Any other `ResourceType` value leaves both panels as they are.
            switch (obj)
            {
                case Enumerators.ResourceType.Player:
                    playerUpgradePanel.ShowCanvas();
                    break;
                case Enumerators.ResourceType.Worker :
                    workerUpgradePanel.ShowCanvas();
                    break;
            }
        }

        /// <summary>
        /// Hides both panels whichever one was open.
        /// </summary>
        private void CloseUpgradesPanel()
        {
            playerUpgradePanel.HideCanvas();
            workerUpgradePanel.HideCanvas();
        }
    }
}
