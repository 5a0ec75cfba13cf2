/*
 * Builds one row of a judge sheet, either as one run across all participants or as one participant
 * across all runs. Each column is a lazily created line cell, kept in `__cells` and reused on
 * later updates. The interference for each cell is looked up from a dictionary or from the
 * participant's judging data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSHeatJudgeSheet_line : MonoBehaviour {
	public const string PREFAB_NAME = "heat_judgesheet_line";
	public GameObject m_list;
	public BSText m_runIndex;

	protected List<BSHeatJudgeSheet_lineCell> __cells = new List<BSHeatJudgeSheet_lineCell>();

	/// <summary>
	/// Computes drop counts (1 with more than 3 judges, else 0) and passes them down to every cell.
	/// </summary>
	public void updateRuns(int _runIndex, List<BSEventMgtHeatRun> _runs, Dictionary<string, BSEventMgtHeatInterference> _interferences, int _nbJudges, string _label = "")
	{
		int topLowToDrop = (_nbJudges > 3) ? 1 : 0;
		int nbLowToDrop = (_nbJudges > 3) ? 1 : 0;
		if (ISString.IsEmpty (_label)) {
			_label = "#" + (_runIndex + 1).ToString ();
		}
		m_runIndex.setText (_label, false);
		for (int i = 0; i < _runs.Count; i++) {
			// Interference keys are "participantIndex_runIndex", e.g. participant 2 on run 0 looks
			// up "2_0"; a missing key means no interference.
			string key = i.ToString () + "_" + _runIndex.ToString ();
			BSEventMgtHeatInterference interference = _interferences.ContainsKey (key)? _interferences [key] : null;
			updateAt (i, _runs [i], interference, topLowToDrop, nbLowToDrop);
		}
	}

	public void updateParticipantRuns(BSEventMgtHeatParticipant _participant, int _nbRunsMax, int _nbJudges)
	{
		int topLowToDrop = (_nbJudges > 3) ? 1 : 0;
		int nbLowToDrop = (_nbJudges > 3) ? 1 : 0;
		string text = "n/a";
		if (_participant != null && !_participant.isUserEmpty()) {
			text = _participant.getName (true);
		}
		m_runIndex.setText (text, false);

		for (int i = 0; i < _nbRunsMax; i++) {
			// Runs are fetched for every index up to `_nbRunsMax`; the cell handles a null run for
			// participants with fewer runs.
			BSEventMgtHeatRun run = _participant.getJudging ().getRunAt (i, false);
			BSEventMgtHeatInterference interfrence = _participant.getJudging ().findInterference (i, BSEventMgtHeatInterference.SLOT_DURING);
			updateAt (i, run, interfrence, topLowToDrop, nbLowToDrop);
		}
	}

	protected void updateAt(int _index, BSEventMgtHeatRun _run, BSEventMgtHeatInterference _interference = null, int _nbTopToDrop = 0, int _nbLowToDrop = 0)
	{
		initCell (_index);
		if (_index < __cells.Count) {
			__cells [_index].updateContent (_run, _interference, _nbTopToDrop, _nbLowToDrop);
		}
	}

	/// <summary>
	/// A cell is added only when the index equals the count, so indexes must be filled in
	/// increasing order. A failed creation skips that index and every later one.
	/// </summary>
	protected void initCell(int _index)
	{
		if (_index == __cells.Count) {
			GameObject cellObj = ISUIController.Instance.createGameObject ("heat_judgesheet_line_cell", ISUIController.PrefabType.Widget, m_list, -1, true, false);
			if (cellObj != null) {
				__cells.Add (cellObj.GetComponent<BSHeatJudgeSheet_lineCell>());
			}
		}
	}
}
