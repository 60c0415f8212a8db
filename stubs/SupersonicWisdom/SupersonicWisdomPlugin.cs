// Stand-in for the Supersonic Wisdom SDK's plugin (ads/analytics), under the EasyMobile namespace
// the game imports: tells the game when the SDK is ready and whether it is activated.
using System;
using UnityEngine;

namespace EasyMobile
{
    public class SupersonicWisdomPlugin
    {
        static SupersonicWisdomPlugin()
        {
            Host.WorldReset += () =>
            {
                Instance.activated = false;
                Instance.OnReady = null;
            };
        }

        private bool activated;

        private SupersonicWisdomPlugin()
        {
        }

        public static SupersonicWisdomPlugin Instance { get; } = new SupersonicWisdomPlugin();

        public event Action OnReady;

        public bool IsActivated()
        {
            return activated;
        }

        // Stand-in call by which the host makes the SDK ready, activated or not.
        public void MakeReady(bool activated)
        {
            this.activated = activated;
            OnReady?.Invoke();
        }
    }
}
