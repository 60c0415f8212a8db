using UnityEngine;

namespace _Scripts.Profiles.ProductProfiles
{
    /// <summary>
    /// A profit pop-up: while one is shown, the player is held (isPlayerMoving false).
    /// </summary>
    public class ProfitPopUpScript : MonoBehaviour
    {
        public static bool isPlayerMoving = true;

        private void OnEnable()
        {
            isPlayerMoving = false;
        }

        private void OnDisable()
        {
            isPlayerMoving = true;
        }
    }
}
