/*
 * Shows a summary item for the current heat above a fixed-height event feed. Both are created
 * lazily on the first refreshView with a heat and are updated afterwards. Websocket events that
 * belong to the current heat are appended to the feed, except for several score event types. The
 * widget height follows the summary item's height plus the feed height.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/*
* Widget to display heat detail in EventMgt.
*
* The prefab name for this widget is "scoringwidget_feed".
*/
public class BSAdminAppScoringWidget_feed : BSAdminAppScoringWidget
{
	public const string PREFAB_NAME = "scoringwidget_feed";

	protected BSListItem_heat __heatInfo;
	protected BSDivItem_eventFeed __eventFeed;


	// ********************************************************** //
	// SCORING
	// ********************************************************** //
	public override BSAdminAppScoringWidget.Type getWidgetType()
	{
		return BSAdminAppScoringWidget.Type.feed;
	}

	/*
	* Reset
	*/
	public override void reset()
	{
		base.reset();
	}

	/*
	* Show/Hide content
	*/
	protected override void showContent(bool _show)
	{
		base.showContent(_show);
	}

	/*
	* New event from websocket
	*/
	public override void onMsgNewEvent(BSEventMgtFeedEvent _event)
	{
		// Events for other heats are dropped.
		if(_event.getIdHeat() == getScoring().getIdHeat())
		{
			addFeedEvent(_event);
		}
	}


	/*
	* Refresh only the data, with the current heat chosen.
	*/
	public override void refreshView(bool _newHeat)
	{
		base.refreshView(_newHeat);

		if (!isViewInit())
		{
			// view not ready
			return;
		}

		BSEventMgtHeat item = getScoring().getHeat();
		if(item == null)
		{
			return;
		}

		item.getResult();

		refreshHeat(item, _newHeat);
	}
	protected string __previousHeatId = "";
	/// <summary>
	/// Fixed vertical size of the feed, reused by onHeatSizeChanged when it computes the total
	/// height.
	/// </summary>
	protected float FEED_HEIGHT = 1500.0f;
	protected void refreshHeat(BSEventMgtHeat _heat, bool _newHeat)
	{
		// Created once; later refreshes only update the item and its display flags.
		if(__heatInfo == null)
		{
			__heatInfo = addListItem(
				_heat
				, "list_item_heat"
				, m_layout
				, true
				, ISUIListItem.Type.item
				, ""
				, "", true, "") as BSListItem_heat;
			__heatInfo.setSizeChangedCallback(onHeatSizeChanged);
		}
		__heatInfo.m_showRoundName = true;
		__heatInfo.setItem(_heat);
		__heatInfo.showBtnDetails(false);

		if(__eventFeed == null)
		{
			__eventFeed = addDivItem<BSObject>(_heat
				, "div_event_feed"
				, m_layout
				, true
				, true
				, ""
				, "") as BSDivItem_eventFeed;
			__eventFeed.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, FEED_HEIGHT);
			__eventFeed.setAdVisibility(false);
		}
		// The feed is reloaded only for a new heat, so events appended since the last reload
		// survive ordinary refreshes.
		if(_newHeat)
		{
			__eventFeed.setItem(_heat);
		}
		m_layout.repositionItems();
	}

	public void addFeedEvent(BSEventMgtFeedEvent _event)
	{
		if(__eventFeed != null)
		{
			// Judge score, trick overall, trick scores, remove and reopen events never reach the
			// feed.
			if(_event.getType() == BSEventMgtFeedEvent.TYPE_SCORE_JUDGE)
			{
				return;
			}
			if(_event.getType() == BSEventMgtFeedEvent.TYPE_SCORE_JUDGE_TRICK_OVERALL)
			{
				return;
			}
			if(_event.getType() == BSEventMgtFeedEvent.TYPE_SCORE_JUDGE_TRICK_SCORES)
			{
				return;
			}
			if(_event.getType() == BSEventMgtFeedEvent.TYPE_SCORE_REMOVE)
			{
				return;
			}
			if(_event.getType() == BSEventMgtFeedEvent.TYPE_SCORE_REOPEN)
			{
				return;
			}
			__eventFeed.addFeedEvent(_event);
		}
	}


	public void onHeatSizeChanged()
	{
		// For example, a summary item 300 high gives a widget height of 300 + 1500 = 1800.
		float totalHeight = __heatInfo.getHeight() + FEED_HEIGHT;
		changeHeight(totalHeight);
	}
}
