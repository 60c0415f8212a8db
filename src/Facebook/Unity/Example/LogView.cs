/*
 * Keeps a static list of event strings that any caller can add to through AddLog, and draws the
 * list as a scrolling column of buttons. Each entry is parsed as JSON when it is drawn. Its button
 * shows its 1-based position and its eventName, and clicking the button writes every key and value
 * to the Unity console, one line each. A header button clears the list.
 */
namespace Facebook.Unity.Example
{
    using System;
    using System.Collections.Generic;
    using Facebook.MiniJSON;
    using UnityEngine;

    class LogView : ConsoleBase
    {
        static string datePatt = @"yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Static, so every LogView and every AddLog caller share one list until "Clear Events"
        /// empties it.
        /// </summary>
        static IList<string> events = new List<string>();

        public static void AddLog(string log)
        {
            events.Add(log);
        }

        protected void OnGUI()
        {
            this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition);
            this.ButtonLabel = "Clear Events";
            this.Label = "Events";

            if (this.LabelOnlyButtons())
            {
                events.Clear();
            }

            int count = 0;
            foreach (var e in events)
            {
                ++count;
                // Entries that do not parse to a JSON object leave dict null, and their button
                // shows only the number, such as "4) ".
                Dictionary<string, object> dict = Json.Deserialize(e) as Dictionary<string, object>;
                string longText = count + ") ";
                string shortText = count + ") ";
                // Example: third entry {"eventName":"Purchase","value":2} gives the button "3)
                // Purchase" and the long text "3)   eventName: Purchase\n  value: 2\n".
                if (dict != null)
                {
                    foreach (var kvp in dict)
                    {
                        if (kvp.Key.Equals("eventName"))
                        {
                            longText += String.Format("  {0}: {1}\n", kvp.Key, kvp.Value);
                            shortText += kvp.Value;
                        }
                        else
                        {
                            longText += String.Format("  {0}: {1}\n", kvp.Key, kvp.Value);
                        }
                    }
                }
                var messages = longText.Split(new string[] { "\n" }, StringSplitOptions.None);
                if (GUILayout.Button(shortText, this.buttonStyle))
                {
                    foreach (var message in messages)
                    {
                        Debug.Log(message);
                    }
                }
            }

            GUILayout.EndScrollView();
        }
    }
}
