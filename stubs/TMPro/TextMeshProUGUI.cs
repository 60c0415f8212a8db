// Stand-in for TextMesh Pro (TMPro): TMP_Text and TextMeshProUGUI keep the text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        private string content = "";

        /// <summary>Never null: setting null stores "".</summary>
        public string text
        {
            get => content;
            set => content = value ?? "";
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
