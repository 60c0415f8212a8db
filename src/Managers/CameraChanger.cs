/*
 * Switches between two Cinemachine virtual cameras by activating exactly one of them, and sets the
 * highlight camera's Follow to the given target, null included.
 */
using Cinemachine;
using UnityEngine;

namespace _Scripts.Managers
{
    public class CameraChanger : MonoBehaviour
    {
        [SerializeField] private CinemachineVirtualCamera arcadeCamera;
        [SerializeField] private CinemachineVirtualCamera highlightCamera;
        public void EnableHighLightCamera(bool toEnable,Transform target)
        {
            highlightCamera.Follow = target;
            highlightCamera.gameObject.SetActive(toEnable);
            arcadeCamera.gameObject.SetActive(!toEnable);
        }
    }
}
