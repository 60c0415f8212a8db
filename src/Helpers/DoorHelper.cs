/*
 * Swings a door when an object tagged Customer enters or leaves the trigger, tweening the pivot's
 * local Y rotation with DOTween.
 */
using DG.Tweening;
using UnityEngine;

namespace _Scripts.Helpers
{
    public class DoorHelper : MonoBehaviour
    {
        [SerializeField] private Transform doorPivot;
        [SerializeField] private float openingDelay, openingAngle, closingAngle;
        /// <summary>
        /// Guards against a second entry adding the opening angle again while the door is already
        /// open.
        /// </summary>
        [SerializeField] private bool isOpened;

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Customer"))
                return;

            if (!isOpened)
            {
                // LocalAxisAdd adds the angle to the current rotation, so the door returns to its
                // start only if closingAngle cancels openingAngle, for example 90 and -90.
                doorPivot.DOLocalRotate(new Vector3(0,openingAngle,0), openingDelay ,RotateMode.LocalAxisAdd);
                isOpened = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Customer"))
                return;
        
            if (isOpened)
            {
                doorPivot.DOLocalRotate(new Vector3(0,closingAngle,0), openingDelay ,RotateMode.LocalAxisAdd);
                isOpened = false;
            }
        }
    }
}
