using UnityEngine;

namespace _Scripts.Systems
{
    /// <summary>
    /// A placed item: lights up when bought; an invalid one cannot be bought.
    /// </summary>
    public class StackingInteraction : MonoBehaviour
    {
        public bool invalid;
        [SerializeField] private GameObject lightning;

        public void LightningOn()
        {
            lightning.SetActive(true);
        }
    }
}
