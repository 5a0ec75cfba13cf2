/*
 * Date input popup that confirms on any value change when auto validation is on and the app is not
 * running in the editor.
 */
using UnityEngine;

/// <summary>
/// INPUT TEXT
/// - ai / popup_input_date.prefab
/// </summary>
public class BSPopupInputDate : BSPopupInput {

	public override string getName() {
		return "popup_input_date";
	}

	public void onValueChanged(string _value) {
        if (!Application.isEditor && __autoValidation) {
            onBtnOk();
        }
    }
}
