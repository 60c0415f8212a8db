namespace Facebook.Unity.Example
{
    using UnityEngine;

    /// <summary>
    /// Base of the example screens: the shared button style, sizes and a header row of a label and
    /// one button.
    /// </summary>
    internal class ConsoleBase : MonoBehaviour
    {
        protected const int EditBoxWidth = 400;

        protected GUIStyle buttonStyle = new GUIStyle { fontSize = 24, fixedHeight = 60 };
        protected Vector2 scrollPosition = Vector2.zero;

        protected string Label { get; set; }

        protected string ButtonLabel { get; set; }

        /// <summary>
        /// Draws Label and the ButtonLabel button in one row; true when the button was pressed.
        /// </summary>
        protected bool LabelOnlyButtons()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(this.Label);
            bool pressed = GUILayout.Button(this.ButtonLabel, this.buttonStyle);
            GUILayout.EndHorizontal();
            return pressed;
        }
    }
}
