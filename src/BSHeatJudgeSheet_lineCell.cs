/*
 * Renders one judge-sheet cell: the run's score with time, penalty, crowd score and whammy marks,
 * one text per judge score, and an interference marker. The number of judge texts shown follows
 * the number of scores available.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSHeatJudgeSheet_lineCell : MonoBehaviour {
	public const string PREFAB_NAME = "heat_judgesheet_line_cell";
	public BSText m_score;
	public GameObject m_interference;
	public BSText[] m_scoreJudges;

	public void updateContent(BSEventMgtHeatRun _run, BSEventMgtHeatInterference _interference = null, int _nbTopToDrop = 0, int _nbLowToDrop = 0)
	{
		int nbJudgt = 0;
		bool scoreInterference = false;
		if (_interference != null) {
			scoreInterference = true;
			m_interference.SetActive (true);
			ISUnityUtils.ShowChildWithName (m_interference, _interference.isPriority()? "interference_priority" : "interference_normal");
		} else {
			m_interference.SetActive (false);
		}
		// The flag ends up true only when a run exists and is not empty; only then is the score
		// shown.
		bool runIsEmpty = false;
		if (_run != null) {
			runIsEmpty = !_run.isEmpty ();
		}
		if (!runIsEmpty) {
			m_score.gameObject.SetActive (false);
		} else {
			string style = "menu_button";
			if (scoreInterference) {
				style = "score_interference";
			}
			float score = _run.getScore ();
			string text = getScoreStr (score, _run.getRunTime (true), _run.getPenalty ());
			if (_run.isCrowdScoreWaiting ()) {
				text += " [?]";
			} else {
				float crowdScore = _run.getCrowdScore ();

				if (crowdScore >= 0) {
					text += " [" + crowdScore.ToString ("0.##") + "]";
				}
			}
			if (_run.hasWammy ()) {
				text = "* " + text + " *";
			}
			m_score.setText (text, false);
			if (_run.isBest ()) {
				style = "menu_button_selected";
			}

			//Scoretricks
			int nbJudges = _run.getNbJudges ();
			List<float> scoreJudges = _run.getScores (true);
			// With a single judge, the per-judge texts show that judge's trick scores; with no
			// judges, they show the base trick scores.
			if (nbJudges <= 1) {
				//No need to check if there is a score of 0, because we want to know the score even if the ridder wasn't move nor crashed
				if (nbJudges == 1) {
					scoreJudges = _run.getTricksScores (0);
				} else {
					scoreJudges = _run.getTricksScoresBase ();
				}
			}
			//Fill in score
			for (int i = 0; i < scoreJudges.Count; i++) {
				if (i < m_scoreJudges.Length) {
					m_scoreJudges [i].setText (getScoreStr(scoreJudges[i]), false);
					m_scoreJudges [i].gameObject.SetActive (true);
				}
			}
			// Judge texts from this count onward are hidden. For a missing or empty run the count
			// stays 0, so all of them are hidden. Scores beyond the number of texts are dropped.
			nbJudgt = scoreJudges.Count;

			m_score.setStyle (style);
			m_score.gameObject.SetActive (true);
		}
		for (int i = nbJudgt; i < m_scoreJudges.Length; i++) {
			m_scoreJudges [i].gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// A score of 0 or below prints "-". Time and penalty are appended in brackets only when
	/// positive, e.g. 8.5 with penalty 2 and no time gives "8.5 (-2 pts)".
	/// </summary>
	protected string getScoreStr(float _score, float _time = 0f, float _penalty = 0f)
	{
		string result = "";
		if (_score <= 0f) {
			result = "-";
		} else {

			result = _score.ToString ("0.##");
		}
		if (_time > 0 || _penalty > 0f) {
			result += " (";
			if (_time > 0) {

				result += BSRaceModel.OutputTime (_time);
				if (_penalty > 0f) {
					result += " | ";
				}
			}
			if (_penalty > 0f) {

				result += "-" + _penalty.ToString ("0.##") + " pts";
			}
			result += ")";
		}
		return result;
	}
}
