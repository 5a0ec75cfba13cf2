/*
 * Shows one heat's status panel, with its title, division and heat-name labels, the timer, the
 * per-run score labels and a colored status indicator. update stores the heat, builds the title
 * and returns it, and can move the timer next to the status image; it then refreshes the score
 * labels and the status. updateStatus calls itself again through Invoke every
 * BSAppConfig.REFRESH_UI_HEATS while the heat is not finished. update cancels any pending Invoke
 * first, so one panel never runs two refresh loops. A timer-over callback fires once when the
 * remaining time reaches zero while the heat is running. Static helpers build localized heat names
 * and pick a readable text style for a rider's jersey color.
 */
using UnityEngine;

public class BSHeatStatus : MonoBehaviour
{
	/// <summary>
	/// Used only for judging heats. At or below this value, in the units getTimeRemainingToInt
	/// returns, and with isFinishedFromTimer true, the timer switches to m_colorTimerNearEnd.
	/// </summary>
	protected const int TIME_REMAINING_THRESH = 300;

	public BSImgStatus		m_status;
	public BSText			m_title;
	
	public BSText			m_division;
	public BSText			m_heatName;

	public GameObject		m_timer;
	public BSText			m_timerValue;
	public BSText			m_timerStatus;

	public BSText[]			m_scoresLbl;

	/// <summary>
	/// These are stylesheet style names passed to m_timerValue.setStyle, not literal colors.
	/// </summary>
	public string			m_colorTimerNormal = "txt_title";
	public string			m_colorTimerNearEnd = "status_waiting";
	
	protected BSEventMgtHeat	__heat;

	protected System.Action		__timerOverCallback;
	/// <summary>
	/// Keeps the timer-over callback to one call while the time stays at zero and the status stays
	/// running. It is cleared on any refresh where either condition no longer holds, so a later
	/// expiry can fire the callback again.
	/// </summary>
	protected bool				__callbackCalled;

	public void	setTimerOverCallback(System.Action _action)
	{
		__timerOverCallback = _action;
	}

	/// <summary>
	/// _heat must be non-null, because updateScoreLabels dereferences it without a check. The
	/// returned string is the same text written to m_title, which is empty when _showTitle is
	/// false.
	/// </summary>
	public string	update(BSEventMgtHeat _heat, string _roundCode = "", bool _showTitle = false, string _divisionName = "")
	{
		// Cancels a pending updateStatus from an earlier heat, so switching heats does not leave
		// two refresh loops running.
		CancelInvoke();

		__heat = _heat;

		string	title = "";

		if (_showTitle)
		{
			// Example: round code "R1", index 0 and a timing heat give "R1 / " followed by the
			// race name with %v replaced by 1.
			title = CreateHeatFullName(_roundCode, __heat.getIndexInRound(), __heat.isTiming());

			if (!ISString.IsEmpty(_divisionName))
				title = _divisionName + " / " + title;

			if (__heat.isTiming())
			{
				BSEventMgtHeatMgrScoring_timing	timing = __heat.getTiming();

				// The lap suffix is added only for total-type races whose ranks are not forced. In
				// the lap text, %v becomes the current lap and %t becomes the lap count.
				if (timing.getRaceType() == BSEventMgtScoringRules_timing.Type.total && !__heat.isForcedRanks())
				{
					string	lapStr = ISLocalization.LocalizeAndReplace("common_heat_name_lap", timing.getCurrentLap(), "%v").Replace("%t", timing.getNbLaps().ToString());

					title = title + " - " + lapStr;
				}
			}

			if (m_division != null)
			{
				string	divisionName = BSApp.GetDivisionName(_heat.getDivisionId());
				
				m_division.setText(divisionName, false);
			}

			if (m_heatName != null)
			{
				// When a separate heat-name label exists, the title is reset to the bare round
				// code. This drops the division prefix and the lap suffix built above, and the
				// heat number moves to m_heatName; that text is empty when the round has one heat.
				title = _roundCode;
				
				string	heatName = CreateHeatName(__heat.getIndexInRound(), __heat.getNbHeatsInRound());
				
				m_heatName.setText(heatName, false);
			}
		}

		m_title.setText(title, false);

		// Without a title, the timer takes the status image's pivot and anchors and sits 80 units
		// to its right at the same height. The timer keeps its own width.
		if (!_showTitle && m_status != null && m_timer != null)
		{
			RectTransform	timerRT = m_timer.GetComponent<RectTransform>();
			RectTransform	statusRT = m_status.GetComponent<RectTransform>();

			timerRT.pivot = statusRT.pivot;
			timerRT.anchorMax = statusRT.anchorMax;
			timerRT.anchorMin = statusRT.anchorMin;

			Vector2	size = timerRT.sizeDelta;
			Vector2	pos = statusRT.anchoredPosition;

			pos.x += 80.0f;
			size.y = statusRT.sizeDelta.y;

			timerRT.anchoredPosition = pos;
			timerRT.sizeDelta = size;
		}

		updateScoreLabels();
		updateStatus();
		
		return title;
	}

	protected void	updateScoreLabels()
	{
		// Only judging heats have run labels. Label slot i gets getRunLabel(i), and null slots are
		// skipped.
		if (!__heat.isJudging())
			return;
		
		if (m_scoresLbl == null)
			return ;

		BSEventMgtHeatMgrScoring_judging	scoring = __heat.getJudging();

		for (int i = 0; i < m_scoresLbl.Length; i++)
		{
			if (m_scoresLbl[i] != null)
			{
				string	str = scoring.getRunLabel(i);
				
				m_scoresLbl[i].setText(str);
			}
		}
	}

	protected void	updateStatus()
	{
		if (__heat == null)
			return;
		
		int status = __heat.getStatus();
		
		if (m_status != null)
			m_status.setStatus(status);

		// A finished heat hides the timer, shows the final label and schedules no further Invoke,
		// so the refresh loop ends here.
		if (status == BSEventMgtHeat.STATUS_FINISHED)
		{
			if (m_timer != null)
				m_timer.SetActive(false);

			if (m_timerStatus != null)
			{
				m_timerStatus.gameObject.SetActive(true);
				m_timerStatus.setText("common_heat_status_final");
			}
		}
		else
		{
			if (m_timer != null)
				m_timer.SetActive(true);

			// Example: a paused heat gets " ||" after the formatted time. When isBvaldador is
			// true, the value label is blanked instead.
			float	timeRemaining = __heat.getTimeRemainingToInt();
			string	timeStr = ISString.FormatTime(timeRemaining);
            if (__heat.isPaused())
                timeStr += " ||";

			if (__heat.isBvaldador())
				timeStr = "";
			
			if (m_timerValue != null)
				m_timerValue.setText(timeStr, false);
			
			string	timerColor = m_colorTimerNormal;

			if (__heat.isJudging())
			{
				// Example: a judging heat with 120 remaining that finishes from its timer gets the
				// near-end style. Timing heats use "raceflag_" plus the current flag instead, and
				// keep the normal style when there is no flag.
				if (timeRemaining <= TIME_REMAINING_THRESH && __heat.isFinishedFromTimer())
					timerColor = m_colorTimerNearEnd;
			}
			else if (__heat.isTiming())
			{
				string	raceFlag = __heat.getTiming().getFlag();
				
				if (!string.IsNullOrEmpty(raceFlag))
					timerColor = "raceflag_"+raceFlag;				
			}
			
			if (m_timerValue != null)
				m_timerValue.setStyle(timerColor);

			// The callback fires on the first refresh that sees zero time while running.
			// __callbackCalled stops repeats on the following refreshes.
			if (timeRemaining == 0 && status == BSEventMgtHeat.STATUS_RUNNING)
			{
				if (__timerOverCallback != null && !__callbackCalled)
				{
					__callbackCalled = true;
					
					__timerOverCallback();
				}
			}
			else
			{
				__callbackCalled = false;
			}

			if (m_timerStatus != null)
			{
				// The pending and upcoming statuses hide the timer and show their label in its
				// place. Every other status hides the status label.
				string	trName = "";
				
				if (status == BSEventMgtHeat.STATUS_FINISHED_PENDING)
					trName = "common_heat_status_pending";
				else if (status == BSEventMgtHeat.STATUS_WAITING || status == BSEventMgtHeat.STATUS_READY)
					trName = "common_heat_status_upcoming";
				else
					m_timerStatus.gameObject.SetActive(false);

				if (!ISString.IsEmpty(trName))
				{
					if (m_timer != null)
						m_timer.SetActive(false);
					m_timerStatus.gameObject.SetActive(true);
					m_timerStatus.setText(trName);
				}
				else
				{
					m_timerStatus.gameObject.SetActive(false);
				}
			}

			// Schedules the next refresh. This line is reached only for unfinished heats, and
			// update's CancelInvoke stops it when the heat changes.
			Invoke("updateStatus", BSAppConfig.REFRESH_UI_HEATS);
		}
	}

	// STATIC

	public static string	CreateHeatFullName(string _roundName, int _index, bool _isTiming = true, string _separatorRound = " / ", string _formatHeatNumber = "")
	{
		// _formatHeatNumber is a numeric format string for the one-based heat number. An empty
		// separator becomes a single space, and an empty round name returns the heat name alone.
		string	heatName = CreateHeatName(_index, _isTiming, _formatHeatNumber);
		
		if (!string.IsNullOrEmpty(_roundName))
		{
			if (ISString.IsEmpty(_separatorRound))
				_separatorRound = " ";
			
			return _roundName + _separatorRound + heatName;
		}
		
		return heatName;
	}
	
	public static string	CreateHeatName(int _index, bool _isTiming = true, string _formatHeatNumber = "")
	{
		// The index is zero-based and shown one-based, so index 2 shows as "3".
		int	indexH = _index + 1;
		
		return ISLocalization.LocalizeAndReplace(_isTiming ? "common_heat_name_race" : "common_heat_name_heat", indexH.ToString(_formatHeatNumber), "%v");
	}
	
	public static string	CreateHeatName(int _index, int _nbHeats)
	{
		// Returns an empty string for single-heat rounds. Otherwise, for example, index 1 of 4
		// puts 2 in %v and 4 in %r.
		if (_nbHeats <= 1)
			return "";
		
		return ISLocalization.LocalizeAndReplace("common_heat_name_in_round", _index + 1, "%v").Replace("%r", _nbHeats.ToString());
	}
	
	public static string	GetTextColorForHeatRiderColor(string _color, string _dark = "txt_title", string _light = "white")
	{
		string	color = _dark;
		
		// Only these six jersey colors get the light text style. Every other value, unknown ones
		// included, gets _dark.
		if (_color == "jersey_red" || _color == "jersey_black" || _color == "jersey_blue" || _color == "jersey_pink" 
			|| _color == "jersey_orange" || _color == "jersey_grey")
		{
			color = _light;
		}
		
		return color;
	}
}
