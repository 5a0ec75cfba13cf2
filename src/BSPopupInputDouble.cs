/*
 * Two-field variant of BSPopupInput. Both fields are configured from "config_1" and "config_2",
 * and OK returns both values only when both validate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for popups asking for an input:
/// - with 2 optional buttons
/// - with a form field as content
/// </summary>
public abstract class BSPopupInputDouble : ISPopupModule {

	public BSFormField m_input1;
	public BSFormField m_input2;

	protected Action<bool, string, string> __callback;
	protected bool __autoValidation;

	public override void onBtnClose() {
		callCallback(false);
	}

	protected override void init(Dictionary<string, object> _params) {
		__autoValidation = _params.ContainsKey("auto_validation") ? (bool)_params["auto_validation"] : false;
		__callback = _params["callback"] as Action<bool, string, string>;
		BSDataFieldDescriptor config1 = _params["config_1"] as BSDataFieldDescriptor;
		m_input1.init(config1, false);
		m_input1.initStyle();
		m_input1.initContent(config1.m_value);

		BSDataFieldDescriptor config2 = _params["config_2"] as BSDataFieldDescriptor;
		m_input2.init(config2, false);
		m_input2.initStyle();
		m_input2.initContent(config2.m_value);

		// Focus goes to the second field unless "focus" is passed as false.
		if ((_params.ContainsKey("focus")) ? (bool)_params["focus"] : true) {
			m_input2.setFocusOn();
		}
	}

	public void onBtnOk() {
		callCallback(true);
	}

	// EXIT //

	protected void callCallback(bool _ok) {
		// Cancel sends two empty strings. If the first field fails validation the second is not
		// checked, and the popup stays open.
		string res1 = "";
		string res2 = "";
		if (_ok) {
			if (!m_input1.validate() || !m_input2.validate()) {
				return;
			}
			res1 = m_input1.getValue();
			res2 = m_input2.getValue();
		}
		closePopup();
		if (__callback != null) {
			ISEventProcessor.QueueEvent(__callback, _ok, res1, res2);
		}
	}
}
