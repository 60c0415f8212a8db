/*
 * Sells a chain of levelled upgrades from a shop button, and saves the level and price in
 * PlayerPrefs under keys built from the saved "CurStack" string. Awake restores both values, and
 * Start draws the price, the label and the ticks of levels already bought. PurchaseUpgrade charges
 * the cash, raises the level and the price, redraws the UI and saves. While the object is enabled,
 * CheckAffordability runs on every cash change, flags the top level and shows the blocker when
 * cash is short.
 */
using System;
using _Scripts.Helpers;
using _Scripts.Managers;
using TMPro;
using UnityEngine;

namespace _Scripts.Profiles
{
    public class ItemUpgradeProfile : MonoBehaviour
    {
        [SerializeField] private int itemPrice;
        [SerializeField] private float priceIncrementMultiplier;
        [SerializeField] private TextMeshProUGUI priceText;
        [SerializeField] private TextMeshProUGUI typeText;
        [SerializeField] private GameObject blocker;
        [SerializeField] private UpgradeTick[] upgradeTicks;

        private CashManager cashManager;
        private AudioManager audioManager;
        private int level;

        private bool isAffordable, isMaxLevel;

        private void Awake()
        {
            cashManager = CashManager.Instance;
            audioManager = AudioManager.Instance;
            // A fresh game starts at level 1, so level n means n-1 ticks are done.
            level = PlayerPrefs.GetInt($"Level_{PlayerPrefs.GetString("CurStack")}", 1);
            // The saved price overrides the serialized itemPrice, and a missing key gives 50.
            itemPrice = PlayerPrefs.GetInt($"Price_{PlayerPrefs.GetString("CurStack")}", 50);
        }

        private void Start()
        {
            SetText();
            SetName();
            // The ticks of the levels already bought show done on load.
            for (var i = 0; i < level - 1; i++)
                upgradeTicks[i].DoneUpgrade();
        }

        public void PurchaseUpgrade()
        {
            CheckAffordability();

            // At the top level the purchase ends silently, while an unaffordable one plays "Down".
            if (!isAffordable || isMaxLevel)
            {
                if (isMaxLevel)
                    return;

                audioManager.PlaySound("Down");
                return;
            }

            // Tick index level-1 belongs to the level being bought. For example, at level 1 the
            // children of upgradeTicks[0] swap, hiding child 0 and showing child 1.
            upgradeTicks[level - 1].transform.GetChild(0).gameObject.SetActive(false);
            upgradeTicks[level - 1].transform.GetChild(1).gameObject.SetActive(true);

            cashManager.DecrementCashAmount(itemPrice);
            audioManager.PlaySound("YouPaid");
            level++;
            // The price grows by a truncated fraction of itself. For example, 50 with multiplier
            // 0.5 becomes 75.
            itemPrice += (int) (itemPrice * priceIncrementMultiplier);
            audioManager.PlaySound(UnityEngine.Random.Range(0, 2) < 1 ? "Ladies" : "ShockingResult");
            SetText();
            SetName();

            PlayerPrefs.SetInt($"Level_{PlayerPrefs.GetString("CurStack")}", level);
            PlayerPrefs.SetInt($"Price_{PlayerPrefs.GetString("CurStack")}", itemPrice);
        }

        private void OnEnable()
        {
            EventsManager.OnCashUpdated += CheckAffordability;
        }

        private void OnDisable()
        {
            EventsManager.OnCashUpdated -= CheckAffordability;
        }

        private void CheckAffordability()
        {
            // The cap is one past the tick count, so 5 ticks cap at level 6.
            isMaxLevel = level == upgradeTicks.Length + 1;

            if (isMaxLevel)
            {
                priceText.text = "Maxed".ToUpper();
                return;
            }
                
            
            // Recomputed on every cash change through EventsManager.OnCashUpdated; the blocker
            // covers the button while unaffordable.
            isAffordable = cashManager.GetTotalCash() >= itemPrice;
            blocker.gameObject.SetActive(!isAffordable);
        }

        private void SetText()
        {
            // This refreshes the isMaxLevel flag that SetName reads, so SetName has to run after
            // it.
            CheckAffordability();

            if (isMaxLevel)
                return;
            
            priceText.text = $"{itemPrice}";
        }

        private void SetName()
        {
            if (isMaxLevel)
            {
                typeText.text = "Maxed".ToUpper();
                return;
            }
            
            // Shows the next level. For example, level 2 reads "to Lv.3".
            typeText.text = $"to Lv.{level + 1}";
        }
    }
}
