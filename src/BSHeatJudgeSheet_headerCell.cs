/*
 * Header cell of a judge sheet that shows a participant name or a free label, plus an optional
 * colour swatch.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSHeatJudgeSheet_headerCell : MonoBehaviour {
	public const string PREFAB_NAME = "heat_judgesheet_header_cell";
	public const string PREFAB_NAME_VERT = "heat_judgesheet_header_cell_vert";
	public BSText m_name;
	public BSImg m_color;

	public void updateContent(BSEventMgtHeatParticipant _participant)
	{
		string text = "n/a";
		if (_participant != null && !_participant.isUserEmpty ()) {
			text = _participant.getName (true);
		}
		m_name.setText (text, false);
	}

	/// <summary>
	/// `m_color` may be unassigned; the colour is applied only when the swatch is being shown.
	/// </summary>
	public void showColor(bool _show, string _color = "")
	{
		if (m_color != null) {
			if (_show) {
				m_color.setColor (_color);
			}

			m_color.gameObject.SetActive (_show);
		}
	}

	public void setLabel(string _label)
	{
		m_name.setText (_label, false);
	}
}
