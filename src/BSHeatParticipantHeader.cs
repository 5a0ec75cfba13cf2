/*
 * Shows a heat participant's name and jersey colour. `setRider` stores the participant and calls
 * the virtual `updateStatus`, which subclasses extend to fill in more fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSHeatParticipantHeader : MonoBehaviour 
{
	public const string PREFAB_NAME = "widget_heat_participant_header";
	public const string PREFAB_NAME_LIGHT = "widget_heat_participant_header_light";

	public Image m_color;
	public BSText m_name;
	protected BSEventMgtHeatParticipant __item;

	/// <summary>
	/// Returns the applied jersey colour so overrides can style additional texts with it; the name
	/// text style is derived from that colour.
	/// </summary>
	protected virtual string setJerseyColor()
	{
		string color = BSAppUI.InitRashguardColor (__item, m_color);
		m_name.setStyle (BSHeatStatus.GetTextColorForHeatRiderColor (color));
		return color;
	}

	public void setRider(BSEventMgtHeatParticipant _rider)
	{
		__item = _rider;

		updateStatus ();
	}

	protected void setName()
	{
		string text = BSAppUI.FormatHeatParticipantName (__item, false);
		m_name.setText (text, false);
	}

	protected virtual void updateStatus()
	{
		setName ();
		setJerseyColor ();
	}
}
