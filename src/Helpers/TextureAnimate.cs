/*
 * Scrolls the main texture of a renderer's material by adding speed times multiplier times frame
 * time to an offset on each frame. It starts stopped, and MoveSetter switches it on or off.
 * Pausing keeps the offset, so scrolling resumes where it stopped.
 */
using UnityEngine;

namespace _Scripts.Helpers
{
    public class TextureAnimate : MonoBehaviour
    {
        [SerializeField] private int matIndex;
        [SerializeField] private new Renderer renderer;
        public float speedY = 1;
        public float speedX = 1;
        private static readonly int MainTex = Shader.PropertyToID("_MainTex");
        private float curX, curY;
        [SerializeField] private float curMultiplier = 1;
        private bool toMove = false;

        // Start is called before the first frame update
        void Start()
        {
            MoveSetter(false);
        }

        // Update is called once per frame
        void LateUpdate()
        {
            if (toMove == false) return;

            // Example: with speedX 1 and multiplier 1, the offset grows by 1 each second, which is
            // one full texture width per second for a repeating texture.
            curX += Time.deltaTime * speedX * curMultiplier;

            curY += Time.deltaTime * speedY * curMultiplier;

            // Reading renderer.material gives this renderer its own material instance, so other
            // objects that share the material do not scroll.
            renderer.material.SetTextureOffset(MainTex, new Vector2(curX, curY));
        }

        public void MoveSetter(bool move)
        {
            toMove = move;
        }
    }
}
