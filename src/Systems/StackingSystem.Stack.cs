using System.Collections.Generic;
using _Scripts.Profiles;
using UnityEngine;

namespace _Scripts.Systems
{
    /// <summary>
    /// The carried stack: what the player picks up lands on stackingHandler, and the items a
    /// worker carries are laid up from stackingPos.
    /// </summary>
    public partial class StackingSystem
    {
        public StackingHandler stackingHandler;

        /// <summary>
        /// Lays the carried items one offset above the other on stackingPos, whatever parented
        /// them meanwhile; destroyed ones take no place.
        /// </summary>
        private void UpdateStackPositions()
        {
            var height = 0f;
            foreach (var item in stackedItems)
            {
                if (item == null) continue;
                item.SetParent(stackingPos);
                item.position = stackingPos.position + new Vector3(0, height, 0);
                height += offset;
            }
        }

        /// <summary>
        /// Gives the carried items to a receiving counter and empties the carried stack.
        /// </summary>
        public Transform[] HandOverStack()
        {
            var items = stackedItems.ToArray();
            stackedItems.Clear();
            return items;
        }
    }
}
