namespace Facebook.Unity.Example
{
    using UnityEngine;

    /// <summary>
    /// Base of the menus: OnGUI draws the menu's GetGui each frame; the fields hold what is typed.
    /// </summary>
    internal abstract class MenuBase : ConsoleBase
    {
        protected const string ValidationDefaultMessage = "";

        protected string EventNameField = "";
        protected string ValueToSumField = "";
        protected string CurrencyField = "";
        protected string PackageData = "";
        protected string ErrorText = "";
        protected string validationMessage = ValidationDefaultMessage;
        protected bool IsImplicitlyLogged;
        protected bool IsGetSuggestedEvents;
        protected bool IsGetPredictedEvents;
        protected ParameterListField ParameterListField = new ParameterListField();
        protected ParameterListField PurchaseParameterListField = new ParameterListField();

        protected abstract void GetGui();

        protected void OnGUI()
        {
            this.GetGui();
        }

        protected void ToggleWithLabel(ref bool value, string label)
        {
            value = GUILayout.Toggle(value, label);
        }

        /// <summary>
        /// The event needs a name and a numeric value, a purchase also a currency; otherwise the
        /// reason goes into validationMessage.
        /// </summary>
        protected bool IsValid(bool isPurchase = false)
        {
            if (string.IsNullOrEmpty(this.EventNameField))
            {
                this.validationMessage = "Event name can not be empty";
                return false;
            }

            // Read as float.Parse reads it when the event is logged.
            if (!float.TryParse(this.ValueToSumField, out _))
            {
                this.validationMessage = "Value to sum must be a number";
                return false;
            }

            if (isPurchase && string.IsNullOrEmpty(this.CurrencyField))
            {
                this.validationMessage = "Currency can not be empty";
                return false;
            }

            return true;
        }

        protected void HandleResult(IResult result)
        {
            LogView.AddLog(result.RawResult);
        }
    }
}
