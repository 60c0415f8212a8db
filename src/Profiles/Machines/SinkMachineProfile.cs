/*
 * Runs a dish sink whose state is saved under keys that carry prefsId. Awake restores a bought
 * worker and sets the starting washing limit, and Start refills the clean stack to the saved count
 * once the tutorial is done. Update then moves the top dirty dish to the clean stack at each
 * interval and saves the new clean count. Trigger events track the player and change the camera
 * distance.
 */
using _Scripts.Managers;
using Cinemachine;
using DG.Tweening;
using Lean.Pool;
using UnityEngine;

namespace _Scripts.Profiles.Machines
{
    /// <summary>
    /// Moves dirty dishes to the clean stack one at a time, at a fixed interval, while the player
    /// stands inside the trigger or a worker is at the sink.
    /// </summary>
    public class SinkMachineProfile : MonoBehaviour
    {
        [SerializeField] private int numberOfDishes;
        [SerializeField] private Transform machinePivot;
        [SerializeField] private float changeInSize;
        [SerializeField] private float originalSize;
        [SerializeField] private StackingHandler cleanStack;
        [SerializeField] private StackingHandler dirtyStack;
        [SerializeField] private float washingDelayPerDish;
        [SerializeField] private GameObject dishPrefab;
        [SerializeField] private GameObject workerObj;
        [SerializeField] private GameObject workingVfx;

        [SerializeField] private int prefsId;
        private BoardingManager tut;

        public bool hasWorker;
        public Transform workerTask;
        public bool isPlayerTriggering;
        private float curTimer;
        private bool animPlayed;
        private void Awake()
        {
            tut = GameObject.FindObjectOfType<BoardingManager>();
            
            // With the worker bought, its AI and look components are removed and its Animator
            // runs, and hasWorker lets Update wash without the player.
            if (PrefsManager.GetTheUpgradeState($"Worker{prefsId}"))
            {
                Destroy(workerObj.GetComponentInChildren<AIProfile>());
                Destroy(workerObj.GetComponentInChildren<VanityControl>());
                workerObj.GetComponentInChildren<Animator>().enabled = true;
                hasWorker = true;
            }
            
            // A fresh save starts with numberOfDishes as its washing limit; later loads keep the
            // saved one.
            if (PrefsAccess.Instance.IntPrefs[$"WashingLimit{prefsId}"] == 0)
                UpgradeTheItem();
        }

        private void Start()
        {
            SpawnCleanDishes();
        }

        private void SpawnCleanDishes()
        {
            // Before the tutorial ends, no saved dishes are restored.
            if (!tut.tutorialCompleted) return;
            
            // The loop adds dishes until the clean stack holds the saved count, so a count of 0,
            // or a stack that is already full, adds none.
            while (cleanStack.stackPos.childCount <
                   PrefsAccess.Instance.IntPrefs[$"CleaningDishes{prefsId}"])
            {
                var dish =
                    LeanPool.Spawn(dishPrefab, cleanStack.stackPos.position,
                        Quaternion.identity);
                
                dish.SetActive(true);
                
                dish.transform.parent = cleanStack.stackPos;

                // The dish is parented first, so childCount already includes it: with offsetY 0.1
                // the first dish sits at 0.1 and the third at 0.3.
                dish.transform.localPosition = new Vector3(0,
                    cleanStack.stackPos.childCount * cleanStack.offsetY, 0);

                dish.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }

        private void Update()
        {
            if (isPlayerTriggering || hasWorker)
            {
                if (dirtyStack.stackPos.childCount > 0)
                {
                    // The timer runs only while the player or a worker is present and dirty dishes
                    // remain, and it is kept between visits.
                    curTimer += Time.deltaTime;

                    if (curTimer >= washingDelayPerDish)
                    {
                        if (!animPlayed)
                        {
                            // Two yoyo loops scale the pivot up to changeInSize and back, over 0.1
                            // s each.
                            machinePivot.transform.DOScale(Vector3.one * changeInSize, 0.1f)
                                .SetLoops(2, LoopType.Yoyo);
                                
                            workingVfx.SetActive(true);

                            animPlayed = !animPlayed;
                        }

                        // The last child is the top dish, and reparenting it at once lowers the
                        // dirty count before the tween ends.
                        var dish = dirtyStack.stackPos.GetChild(dirtyStack.stackPos.childCount - 1);
                        dish.DOJump(cleanStack.stackPos.position, 2f, 1, 0.25f);
                        dish.parent = cleanStack.stackPos;
                        PrefsAccess.Instance.IntPrefs[$"CleaningDishes{prefsId}"] = cleanStack.stackPos.childCount;
                        GameManager.Instance.Vibrate();

                        // At most one dish moves per interval, so with washingDelayPerDish 0.5
                        // four dishes take about 2 s.
                        curTimer = 0;
                    }
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("MainCamera"))
            {
                CameraHandler.instance.ChangeCameraDistanceAndFollowOrbit(8, 0.2f);
            }
            
            if (!other.gameObject.CompareTag("Player")) return;
            isPlayerTriggering = true;
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("MainCamera"))
            {
                CameraHandler.instance.ChangeCameraDistanceAndFollowOrbit(6, 0.2f);
            }
            
            if (!other.gameObject.CompareTag("Player")) return;
            isPlayerTriggering = false;

            // Resetting animPlayed lets the next washing run pulse the machine and show the effect
            // again.
            if (animPlayed)
            {
                machinePivot.transform.DOScale(Vector3.one * originalSize, 0.1f);
                workingVfx.SetActive(false); 
                animPlayed = !animPlayed;
            }
        }

        public void ActivateMainMachine()
        {
            machinePivot.gameObject.SetActive(true);
        }

        public void UpgradeTheItem()
        {
            // Each call adds numberOfDishes. With 5, a fresh save gets 5 in Awake and the first
            // upgrade raises it to 10.
            PrefsAccess.Instance.IntPrefs[$"WashingLimit{prefsId}"] =
                PrefsAccess.Instance.IntPrefs[$"WashingLimit{prefsId}"] + numberOfDishes;
        }
    }
}
