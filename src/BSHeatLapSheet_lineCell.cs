/*
 * Shows one lap time or preformatted value, highlighted with the selected style when it is the
 * best.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSHeatLapSheet_lineCell : MonoBehaviour {
	public const string PREFAB_NAME = "heat_lapsheet_line_cell";
	public BSText m_score;

	/// <summary>
	/// A null lap renders an empty, non-best cell.
	/// </summary>
	public void updateContent(BSRaceParticipantLap _lap)
	{
			string score = "";
			bool isBest = false;
			if (_lap != null) {
				isBest = _lap.isBest ();
				score = BSRaceModel.OutputTime (_lap.getTime(), false, false, true);
			}
			updateContent (score, isBest);
	}

	public void updateContent(string _score, bool _isBest = false)
	{
		string style = "menu_button";
		if (_isBest) {
			style = "menu_button_selected";
		}
		m_score.setText (_score, false);
		m_score.setStyle (style);
	}
}
