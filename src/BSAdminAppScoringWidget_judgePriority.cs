using UnityEngine;

/// <summary>
/// Priority judge widget: edits the rider priority order locally, applies it to the judging state
/// at once, and saves it to the server on demand or after AUTOSAVE_DT seconds without further
/// clicks.
/// </summary>
public class BSAdminAppScoringWidget_judgePriority : BSAdminAppScoringWidget_heat
{
	public const string PREFAB_NAME = "scoringwidget_judge_priority";
	public const float AUTOSAVE_DT = 3f;

	//-------------------------------------------------
	// Member data
	//-------------------------------------------------
	public GameObject m_btnSave;
	public GameObject m_btnUndo;

	//-------------------------------------------------
	// Local data
	//-------------------------------------------------
	protected string __backup = "";
	protected int[] __priorities = null;
	protected bool __hasChanged = false;

	//-------------------------------------------------
	// Init
	//-------------------------------------------------
	public override BSAdminAppScoringWidget.Type getWidgetType() { return BSAdminAppScoringWidget.Type.judgePriority; }
	public override void refreshView(bool _newHeat)
	{
		base.refreshView(_newHeat);
		
		if(!isViewInit()) return;

		if(_newHeat)
		{
			__priorities = null;
		}

		BSEventMgtHeat heat = null;
		int nbRiders = 0;
		if(getScoring().isJudging())
		{
			// Save priorities
			__backup = getScoring().getJudging().exportPriorities();
			// Local edits survive refreshes inside the same heat; when the server value differs
			// from them, the local edits are reapplied and marked as changed.
			if(__priorities == null)
			{
				__priorities = ISString.SplitToInt(__backup);
			}
			// Export backup if modified
			__hasChanged = false;
			string sPriorities = ISString.IntToString(__priorities);
			if(__backup != sPriorities)
			{
				getScoring().getJudging().importPriorities(sPriorities);
				__hasChanged = true;
			}
			heat = getScoring().getHeat();
			nbRiders = getScoring().getNbParticipants();
		}
		else
		{
			__backup = "";
		}

		// Riders Header Ladder and Priority Jerseys
		initHeatRidersHeader(heat);
		initHeatRidersRuns(heat, nbRiders);

		// Heat Status
		refreshHeatStatus();

		// Resize from heat
		resizeFromHeat();
	}
	protected void refreshHeatStatus()
	{
		updateHeatStatus(true);
		showActions(__hasChanged);
	}

	//-------------------------------------------------
	// Content
	//-------------------------------------------------
	public void onPriorityClick(int _riderIndex, int _priority)
	{
		if(!getScoring().isActive()) return;

		// A click that changes nothing still restarts the autosave timer while changes are
		// pending.
		if(__priorities == null || _riderIndex >= __priorities.Length || __priorities[_riderIndex] == _priority)
		{
			showActions(__hasChanged, true);
			return;
		}

		// Get riders priority backup
		int priorityBackup = __priorities[_riderIndex];
		// Apply new priority for rider
		__priorities[_riderIndex] = _priority;

		// Shift other riders
		// Get largest priority available ( of riders not defined yet ) or used again no one else used this points
		if(_priority == __priorities.Length || _priority == 0)
		{
			if(priorityBackup == 0 || priorityBackup == -1)
			{
				priorityBackup = __priorities.Length;
				for(int i = __priorities.Length-1; i >= 1; i--)
				{
					// Get if any rider has priority i
					bool found = false;
					for(int r = 0; r < __priorities.Length; r++)
					{
						if(__priorities[r] == i)
						{
							found = true;
							break;
						}
					}
					// Not used by any rider, take it
					if(found == false)
					{
						priorityBackup = i;
						break;
					}
				}
			}
			// Shift other riders if priority was used already ( by default only other button )
			for(int r = 0; r < __priorities.Length; r++)
			{
				// Shift only if lower than old value ( before new definition )
				if(r != _riderIndex && __priorities[r] > priorityBackup && __priorities[r] != -1)
				{
					__priorities[r] = __priorities[r]-1;
				}
			}
		}

		// Get Next selectable rider
		int indexNextRider = -1;
		int indexLeader = -1;
		// A value of -1 marks an undefined priority. When exactly one rider is undefined and
		// nobody holds priority 1, that rider gets priority 1.
		for(int r = 0; r < __priorities.Length; r++)
		{
			int p = __priorities[r];
			// Undefined priority, can be leader or next
			if(p == -1)
			{
				// Next rider available
				if(indexNextRider == -1)
				{
					indexNextRider = r;
				}
				// More than one empty priority
				else
				{
					indexNextRider = -2;
				}
			}
			// Rider is first but priorities didn't start above 1 because more than 1 rider was not defined ( initial state in server ) 
			else if(p == 1)
			{
				indexLeader = r;
			}
		}
		// Set first available rider
		if(indexNextRider >= 0 && indexLeader == -1)
		{
			__priorities[indexNextRider] = 1;
		}

		// Compare definition
		string prioritiesTmp = ISString.IntToString(__priorities);
		// Set priorities state
		getScoring().getJudging().importPriorities(prioritiesTmp);
		// Check if saved one is different
		__hasChanged = (__backup != prioritiesTmp);
		
		// Show buttons
		showActions(__hasChanged, true);
	}
	
	public void onBtnSave()
	{
		string save = ISString.IntToString(__priorities);
		string idHeat = getScoring().getIdHeat();
		BSAdminApp.Instance.network_getClient().sendMessage_prioritySet(idHeat, save);
	}
	public void onBtnUndo()
	{
		getScoring().getJudging().importPriorities(__backup);
		__priorities = ISString.SplitToInt(__backup);
		__hasChanged = false;
		refreshHeatStatus();
	}

	//-------------------------------------------------
	// Init custom
	//-------------------------------------------------
	public override void initHeatRidersRuns(BSEventMgtHeat _item, int _number, int _judgeIndex = -1)
	{
		// Compare prefab if item has same number of riders
		if(__lines.Count == _number+2)
		{
			for(int i = 0; i < __lines.Count; i++)
			{
				__lines[i].setItem<BSEventMgtHeat>(_item);
			}
		}
		// Create from scratch if new number of riders
		else
		{
			resetRuns();
			if(_item == null) return;
			
			string prefabName = getRiderRunPrefabName(_item.getNbParticipants(), getNbRunMax(_item));
			for(int i = 1; i <= _number; i++)
			{
				BSDivItem_heatRidersPriority newRun = this.addDivItem<BSEventMgtHeat>(_item, prefabName) as BSDivItem_heatRidersPriority;
				newRun.setIndex(i, _judgeIndex);
				newRun.setCallback(this.onRunClick);
				__lines.Add(newRun);
			}
			// Add Priority Empty
			BSDivItem_heatRidersPriority priorityEmpty = this.addDivItem<BSEventMgtHeat>(_item, prefabName) as BSDivItem_heatRidersPriority;
			// Index 0 is the empty-priority line and -1 the timer line; the timer line takes no
			// clicks.
			priorityEmpty.setIndex(0, _judgeIndex);
			priorityEmpty.setCallback(this.onRunClick);
			__lines.Add(priorityEmpty);
			// Add Timer
			BSDivItem_heatRidersPriority timer = this.addDivItem<BSEventMgtHeat>(_item, prefabName) as BSDivItem_heatRidersPriority;
			timer.setIndex(-1, _judgeIndex);
			__lines.Add(timer);
		}
	}
	protected override void resizeFromHeat()
	{
		// RidersHeader / RidersRunsParent
		m_ridersHeader.fixSize();
		m_ridersRunsParent.fixOffset(m_heightHeader, 0);

		// Fix
		for(int i = 0; i < __lines.Count; i++)
		{
			__lines[i].fixSize();
		}
	}
	protected override string getRiderRunPrefabName(int _nbRiders, int _nbRunMax)
	{
		return BSDivItem_heatRidersPriority.GetPrefabName(_nbRiders, _nbRunMax);
	}

	//-------------------------------------------------
	// Buttons
	//-------------------------------------------------
	public override void onRunClick(int _riderIndex, int _priority) 
	{
		onPriorityClick(_riderIndex, _priority);
	}
	public void showActions(bool _show, bool _startTimer = false)
	{
		m_btnSave.SetActive(_show);
		m_btnUndo.SetActive(_show);

		// Starts counter to intercept user holds
		if(_show)
		{
			if(_startTimer)
			{
				startTimerAutoSave();
			}
		}
	}
	protected void startTimerAutoSave()
	{
		// Each new click restarts the delay, so a save is sent only after the judge stops clicking
		// for AUTOSAVE_DT seconds.
		CancelInvoke("onBtnSave");
		Invoke("onBtnSave", AUTOSAVE_DT);
	}
}
