/*
 * Pays out cash at the reception counter each time profits go up. The handler raises the perk
 * count, drops a pile of cash notes under extraCashPos and starts moving them to the perk holder.
 * A coroutine takes notes one by one while the player is close and despawns each one when it
 * lands. Trigger events set isClose and change the camera distance.
 */
using System.Collections;
using _Scripts.Managers;
using _Scripts.Profiles.Counters;
using _Scripts.Systems;
using Cinemachine;
using DG.Tweening;
using Lean.Pool;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.Profiles.Upgrades
{
    public class ReceptionUpgradeProfile : CounterUpgradeBase
    {
        [SerializeField] private ReceptionProfile receptionProfile;
        [SerializeField] private GameObject cashPrefab;

        private string prefString;

        private void Awake()
        {
            // Both UpgradeTheCounter and ResetThePriceAfterUpgrade read the bundle level under
            // this key.
            prefString = $"{PrefString}_cashBundle";
        }

        private void OnEnable()
        {
            EventsManager.OnIncrementProfits += UpgradeTheCounter;
        }

        private void OnDisable()
        {
            // Unsubscribing here stops a disabled counter from still getting the static event.
            EventsManager.OnIncrementProfits -= UpgradeTheCounter;
        }

        protected override void UpgradeTheCounter()
        {
            PrefsAccess.Instance.IntPrefs[perksProfile.perkName]++;
            var curBundle = PrefsAccess.Instance.IntPrefs[prefString];
            // Bundle level 0 gives 12 notes and level 2 gives 36.
            var cashCount = (curBundle + 1) * 12;
    
            // All notes from one call share this single random offset along world forward.
            var randSpawnPos = perksProfile.perksHolder.transform.position +
                               (Vector3.forward * Random.Range(-1f, 1f));
    
            for (var i = 0; i < cashCount; i++)
            {
                var cash =
                    LeanPool.Spawn(cashPrefab, randSpawnPos, Quaternion.Euler(0, 180, 0));

                // The note is parented before DOLocalJump, so its target is in extraCashPos space.
                cash.transform.parent = extraCashPos;

                var randPos = Random.insideUnitCircle * Random.Range(0.07f, 0.15f);
                var scaleDuration = Random.Range(0.15f, 0.25f);
    
                cash.transform.DOScale(Vector3.one * 0.55f, scaleDuration)
                    .From(Vector3.zero).SetEase(Ease.OutBack);

                // Each note waits for its scale-in, then jumps; the jump height grows by 0.01875
                // per note, so with 12 notes the last one reaches 2.70625.
                cash.transform.DOLocalJump(new Vector3(randPos.x,
                            Random.Range(0.05f, 0.7f), randPos.y), 2.5f + i * 0.01875f, 1,
                        GameManager.Instance.PersonalValues.jumpingDuration / 2f)
                    .SetDelay(scaleDuration);
            }
    
            // Collection needs isClose to be true, which is set only by the trigger, so cash
            // spawned while the player is away stays in the pile until the player comes back.
            StartCoroutine(StartTakingCashFromPlayer(perksProfile.perksHolder.transform));
        }
    
        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("MainCamera"))
            {
                CameraHandler.instance.ChangeCameraDistance(8, 0.2f);
            }
            if (!other.gameObject.CompareTag("Player")) return;
            isClose = true;
            perksProfile.StartTextDisplay(false);
            // Coming back collects what is left in the pile.
            StartCoroutine(StartTakingCashFromPlayer(perksProfile.perksHolder.transform));
        }
    
        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("MainCamera"))
            {
                CameraHandler.instance.ChangeCameraDistance(6, 0.2f);
            }
            
            if (!other.gameObject.CompareTag("Player")) return;
            // Clearing isClose ends a running collection at its next loop check.
            isClose = false;
            perksProfile.StartTextDisplay(false);
            IsPlayerInTrigger = false;
        }

        private IEnumerator StartTakingCashFromPlayer(Transform player)
        {
            while (extraCashPos.childCount > 0 && isClose)
            {
                var cash = extraCashPos.GetChild(0).gameObject;

                // Detaching the note drops childCount at once, so a second run, from the event and
                // the trigger together, takes a different note.
                cash.transform.parent = null;

                cash.transform.DOJump(player.position + Vector3.up, 2.5f, 1, 0.2f)
                    .OnComplete(() => LeanPool.Despawn(cash));

                // With 0.02 s between notes, 12 notes leave in about 0.24 s.
                yield return new WaitForSeconds(0.02f);
            }
        }

        private void ResetThePriceAfterUpgrade()
        {
            var curBundle = PrefsAccess.Instance.IntPrefs[prefString];
            var cashCount = (curBundle + 1) * 12;
    
            // With perkMoney 120 at bundle level 0, each note is worth 120 / 12 = 10.
            var cashPerItem = perkMoney / cashCount;

            perkMoney = cashPerItem;
        }
    }
}
