/*
 * Live race row for a BSRaceParticipant. setItem resets the data type to "total_time" and
 * refreshes the name, rank and score. refreshScore also flashes a highlight when the lap count
 * changes and shows a rank-gain badge. __previousLap carries the last lap seen between refreshes.
 */
using UnityEngine;

public class BSListItem_raceParticipant : BSListItem_participantScore
{
	public const string		PREFAB_NAME = "list_item_race_participant";
	protected const float 	TWEEN_TIME_IN = 0.25f;
	protected const float 	TWEEN_TIME_OUT = 0.5f;

	public GameObject		m_gain = null;
	public BSText			m_gainValue = null;
	public GameObject		m_gainIconUp = null;
	public GameObject		m_gainIconDown = null;
	public RectTransform	m_highlight = null;
	public RectTransform	m_highlightUp = null;
	public RectTransform	m_highlightDown = null;

	protected BSRaceParticipant					__item = null;
	/// <summary>
	/// -1 means no lap has been seen yet, so the first refresh only records the lap and does not
	/// flash.
	/// </summary>
	protected int								__previousLap = -1;
	protected string							__overrideName = "";

	public override void setItem<T>(T _object)
	{
		__item = _object as BSRaceParticipant;
		__dataType = "total_time";
		refresh();
	}

	public void setOverrideName(string _name)
	{
		__overrideName = _name;
	}

	protected override void refreshName()
	{
		if (m_name == null)
		{
			return;
		}
		// The override name takes priority over the participant's name. "n/a" shows when neither
		// is available.
		string name = "n/a";
		if (!string.IsNullOrEmpty(__overrideName))
		{
			name = __overrideName;
		}
		else if (__item != null)
		{
			name = __item.getName();
		}
		m_name.setText(name, false);
	}

	protected override void refreshRank()
	{
		if (m_rank == null)
		{
			return;
		}
		int rank = 0;
		if (__item != null)
		{
			rank = __item.getRank();
		}
		string rankStr = BSRaceModel.RankToStr(rank);
		m_rank.setText(rankStr, false);
	}

	protected override void refreshScore()
	{
		if (m_score == null)
		{
			return;
		}
		string		score = "--";
		bool 		showGain = false;
		if (__item != null)
		{
			int		lap = __item.getNbLaps();
			bool	valid = __item.isLapValid();
			if (lap > 0)
			{
				score = __item.getScoreStr(__dataType);
				// Example: the previous lap was 2 and is now 3, with a delta rank of +1. The up
				// highlight flashes, and because lap > 1 and the lap is valid, the badge shows "1"
				// styled raceflag_green.
				if (lap != __previousLap && __previousLap != -1)
				{
					int gain = __item.getDeltaRank();
					startHighlight(gain);
				}
			}
			
			if (lap > 1)
			{
				if (valid)
				{
					int gain = __item.getDeltaRank();
					// The badge needs more than one lap, a valid lap and a non-zero rank change;
					// otherwise m_gain is hidden.
					if (gain != 0)
					{
						bool isPositive = gain > 0;
						string style = isPositive ? "raceflag_green" : "raceflag_red";
						m_gainIconUp.SetActive(isPositive);
						m_gainIconDown.SetActive(!isPositive);
						m_gainValue.setText(Mathf.Abs(gain).ToString(), false);
						m_gainValue.setStyle(style);
						showGain = true;
					}
				}
			}
			__previousLap = lap;
		}
		m_score.setText(score, false);
		m_gain.SetActive(showGain);
	}
	
	/// <summary>
	/// A positive gain flashes m_highlightUp, a negative one m_highlightDown, and zero uses
	/// m_highlight. The tween fades to opaque white over 0.25 s, then back to transparent over 0.5
	/// s.
	/// </summary>
	protected void startHighlight(int _gain)
	{
		RectTransform widget = m_highlight;
		if (_gain > 0)
		{
			widget = m_highlightUp;
		}
		else if (_gain < 0)
		{
			widget = m_highlightDown;
		}
		LeanTween.color(widget, new Color(1,1,1, 1), TWEEN_TIME_IN).setOnComplete(() => 
		{
			LeanTween.color(widget, new Color(1,1,1, 0), TWEEN_TIME_OUT);
		});
	}

	public override BSObject getItem()
	{
		return __item;
	}
}
