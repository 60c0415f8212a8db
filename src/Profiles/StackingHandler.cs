using System.Collections.Generic;
using _Scripts.Systems;
using DG.Tweening;
using UnityEngine;

namespace _Scripts.Profiles
{
    public class StackingHandler : MonoBehaviour
    {
        public List<Transform> grabbables;
        public Transform stackPos;
        [SerializeField] private float tweenDelay;
        [SerializeField] private float jumpPower;
        public float offsetY;
        public bool isPlayerTriggering;
        public bool isReceivingCounter;

        private float curYPos;

        public void AddToStack(Transform soupProfile)
        {
            // Height grows with the number of bowls already in grabbables, e.g. jumpPower 1,
            // offsetY 0.5 and 3 bowls give 9; the list is not updated here.
            curYPos = 2 * (jumpPower + offsetY) * grabbables.Count;
            // Parented only after landing so the jump tween moves in world space.
            soupProfile.DOJump(stackPos.position + new Vector3(0, curYPos, 0), jumpPower, 1, tweenDelay)
                .OnComplete((() => soupProfile.SetParent(stackPos)));
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
                isPlayerTriggering = true;
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
                isPlayerTriggering = false;
        }

        public Transform GetLastSoupItem()
        {
            return grabbables.Count > 0 ? grabbables[grabbables.Count - 1] : null;
        }

        /// <summary>
        /// Moves one item onto the target stack: it leaves this stack's list unless keepInSource,
        /// joins the target's list at once and jumps to the target's next height plus offset
        /// after delay.
        /// </summary>
        public void Drop(StackingHandler target, Vector3 offset, float delay, bool keepInSource, Transform item)
        {
            if (!keepInSource)
                grabbables.Remove(item);

            var height = target.offsetY * target.grabbables.Count;
            target.grabbables.Add(item);
            item.DOJump(target.stackPos.position + offset + new Vector3(0, height, 0), jumpPower, 1, tweenDelay)
                .SetDelay(delay)
                .OnComplete(() => item.SetParent(target.stackPos));
        }

        /// <summary>
        /// Hands the whole stack over: the list is emptied and its items move to gatherPos. A
        /// receiving counter takes the taker's carried items instead.
        /// </summary>
        public Transform[] GetStackedItems(Vector3 gatherPos, StackingSystem taker, bool isForAI)
        {
            if (isReceivingCounter)
                return taker.HandOverStack();

            var items = grabbables.ToArray();
            grabbables.Clear();

            foreach (var item in items)
            {
                if (item != null)
                    item.DOMove(gatherPos, tweenDelay);
            }

            return items;
        }
    }
}
