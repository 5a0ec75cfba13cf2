/*
 * Shows live progress for a heat's participants. setItem builds one row per non-null participant,
 * then updateStatus starts polling. While the row count matches the heat's participant count, rows
 * are refreshed in place; otherwise all rows are rebuilt. updateStatus reschedules itself with
 * Invoke until the heat is finished. An optional size callback runs after every rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSListItem_heat_workout_progress : BSListItem
{
	public const string PREFAB_NAME = "list_item_heat_workout_progress";

	public ISUIVerticalLayout m_participantRoot;
	public float m_originalHeight = 80f;
	
	protected BSEventMgtHeat __item;
	/// <summary>
	/// Rows are kept in creation order, and refreshParticipants pairs index i here with
	/// getParticipant(i) of the heat.
	/// </summary>
	protected List<BSListItem_heat_participant_workout_progress> __participantWidgets = new List<BSListItem_heat_participant_workout_progress>();
	/// <summary>
	/// Set through setSizeChangedCallback and invoked at the end of each rebuild, so a parent can
	/// lay out again.
	/// </summary>
	protected System.Action __sizeChangedCallback;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtHeat;

		rebuildParticipants();

		updateStatus();
	}
	
	public void setSizeChangedCallback(System.Action _callback){ __sizeChangedCallback=_callback; }
	
	protected void rebuildParticipants()
	{
		m_participantRoot.emptyLayout();
		// Cleared together with the layout, so new rows start again at index 0.
		__participantWidgets.Clear();
		List<BSEventMgtHeatParticipant> participants = __item.getParticipants();

		for(int i=0; i<participants.Count; i++)
		{
			// A null entry gets no row, so each later row sits one index lower in
			// __participantWidgets than in this list.
			if(participants[i]!=null)
				addParticipant(participants[i], i);
		}

		if(__sizeChangedCallback!=null)
			__sizeChangedCallback();
	}

	//Called recursively until Heat finished!!!
	protected void updateStatus()
	{
		// Cancels any pending Invoke on this component first, so repeated setItem calls keep a
		// single polling chain.
		CancelInvoke();

		if(__item==null)
			return;

		bool finished = __item.isFinished();
		bool heatForced = __item.isForcedRanks();

		//Participants can change from one refresh to another (?)
		if(__participantWidgets.Count == __item.getNbParticipants()) {
			refreshParticipants(finished, heatForced);
		} else {
			rebuildParticipants();
		}
		
		//refresh every xx seconds
		if(!finished)
			Invoke("updateStatus", BSAppConfig.REFRESH_UI_HEATS);
	}
	
	//NOTE: Should be overrided for custom Participant list items
	protected virtual string getHeatParticipantPrefab(){ return "list_item_heat_participant_workout_progress"; }

	protected virtual void setParticipantItem(BSEventMgtHeatParticipant _participant, BSListItem_heat_participant_workout_progress _script)
	{
		_script.setHeat(__item);
		_script.setItem(_participant);
	}

	protected virtual void refreshParticipants(bool _heatFinished, bool _heatForced)
	{
		for(int i=0; i<__participantWidgets.Count; i++)
		{
			BSEventMgtHeatParticipant p = __item.getParticipant(i);

			//Not sure it is needed, since current widgets exist even after a refresh
			//e.g BSListItem_heat_participantRace DOES NOT call StopAllCoroutine/Destroy when Heat ends ...
			string newPId = (p!=null) ? p.getId() : "";
			// A row whose stored id differs from participant i's id is refilled with that
			// participant. A null participant counts as an empty id.
			string curPId = __participantWidgets[i].getId();
			if(newPId != curPId)
			{
				setParticipantItem(p, __participantWidgets[i]);
			}

			//Refresh status if needed
			__participantWidgets[i].refresh(true, _heatFinished, _heatForced);
		}
	}
	
	protected void addParticipant(BSEventMgtHeatParticipant _participant, int _index)
	{
		// The prefab name comes from the virtual getHeatParticipantPrefab, so subclasses can use
		// another row type.
		GameObject pGO = ISUIController.Instance.createGameObject(
			getHeatParticipantPrefab(), ISUIController.PrefabType.ListItem, m_participantRoot.gameObject);
		if(pGO!=null)
		{
			//Fill widget
			BSListItem_heat_participant_workout_progress pScript = pGO.GetComponent<BSListItem_heat_participant_workout_progress>();
			if(pScript!=null)
			{
				setParticipantItem(_participant, pScript);
			}

			//Add Row
			RectTransform rt = pGO.GetComponent<RectTransform>();
			if(rt!=null)
			{
				// As in the overview row, each call sets the height rather than adding to it, so
				// the last row added decides the size.
				float additionnalH = m_participantRoot.addItem(rt);

				//resize !!!
				RectTransform this_rt = GetComponent<RectTransform>();
				if(this_rt!=null)
					this_rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_originalHeight+additionnalH);
			}
			
			//Supposed to be in same order ...
			__participantWidgets.Add(pScript);
		}
	}
	
	public override BSObject getItem(){ return __item; }
}
