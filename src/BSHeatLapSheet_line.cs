/*
 * Builds one row of a lap or summary sheet. The row gets a title and lazily created cells, one per
 * column, reused across updates. The row is filled either from preformatted strings with best
 * flags, or from laps whose cells format their own time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSHeatLapSheet_line : MonoBehaviour {
	public const string PREFAB_NAME = "heat_lapsheet_line";
	public GameObject m_list;
	public BSText m_runIndex;

	protected List<BSHeatLapSheet_lineCell> __cells = new List<BSHeatLapSheet_lineCell>();

	/// <summary>
	/// `_isBest` must have at least as many entries as `_values`, since it is indexed in parallel.
	/// </summary>
	public void updateContent(string _title, List<string> _values, List<bool> _isBest, bool _translateTitle = true)
	{
		m_runIndex.setText (_title, _translateTitle);
		for (int i = 0; i < _values.Count; i++) {
			updateCellAt (i, _values [i], _isBest [i]);
		}
	}

	public void updateContent(int _lapIndex, List<BSRaceParticipantLap> _laps)
	{
		m_runIndex.setText ("#" + (_lapIndex + 1).ToString(), false);
		for (int i = 0; i < _laps.Count; i++) {
			updateCellAt (i, _laps[i]);
		}
	}

	protected void updateCellAt(int _index, string _score, bool _isBest)
	{
		initCell (_index);
		if (_index < __cells.Count) {
			__cells [_index].updateContent (_score, _isBest);
		}
	}

	protected void updateCellAt(int _index, BSRaceParticipantLap _lap)
	{
		initCell (_index);
		if (_index < __cells.Count) {
			__cells [_index].updateContent (_lap);
		}
	}

	/// <summary>
	/// Cells are created only for the next free index, so a failed creation leaves this and all
	/// later columns empty. Extra cells from a previous, longer update stay in place.
	/// </summary>
	protected void initCell(int _index)
	{
		if (_index == __cells.Count) {
			GameObject cellObj = ISUIController.Instance.createGameObject ("heat_lapsheet_line_cell", ISUIController.PrefabType.Widget, m_list, -1, true, false);
			if (cellObj != null) {
				__cells.Add (cellObj.GetComponent<BSHeatLapSheet_lineCell>());
			}
		}
	}
}
