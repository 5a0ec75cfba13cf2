/*
 * Asks the user to pick one heat-draw template from a list and returns the picked value as a
 * string through a callback. It reuses BSPopupInput's fields and fills its list view from
 * PARAM_LIST before showing an empty form.
 */
using System.Collections.Generic;

public class BSPopupInputTplHeatDraw : BSPopupInput
{

    public const string POPUP_INPUT_TPL_HEATDRAW = "popup_input_tpl_heatdraw";
    public const string PARAM_CALLBACK = "callback";
    public const string PARAM_LIST = "list";

    //###
    // ---
    // INIT
    // Methods used to initialize the module
    // ---
    //###

    public override string getName()
    {
        return POPUP_INPUT_TPL_HEATDRAW;
    }

    protected override void init(Dictionary<string, object> _params)
    {
        // Retrieve params
        __autoValidation = _params.ContainsKey("auto_validation") ? (bool)_params["auto_validation"] : false;
        __callback = _params[PARAM_CALLBACK] as System.Action<bool, string>;
        List<BSOrganizationTplHeatDraw> _list = _params[PARAM_LIST] as List<BSOrganizationTplHeatDraw>;
        (m_input as BSFormField_tplHeatDrawListView).init(_list);

        // Display form
        m_input.initContent("");
    }

    //###
    // ---
    // DESTROY
    // Methods used to destroy the module
    // ---
    //###

    protected override void callCallback(bool _ok)
    {
        // Retrieve content
        string _content = m_input.getValue();

        // Close popup
        if (_ok && ISString.IsEmpty(_content))
        {
            // Confirming with nothing picked is reported as a cancel, so a true flag always comes
            // with non-empty content.
            _ok = false;
        }
        closePopup();

        // Notify callback
        if (__callback != null)
        {
            ISEventProcessor.QueueEvent(
                __callback,
                _ok,
                _content);
        }
    }

    protected override void closePopup()
    {
        hide();
    }
}
