/*
 * Runs a step-by-step wizard that turns judge taps into one recorded play: a play, up to two extra
 * values, up to three players and up to three court locations, reported through callbacks. setHeat
 * connects the child selectors to onPlayClicked, onInputValueConfirmed(2), onPlayerClicked and
 * onLocationClicked. Each of these stores a value in the shared fields and calls changeStatus,
 * which sets __status and lets updateUIFromStatus show the matching selector or skip ahead. A play
 * reaching finish goes to finishPlay, which reports it, may chain a follow-up play, then resets.
 * initCallbacks must run before the first setHeat, because its reset redraws the UI and calls
 * __callbackShowMenu without a null check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BSPlayBuilder : MonoBehaviour
{	
	public GameObject m_currentPlay;
	public BSPlayBuilder_lineup m_lineup;
    public BSPlayBuilder_playSelector m_playSelector;
    public BSPlayBuilder_playerSelector m_playerSelector;
	public BSPlayBuilder_locationSelector m_locationSelector;
	public BSPlayBuilder_inputSelector m_inputSelector;
	public BSText m_statusLbl;
	public GameObject m_statusBtnPrevious;
	public BSTextButton m_statusBtnCancel;

	/// <summary>
	/// Steps in forward order; a step a play does not need is skipped by updateUIFromStatus,
	/// sometimes jumping past several later steps at once.
	/// </summary>
	public enum Status
	{
		unknown 	= 0,
		notactive 	= 1,
		action 		= 2,
		inputvalue 	= 3,
        inputvalue2 = 4,
		player_1 	= 5,
		player_2 	= 6,
		player_3 	= 7,
		location_1 	= 8,
		location_2 	= 9,
		location_3 	= 10,
		finish 		= 11
	};

	/// <summary>
	/// Detail level: 0 advanced, 1 intermediate, 2 basic, matching the lineup buttons and the
	/// isLevel checks.
	/// </summary>
	protected int __inputLevel;
	protected bool __isEditMode;
	/// <summary>
	/// Set by onBtnPrevious and cleared by every forward handler; while it is set,
	/// canAutoSelectPlayer returns false.
	/// </summary>
	protected bool __comingFromPrevious;
	protected Status __status;
	/// <summary>
	/// True while a follow-up play chained by finishPlay is being entered; __linkWithPreviousAction
	/// then holds a possession action that is applied when the chain ends, is cancelled, or is
	/// backed out of at its first step.
	/// </summary>
	protected bool __linkWithPrevious;
	protected int __linkWithPreviousAction;
	protected BSPlayConfiguration __play;
	protected DateTime __playTime = DateTime.MinValue;
	protected int __period;
	protected int __periodTime;
	/// <summary>
	/// Team index 0 or 1 credited with the play, or -1 when no play is in progress.
	/// </summary>
	protected int __participantIndex = -1;
	protected string __playerId1 = "";
	protected string __playerId2 = "";
	protected string __playerId3 = "";
    protected string __location1 = "";
    protected string __location2 = "";
    protected string __location3 = "";
    protected string __addValue1 = "";
    protected string __addValue2 = "";
    /// <summary>
    /// One flag per participant, filled by refreshPossession from the heat.
    /// </summary>
    protected bool[] __possession = new bool[2];
	protected Action<int, int, DateTime> __callbackPts;
    protected Action<int, string, string, DateTime, bool> __callbackPlay;
	protected Action<int, DateTime> __callbackPossessionSet;
	protected Action<DateTime> __callbackPossessionReset;
    protected Action<bool> __callbackShowMenu;
    protected Action<bool, string> __callbackEdit;



    /// <summary>
    /// Stores the outer handlers: points, finished play, possession set to a team, possession
    /// reset, and menu visibility.
    /// </summary>
    public void initCallbacks(Action<int, int, DateTime> _callbackPts,
                              Action<int, string, string, DateTime, bool> _callbackPlay,
                              Action<int, DateTime> _callbackPossession,
                              Action<DateTime> _callbackPossessionReset,
                              Action<bool> _showMenu)
    {
        __callbackPts = _callbackPts;
        __callbackPlay = _callbackPlay;
        __callbackPossessionSet = _callbackPossession;
        __callbackPossessionReset = _callbackPossessionReset;
        __callbackShowMenu = _showMenu;
    }

    /// <summary>
    /// The play selector receives __callbackPossessionSet directly, so possession taps there go to
    /// the owner without passing through this class; the method ends by resetting to notactive.
    /// </summary>
    public void setHeat(BSEventMgtHeat _heat)
    {
		__inputLevel = _heat.getBvaldador().getInputLevel();
        m_lineup.setHeat(_heat, onDemoInputLevelChanged);
        m_playSelector.setHeat(_heat, onPlayClicked, __callbackPossessionSet);
		m_playerSelector.setHeat(_heat, onPlayerClicked);
		m_locationSelector.setCallback(onLocationClicked);
		refreshPossession(_heat);
		resetStatus();
    }

    public void onDemoInputLevelChanged(int _level)
    {
        __inputLevel = _level;
        bool[] possession = { true, false };
        m_playSelector.show(true, __inputLevel, possession);
    }

	public int getInputLevelFromLineup()
	{
		__inputLevel = m_lineup.getInputLevel();
		return __inputLevel;
	}

	public void refreshStatus(BSEventMgtHeat _heat, bool _active)
	{
        refreshPossession(_heat);
        if (!_active)
        {
            resetStatus(Status.notactive, true);
            return;
        } 
		if (__status == Status.notactive)
		{
			changeStatus(Status.action);
            return;
        }

        if (__status == Status.action)
        {
            changeStatus(Status.action, true);
            return;
        }
    }

    protected void refreshPossession(BSEventMgtHeat _heat)
	{
		for (int i = 0; i < __possession.Length; i++)
		{
			bool possession = false;
			BSEventMgtHeatParticipant participant = _heat.getParticipant(i);
			// A participant that is missing, has no user, or has an empty bvaldador counts as not
			// holding possession.
			if (participant != null && !participant.isUserEmpty() && !participant.isBvaldaDorEmpty())
				possession = participant.getBvaldaDor().hasPossession();
			__possession[i] = possession;
		}
	}

	protected bool possessionIsSet()
	{
		for (int i = 0; i < __possession.Length; i++)
		{
			if (__possession[i])
				return true;
		}
		return false;
	}

	/// <summary>
	/// Clears every per-play field except __comingFromPrevious and __linkWithPreviousAction;
	/// without _force, nothing is redrawn if the status is unchanged.
	/// </summary>
	public void resetStatus(Status _status = Status.notactive, 
                            bool _force = false)
	{
		__isEditMode = false;
		__play = null;
		__linkWithPrevious = false;
		__playTime = DateTime.MinValue;
		__participantIndex = -1;
		__playerId1 = "";
		__playerId2 = "";
		__playerId3 = "";
        __location1 = "";
        __location2 = "";
		__location3 = "";
		__period = 0;
		__periodTime = 0;
        __addValue1 = "";
        __addValue2 = "";
        changeStatus(_status, _force);
	}

    protected bool isLevelAdvanced()
    {
        return __inputLevel == 0;

    }

    /// <summary>
    /// Smaller levels are more detailed, so this is true at advanced too; at level 1, location 1 is
    /// asked but locations 2 and 3 are not.
    /// </summary>
    protected bool isLevelIntermediate()
    {
        return __inputLevel <= 1;

    }

    protected bool isLevelBasic()
    {
        return __inputLevel == 2;
    }

    protected void loadInputSelector(BSSports.AdditionalInputValue _valueToInput, int _index)
    {
        // An index of 2 selects the second value and its handler, and any other index selects the
        // first.
        string value = _index == 2 ? __addValue2 : __addValue1;
        Action<string> action = onInputValueConfirmed;
        if (_index == 2) action = onInputValueConfirmed2;
        // Enum names containing "number_" get an integer field; the others get a dropdown whose
        // keys are the allowed values and whose labels are localization keys built from the enum
        // name and value. Duplicate values would make Dictionary.Add throw.
        if (_valueToInput.ToString().Contains("number_"))
        {
            m_inputSelector.inputNumber("common_play_input_" + _valueToInput.ToString(), action, value);
            m_inputSelector.show(true);
            return;
        }
        List<string> values = BSSports.GetPlayInputValues(_valueToInput);
        Dictionary<string, string> dico = new Dictionary<string, string>();
        for (int i = 0; i < values.Count; i++)
        {
            dico.Add(values[i], "common_play_inputvalue_" + _valueToInput.ToString() + "_" + values[i]);
        }
        m_inputSelector.inputList("common_play_input_" + _valueToInput.ToString(), dico, action, value);
        m_inputSelector.show(true);
    }

    protected bool currentPlayIsReserved()
    {
        return (__play != null && __play.isReserved());
    }

    /// <summary>
    /// Hides every selector first, then shows only the one for __status. A step that is not needed
    /// calls changeStatus for the next step, which re-enters this method, so one call can cascade
    /// through several steps into finishPlay. previous and cancel control the status-bar buttons.
    /// </summary>
    protected void updateUIFromStatus()
	{
		bool previous = true;
        bool cancel = true;
        m_lineup.show(false);
		m_currentPlay.SetActive(false);
		m_inputSelector.show(false);
        m_playSelector.show(false, __inputLevel, __possession);
        m_playerSelector.show(false, "empty", "", -1, "");
		m_locationSelector.show(false, BSSports.CourtLocation.empty);

		if (__status == Status.notactive)
		{
            previous = false;
            cancel = false;
            m_lineup.show(true);
            onDemoInputLevelChanged(__inputLevel);
            refreshStatus(previous, cancel);
			return;
		}

		m_currentPlay.SetActive(true);

		if (__status == Status.action)
		{
			previous = false;
			cancel = false;
            refreshStatus(previous, cancel);
            m_playSelector.show(true, __inputLevel, __possession);
			return;
		}

        if (__status == Status.inputvalue)
        {
            BSSports.AdditionalInputValue inputValue = __play.getValueToInput(1);
            if (inputValue != BSSports.AdditionalInputValue.none)
            {
                // Extra values are asked only at advanced level or for reserved plays; otherwise
                // both are skipped and the wizard goes straight to player_1, even when a second
                // value is defined.
                if (isLevelAdvanced() || currentPlayIsReserved())
                {
                    refreshStatus(previous, cancel);
                    loadInputSelector(inputValue, 1);
                    return;
                }
            }
            changeStatus(Status.player_1);
            return;
        }

        if (__status == Status.inputvalue2)
        {
            BSSports.AdditionalInputValue inputValue = __play.getValueToInput(2);
            if (inputValue != BSSports.AdditionalInputValue.none)
            {
                if (isLevelAdvanced() || currentPlayIsReserved())
                {
                    refreshStatus(previous, cancel);
                    loadInputSelector(inputValue, 2);
                    return;
                }
            }
            changeStatus(Status.player_1);
            return;
        }

        if (__status == Status.player_1)
		{
            // At this step Previous is shown only once a first extra value has been entered.
            previous = !ISString.IsEmpty(__addValue1);
			string playerRequirement = __play.getPlayer1Requirement();
			string playerLabel = __play.getPlayer1Lbl();
			// "empty" means the play needs no such player; skipping player_1 jumps to location_1,
			// so players 2 and 3 are not asked either.
			if (playerRequirement != "empty")
			{
                refreshStatus(previous, cancel);
                m_playerSelector.show(true, playerRequirement, playerLabel, 
                                      __participantIndex, __playerId1, canAutoSelectPlayer());
                return;
			}
			changeStatus(Status.location_1);
			return;
		}

		if (__status == Status.player_2)
		{
			string playerRequirement = __play.getPlayer2Requirement();
			string playerLabel = __play.getPlayer2Lbl();
			if (playerRequirement != "empty")
			{
                refreshStatus(previous, cancel);
                m_playerSelector.show(true, playerRequirement, playerLabel,
                                        __participantIndex, __playerId2, canAutoSelectPlayer());
                return;
			}
            // Skipping player_2 also skips player_3.
            changeStatus(Status.location_1);
            return;
		}

		if (__status == Status.player_3)
		{
			string playerRequirement = __play.getPlayer3Requirement();
			string playerLabel = __play.getPlayer3Lbl();
			if (playerRequirement != "empty")
			{
                refreshStatus(previous, cancel);
                m_playerSelector.show(true, playerRequirement, playerLabel,
                                         __participantIndex, __playerId3, canAutoSelectPlayer());
                return;
			}
            changeStatus(Status.location_1);
            return;
		}

		if (__status == Status.location_1)
		{
			// We check if we're supposed to enter location 1
			BSSports.CourtLocation courtType = __play.getLocationRequirement(1);
			// Location 1 needs intermediate or advanced level, while locations 2 and 3 need
			// advanced. Skipping any location finishes the play, so the later locations are never
			// asked.
			if (courtType != BSSports.CourtLocation.empty && isLevelIntermediate())
			{
                refreshStatus(previous, cancel);
                m_locationSelector.show(true, courtType, __location1);
				return;
			}
			changeStatus(Status.finish);
			return;
		}

		if (__status == Status.location_2)
		{
			// We check if we're supposed to enter location 2
			BSSports.CourtLocation courtType = __play.getLocationRequirement(2);
			if (courtType != BSSports.CourtLocation.empty && isLevelAdvanced())
			{
                refreshStatus(previous, cancel);
                m_locationSelector.show(true, courtType, __location2);
				return;
			}
			changeStatus(Status.finish);
			return;
		}

		if (__status == Status.location_3)
		{
			// We check if we're supposed to enter location 3
			BSSports.CourtLocation courtType = __play.getLocationRequirement(3);
			if (courtType != BSSports.CourtLocation.empty && isLevelAdvanced())
			{
                refreshStatus(previous, cancel);
                m_locationSelector.show(true, courtType, __location3);
				return;
			}
			changeStatus(Status.finish);
			return;
		}

		if (__status == Status.finish)
		{
			finishPlay();
			return;
		}
	}

    protected bool canAutoSelectPlayer()
    {
        // Auto select if not linked and not from previous
        bool ret = true;
        if (__linkWithPrevious || __comingFromPrevious) ret = false;
        return ret;
    }


	/// <summary>
	/// The outer menu is shown exactly when Cancel is hidden, that is in notactive and action. For
	/// a chained play, the Cancel label carries the localized name of the current play in place of
	/// %v.
	/// </summary>
	protected void refreshStatus(bool _previous, bool _cancel)
	{
        __callbackShowMenu(!_cancel);
		m_statusLbl.setText(buildStatusLbl(), false);
		m_statusBtnPrevious.SetActive(_previous);
		m_statusBtnCancel.gameObject.SetActive(_cancel);
		if (_cancel)
		{
            string cancelKey = "headjudge_bvaldador_play_builder_btn_cancel";
			if (__linkWithPrevious && __play != null)
            {
                cancelKey = ISLocalization.LocalizeAndReplace("headjudge_bvaldador_play_builder_btn_cancel_withplay",
                                                              ISLocalization.Localize(__play.getTrCode()),
                                                              "%v");
			}
            m_statusBtnCancel.setText(cancelKey);
		}
	}

	/// <summary>
	/// Builds the status-bar text: the play's localized name followed by the names of players
	/// already required by earlier steps. For example, at player_3 with players 1 and 2 required
	/// and player 1 id "x:12:7", it reads "&lt;play&gt;, #7 &lt;name&gt;, &lt;player 2 name&gt;",
	/// or n/a when an id is empty.
	/// </summary>
	protected string buildStatusLbl()
	{
		string ret = "";

		if (__status == Status.notactive)
		{
			ret = ISLocalization.Localize("headjudge_bvaldador_play_builder_lbl_notactive");
			return ret;
		}

		if (__status == Status.action)
		{
            bool possessionProblem = false;
            // At basic level the possession prompt is never shown.
            if (isLevelIntermediate())
                possessionProblem = !possessionIsSet();
            if (possessionProblem)
            {
				ret = ISLocalization.Localize("headjudge_bvaldador_play_builder_lbl_choose_possession");
			} else {
				ret = ISLocalization.Localize("headjudge_bvaldador_play_builder_lbl_action");
			}
			return ret;
		}

        if ((__status == Status.inputvalue) || (__status == Status.inputvalue2))
        {
				ret = ISLocalization.Localize(__play.getTrCode());
			return ret;
		}

		if (__status == Status.player_1)
		{
			ret = ISLocalization.Localize(__play.getTrCode());
			return ret;
		}

		if (__status == Status.player_2)
		{
			ret = ISLocalization.Localize(__play.getTrCode());
			if (__play.getPlayer1Requirement() != "empty")
                ret += ", " + GetPlayerName(__playerId1, false, true);
			return ret;
		}

		if (__status == Status.player_3)
		{
			ret = ISLocalization.Localize(__play.getTrCode());
			if (__play.getPlayer1Requirement() != "empty")
                ret += ", " + GetPlayerName(__playerId1, false, true);
			if (__play.getPlayer2Requirement() != "empty")
                ret += ", " + GetPlayerName(__playerId2, false, true);
			return ret;
		}

		if ((__status == Status.location_1) || (__status == Status.location_2) || (__status == Status.location_3))
		{
			ret = ISLocalization.Localize(__play.getTrCode());
			if (__play.getPlayer1Requirement() != "empty")
                ret += ", " + GetPlayerName(__playerId1, false, true);
			if (__play.getPlayer2Requirement() != "empty")
                ret += ", " + GetPlayerName(__playerId2, false, true);
			if (__play.getPlayer3Requirement() != "empty")
                ret += ", " + GetPlayerName(__playerId3, false, true);
			return ret;
		}

		return ret;
	}

	protected void finishPlay()
	{
        // An edit returns the rebuilt params through __callbackEdit only; no points, play report,
        // chaining or possession change happen.
        if (__isEditMode)
        {
            // Edit
            string playParams = BSEventMgtHeatPlay.BuildParams(__playerId1, __playerId2, __playerId3, 
                                                               __location1, __location2, __location3,
                                                               __period, __periodTime, __addValue1, __addValue2);
            if (__callbackEdit != null)
                __callbackEdit(true, playParams);
            resetStatus(Status.action);
            return;
        }
		
        // Filter in case of "US" or "THEM"
		if (__linkWithPrevious && BSPlayConfiguration.IsOppositeTeam(__play.getPlayer1Requirement()))
            __participantIndex = 1 - __participantIndex;

        // Send callback : play
        // Pts
        if (__callbackPts != null)
		{
            int pts = __play.getPoints();
			// Only positive points are reported, credited to __participantIndex at the time the
			// play was first tapped.
			if (pts > 0)
				__callbackPts(__participantIndex, pts, __playTime);
		}

        if (__callbackPlay != null)
        {
            string playParams = BSEventMgtHeatPlay.BuildParams(__playerId1, __playerId2, __playerId3,
                                                               __location1, __location2, __location3,
                                                               __period, __periodTime, __addValue1, __addValue2);
            __callbackPlay(__participantIndex, __play.getId(), playParams, __playTime, __linkWithPrevious);
        }
               
		// Check if the configured play has an another play to link
		bool playHasNext = false;
		BSPlayConfiguration nextPlay = __play.getNextPlay();
		// A follow-up play is chained only if it applies to the current input level. Team index
		// and play time carry over, players, locations and values are cleared, and entry restarts
		// at inputvalue.
		if ((nextPlay != null) && (nextPlay.isInputLevel(__inputLevel)))
            playHasNext = true;
        if (playHasNext)
        {
            // If we need to link it, continue and ignore possession
            __linkWithPrevious = true;
            // This stores the action of the play just finished, so in a chain of three plays the
            // final possession change comes from the second play, not from the last one.
            __linkWithPreviousAction = __play.getPossessionChangeAction();
            __play = nextPlay;
            __playerId1 = "";
            __playerId2 = "";
            __playerId3 = "";
            __location1 = "";
            __location2 = "";
            __location3 = "";
			__addValue1 = "";
			__addValue2 = "";
            changeStatus(Status.inputvalue);
            return;
		}

        // If there's no link to another play, change Possession
        int mainAction = (__linkWithPrevious) ? __linkWithPreviousAction : __play.getPossessionChangeAction();
		applyPossessionChanged(mainAction);

        resetStatus(Status.action);
		return;
	}

	/// <summary>
	/// Action 1 gives possession to the other team: team 1 if team 0 holds it, otherwise team 0,
	/// including when nobody holds it. Action 2 resets possession, and any other value does
	/// nothing. Both use the current time, not __playTime.
	/// </summary>
	protected void applyPossessionChanged(int _action)
	{
		if (_action == 1)
		{
            int index = (__possession[0]) ? 1 : 0;
			if (__callbackPossessionSet != null)
                __callbackPossessionSet(index, DateTime.UtcNow);
			return;
		}

		if (_action == 2)
		{
			if (__callbackPossessionReset != null)
				__callbackPossessionReset(DateTime.UtcNow);
			return;
		}
	}

	protected void changeStatus(Status _status, bool _force = false)
	{
		// Re-entering the same status is ignored unless forced, so handlers can call this freely
		// without redrawing.
		if ((_status == __status) && (!_force))
			return;
		__status = _status;
		updateUIFromStatus();
	}

	protected int getIndexWithPossession()
	{
		// Returns the first team holding possession, or -1 if none does.
		for (int i = 0; i < __possession.Length; i++)
		{
			if (__possession[i])
				return i;
		}
		return -1;
    }


    public void onPlayClicked(int _teamIndex, BSPlayConfiguration _play)
    {
		// If current play is not reserved and we have Possession Management (advanced or intermediate), play visibility need to match team player related to possession
		if(!_play.isReserved() && !isLevelBasic() && _play.isPossessionVisibilityDefense())
		{
			// For example, if team 1 holds possession and the play was tapped under team 0, the
			// play is credited to team 1. With no possession, the tap is ignored.
			_teamIndex = getIndexWithPossession();
            Debug.LogError("We change possession to : " + _teamIndex);
            if (_teamIndex < 0)
            {
                Debug.LogError("No possession but a play input???");
                return;
            }
        }
		
        __participantIndex = _teamIndex;
        __play = _play;
        __linkWithPrevious = false;
		// The tap time is the play time reported later, however long the remaining steps take.
		__playTime = DateTime.UtcNow;
        __comingFromPrevious = false;
        changeStatus(Status.inputvalue);
    }

    public void onInputValueConfirmed(string _value)
    {
        __addValue1 = _value;
        __comingFromPrevious = false;
        // inputvalue2 falls through to player_1 when the play has no second value.
        changeStatus(Status.inputvalue2);
    }

    public void onInputValueConfirmed2(string _value)
    {
        __addValue2 = _value;
        __comingFromPrevious = false;
        changeStatus(Status.player_1);
    }

    /// <summary>
    /// Any status other than player_1 or player_2 is treated as player_3.
    /// </summary>
    public void onPlayerClicked(string _playerId)
	{
        __comingFromPrevious = false;
        if (__status == Status.player_1)
		{
			__playerId1 = _playerId;
			changeStatus(Status.player_2);
			return;
		}
		if (__status == Status.player_2)
		{
			__playerId2 = _playerId;
			changeStatus(Status.player_3);
			return;
		}
		// case of Status.player_3
		__playerId3 = _playerId;
		changeStatus(Status.location_1);
	}

	public void onLocationClicked(string _area, int _x, int _y)
	{
        __comingFromPrevious = false;
        if (__status == Status.location_1)
		{
            // Stored as "area_x_y", for example ("A", 3, 5) becomes "A_3_5"; this is the format
            // that the location selector parses back when the step is reopened. Calls outside a
            // location step change nothing.
            __location1 = _area + "_" + _x.ToString() + "_" + _y.ToString();
            changeStatus(Status.location_2);
			return;
		}
		if (__status == Status.location_2)
		{
            __location2 = _area + "_" + _x.ToString() + "_" + _y.ToString();
            changeStatus(Status.location_3);
			return;
		}
		// case of Status.location_3
		if (__status == Status.location_3)
		{
            __location3 = _area + "_" + _x.ToString() + "_" + _y.ToString();
			changeStatus(Status.finish);
		}
	}

	/// <summary>
	/// Backing out of a chained play applies the previous play's possession action, because that
	/// play was already reported by finishPlay.
	/// </summary>
	protected void previousToReset()
	{
		if (__linkWithPrevious)
            applyPossessionChanged(__linkWithPreviousAction);

		__play = null;
		__participantIndex = -1;
		__comingFromPrevious = false;
		__linkWithPrevious = false;
		__period = 0;
		__periodTime = 0;
        __addValue1 = "";
        __addValue2 = "";
        changeStatus(Status.action);
	}

	/// <summary>
	/// Each step goes back to the nearest earlier step the play actually shows, following the skip
	/// rules of updateUIFromStatus, and clears the player id of the step it returns to.
	/// </summary>
	public void onBtnPrevious()
	{
        __comingFromPrevious = true;
        if (__status == Status.inputvalue)
        {
            previousToReset();
            return;
        }

        if (__status == Status.inputvalue2)
        {
            changeStatus(Status.inputvalue);
            return;
        }

        if (__status == Status.player_1)
		{
            if (__play.getValueToInput(2) != BSSports.AdditionalInputValue.none)
            {
                if (isLevelAdvanced() || currentPlayIsReserved())
                {
                    changeStatus(Status.inputvalue2);
                    return;
                }
            }

            if (__play.getValueToInput(1) != BSSports.AdditionalInputValue.none)
            {
                if (isLevelAdvanced() || currentPlayIsReserved())
                {
                    changeStatus(Status.inputvalue);
                    return;
                }
            }
            previousToReset();
            return;
		}
		if (__status == Status.player_2)
		{
			__playerId1 = "";
			changeStatus(Status.player_1);
			return;
		}
		if (__status == Status.player_3)
		{
			__playerId2 = "";
			changeStatus(Status.player_2);
			return;
		}

		if (__status == Status.location_1)
		{
			if (__play.getPlayer3Requirement() != "empty")
			{
				__playerId3 = "";
				changeStatus(Status.player_3);
				return;
			}

			if (__play.getPlayer2Requirement() != "empty")
			{
				__playerId2 = "";
				changeStatus(Status.player_2);
				return;
			}

			if (__play.getPlayer1Requirement() != "empty")
			{
				__playerId1 = "";
				changeStatus(Status.player_1);
				return;
			}

            // It means there's no player needed, so return to previous
            __play = null;
            __linkWithPrevious = false;
            changeStatus(Status.action);
            return;
		}

		if (__status == Status.location_2)
		{
			changeStatus(Status.location_1);
			return;
        }

        if (__status == Status.location_3)
		{
			changeStatus(Status.location_2);
			return;
        }
    }

    public void onBtnCancel()
    {
		// Edit mode is captured before resetStatus clears it, so the edit callback still receives
		// false.
		bool isEditMode = __isEditMode;
        if (__linkWithPrevious)
            applyPossessionChanged(__linkWithPreviousAction);
        resetStatus(Status.action);
		if ((isEditMode) && (__callbackEdit != null))
			__callbackEdit(false, "");
	}

    /// <summary>
    /// Loads an existing play into the fields and starts at inputvalue, so every step opens with
    /// the stored value preselected; finishPlay then hands the new params to _callback instead of
    /// reporting a new play.
    /// </summary>
    public void editPlay(int _participantIndex, BSEventMgtHeatPlay _play, Action<bool, string> _callback)
    {
        __callbackEdit = _callback;
        __isEditMode = true;
        __play = BSPlayConfiguration.BuildFromExistingPlay(_play);
        __participantIndex = _participantIndex;
        __playerId1 = _play.getPlayerId1(false);
        __playerId2 = _play.getPlayerId2(false);
        __playerId3 = _play.getPlayerId3(false);
		__location1 = _play.getLocation(1);
		__location2 = _play.getLocation(2);
		__location3 = _play.getLocation(3);
        __period = _play.getPeriod();
        __periodTime = _play.getPeriodTime();
		__addValue1 = _play.getAdditionalValue(1);
		__addValue2 = _play.getAdditionalValue(2);
		changeStatus(Status.inputvalue);
    }
	
	// static methods

    public static string GetPlayerName(string _playerId, bool _addPosition = false, bool _addNumber = true)
	{
		string ret = "n/a";
		if (!ISString.IsEmpty(_playerId))
		{
			string[] token = _playerId.Split(':');
			string userId = (token.Length > 1) ? token[1] : "";
			if (!ISString.IsEmpty(userId))
				ret = BSApp.GetObjectName("user:" + userId);

            int playerNumber = (token.Length > 2) ? ISString.ParseInt(token[2]) : -1;
			string playerNumberStr = "";
			if (playerNumber >= 0)
			{
				if (_addNumber)
					playerNumberStr = "#" + playerNumber.ToString() + " ";
			}

			string playerPosition = "";
			if (_addPosition)
			{
				string position = (token.Length > 3) ? token[3] : "";
				if (!ISString.IsEmpty(position))
					playerPosition = "(" + ISLocalization.Localize("common_team_position_abbr_" + position) + ") ";
			}
			ret = playerNumberStr + playerPosition + ret;
		}
		return ret;
	}

    /// <summary>
    /// Returns -1 for an empty id or one with fewer than three tokens.
    /// </summary>
    public static int GetPlayerNumber(string _playerId)
    {
        if (!ISString.IsEmpty(_playerId))
        {
            string[] token = _playerId.Split(':');
            if (token.Length <= 2) return -1;
            return ISString.ParseInt(token[2]);
        }
        return -1;
    }

    public static string GetPlayerNumberStr(string _playerId)
    {
        int num = GetPlayerNumber(_playerId);
        if (num >= 0) return "#" + num.ToString();
        return "";
    }
	
	public void openPlayFromTool(int _index, string _action)
	{
		m_playSelector.openGroupFromTool(_index, _action);
	}
}
