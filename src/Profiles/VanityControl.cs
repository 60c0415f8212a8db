using UnityEngine;

namespace _Scripts.Profiles
{
    /// <summary>
    /// Marks the cosmetic part of a machine's worker figure; a bought worker has it removed.
    /// </summary>
    public class VanityControl : MonoBehaviour
    {
    }
}
