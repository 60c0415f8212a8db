/*
 * Extension helpers that show or hide a CanvasGroup by setting its alpha, interactivity and
 * raycast blocking together, and that list a transform's direct children.
 */
using UnityEngine;

namespace _Scripts.Helpers
{
    public static class ExtensionMethods
    {
        public static void HideCanvas(this CanvasGroup canvas)
        {
            canvas.alpha = 0f;
            canvas.interactable = false;
            canvas.blocksRaycasts = false;
        }
        
        public static Transform[] GetChildren(this Transform parent)
        {
            // The array covers direct children only, in sibling order, and is empty when there are
            // none.
            var children = new Transform[parent.childCount];
            for (var i = 0; i < children.Length; i++)
                children[i] = parent.GetChild(i);
            return children;
        }

        public static void ShowCanvas(this CanvasGroup canvas)
        {
            canvas.alpha = 1f;
            canvas.interactable = true;
            canvas.blocksRaycasts = true;
        }
    }
}
