using UnityEngine;

/// <summary>
/// INPUT TEXT
/// - ai / popup_input_colorpicker.prefab
/// - with 2 optional buttons
/// </summary>
public class BSPopupInputColorPicker : BSPopupInput {

	public override string getName() {
		// Name of the colour picker popup.
		return "popup_input_colorpicker";
	}
}
