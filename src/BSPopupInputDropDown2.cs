using UnityEngine;

/// <summary>
/// INPUT TEXT
/// - ai / popup_input_dropdown2.prefab
/// - with 2 optional buttons
/// </summary>
public class BSPopupInputDropDown2 : BSPopupInputDouble {

	public override string getName() {
		// Two-field dropdown popup built on the double-input base.
		return "popup_input_dropdown2";
	}
}
