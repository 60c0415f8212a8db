/*
 * Keeps a cash pile that stacks notes and pays them out while the player stands in its trigger.
 * DropMoney and AddCashInStart stack notes in cashMade, and IncrementProfits pays 1 for each note
 * it removes, newest first. OnTriggerEnter and OnTriggerExit set isPlayerTriggering, which gates
 * the payouts, the decorative notes from AddCashStack and the notes GiveCashToPlayer throws at the
 * player. Repeating timers set in OnEnable drive the payouts and the decorative notes. AddCash
 * goes another way: it buys build items or adds 5 straight to CashManager. cashManager and
 * audioManager are found in Start, so calls that use them rely on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Helpers;
using _Scripts.Managers;
using DG.Tweening;
using UnityEngine;

namespace _Scripts.Systems
{
    public class CashGenerationSystem : MonoBehaviour
    {
        /// <summary>
        /// Matched by GetGenerationIns to pick this pile by type.
        /// </summary>
        [SerializeField] private CashType cashType;

        /// <summary>
        /// Cash owed to this pile that DropMoney has not put down as notes yet.
        /// </summary>
        public int accumulatedMass;

        [SerializeField] private GameObject cashPrefab;
        /// <summary>
        /// Notes on the pile in the order they were placed, so the last one is the newest. Its
        /// count also sets the height of the next note.
        /// </summary>
        public List<Transform> cashMade;
        [SerializeField] private Transform cashStackPos;
        [SerializeField] private Transform spawnPos;

        /// <summary>
        /// Most notes one IncrementProfits call pays out. That call repeats every 0.025 s.
        /// </summary>
        [SerializeField] private int cashPerPickUp;
        [SerializeField] private float tweenDelay;
        [SerializeField] private float jumpPower;

        [SerializeField] private float yOffset;
        [SerializeField] private float xOffset;
        [SerializeField] private float zOffset;

        [SerializeField] private float maxXVal;
        [SerializeField] private float maxZVal;

        private CashManager cashManager;
        private AudioManager audioManager;
        public bool isPlayerTriggering;
        public bool audioPlayed;
        /// <summary>
        /// Local start position of each new note under spawnPos.
        /// </summary>
        private float curXPos;
        private float curYPos;
        private float curZPos;
        /// <summary>
        /// Handle of the single GiveCashToPlayer coroutine. Nothing in this class clears it.
        /// </summary>
        private Coroutine givingCash;

        private void Start()
        {
            cashManager = FindObjectOfType<CashManager>();
            audioManager = FindObjectOfType<AudioManager>();
        }

        /// <summary>
        /// Returns the first active pile whose cashType matches, or null if there is none. With
        /// several matches, which one comes first is not defined.
        /// </summary>
        public static CashGenerationSystem GetGenerationIns(CashType type)
        {
            return FindObjectsOfType<CashGenerationSystem>().FirstOrDefault(x => x.cashType == type);
        }

        /// <summary>
        /// Puts the owed cash on the pile as notes and clears it; with playSound the cash machine
        /// sound marks the drop.
        /// </summary>
        public void DropMoney(bool playSound)
        {
            AddCashInStart(accumulatedMass);
            accumulatedMass = 0;

            if (playSound)
                audioManager.PlaySound("CashMachine");
        }

        public void AddCash(int amount)
        {
            StartCoroutine(SpawnCash(amount));
        }

        public void AddCashInStart(int amount)
        {
            // A note counts as 5 while at least 5 remain, else as 1. For example, 12 makes notes
            // of 5, 5, 1 and 1, so four notes. Zero or a negative amount makes none.
            var remaining = amount;

            while (remaining > 0)
            {
                var value = remaining >= 5 ? 5 : 1;
                var go = Instantiate(cashPrefab, spawnPos);

                var curTransform = go.transform;
                curTransform.localPosition = new Vector3(curXPos, curYPos, curZPos);
                // Each note starts at scale zero and grows to 7 over 0.25 s while it jumps.
                curTransform.localScale = Vector3.zero;

                // The target rises 0.25 for each note already in cashMade, which is read before
                // the Add. The first note lands at yOffset, the second at yOffset + 0.25.
                curTransform.DOJump(cashStackPos.position + new Vector3(0, yOffset + cashMade.Count * 0.25f, 0),
                    jumpPower, 1, 0.5f);
                curTransform.DOScale(new Vector3(7, 7, 7), 0.25f).SetEase(Ease.Linear);

                cashMade.Add(curTransform);
                remaining -= value;
            }
        }

        private IEnumerator SpawnCash(int amount)
        {
            // If the check fails, each build item gets its lightning; items that are not invalid
            // are bought, 0.1 s apart. If the check passes, 5 is added no matter what amount was
            // asked for.
            var hasEnoughCash = CashCreationManager.InstanceCashCreation.HasEnoughCash(amount);

            if (!hasEnoughCash)
            {
                // An empty array stands in when itemsTransform has no children, so the loop just
                // does nothing.
                foreach (var item in BuildManager.Instance.itemsTransform.childCount > 0
                    ? BuildManager.Instance.itemsTransform.GetChildren()
                    : new Transform[] { })
                {
                    item.GetComponent<StackingInteraction>().LightningOn();

                    if (item.GetComponent<StackingInteraction>().invalid) continue;

                    AudioManager.Instance.PlaySound("CashMachine");
                    CashCreationManager.InstanceCashCreation.BuyItem(item.localPosition);
                    // The item moves only after BuyItem has read its old local position.
                    item.localPosition = new Vector3(-0.14f, 0, -1.7f);
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                AddCashWithoutTween();
            }
        }

        private void AddCashWithoutTween()
        {
            cashManager.IncrementCash(5);
        }

        private void AddCashStack()
        {
            // Notes made here are never added to cashMade, and each is destroyed when its move
            // ends. While the player is inside, GiveCashToPlayer makes the notes instead.
            if (!isPlayerTriggering)
            {
                // The note appears 7 above the pile and glides to height 8 with a random z offset
                // within ±zOffset, taking tweenDelay.
                var cash = Instantiate(cashPrefab, transform.position + new Vector3(0f, 7f, 0f),
                    Quaternion.identity);

                cash.transform.DOMove(new Vector3(transform.position.x, 8f,
                        transform.position.z + Random.Range(-zOffset, zOffset)),
                    tweenDelay)
                    .SetEase(Ease.Linear).OnComplete(() => Destroy(cash));

                cash.transform.DORotate(new Vector3(90f, 0f, 0f), 0.25f)
                    .SetEase(Ease.Linear);

                cash.transform.DOScale(new Vector3(7f, 7f, 7f), 0.25f)
                    .SetEase(Ease.Linear);
            }
        }

        private Transform GetLastCashItem()
        {
            // Returns null on an empty pile, which ends the IncrementProfits loop.
            if (cashMade.Count <= 0) return null;

            return cashMade[cashMade.Count - 1];
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player")) return;
            isPlayerTriggering = true;
            // One GiveCashToPlayer per pile, started on the first entry.
            givingCash ??= StartCoroutine(GiveCashToPlayer(other.transform));

            // Pays at once on entry instead of waiting for the next timer tick.
            IncrementProfits();

            // Plays the sound only once between an entry and the next exit, even if several
            // entries arrive.
            if (audioPlayed) return;

            audioPlayed = true;
            audioManager.PlaySound("CashMachine");
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Player")) return;

            audioPlayed = false;
            isPlayerTriggering = false;
            audioManager.Stop("CashMachine");
        }

        private IEnumerator GiveCashToPlayer(Transform player)
        {
            while (true)
            {
                // The coroutine never ends. While the player is outside, it only waits a frame on
                // each pass.
                if (!isPlayerTriggering)
                {
                    yield return null;
                    continue;
                }

                var cash = Instantiate(cashPrefab, transform.position + new Vector3(0f, 7f, 0f),
                    Quaternion.identity);

                cash.transform.DOJump(player.position + new Vector3(0, 2, 0), jumpPower, 1, tweenDelay)
                    .SetEase(Ease.Linear)
                    .OnComplete(() => { Destroy(cash.gameObject); });

                // Spawn gap is tweenDelay / 1.5. For example, tweenDelay 0.3 makes a note every
                // 0.2 s, each flying for 0.3 s.
                yield return new WaitForSeconds(tweenDelay / 1.5f);
            }
        }

        private void OnEnable()
        {
            // Both start after 3.2 s: stacking every 0.25 s and payouts every 0.025 s. Each time
            // the object is enabled again, the delay starts over.
            InvokeRepeating(nameof(AddCashStack), 3.2f, 0.25f);
            InvokeRepeating(nameof(IncrementProfits), 3.2f, 0.025f);
        }

        private void OnDisable()
        {
            CancelInvoke(nameof(AddCashStack));
            CancelInvoke(nameof(IncrementProfits));
        }

        /// <summary>
        /// Pays 1 per note, newest first, up to cashPerPickUp per call, while the player stands in
        /// the pile. With cashPerPickUp 3 and two notes it pays 2, then stops on null.
        /// </summary>
        private void IncrementProfits()
        {
            if (cashMade.Count <= 0 || !isPlayerTriggering) return;

            for (var i = 0; i < cashPerPickUp; i++)
            {
                var item = GetLastCashItem();

                if (item == null) break;

                cashManager.IncrementCash(1);
                // Removing the note before destroying it lets the next GetLastCashItem return the
                // note below.
                cashMade.Remove(item);
                Destroy(item.gameObject);
            }
        }
    }
}
