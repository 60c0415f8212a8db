// Stand-in for Cinemachine's CinemachineVirtualCamera: a camera rig setting holding what it follows
// and looks at and its priority (the live camera blending is not modelled).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow { get; set; }

        public Transform LookAt { get; set; }

        // Cinemachine's default priority for a new virtual camera.
        public int Priority { get; set; } = 10;
    }
}
