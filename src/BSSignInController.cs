/*
 * Runs the sign-in form. On opening, it hides the menu, sizes the content below the top bar,
 * restores the remember-me toggle and, when remember is set, refills the cached email and
 * password. Submitting calls signIn and then either marks the password field with an error or
 * starts a session using the current remember-me value. The controller also offers password
 * recovery by email and links to sign-up and the launcher scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSSignInController : BSAdminAppScreenPageFormCtrl
{
    public const string PARAM_AUTO_SUBMIT = "auto";

    public BSSignInController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //--------------------------------------------------------------------------
    // VIEW
    protected BSSignInView getView()
    {
        return __view as BSSignInView;
    }

    public override string getScreenCode()
    {
        return "page_signin";
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initHeaders();

        getUICtrl().hideMenu();
        getView().resizeContent(0, getUICtrl().getTopBarHeight(false));
        getView().open();

        __app.onScreenOpened(getScreenCode());

        // Autologin
        bool autoSubmit = false;
        string email = getApp().cache_getAuthEmail();
        string password = getApp().cache_getAuthPassword();
        bool remember = getApp().cache_getAuthRemember();
        // The toggle always mirrors the cached flag, but the fields are filled only when that flag
        // is set.
        getView().setRememberMe(remember);

        if (remember)
        {
            getView().setFormValue("email", email);
            getView().setFormValue("password", password);
        }

        if (string.IsNullOrEmpty(email)==false && string.IsNullOrEmpty(password)==false)
        {
            if (autoSubmit)
            {
                if (getUICtrl().isPopupOpen() == false)
                {
                    getView().onFormSubmit();
                }
                else
                {
                    Debug.LogError("Popup is opened!");
                }
            }
        }
    }

    /// <summary>
    /// Uses the email typed into the form, not the cached one. An empty field shows a prompt asking
    /// for it; otherwise the user confirms in a popup and recovery starts only on OK, ending in a
    /// success or error popup.
    /// </summary>
    public void onForgotPassword()
    {
        string email = getView().getFormValue("email");
        if (string.IsNullOrEmpty(email))
        {
            getUICtrl().popupInformation("signin_forget_password_title", "signin_forget_password_input_email", null);
        }
        else
        {
            // The confirmation text is localized with the email substituted for %v.
            getUICtrl().popupQuestion("signin_forget_password_title", ISLocalization.LocalizeAndReplace("signin_forget_password_confirmation", email, "%v"), delegate (bool _ok)
            {
                if (_ok)
                {
                    getApp().startPasswordRecovery(email, delegate (int _error)
                    {
                        string text = (_error == ISError.ERROR_CODE_OK) ? "signin_forget_password_ok" : "signin_forget_password_error";
                        getUICtrl().popupInformation("signin_forget_password_title", text, null);
                    });
                }
            });
        }
    }

    /// <summary>
    /// _values must contain the email and password keys, because the dictionary indexer throws
    /// KeyNotFoundException otherwise.
    /// </summary>
    protected override void applyChanges(Dictionary<string, string> _values)
    {
        string email = _values["email"];
        string password = _values["password"];
        
        // The remember-me toggle is read inside the reply, so its state when the reply arrives
        // decides whether the credentials are kept.
        getApp().signIn(email, password, delegate (int _error, string _userId)
        {
            if (_error != ISError.ERROR_CODE_OK)
            {
                // Error -3 gets the password-specific message and any other failure gets the
                // generic one; both are shown on the password field.
                string text = (_error == -3) ? "signin_error_password" : "signin_error_other";
                getView().setFieldError("password", text);
            }
            else
            {
                // Save credentials
                bool rememberMe = getView().getRememberMe();

                // Open session
                getApp().startSession(_userId, email, password, rememberMe);
            }
        });
    }

    public void onSignUp()
    {
        getUICtrl().showPage_signUp();
    }

    public void onBtnEventCrew()
    {
        getUICtrl().openLauncherScene();
    }
}
