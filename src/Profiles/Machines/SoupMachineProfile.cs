/*
 * Runs a soup machine that cooks food onto its stack, one item each workingDelay, until
 * soupMakingLimit is reached. Update picks a state each frame from the stack size. Below the
 * limit, the working state fills a progress image and spawns food. At the limit, MAX is shown and
 * the machine winds down. The cooking speed and the limit come from saved values read in
 * UpgradeTheItem.
 */
using Cinemachine;
using DG.Tweening;
using Lean.Pool;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.Profiles.Machines
{
    public class SoupMachineProfile : MonoBehaviour
    {
        [SerializeField] private int prefId;
        [SerializeField] private Transform machinePivot;
        [SerializeField] private float workingDelay;
        [SerializeField] private float freeSyncDelay;
        [SerializeField] private float changeInSize;
        [SerializeField] private float originalSize;
        [SerializeField] private GameObject foodProfile;
        [SerializeField] private GameObject workingVfx;

        public StackingHandler stackingHandler;
        [SerializeField] private int soupMakingLimit = 3;
        [SerializeField] private Image workingFillerImage;
        [SerializeField] private GameObject maxText;
        [SerializeField] private Collider triggeringCol;
        [SerializeField] private GameObject[] additionalMachines;

        /// <summary>
        /// This is true once ActivateMainMachine has shown the pivot.
        /// </summary>
        public bool isMainMachineActive => machinePivot.gameObject.activeSelf;
        
        private float curTimer;
        private string prefKey;
        private void Awake()
        {
            prefKey = $"SoupMachine{prefId}";

            // A zero level is raised to 1, so a fresh save starts at level one; only then does the
            // first upgrade step run, so later loads do not speed cooking up again.
            if (PrefsAccess.Instance.IntPrefs[prefKey] == 0)
            {
                PrefsAccess.Instance.IntPrefs[prefKey] = 1;
                UpgradeTheItem();
            }
        }

        private void Start()
        {
            // Because the timer starts at workingDelay, the first frame spawns food at once unless
            // WorkingState finds the stack at or above the SoupAtStart count and zeroes the timer.
            curTimer = workingDelay;
        }

        private void Update()
        {
            MachineStatesHandler();
        }

        private void LateUpdate()
        {
        }

        private void MachineStatesHandler()
        {
            // Below the limit it runs the free and working states, and at the limit it shows MAX
            // and goes to triggering; both paths share curTimer.
            if (stackingHandler.stackPos.childCount < soupMakingLimit)
            {
                // FreeState runs first, so an effect it switches off can be switched back on in
                // the same frame by WorkingState, which also zeroes the timer.
                FreeState();
                WorkingState();
                
                maxText.SetActive(false);
                return;
            }
            
            maxText.SetActive(true);
            TriggeringState();
        }

        private void FreeState()
        {
            if (workingVfx.activeSelf)
            {
                if (curTimer >= freeSyncDelay)
                {
                    machinePivot.transform.DOScale(Vector3.one * originalSize, 0.1f);
                    workingVfx.SetActive(false);
                }
            }
        }

        private void WorkingState()
        {
            // The fill shows progress as timer over delay, for example 1 / 4 = 0.25.
            workingFillerImage.DOFillAmount(curTimer / workingDelay, 0.1f);
            if (stackingHandler.stackPos.childCount >= PrefsAccess.Instance.IntPrefs[$"SoupAtStart{prefId}"])
            {
                if (!workingVfx.activeSelf)
                {
                    curTimer = 0;
                    machinePivot.transform.DOScale(Vector3.one * changeInSize, 0.1f);
                    workingVfx.SetActive(true);
                }
            }

            curTimer += Time.deltaTime;

            if (curTimer >= workingDelay)
            {
                var food = LeanPool.Spawn(foodProfile, triggeringCol.transform.position,
                    Quaternion.identity);
                
                food.transform.parent = stackingHandler.stackPos;

                // The final place comes from this local offset: with offsetY 0.2, the third item
                // sits at 0.6.
                food.transform.localPosition = new Vector3(0,
                    stackingHandler.stackPos.childCount * stackingHandler.offsetY, 0);

                curTimer = 0;
            }
        }

        private void TriggeringState()
        {
            if (workingVfx.activeSelf)
            {
                machinePivot.transform.DOScale(Vector3.one * originalSize, 0.05f).OnComplete(() =>
                {
                    workingVfx.SetActive(false);
                });
            }
            
            // curTimer is not reset in this state, so once it passes freeSyncDelay, the fill
            // tweens start again on every later frame at the limit.
            curTimer += Time.deltaTime;
                
            if (curTimer >= freeSyncDelay)
            {
                workingFillerImage.DOFillAmount(0, 0.05f).OnComplete(() =>
                {
                    workingFillerImage.DOFillAmount(1, 0.2f);
                });
            }
        }

        private void OnTriggerStay(Collider other)
        {
            // At the limit even the camera change is skipped.
            if (stackingHandler.stackPos.childCount >= soupMakingLimit) return;
            
            if (other.gameObject.CompareTag("MainCamera"))
            {
                CameraHandler.instance.ChangeCameraDistanceAndFollowOrbit(8, 0.2f);
            }
            if (!other.gameObject.CompareTag("Player")) return;
            // Food then spawns at the player's collider before the local offset above places it.
            triggeringCol = other;
        }

        public void ActivateMainMachine()
        {
            machinePivot.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each call sets up the next additional machine that is not running yet.
        /// </summary>
        public void ActivateAdditionalMachine()
        {
            // Array.Find returns the first inactive entry in array order, or null when all are
            // active.
            var machine = System.Array.Find(additionalMachines, x => !x.activeSelf);
            if (machine != null)
                machine.SetActive(true);
        }

        public void UpgradeTheItem()
        {
            // The saved reduction is subtracted first, then raised by 0.02, so each call speeds
            // cooking further; with no floor, workingDelay can fall to zero or below.
            workingDelay -= PrefsAccess.Instance.FloatPrefs[$"SoupDecreasing{prefId}"];
            // With workingDelay 5: the first call leaves 5 and saves 0.02, the second gives 4.98
            // and 0.04, and the third gives 4.94.
            PrefsAccess.Instance.FloatPrefs[$"SoupDecreasing{prefId}"] =
                PrefsAccess.Instance.FloatPrefs[$"SoupDecreasing{prefId}"] + 0.02f;
            
            // The limit is read from PlayerPrefs with the current value as default, so it stays
            // unchanged when that key is missing.
            soupMakingLimit = PlayerPrefs.GetInt($"SoupLimit{prefId}", soupMakingLimit);
        }
    }
}
