using TMPro;
using UnityEngine;

namespace _Scripts.Managers
{
    /// <summary>
    /// The slip over a customer that shows what it ordered.
    /// </summary>
    public class OrderSlip : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI orderText;

        public void SetOrder(string food)
        {
            orderText.text = food;
        }
    }
}
