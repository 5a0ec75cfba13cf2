using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

/// <summary>
/// Base for popups asking for an input:
/// - with 2 optional buttons
/// - with a form field as content
/// </summary>
public abstract class BSPopupInput : ISPopupModule {

	public BSFormField m_input;

	protected Action<bool, string> __callback;
	protected bool __autoValidation;

	public override void onBtnClose() {
		callCallback(false);
	}

	/// <summary>
	/// "callback" and "config" are required keys; "auto_validation" defaults to false.
	/// </summary>
	protected override void init(Dictionary<string, object> _params) {
		__autoValidation = _params.ContainsKey("auto_validation") ? (bool)_params["auto_validation"] : false;
		__callback = _params["callback"] as Action<bool, string>;
		BSDataFieldDescriptor config = _params["config"] as BSDataFieldDescriptor;
		m_input.init(config, false);
		m_input.initStyle();
		m_input.initContent(config.m_value);
		m_input.setFocusOn();
	}

	public void onBtnOk() {
		callCallback(true);
	}

	// EXIT //

	protected virtual void callCallback(bool _ok) {
		string res = "";
		if (_ok) {
			if (!m_input.validate()) {
				return;
			}
			res = m_input.getValue();
		}
		closePopup();
		if (__callback != null) {
			ISEventProcessor.QueueEvent(__callback, _ok, res);
		}
	}
}
