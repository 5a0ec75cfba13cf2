/*
 * Heat draw template row. The name and description are always set. The public/private text, the
 * completed or under-construction status and the participant count are each set only when their
 * optional text widget is assigned. setSelected is applied last.
 */
using UnityEngine;

public class BSListItem_orgTplHeatDraw : BSListItem
{
	public const string PREFAB_NAME = "list_item_organization_tpl_heatdraw";
	public const string PREFAB_NAME_LIGHT = "list_item_organization_tpl_heatdraw_light";

	public BSText m_name;
	public BSText m_description;

	public BSText m_status;
	public BSText m_participants;
	public BSText m_public;

	protected BSOrganizationTplHeatDraw __item;
	public override void setItem<T>(T _object)
	{
		__item = _object as BSOrganizationTplHeatDraw;

		m_name.setText(__item.getName());
		m_description.setText(__item.getDescription());

		if(m_public!=null)
		{
			string publicDescr = (__item.isPublic())? "org_tpl_heatdraw_list_widget_is_public" : "org_tpl_heatdraw_list_widget_is_private";
			m_public.setText(publicDescr, true);
		}

		if(m_status!=null)
		{
			string statusDescr = (__item.isCompleted()) ? "org_tpl_heatdraw_list_widget_status_completed" : "org_tpl_heatdraw_list_widget_status_construction";
			m_status.setText(statusDescr, true);
		}

		if(m_participants!=null)
		{
			int nbParticipants = __item.getNbParticipants();
			// A count of 0 empties the text instead of showing zero participants.
			if(nbParticipants==0)
				m_participants.empty();
			else
				m_participants.setTextAndReplace("org_tpl_heatdraw_list_widget_nb_participants", nbParticipants);
		}

		setSelected();
	}

	public override BSObject getItem(){ return __item; }
}
