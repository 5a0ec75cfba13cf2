/*
 * Shows one rider's run in a judging grid. `setRun` stores the run, its interferences and the
 * allowed judge spread, then redraws. The redraw picks a main score text from the run's score
 * sentinels and builds the per-judge score line. It colours the background by readiness and
 * spread, and shows the before, during and after interference markers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSHeatParticipantRunStatus : BSHeatParticipantPriorityStatus 
{
	public const string PREFAB_NAME = "widget_heat_participant_status_run";

	public bool m_horizontal = true;
	public int m_onlyJudgeIndex = -1;
	public BSText m_judges;
	public GameObject m_bgWhammy;

	public GameObject m_interference;

	public GameObject m_interferenceBeforeAfter;
	public GameObject m_interferenceBefore;
	public GameObject m_interferenceAfter;
	public bool m_showCrowdScore;

	/// <summary>
	/// The largest allowed gap between judges before the cell is flagged as an error; it is
	/// replaced on each `setRun`.
	/// </summary>
	protected float __spread = 1.5f;
	protected BSEventMgtHeatRun __item;
	protected List<BSEventMgtHeatInterference> __interferences;

	public void setRun(BSEventMgtHeatRun _run, List<BSEventMgtHeatInterference> _interferences, float _spread)
	{
		__spread = _spread;
		__item = _run;
		__interferences = _interferences;

		updateStatus ();
	}

	protected virtual float updateStatus()
	{
		// -3 means no run. For a run, -1 means not finalized and -2 means nothing to show; the
		// value is also returned to overriding callers.
		float score = -3f;
		string scoreStr = "";
		string scoreMain = "";
		string scoreStyle = "txt_title";
		bool scoreIsTime = false;
		bool isDiffToMuch = false;
		bool wammy = false;
		if (__item != null) {
			bool showScoreJudges = true;
			score = __item.getScore ();
			isDiffToMuch = !__item.isReadyToScore ();
			wammy = __item.hasWammy ();

			// A run that is not yet ready shows its elapsed time if started, and `score` becomes
			// that time. Judge scores are listed then only when there is exactly one judge.
			if (score == -1f && isDiffToMuch == true) {
				if (__item.isStarted ()) {
					score = __item.getRunTime (false);
					scoreStr = BSRaceModel.OutputTime (score);
					scoreIsTime = true;
				}
				showScoreJudges = (__item.getNbJudges() == 1);
			} else if (score == -2f) {
				scoreStr = "";
				showScoreJudges = false;
			} else {
				// An unfinalized run shows "n/a", unless all judges have entered scores and the
				// cell is not bound to one judge; it then previews the calculated final score.
				if (score == -1f) {
					scoreStr = "n/a";
					if (m_onlyJudgeIndex < 0 && __item.allScoresEntered ()) {
						scoreStr = __item.calculateFinalScore ().ToString("0.##");
					}
				} else {
					scoreStr = score.ToString("0.##");

					if (__item.isBest ()) {
						scoreStyle = "menu_button_selected";
					}
				}

				// A positive penalty takes precedence over the time, so at most one of them is
				// appended.
				float penalty = __item.getPenalty ();
				float time = __item.getRunTime ();
				if (penalty > 0f) {
					scoreStr = scoreStr + " (-" + penalty.ToString ("0.##") + ")";
				} else if (time > 0f) {
					scoreStr = scoreStr + " (" + BSRaceModel.OutputTime(time) + ")";
				}

				if (m_showCrowdScore) {
					if (__item.isCrowdScoreWaiting ()) {
						scoreStr += " [?]";
					} else {
						float crowdScore = __item.getCrowdScore ();

						if (crowdScore >= 0) {
							scoreStr = scoreStr + " [" + crowdScore.ToString ("0.##") + "]";
						}
					}
				}
			}
			if (showScoreJudges) {
				int nbJudges = __item.getNbJudges ();
				List<float> scoreJudges = __item.getScores (false);
				// When bound to one judge, only that judge's score is shown, or "n/a" if the index
				// is out of range or the score is 0 or below.
				if (m_onlyJudgeIndex >= 0) {
					float toAdd = -1f;
					if (m_onlyJudgeIndex < scoreJudges.Count) {
						toAdd = scoreJudges [m_onlyJudgeIndex];
					}
					if (toAdd <= 0) {
						scoreMain += "n/a";
					} else {
						scoreMain += toAdd.ToString ("0.#");
					}
				} else {
					// With 0 or 1 judges, the trick scores replace the judge scores, and their
					// count sets how many entries are written.
					if (nbJudges <= 1) {
						//No need to check if there is a score of 0, because we want to know the score even if the ridder wasn't move nor crashed
						if (nbJudges == 1) {
							scoreJudges = __item.getTricksScores (0);
						} else {
							scoreJudges = __item.getTricksScoresBase ();
						}
						nbJudges = scoreJudges.Count;
					}
					for (int i = 0; i < nbJudges; i++) {
						if (i > 0) {
							if (m_horizontal) {
								scoreMain += " | ";
							} else {
								scoreMain += "\n";
							}
						}
						float toAdd = -1f;
						if (i < scoreJudges.Count) {
							toAdd = scoreJudges [i];
						}
						// Scores of 0 or below print "-" until the run is validated. For example,
						// [7.5, 0, 8] on an unvalidated horizontal cell gives "7.5 | - | 8".
						if (toAdd <= 0 && __item.isValidated() == false) {
							scoreMain += "-";
						} else {
							scoreMain += toAdd.ToString ("0.#");
						}
					}
				}
			}
		}

		m_score.setText (scoreStr, false);
		m_score.setStyle (scoreStyle);
		m_judges.setText (scoreMain, false);
		changeBackgroundColor (score, isDiffToMuch, scoreIsTime);

		// A whammy forces the title style, overriding the best-run highlight set above.
		if (m_bgWhammy != null) {
			m_bgWhammy.SetActive (wammy);
			if (wammy) {
				m_score.setStyle ("txt_title");
			}
		}

		bool duringInterference = false;
		bool duringPriority = false;
		int duringStatus = -1;

		bool beforeInterference = false;
		bool beforePriority = false;
		int beforeStatus = -1;

		bool afterInterference = false;
		bool afterPriority = false;
		int afterStatus = -1;

		// If several interferences share a slot, the last one in the list decides that slot's
		// priority and status.
		if (__interferences != null) {
			for (int i = 0; i < __interferences.Count; i++) {
				bool interferencePriority = __interferences [i].isPriority ();
				int interferenceStatus = __interferences [i].getScore ();
				if (__interferences [i].isBefore ()) {
					beforeInterference = true;
					beforePriority = interferencePriority;
					beforeStatus = interferenceStatus;
				} else if (__interferences [i].isAfter ()) {
					afterInterference = true;
					afterPriority = interferencePriority;
					afterStatus = interferenceStatus;
				} else if (__interferences [i].isDuring ()) {
					duringInterference = true;
					duringPriority = interferencePriority;
					duringStatus = interferenceStatus;
				}
			}
		}
		if (m_interferenceBeforeAfter != null) {
				m_interferenceBeforeAfter.SetActive (afterInterference || beforeInterference);
						}
		if (m_interference != null) {
			m_interference.SetActive (duringInterference);
			if (duringInterference) {
				ISUnityUtils.ShowChildWithName (m_interference, duringPriority ? "interference_priority" : "interference_normal");
				ISUnityUtils.SetObjectColor (m_interference, getColorForStatus (duringStatus));
			}
		}
		if (m_interferenceBefore != null) {
			m_interferenceBefore.SetActive (beforeInterference);
			if (beforeInterference) {
				ISUnityUtils.ShowChildWithName (m_interferenceBefore, beforePriority ? "interference_priority" : "interference_normal");
				ISUnityUtils.SetObjectColor (m_interferenceBefore, getColorForStatus (beforeStatus));
			}
		}
		if (m_interferenceAfter != null) {
			m_interferenceAfter.SetActive (afterInterference);
			if (afterInterference) {
				ISUnityUtils.ShowChildWithName (m_interferenceAfter, afterPriority ? "interference_priority" : "interference_normal");
				ISUnityUtils.SetObjectColor (m_interferenceAfter, getColorForStatus (afterStatus));
			}
		}
		return score;
	}

	/// <summary>
	/// Confirmed and not-confirmed statuses get their own colours; every other status uses the
	/// waiting colour.
	/// </summary>
	protected Color getColorForStatus(int _status)
	{
		string styleId = "judge_interference_waiting";
		if (_status == BSEventMgtHeatInterference.STATUS_NOT_CONFIRMED) {
			styleId = "judge_interference_nok";
		} else if (_status == BSEventMgtHeatInterference.STATUS_CONFIRMED) {
			styleId = "judge_interference_ok";
		}
		return ISStylesheet.GetColor (styleId);
	}

	/// <summary>
	/// An unfinalized run that is ready gets the error colour when the judges' largest gap exceeds
	/// the spread, e.g. a gap of 2 with spread 1.5. Otherwise it is ready if all scores are in, or
	/// waiting. Final scores are validated, elapsed times are ready, and everything else is empty.
	/// </summary>
	protected void changeBackgroundColor(float _score, bool _isEmpty = false, bool _scoreIsTime = false)
	{
		string color = "judge_cell_empty";
		if (_score == -1f && _isEmpty == false) {
			if (__item.getMaxDiffBetweenJudges () > __spread){
				color = "judge_cell_error";
			} else if (__item.allScoresEntered ()) {
				color = "judge_cell_ready";
			} else {
				color = "judge_cell_waiting";
			}
		} else if (_score >= 0f) {
			color = _scoreIsTime ? "judge_cell_ready" : "judge_cell_validated";
		}
		m_background.color = ISStylesheet.GetColor (color);
	}

}
