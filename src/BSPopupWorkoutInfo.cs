/*
 * Shows a heat's event logo, round name and division. For a workout heat with rules, it also shows
 * the workout type, extra info lines and the stage list. init reads the heat and event id, and a
 * missing heat closes the popup at once. Extra info is gathered as parallel label and value lists,
 * which showAdditionalInfo writes into the fixed slots in order, hiding the rest. showStages
 * rebuilds the layout and flattens each composed stage into a header row followed by indented
 * exercise rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * We have base class
 */
public class BSPopupWorkoutInfo : ISPopupModule
{
    public const string                                             PARAM_ID_EVENT          = "id_event";
    public const string                                             PARAM_HEAT              = "heat";

    public BSImg                                                    m_eventLogo;
    public BSText                                                   m_name;
    public BSText                                                   m_info;
    public BSText                                                   m_type;

    /// <summary>
    /// Indexed together with m_moreInfosLbl and m_moreInfosValues by the same position, so those
    /// two arrays need at least as many entries as this one.
    /// </summary>
    public GameObject[]                                             m_moreInfos;
    public BSText[]                                                 m_moreInfosLbl;
    public BSText[]                                                 m_moreInfosValues;

    public ISUIVerticalLayout                                       m_layout;

    public override string getName() { return ""; }

    protected override void init(Dictionary<string, object> _params)
    {
        // The indexer throws if the key is absent; a value of another type becomes null and is
        // handled below.
        BSEventMgtHeat heat = (_params[PARAM_HEAT] as BSEventMgtHeat);
        if (heat == null)
        {
            Debug.LogError("Heat is empty");
            // Hides the popup; the return skips all display code.
            onBtnClose();
            return;
        }
        string idEvent = (_params[PARAM_ID_EVENT] as string);

        m_eventLogo.loadFromS3(idEvent, BSImg.S3Image.profile, BSImg.S3Entity.competition);
        m_name.setText(heat.getRoundName(), false);

        string infos = BSApp.GetDivisionName(heat.getDivisionId());
        m_info.setText(infos, false);

        // Only workout heats with a workout and rules reach the type, info lines and stages.
        if (heat.isWorkout())
        {
            BSEventMgtHeatMgrScoring_workout heatWrkt = heat.getWorkout();
            if (heatWrkt != null)
            {
                BSEventMgtScoringRules_workout rules = heatWrkt.getRules();

                if (rules != null)
                {
                    // type
                    string type = rules.getWorkoutType();
                    m_type.setText("common_workout_type_" + type, true);

                    List<string> moreInfoLabel = new List<string>();
                    List<string> moreInfoValue = new List<string>();

                    // time cap
                    int tmp = rules.getHeatDuration() * 60;
                    // Each info line is added only when it applies, and the order of the adds
                    // (time cap, stage duration, rounds, penalty) sets the slot order.
                    if (tmp > 0)
                    {
                        moreInfoLabel.Add("list_item_heat_workout_info_time_cap");
                        moreInfoValue.Add(BSRaceModel.OutputTime(tmp, false, false, false));
                    }

                    // stage duration
                    int sd = rules.getStageDuration();
                    if (sd > 0)
                    {
                        moreInfoLabel.Add("list_item_heat_workout_info_stage_duration");
                        moreInfoValue.Add(BSRaceModel.OutputTime(sd, false, false, false));
                    }

                    // nb rounds
                    int nbRounds = rules.getNbRoundsMax();
                    // The round count is shown only when it is above one.
                    if (nbRounds > 1)
                    {
                        moreInfoLabel.Add("list_item_heat_workout_info_nb_rounds");
                        moreInfoValue.Add(nbRounds.ToString());
                    }

                    // penalty time in case of fail/DNF
                    int pt = rules.getPenaltyTime();
                    if (pt > 0)
                    {
                        moreInfoLabel.Add("list_item_heat_workout_info_penalty_time");
                        moreInfoValue.Add(BSRaceModel.OutputTime(pt, false, false, false));
                    }

                    showAdditionalInfo(moreInfoLabel, moreInfoValue);

                    // stages
                    List<BSEventMgtWorkoutStage> stages = rules.getStages();
                    showStages(stages);
                }
            }
        }
    }

    protected void showStages(List<BSEventMgtWorkoutStage> _stages)
    {
        // Emptying first keeps a reopened popup from duplicating rows.
        m_layout.emptyLayout(true);
        for (int i = 0; i < _stages.Count; i++)
        {
            if (_stages[i].isComposed())
            {
                // If the cast fails, the whole stage is skipped, including its exercises.
                BSEventMgtWorkoutStage_composed stageC = (_stages[i] as BSEventMgtWorkoutStage_composed);
                if (stageC != null)
                {
                    // master
                    addStage(stageC);
                    List<BSEventMgtWorkoutStage_exercice> exos = stageC.getExercices();
                    for (int j = 0; j < exos.Count; j++)
                    {
                        addStage(exos[j], true);
                    }
                }
            }
            else
            {
                addStage(_stages[i]);
            }
        }

        // Repositioned once, after all rows are added.
        m_layout.repositionItems();
    }

    protected void addStage(BSEventMgtWorkoutStage _stage, bool _fromComposed = false)
    {
        GameObject s = ISUIController.Instance.createGameObject("widget_stage_line", ISUIController.PrefabType.Widget, m_layout.gameObject);
        if (s != null)
        {
            m_layout.addItem(s);
            BSStageLine bsStage = s.GetComponent<BSStageLine>();
            if (bsStage != null)
            {
                string name = _stage.getName();
                // A composed stage shows only its count, so count 3 gives "x3"; its exercises get
                // a "-- " prefix to read as children.
                if (_stage.isComposed())
                {
                    name = "x" + (_stage as BSEventMgtWorkoutStage_composed).getCount();
                }
                else if (_fromComposed)
                {
                    name = "-- " + name;
                }

                bsStage.setContent(name, false);
            }
        }
    }

    protected void showAdditionalInfo(List<string> _lbl, List<string> _values)
    {
        // Labels beyond the number of slots are not shown.
        for(int i=0; i<_lbl.Count; i++)
        {
            // guard
            if (i < m_moreInfos.Length)
            {
                // active
                m_moreInfos[i].SetActive(true);
                // lbl
                m_moreInfosLbl[i].setText(_lbl[i], true);
                m_moreInfosValues[i].setText(_values[i], false);
            }
        }

        // Hides the slots left unused; for example, 2 labels and 4 slots hide slots 2 and 3, and
        // with more labels than slots this loop does nothing.
        for(int i=_lbl.Count; i<m_moreInfos.Length; i++)
        {
            // unactive
            m_moreInfos[i].SetActive(false);
        }
    }

    /**
     * Cancel button tapped/clicked
     */
    public override void onBtnClose()
    {
        closePopup();
    }

    /**
     * Close the popup
     */
    protected override void closePopup()
    {
        hide();
    }
}
