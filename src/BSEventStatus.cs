/*
 * Shows an event's progress. `update` reads the status, sub-status and status content from a
 * `BSEvent` and passes the status to every `BSEventStatusText`, so each one colours itself against
 * it. It then shows the matching panel under `m_content` and decides whether the call-date form is
 * needed. The heat-draw methods are called separately: `setHeatDrawLoading` first, then
 * `setHeatDrawStatus` once the draw result is known.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BSEventStatus : MonoBehaviour
{
	/// <summary>
	/// One status label per step of the event; each one compares its own code with the current
	/// status.
	/// </summary>
	public BSEventStatusText[] m_status;
	public Transform m_content;
	public BSText m_heatDrawDescription;
	public BSButton m_heatDrawBtnConfirm;
	public GameObject m_makeCall;
	public BSFormField_date m_callDate;
	/// <summary>
	/// Colours the labels before switching panels, so both always reflect the same status snapshot
	/// read at the top.
	/// </summary>
	public void update(BSEvent _event)
	{
		int status = _event.getStatus();
		int subStatus = _event.getSubStatus();
		string content = _event.getStatusContent();
		for (int i = 0; i < m_status.Length; i++)
		{
			m_status [i].updateStatus (status);
		}
		showStatusContent (status, subStatus, content);
	}
	public void setHeatDrawLoading()
	{
		// The loading key is passed with the localize flag set, whereas `setHeatDrawStatus`
		// localizes itself and passes false to avoid a second translation.
		m_heatDrawDescription.setText ("event_menu_status_heatdraw_loading", true);
		m_heatDrawBtnConfirm.interactable = false;
	}
	public void setHeatDrawStatus(int _nbErrors, int _nbParticipants)
	{
		// "%v" receives the participant count in both messages; only the error message also has
		// "%e" replaced by the error count, e.g. 2 errors among 10 participants.
		string text = "";
		if (_nbErrors == 0) {
			text = ISLocalization.LocalizeAndReplace ("event_menu_status_heatdraw_ok", _nbParticipants.ToString(), "%v");
		} else {
			text = ISLocalization.LocalizeAndReplace ("event_menu_status_heatdraw_error", _nbParticipants.ToString(), "%v");
			text = text.Replace ("%e", _nbErrors.ToString());
		}
		m_heatDrawDescription.setText (text, false);
		m_heatDrawBtnConfirm.interactable = _nbErrors == 0;
	}
	protected void showStatusContent(int _status, int _subStatus, string _content)
	{
		// Panels are matched by GameObject name, e.g. status 3 and sub-status 1 select the child
		// "status_3_1"; every other child is deactivated, and none is shown if no name matches.
		string statusName = "status_" + _status.ToString () + "_" + _subStatus.ToString ();
		for (int i = 0; i < m_content.childCount; i++) 
		{
			Transform trans = m_content.GetChild (i);
			trans.gameObject.SetActive (trans.name == statusName);
		}
		bool toConfirm = false;
		// The call form is shown only during the set-call preparation sub-step or at any point in
		// the waiting period.
		if (_status == BSDelegationStatus.STATUS_PREPARATION && _subStatus == BSDelegationStatus.STATUS_SUB_PREPARATION_SETCALL) {
			toConfirm = true;
		} else if (_status == BSDelegationStatus.STATUS_WAITINGPERIOD) {
			toConfirm = true;
		}
		m_makeCall.SetActive (toConfirm);
		if (toConfirm) {
			string fnValue = "";
			// Only the will-start and next-call waiting sub-states prefill the date with the
			// status content; every other case, or empty content, falls back to the current time.
			if (_status == BSDelegationStatus.STATUS_WAITINGPERIOD) {
				if (_subStatus == BSDelegationStatus.STATUS_SUB_WAITINGPERIOD_WILLSTART || _subStatus == BSDelegationStatus.STATUS_SUB_WAITINGPERIOD_NEXTCALL) {
					fnValue = _content;
				}
			}
			if (fnValue == "") {
				fnValue = ISString.NowToString (true, false, false);
			}
			m_callDate.setValue (fnValue);
		}
	}
	public string getCallDateTimeValue()
	{
		string result = "";
		// Returns an empty string when the date field fails validation, so callers must treat ""
		// as "no valid date".
		if (m_callDate.validate()) {
			result = m_callDate.getValue ();
		}
		return result;
	}
}
