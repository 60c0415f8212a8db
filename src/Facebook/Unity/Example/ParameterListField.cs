namespace Facebook.Unity.Example
{
    using System.Collections.Generic;
    using Facebook.MiniJSON;
    using UnityEngine;

    /// <summary>
    /// The parameters of an event, typed as a JSON object such as {"level": 2}.
    /// </summary>
    internal class ParameterListField
    {
        public readonly MapFront MapFront = new MapFront();
        private string text = "";

        public void OnGui(out string errorMessage)
        {
            this.text = GUILayout.TextField(this.text);
            this.MapFront.Read(this.text);
            errorMessage = this.MapFront.Error;
        }
    }

    /// <summary>
    /// The parameters read from the field: Dictionary holds them, Error tells why the text is not
    /// a JSON object (null when it is, or when it is empty).
    /// </summary>
    internal class MapFront
    {
        public string Error { get; private set; }

        public Dictionary<string, object> Dictionary { get; private set; } = new Dictionary<string, object>();

        public void Read(string text)
        {
            this.Error = null;
            this.Dictionary = new Dictionary<string, object>();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (Json.Deserialize(text) is Dictionary<string, object> parameters)
            {
                this.Dictionary = parameters;
            }
            else
            {
                this.Error = "Parameters must be a JSON object, e.g. {\"level\": 2}";
            }
        }
    }
}
