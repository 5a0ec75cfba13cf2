using UnityEngine;

/// <summary>
/// INPUT TEXT
/// - ai / popup_input_dropdown_text.prefab
/// - with 2 optional buttons
/// </summary>
public class BSPopupInputDropDownText : BSPopupInputDouble {

	public override string getName() {
		return "popup_input_dropdown_text";
	}

	/// <summary>
	/// Auto validation on value change is skipped in the editor.
	/// </summary>
	public void onValueChanged(string _value) {
        if (!Application.isEditor && __autoValidation) {
            onBtnOk();
        }
    }
}
