using UnityEngine;

/// <summary>
/// Only supplies the popup name for the two-field input base.
/// </summary>
public class BSPopupInputText2 : BSPopupInputDouble
{
    /**
     * Get the popup name
     * @return The popup name
     */
    public override string getName() { return "popup_input_text2"; }
}
