using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace _Scripts.Profiles
{
    public class StackingHandler : MonoBehaviour
    {
        public List<Transform> soupsMade;
        [SerializeField] private Transform stackPivot;
        [SerializeField] private float tweenDelay;
        [SerializeField] private float jumpPower;
        [SerializeField] private float yOffset;
        public bool isPlayerTriggering;

        private float curYPos;

        public void AddToStack(Transform soupProfile)
        {
            // Height grows with the number of bowls already in soupsMade, e.g. jumpPower 1,
            // yOffset 0.5 and 3 bowls give 9; the list is not updated here.
            curYPos = 2 * (jumpPower + yOffset) * soupsMade.Count;
            // Parented only after landing so the jump tween moves in world space.
            soupProfile.DOJump(stackPivot.position + new Vector3(0, curYPos, 0), jumpPower, 1, tweenDelay)
                .OnComplete((() => soupProfile.SetParent(stackPivot)));
        }

        public Transform GetLastSoupItem()
        {
            return null;
        }
    }
}
