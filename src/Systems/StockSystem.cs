using _Scripts.Profiles;
using UnityEngine;

namespace _Scripts.Systems
{
    /// <summary>
    /// A counter's stock: the items ready for pick-up and the trays that go out with them.
    /// </summary>
    public class StockSystem : MonoBehaviour
    {
        public StackingHandler stackingHandler;
        public StackingHandler trayStackingHandler;

        public bool itemsStacked => stackingHandler.grabbables.Count > 0;
    }
}
