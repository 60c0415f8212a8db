/*
 * Draws a static access-token form: a "Parameters" heading, then the Token and App ID labels and
 * the User ID and Expiration Time labels in pairs, each at half the edit-box width. It takes no
 * input and calls nothing beyond layout.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class AccessTokenMenu : MenuBase
    {
        protected override void GetGui()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Parameters");
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Token", GUILayout.Width(EditBoxWidth / 2));
            GUILayout.Label("App ID", GUILayout.Width(EditBoxWidth / 2));
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("User ID", GUILayout.Width(EditBoxWidth / 2));
            GUILayout.Label("Expiration Time", GUILayout.Width(EditBoxWidth / 2));
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.EndHorizontal();
        }
    }
}
