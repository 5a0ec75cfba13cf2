/*
 * Scores widget that reuses the heat widget's behavior and only reports its own widget type.
 */
using UnityEngine;

public class BSAdminAppScoringWidget_scores : BSAdminAppScoringWidget_heat
{
    public const string PREFAB_NAME = "scoringwidget_scores";

    public override Type getWidgetType()
    {
        return Type.scores;
    }
}
