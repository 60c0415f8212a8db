/*
 * Shows a "Deep Link" text field bound to PackageData and a GetAppLink button whose response goes
 * to the menu's shared HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Deep Link");
                this.PackageData = GUILayout.TextField(this.PackageData);
            }

            GUILayout.EndHorizontal();

            if (GUILayout.Button("GetAppLink", this.buttonStyle))
            {
                FB.GetAppLink(this.HandleResult);
            }
        }
    }
}
