/*
 * Lists a heat's interferences and deductions, lets the user select one and branches to adding,
 * editing, reopening or deleting it. __judgeIndex decides the mode: -1 is head-judge mode with
 * Edit and Delete buttons, while a judge index hides them and opens editing directly on click.
 * Adding an interference and editing one close this popup and open another, passing the caller's
 * callbacks on unchanged. Adding a deduction, reopening and deleting call BSAdminAppUI directly
 * and then rebuild the list with reloadList. This popup sends no result of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BSPopupInterferenceManage : ISPopupModule {

    public const string PARAM_HEAT = "heat";
    public const string PARAM_JUDGE_INDEX = "judge_index";
    public const string PARAM_CALLBACK_ADD = "callback_add";
    public const string PARAM_CALLBACK_SET = "callback_set";

    public const string ACTION_ADD_INTERFERENCE = "interference";
    public const string ACTION_ADD_DEDUCTION = "deduction";

    public BSButton m_btnEdit;
    public BSButton m_btnDelete;
    public ISUIVerticalLayout m_layout;

    protected BSEventMgtHeat __heat;
    /// <summary>
    /// Selected list entry, either an interference or a deduction; its getObjectType string decides
    /// which actions apply.
    /// </summary>
    protected BSObject __currentSelection;
    /// <summary>
    /// -1 selects head-judge mode; any other value is the index of the judge using the popup.
    /// </summary>
    protected int __judgeIndex = -1;
    /// <summary>
    /// Passed on unchanged to the add and set popups; this class does not invoke them itself.
    /// </summary>
    protected System.Action<bool, Dictionary<string, object>> __callbackAddInter;
    protected System.Action<bool, Dictionary<string, object>> __callbackSetInter;
    /// <summary>
    /// Interference items followed by deduction items, in display order; setSelection passes each
    /// of them the current selection.
    /// </summary>
    protected List<BSListItem> __widgets = new List<BSListItem>();

    //###
    // ---
    // INIT
    // Methods used to initialize the module
    // ---
    //###

    public override string getName()
    {
        return ""; // Singleton popup
    }

    protected override void init(Dictionary<string, object> _params)
    {
        __callbackAddInter = _params[PARAM_CALLBACK_ADD] as System.Action<bool, Dictionary<string, object>>;
        __callbackSetInter = _params[PARAM_CALLBACK_SET] as System.Action<bool, Dictionary<string, object>>;
        __heat = _params[PARAM_HEAT] as BSEventMgtHeat;
        // Direct unboxing: the judge index must be present as a boxed int.
        __judgeIndex = (int)_params[PARAM_JUDGE_INDEX];
        reloadList();
    }

    /// <summary>
    /// Returns an empty string when no heat is set.
    /// </summary>
    public string getHeatId()
    {
        if(__heat != null)
        {
            return __heat.getId();
        }
        return "";
    }

    /// <summary>
    /// Rebuilds the list from the heat's current judging data. The first setSelection(null, false)
    /// resets both buttons before any item exists. The later call selects the entry chosen by
    /// loadInterferences without opening edit, because _fromClick is false. With neither
    /// interferences nor deductions, it goes straight to the add flow, which also closes this
    /// popup.
    /// </summary>
    protected void reloadList()
    {
        // Empty list
        m_layout.emptyLayout();
        __widgets.Clear();
        setSelection(null, false);

        // Fetch list of interferences
        BSEventMgtHeatInterference _toSelect = null;
        int _nbInterferences = 0;
        if (__heat.getJudging().hasPenaltyInterferences())
        {
            _nbInterferences = loadInterferences(ref _toSelect);
        }

        int _nbDeductions = 0;
        if (__heat.getJudging().hasPenaltyDeductions())
        {
            _nbDeductions = loadDeductions();
        }

        // Select first valid interference that is waiting judging, if any
        if (_toSelect != null)
        {
            setSelection(_toSelect, false);
        }

        if(_nbInterferences == 0 && _nbDeductions == 0)
        {
            onBtnAdd();
        }
    }

    /// <summary>
    /// Adds one item per deduction in the order getDeductions returns them and returns their count.
    /// </summary>
    protected int loadDeductions()
    {
        List<BSEventMgtHeatDeduction> _deductions = __heat.getJudging().getDeductions();
        for (int i = 0; i < _deductions.Count; i++)
        {
            addDeductionItem(_deductions[i]);
        }
        return _deductions.Count;
    }

    /// <summary>
    /// Sorts the interferences with their CompareTo and adds one item each. _toSelect becomes the
    /// first waiting interference in sorted order, otherwise the first interference, or null for an
    /// empty list. For example, with sorted entries validated, waiting, waiting, it picks the
    /// second.
    /// </summary>
    protected int loadInterferences(ref BSEventMgtHeatInterference _toSelect)
    {
        List<BSEventMgtHeatInterference> _interferences = __heat.getJudging().getInterferences();
        if (_interferences.Count > 0)
        {
            _interferences.Sort((BSEventMgtHeatInterference a, BSEventMgtHeatInterference b) =>
            {
                return a.CompareTo(b);
            });
            for (int i = 0; i < _interferences.Count; i++)
            {
                addInterference(_interferences[i]);
                if (_interferences[i].isWaiting() && _toSelect == null)
                {
                    _toSelect = _interferences[i];
                }
            }

            if(_toSelect == null)
            {
                _toSelect = _interferences[0];
            }
        }
        else
        {
            _toSelect = null;
        }
        
        return _interferences.Count;
    }

    protected void addInterference(BSEventMgtHeatInterference _interference)
    {
        GameObject _itemGO = ISUIController.Instance.createGameObject("list_item_interference", ISUIController.PrefabType.ListItem, m_layout.gameObject);
        if (_itemGO != null)
        {
            BSListItem_interference _item = _itemGO.GetComponent<BSListItem_interference>();
            if (_item != null)
            {
                m_layout.addItem(_itemGO);
                __widgets.Add(_item);
                _item.initContent(__heat.getJudging(), _interference, __judgeIndex);
                // The lambda captures this item's own interference, so each item selects its own
                // entry.
                _item.onClick.AddListener(() =>
                {
                    setSelection(_interference);
                });
            }
        }
    }

    protected void addDeductionItem(BSEventMgtHeatDeduction _deduction)
    {
        GameObject _itemGO = ISUIController.Instance.createGameObject("list_item_deduction", ISUIController.PrefabType.ListItem, m_layout.gameObject);
        if (_itemGO != null)
        {
            BSListItem_deduction _item = _itemGO.GetComponent<BSListItem_deduction>();
            if (_item != null)
            {
                m_layout.addItem(_itemGO);
                __widgets.Add(_item);
                _item.initContent(__heat.getJudging(), _deduction);
                _item.onClick.AddListener(() =>
                {
                    setSelection(_deduction);
                });
            }
        }
    }

    /// <summary>
    /// Clicking the entry that is already selected opens edit instead of reselecting it; the match
    /// is by reference.
    /// </summary>
    protected void setSelection(BSObject _interference, bool _fromClick = true)
    {
        if(_interference != null && _interference == __currentSelection)
        {
            onBtnEdit();
            return;
        }

        __currentSelection = _interference;
        bool _btnEditEnabled = false;
        if(__currentSelection != null)
        {
            // Only interferences can be edited; deductions can only be deleted.
            _btnEditEnabled = __currentSelection.getObjectType() == "EventMgtHeatInterfence";
        }
        m_btnEdit.interactable = _btnEditEnabled;
        m_btnDelete.interactable = __currentSelection != null;

        // Edit and Delete are shown only in head-judge mode.
        m_btnEdit.gameObject.SetActive(__judgeIndex == -1);
        m_btnDelete.gameObject.SetActive(__judgeIndex == -1);

        for (int i = 0; i < __widgets.Count; i++)
        {
            // Every item receives the new selection, including null.
            __widgets[i].setSelected(_interference);
        }

        // Open edit if necessary
        if(__judgeIndex >= 0)
        {
            if(_fromClick)
            {
                if(_btnEditEnabled)
                {
                    onBtnEdit();
                }
            }
        }
    }

    //###
    // ---
    // USER INPUTS
    // Methods used to manage user inputs (keyboard and click)
    // ---
    //###

    public override void onBtnClose()
    {
        callCallback(false);
    }

    public void onBtnOk()
    {
        callCallback(true);
    }

    //###
    // ---
    // DESTROY
    // Methods used to destroy the module
    // ---
    //###

    protected void callCallback(bool _ok)
    {
        // Close select menu
        closePopup();
    }

    protected override void closePopup()
    {
        hide();
    }

    /// <summary>
    /// Offers interference when the heat uses penalty interferences, and deduction only when it
    /// uses penalty deductions and the head judge is active. This popup is closed before the choice
    /// dropdown opens. The chosen key, ACTION_ADD_INTERFERENCE or ACTION_ADD_DEDUCTION, selects the
    /// next step.
    /// </summary>
    public void onBtnAdd()
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        if (__heat.getJudging().hasPenaltyInterferences())
        {
            options.Add(ACTION_ADD_INTERFERENCE, ISLocalization.Localize("headjudge_scoring_interference_manage_add_action_interference"));
        }
        if (__heat.getJudging().hasPenaltyDeductions() && BSAdminAppUI.GetInstance().isHeadJudgeActive())
        {
            options.Add(ACTION_ADD_DEDUCTION, ISLocalization.Localize("headjudge_scoring_interference_manage_add_action_deduction"));
        }
        onBtnClose();
        BSAdminAppUI.GetInstance().popupInputDropDown(
            "headjudge_scoring_interference_manage_add_title",
            "headjudge_scoring_interference_manage_add_field",
            options,
            "",
            (bool _ok, string _action) =>
            {
                if (_ok)
                {
                    if (_action == ACTION_ADD_INTERFERENCE)
                    {
                        addInterference();
                    }
                    else if (_action == ACTION_ADD_DEDUCTION)
                    {
                        addDeduction();
                    }
                }
            });
    }

    protected void addInterference()
    {
        // Closes this popup before opening the add form; that form's result goes to
        // __callbackAddInter, not back to this list.
        onBtnClose();
        BSAdminAppUI.GetInstance().popupInterferenceAdd(__heat, __callbackAddInter);
    }

    protected void addDeduction()
    {
        Dictionary<string, int> deductions = __heat.getJudging().getPenaltyDeductions();
        Dictionary<string, string> options = new Dictionary<string, string>();
        // Deduction options are keyed by deduction name and labelled with the points negated, e.g.
        // a key k with value 2 shows as "k | -2".
        foreach(var _d in deductions)
        {
            string _text = _d.Key + " | -" + _d.Value;
            options.Add(_d.Key, _text);
        }

        Dictionary<string, string> options2 = new Dictionary<string, string>();
        List<BSEventMgtHeatParticipant> list = __heat.getParticipants();
        // Rider options skip empty slots but keep each participant's position as the key. For
        // participants A, empty, C the keys are "0" and "2", labelled "#1 - A" and "#3 - C".
        for(int i = 0; i < list.Count; i++)
        {
            string name = "n/a";
            if (list[i] != null && !list[i].isUserEmpty())
            {
                name = list[i].getName();
                options2.Add(i.ToString(), "#" + (i + 1).ToString() + " - " + name);
            }
        }

        BSAdminAppUI.GetInstance().popupInputDropDown2(
            "headjudge_scoring_deduction_add_field_rider",
            "headjudge_scoring_deduction_add_field_rider",
            options2,
            "",
            "headjudge_scoring_deduction_add_field_deduction",
            options,
            "",
            (bool _ok, string _riderIndex, string _deduction) =>
            {
                if(_ok)
                {
                    // The points come from the same deductions dictionary the options were built
                    // from, and the list is rebuilt afterwards to show the new entry.
                    BSAdminAppUI.GetInstance().headJudge_addDeduction(
                        __heat.getId(),
                        ISString.ParseInt(_riderIndex, 0),
                        _deduction,
                        deductions[_deduction]);
                    reloadList();
                }
            });
    }

    /// <summary>
    /// Edit acts on interferences only; with a deduction or no selection it does nothing.
    /// </summary>
    public void onBtnEdit()
    {
        if(__currentSelection == null)
        {
            return;
        }

        if(__currentSelection.getObjectType() == "EventMgtHeatInterfence")
        {
            onBtnEdit_interference(__currentSelection as BSEventMgtHeatInterference);
        }
    }

    protected void onBtnEdit_interference(BSEventMgtHeatInterference _interference)
    {
        if (_interference == null)
        {
            return;
        }
        // A validated interference can only be reopened, and only in head-judge mode after
        // confirmation; judges get no action for it.
        if (_interference.isValidated())
        {
            if (__judgeIndex == -1)
            {
                BSAdminAppUI.GetInstance().popupQuestion(
                    "headjudge_scoring_interference_manage_ask_reopen_title",
                    "headjudge_scoring_interference_manage_ask_reopen_field_title",
                    (bool _ok) =>
                    {
                        if (_ok)
                        {
                            BSAdminAppUI.GetInstance().headJudge_reopenInterference(
                                __heat.getId(),
                                _interference.getRiderIndex(),
                                _interference.getRun(),
                                _interference.getSlot());
                            reloadList();
                        }
                    });
            }
        }
        else
        {
            // A judge edits under their own index, while the head judge starts at the
            // interference's first missing judge. The last argument lets the set popup change the
            // judge only in head-judge mode.
            int _judgeIndex = __judgeIndex;
            if(_judgeIndex == -1)
            {
                _judgeIndex = _interference.getFirstMissingJudge();
            }
            onBtnClose();
            BSAdminAppUI.GetInstance().popupInterferenceSet(
                __heat,
                _interference,
                _judgeIndex,
                __callbackSetInter,
                __judgeIndex == -1);
        }
    }

    public void onBtnDelete()
    {
        if(__currentSelection == null)
        {
            return;
        }
        if(__judgeIndex != -1)
        {
            // Disabled for judges
            return;
        }

        // Confirmation popup
        BSAdminAppUI.GetInstance().popupQuestion(
            "headjudge_scoring_interference_manage_ask_remove_title",
            "headjudge_scoring_interference_manage_ask_remove_content",
            (bool _ok) =>
            {
                // The lambda reads __currentSelection when the answer arrives, not when the
                // question opens, so it acts on whatever is selected at that moment.
                if (_ok)
                {
                    // Interferences are identified by heat, rider index, run and slot; deductions
                    // by heat, rider index and their index within that rider.
                    if(__currentSelection.getObjectType() == "EventMgtHeatInterfence")
                    {
                        BSEventMgtHeatInterference _interference = __currentSelection as BSEventMgtHeatInterference;
                        BSAdminAppUI.GetInstance().headJudge_deleteInterference(
                            __heat.getId(),
                            _interference.getRiderIndex(),
                            _interference.getRun(),
                            _interference.getSlot());
                    }
                    else if(__currentSelection.getObjectType() == "EventMgtHeatDeduction")
                    {
                        BSEventMgtHeatDeduction _deduction = __currentSelection as BSEventMgtHeatDeduction;
                        BSAdminAppUI.GetInstance().headJudge_delDeduction(
                            __heat.getId(),
                            _deduction.getRiderIndex(),
                            _deduction.getIndexInRider());
                    }
                    reloadList();
                }
            });
    }
}
