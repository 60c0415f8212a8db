// Stand-in for Unity UI (UnityEngine.UI): Image, with its fill amount.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float fill = 1f;

        /// <summary>Clamped to 0..1, as in Unity.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }
}
