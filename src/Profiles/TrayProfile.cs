/*
 * Swaps a tray between its clean and dirty models: each call shakes the model it shows, activates
 * it and hides the other.
 */
using DG.Tweening;
using UnityEngine;

namespace _Scripts.Profiles
{
    public class TrayProfile : MonoBehaviour
    {
        [SerializeField] private GameObject cleanTray, dirtyTray;

        public void EnableCleanTray()
        {
            cleanTray.transform.DOShakeScale(1, .25f, 15);
            cleanTray.gameObject.SetActive(true);
            dirtyTray.gameObject.SetActive(false);
        }

        public void EnableDirtyTray()
        {
            dirtyTray.transform.DOShakeScale(1, .25f, 15);
            dirtyTray.gameObject.SetActive(true);
            cleanTray.gameObject.SetActive(false);
        }
    }
}
