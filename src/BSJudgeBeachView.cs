/*
 * Builds the beach commentator page with either a feed widget or a scores widget, chosen by a
 * layout string that is also shown in a dropdown. Picking a dropdown entry goes through the
 * controller, which stores the layout and calls initLayout back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class describing the beach commentator judging page
/// </summary>
public class BSJudgeBeachView : BSOrganizerAppJudgingActionPageView {

    public const string LAYOUT_FEED = "feed";
    public const string LAYOUT_SCORES = "scores";

    public ISDropdown m_layoutSelection;

    protected string __currentLayout = "feed";
    
    /// <summary>
    /// Used to add all the scoring widgets relevant for this page
    /// </summary>
    /// <param name="_inverse">Order of widget display</param>
    public override void createScoringWidgets(bool _inverse = false) {
        // Any layout other than LAYOUT_FEED builds the scores widget; the feed widget ignores
        // _inverse.
        if (__currentLayout == LAYOUT_FEED) {
            addScoringWidget("scoringwidget_feed", false);
        } else {
            addScoringWidget("scoringwidget_scores", _inverse);
        }
    }

    protected BSJudgeBeachController getCtrl() {
        return __ctrl as BSJudgeBeachController;
    }

    public void initLayout(string _layout) {
        // Dropdown options are filled only the first time.
        if (!m_layoutSelection.hasOptions()) {
            Dictionary<string, string> options = new Dictionary<string, string>();
            options.Add(LAYOUT_SCORES, ISLocalization.Localize("judge_beach_commentator_layout_selection_item_scores"));
            options.Add(LAYOUT_FEED, ISLocalization.Localize("judge_beach_commentator_layout_selection_item_feed"));
            m_layoutSelection.initOptions(options);
        }
        bool needReload = _layout != __currentLayout;
        __currentLayout = _layout;
        m_layoutSelection.setValue(__currentLayout);
        // Widgets are rebuilt only if some already exist and the layout changed; before the first
        // build, createScoringWidgets reads __currentLayout itself.
        if (__scoringWidgets.Count > 0) {
            if (needReload) {
                reloadWidgets();
            }
        }
    }

    public void onLayoutChanged(int _index) {
        string layout = m_layoutSelection.getValue();
        getCtrl().changeLayout(layout);
    }
}
