/*
 * Message popup: init reads the required text and an optional callback. Closing hides the popup,
 * then queues the callback on the event processor.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// INFORMATION
/// - text as param
/// </summary>
public class BSPopupInformation : ISPopupModule {

	public BSText m_text;

	protected Action __callback;

	public override string getName() {
		return "popup_information";
	}

	public override void onBtnClose() {
		// The callback is queued after closing rather than called directly, so it runs later
		// through ISEventProcessor.
		closePopup();
		if (__callback != null) {
			ISEventProcessor.QueueEvent(__callback);
		}
	}

	protected override void init(Dictionary<string, object> _params) {
		if (_params.ContainsKey("callback")) {
			__callback = _params["callback"] as Action;
		} else {
			__callback = null;
		}
		// "text" is required; a missing key throws KeyNotFoundException.
		string text = _params["text"] as string;
		m_text.setText(text);
	}
}
