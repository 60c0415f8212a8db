using UnityEngine;

namespace _Scripts.Managers
{
    /// <summary>
    /// Bought upgrades are saved as 1 under their key.
    /// </summary>
    public static class PrefsManager
    {
        public static bool GetTheUpgradeState(string key)
        {
            return PlayerPrefs.GetInt(key, 0) == 1;
        }
    }
}
