/*
 * Fills a division summary card from a BSEventMgrModel. initContent sets the title, asks
 * getSummaryMetrics for labelled values, spreads them over the fixed m_metrics widgets and hides
 * the rest. getSummaryMetrics picks its lines from the division's preferred scoring type and uses
 * getRunStats to walk every heat for the best score, its holder, an average and a run count.
 * Judging heats add per-rider results through the participant overload, while timing heats report
 * stats from their own timing object.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSDivItem_divisionSummary : BSDivItem
{
    public const string PREFAB_NAME = "div_division_summary";

    public BSText m_title;
    public BSStatWidget_textMetric[] m_metrics;

    //--------------------------------------------------------------

    public BSEventMgrModel getItem()
    {
        return __item as BSEventMgrModel;
    }

    protected override void initContent()
    {
        BSEventMgrModel item = getItem();
        if (item == null)
        {
            return;
        }

        m_title.setText(item.getDivisionName());
        Dictionary<string, string> metrics = getSummaryMetrics(item);
        int index = 0;
        // Metrics beyond the widget count are skipped, because index stops advancing at the last
        // widget; 7 metrics on 5 widgets show only the first 5 enumerated.
        foreach(KeyValuePair<string, string> metric in metrics)
        {
            if (index < m_metrics.Length)
            {
                m_metrics[index].gameObject.SetActive(true);
                // The key, for example 02_participants, is appended to a fixed prefix to form the
                // title key passed to setContent.
                m_metrics[index].setContent("event_summary_metric_title_" + metric.Key, metric.Value);
                index++;
            }
        }
        // Widgets this item does not use are hidden, so values from an earlier item do not linger.
        for(int i=index; i< m_metrics.Length; i++)
        {
            m_metrics[i].gameObject.SetActive(false);
        }
    }

    //--------------------------------------------------------------

    protected Dictionary<string, string> getSummaryMetrics(BSEventMgrModel _model)
    {
        // The numeric key prefixes set the intended order of the lines; the winner line is present
        // only when a winner exists.
        Dictionary<string, string> metrics = new Dictionary<string, string>();

        BSOrganizationEventParticipant winner = _model.getWinner();
        if (winner != null)
        {
            metrics.Add("01_winner", winner.getName());
        }

        metrics.Add("02_participants", _model.getNbParticipants().ToString());

        float bestScore = 0;
        string bestScoreName = "";
        float avgScore = 0;
        int nbRuns = 0;
        // Best and average are computed once and shared by the judging and timing branches, which
        // format them as scores or as lap times.
        getRunStats(_model, ref bestScore, ref bestScoreName, ref avgScore, ref nbRuns);
        // For workout and bvaldador scoring only errors are logged, so the summary shows just the
        // participants, winner and stories lines.
        if (_model.getDivision().getPreferredScoringType() == BSEventMgtScoringRules.ScoringType.judging)
        {
            metrics.Add("03_heats", _model.getNbHeats().ToString());
            metrics.Add("04_nb_runs", nbRuns.ToString());
            metrics.Add("05_best_score", BSAppConfig.FormatScore(bestScore, false) + " (" + bestScoreName + ")");
            metrics.Add("06_avg_score", BSAppConfig.FormatScore(avgScore, false));
        }
        else if (_model.getDivision().getPreferredScoringType() == BSEventMgtScoringRules.ScoringType.timing)
        {
            metrics.Add("03_races", _model.getNbHeats().ToString());
            metrics.Add("04_nb_laps", nbRuns.ToString());
            metrics.Add("05_best_lap", BSRaceModel.OutputTime(bestScore, false, false, true) + " (" + bestScoreName + ")");
            metrics.Add("06_avg_lap", BSRaceModel.OutputTime(avgScore, false, false, true));
        }
        else if (_model.getDivision().getPreferredScoringType() == BSEventMgtScoringRules.ScoringType.workout)
        {
            Debug.LogError("TODO summary metrics for workout");
        }
        else if (_model.getDivision().getPreferredScoringType() == BSEventMgtScoringRules.ScoringType.bvaldador)
        {
            Debug.LogError("TODO summary metrics for bvaldador");
        }

        List<BSEventStory> stories = _model.detectEventStories();
        metrics.Add("07_stories", stories.Count.ToString());

        return metrics;
    }

    /// <summary>
    /// For judging heats, the best is the highest single run score of any participant. For a timing
    /// heat, the heat's best replaces the running best only when it is positive and either nothing
    /// is set yet or it is lower, so the smallest positive timing best wins. The average divides
    /// the combined total by the combined run count.
    /// </summary>
    protected void getRunStats(BSEventMgrModel _model, ref float _bestScore, ref string _bestScoreName, ref float _avgScore, ref int _nbRuns)
    {
        float bestScore = 0;
        string bestScoreName = "";
        float totalScore = 0;
        int nbRuns = 0;

        List<BSEventMgtHeat> heats = _model.findAllHeats();
        for(int j=0; j<heats.Count; j++)
        {
            // These stay 0 for judging heats, so they leave the timing merge below and the totals
            // unchanged.
            float heatBestScore = 0;
            string heatBestScoreName = "";
            float heatTotalScore = 0;
            int heatNbRuns = 0;
            if (heats[j].isTiming())
            {
                heats[j].getTiming().getTimeStats(ref heatBestScore, ref heatBestScoreName, ref heatTotalScore, ref heatNbRuns);
            }
            else if (heats[j].isJudging())
            {
                // compute stats per rider
                List<BSEventMgtHeatParticipant> participants = heats[j].getParticipants(true);
                for (int jj = 0; jj < participants.Count; jj++)
                {
                    float participantBestScore = 0;
                    float participantTotalScore = 0;
                    int nbParticipantRuns = 0;
                    getRunStats(participants[jj].getJudging(), ref participantBestScore, ref participantTotalScore, ref nbParticipantRuns);
                    if (participantBestScore > bestScore)
                    {
                        bestScore = participantBestScore;
                        bestScoreName = participants[jj].getName(false, true);
                    }
                    totalScore += participantTotalScore;
                    nbRuns += nbParticipantRuns;
                }
            }
            // Example: an earlier heat best of 65.1 is replaced by a later 62.4, while a heat
            // reporting 0 changes nothing.
            if (heatBestScore > 0 && (bestScore == 0 || heatBestScore < bestScore))
            {
                bestScore = heatBestScore;
                bestScoreName = heatBestScoreName;
            }
            totalScore += heatTotalScore;
            nbRuns += heatNbRuns;
        }

        _bestScore = bestScore;
        _bestScoreName = bestScoreName;
        _nbRuns = nbRuns;
        // With no runs the average is 0 instead of a division by zero; totals of 170 over 20 runs
        // give 8.5.
        _avgScore = (nbRuns > 0) ? (totalScore / nbRuns) : 0;
    }

    /// <summary>
    /// Best starts at 0 and keeps the maximum score, so empty or all-zero runs give a best of 0;
    /// the total and the count cover every run.
    /// </summary>
    protected void getRunStats(BSEventMgtHeatParticipant_judging _participant, ref float _bestScore, ref float _totalScore, ref int _nbRuns)
    {
        float bestScore = 0;
        float totalScore = 0;
        int nbRuns = 0;

        List<BSEventMgtHeatRun> runs = _participant.getRuns();
        for(int i=0; i<runs.Count; i++)
        {
            float runScore = runs[i].getScore();
            if (runScore > bestScore)
            {
                bestScore = runScore;
            }
            totalScore += runScore;
            nbRuns++;
        }

        _bestScore = bestScore;
        _totalScore = totalScore;
        _nbRuns = nbRuns;
    }
}
