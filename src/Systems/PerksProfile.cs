using UnityEngine;

namespace _Scripts.Systems
{
    /// <summary>
    /// The perk of an upgrade point: its level is kept in PrefsAccess under perkName, and the
    /// holder is where the perk's cash appears.
    /// </summary>
    public class PerksProfile : MonoBehaviour
    {
        public string perkName;
        public GameObject perksHolder;
        [SerializeField] private GameObject perkText;

        public void StartTextDisplay(bool toShow)
        {
            perkText.SetActive(toShow);
        }
    }
}
