using System;
using _Scripts.Enumerators;
using UnityEngine;

namespace _Scripts.Profiles.ProductProfiles
{
    /// <summary>
    /// A counter the player works at by hand: when the player steps in, the player is held
    /// still (OnPlayerHandlingCounter) with the counter's resource type.
    /// </summary>
    public class CounterHandler : MonoBehaviour
    {
        public static event Action<ResourceType> OnPlayerHandlingCounter;

        [SerializeField] private ResourceType resourceType;

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player")) return;
            OnPlayerHandlingCounter?.Invoke(resourceType);
        }
    }
}
