/*
 * Holds one interference call against a rider in a heat. It records the run and slot (before,
 * during or after) it concerns, optionally the other rider's index, run and slot, whether it is a
 * priority call, and one vote per judge. Votes arrive one at a time through setJudgeConfirmation
 * or all at once as a serialized string. CalculateFinalScore reduces a vote list to a status by
 * strict majority, and the status stored with setScore drives getMultiplier and the status text.
 * Once the status leaves STATUS_WAITING, single votes are refused until reopen puts every vote and
 * the status back to waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * \brief Interference management object.
 */
public class BSEventMgtHeatInterference: BSObject
{
	// Constants
	public const string OBJECT_TYPE = "EventMgtHeatInterfence";
	public const float OLD_INTERFERENCE_NORMAL = -10f;
	public const float OLD_INTERFERENCE_PRIORITY = -15f;
	public const int STATUS_WAITING = -1;
	public const int STATUS_CONFIRMED = 1;
	public const int STATUS_NOT_CONFIRMED = 0;
	public const int SLOT_BEFORE = -1;
	public const int SLOT_DURING = 0;
	public const int SLOT_AFTER = 1;

	// Variables
	protected int __run;
	/// <summary>
	/// Position relative to the run, one of SLOT_BEFORE, SLOT_DURING or SLOT_AFTER; the text
	/// builders treat any other value as during.
	/// </summary>
	protected int __slot;
	protected bool __isPriority;
	protected int __otherSlot;

	protected int __index = -1;
	/// <summary>
	/// -1 means no other rider is involved; getWaveInfo then returns an empty string for the other
	/// side.
	/// </summary>
	protected int __otherIndex = -1;
	protected int __otherRun = -1;
	/// <summary>
	/// One of the STATUS_ values, starting as STATUS_WAITING; any value other than STATUS_WAITING
	/// counts as validated.
	/// </summary>
	protected int __status = -1;

	/// <summary>
	/// One vote per judge: -1 not yet entered, 1 confirms, 0 rejects; the list length fixes which
	/// judge indexes may vote.
	/// </summary>
	protected List<int> __judgeScores = new List<int>();
	/// <summary>
	/// Holds 3 after the parameterless constructor, but the vote list stays empty there, so no
	/// judge index is accepted until initFromJSON fills it.
	/// </summary>
	protected int __nbJudges = 3;


	// Methods
	public BSEventMgtHeatInterference(): base()
	{
	}

	/// <summary>
	/// Creates a waiting interference with one unset vote per judge, so _nbJudges 3 gives [-1, -1,
	/// -1]; leaving _otherIndex at -1 records no other rider.
	/// </summary>
	public BSEventMgtHeatInterference(int _riderIndex, int _nbJudges, int _run, bool _isPriority = false, int _slot = 0, int _otherIndex = -1, int _otherRun = -1, int _otherSlot = 0): base()
	{
		__index = _riderIndex;
		__run = _run;
		__slot = _slot;
		__isPriority = _isPriority;
		__otherIndex = _otherIndex;
		__otherRun = _otherRun;
		__otherSlot = _otherSlot;
		__nbJudges = _nbJudges;
		__judgeScores.Clear();
		for (int i = 0; i < __nbJudges; i++)
		{
			__judgeScores.Add(-1);
		}
	}

	public BSEventMgtHeatInterference(JSONObject _json): base(_json)
	{
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		__index = ISAWS.GetValueFromJSONToInt(_json, "index");
		__run = ISAWS.GetValueFromJSONToInt(_json, "run");
		__slot = ISAWS.GetValueFromJSONToInt(_json, "slot");
		// Stored as 1 or 0 in JSON; any value other than 1 reads as not priority.
		__isPriority = (ISAWS.GetValueFromJSONToInt(_json, "is_priority") == 1);
		__otherIndex = ISAWS.GetValueFromJSONToInt(_json, "other_index");
		__otherRun = ISAWS.GetValueFromJSONToInt(_json, "other_run");
		__otherSlot = ISAWS.GetValueFromJSONToInt(_json, "other_slot");
		__status = ISAWS.GetValueFromJSONToInt(_json, "status");

		__nbJudges = ISAWS.GetValueFromJSONToInt(_json, "nb_judges");
		string judgeScoresStr = ISAWS.GetValueFromJSON(_json, "judge_scores");
		// The vote list is rebuilt from the serialized string, so its length follows that string
		// rather than nb_judges.
		__judgeScores = ISString.DeserializeListToInt(judgeScoresStr);
	}

	public override JSONObject exportToJSON()
	{
		JSONObject json = base.exportToJSON();
		json.AddField("index", __index);
		json.AddField("run", __run);
		json.AddField("slot", __slot);
		json.AddField("is_priority", (__isPriority ? 1 : 0));
		json.AddField("other_index", __otherIndex);
		json.AddField("other_run", __otherRun);
		json.AddField("other_slot", __otherSlot);
		json.AddField("status", __status);

		json.AddField("nb_judges", __nbJudges);
		json.AddField("judge_scores", ISString.Serialize(__judgeScores, ','));

		return json;
	}

	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}

	//=Getters and setters=

	/**
	 * Retourne l'index du rider évoquant l'interférence en lui ({\c false}) ou l'autre ({\c true}).
	 */
	public int getRiderIndex(bool _forOther = false)
	{
		if (!_forOther)
		{
			return __index;
		}
		else
		{
			return __otherIndex;
		}
	}

	public bool sameSlot(int _run, int _slot)
	{
		return (__run == _run && __slot == _slot);
	}

	/**
	 * Retourne le run de l'interférence en lui ({\c false}) ou l'autre ({\c true}).
	 */
	public int getRun(bool _forOther = false)
	{
		if (!_forOther)
		{
			return __run;
		}
		else
		{
			return __otherRun;
		}
	}

	/// <summary>
	/// Returns the stored status, the same value setScore writes, not a count of votes.
	/// </summary>
	public int getScore()
	{
		return __status;
	}

	/**
	 * Retourne le slot de l'interférence en lui ({\c false}) ou l'autre ({\c true}).
	 */
	public int getSlot(bool _forOther = false)
	{
		if (!_forOther)
		{
			return __slot;
		}
		else
		{
			return __otherSlot;
		}
	}

	/**
	 * Retourne vrai si l'interférence est prioritaire.
	 */
	public bool isPriority()
	{
		return __isPriority;
	}

	/**
	 * Mets à jour l'avis d'un juge en particulier.
	 */
	public void setJudgeConfirmation(int _judgeIndex, bool _confirm)
	{
		// Once a status is set, single votes are frozen; reopen is needed before they can change
		// again.
		if (isValidated())
		{
			return;
		}
		// Out-of-range judge indexes are ignored without error.
		if (_judgeIndex < 0 || _judgeIndex >= __judgeScores.Count)
		{
			return;
		}
		__judgeScores[_judgeIndex] = (_confirm ? 1 : 0);
	}

	/**
	 * Mets à jour la liste des scores depuis un string provenant de AWS.
	 */
	public void setJudgesScoresFromString(string _judgesScores)
	{
		// This does not check the status, so it updates votes even after validation; a string
		// whose count differs from the current judge count is ignored as a whole.
		if (string.IsNullOrEmpty(_judgesScores)) {
			return;
		}
		List<int> scores = ISString.DeserializeListToInt(_judgesScores);
		if (__judgeScores.Count != scores.Count) {
			return;
		}
		for(int i = 0 ; i < scores.Count ; i++) {
			__judgeScores[i] = scores[i];
		}
	}

	/**
	 * Retourne vrai si tous les juges ont entré un score.
	 */
	public bool allScoresEntered()
	{
		// An empty vote list counts as all entered.
		for (int i = 0; i < __judgeScores.Count; i++)
		{
			if (__judgeScores[i] == -1)
			{
				return false;
			}
		}
		return true;
	}

	/**
	 * En attente de validation
	 */
	public bool isWaiting()
	{
		return __status == STATUS_WAITING;
	}

	/**
	 * Validée
	 */
	public bool isValidated()
	{
		return __status != STATUS_WAITING;
	}

	/**
	 * Validée True
	 */
	public bool isConfirmed()
	{
		return __status == STATUS_CONFIRMED;
	}

	public bool isAfter()
	{
		return __slot == SLOT_AFTER;
	}

	public bool isBefore()
	{
		return __slot == SLOT_BEFORE;
	}

	public bool isDuring()
	{
		return __slot == SLOT_DURING;
	}

	/**
	 * Retourne le multiplicateur du temps chronométré selon qu'il valide ou non l'interférence.
	 */
	public float getMultiplier()
	{
		// A confirmed normal call gives 0.5 and a confirmed priority call 0.0; a waiting or
		// rejected call gives 1.0, leaving the multiplied value unchanged.
		if (__status == STATUS_CONFIRMED)
		{
			if (!__isPriority)
			{
				return 0.5f;
			}
			else
			{
				return 0.0f;
			}
		}
		else
		{
			return 1.0f;
		}
	}

	/// <summary>
	/// Writes the same value into every vote and into the status, so reopen gives all -1 and
	/// validateAll all 1; the number of votes is unchanged.
	/// </summary>
	protected void reset(int _status)
	{
		for (int i = 0; i < __judgeScores.Count; i++)
		{
			__judgeScores[i] = _status;
		}
		__status = _status;
	}

	public void reopen()
	{
		reset(STATUS_WAITING);
	}

	public void validateAll()
	{
		reset(STATUS_CONFIRMED);
	}

	public void setScore(int _status)
	{
		__status = _status;
	}

	/// <summary>
	/// Returns the first judge whose vote is still -1; when every vote is in, or there are no
	/// votes, it returns 0, the same as when judge 0 is missing, so pair it with allScoresEntered.
	/// </summary>
	public int getFirstMissingJudge()
	{
		for (int i = 0; i < __judgeScores.Count; i++)
		{
			if (__judgeScores[i] == STATUS_WAITING)
			{
				return i;
			}
		}
		return 0;
	}

	public List<int> getScores(bool _makeCopy = false)
	{
		if (!_makeCopy)
		{
			return __judgeScores;
		}
		else
		{
			List<int> newList = new List<int>();
			for (int i = 0; i < __judgeScores.Count; i++)
			{
				newList.Add(__judgeScores[i]);
			}
			return newList;
		}
	}

	/// <summary>
	/// Counts votes equal to STATUS_CONFIRMED against all others, unset -1 votes included, and
	/// confirms only on a strict majority: [1, 1, 0] gives 2 &gt; 1, confirmed; [1, 0] or [1, -1]
	/// tie and are not confirmed; null or empty gives 0 &gt; 0, not confirmed.
	/// </summary>
	public static int CalculateFinalScore(List<int> _scores)
	{
		int nbOk = 0;
		int nbNotOk = 0;
		if (_scores != null)
		{
			for (int i = 0; i < _scores.Count; i++)
			{
				if (_scores[i] == STATUS_CONFIRMED)
				{
					nbOk++;
				}
				else
				{
					nbNotOk++;
				}
			}
		}
		if (nbOk > nbNotOk)
		{
			return STATUS_CONFIRMED;
		}
		else
		{
			return STATUS_NOT_CONFIRMED;
		}
	}

	/// <summary>
	/// The other side yields an empty string when no other rider is recorded.
	/// </summary>
	public string getWaveInfo(bool _forOther = false)
	{
		if (!_forOther)
		{
			return BuildWaveString(__run, __slot);
		}
		else
		{
			if (__otherIndex >= 0)
			{
				return BuildWaveString(__otherRun, __otherSlot);
			}
			else
			{
				return "";
			}
		}
	}

	/// <summary>
	/// Builds a localization key from priority and slot, so a priority call after the run gives
	/// common_interference_priority_detailed_after, and passes the 1-based run number, so run 0
	/// shows as 1.
	/// </summary>
	public string getInfoDetailed()
	{
		string value = "common_interference_";
		if (__isPriority)
		{
			value += "priority";
		}
		else
		{
			value += "normal";
		}
		value += "_detailed";

		if (__slot == SLOT_AFTER)
		{
			value += "_after";
		}
		else if (__slot == SLOT_BEFORE)
		{
			value += "_before";
		}
		else
		{
			value += "_during";
		}
		return ISLocalization.LocalizeAndReplace(value, __run + 1);
	}

	//=== STATIC ===

	public static string BuildWaveString(int _index, int _slot = SLOT_DURING)
	{
		// Picks common_interference_after, _before or _during (for any other slot value) and
		// passes _index + 1, so index 0 reads as 1.
		string wave = "common_interference_";
		if (_slot == SLOT_AFTER)
		{
			wave += "after";
		}
		else if (_slot == SLOT_BEFORE)
		{
			wave += "before";
		}
		else
		{
			wave += "during";
		}
		return ISLocalization.LocalizeAndReplace(wave, _index + 1);
	}

	/// <summary>
	/// Prefixes "OK " or "NOK " once validated, then gives one mark per judge ("+" confirm, "--"
	/// reject, "?" anything else) joined by " | "; a _judgeIndex other than -1 keeps only that
	/// judge's mark, and an out-of-range index leaves just the prefix.
	/// </summary>
	public string getStatusToString(int _judgeIndex = -1)
	{
		string statusPrefix = "";
		if (isValidated())
		{
			statusPrefix = (isConfirmed() ? "OK " : "NOK ");
		}

		List<string> list = new List<string>();
		for (int i = 0; i < __judgeScores.Count; i++)
		{
			if (_judgeIndex == -1 || i == _judgeIndex)
			{
				if (__judgeScores[i] == STATUS_NOT_CONFIRMED)
				{
					list.Add("--");
				}
				else if (__judgeScores[i] == STATUS_CONFIRMED)
				{
					list.Add("+");
				}
				else
				{
					list.Add("?");
				}
			}
		}
		statusPrefix += ISString.Serialize(list, " | ", false);
		return statusPrefix;
	}

	/// <summary>
	/// Orders by rider index, then run, then slot: before sorts first, during next, after or any
	/// other slot last. A null argument returns 1. Other-rider fields and status are ignored, so
	/// two calls on the same rider, run and slot compare equal.
	/// </summary>
	public int CompareTo(BSEventMgtHeatInterference _bItem)
	{
		if (_bItem == null)
		{
			return 1;
		}

		int riderIndex = getRiderIndex();
		int otherRiderIndex = _bItem.getRiderIndex();
		if (riderIndex == otherRiderIndex)
		{
			int runIdx = getRun();
			int otherRunIdx = _bItem.getRun();
			if (runIdx == otherRunIdx)
			{
				int slot = getSlot();
				int otherSlot = _bItem.getSlot();
				if (slot == BSEventMgtHeatInterference.SLOT_BEFORE && otherSlot != BSEventMgtHeatInterference.SLOT_BEFORE)
				{
					return -1;
				}
				else if (slot != BSEventMgtHeatInterference.SLOT_BEFORE && otherSlot == BSEventMgtHeatInterference.SLOT_BEFORE)
				{
					return 1;
				}
				if (slot == BSEventMgtHeatInterference.SLOT_DURING && otherSlot != BSEventMgtHeatInterference.SLOT_DURING)
				{
					return -1;
				}
				else if (slot != BSEventMgtHeatInterference.SLOT_DURING && otherSlot == BSEventMgtHeatInterference.SLOT_DURING)
				{
					return 1;
				}
				return 0;
			}
			return runIdx.CompareTo(otherRunIdx);
		}
		return riderIndex.CompareTo(otherRiderIndex);
	}
}
