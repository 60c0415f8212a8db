/*
 * Unlocks a counter once the player pays its price in instalments while standing in its trigger.
 * Start restores the unlocked flag from PlayerPrefs and shows either the item or the price filler.
 * Entering the trigger starts a coroutine that sends cash visuals, takes random sums and fills the
 * bar. When paid progress reaches itemPrice, UnlockTheCounter shows the item and saves the flag.
 * Paid progress lives only in a field, so it starts at zero on each load.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using _Scripts.Managers;
using TMPro;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace _Scripts.Profiles
{
    public class UnlockProfile : MonoBehaviour
    {
        [SerializeField] private int prefsId;
        [SerializeField] private bool isUnlocked;
        [SerializeField] private int itemPrice;
        [SerializeField] private Image priceFiller;
        [SerializeField] private GameObject associatedItem;
        [SerializeField] private GameObject fillerCanvas;
        [SerializeField] private Collider unlockCol;
        [SerializeField] private float tweenDelay;
        [SerializeField] private float cashGivingDelay;
        [SerializeField] private TextMeshProUGUI priceText;
        [SerializeField] private GameObject cashPrefab;
        [SerializeField] private Transform cashTweenPos;
        [SerializeField] private Ease easeType;

        private int curRemainingPrice;
        private bool isPlayerTriggering, audioPlayed;
        private Coroutine takingCash;

        private CashManager cashManager;
        private AudioManager audioManager;

        private void Awake()
        {
            priceText.text = $"{itemPrice}";
            cashManager = CashManager.Instance;
            audioManager = AudioManager.Instance;
        }

        private void Start()
        {
            // The key is prefsId as text. A stored 1 means unlocked, and any other value, or no
            // key, means locked.
            isUnlocked = PlayerPrefs.GetInt(prefsId.ToString(), 0) == 1;
            fillerCanvas.SetActive(!isUnlocked);
            associatedItem.SetActive(isUnlocked);
            priceFiller.fillAmount = isUnlocked ? 1 : 0;
        }

        private void OnTriggerEnter(Collider other)
        {
            if(isUnlocked)
                return;
            
            if (other.CompareTag("Player"))
            {
                isPlayerTriggering = true;
                // Each entry starts a new coroutine in place of an earlier entry's; leaving the
                // trigger makes the loop stop after its current step.
                if (takingCash != null)
                    StopCoroutine(takingCash);
                takingCash = StartCoroutine(StartTakingCashFromPlayer(other.transform));
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if(isUnlocked)
                return;
            
            // Only the flag is cleared, and the running coroutine sees it after its next payment.
            isPlayerTriggering = false;
        }

        /// <summary>
        /// Hides the payment UI and collider, shows and shakes the item, and saves the flag that
        /// Start reads on the next load.
        /// </summary>
        void UnlockTheCounter()
        {
            priceFiller.gameObject.SetActive(false);
            unlockCol.gameObject.SetActive(false);
            associatedItem.gameObject.SetActive(true);
            associatedItem.transform.DOShakeScale(1, .25f);
            audioManager.PlaySound("YouPaid");
            PlayerPrefs.SetInt(prefsId.ToString(), 1);
            fillerCanvas.SetActive(false);
        }

        private IEnumerator StartTakingCashFromPlayer(Transform player)
        {
            // Each pass sends one cash visual, waits cashGivingDelay and then charges. The loop
            // stops when cash runs out or the price is covered.
            while (!isUnlocked && cashManager.GetTotalCash() > 0 && curRemainingPrice < itemPrice)
            {
                var cashPrefabClone = Instantiate(cashPrefab, player.position, Quaternion.identity);
                
                cashPrefabClone.transform.DOMove(cashTweenPos.position, tweenDelay).SetEase(easeType)
                    .OnComplete((() => Destroy(cashPrefabClone.gameObject)));
                
                yield return new WaitForSeconds(cashGivingDelay);

                // One draw between 25 and 49, no more than the cash held, is taken from the cash
                // and added to the progress.
                var paid = Mathf.Min(Random.Range(25, 50), cashManager.GetTotalCash());
                curRemainingPrice += paid;
                
                // audioPlayed is set back to false right after this check, so the sound plays on
                // every payment.
                if(!audioPlayed)
                    audioManager.PlaySound("YouPaid");
                
                audioPlayed = false;

                // The fill is the paid share. For example, 150 paid of 200 gives 0.75.
                priceFiller.fillAmount = (float) curRemainingPrice / itemPrice;
                cashManager.DecrementCashAmount(paid);

                if (!isPlayerTriggering)
                    yield break;
            }

            // Reached when the loop ends because the price is covered or the cash is gone. The
            // yield break taken on leaving skips this check.
            if (curRemainingPrice >= itemPrice)
            {
                UnlockTheCounter();
            }
        }
    }
}
