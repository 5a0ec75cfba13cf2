/*
 * Edit variant of the workout list: it uses the edit row prefab and gives each new row the stored
 * Action<int, int>. setCallback must be called before rows are built, because the callback is
 * copied into each row only when the row is created.
 */
using UnityEngine;
using System;

public class BSDivItem_heatWorkoutEdit : BSDivItem_heatWorkout {

    public new const string PREFAB_NAME = "div_heat_workout_edit";

    protected Action<int, int> __onAction;

    protected override string getPrefabName() {
        return ("list_item_heat_participant_workout_edit");
    }

    public void setCallback(Action<int, int> _onAction) {
        __onAction = _onAction;
    }

    protected override void configureParticipantWidget(BSListItem_heat_participant _participant) {
        // Rows that are not the edit type are left without a callback.
        BSListItem_heat_participant_workout_edit _widget = _participant as BSListItem_heat_participant_workout_edit;
        if (_widget != null) {
            _widget.setCallback(__onAction);
        }
    }

}
