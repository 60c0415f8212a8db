/*
 * Replays one of two scene particle systems at a requested world position. Other code reaches it
 * through the static Instance that Awake assigns.
 */
using UnityEngine;

namespace _Scripts.Managers
{
    public class ParticleManager : MonoBehaviour
    {
        #region PUBLIC FIELDS

        public static ParticleManager Instance;

        #endregion

        #region SERIALIZED FIELDS

        [SerializeField] private ParticleSystem unlockVfx;
        [SerializeField] private ParticleSystem upgradeVfx;

        #endregion

        private void Awake()
        {
            Instance = this;
        }

        public void PlayUnlockVfxAt(Vector3 position)
        {
            unlockVfx.transform.position = position;
            // Clear drops particles left from an earlier play before restarting, so each system
            // shows one effect at a time.
            unlockVfx.Clear();
            unlockVfx.Play();
        }

        public void PlayUpgradeVfxAt(Vector3 position)
        {
            upgradeVfx.transform.position = position;
            upgradeVfx.Clear();
            upgradeVfx.Play();
        }
    }
}
