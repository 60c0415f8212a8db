// Stand-in for Cinemachine's CinemachineVirtualCamera: a camera rig setting holding what it follows
// (the live camera blending is not modelled).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow { get; set; }
    }
}
