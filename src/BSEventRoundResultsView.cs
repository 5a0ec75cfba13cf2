/*
 * List view for round results, with one row per participant and a single header naming the data
 * type on show. The header and every row send their data-type button to the controller.
 * changeDataType then relabels the header and switches each row in place, so the list is not
 * rebuilt. timeToRefresh passes on to the controller's refresh when a controller is attached.
 */
using UnityEngine;

public class BSEventRoundResultsView : BSAppScreenPageListView 
{
    /// <summary>
    /// Header row; null means none has been added since the last emptyList.
    /// </summary>
    protected BSListItem_raceHeader __header;

    protected BSEventRoundResultsController getCtrl()
	{
		return __ctrl as BSEventRoundResultsController;
	}

	protected override string getPrefabName()
	{
		return "list_item_round_participant_result";
	}

    ////
    //// DISPLAY DATA
    ////

    public override void emptyList()
    {
        base.emptyList();
        // Clearing the reference lets addHeader create a fresh header for the rebuilt list.
        __header = null;
    }

    public void addHeader()
    {
        if (__header == null)
        {
            string dataType = getCtrl().getSelectedData();
            string dataLabel = getCtrl().getDataLabel(dataType);

            // If the created item is not a BSListItem_raceHeader, the cast gives null and the next
            // addHeader call tries again.
            __header = addSeparatorRankingHeader(dataLabel, false, null, "list_item_race_header") as BSListItem_raceHeader;
            if (__header != null)
            {
                __header.setOnBtnDataTypeCallback(onBtnChangeDataType);
            }
        }
    }

    protected override void processAddedItem<T>(T _item, BSListItem _script)
    {
        // Rows of any other type get no data-type callback.
        BSListItem_round_participantResult resultItem = _script as BSListItem_round_participantResult;
        if (resultItem != null)
        {
            resultItem.setOnBtnDataTypeCallback(onBtnChangeDataType);
        }
    }

    public void onBtnChangeDataType()
    {
        getCtrl().onBtnChangeDataType();
    }

    public void changeDataType(string _type)
    {
        // Header
        if (__header != null)
        {
            string dataLabel = getCtrl().getDataLabel(_type);
            __header.setLabel(dataLabel);
        }

        // Items
        for (int i = 0; i < __items.Count; i++)
        {
            // Items that are not participant results are skipped.
            BSListItem_round_participantResult item = __items[i] as BSListItem_round_participantResult;
            if (item != null)
            {
                item.setDataType(_type);
            }
        }
    }

    ////
    //// AUTO REFRESH
    ////

    public void startRefresh()
    {   
    }

    public void timeToRefresh()
    {
        if (getCtrl() != null)
        {
            getCtrl().refresh();
        }
    }
}
