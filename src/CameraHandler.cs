using Cinemachine;
using DG.Tweening;
using UnityEngine;

namespace _Scripts
{
    /// <summary>
    /// Moves the gameplay camera closer or further along its current offset from the rig.
    /// </summary>
    public class CameraHandler : MonoBehaviour
    {
        public static CameraHandler instance;

        [SerializeField] private CinemachineVirtualCamera virtualCamera;
        [SerializeField] private Transform orbitTarget;

        private void Awake()
        {
            instance = this;
        }

        public void ChangeCameraDistance(float distance, float duration)
        {
            var cam = virtualCamera.transform;
            cam.DOLocalMove(cam.localPosition.normalized * distance, duration);
        }

        /// <summary>
        /// Also makes the camera follow the orbit target, so it keeps circling the same spot.
        /// </summary>
        public void ChangeCameraDistanceAndFollowOrbit(float distance, float duration)
        {
            ChangeCameraDistance(distance, duration);
            virtualCamera.Follow = orbitTarget;
        }
    }
}
