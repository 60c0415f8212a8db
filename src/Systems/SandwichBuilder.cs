using UnityEngine;

namespace _Scripts.Systems
{
    /// <summary>
    /// Tells which food an item is; customers order by these names.
    /// </summary>
    public class SandwichBuilder : MonoBehaviour
    {
        public enum SandwichType
        {
            Browny,
            Cookie,
            Sandwich
        }

        public SandwichType selectedType;
    }
}
