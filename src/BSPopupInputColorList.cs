using UnityEngine;

/// <summary>
/// INPUT TEXT
/// - ai / popup_input_colorlist.prefab
/// - with 2 optional buttons
/// </summary>
public class BSPopupInputColorList : BSPopupInput {

	public override string getName() {
		// Name of the colour list popup.
		return "popup_input_colorlist";
	}
}
