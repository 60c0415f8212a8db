using UnityEngine;

namespace _Scripts.TestingFolder
{
    /// <summary>
    /// Opens the spending missions of the tutorial, such as the office upgrade point.
    /// </summary>
    public class MonetizationSpendManager : MonoBehaviour
    {
        public static MonetizationSpendManager Instance;

        [SerializeField] private GameObject officeUpgradePoint;

        private void Awake()
        {
            Instance = this;
        }

        public void RunOfficeUpgradeMission()
        {
            officeUpgradePoint.SetActive(true);
        }
    }
}
