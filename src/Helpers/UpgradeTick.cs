/*
 * Switches an upgrade indicator to its finished look by showing the done object and hiding the
 * unfinished one.
 */
using UnityEngine;

namespace _Scripts.Helpers
{
    public class UpgradeTick : MonoBehaviour
    {
        [SerializeField] private GameObject done;
        [SerializeField] private GameObject unDone;
        
        
        public void DoneUpgrade()
        {
            done.SetActive(true);
            unDone.SetActive(false);
        }
    }
}
