/*
 * Builds the app-events test menu out of two forms. The first logs a named event with a numeric
 * value and a parameter list. The second logs a purchase with a price, a currency and its own
 * parameter list. Each parameter list draws its own controls and reports an error string, which is
 * collected into ErrorText. The event and purchase calls run only after IsValid passes, and then
 * reset the validation message so the red warning at the bottom disappears.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;
    using UnityEngine;

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Logging Parameters");
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Event Name", GUILayout.Width(EditBoxWidth / 2));
            GUILayout.Label("Value to Sum", GUILayout.Width(EditBoxWidth / 4));
            GUILayout.Label("Parameters", GUILayout.Width(EditBoxWidth / 4));
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            // The value text is kept as a string and parsed only when a button is pressed, so
            // partial input such as "1." can be typed without being rejected on every frame.
            this.EventNameField = GUILayout.TextField(this.EventNameField, GUILayout.Width(EditBoxWidth / 2));
            this.ValueToSumField = GUILayout.TextField(this.ValueToSumField, GUILayout.Width(EditBoxWidth / 4));
            string errorMessage;
            this.ParameterListField.OnGui(out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                this.ErrorText += errorMessage + "\n";
            }
            GUILayout.EndHorizontal();

            GUILayout.Space(10);

            GUILayout.BeginHorizontal();
            GUILayout.Label("Activating Parameters");
            GUILayout.EndHorizontal();
            // Each pass starts the error text afresh from the parameters' current error.
            this.ErrorText = this.ParameterListField.MapFront.Error;
            GUILayout.BeginHorizontal();
            this.ToggleWithLabel(ref this.IsImplicitlyLogged, "Implicitly Log");
            this.ToggleWithLabel(ref this.IsGetSuggestedEvents, "Get Suggested Events");
            this.ToggleWithLabel(ref this.IsGetPredictedEvents, "Get Predicted Events");
            GUILayout.EndHorizontal();

            GUILayout.Space(10);

            if (GUILayout.Button("Log AppEvent", this.buttonStyle))
            {
                if (this.IsValid())
                {
                    // float.Parse runs after IsValid, so IsValid is the only guard against text
                    // that does not parse as a number.
                    FB.LogAppEvent(this.EventNameField, float.Parse(this.ValueToSumField), this.ParameterListField.MapFront.Dictionary);
                    this.validationMessage = ValidationDefaultMessage;
                }
            }

            GUILayout.Space(20);

            GUILayout.BeginHorizontal();
            GUILayout.Label("Price for Product", GUILayout.Width(EditBoxWidth / 2));
            GUILayout.Label("Currency", GUILayout.Width(EditBoxWidth / 4));
            GUILayout.Label("Parameters", GUILayout.Width(EditBoxWidth / 4));
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            // The price box binds to the same ValueToSumField as the event's value box, so typing
            // in either one changes both.
            this.ValueToSumField = GUILayout.TextField(this.ValueToSumField, GUILayout.Width(EditBoxWidth / 2));
            this.CurrencyField = GUILayout.TextField(this.CurrencyField, GUILayout.Width(EditBoxWidth / 4));
            string purchaseParametersErrorMessage;
            this.PurchaseParameterListField.OnGui(out purchaseParametersErrorMessage);
            if (!string.IsNullOrEmpty(purchaseParametersErrorMessage))
            {
                this.ErrorText += purchaseParametersErrorMessage + "\n";
            }
            GUILayout.EndHorizontal();

            GUILayout.Space(10);

            if (GUILayout.Button("Log Purchase", this.buttonStyle))
            {
                // The argument true selects the purchase variant of the check, because a purchase
                // also needs the currency field.
                if (this.IsValid(true))
                {
                    FB.LogPurchase(float.Parse(this.ValueToSumField), this.CurrencyField, this.PurchaseParameterListField.MapFront.Dictionary);
                    this.validationMessage = ValidationDefaultMessage;
                }
            }

            GUILayout.Space(10);

            // GUI.color is saved and then restored after the label, so only the warning is drawn
            // red and controls drawn later keep their colour.
            if (this.validationMessage != ValidationDefaultMessage)
            {
                Color guiColor = GUI.color;
                GUI.color = Color.red;
                GUILayout.Label(this.validationMessage);
                GUI.color = guiColor;
            }
        }
    }
}
