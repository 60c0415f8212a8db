/*
 * Turns this object every frame so it faces the camera (`Camera.main` unless one is assigned),
 * rotating about its vertical axis only.
 */
using UnityEngine;

namespace _Scripts.Helpers
{
    public class CameraLook : MonoBehaviour
    {
        [SerializeField] private Transform mainCam;

        private void Start()
        {
            if (mainCam == null)
                mainCam = Camera.main.transform;
        }
    
        private void LateUpdate () {
            var camPos = mainCam.position;
            // Using the object's own height as the target's keeps the object upright, so only its
            // yaw changes.
            camPos.y = transform.position.y;
            transform.LookAt(camPos);
        }
    }
}
