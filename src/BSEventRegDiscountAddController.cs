using System.Collections.Generic;

/*! \ingroup group_ctrl_pages
 *	@{
 */

/*! \class BSEventRegDiscountAddController BSEventRegDiscountAddController.cs "Island/UI/Controllers/Event/Registration/BSEventRegDiscountAddController.cs"
 * \brief Controller for registration event discount add/edit
 */

public class BSEventRegDiscountAddController : BSAdminAppScreenPageFormCtrl {

    public const string PARAM_TYPE = "type";
    public const string PARAM_ID_EVENT = "id_event";
    public const string PARAM_IS_EDIT = "is_edit";
    public const string PARAM_ITEM = "item";

    protected int __type;
    protected bool __isEdit;
    protected string __idEvent = "";


	//---------------------------------------------------
	//---------------------------------------------------
	/*! \name Public methods
	 *  \{ */

	/*!
     * \brief Constructor
	 * \param _app a BSApp instance
	 * \param _uiCtrl root BSAppUI
	 */
	public BSEventRegDiscountAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) { }

    //! \see BSAppScreenCtrl.getScreenCode
    public override string getScreenCode() { return "page_event_reg_discount_add"; }

	//! \}

	//---------------------------------------------------
	//---------------------------------------------------
	/*! \name Protected methods
	 *  \{ */

	/*!
	 * \brief Init from URL _params
	 * \param _params URL params
	 */
	protected void initFromParams(Dictionary<string, object> _params) {
        // _params is dereferenced without a null check. Missing keys give an empty event id, type
        // 0, add mode and no item. A value of another type makes the unboxing casts throw.
        string idEvent = _params.ContainsKey(PARAM_ID_EVENT) ? _params[PARAM_ID_EVENT] as string : "";
        int type = _params.ContainsKey(PARAM_TYPE) ? (int)_params[PARAM_TYPE] : 0;
        bool isEdit = _params.ContainsKey(PARAM_IS_EDIT) ? (bool)_params[PARAM_IS_EDIT] : false;

        BSEventRegDiscount item = _params.ContainsKey(PARAM_ITEM) ? _params[PARAM_ITEM] as BSEventRegDiscount : null;
		updateParams(type, idEvent, isEdit, item);
	}

	//! \brief Save params to history
	protected void updateHistoryParams() {

		getUICtrl().updateCurrentScreenParamsValue(PARAM_TYPE, __type);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_EVENT, __idEvent);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_IS_EDIT, __isEdit);
		// The item is stored too, so returning through history reopens the same discount.
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ITEM, __item);
	}

	/*!
	 * \brief Change params
	 * \param _type Type
	 * \param _eventId Event ID
	 * \param _isEdit Edition
	 * \param _item item
	 */
	protected void updateParams(int _type, string _eventId, bool _isEdit, BSEventRegDiscount _item) {
        __type = _type;
		__idEvent = _eventId; ;
        __isEdit = _isEdit;
        __item = _item;

		updateHistoryParams();
	}

	//!\see BSAppScreenCtrl.openRaw
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {

		initFromParams(_params);
		initHeaders("");
		getUICtrl().setTopBarTitle( __isEdit ? "event_reg_discount_add_topbar_title_edit" : "event_reg_discount_add_topbar_title_add");

		getView().showScreen();
        __app.onScreenOpened(getScreenCode(), "");

        loadItem();
	}

	/*!
	 * \brief Load item
	 */
	protected void loadItem() {
        loadAdditionalData((Dictionary<string, object> _moreData) => {
            if (__item == null) {
                // Without a passed item a new discount is built. A passed item keeps its data, but
                // its event id and type are overwritten from the params.
                __item = new BSEventRegDiscount(__idEvent, __type);
            } else {
                (__item as BSEventRegDiscount).setIdEvent(__idEvent, __type);
            }
            // The second argument is true only in add mode.
            getView().initForObject(__item, !__isEdit, _moreData);
        });
	}

	/*!
	 * \brief Load data for this page
	 */
	protected void loadAdditionalData(System.Action<Dictionary<string, object>> _callback) {
		Dictionary<string, object> moreData = new Dictionary<string, object>();

		// The callback runs synchronously with an empty dictionary.
		_callback.Invoke(moreData);
	}

	//! \see BSAppScreenCtrl.applyChanges
	protected override void applyChanges(Dictionary<string, string> _values) {
		//Validate form - Create or edit

		if (!__isEdit) {
			getApp().eventReg_addDiscount(_values, manageApplyReturn);
		} else {
			getApp().eventReg_editDiscount(__item.getId(), _values, manageApplyReturn);
		}
	}

	//! \brief Manage save return
	protected void manageApplyReturn(int _error) {
		// Any non-zero code keeps the form open with an error popup. Success returns to the
		// previous screen.
		if (_error != 0) {
			//Error
			getUICtrl().popupInformation("event_reg_discount_add_popup_error_title", "event_reg_discount_add_popup_error_content");

		} else {
			//Ok
			gotoPreviousScreen("");
		}
	}

	//! \}
}
//! \}
