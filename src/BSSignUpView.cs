/*
 * Sign-up form view that fills the sport dropdown, forwards the terms and privacy buttons, and
 * adds checks on top of the base form validation.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BSSignUpController), typeof(BSSignUpModel))]
public class BSSignUpView : BSAppScreenPageFormView
{
    /// <summary>
    /// initSportList skips filling when this is unassigned.
    /// </summary>
    [SerializeField]
    public ISDropdown m_dropdown = null;

    //--------------------------------------------------------------------------
    // CTRL LINK
    protected BSSignUpController getCtrl()
    {
        return __ctrl as BSSignUpController;
    }

    //--------------------------------------------------------------------------
    // SPORTS
    public void initSportList(Dictionary<string, string> _options)
    {
        if (m_dropdown != null)
        {
            m_dropdown.initOptions(_options);
        }
    }

    //--------------------------------------------------------------------------
    // OPEN
    public void open()
    {
        showScreen();
    }

    //--------------------------------------------------------------------------
    // PAGE
    public void onTerms()
    {
        getCtrl().onTerms();
    }

    public void onPrivacy()
    {
        getCtrl().onPrivacy();
    }

    //--------------------------------------------------------------------------
    // FORM
    public override bool validateForm()
    {
        // Check value
        bool ok = base.validateForm();
        // The extra checks run only when the base validation passes. Each failing check sets its
        // own field error, so several errors can show at once. Example: a valid email with
        // password abc12 and a different confirmation marks both password fields and returns
        // false.
        if (ok)
        {
            if (!ISString.IsValidEmail(getFormValue("email")))
            {
                setFieldError("email", "common_form_error_email_bad");
                ok = false;
            }

            // Is too short
            string pwd = getFormValue("password");
            // The minimum length is 6 characters, so a 6-character password passes.
            if (pwd.Length < 6)
            {
                setFieldError("password", "common_form_error_password_too_short");
                ok = false;
            }

            string pwd2 = getFormValue("password_confirm");
            if (pwd != pwd2)
            {
                setFieldError("password_confirm", "common_form_error_password_not_same");
                ok = false;
            }
        }

        return ok;
    }
}
