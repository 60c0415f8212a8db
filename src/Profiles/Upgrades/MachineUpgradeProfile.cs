/*
 * Upgrades a soup or sink machine in repeated paid stages while the player stands in the trigger,
 * using the price, filler and flags of CounterUpgradeBase. Awake picks a PlayerPrefs prefix from
 * whichever machine is assigned and restores the price, the paid progress and the process delay.
 * The payment coroutine takes capped random sums, saves progress after each one and calls
 * UpgradeTheCounter once the price is met. That call activates a machine, and
 * ResetThePriceAfterUpgrade then lowers the saved bounds, draws the next price and zeroes
 * progress.
 */
using DG.Tweening;
using _Scripts.Managers;
using _Scripts.Profiles.Machines;
using _Scripts.Systems;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Scripts.Profiles.Upgrades
{
    public class MachineUpgradeProfile : CounterUpgradeBase
    {
        [SerializeField] private int prefsId;
        [SerializeField] private SoupMachineProfile soupMachine;
        [SerializeField] private SinkMachineProfile sinkMachine;
        [SerializeField] private GameObject cashPrefab;
        // A fresh game's price bounds and process delay, used until the first upgrade saves them.
        [SerializeField] private int lowerPrice = 150, upperPrice = 200;
        [SerializeField] private float processDelay = 4f;

        private string prefString;
        private Coroutine takingCash;

        private void Awake()
        {
            CashManager = CashManager.Instance;
            AudioManager = AudioManager.Instance;
            
            // The prefix follows whether soupMachine is assigned, so a profile with both machines
            // uses the soup keys.
            prefString = soupMachine ? "SoupMachine" : "SinkMachine";
            // The saved price and the progress paid into it are restored, and the fill shows their
            // ratio.
            upgradePrice = PlayerPrefs.GetInt($"{prefString}_Price", upgradePrice);
            CurRemainingPrice = PlayerPrefs.GetInt($"{prefString}_FillAmount", 0);
            priceFiller.fillAmount = (float) CurRemainingPrice / upgradePrice;
            // speed holds the process delay, which is lowered and saved only for the soup machine.
            speed = PlayerPrefs.GetFloat($"{prefString}_ProcessDelay", processDelay);
        }

        protected override void UpgradeTheCounter()
        {
            base.UpgradeTheCounter();

            unLockFX.gameObject.SetActive(true);
            unLockFX.Play();

            // On the first completed price the label becomes UPGRADE and the fill empties. The
            // machine steps below run on every upgrade.
            if (!isStartPriceCompleted)
            {
                isStartPriceCompleted = true;
                priceFiller.fillAmount = 0f;
                priceText.text = "Upgrade".ToUpper();
            }

            if (soupMachine)
            {
                // The first soup upgrade activates the main machine, and each later one adds an
                // extra machine.
                if (!soupMachine.isMainMachineActive)
                    soupMachine.ActivateMainMachine();
                else
                    soupMachine.ActivateAdditionalMachine();
            }

            if (sinkMachine)
                sinkMachine.ActivateMainMachine();

            AudioManager.PlaySound("Bubbles");
            ResetThePriceAfterUpgrade();
        }

        private void OnTriggerEnter(Collider other)
        {
            if(isUpgraded)
                return;
            
            if (other.CompareTag("Player"))
            {
                IsPlayerInTrigger = true;
                // A new entry's payments take the place of an earlier entry's.
                if (takingCash != null)
                    StopCoroutine(takingCash);
                takingCash = StartCoroutine(StartTakingCashFromPlayer(other.transform));
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if(isUpgraded)
                return;
            
            IsPlayerInTrigger = false;
        }

        /// <summary>
        /// Each pass sends a cash visual parented under animationsSection and waits tweenDelay
        /// before charging.
        /// </summary>
        private System.Collections.IEnumerator StartTakingCashFromPlayer(Transform player)
        {
            while (!isUpgraded && CashManager.GetTotalCash() > 0 && CurRemainingPrice <= upgradePrice)
            {
                var cashPrefabClone = Instantiate(cashPrefab, player.position, Quaternion.identity,
                    animationsSection);
                
                cashPrefabClone.transform.DOMove(cashTweenPos.position, tweenDelay).SetEase(easeType)
                    .OnComplete((() => Destroy(cashPrefabClone.gameObject)));

                yield return new WaitForSeconds(tweenDelay);

                AudioManager.PlaySound("YouPaid");

                // One draw between 15 and 34, no more than the cash held; the cash taken is what
                // the progress gains below.
                var paidBefore = CurRemainingPrice;
                CurRemainingPrice += Mathf.Min(Random.Range(15, 35), CashManager.GetTotalCash());

                if (CurRemainingPrice >= upgradePrice)
                    CurRemainingPrice = upgradePrice;

                priceFiller.fillAmount = (float) CurRemainingPrice / upgradePrice;
                // Charges only the clamped gain. For example, 190 of 200 plus 30 clamps to 200, so
                // 10 is taken.
                CashManager.DecrementCashAmount(CurRemainingPrice - paidBefore);

                // Progress is saved after each payment, so a reload restores the partial fill.
                PlayerPrefs.SetInt($"{prefString}_FillAmount", CurRemainingPrice);

                if (CurRemainingPrice >= upgradePrice)
                    UpgradeTheCounter();

                if (!IsPlayerInTrigger)
                    yield break;
            }
        }
        
        private void ResetThePriceAfterUpgrade()
        {
            // Both bounds drop by 50 per upgrade from the serialized defaults. For example, 150
            // and 200 become 100 and 150, then 50 and 100.
            PlayerPrefs.SetInt($"{prefString}_Lower", PlayerPrefs.GetInt($"{prefString}_Lower", lowerPrice) - 50);
            PlayerPrefs.SetInt($"{prefString}_Upper", PlayerPrefs.GetInt($"{prefString}_Upper", upperPrice) - 50);
            // Random.Range on ints excludes the upper bound, so bounds of 100 and 150 give a price
            // from 100 to 149.
            PlayerPrefs.SetInt($"{prefString}_Price", upgradePrice = Random.Range(
                PlayerPrefs.GetInt($"{prefString}_Lower"), PlayerPrefs.GetInt($"{prefString}_Upper")));
            
            if(soupMachine)
                PlayerPrefs.SetFloat($"{prefString}_ProcessDelay", speed -= 1f);

            // With the default delay of 4, the second soup upgrade brings it to 2 and destroys
            // this object. A sink machine never saves the key, so the read gives 0 and its first
            // upgrade destroys the object.
            if (PlayerPrefs.GetFloat($"{prefString}_ProcessDelay") <= 2f)
                Destroy(gameObject);
            
            // Each price is paid from nothing.
            priceFiller.fillAmount = CurRemainingPrice = 0;
            PlayerPrefs.SetInt($"{prefString}_FillAmount", CurRemainingPrice);
        }
    }
}
