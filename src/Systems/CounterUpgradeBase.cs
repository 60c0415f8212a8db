/*
 * Abstract base that holds the shared price, UI, effect and perk settings for counter upgrades.
 * Start finds CashManager and AudioManager, so a subclass that overrides Start must call
 * base.Start to get them. UpgradeTheCounter is a hook for subclasses to override.
 */
using _Scripts.Managers;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.Systems
{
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

        [SerializeField] protected bool isUpgraded;
        [SerializeField] protected bool isStartPriceCompleted;
        [SerializeField] protected ParticleSystem unLockFX;
        [SerializeField] protected Transform animationsSection;
        [SerializeField] protected Transform cashTweenPos;
        [SerializeField] protected float tweenDelay;
        [SerializeField] protected Ease easeType;
        [SerializeField] protected float speed;

        /// <summary>
        /// The counter's own prefs key, which subclasses extend for their saved values.
        /// </summary>
        [SerializeField] protected string PrefString;
        [SerializeField] protected PerksProfile perksProfile;
        [SerializeField] protected Transform extraCashPos;
        [SerializeField] protected int perkMoney;
        protected bool isClose;

        protected virtual void Start()
        {
            CashManager = FindObjectOfType<CashManager>();
            AudioManager = FindObjectOfType<AudioManager>();
        }

        /// <summary>
        /// Empty here, so calling it on a counter that does not override it does nothing.
        /// </summary>
        protected virtual void UpgradeTheCounter()
        {
        }
    }
}
