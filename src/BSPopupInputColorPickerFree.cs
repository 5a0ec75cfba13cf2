/*
 * Free color picker popup that, when auto validation is on and outside the editor, confirms as
 * soon as the value changes.
 */
using UnityEngine;

/// <summary>
/// INPUT COLOR
/// - ai / popup_input_colorpicker_free.prefab
/// </summary>
public class BSPopupInputColorPickerFree : BSPopupInput {

	public override string getName() {
		return "popup_input_colorpicker_free";
	}

	public void onValueChanged(string _value) {
        // In the editor the OK button is needed, since auto validation is skipped. The value
        // itself is read from the field in callCallback.
        if (!Application.isEditor && __autoValidation) {
            onBtnOk();
        }
    }
}
