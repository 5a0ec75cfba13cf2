using UnityEngine;

public class BSPopupInputText : BSPopupInput
{
    /**
     * Get the popup name
     * @return The popup name
     */
    public override string getName() { return "popup_input_text"; }

    /**
     * On value changed
     */
    public void onValueChanged(string _value)
    {
        // Auto-validation confirms on the first value change, but never inside the editor.
        if (!Application.isEditor && __autoValidation)
        {
            onBtnOk();
        }
    }
}
