/*
 * Fills a heat summary row. setItem passes the heat to the status widget and clears the
 * participant layout. It then picks one participant list and adds a participant overview row for
 * each entry, up to MAX_LINES rows. After each row is added, this item's height is reset to
 * m_originalHeight plus the height that the layout returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSListItem_heatOverview : BSListItem
{
	public const string PREFAB_NAME = "list_item_heat_overview";
	public const int MAX_LINES = 10;

	public float m_originalHeight = 80f;
	
	public BSHeatStatus			m_info;
	public ISUIVerticalLayout	m_participantRoot;
	
	protected BSEventMgtHeat __item;
	
	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtHeat;

		m_info.update(__item, "");

		m_participantRoot.emptyLayout();

		// The list comes from getParticipants(false) when isBvaldador() is true, and from
		// getResult() otherwise.
		List<BSEventMgtHeatParticipant> list = (
			__item.isBvaldador())
			? __item.getParticipants(false) : __item.getResult();
		// With exactly two entries, every row shows its seed instead of its rank. A list of three
		// shows ranks.
		bool showSeed = list.Count==2; //e.g. Team balllsport

		for(int i=0; i<list.Count; i++)
		{
			//Limit to xx lines!
			if(i==MAX_LINES)
				break;
			
			addParticipant(list[i], showSeed);
		}
	}
	
	protected void addParticipant(BSEventMgtHeatParticipant _participant, bool _showSeed)
	{
		// A null entry gets no row and causes no resize.
		if(_participant==null)
			return;

		//Base Item
		GameObject pGO = ISUIController.Instance.createGameObject(
			"list_item_heat_participant_overview", ISUIController.PrefabType.ListItem, m_participantRoot.gameObject);
		if(pGO!=null)
		{
			//Fill widget
			BSListItem_heat_participantOverview pScript = pGO.GetComponent<BSListItem_heat_participantOverview>();
			if(pScript!=null)
			{
				pScript.m_showSeed = _showSeed;
				pScript.setItem(_participant);
			}
						
			//Add Row
			RectTransform rt = pGO.GetComponent<RectTransform>();
			if(rt!=null)
			{
				// The height is set, not added to, after each row, so the value from the last
				// addItem call decides the final size.
				float additionnalH = m_participantRoot.addItem(rt);
				
				//resize !!!
				RectTransform this_rt = GetComponent<RectTransform>();
				if(this_rt!=null)
					this_rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_originalHeight+additionnalH);
			}
		}
	}
	
	public override BSObject getItem(){ return __item; }
}
