/*
 * Carries items for the player or for a worker. Picking up pulls items from a counter's
 * StackingHandler into stackedItems, one per delay, and dropping hands them to a receiving
 * counter's stack and grabbables, also one per delay. An empty fetch sends the worker's manager a
 * recheck, and LateUpdate re-lays the stack every frame. The isForAI flag picks the spacing, the
 * capacity source and whether the player limit event is listened to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Enumerators;
using _Scripts.Managers;
using _Scripts.Profiles;
using DG.Tweening;
using RootMotion.FinalIK;
using _Scripts.Systems.Worker;
using TMPro;
using UnityEngine;

namespace _Scripts.Systems
{
    public partial class StackingSystem : MonoBehaviour
    {
        public bool isForAI;
        [SerializeField] private WorkerSystem workerSystem;
        [SerializeField] private FullBodyBipedIK ik;
        [SerializeField] private Transform stackingPos;
        [SerializeField] private GameObject maxText;
        [SerializeField] private List<Transform> stackedItems;
        [SerializeField] private int capacity;
        [SerializeField] private int incrementAmount;
        [SerializeField] private float offsetForPackage;
        [SerializeField] private float forwardOffsetForTray;
        [SerializeField] private float offset;
        [SerializeField] private float tweenDelay;
        [SerializeField] private float coroutineDelay;
        private AudioManager audioManager;
        private float curOffsetVal;
        private bool hasPlayedAudio;

        private void Awake()
        {
            audioManager = FindObjectOfType<AudioManager>();
        }
        
        private void Start()
        {
            // Spacing is incrementAmount for a worker and 2.5 times it for the player; with
            // incrementAmount 2 that gives 2 and 5.
            curOffsetVal = isForAI ? incrementAmount : incrementAmount * 2.5f;
            // The player's capacity grows by one increment at start, while a worker's capacity is
            // set to 120.
            if(!isForAI) IncrementCapacityPlayer();
            else capacity = 120;
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the stack is placed after the carrier has moved
        /// this frame.
        /// </summary>
        private void LateUpdate()
        {
            UpdateStackPositions();
        }

        public void StartStacking(StackingHandler stackingHandler)
        {
            StartCoroutine(StackingCoroutine(stackingHandler));
        }
        private IEnumerator StackingCoroutine(StackingHandler stackingHandler)
        {
            // Items are gathered at the carrying point when picking up and at this object's
            // position when dropping.
            var items = stackingHandler.GetStackedItems(stackingPos.position, this, isForAI);
            
            // With nothing to take, the worker's state is set to recheck, so it looks for other
            // work.
            if (items.Length == 0)
            {
                workerSystem.CheckForState(WorkerState.RecheckForContent);
                yield break;
            }

            foreach (var cur in items)
            {
                // Null entries are skipped without a delay.
                if (cur == null) continue;
                // The item stays with the carrier, laid up from stackingPos until it is dropped.
                stackedItems.Add(cur.transform);
                // The next item starts only after coroutineDelay, so items are taken one by one.
                yield return new WaitForSeconds(coroutineDelay);
            }
        }
        
        public void StartDropping(StackingHandler stackingHandler)
        {
            StartCoroutine(DroppingCoroutine(stackingHandler));
        }
        private IEnumerator DroppingCoroutine(StackingHandler stackingHandler)
        {
            var items = stackingHandler.GetStackedItems(transform.position, this, isForAI);
            
            if (items.Length == 0)
            {
                workerSystem.CheckForState(WorkerState.RecheckForContent);
                yield break;
            }
            
            // The second argument varies between 0.8 and 1.0 on each drop.
            audioManager.PlaySfx(audioManager.dropping, 0.9f + UnityEngine.Random.Range(-0.1f, 0.1f), 0.68f);
            
            // What was carried lands on the receiving counter's stack, one by one.
            foreach (var cur in items)
            {
                if (cur == null) continue;
                // Each item goes onto the counter's stack and also into its grabbables list, which
                // MoveToTarget checks to decide whether a worker can pick up.
                stackingHandler.AddToStack(cur);
                stackingHandler.grabbables.Add(cur);
                yield return new WaitForSeconds(coroutineDelay);
            }
        }

        /// <summary>
        /// Returns the carried count, or 0 when the list is empty.
        /// </summary>
        public int GetStackedItemsCount() => stackedItems.Any() ? stackedItems.Count : 0;

        private void OnEnable()
        {
            // Only the player listens to the limit event; a worker keeps its fixed capacity.
            if(isForAI) return;
            
            EventsManager.OnIncrementLimitPlayer += IncrementCapacityPlayer;
        }
        
        private void OnDisable()
        {
            if(isForAI) return;
            
            EventsManager.OnIncrementLimitPlayer -= IncrementCapacityPlayer;
        }
        
        private void IncrementCapacityPlayer() => capacity += incrementAmount;

        private void IncrementCapacityWorker() => capacity += incrementAmount;
    }
}
