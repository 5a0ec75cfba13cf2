/*
 * Shows an admin page for the event currently selected in the UI, with menu entries that each open
 * a popup and copy the event id or a URL built from it to the clipboard. Opening reads the
 * selected event id, shows the screen, reports the opened screen to the app and starts a reload.
 * The reload asks the app for the event info and hands the result to reloadContent_back. That
 * callback stores the event in __event, sets the top bar title and builds the menu, so the menu
 * handlers depend on it having run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventInfoController : BSAdminAppScreenPageListCtrl {


    
    // event info...
    protected BSEvent __event;
    
    public BSEventInfoController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl){
    }

    protected BSEventInfoView getView(){
        return __view as BSEventInfoView;
    }

    public override string getScreenCode() {
        return "page_event_info";
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
        // The event to display comes from the UI controller's current selection, not from _params.
        __id = getUICtrl().getSelectedEvent();
        initHeaders("");
        getView().showScreen();

        __app.onScreenOpened(getScreenCode(), __id);

        reloadContent(_fromReload);
    }

    //--------------Reload -----------------------
    protected override void reloadContentRaw(bool _manualReload = false)
    {
        // reloadContent_back is passed as the callback that receives the fetched event.
        getApp().event_getInfo(__id, true, _manualReload, reloadContent_back, "");
    }

    protected void reloadContent_back(BSEvent _event) {
        reloadDone();
        // reloadDone runs first even when the view is not initialised; in that case __event is
        // left unchanged and no menu is built.
        if (!isViewInit()) {
            return;
        }

        __event = _event;

        getUICtrl().setTopBarTitle(getApp().getCurrentEventName(), false);
        // Replaces the "%v" placeholder in the localized label with the event id.
        string txt = ISLocalization.LocalizeAndReplace("event_menu_btn_show_id", __event.getId(), "%v");
        getView().addMenu(txt, BSListItem_menu.MenuIcon.view, onMenuEventShowEventId);
        getView().addMenu("event_menu_btn_iframe", BSListItem_menu.MenuIcon.feed, onMenuEventShowIFrameURL);
        // The registration entry appears only when the current organization uses registration.
        if (getApp().currentOrganizationUseRegistration()) {
            getView().addMenu("event_menu_btn_registration", BSListItem_menu.MenuIcon.users, onMenuEventShowRegistrationURL);
        }
        getView().addMenu("event_menu_btn_data", BSListItem_menu.MenuIcon.play, onMenuEventShowDataXMLURL);

    }


    public void onMenuEventShowEventId(){
        string content = ISLocalization.LocalizeAndReplace("event_menu_event_id_content", __event.getId(), "%v");
        getUICtrl().popupInformation("event_menu_event_id_title", content, null, "", true);
        BSAdminApp.Instance.copyToClipboard( __event.getId() );
    }
    public void onMenuEventShowRegistrationURL(){
        getUICtrl().popupInformation("event_menu_event_registration_title", "event_menu_event_registration_content", null, "", true);
        string url = BSAdminAppConfig.GetURL_iFrameRegistration( __event.getId(), true );
        BSAdminApp.Instance.copyToClipboard( url );
    }
    public void onMenuEventShowIFrameURL(){
        getUICtrl().popupInformation("event_menu_event_iframe_title", "event_menu_event_iframe_content", null, "", true);
        string url = BSAdminAppConfig.GetURL_iFrame( __event.getId() );
        BSAdminApp.Instance.copyToClipboard( url );
    }
    public void onMenuEventShowDataXMLURL(){
        getUICtrl().popupInformation("event_menu_event_data_title", "event_menu_event_data_content", null, "", true);
        string url = BSAdminAppConfig.GetURL_dataXML( __event.getId() );
        BSAdminApp.Instance.copyToClipboard( url );
    }
}
