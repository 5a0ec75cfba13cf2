/*
 * Runs the operator screen for a two-sided bvaldador heat, wiring participant panels, a play
 * builder and a play feed to a BSAdminAppScoringCtrlOperator that receives every score,
 * possession, play and lineup action. Awake registers the callbacks and opens the plays view. Each
 * refreshView reads the current heat, records which participant holds possession, and chooses
 * between the start button and the menu. Feed items open popups that edit or remove a play through
 * the same controller. At any time only one of the play builder and the feed is visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
* Widget to display heat detail in EventMgt.
*
* The prefab name for this widget is "scoringwidget_bvaldador_operator".
*/
public class BSAdminAppScoringWidget_bvaldadorOperator : BSAdminAppScoringWidget_operator
{
	public const string PREFAB_NAME = "scoringwidget_bvaldador_operator";

	/// <summary>
	/// View keys compared in showView; the plays view shows the builder and the edit button, and
	/// the feed view shows the feed and the back button.
	/// </summary>
	protected const string VIEW_PLAYS = "plays";
	protected const string VIEW_FEED = "feed";

	// ui
	public BSBvaldaDorParticipantInfo[] m_participants;
	public GameObject m_menu;
	public GameObject m_btnEditPlays;
	public GameObject m_btnBack;
	public BSPlayBuilder m_playBuilder;
	public BSDivItem_heatPlays m_feed;
	public GameObject m_btnStart;
	public GameObject m_btnSwitchPossession;



	// ********************************************************** //
	// SCORING
	// ********************************************************** //
	public override BSAdminAppScoringWidget.Type getWidgetType()
	{
		return BSAdminAppScoringWidget.Type.bvaldadorOperator;
	}
	protected override BSAdminAppScoringCtrl createScoring()
	{
		return new BSAdminAppScoringCtrlOperator(this, BSAdminApp.Instance, BSAdminAppUI.GetInstance());
	}

	public override bool isBvaldador()
	{
		return true;
	}
	public override void Awake()
	{
		base.Awake();
		// The callbacks must be registered before showView(VIEW_PLAYS) below, because that call
		// makes the builder cancel its current play.
		m_playBuilder.initCallbacks(
			onBtnScoreAdd
			, onNewPlay
			, onBtnPossessionSet
			, onBtnPossessionReset
			, showMenu
		);
		m_feed.setCallback(onPlayItemClicked);

		for (int i = 0; i < m_participants.Length; i++)
		{
			// Each panel receives its index i, so its callbacks report which side acted, and the
			// controller actions take that index.
			m_participants[i].init(i
				, onEditLineup
				, onBtnScoreAdd
				, onBtnPossessionSet
				, onBtnTool
			);
		}

		showView(VIEW_PLAYS);
	}
	public override void reset()
	{
		base.reset();

		for (int i = 0; i < m_participants.Length; i++)
		{
			m_participants[i].reset();
		}
	}

	/*
	* Refresh only the data, with the current heat chosen.
	*/
	public override void refreshView(bool _newHeat)
	{
		base.refreshView(_newHeat);

		if (!isViewInit())
		{
			// view not ready
			return;
		}

		BSEventMgtHeat item = getScoring().getHeat();

		if (_newHeat)
		{
			m_playBuilder.setHeat(item);
			m_feed.setItem(item);
		}

		bool showStart = false;

		// participants
		bool showSwitchPossession = false;
		// Reset on every refresh so onBtnSwitchPossession never uses an index left over from an
		// earlier heat, or from a heat that is now null or inactive.
		__participantWithPossession = -1;
		if (item != null)
		{
			bool heatActive = item.isActive();

			List<BSEventMgtHeatParticipant> participants = item.getParticipants();
			int inputLevel = item.getBvaldador().getInputLevel();
			BSApp.Sport sport = item.getSport();

			// Possession is only tracked for an active heat at input level 0 or 1; at any other
			// level the switch button stays hidden and the index stays -1.
			if (heatActive
				&& inputLevel <= 1
			)
			{

				// If several participants report possession, the last one in the list wins.
				for (int i = 0; i < participants.Count; i++)
				{
					if (participants[i] == null
						|| participants[i].isUserEmpty()
						|| participants[i].isBvaldaDorEmpty()
						|| !participants[i].getBvaldaDor().hasPossession()
					)
						continue;

					showSwitchPossession = true;
					__participantWithPossession = i;
				}
			}

			for (int i = 0; i < m_participants.Length; i++)
			{
				BSEventMgtHeatParticipant participant = null;
				if (i < participants.Count)
				{
					participant = participants[i];
				}
				// Panels beyond the participant count get null. The last argument is true only
				// when nobody holds possession.
				m_participants[i].refresh(heatActive, participant, inputLevel, sport, !showSwitchPossession);
			}

			m_playBuilder.refreshStatus(item, heatActive);

			// The start button shows only for an existing, inactive heat. The menu below is shown
			// exactly when start is hidden, so with no heat the menu is visible.
			showStart = !heatActive;
		}

		if (m_btnStart != null)
			m_btnStart.SetActive(showStart);

		showMenu(!showStart);

		if (m_btnSwitchPossession != null)
			m_btnSwitchPossession.SetActive(showSwitchPossession);
	}


	// *************************** //
	public void showMenu(bool _show)
	{
		if (m_menu != null)
			m_menu.SetActive(_show);
	}


	// ********************************************************** //
	// ON CLICK
	// ********************************************************** //
	public void onBtnTool(int _index, string _action)
	{
		showView(VIEW_PLAYS);

		m_playBuilder.openPlayFromTool(_index, _action);
	}

	public void onBtnPossessionSet(int _index, DateTime _dateAction)
	{
		getScoring().actionBvaldadorSetPossession(_index, _dateAction);
	}
	public void onBtnPossessionReset(DateTime _dateAction)
	{
		getScoring().actionBvaldadorResetPossession(_dateAction);
	}

	public void onBtnScoreAdd(int _index, int _points, DateTime _dateAction)
	{
		getScoring().actionBvaldadorAddPts(_index, _points, _dateAction);
	}
	public void onNewPlay(int _index, string _playId, string _moreParams, DateTime _dateAction, bool _linkWithPrevious)
	{
		getScoring().actionBvaldadorAddPlay(_index, _playId, _moreParams, _dateAction, _linkWithPrevious);
	}

	public void onEditLineup(int _index)
	{
		getScoring().manageTeamLineUp(_index);
	}
	public void onBtnStart()
	{
		// Maps the level to a label: 0 is advanced, 1 is intermediate and any other value is
		// basic. The heat starts with that level only after the popup is confirmed.
		int inputLevel = m_playBuilder.getInputLevelFromLineup();

		string level = "headjudge_bvaldador_input_level_btn_basic";
		if(inputLevel == 1)
		{
			level = "headjudge_bvaldador_input_level_btn_intermediate";
		}
		else if(inputLevel == 0)
		{
			level = "headjudge_bvaldador_input_level_btn_advanced";
		}
		// The localized level label replaces the "%v" marker in the question text.
		string text = ISLocalization.LocalizeAndReplace("headjudge_scoring_popup_startgame_question", ISLocalization.Localize(level), "%v");

		BSAdminAppUI.GetInstance().popupQuestion("headjudge_scoring_popup_startgame_title", text
			, (bool _ok) => {
				if (_ok)
				{
					getScoring().startHeat(inputLevel);
				}
			}
		);
	}
	public void onBtnSwitchPossession()
	{
		if(__participantWithPossession >= 0)
		{
			// Assumes two sides: index 0 becomes 1 and index 1 becomes 0.
			getScoring().actionBvaldadorSetPossession(1 - __participantWithPossession, DateTime.UtcNow);

			m_playBuilder.resetStatus(BSPlayBuilder.Status.action, false);
		}
	}
	protected int __participantWithPossession = -1;

	public void onBtnPlays()
	{
		showView(VIEW_PLAYS);
	}
	public void onBtnFeed()
	{
		showView(VIEW_FEED);
	}

	protected void showView(string _view)
	{
		// Opening the plays view cancels any play the builder has in progress.
		if(_view == VIEW_PLAYS)
		{
			m_playBuilder.onBtnCancel();
		}
		m_btnEditPlays.SetActive(_view == VIEW_PLAYS);
		m_playBuilder.gameObject.SetActive(_view == VIEW_PLAYS);

		m_btnBack.SetActive(_view == VIEW_FEED);
		m_feed.gameObject.SetActive(_view == VIEW_FEED);
	}

	protected const string ACTION_PLAY_EDIT = "edit";
	protected const string ACTION_PLAY_REPLACE = "replace";
	protected const string ACTION_PLAY_REMOVE = "remove";
	public void onPlayItemClicked(BSEventMgtHeatPlay _item)
	{
		Dictionary<string, string> actions = new Dictionary<string, string>();
		actions.Add(ACTION_PLAY_EDIT, ISLocalization.Localize("headjudge_scoring_popup_manageplay_action_edit"));
		actions.Add(ACTION_PLAY_REMOVE, ISLocalization.Localize("headjudge_scoring_popup_manageplay_action_remove"));
		// The dropdown offers only edit and remove; the callback dispatches on the chosen key.
		BSAppUI.GetInstance().popupInputDropDown("headjudge_scoring_popup_manageplay_title", "headjudge_scoring_popup_manageplay_action", actions, ""
			, (bool _okAction, string _action) =>
			{
				if (_okAction)
				{
					if(_action == ACTION_PLAY_EDIT)
					{
						onPlayItemClicked_edit(_item);
					}
					else if(_action == ACTION_PLAY_REPLACE)
					{
						onPlayItemClicked_replace(_item);
					}
					else if(_action == ACTION_PLAY_REMOVE)
					{
						onPlayItemClicked_remove(_item);
					}
					
				}
			}
			, false
			, false
		);
		
	}
	protected void onPlayItemClicked_replace(BSEventMgtHeatPlay _item)
	{
		Debug.LogError("Replace");
	}
	protected void onPlayItemClicked_remove(BSEventMgtHeatPlay _item)
	{
		BSAppUI.GetInstance().popupQuestion("headjudge_scoring_popup_manageplay_title", "headjudge_scoring_popup_manageplay_confirmation_remove"
			, (bool _okConfirm) =>
			{
				if(_okConfirm)
				{
					// The point value is looked up from the play id and passed to the removal
					// action together with the team index and source id.
					int points = BSEventMgtHeatPlayConstants.GetPtsForPlay(_item.getId());
					getScoring().actionBvaldadorRemovePlay(_item.getTeamIndex(), _item.getSourceId(), points);
				}
			}
		);
	}
	protected void onPlayItemClicked_edit(BSEventMgtHeatPlay _item)
	{
		// The builder temporarily replaces the feed. The callback restores the feed whether the
		// edit is confirmed or cancelled.
		m_playBuilder.gameObject.SetActive(true);
		m_feed.gameObject.SetActive(false);
		m_playBuilder.editPlay(_item.getTeamIndex(), _item
			, (bool _ok, string _newParams) =>
			{
				if (_ok)
				{
					string oldParams = _item.getParams();
					// A confirmation and an edit action are sent only when the params actually
					// changed; otherwise the view just returns to the feed.
					if(oldParams != _newParams)
					{
						BSAppUI.GetInstance().popupQuestion("headjudge_scoring_popup_manageplay_title", "headjudge_scoring_popup_manageplay_confirmation_edit"
							, (bool _okConfirm) =>
							{
								if(_okConfirm)
								{
									Debug.LogError("Old = " + oldParams + ", new = " + _newParams);
									getScoring().actionBvaldadorEditPlay(_item.getTeamIndex(), _item.getId(), _newParams, _item.getScores(), _item.getLinkedId(), _item.getSourceId());
								}
							}
						);
					}
				}

				m_playBuilder.gameObject.SetActive(false);
				m_feed.gameObject.SetActive(true);
			}
		);
	}

}
