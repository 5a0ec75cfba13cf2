/*
 * Drives a judge's play-by-play scoring screen for one heat. It has a header of rider items, a run
 * dropdown with start, stop, delete and next buttons, the list of tricks already logged in the
 * selected run, and columns of trick buttons. refreshView rebuilds the trick buttons when needed,
 * refreshes the rider header and heat status, and then picks a rider and run through initSelection
 * and selectRider. User actions do not edit the run locally: they pass through validateAction and
 * confirmation popups, then send a feed event through the network client. Selection lives in the
 * rider, run index and run-trick index fields, where -1 means nothing is selected.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BSAdminAppScoringWidget_judgePbp : BSAdminAppScoringWidget_heat
{
	public const string PREFAB_NAME = "scoringwidget_judge_pbp";

	//-------------------------------------------------
	// Members
	//-------------------------------------------------
	public GameObject m_runInfo;
	/// <summary>
	/// Dropdown options are 1-based run numbers, while the run index fields below are 0-based.
	/// </summary>
	public ISDropdown m_runSelection;
	public BSText m_runTimer;
	public GameObject m_btnStart;
	public GameObject m_btnStop;
	public GameObject m_btnDelete;
	public GameObject m_btnNext;
	public GameObject[] m_tricksColumns;
	/// <summary>
	/// Holds one list item per trick of the selected run; refreshRunPlayByPlay rebuilds it.
	/// </summary>
	public ISUIVerticalLayout m_playByPlay;
	public GameObject m_btnRemoveTrick;
	public ISUIVerticalLayout m_ridersHeaderParent;

	//-------------------------------------------------
	// Attributes
	//-------------------------------------------------
	protected BSEventMgtHeatParticipant __selectedRider = null;
	/// <summary>
	/// 0-based index of the selected run of __selectedRider, or -1 before one is chosen.
	/// </summary>
	protected int __selectedRunIndex;
	
	/// <summary>
	/// One header item per heat participant, in heat order; initHeatRidersHeader reuses them by
	/// position when the participant count is unchanged.
	/// </summary>
	protected List<BSListItem_pbpRider> __riders = new List<BSListItem_pbpRider>();
	
	/// <summary>
	/// Items are in the same order as the run's tricks, so an index here matches a run-trick index.
	/// </summary>
	protected List<BSListItem_runTrick> __runTricks = new List<BSListItem_runTrick>();
	/// <summary>
	/// Set to false while initRunInfo fills the dropdown, so onRunListChanged ignores those
	/// programmatic changes.
	/// </summary>
	protected bool __manualInput = true;
	/// <summary>
	/// Index of the highlighted trick in the selected run, or -1. While it is set, a trick button
	/// edits that trick instead of appending a new one.
	/// </summary>
	protected int __selectedRunTrickIndex = -1;
	
	/// <summary>
	/// Trick buttons across all columns; when this list is empty, refreshView rebuilds the buttons.
	/// </summary>
	protected List<BSBtnTrick> __tricks = new List<BSBtnTrick>();

	//-------------------------------------------------
	// Init
	//-------------------------------------------------
	public override BSAdminAppScoringWidget.Type getWidgetType()
	{
		return BSAdminAppScoringWidget.Type.judgePbp;
	}
	public override void refreshView(bool _newHeat)
	{
		base.refreshView(_newHeat);

		if(!isViewInit()) return;

		// Buttons are rebuilt and every selection is reset on a new heat or when no buttons exist
		// yet. Otherwise the current rider, run and trick selection survive the refresh.
		if(_newHeat || getNbTricks() == 0)
		{
			__selectedRider = null;
			__selectedRunIndex = -1;
			__selectedRunTrickIndex = -1;
			// Tricks
			string sportCode = BSDivisionObject.GetSportCodeFromDivisionId(getScoring().getIdDivision());
			List<ISSurfAtlasTrick> tricks = BSAdminApp.Instance.getTricksForSport(sportCode);
			// Sorting by category keeps each category's tricks together and sets the order in
			// which initTricks hands out category colors.
			tricks.Sort(delegate(ISSurfAtlasTrick a, ISSurfAtlasTrick b) { return a.CompareToCategory(b); });
			Dictionary<string, int> trickPoints = getScoring().getJudging().getRules().getAllTrickPoints();
			initTricks(tricks, trickPoints);
		}
		// Riders Header
		initHeatRidersHeader(getScoring().getHeat());
		// Heat Status
		updateHeatStatus(true);
		// Select Rider
		initSelection(getScoring().getHeat());
	}

	//-------------------------------------------------
	// Content
	//-------------------------------------------------
	protected void initSelection(BSEventMgtHeat _heat)
	{
		// Select Rider
		BSEventMgtHeatParticipant judgeRider = null;
		// The refreshed heat may hold new participant objects, so the previous rider is looked up
		// again by id to keep the selection on the same person.
		if(__selectedRider != null)
		{
			for(int i = 0; i < _heat.getNbParticipants(); i++)
			{
				if(_heat.getParticipant(i).getId() == __selectedRider.getId())
				{
					judgeRider = _heat.getParticipant(i);
					break;
				}
			}
		}
		// With no rider kept, the first rider with judging data and an unfinished run wins.
		// Otherwise the rider with the lowest next run index wins, earliest in heat order on ties;
		// for example, next run indices 2, 1, 1 select the second rider. Riders with empty judging
		// are skipped, so judgeRider can stay null.
		if(judgeRider == null)
		{
			int lastRunIndex = -1;
			for(int i = 0; i < _heat.getNbParticipants(); i++)
			{
				BSEventMgtHeatParticipant rider = _heat.getParticipant(i);
				if(!rider.isJudgingEmpty())
				{
					int runIndex = rider.getJudging().getRunNotFinishedIndex();
					// Rider has an unfinished run, select him
					if(runIndex >= 0)
					{
						judgeRider = rider;
						break;
					}
					// Select the rider with the fewest runs so far
					runIndex = rider.getJudging().getNextRunIndex();
					if((lastRunIndex == -1) || (runIndex < lastRunIndex))
					{
						judgeRider = rider;
						lastRunIndex = runIndex;
					}
				}
			}
		}
		selectRider(judgeRider);
	}
	public void selectRider(BSEventMgtHeatParticipant _rider)
	{
		// Selecting the same participant again keeps the chosen run and trick. Any other rider, or
		// null, clears both before a run is picked.
		bool reinitRun = true;
		if(_rider != null && __selectedRider != null && _rider.getParticipantId() == __selectedRider.getParticipantId())
		{
			reinitRun = false;
		}
		if(reinitRun)
		{
			__selectedRunIndex = -1;
			__selectedRunTrickIndex = -1;
		}
		__selectedRider = _rider;
		int nbRunMax = getScoring().getJudging().getNbRunsMax();
		int nbRunCategories = getScoring().getJudging().getNbLines();
		// Select a run
		if(__selectedRunIndex == -1 && _rider != null) __selectedRunIndex = _rider.getJudging().getRunNotFinishedIndex();
		if(__selectedRunIndex == -1 && _rider != null)
		{
			__selectedRunIndex = _rider.getJudging().getNextRunIndex();
			// Default to last available run
			if(__selectedRunIndex >= nbRunMax)
			{
				__selectedRunIndex = nbRunMax-1;
			}
		}
		// refresh UI
		selectRider(__selectedRider, __selectedRunIndex, nbRunMax, nbRunCategories);
		// The highlight is applied after the overload above rebuilds the play-by-play list,
		// because selectRunTrick indexes into __runTricks.
		selectRunTrick(__selectedRunTrickIndex);
	}
	//-------------------------------------------------
	// Actions
	//-------------------------------------------------
	public void onBtnStart()
	{
		// Only sends a run-start feed event for the selected rider and run; no field or button is
		// changed here.
		if(!getScoring().isActive())
		{
			BSAdminAppUI.GetInstance().popupInformation("judge_pbp_popup_title", "judge_pbp_popup_error_heat_not_active", null, "", true);
			return;
		}
		BSEventMgtFeedEvent feed = BSEventMgtFeedEvent.CreateRunStart(
			getScoring().getIdDivision(), getScoring().getIdRound(), getScoring().getIndexInRound(),
			__selectedRider.getIndexInHeat(), __selectedRunIndex, 0, "", "");
		BSAdminApp.Instance.network_getClient().sendMessage_feedEventAdd(feed);
	}
	public void onBtnStop()
	{
		if(!getScoring().isActive())
		{
			BSAdminAppUI.GetInstance().popupInformation("judge_pbp_popup_title", "judge_pbp_popup_error_heat_not_active", null, "", true);
			return;
		}
		// Confirm
		BSAdminAppUI.GetInstance().popupQuestion("judge_pbp_popup_title", "judge_pbp_action_confirmation_stop", delegate(bool _ok) {
			// The stop event is sent only after the judge confirms in the popup.
			if(_ok)
			{
				BSEventMgtFeedEvent feed = BSEventMgtFeedEvent.CreateRunStop(
					getScoring().getIdDivision(), getScoring().getIdRound(), getScoring().getIndexInRound(),
					__selectedRider.getIndexInHeat(), __selectedRunIndex, 0, "", "");
				BSAdminApp.Instance.network_getClient().sendMessage_feedEventAdd(feed);
			}
			return;
		}, "", false);
	}
	public void onBtnNext()
	{
		// Clear selected rider to go to next one and select a run
		__selectedRider = null;
		// Clearing the rider makes initSelection skip its keep-previous step and make its
		// automatic choice, which can land on the same rider if that rider is still the best
		// match.
		__selectedRunIndex = -1;
		// Select first rider and/or partial run
		initSelection(getScoring().getHeat());
	}
	/// <summary>
	/// Adding or editing goes ahead only when validateAction reports true.
	/// </summary>
	public void onTrickClicked(string _code)
	{
		// Show confirmation in case of replacing a run trick
		validateAction(delegate(bool _ok) {
			if(_ok)
			{
				addTrickToPlayByPlay(_code);
			}
			return;
		});
	}
	/// <summary>
	/// Checks in order that the heat is active, a rider is selected, and the selected run exists
	/// and has started. When they pass, the callback is queued through ISEventProcessor with true.
	/// A finished run needs a confirmation first; if the judge declines it, the callback is not
	/// called at all.
	/// </summary>
	protected void validateAction(Action<bool> _callback)
	{
		string error = "";
		if(getScoring().isActive())
		{
			if(__selectedRider != null)
			{
				BSEventMgtHeatRun run = __selectedRider.getJudging().getRunAt(__selectedRunIndex);
				if(run != null)
				{
					if(run.isStarted())
					{
						if(run.isFinished())
						{
							// Confirm edit after run finished
							BSAdminAppUI.GetInstance().popupQuestion(
								"judge_pbp_popup_title",
								"judge_pbp_btn_trick_error_add_after_finish", 
								delegate(bool _ok) {
									if(_ok)
									{
										ISEventProcessor.QueueEvent(_callback, true);
									}
								},
								"",
								false
							);
						}
						else
						{
							ISEventProcessor.QueueEvent(_callback, true);
						}
					}
					else
					{
						error = "judge_pbp_btn_trick_error_no_run";
					}
				}
				else
				{
					error = "judge_pbp_btn_trick_error_no_run";
				}
			}
			else
			{
				error = "judge_pbp_btn_trick_error_no_rider";
			}
		}
		else
		{
			error = "judge_pbp_popup_error_heat_not_active";
		}
		// Manage error
		if(!string.IsNullOrEmpty(error))
		{
			// Reached only when a check failed: the message is shown and the callback gets false
			// once the popup is dismissed, which every caller treats as a cancel.
			BSAdminAppUI.GetInstance().popupInformation(
				"judge_pbp_popup_title",
				error, 
				delegate(){
					ISEventProcessor.QueueEvent(_callback, false);
					return;
				},
				"",
				true
			);
		}
	}
	/// <summary>
	/// With a run trick highlighted, the clicked code replaces it after confirmation; with none
	/// highlighted, the trick is appended to the run. In both cases points come from
	/// getTrickPoints, and the event is sent only if that step succeeds.
	/// </summary>
	protected void addTrickToPlayByPlay(string _code)
	{
		// Trick selected has to be the same as the run trick. Show confirmation if it is not the same
		if(__selectedRunTrickIndex >= 0)
		{
			BSEventMgtHeatRun run = __selectedRider.getJudging().getRunAt(__selectedRunIndex);
			// If the run or the trick at the highlighted index is missing, no event is sent,
			// because appending happens only when no trick is highlighted.
			if(run != null)
			{
				BSEventMgtHeatRunTrick trick = run.getTrickAt(__selectedRunTrickIndex);
				if(trick != null)
				{
					// Clicking the button of the trick already highlighted just clears the
					// highlight without sending anything.
					if(_code == trick.getTrickId())
					{
						// Same trick code, nothing to do
						onRunTrickClicked(null);
						return;
					}
					BSAdminAppUI.GetInstance().popupQuestion(
						"judge_pbp_popup_title",
						"judge_pbp_btn_trick_error_edit_trick", 
						delegate(bool _ok) {
							if(_ok)
							{
								getTrickPoints(_code, delegate(bool _okPts, int _finalPts)
								{
									if(_okPts)
									{
										BSEventMgtFeedEvent feed = BSEventMgtFeedEvent.CreateRunEditTrick(
											getScoring().getIdDivision(), getScoring().getIdRound(), getScoring().getIndexInRound(),
											__selectedRider.getIndexInHeat(), __selectedRunIndex, 0, __selectedRunTrickIndex, _code, _finalPts);
										// Clearing the index here means the next trick click
										// appends instead of editing the same trick again.
										__selectedRunTrickIndex = -1;
										BSAdminApp.Instance.network_getClient().sendMessage_feedEventAdd(feed);
									}
									return;
								});
							}
							return;
						},
						"",
						false
					);
					return;
				}
			}
		}
		// Add a new trick
		else
		{
			getTrickPoints(_code, delegate(bool _okPts, int _finalPts)
			{
				if(_okPts)
				{
					BSEventMgtFeedEvent feed = BSEventMgtFeedEvent.CreateRunTrick(
						getScoring().getIdDivision(), getScoring().getIdRound(), getScoring().getIndexInRound(),
						__selectedRider.getIndexInHeat(), __selectedRunIndex, 0, _code, _finalPts);
					BSAdminApp.Instance.network_getClient().sendMessage_feedEventAdd(feed);
				}
				return;
			});
		}
	}
	/// <summary>
	/// Base points come from the judging rules for the code. Codes that IsNewTrick flags ask the
	/// judge for a score in a popup prefilled with those points and capped at 999; the float result
	/// is truncated, so 7.9 becomes 7, and cancelling reports false with 0. Other codes answer at
	/// once with the rule points.
	/// </summary>
	protected void getTrickPoints(string _code, Action<bool, int> _callback)
	{
		// Get trick points (ask judge for new tricks only)
		int pts = getScoring().getJudging().getTrickPoints(_code);
		if(BSEventMgtHeatRunTrick.IsNewTrick(_code))
		{
			BSAdminAppUI.GetInstance().popupInputScore(
				ISLocalization.Localize("judge_pbp_input_trick_score_field"),
				pts,
				delegate(bool _ok, int _riderIndex, float _score)
				{
					if(_ok)
					{
						_callback(true, (int)_score);
					}
					else
					{
						_callback(false, 0);
					}
					return;
				},
				999 // RunTrick should have no limit in points
			);
		}
		else
		{
			_callback(true, pts);
		}
	}

	//-------------------------------------------------
	// Refresh
	//-------------------------------------------------
	public void onRunSelected(int _runIndex)
	{
		__selectedRunIndex = _runIndex;
		// Changing run drops the trick highlight, because trick indices belong to a single run.
		__selectedRunTrickIndex = -1;
		selectRider(__selectedRider, __selectedRunIndex, getScoring().getJudging().getNbRunsMax(), getScoring().getJudging().getNbLines());
		selectRunTrick(__selectedRunTrickIndex);
	}
	public void onRunTrickClicked(BSEventMgtHeatRunTrick _runTrick)
	{
		// Clicking the highlighted trick again toggles it off. A null argument, sent after a
		// same-code trick click, also clears it.
		if(_runTrick == null)
		{
			__selectedRunTrickIndex = -1;
		}
		else if(__selectedRunTrickIndex == _runTrick.getIndex())
		{
			__selectedRunTrickIndex = -1;
		}
		else
		{
			__selectedRunTrickIndex = _runTrick.getIndex();
		}
		selectRunTrick(__selectedRunTrickIndex);
	}
	/// <summary>
	/// Works in two steps: validateAction first, then a second confirmation for cancelling the
	/// whole run, after which a score-remove event for the selected run is sent.
	/// </summary>
	public void onBtnDelete()
	{
		// Show confirmation
		validateAction(delegate(bool _ok) {
			if(_ok)
			{
				BSAdminAppUI.GetInstance().popupQuestion("judge_pbp_popup_title", "judge_pbp_action_confirmation_cancel_run", delegate(bool _okRemove) {
					if(_okRemove)
					{
						BSEventMgtFeedEvent feed = BSEventMgtFeedEvent.CreateScoreRemove(
							getScoring().getIdDivision(), getScoring().getIdRound(), getScoring().getIndexInRound(),
							__selectedRider.getIndexInHeat(), __selectedRunIndex, 0, true);
						__selectedRunTrickIndex = -1;
						BSAdminApp.Instance.network_getClient().sendMessage_feedEventAdd(feed);
					}
					return;
				}, "", false);
			}
			return;
		});
	}
	public void onBtnRemoveTrick()
	{
		// Nothing happens unless a run trick is highlighted; the remove event names that trick's
		// index within the selected run.
		if(__selectedRunTrickIndex >= 0)
		{
			// Show confirmation
			validateAction(delegate(bool _ok) {
				if(_ok)
				{
					BSAdminAppUI.GetInstance().popupQuestion("judge_pbp_popup_title", "judge_pbp_action_confirmation_remove_trick", delegate(bool _okRemove) {
						if(_okRemove)
						{
							BSEventMgtFeedEvent feed = BSEventMgtFeedEvent.CreateRunRemoveTrick(
								getScoring().getIdDivision(), getScoring().getIdRound(), getScoring().getIndexInRound(),
								__selectedRider.getIndexInHeat(), __selectedRunIndex, 0, __selectedRunTrickIndex);
							__selectedRunTrickIndex = -1;
							BSAdminApp.Instance.network_getClient().sendMessage_feedEventAdd(feed);
						}
						return;
					}, "", false);
				}
				return;
			});
		}
	}

	//-------------------------------------------------
	// Riders Header
	//-------------------------------------------------
	protected override void resetHeader()
	{
		// Destroys the layout items and forgets their components together, so __riders stays in
		// step with the layout.
		m_ridersHeaderParent.emptyLayout();
		__riders.Clear();
	}
	public int getNbTricks()
	{
		return __tricks.Count;
	}
	public override void initHeatRidersHeader(BSEventMgtHeat _item)
	{
		// Items are rebuilt only when the participant count changes. With the same count, each
		// existing item is given the participant at its position.
		if(_item.getNbParticipants() != __riders.Count)
		{
			resetHeader();
			for(int i = 0; i < _item.getNbParticipants(); i++)
			{
				GameObject newListItem = createNewListItem("list_item_pbp_rider", m_ridersHeaderParent, true, ISUIListItem.Type.item);
				if(newListItem != null)
				{
					BSListItem_pbpRider newRider = newListItem.GetComponent<BSListItem_pbpRider>();
					if(newRider != null)
					{
						BSEventMgtHeatParticipant p = _item.getParticipant(i);
						newRider.setItem<BSEventMgtHeatParticipant>(p);
						// newRider is declared inside the loop body, so each listener captures its
						// own item.
						newRider.onClick.AddListener(delegate() {
							onRiderClicked(newRider);
						});
						__riders.Add(newRider);
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < _item.getNbParticipants(); i++)
			{
				__riders[i].setItem<BSEventMgtHeatParticipant>(_item.getParticipant(i));
			}
		}
	}
	/// <summary>
	/// Every header item is told the rider. The run panel appears only if some item reports a match
	/// and the rider has judging data; otherwise it is hidden.
	/// </summary>
	public void selectRider(BSEventMgtHeatParticipant _rider, int _runToselect, int _nbRunsMax, int _nbRunCategories = 1)
	{
		bool selected = false;
		for(int i = 0; i < __riders.Count; i++)
		{
			if(__riders[i].setSelected(_rider))
			{
				selected = true;
			}
		}

		if(selected && !_rider.isJudgingEmpty())
		{
			m_runInfo.SetActive(true);
			initRunInfo(_rider, _runToselect, _nbRunsMax, _nbRunCategories);
		}
		else
		{
			m_runInfo.SetActive(false);
		}
	}

	//-------------------------------------------------
	// Runs Info
	//-------------------------------------------------
	protected void initRunInfo(BSEventMgtHeatParticipant _rider, int _runToselect, int _nbRunsMax, int _nbRunCategories = 1)
	{
		// Init Runs ( Max of NbRuns or first unfinished run )
		int nbRunsActual = _rider.getJudging().getNextRunIndex() + _nbRunCategories;
		if(nbRunsActual > _nbRunsMax)
		{
			nbRunsActual = _nbRunsMax;
		}
		// The guard flag is off while the dropdown is filled, so its change callback does not
		// reselect a run. setValue turns the 0-based run index into the 1-based label.
		__manualInput = false;
		m_runSelection.initOptionsForInterval(1, nbRunsActual);
		m_runSelection.setValue((_runToselect+1)+"");
		__manualInput = true;
		// Init Buttons
		bool showStart = true;
		bool showStop = false;
		bool showDelete = false;
		bool showNext = false;
		bool showTimer = false;
		BSEventMgtHeatRun run = _rider.getJudging().getRunAt(_runToselect);
		if(run != null && run.isStarted())
		{
			showStart = false;
			showDelete = true;

			if(run.isFinished())
			{
				showNext = false;
			}
			else
			{
				showStop = true;
			}
		}
		// Init play by play
		refreshRunPlayByPlay(run);
		// Activate / Deactivate Buttons
		m_btnStart.SetActive(showStart);
		m_btnStop.SetActive(showStop);
		m_btnDelete.SetActive(showDelete);
		m_btnNext.SetActive(showNext);
		m_runTimer.gameObject.SetActive(showTimer);
	}
	/// <summary>
	/// Rebuilds the list from the run's tricks and hides the remove button, since any earlier
	/// highlight points at items being destroyed. A null run leaves the list empty.
	/// </summary>
	protected void refreshRunPlayByPlay(BSEventMgtHeatRun _run)
	{
		// Clear play by play
		m_playByPlay.emptyLayout();
		m_btnRemoveTrick.SetActive(false);
		__runTricks.Clear();
		// Add tricks
		if(_run != null)
		{
			List<BSEventMgtHeatRunTrick> runTricks = _run.getTricks();
			for(int i = 0; i < runTricks.Count; i++)
			{
				GameObject newGo = createNewListItem("list_item_runtrick", m_playByPlay, true, ISUIListItem.Type.item);
				if(newGo != null)
				{
					BSListItem_runTrick li = newGo.GetComponent<BSListItem_runTrick>();
					if(li != null)
					{
						// Copying the element into a loop-body local gives each click listener its
						// own trick; capturing i would see its final value.
						BSEventMgtHeatRunTrick trickBuf = runTricks[i];
						li.setItem<BSEventMgtHeatRunTrick>(trickBuf);
						li.onClick.AddListener(delegate() {
							onRunTrickClicked(trickBuf);
						});
						__runTricks.Add(li);
					}
				}
			}
		}
	}

	//-------------------------------------------------
	// Input fields
	//-------------------------------------------------
	public void onRunListChanged(int _index)
	{
		// Skips changes made by initRunInfo. The index argument is ignored, and the dropdown's
		// 1-based value is read and made 0-based instead.
		if(!__manualInput) return;

		int logicalValue = m_runSelection.getValueToInt()-1;
		onRunSelected(logicalValue);
	}

	//-------------------------------------------------
	// Rider item is clicked
	//-------------------------------------------------
	public void onRiderClicked(BSListItem_pbpRider _rider)
	{
		// The item is cast with as, so an item that is not a participant selects null and hides
		// the run panel.
		selectRider(_rider.getItem() as BSEventMgtHeatParticipant);
	}
	
	//-------------------------------------------------
	// Buttons Tricks
	//-------------------------------------------------
	public void initTricks(List<ISSurfAtlasTrick> _tricks, Dictionary<string, int> _pts)
	{
		// Find max column count
		// Always one more line for "ride" and 3 for Crash, 360 and Air
		const int NB_BUTTONS_STATIC = 4;
		// Lines per column count the tricks plus the four fixed buttons. For example, 10 tricks in
		// 3 columns give ceil(14/3) = 5 lines: tricks fill columns 0 and 1, and the four fixed
		// buttons are appended to column 1.
		int nbColumns = m_tricksColumns.Length;
		int nbLines = Mathf.CeilToInt((float)(_tricks.Count+NB_BUTTONS_STATIC) / (float)nbColumns);

		// Colors tricks
		string[] colors = new string[]{
			"jersey_blue",
			"jersey_black",
			"jersey_teal",
			"jersey_pink",
			"jersey_gold"
		};
		// Categories get colors in order of first appearance; from the sixth category on, they all
		// reuse the last color.
		Dictionary<string, string> trickColors = new Dictionary<string, string>();
		for(int i = 0; i < _tricks.Count; i++)
		{
			string category = _tricks[i].getCategory();
			if(!trickColors.ContainsKey(category))
			{
				int index = trickColors.Count;
				if(index >= colors.Length)
				{
					index = colors.Length-1;
				}
				trickColors.Add(category, colors[index]);
			}
		}

		// Empty columns
		__tricks.Clear();
		for(int i = 0; i < m_tricksColumns.Length; i++)
		{
			ISUnityUtils.DestroyChildren(m_tricksColumns[i]);
		}
		// With no tricks the fixed buttons are not added either, so getNbTricks stays 0 and the
		// next refreshView rebuilds again.
		if(_tricks.Count == 0) return;

		// Fill columns
		int indexColumn = 0;
		int indexTrick = 0;
		// Each pass of the outer loop fills one column with up to nbLines tricks.
		for(; indexTrick < _tricks.Count;)
		{
			for(int j = 0; j < nbLines; j++)
			{
				if(indexTrick < _tricks.Count)
				{
					// Default trick
					string code = _tricks[indexTrick].getCode();
					string name = BSApp.GetTrickName(code);
					string category = _tricks[indexTrick].getCategory();
					// Popup points if available
					if(_pts.ContainsKey(code))
					{
						name += " (+" + _pts[code] + ")";
					}
					addTrick(indexColumn, code, name, trickColors[category]);
					indexTrick++;
				}
			}
			indexColumn++;
		}
		
		// Add ride
		string ptsRide = _pts.ContainsKey("__new_1__") ? " (+" + _pts["__new_1__"] + ")" : "";
		// The four fixed codes go into the last column that received tricks, each with its rule
		// points appended when the rules define them.
		addTrick(indexColumn-1, "__new_1__", BSApp.GetTrickName("__new_1__")+ptsRide, "jersey_orange");
		string pts360 = _pts.ContainsKey("__new_2__") ? " (+" + _pts["__new_2__"] + ")" : "";
		addTrick(indexColumn-1, "__new_2__", BSApp.GetTrickName("__new_2__")+pts360, "jersey_orange");
		string air_1080plus = _pts.ContainsKey("__new_3__") ? " (+" + _pts["__new_3__"] + ")" : "";
		addTrick(indexColumn-1, "__new_3__", BSApp.GetTrickName("__new_3__")+air_1080plus, "jersey_orange");
		string crash = _pts.ContainsKey("__crash__") ? " (+" + _pts["__crash__"] + ")" : "";
		addTrick(indexColumn-1, "__crash__", BSApp.GetTrickName("__crash__")+crash, "jersey_red");
	}
	/// <summary>
	/// Column indices out of range are ignored. The listener captures the _code parameter, so each
	/// button reports its own code to onTrickClicked.
	/// </summary>
	protected void addTrick(int _column, string _code, string _name, string _color = "black")
	{
		if(_column < 0 || _column >= m_tricksColumns.Length) return;

		GameObject newGo = ISUIController.Instance.createGameObject("btn_trick", ISUIController.PrefabType.Widget, m_tricksColumns[_column]);
		if(newGo != null)
		{
			BSBtnTrick btnTrick = newGo.GetComponent<BSBtnTrick>();
			if(btnTrick != null)
			{
				btnTrick.setTrick(_code, _name, _color);
				btnTrick.onClick.AddListener(delegate() {
					onTrickClicked(_code);
				});
				__tricks.Add(btnTrick);
			}
		}
	}
	/// <summary>
	/// Highlights the play-by-play item at the index and shows the remove button only if the index
	/// falls within the list. An index of -1 or past the end highlights nothing and passes an empty
	/// code on.
	/// </summary>
	public void selectRunTrick(int _runTrickIndex)
	{
		// Show delete button
		m_btnRemoveTrick.SetActive(false);
		// Select Run Trick
		string trickCode = "";
		for(int i = 0; i < __runTricks.Count; i++)
		{
			__runTricks[i].highlight(i == _runTrickIndex);
			if(i == _runTrickIndex)
			{
				trickCode = (__runTricks[i].getItem() as BSEventMgtHeatRunTrick).getTrickId();
				m_btnRemoveTrick.SetActive(true);
			}
		}
		// Select Trick Button ( if selected )
		selectBtnTrick(trickCode);
	}
	/// <summary>
	/// Every trick button is given the same code through setSelected.
	/// </summary>
	protected void selectBtnTrick(string _code)
	{
		for(int i = 0; i < __tricks.Count; i++)
		{
			__tricks[i].setSelected(_code);
		}
	}
}
