/*
 * Builds the member edit page: a user status block, four user information sections and one section
 * per membership, each added as header and field rows to the list view. The member arrives in the
 * screen params and is written back into the current screen's params, so reloads and the refresh
 * after a deletion show the stored member. Section buttons open the user edit page on a given form
 * page. Membership headers open a popup offering edit, delete and, for memberships with an order
 * item, delete with refund. Deletion asks for confirmation, calls the server, then redraws with
 * the returned member or goes back when none is returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSMemberEditController : BSAdminAppScreenPageListCtrl {

    public const string PARAM_MEMBER = "member";

    /// <summary>
    /// Keys of the membership action dropdown; the popup hands the chosen key back to the callback.
    /// </summary>
    protected const string MEMBERSHIP_ACTION_EDIT = "edit";
    protected const string MEMBERSHIP_ACTION_DELETE = "delete";
    protected const string MEMBERSHIP_ACTION_DELETE_WITH_REFUND = "delete_with_refund";

    protected BSMember __member;

    public BSMemberEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {
    }
    protected BSMemberEditView getView() {
        return __view as BSMemberEditView;
    }

    /// <summary>
    /// Get the screen code
    /// </summary>
    /// <returns></returns>
    public override string getScreenCode() {
        return "page_member_edit";
    }

    protected void initFromParams(Dictionary<string, object> _params) {
        // A missing key or a value that is not a BSMember leaves __member null, and
        // reloadContentRaw then draws nothing.
        BSMember member = _params.ContainsKey(PARAM_MEMBER) ? _params[PARAM_MEMBER] as BSMember : null;
        updateParams(member);
    }

    protected void updateHistoryParams() {
        getUICtrl().updateCurrentScreenParamsValue(PARAM_MEMBER, __member);
    }

    protected void updateParams(BSMember _member) {
        __member = _member;
        updateHistoryParams();
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
        initFromParams(_params);
        initHeaders("");
        getView().showScreen();
        __app.onScreenOpened(getScreenCode(), __id);
        reloadContent(_fromReload);
    }

    protected override void reloadContentRaw(bool _manualReload = false) {
        // reloadDone runs before the guards, so the reload finishes even when the checks below
        // return early.
        reloadDone();
        if (!isViewInit()) {
            return;
        }
        if (__member == null) {
            return;
        }
        BSUser user = __member.getUser();
        if (user == null) {
            return;
        }
        getView().addDiv_userStatus(user);
        // User information
        getView().addHeader("member_edit_form_title_user_info", onBtnEditUserInfos, true, "member_edit_form_btn_edit");
        getView().addFieldValue("common_form_user_name_title", user.getName(), true, null);
        // The gender label is looked up with the key common_gender_name_ followed by the user's
        // gender value.
        getView().addFieldValue("common_form_gender_title", ISLocalization.Localize("common_gender_name_" + user.getGender(), ""), true, null);
        getView().addFieldValue("common_form_birthdate_title", user.getBirthdate(), true, null);
        // Address Info
        getView().addHeader("member_edit_form_title_user_address", onBtnEditUserAddress, true, "member_edit_form_btn_edit");
        getView().addFieldValue("member_edit_form_field_phone", user.getPhoneNumber(false), true, null);
        getView().addFieldValue("member_edit_form_field_address", user.getAddressValue(), true, null);
        // Emergency
        getView().addHeader("member_edit_form_title_user_emergency", onBtnEditUserEmergency, true, "member_edit_form_btn_edit");
        getView().addFieldValue("member_edit_form_field_emergency_name", user.getEmergencyContact(), true, null);
        getView().addFieldValue("member_edit_form_field_emergency_phone", user.getEmergencyPhone(), true, null);
        // More infos
        getView().addHeader("member_edit_form_title_user_additional", onBtnEditUserMoreInfo, true, "member_edit_form_btn_edit");
        getView().addFieldValue("member_edit_form_field_sponsors", user.getSponsors(), true, null);
        getView().addFieldValue("member_edit_form_field_bikebrand", user.getBikeBrand(), true, null);
        getView().addFieldValue("member_edit_form_field_transponder", user.getTransponder(false), true, null);
        // Memberships
        List<BSUserMembership> memberships = __member.getMemberships();
        // Memberships are drawn after the user sections, one section each, in the order
        // getMemberships returns them.
        for (int k = 0; k < memberships.Count; k++) {
            addMembershipInfo(memberships[k]);
        }
    }

    protected void addMembershipInfo(BSUserMembership _userMembership) {
        // A null membership, or one without membership info, adds no rows.
        if (_userMembership == null) {
            return;
        }
        BSDelegationMembershipInfo mInfo = _userMembership.getMembershipInfo();
        if (mInfo == null) {
            return;
        }
        // Membership info div
        getView().addHeader(mInfo.getName(), () => {
            onBtnEditUserMembership(_userMembership);
        }, false, "member_edit_form_btn_edit");
        // The row label is the membership code prefixed with #, and the value is its creation
        // date.
        getView().addFieldValue("#" + _userMembership.getCode(), BSDateTime.FormatDate(_userMembership.getDateCreation(), false), true, null);
        string regionId = mInfo.getRegionId();
        // The region, class, race number, team and crew rows appear only when their value is not
        // empty; region and class are shown by object name, and crew through a localized key.
        if (!ISString.IsEmpty(regionId)) {
            getView().addFieldValue("member_edit_form_field_region", BSApp.GetObjectName("organization:" + regionId), true, null);
        }
        string idDivision = _userMembership.getIdDivision();
        if (!ISString.IsEmpty(idDivision)) {
            getView().addFieldValue("member_edit_form_field_class", BSApp.GetObjectName("organization_division:" + idDivision), true, null);
        }
        string bibNumber = _userMembership.getBibNumber();
        if (!ISString.IsEmpty(bibNumber)) {
            getView().addFieldValue("member_edit_form_field_racenumber", bibNumber, true, null);
        }
        string team = _userMembership.getTeamGroup();
        if (!ISString.IsEmpty(team)) {
            getView().addFieldValue("member_edit_form_field_teamgroup", team, true, null);
        }
        string crew = _userMembership.getCrewType();
        if (!ISString.IsEmpty(crew)) {
            getView().addFieldValue("member_edit_form_field_crewtype", ISLocalization.Localize("common_crew_name_" + crew), true, null);
        }
    }

    public void onBtnEditUserMembership(BSUserMembership _userMembership) {
        if (_userMembership == null) {
            return;
        }
        Dictionary<string, string> options = new Dictionary<string, string>();
        options.Add(MEMBERSHIP_ACTION_EDIT, ISLocalization.Localize("member_edit_popup_edit_action_edit"));
        options.Add(MEMBERSHIP_ACTION_DELETE, ISLocalization.Localize("member_edit_popup_edit_action_delete"));
        // Delete with refund is offered only when the membership is tied to an order item.
        if (!ISString.IsEmpty(_userMembership.getIdOrderItem())) {
            options.Add(MEMBERSHIP_ACTION_DELETE_WITH_REFUND, ISLocalization.Localize("member_edit_popup_edit_action_delete_with_refund"));
        }
        getUICtrl().popupInputDropDown("member_edit_popup_edit_title", "member_edit_popup_edit_label", options, "", (bool _ok, string _action) => {
            // Cancel or an unrecognized key does nothing.
            if (_ok) {
                if (_action == MEMBERSHIP_ACTION_EDIT) {
                    getUICtrl().showPage_member_editUser(_userMembership);
                } else if(_action == MEMBERSHIP_ACTION_DELETE) {
                    removeMembership(_userMembership);
                } else if(_action == MEMBERSHIP_ACTION_DELETE_WITH_REFUND) {
                    removeMembership(_userMembership, true);
                }
            }
        });
    }

    protected void removeMembership(BSUserMembership _userMembership, bool _refundAll = false) {
        // A second confirmation is asked before any server call; declining leaves everything as it
        // is.
        getUICtrl().popupQuestion("member_edit_ask_delete_title", "member_edit_ask_delete_content", (bool _ok) => {
            if (_ok) {
                getApp().admin_deleteUserMembership(_userMembership.getMembershipInfo().getOrganizationId(), __member.getUser().getId(),
                    _userMembership.getId(), (int _error, BSMember _newMember) => {
                        // Error 0 is success. A non-null member means memberships remain, and the
                        // page stores it in the params and redraws from it; null returns to the
                        // previous screen. Other codes are only logged, and the page is left
                        // unchanged.
                        if(_error == 0) {
                            if (_newMember != null) {
                                // Membrs still exist
                                updateParams(_newMember);
                                reloadContent(true);    
                            } else {
                                // All memberships are gone
                                getUICtrl().gotoPreviousScreen("");
                            }
                        } else {
                            Debug.LogError("Error: " + _error);
                        }
                    }, _refundAll);
            }
        });
    }

    public void onBtnEditUserInfos() {
        // The four edit buttons open the same user edit page and differ only in the form page id.
        getUICtrl().showPage_user_edit(__member.getUser(), "form_page_user_info");
    }

    public void onBtnEditUserAddress() {
        getUICtrl().showPage_user_edit(__member.getUser(), "form_page_user_address");
    }

    public void onBtnEditUserEmergency() {
        getUICtrl().showPage_user_edit(__member.getUser(), "form_page_user_emergency");
    }

    public void onBtnEditUserMoreInfo() {
        getUICtrl().showPage_user_edit(__member.getUser(), "form_page_user_more");
    }

    public void onProfileClicked() {
        // Uploads a profile image for the member's user and redraws the page only when the upload
        // reports success.
        getUICtrl().popupUploadImage(__member.getUser().getId(), BSImg.S3Image.profile, BSImg.S3Entity.user, (bool _ok) => {
            if (_ok) {
                reloadContent(true);
            }
        });
    }
}
