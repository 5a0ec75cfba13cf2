/*
 * Registers a new organisation admin. On opening, the sport dropdown is filled from the app's
 * sport groups. Submitting runs three calls in a chain, each one started only after the previous
 * one succeeds. First it checks that the email and organisation are free, then it creates the
 * account with email and password, and then it creates the organisation and user records with the
 * returned id, after which a session starts. Errors along the chain end in a retry popup, an offer
 * to sign in, or a field error.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSSignUpController : BSAdminAppScreenPageFormCtrl
{
    public BSSignUpController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //--------------------------------------------------------------------------
    // VIEW
    protected BSSignUpView getView()
    {
        return __view as BSSignUpView;
    }

    public override string getScreenCode()
    {
        return "page_signup";
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initHeaders();

        getUICtrl().hideMenu();
        getView().resizeContent(0, getUICtrl().getTopBarHeight(false));
        getView().open();

        // Sport list
        Dictionary<string, string> options = getApp().getOptionsForSportGroups();
        // The options are a key-to-label map handed to the view's dropdown.
        getView().initSportList(options);

        __app.onScreenOpened(getScreenCode());
    }

    public void onTerms()
    {
        getApp().openTermsOfUse();
    }

    public void onPrivacy()
    {
        getApp().openPrivacyPolicy();
    }

    protected override void applyChanges(Dictionary<string, string> _values)
    {
        getApp().appUserAdmin_checkEmailAndOrg(_values["email"], _values["org_name"], delegate (int _error)
        {
            switch (_error)
            {
                case ISError.ERROR_CODE_OK:

                    // Runs only when the check succeeds; the account id it returns links the
                    // organisation and user records created next.
                    getApp().signUp(_values["email"], _values["password"], delegate (int _errorFirebase, string _firebaseId)
                    {
                        if (_errorFirebase == ISError.ERROR_CODE_OK)
                        {
                            getApp().appUserAdmin_createOrgAndUser(_firebaseId, _values["name"], _values["email"], _values["org_name"], _values["org_sport"], delegate (int _errorCreate)
                            {
                                // On success a session starts with the remember-me argument set to
                                // true, so the new credentials are kept.
                                if (_errorCreate == ISError.ERROR_CODE_OK)
                                {
                                    // Save credentials
                                    getApp().startSession(_firebaseId, _values["email"], _values["password"], true);     // No need to wait for the session to start
                                }
                                else
                                {
                                    Debug.LogError("Error while creating the account: " + _errorCreate);
                                    getUICtrl().popupInformation("signup_popup_title", "signup_popup_error_retry", null);
                                }
                            });
                        }
                        else
                        {
                            Debug.LogError("Error while signin up to Firebase: " + _errorFirebase);
                            getUICtrl().popupInformation("signup_popup_title", "signup_popup_error_retry", null);
                        }
                    });

                    break;

                case -2:
                    // -2 offers to switch to the sign-in page and does so only on OK.
                    getUICtrl().popupQuestion("signup_popup_title", "signup_popup_error_already_used", delegate (bool _ok)
                    {
                        if (_ok)
                        {
                            getUICtrl().showPage_signIn();
                        }
                    });
                    break;

                case -3:
                    // -3 is reported on the organisation name field instead of in a popup.
                    getView().setFieldError("org_name", "signup_popup_error_org_exists");
                    break;

                default:
                    Debug.LogError("Error while checking: " + _error);
                    getUICtrl().popupInformation("signup_popup_title", "signup_popup_error_retry", null);
                    break;
            }
        });
    }
}
