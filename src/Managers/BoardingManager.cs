/*
 * Drives the tutorial as a chain of steps: each BoardingState passed to SetState changes the
 * mission text, grants cash, plays sounds and points the waypoint marker and arrow at the next
 * place to visit. Some steps also swing the highlight camera there. SetState never changes
 * curStateIndex; other code sets it, and EnableItemOnState compares against it to decide whether
 * the guides are switched on. Two steps advance from inside through game events: a served customer
 * moves the tutorial to TRAYPICK, and a placed dine-in order during DINEINTAKE moves it to WAIT.
 * LateUpdate holds the guides on the table unlock target until that object is gone, and reaching
 * FINISH stores a PlayerPrefs flag that tutorialCompleted reads.
 */
using DG.Tweening;
using Cinemachine;
using TMPro;
using UnityEngine;
using _Scripts.Enumerators;
using _Scripts.Helpers;
using _Scripts.TestingFolder;
using _Scripts.Systems;
using _Scripts.Systems.Player;

namespace _Scripts.Managers
{
    public class BoardingManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it refers to the last BoardingManager to wake.
        /// </summary>
        public static BoardingManager Instance;

        /// <summary>
        /// Numeric value of the current BoardingState, compared through (int) casts in
        /// EnableItemOnState, CustomerServed and HideGuides. It must be set before SetState is
        /// called if that step's guides are to appear.
        /// </summary>
        public int curStateIndex;
        /// <summary>
        /// Given at START twice over: added to the CashManager total and loaded into the
        /// startingCash pile that is then dropped.
        /// </summary>
        [SerializeField] private int startingCashAmount;
        [SerializeField] private Transform playerTransforms;
        [SerializeField] private Transform onBoardPos;
        [SerializeField] private Transform startPos;
        [SerializeField] private CameraChanger cameraChanger;
        [SerializeField] private GameObject inGameUI;
        [SerializeField] private WaypointMarker waypointMarker;
        [SerializeField] private ArrowPointer arrowPointer;
        [SerializeField] private CashGenerationSystem startingCash;
        [SerializeField] private TextMeshProUGUI missionText;
        private PlayerMovement playerMovement;

        [SerializeField] private Transform tableUnlockTarget;
        [SerializeField] private Transform dineCounterUnlockTarget;
        [SerializeField] private Transform machineUnlockTarget;
        [SerializeField] private Transform sinkUnlockTarget;
        [SerializeField] private Transform soupPickPos;
        [SerializeField] private Transform trayPickPos;
        [SerializeField] private Transform trayPickTarget;
        [SerializeField] private Transform counterDineDropPos;
        [SerializeField] private Transform takeDineOrderPos;
        [SerializeField] private Transform hrUnlockPos;
        [SerializeField] private Transform upgradeOfficePos;
        [SerializeField] private Transform addCashierPos;

        [SerializeField] private Transform cleanTablePos;
        [SerializeField] private Transform cleanDishPos;
        [SerializeField] private Transform trashDropPos;
        /// <summary>
        /// Hidden at ONBOARD and shown again at CLEANTABLES.
        /// </summary>
        [SerializeField] private GameObject[] extraCounters;
        /// <summary>
        /// Raised at TABLEUNLOCK; nothing in this class lowers it again.
        /// </summary>
        public bool tutorialShown;

        /// <summary>
        /// Kept in PlayerPrefs once FINISH is reached, so later starts know the tutorial is over.
        /// </summary>
        public bool tutorialCompleted => PlayerPrefs.GetInt(nameof(tutorialCompleted), 0) == 1;
        public bool allDropped;

        private void Awake()
        {
            Instance = this;

            // Searches the whole hierarchy under playerTransforms, so the component may sit on a
            // child rather than on the root.
            playerMovement = playerTransforms.GetComponentInChildren<PlayerMovement>();
        }

        /// <summary>
        /// Called every frame once the table unlock target is gone. It only drops the
        /// CUSTOMER_SERVE subscription made at ONBOARD, so a served customer stops forcing the
        /// TRAYPICK step.
        /// </summary>
        private void HideAllTransforms()
        {
            EventsManager.RemoveListener(GameEvents.CUSTOMER_SERVE, ShowHighlight);
        }

        private void LateUpdate()
        {
            // Unity's overloaded null check also treats a destroyed object as null, so destroying
            // the table unlock target ends this branch. While it exists, both guides are pointed
            // back at it every frame, overriding whatever target SetState chose.
            if (tableUnlockTarget == null)
            {
                HideAllTransforms();
                return;
            }

            waypointMarker.target = tableUnlockTarget;
            arrowPointer.target = tableUnlockTarget;
        }

        /// <summary>
        /// Applies one tutorial step's effects and leaves curStateIndex untouched, so callers set
        /// it first when they want EnableItemOnState to show the guides. Delayed work scheduled
        /// here (Invoke, DOVirtual) still runs if another step follows quickly.
        /// </summary>
        public void SetState(BoardingState newState)
        {
            switch (newState)
            {
                case BoardingState.IDLE:
                    missionText.text = "";

                    break;
                case BoardingState.START:
                    // The drop pile is filled with the same amount that is added to the wallet,
                    // then dropped.
                    startingCash.accumulatedMass = startingCashAmount;
                    CashManager.Instance.IncrementCash(startingCashAmount);
                    startingCash.DropMoney(false);

                    missionText.text = "LET'S START!";
                    waypointMarker.target = onBoardPos;
                    arrowPointer.target = onBoardPos;

                    // After 2.5 s HideGuides hides the arrow and the highlight camera; the
                    // waypoint stays visible unless the state is WAIT by then.
                    Invoke(nameof(HideGuides), 2.5f);
                    break;
                case BoardingState.ONBOARD:

                    // From here on, each CUSTOMER_SERVE event calls ShowHighlight, which jumps to
                    // TRAYPICK. HideAllTransforms drops the subscription once the table unlock
                    // target is gone.
                    EventsManager.AddListener(GameEvents.CUSTOMER_SERVE, ShowHighlight);
                    for(int i=0;i<extraCounters.Length;i++)
                    {
                        extraCounters[i].SetActive(false);
                    }

                    missionText.text = "";
                    // Puts the player's root on the onboarding spot with the default rotation.
                    playerTransforms.rotation = Quaternion.identity;
                    playerTransforms.position = onBoardPos.position;

                    waypointMarker.target = tableUnlockTarget;
                    arrowPointer.target = tableUnlockTarget;
                    break;
                case BoardingState.TABLEUNLOCK:
                    tutorialShown = true;

                    // Sound added
                    AudioManager.Instance.PlaySound("Unlock");

                    CashManager.Instance.IncrementCash(1000);

                    waypointMarker.target = dineCounterUnlockTarget;
                    arrowPointer.target = dineCounterUnlockTarget;
                    cameraChanger.EnableHighLightCamera(true, dineCounterUnlockTarget);

                    // The guides appear only if curStateIndex already equals DINECOUNTERUNLOCK,
                    // that is, if the caller has moved the index one step past the state being
                    // applied.
                    EnableItemOnState(BoardingState.DINECOUNTERUNLOCK);
                    break;
                case BoardingState.DINECOUNTERUNLOCK:
                    missionText.text = "WAIT FOR CUSTOMERS TO ARRIVE";

                    // Sound added
                    AudioManager.Instance.PlaySound("Unlock");

                    CashManager.Instance.IncrementCash(1000);
                    // The delayed call fires 2 s later and turns the highlight off. That also ends
                    // the machine highlight set just below, so the machine target stays in view
                    // for about 2 s.
                    DOVirtual.DelayedCall(2f, () => { cameraChanger.EnableHighLightCamera(false, null); });

                    waypointMarker.target = machineUnlockTarget;
                    arrowPointer.target = machineUnlockTarget;
                    cameraChanger.EnableHighLightCamera(true, machineUnlockTarget);
                    EnableItemOnState(BoardingState.MACHINEUNLOCK);
                    break;
                case BoardingState.MACHINEUNLOCK:
                    missionText.text = "CHOOSE THE BURGERS YOU WANT TO MAKE";

                    // Sound added
                    AudioManager.Instance.PlaySound("Unlock");

                    CashManager.Instance.IncrementCash(1000);
                    DOVirtual.DelayedCall(2f, () => { cameraChanger.EnableHighLightCamera(false, null); });

                    waypointMarker.target = sinkUnlockTarget;
                    arrowPointer.target = sinkUnlockTarget;
                    cameraChanger.EnableHighLightCamera(true, sinkUnlockTarget);
                    EnableItemOnState(BoardingState.SINKUNLOCK);
                    break;
                case BoardingState.SINKUNLOCK:

                    CashManager.Instance.IncrementCash(1000);

                    // Sound added
                    AudioManager.Instance.PlaySound("Unlock");

                    DOVirtual.DelayedCall(2f, () => { cameraChanger.EnableHighLightCamera(false, null); });
                    MachineFiringSystem.instance.StopMachine();

                    missionText.text = "PICK SOUP FROM SINK!";
                    // The tray pick target is shown here and hidden again at TRAYPICK.
                    trayPickTarget.gameObject.SetActive(true);
                    waypointMarker.target = soupPickPos;
                    arrowPointer.target = soupPickPos;
                    // Checks TRAYPICK, not SINKUNLOCK, so the guides switch on here only when
                    // curStateIndex already reads TRAYPICK.
                    EnableItemOnState(BoardingState.TRAYPICK);
                    break;
                case BoardingState.TRAYPICK:

                    // Sound added
                    AudioManager.Instance.PlaySound("Unlock");

                    missionText.text = "GRAB THE HOTDOG TO CUSTOMER!";
                    trayPickTarget.gameObject.SetActive(false);
                    waypointMarker.target = trayPickPos;
                    arrowPointer.target = trayPickPos;
                    EnableItemOnState(BoardingState.TRAYPICK);
                    break;
                case BoardingState.DINEINTAKE:
                    missionText.text = "TAKE ORDER";
                    waypointMarker.target = takeDineOrderPos;
                    arrowPointer.target = takeDineOrderPos;
                    cameraChanger.EnableHighLightCamera(true, takeDineOrderPos);
                    break;
                case BoardingState.WAIT:
                    // Hides the arrow at once. When curStateIndex is WAIT, as CustomerServed sets
                    // it, HideGuides then clears the mission text and hides the waypoint too.
                    arrowPointer.gameObject.SetActive(false);
                    HideGuides();
                    break;
                case BoardingState.HRUNLOCK:
                    missionText.text = "UNLOCK HR!";
                    waypointMarker.target = hrUnlockPos;
                    arrowPointer.target = hrUnlockPos;
                    CashManager.Instance.IncrementCash(1000);
                    EnableItemOnState(BoardingState.HRUNLOCK);
                    break;
                case BoardingState.OFFICEUPGRADE:
                    // Starts the office upgrade mission on MonetizationSpendManager before the
                    // guides move to the office.
                    MonetizationSpendManager.Instance.RunOfficeUpgradeMission();
                    missionText.text = "UPGRADE OFFICE!";
                    waypointMarker.target = upgradeOfficePos;
                    arrowPointer.target = upgradeOfficePos;
                    EnableItemOnState(BoardingState.OFFICEUPGRADE);
                    break;
                case BoardingState.CLEANTABLES:
                    missionText.text = "CLEAN TABLE!";
                    waypointMarker.target = cleanTablePos;
                    arrowPointer.target = cleanTablePos;
                    for (int i = 0; i < extraCounters.Length; i++)
                    {
                        extraCounters[i].SetActive(true);
                    }
                    EnableItemOnState(BoardingState.CLEANTABLES);
                    break;
                case BoardingState.CLEANDISHES:
                    CashManager.Instance.IncrementCash(1000);
                    // Sound added
                    AudioManager.Instance.PlaySound("Unlock");

                    missionText.text = "CLEAN DISH!";
                    waypointMarker.target = cleanDishPos;
                    arrowPointer.target = cleanDishPos;
                    EnableItemOnState(BoardingState.CLEANDISHES);
                    break;
                case BoardingState.TRASHES:
                    missionText.text = "THROW TO TRASH!";
                    waypointMarker.target = trashDropPos;
                    arrowPointer.target = trashDropPos;
                    EnableItemOnState(BoardingState.TRASHES);
                    PlayerCarry.Instance.ManageStackVisibility(false, false);
                    break;
                case BoardingState.FINISH:
                    missionText.text = "ALL DONE!";
                    // Written under the key tutorialCompleted, the nameof of the property that
                    // reads it, so the flag persists across sessions.
                    PlayerPrefs.SetInt(nameof(tutorialCompleted), 1);
                    waypointMarker.target = hrUnlockPos;
                    arrowPointer.target = hrUnlockPos;
                    CashManager.Instance.IncrementCash(1000);
                    EnableItemOnState(BoardingState.FINISH);
                    PlayerCarry.Instance.ManageStackVisibility(false, false);
                    break;
                // Each ADD step shows the same text and points at addCashierPos; they differ only
                // in the state passed to EnableItemOnState.
                case BoardingState.ADDCASHIER:
                    missionText.text = "GO TO HR";
                    waypointMarker.target = addCashierPos;
                    arrowPointer.target = addCashierPos;
                    EnableItemOnState(BoardingState.ADDCASHIER);
                    break;
                case BoardingState.ADDWAITER:
                    missionText.text = "GO TO HR";
                    waypointMarker.target = addCashierPos;
                    arrowPointer.target = addCashierPos;
                    EnableItemOnState(BoardingState.ADDWAITER);
                    break;
                case BoardingState.ADDWASHER:
                    missionText.text = "GO TO HR";
                    waypointMarker.target = addCashierPos;
                    arrowPointer.target = addCashierPos;
                    EnableItemOnState(BoardingState.ADDWASHER);
                    break;
                case BoardingState.ADDBAGGER:
                    missionText.text = "GO TO HR";
                    waypointMarker.target = addCashierPos;
                    arrowPointer.target = addCashierPos;
                    EnableItemOnState(BoardingState.ADDBAGGER);
                    break;
                case BoardingState.ADDDRIVER:
                    missionText.text = "GO TO HR";
                    waypointMarker.target = addCashierPos;
                    arrowPointer.target = addCashierPos;
                    EnableItemOnState(BoardingState.ADDDRIVER);
                    break;
            }
        }

        /// <summary>
        /// Retargets the guides for a storage unlock type without changing the step, index or
        /// mission text. Only StorageTables also tries to switch the guides on. An unlisted type
        /// leaves the guides as they are.
        /// </summary>
        public void SetNextStateAs(UnlockType newType)
        {
            switch (newType)
            {
                case UnlockType.StorageTables:
                    Debug.Log("here");
                    waypointMarker.target = tableUnlockTarget;
                    arrowPointer.target = tableUnlockTarget;
                    EnableItemOnState(BoardingState.TABLEUNLOCK);
                    break;
                case UnlockType.StorageCounters:
                    waypointMarker.target = counterDineDropPos;
                    arrowPointer.target = counterDineDropPos;
                    break;
                case UnlockType.StorageMachines:
                    waypointMarker.target = machineUnlockTarget;
                    arrowPointer.target = machineUnlockTarget;
                    break;
                case UnlockType.StorageWashers:
                    waypointMarker.target = sinkUnlockTarget;
                    arrowPointer.target = sinkUnlockTarget;
                    break;
            }
        }

        /// <summary>
        /// Switches both guides on only when curStateIndex equals the given state. On a mismatch
        /// their visibility is left as it was, so nothing is ever hidden here. A match is also
        /// logged as a warning.
        /// </summary>
        private void EnableItemOnState(BoardingState stateToCheck)
        {
            if(curStateIndex == (int)stateToCheck)
            {
                Debug.LogWarning(stateToCheck);
                waypointMarker.gameObject.SetActive(true);
                arrowPointer.gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// Subscribes while enabled and unsubscribes on disable, so a disabled manager ignores
        /// placed orders.
        /// </summary>
        private void OnEnable()
        {
            EventsManager.AddListener(GameEvents.DINE_IN_ORDER_PLACED, CustomerServed);
        }

        private void OnDisable()
        {
            EventsManager.RemoveListener(GameEvents.DINE_IN_ORDER_PLACED, CustomerServed);
        }

        /// <summary>
        /// Only the DINEINTAKE step reacts: the first dine-in order placed during it moves the
        /// tutorial to WAIT. In any other step the event is ignored.
        /// </summary>
        private void CustomerServed()
        {
            if (curStateIndex == (int)BoardingState.DINEINTAKE)
            {
                curStateIndex = (int)BoardingState.WAIT;
                SetState(BoardingState.WAIT);
            }
        }

        /// <summary>
        /// Runs on every CUSTOMER_SERVE event while subscribed, whatever the current step. Because
        /// the index is set before SetState, EnableItemOnState inside it switches the guides on;
        /// the highlight camera then follows the tray pick spot.
        /// </summary>
        private void ShowHighlight()
        {
            curStateIndex = (int)BoardingState.TRAYPICK;
            SetState(BoardingState.TRAYPICK);

            cameraChanger.EnableHighLightCamera(true, trayPickPos);
        }

        /// <summary>
        /// Always hides the arrow and returns to the arcade camera. The waypoint stays shown in
        /// every step except WAIT, where the mission text is also cleared.
        /// </summary>
        private void HideGuides()
        {
            arrowPointer.gameObject.SetActive(false);
            cameraChanger.EnableHighLightCamera(false, null);
            if (curStateIndex != (int)BoardingState.WAIT)
            {
                waypointMarker.gameObject.SetActive(true);
            }
            else if(curStateIndex == (int)BoardingState.WAIT)
            {
                missionText.text = "";
                waypointMarker.gameObject.SetActive(false);
            }

        }
    }
}
