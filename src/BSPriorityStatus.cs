/*
 * Small widget that shows an index label over an optional colour swatch. setIndex sets the text in
 * white, hideColor hides the swatch, and setColor shows the swatch and picks a label style that
 * suits that colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSPriorityStatus : MonoBehaviour
{
	////////////////////	CONSTS

	public const string PREFAB_NAME = "widget_priority_status";

	////////////////////	PUBLIC MEMBERS

	public BSImg m_color;
	public BSText m_label;

	////////////////////	FUNCTIONS

	public void setIndex(int _index)
	{
		m_label.setText(_index.ToString());
		m_label.setStyle("white");
	}

	public void hideColor()
	{
		m_color.gameObject.SetActive(false);
	}

	public void setColor(string _color)
	{
		m_color.setColor(_color);

		m_color.gameObject.SetActive(true);

		// The colour decides between the "txt_title" and "white" text styles.
		m_label.setStyle(BSHeatStatus.GetTextColorForHeatRiderColor(_color, "txt_title", "white"));
	}
}
