using _Scripts.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.Systems
{
    /// <summary>
    /// Base for paid counter upgrades. A subclass overriding Start must call base.Start, or
    /// CashManager and AudioManager stay unset.
    /// </summary>
    public abstract class CounterUpgradeBase : MonoBehaviour
    {
        [SerializeField] protected int upgradePrice;
        [SerializeField] protected int percentIncrement;
        [SerializeField] protected TextMeshProUGUI priceText;
        [SerializeField] protected Image priceFiller;

        protected bool IsPlayerInTrigger;
        protected int CurRemainingPrice;

        protected CashManager CashManager;
        protected AudioManager AudioManager;
        protected bool AudioPlayed;

        protected virtual void Start()
        {
            CashManager = FindObjectOfType<CashManager>();
            AudioManager = FindObjectOfType<AudioManager>();
        }

        /// <summary>
        /// Does nothing by default.
        /// </summary>
        protected virtual void UpgradeTheCounter()
        {
        }
    }
}
