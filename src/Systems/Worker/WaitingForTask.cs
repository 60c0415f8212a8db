using UnityEngine;

namespace _Scripts.Systems.Worker
{
    /// <summary>
    /// The spot where new workers wait before their first task.
    /// </summary>
    public class WaitingForTask : MonoBehaviour
    {
        public Transform taskPos;
    }
}
