/*
 * Builds the header row of a judge sheet. It creates header cells lazily, one per column, and
 * keeps them in `__cells`. The same cells are relabelled either with participant names or with run
 * labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSHeatJudgeSheet_header : MonoBehaviour {
	public const string PREFAB_NAME = "heat_judgesheet_header";
	public GameObject m_list;

	protected List<BSHeatJudgeSheet_headerCell> __cells = new List<BSHeatJudgeSheet_headerCell>();

	public void updateParticipants(List<BSEventMgtHeatParticipant> _participants)
	{
		for (int i = 0; i < _participants.Count; i++) {
			updateParticipantAt (i, _participants [i]);
		}
	}

	protected void updateParticipantAt(int _index, BSEventMgtHeatParticipant _participant)
	{
		initCell (_index);
		if (_index < __cells.Count) {
			__cells [_index].updateContent (_participant);
		}
	}

	public void updateRuns(string[] _labels)
	{
		for (int i = 0; i < _labels.Length; i++) {
			updateRunAt (i, _labels[i]);
		}
	}

	/// <summary>
	/// An empty label falls back to the 1-based column number, e.g. index 0 becomes "#1".
	/// </summary>
	protected void updateRunAt(int _index, string _label = "")
	{
		initCell (_index);
		if (_index < __cells.Count) {
			if (ISString.IsEmpty (_label)) {
				_label = "#" + (_index + 1).ToString ();
			}
			__cells [_index].setLabel (_label);
		}
	}

	/// <summary>
	/// A cell is created only when the index equals the current count, so columns must be filled in
	/// order. If prefab creation fails, nothing is added and this index and all later ones are
	/// skipped. Cells beyond a shorter new list are left as they are.
	/// </summary>
	protected void initCell(int _index)
	{
		if (_index == __cells.Count) {
			GameObject cellObj = ISUIController.Instance.createGameObject ("heat_judgesheet_header_cell", ISUIController.PrefabType.Widget, m_list, -1, true, false);
			if (cellObj != null) {
				__cells.Add (cellObj.GetComponent<BSHeatJudgeSheet_headerCell>());
			}
		}
	}
}
