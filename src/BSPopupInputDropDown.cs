/*
 * Dropdown input popup that can confirm on the first selection when "autoclose_click" is true.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// INPUT TEXT
/// - ai / popup_input_dropdown.prefab
/// - with 2 optional buttons
/// </summary>
public class BSPopupInputDropDown : BSPopupInput {

	public const string PARAM_AUTOCLOSE_WHEN_CLICK = "autoclose_click";

	protected bool __autoCloseWhenClick;

	public override string getName() {
		return "popup_input_dropdown";
	}

	protected override void init(Dictionary<string, object> _params) {
		// The base runs first, so m_input is configured before the click callback is attached.
		base.init(_params);
		__autoCloseWhenClick = _params.ContainsKey(PARAM_AUTOCLOSE_WHEN_CLICK) ? (bool)_params[PARAM_AUTOCLOSE_WHEN_CLICK] : false;
		// Only BSFormField_dropdownListView fields report clicks; with any other field type auto
		// close never fires.
		BSFormField_dropdownListView input = m_input as BSFormField_dropdownListView;
		if (input != null) {
			input.setCallbackClicked(onValueChanged);
		}
	}

	public void onValueChanged(string _selection) {
		// Auto close when validate
		if (__autoCloseWhenClick) {
			onBtnOk();
		}
    }
}
