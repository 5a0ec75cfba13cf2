/*
 * View for judging action pages that keeps an ordered list of scoring widgets inside its layout.
 * The controller looks widgets up by index and creates them through addOperatorWidgetForHeat or
 * the overridable createScoringWidgets. It trims the extras after each heat update. Every widget
 * added here reports size changes so the layout is repositioned, and reloading clears all widgets
 * and asks the controller to rebuild them from its last heat params.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSOrganizerAppJudgingActionPageView : BSAppScreenPageListView
{
    #region UI

    /// <summary>
    /// Optional: setClient skips it when it is unassigned.
    /// </summary>
    public BSServerStatus m_serverStatus;

    #endregion

    //get the controller
    protected BSOrganizerAppJudgingActionPageController getCtrl()
    {
        return __ctrl as BSOrganizerAppJudgingActionPageController;
    }

    public void setClient(BSJudgingNetworkClient _client)
    {
        if (m_serverStatus != null)
        {
            m_serverStatus.setClient(_client);
        }
    }

    #region SCORING WIDGETS

    /// <summary>
    /// Kept in creation order, which is the index order used by getScoringWidgetAtIndex.
    /// </summary>
    protected List<BSAdminAppScoringWidget> __scoringWidgets = new List<BSAdminAppScoringWidget>();


    //get the scoring widget by index
    public BSAdminAppScoringWidget getScoringWidgetAtIndex(int _index)
    {
        // An out-of-range index returns null, which the controller takes as "no widget yet" and
        // creates one.
        if (_index >= 0 && _index < __scoringWidgets.Count)
        {
            return __scoringWidgets[_index];
        }

        return null;
    }

    //get all the scoring widgets
    public List<BSAdminAppScoringWidget> getScoringWidgets()
    {
        // Returns the live list rather than a copy, so callers see later additions and removals.
        return __scoringWidgets;
    }

    //create all the widget from the bottom to top
    public virtual void createScoringWidgets(bool _inverse = false)
    {
    }

    //remove the widget with this HEAT ID
    public void removeScoreWidget(string _heatId)
    {
        for (int i = 0; i < __scoringWidgets.Count; ++i)
        {
            if (__scoringWidgets[i].getScoring().getIdHeat() == _heatId)
            {
                removeScoringWidget(__scoringWidgets[i]);
                repositionItems();
            }
        }
    }

    /// <summary>
    /// Remove the extra widgets more than maxIndex (maxIndex is the total number of visible items)
    /// </summary>
    /// <param name="_indexMax"></param>
    public void removeExtraScoringWidgetsAfterIndex(int _indexMax)
    {
        // Widgets are collected first so that removal does not shift the indexes being walked.
        // Example: with 5 widgets and _indexMax 3, the widgets at indexes 3 and 4 are removed and
        // 3 remain.
        List<BSAdminAppScoringWidget> toRemove = new List<BSAdminAppScoringWidget>();
        for (int i = _indexMax; i < __scoringWidgets.Count; ++i)
        {
            toRemove.Add(__scoringWidgets[i]);
        }

        for (int i=0;i< toRemove.Count; ++i)
        {
            removeScoringWidget(toRemove[i]);
        }

        repositionItems();
    }

    public void clearScoringWidgets()
    {
        // Empties the layout and the list together so the two stay in step.
        m_layout.emptyLayout(true);
        __scoringWidgets.Clear();
    }

    //remove a scoring widget from the list
    protected void removeScoringWidget(BSAdminAppScoringWidget _widget)
    {
        // Removes the widget from both the layout and the list; repositioning is left to the
        // caller.
        m_layout.removeItem(_widget.GetComponent<RectTransform>());
        __scoringWidgets.Remove(_widget);
    }

    //return the new widget
    public BSAdminAppScoringWidget_operator addOperatorWidgetForHeat(BSEventMgtHeat _heat)
    {
        // Picks the prefab from the heat type, checked in the order judging, timing, workout,
        // bvaldador; only judging heats can be inverted.
        string widgetPrefabName = "";

        bool inverse = false;

        if (_heat.isJudging())
        {
            widgetPrefabName = "scoringwidget_judge_operator";
            inverse = _heat.inverseRunParticipants();
        }
        else if (_heat.isTiming())
        {
            widgetPrefabName = "scoringwidget_timing_operator";
        }
        else if (_heat.isWorkout())
        {
            widgetPrefabName = "scoringwidget_workout_operator";
        }
        else if (_heat.isBvaldador())
        {
            widgetPrefabName = "scoringwidget_bvaldador_operator";
        }

        // An unknown heat type leaves the name empty, logs an error and returns null.
        if (!ISString.IsEmpty(widgetPrefabName))
        {
            // The cast yields null if the created widget is not an operator widget.
            return addScoringWidget(widgetPrefabName, inverse) as BSAdminAppScoringWidget_operator;
        }

        Debug.LogError("Can't create scoring operator widget for the heat!");
        return null;
    }

    //return the scoring widget
    protected BSAdminAppScoringWidget addScoringWidget(string _prefabName, bool _inverse = false)
    {
        // Created inside m_layout from a scoring-widget prefab, with the inverse flag passed
        // through.
        GameObject oWidget = createNewItem(_prefabName,
            ISUIController.PrefabType.ScoringWidget,
            m_layout,
            true,
            true,
            ISUIListItem.Type.item,
            "",
            "",
            true,
            "",
            _inverse);

        if (oWidget != null)
        {
            BSAdminAppScoringWidget widget = oWidget.GetComponent<BSAdminAppScoringWidget>();

            if (widget != null)
            {
                // Only objects that carry the widget component are tracked; an object without it
                // is logged and not added to the list.
                __scoringWidgets.Add(widget);
                widget.setSizeChangedCallback(onScoringWidgetSizeChanged);
                widget.setView(this);

                return widget;
            }
            else
            {
                Debug.LogError("Error: the scoring widget named '" + _prefabName + "' does not contain a scoring widget");
            }
        }
        else
        {
            Debug.LogError("Error: can't create scoring widget named '" + _prefabName + "'");
        }
        return null;
    }

    public void onScoringWidgetSizeChanged()
    {
        //reposition others widget if the player becomes ready
        repositionItems();
    }

    /// <summary>
    /// The heat id is not used here; every widget is rebuilt.
    /// </summary>
    public void inverseScoringWidget(string _heatId)
    {
        reloadWidgets();
    }

    //reload scoring widgets
    protected void reloadWidgets()
    {
        // Widgets are cleared before tryReloadHeat so that the replayed heat message recreates
        // them from index 0 with current settings.
        clearScoringWidgets();
        getCtrl().tryReloadHeat();
    }

    #endregion
}
