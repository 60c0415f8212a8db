/*
 * Exposes the most recently awakened instance statically, through which other code sets the food
 * and tray stacks' visibility independently.
 */
using UnityEngine;

namespace _Scripts.TestingFolder
{
    /// <summary>
    /// Shows or hides the two stacks the player carries.
    /// </summary>
    public class PlayerCarry : MonoBehaviour
    {
        /// <summary>
        /// Each Awake overwrites this, so it stays null until an instance wakes.
        /// </summary>
        public static PlayerCarry Instance;

        [SerializeField] private GameObject foodStack;
        [SerializeField] private GameObject trayStack;

        private void Awake()
        {
            Instance = this;
        }

        public void ManageStackVisibility(bool showFood, bool showTray)
        {
            foodStack.SetActive(showFood);
            trayStack.SetActive(showTray);
        }
    }
}
