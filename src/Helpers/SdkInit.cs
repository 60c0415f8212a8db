/*
 * Once the Supersonic Wisdom plugin reports ready, sends it a LevelCompleted code for the current
 * progress. The whole path is skipped when DatabaseManager.NotLoadLanguage is true.
 */
using UnityEngine;
using EasyMobile;

namespace _Scripts.Helpers
{
    public class SdkInit : MonoBehaviour
    {
        void Awake()
        {
            if (DatabaseManager.NotLoadLanguage == false)
            {
                SupersonicWisdomPlugin.Instance.OnReady += OnSupersonicWisdomReady;
            }
        }
         
        void OnSupersonicWisdomReady()
        {
            if (DatabaseManager.NotLoadLanguage == false)
            {
                if (SupersonicWisdomPlugin.Instance.IsActivated())
                {
                    // The world goes above bit 10 and the level into the low bits. For example,
                    // world 2 and level 5 give 2 << 10 | 5 = 2053. Bonus play (WorldIndex -1)
                    // sends BonusWorldIndex instead.
                    SupersonicWisdomAPI.Instance.LevelCompleted(DataManager.WorldIndex == -1 ? DataManager.BonusWorldIndex : (DataManager.WorldIndex << 10 | DataManager.LevelIndex));
                    
                }
            }
           
        }
    }
}
