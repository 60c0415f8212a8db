using _Scripts.Profiles.Machines;
using UnityEngine;

namespace _Scripts.TestingFolder
{
    /// <summary>
    /// Lets the tutorial halt the soup machine so the player picks what it already made.
    /// </summary>
    public class MachineFiringSystem : MonoBehaviour
    {
        public static MachineFiringSystem instance;

        [SerializeField] private SoupMachineProfile soupMachine;

        private void Awake()
        {
            instance = this;
        }

        public void StopMachine()
        {
            soupMachine.enabled = false;
        }
    }
}
