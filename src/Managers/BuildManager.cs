using UnityEngine;

namespace _Scripts.Managers
{
    /// <summary>
    /// Holds the items the player has placed, as children of itemsTransform.
    /// </summary>
    public class BuildManager : MonoBehaviour
    {
        public static BuildManager Instance;

        public Transform itemsTransform;

        private void Awake()
        {
            Instance = this;
        }
    }
}
