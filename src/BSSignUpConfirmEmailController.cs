/*
 * Confirms a newly registered email with a code. The email arrives in the screen parameters, is
 * stored and written back to the history entry, and is shown in the subtitle. Submitting checks
 * the code for that email and goes home on success. A mismatch offers to resend the code, and
 * resending reports its result in a popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class BSSignUpConfirmEmailController : BSAdminAppScreenPageFormCtrl
{
    public const string PARAM_EMAIL = "email";

    /// <summary>
    /// Used for both verification and resend; it is empty when the parameter is missing.
    /// </summary>
    protected string __email = "";

    public BSSignUpConfirmEmailController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //--------------------------------------------------------------------------
    // VIEW
    protected BSSignUpConfirmEmailView getView()
    {
        return __view as BSSignUpConfirmEmailView;
    }

    public override string getScreenCode()
    {
        return "page_signup_confirm_email";
    }

    //--------------------------------------------------------------------------
    // PARAMS
    protected void initFromParams(Dictionary<string, object> _params)
    {
        // A non-string email parameter reads as null, not as an empty string.
        string email = _params.ContainsKey(PARAM_EMAIL) ? _params[PARAM_EMAIL] as string : "";

        updateParams(email);
    }

    protected void updateHistoryParams()
    {
        getUICtrl().updateCurrentScreenParamsValue(PARAM_EMAIL, __email);
    }

    protected void updateParams(string _email)
    {
        __email = _email;

        updateHistoryParams();
    }

    //--------------------------------------------------------------------------
    // OPEN
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initFromParams(_params);
        initHeaders();

        getUICtrl().hideMenu();
        getView().resizeContent(0f, getUICtrl().getTopBarHeight(false));
        getView().showScreen();

        getView().setEmail(__email);
        
        __app.onScreenOpened(getScreenCode());
    }

    public void onResendCode()
    {
        // Any code other than OK or -3 keeps the retry message set as the default.
        getApp().appUserAdmin_resendEmailCode(__email, delegate (int _error)
        {
            string text = "signup_popup_error_retry";
            switch(_error)
            {
                case ISError.ERROR_CODE_OK:
                    text = "check_email_popup_resend_ok";
                    break;

                case -3:
                    text = "check_email_popup_resend_already_confirmed";
                    break;
            }

            getUICtrl().popupInformation("check_email_popup_title", text, null);
        });
    }

    protected override void applyChanges(Dictionary<string, string> _values)
    {
        // _values must hold a code entry.
        getApp().appUserAdmin_verifyEmail(__email, _values["code"], delegate (int _error)
        {
            switch(_error)
            {
                case ISError.ERROR_CODE_OK:
                    getApp().showHome();        // The user should be signed in at this point
                    break;

                case -3:
                    // For -3 the no-match message asks whether to resend; OK calls onResendCode,
                    // which shows its own result popup.
                    getUICtrl().popupQuestion("check_email_popup_title", "check_email_popup_error_nomatch", delegate (bool _ok)
                    {
                        if (_ok)
                        {
                            onResendCode();
                        }
                    });
                    break;

                default:
                    getUICtrl().popupInformation("check_email_popup_title", "check_email_popup_error_retry", null);
                    break;
            }
        });
    }
}
