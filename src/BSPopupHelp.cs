/*
 * Help popup listing questions grouped by category. Each question is a header row with its answer
 * as a child row, and tapping the question toggles it. init reads the questions and screen name,
 * logs a help analytics action, then rebuilds the layout through reloadList. Two widget lists kept
 * alongside the layout let clicks toggle questions and resize the matching answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BSPopupHelp : ISPopupModule {

    public const string PARAM_QUESTIONS = "questions";
    public const string PARAM_SCREEN = "screen";

    public ISUIVerticalLayout m_layout;

    protected string __screenName = "";
    protected List<BSAppDataHelpQuestion> __questions;
    /// <summary>
    /// Cleared together with the layout on every rebuild, so they only hold current widgets.
    /// </summary>
    protected List<BSListItem_helpQuestion> __questionWidgets = new List<BSListItem_helpQuestion>();
    protected List<BSListItem_helpAnswer> __questionAnswerWidgets = new List<BSListItem_helpAnswer>();

    public override string getName() {
        return "";
    }

    protected override void init(Dictionary<string, object> _params) {
        // A missing key gives an empty list; a value of another type casts to null, which is then
        // passed to GetCategories.
        if (_params.ContainsKey(PARAM_QUESTIONS)) {
            __questions = _params[PARAM_QUESTIONS] as List<BSAppDataHelpQuestion>;
        } else {
            __questions = new List<BSAppDataHelpQuestion>();
        }
        // A missing screen name becomes an empty string for analytics.
        __screenName = _params.ContainsKey(PARAM_SCREEN) ? _params[PARAM_SCREEN] as string : "";

        BSAnalyticsMgr.GetInstance().helpAction(BSAnalyticsMgr.HelpAction.help_popup, __screenName);

        reloadList();
    }

    /// <summary>
    /// Each category gets a separator followed by its questions in list order; category order is
    /// the dictionary's enumeration order.
    /// </summary>
    protected void reloadList() {
        m_layout.emptyLayout(true);
        __questionWidgets.Clear();
        __questionAnswerWidgets.Clear();
        Dictionary<string, List<BSAppDataHelpQuestion>> categories = BSAppDataHelpQuestion.GetCategories(__questions);
        foreach (KeyValuePair<string, List<BSAppDataHelpQuestion>> category in categories) {
            addCategorySeparator(category.Key);
            for (int i = 0; i < category.Value.Count; i++) {
                addQuestion(category.Value[i]);
            }
        }
    }

    /// <summary>
    /// Coroutine that waits 0.2 seconds before resizing every answer, then repositions the layout
    /// once.
    /// </summary>
    protected IEnumerator refreshSizes() {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < __questionAnswerWidgets.Count; i++) {
            __questionAnswerWidgets[i].updateSize();
        }
        m_layout.repositionItems();
    }

    protected void addCategorySeparator(string _category) {
        // The object is parented to the layout but added to it only when it has a separator label
        // component.
        GameObject category = ISUIController.Instance.createGameObject("list_separator_label", ISUIController.PrefabType.ListItem, m_layout.gameObject);
        if (category != null) {
            BSListItem_separatorLabel separator = category.GetComponent<BSListItem_separatorLabel>();
            if (separator != null) {
                m_layout.addItem(category);
                separator.setLabel(_category);
            }
        }
    }

    protected void addQuestion(BSAppDataHelpQuestion _question) {
        GameObject question = ISUIController.Instance.createGameObject("list_help_question", ISUIController.PrefabType.ListItem, m_layout.gameObject);
        if (question != null) {
            BSListItem_helpQuestion listitem = question.GetComponent<BSListItem_helpQuestion>();
            if (listitem != null) {
                listitem.setItem(_question);
                // The question is a header whose id is its code. The answer below is added as a
                // child with that code as both id and parent id.
                m_layout.addItem(question, true, ISUIListItem.Type.header, _question.getCode());
                __questionWidgets.Add(listitem);

                // The lambda captures _question, so each row reports its own question.
                listitem.onClick.AddListener(()=>onQuestionClicked(_question));

                GameObject answer = ISUIController.Instance.createGameObject("list_help_answer", ISUIController.PrefabType.ListItem, m_layout.gameObject);
                if (answer != null) {
                    BSListItem_helpAnswer listitemAnswer = answer.GetComponent<BSListItem_helpAnswer>();
                    if (listitemAnswer != null) {
                        listitemAnswer.setItem(_question);
                        m_layout.addItem(answer, true, ISUIListItem.Type.child, _question.getCode(), _question.getCode());
                        __questionAnswerWidgets.Add(listitemAnswer);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Question widgets are toggled before the layout item, so isExpanded is read after the change,
    /// and analytics logs only expansions. The layout is repositioned, the answer resized, then
    /// repositioned again so the new answer height is used.
    /// </summary>
    public void onQuestionClicked(BSAppDataHelpQuestion _question) {
        string code = _question.getCode();
        toggleVisibility(code);
        ISUIListItem item = m_layout.findItem(code);
        if (item != null) {
            item.toggleVisibility();
            if (item.isExpanded()) {
                BSAnalyticsMgr.GetInstance().helpAction(BSAnalyticsMgr.HelpAction.help_popup, __screenName, code);
            }
        }
        m_layout.repositionItems();
        BSListItem_helpAnswer answer = findAnswerWidget(code);
        if (answer != null) {
            answer.updateSize();
        }
        m_layout.repositionItems();
    }

    protected BSListItem_helpAnswer findAnswerWidget(string _questionId) {
        for (int i = 0; i < __questionAnswerWidgets.Count; i++) {
            if (__questionAnswerWidgets[i].getQuestionId() == _questionId) {
                return __questionAnswerWidgets[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Broadcast; each question widget compares the id with its own.
    /// </summary>
    protected void toggleVisibility(string _questionId) {
        for (int i = 0; i < __questionWidgets.Count; i++) {
            __questionWidgets[i].toggleVisibility(_questionId);
        }
    }

    public override void onBtnClose() {
        callCallback(false);
    }

    public void onBtnOk() {
        callCallback(true);
    }

    /// <summary>
    /// OK and close both end here and only hide the popup; _ok is not used.
    /// </summary>
    protected void callCallback(bool _ok) {
        closePopup();
    }

    protected override void closePopup() {
        hide();
    }
}
