/*
 * Builds the scoring display for a single heat. setHeat clears the list, then picks a widget
 * prefab from the heat's kind: only judging heats get one, "scoringwidget_scores", together with
 * the heat's inverse flag. Timing, workout and any other kind leave the prefab empty and end in an
 * error log. createScoringWidget creates the prefab as a locked scoring-widget item in m_layout,
 * registers its component in __scoringWidgets with the size-changed callback and this view, and
 * returns it.
 */
using UnityEngine;

public class BSEventHeatScoresView : BSOrganizerAppJudgingActionPageView
{
	protected BSEventHeatScoresController getCtrl() { return __ctrl as BSEventHeatScoresController; }

	//------ Specific methods
	public void setHeat(string _eventId, BSEventMgtHeat _heat)
	{
		emptyList();
		// A null heat leaves the list empty without logging.
		if (_heat != null)
		{
			string widgetType = "";
			bool inverse = false;
			if (_heat.isJudging())
			{
				widgetType = "scoringwidget_scores";
				inverse = _heat.inverseRunParticipants();
			}
			else if (_heat.isTiming())
			{
				widgetType = "";
			}
			else if (_heat.isWorkout())
			{
				widgetType = "";
			}

			if (!ISString.IsEmpty(widgetType))
			{
				// add scoring widget
				BSAdminAppScoringWidget widget = createScoringWidget(widgetType, inverse);
				if (widget != null)
					widget.setHeat(_eventId, _heat);
			}
			else
				Debug.LogError("Can't create scoring widget for the heat!");
		}
	}

	protected BSAdminAppScoringWidget createScoringWidget(string _prefabName, bool _inverse = false)
	{
		GameObject newItem = createNewItem( _prefabName, ISUIController.PrefabType.ScoringWidget,
                                    m_layout, 
                                    true, // _setCustomLayoutParent
                                    true, // _lock
									ISUIListItem.Type.item, 
                                    "", // _title
                                    "", // _image
                                    true, // _notifyWhenSizeChanged
                                    "", // _accessibilityLabelAppend
							        _inverse);
		// Returns null after logging when the item or its widget component is missing.
		if (newItem != null)
		{
			BSAdminAppScoringWidget widget = newItem.GetComponent<BSAdminAppScoringWidget>();
			if (widget != null)
			{
				__scoringWidgets.Add(widget);
				widget.setSizeChangedCallback(onScoringWidgetSizeChanged);
				widget.setView(this);
				return widget;
			}
			else
				Debug.LogError("Error: the scoring widget named '" + _prefabName + "' does not contain a scoring widget");
		}
		else
			Debug.LogError("Error: can't create scoring widget named '" + _prefabName + "'");

		return null;
	}
}
