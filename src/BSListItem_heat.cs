/*
 * Shows one heat: a status header and a vertical list of participant widgets, kept current while
 * the heat runs. setItem stores the heat, runs the init hook, updates the header and labels, then
 * builds the widgets and starts updateStatus. updateStatus re-invokes itself every
 * BSAppConfig.REFRESH_UI_HEATS seconds until the heat is finished. Each pass updates the widgets
 * in place, or rebuilds them all when their count no longer matches the heat's participants.
 * Subclasses can override init, the participant prefab, how a widget receives its participant and
 * the refresh step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSListItem_heat : BSListItem
{
	public const string PREFAB_NAME = "list_item_heat";

	/// <summary>
	/// Base row height; after each participant is added the row is resized to this plus the
	/// layout's returned y position.
	/// </summary>
	public float m_originalHeight = 80.0f;

	public BSHeatStatus m_info;
	public ISUIVerticalLayout m_participantRoot;
	public GameObject m_btnDetails;
	public GameObject m_bestScoresLbl;
	public bool m_showRoundName = false;
	public GameObject m_moreInfo;

	protected BSEventMgtHeat __item;
	protected List<BSListItem_heat_participant> __participantWidgets = new List<BSListItem_heat_participant>();

	protected Action __sizeChangedCallback;
	protected Action<BSUser> __clickCallback;

	//--------------------------------------------------------
	// PARTICIPANT INFO
	//--------------------------------------------------------
	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtHeat;
		init();

		string roundName = m_showRoundName ? __item.getRoundName() : "";
		m_info.update(__item, roundName);

		if(m_bestScoresLbl != null)
		{
			bool showBestScores = false;
			if(__item.isJudging() )
			{
				showBestScores = true;

				// The best-scores label shows only for judged heats that count at most two runs
				// and have no penalty deductions.
				if(__item.getJudging().getNbRunsToCount() > 2 
				|| __item.getJudging().hasPenaltyDeductions())
				{
					showBestScores = false;
				}
			}
			m_bestScoresLbl.SetActive(showBestScores);
		}

		if(m_moreInfo != null)
		{
			m_moreInfo.SetActive(__item.isWorkout());
		}	

		rebuildParticipants();
		updateStatus();	
	}

	protected virtual void init()
	{
	}

	public void setSizeChangedCallback(Action _callback)
	{
		__sizeChangedCallback = _callback;
	}

	/// <summary>
	/// Null entries in the result are skipped, and the size callback fires after the rebuild so the
	/// owner can re-lay out.
	/// </summary>
	protected void rebuildParticipants()
	{
		m_participantRoot.emptyLayout(false);
		__participantWidgets.Clear();

		List<BSEventMgtHeatParticipant> participants = __item.getResult();
		for (int i = 0; i < participants.Count; i++)
		{
			if(participants[i] == null)
			{
				continue;
			}
			addParticipant(participants[i], i);
		}

		if(__sizeChangedCallback != null)
		{
			__sizeChangedCallback();
		}
	}

	protected void updateStatus()
	{
		// Cancels every pending Invoke on this component, so repeated setItem calls keep a single
		// refresh loop.
		CancelInvoke();

		if(__item == null)
		{
			return;
		}

		bool heatFinished = __item.isFinished();
		bool heatForced = __item.isForcedRanks();
		if(__participantWidgets.Count == __item.getNbParticipants())
		{
			refreshParticipants(heatFinished, heatForced);
		}
		else
		{
			rebuildParticipants();
		}

        // A finished heat stops the loop; the last pass above still refreshed or rebuilt the
        // widgets.
        if(!heatFinished)
        {
		    Invoke("updateStatus", BSAppConfig.REFRESH_UI_HEATS);
        }
	}

	/// <summary>
	/// Bvaldador heats use their own participant prefab; every other heat uses the judging one.
	/// </summary>
	protected virtual string getHeatParticipantPrefab()
	{
		if(__item != null && __item.isBvaldador())
		{
			return "list_item_heat_participant_bvaldador";
		}

		return "list_item_heat_participant_judging";
	}

	protected virtual void setParticipantItem(BSEventMgtHeatParticipant _participant, BSListItem_heat_participant _script)
	{
		_script.setHeat(__item);
		_script.setItem<BSEventMgtHeatParticipant>(_participant);	
	}

	protected virtual void refreshParticipants(bool _heatFinished, bool _heatForced)
	{
		for (int i = 0; i < __participantWidgets.Count; i++)
		{
			BSEventMgtHeatParticipant newParticipant = __item.getParticipant(i);
			string newParticipantId = newParticipant != null ? newParticipant.getId() : "";
			// A widget is reassigned only when the participant id at its index changes, a missing
			// participant counting as id ""; its click callback is set again afterwards, and every
			// widget is refreshed on each pass.
			if(newParticipantId != __participantWidgets[i].getId())
			{
				setParticipantItem(newParticipant, __participantWidgets[i]);
				if(__clickCallback != null)
				{
					__participantWidgets[i].setCallback(__clickCallback);
				}
			}
			__participantWidgets[i].refresh(true, _heatFinished, _heatForced);				
		}
	}

	protected void addParticipant(BSEventMgtHeatParticipant _participant, int _index)
	{	
		GameObject itemObj = ISUIController.Instance.createGameObject(getHeatParticipantPrefab(), ISUIController.PrefabType.ListItem, m_participantRoot.gameObject, -1, true, false);
		if(itemObj != null)
		{
			BSListItem_heat_participant script = itemObj.GetComponent<BSListItem_heat_participant>();
			if(script != null)
			{
				setParticipantItem(_participant, script);
				if(__clickCallback != null)
				{
					script.setCallback(__clickCallback);
				}
			}

			RectTransform recTransform =  itemObj.GetComponent<RectTransform>();
			if (recTransform != null)
			{
                // addItem returns the layout's y position after the new item; with the default 80
                // and a y of 240, the row becomes 320 high.
                float yPos = m_participantRoot.addItem(recTransform);
                RectTransform recTransform_ = GetComponent<RectTransform>();
                if (recTransform_ != null)
                {
                    recTransform_.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_originalHeight + yPos);
                }
            }

            __participantWidgets.Add(script);
		}	
	}

	public void setParticipantInteractive(Action<BSUser> _callback)
	{
		// The row itself is made non-interactable while each participant widget gets the callback;
		// it is kept so widgets created or reassigned later receive it too.
		interactable = false;
		__clickCallback = _callback;
		for (int i = 0; i < __participantWidgets.Count; i++)
		{
			__participantWidgets[i].setCallback(_callback);
		}
	}

	public void showBtnDetails(bool _show)
	{
		if(m_btnDetails != null)
		{
			m_btnDetails.SetActive(_show);
		}
	}

	public void hideHeatName()
	{
		m_info.update(__item, "", false);
	}

	//--------------------------------------------------------
	// INTERFACE PART
	//--------------------------------------------------------
	public override BSObject getItem()
	{
		return __item;
	}

	public void onBtnCompare()
	{
		// The compare page opens only when the heat has at least one participant user id.
		List<string> userIds = __item.getParticipantUserIds();
		if(userIds.Count > 0)
		{
			BSAppUI.GetInstance().showPage_user_compare(userIds);
		}
	}

	public void onBtnMoreInfo()
	{
		if(__item != null)
		{
			BSAppUI.GetInstance().popupWorkoutInfo(__item);
		}
	}
}
