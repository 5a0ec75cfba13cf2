/*
 * Workout operator widget that uses the operator scoring controller and reports itself as a
 * workout. When a heat status panel is assigned, its timer-over callback goes to the scoring
 * controller's onTimerOver.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BSAdminAppScoringWidget_workoutOperator : BSAdminAppScoringWidget_operator
{
    public const string PREFAB_NAME = "scoringwidget_workout_operator";

    public override Type getWidgetType()
    {
        return Type.workoutOperator;
    }

    protected override BSAdminAppScoringCtrl createScoring()
    {
        return new BSAdminAppScoringCtrlOperator(this, BSAdminApp.Instance, BSAdminAppUI.GetInstance());
    }

    public override bool isWorkout()
    {
        return true;
    }

    public override void Awake()
    {
        base.Awake();

        if (m_heatStatus != null)
        {
            m_heatStatus.setTimerOverCallback(onTimerOver);
        }
    }

    public void onTimerOver()
    {
        getScoring().onTimerOver();
    }
}
