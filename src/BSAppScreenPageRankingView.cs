/*
 * Ranking list view that renders every row with the participant ranking prefab.
 */
using UnityEngine;
using UnityEngine.UI;


public class BSAppScreenPageRankingView : BSAppScreenPageListView {

    protected override string getPrefabName() {
        return "list_item_participant_ranking";
    }
}
