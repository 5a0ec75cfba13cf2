/*
 * Lists one workout row widget per heat participant under m_content and refreshes those rows on
 * every update. The rows are destroyed and rebuilt only when the heat id changes; otherwise the
 * existing rows just refresh. Subclasses change the row prefab and configure each new row through
 * the two virtual hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSDivItem_heatWorkout : BSDivItem_heatWidgetUpdate {

    public new const string PREFAB_NAME = "div_heat_workout";

    public GameObject m_content;

    /// <summary>
    /// Starts as "", so the first update builds rows for any heat with a non-empty id.
    /// </summary>
    protected string __previousHeatId = "";
    protected List<BSListItem_heat_participant_workout> __participants = new List<BSListItem_heat_participant_workout>();

    protected override void updateContent() {
        // Manage heat changes
        string _newHeatId = getItemId();
        // A heat id change rebuilds the rows first and then stores the new id, so the same heat is
        // not rebuilt on the next refresh.
        if (_newHeatId != __previousHeatId) {
            rebuildHeat();
            __previousHeatId = _newHeatId;
        }
        // Refresh participants
        for (int i = 0; i < __participants.Count; i++) {
            __participants[i].refresh(false, false, false);
        }
    }

    protected void resetAll() {
        // The list is cleared together with destroying the children, so the list never holds rows
        // that have been destroyed.
        __participants.Clear();
        ISUnityUtils.DestroyChildren(m_content);
    }

    protected void buildParticipants() {
        BSEventMgtHeat _heat = getItem();
        if (_heat != null) {
            List<BSEventMgtHeatParticipant> _parts = _heat.getParticipants(false);
            for (int i = 0; i < _parts.Count; i++) {
                BSListItem_heat_participant_workout _new = createParticipantWidget(_heat, _parts[i]);
                __participants.Add(_new);
            }
        }
    }

    protected virtual string getPrefabName() {
        return ("list_item_heat_participant_workout");
    }

    protected virtual void configureParticipantWidget(BSListItem_heat_participant _participant) {
    }

    /// <summary>
    /// Instantiates the prefab under m_content, gives the row its heat and then its participant,
    /// and runs the configure hook last. It returns null when the prefab or its component is
    /// missing.
    /// </summary>
    protected virtual BSListItem_heat_participant_workout createParticipantWidget(BSEventMgtHeat _heat, BSEventMgtHeatParticipant _item) {
        GameObject _prefab = ISUIController.Instance.createGameObject(getPrefabName(), ISUIController.PrefabType.ListItem, m_content);
        if (_prefab != null) {
            BSListItem_heat_participant_workout _new = _prefab.GetComponent<BSListItem_heat_participant_workout>();
            if (_new != null) {
                _new.setHeat(_heat);
                _new.setItem(_item);
                configureParticipantWidget(_new);
                return _new;
            }
        }
        return null;
    }

    protected void rebuildHeat() {
        resetAll();
        buildParticipants();
    }

}
