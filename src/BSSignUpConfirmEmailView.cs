/*
 * View for the email confirmation form; the resend button forwards to the controller, and setEmail
 * fills the subtitle label.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


[RequireComponent(typeof(BSSignUpConfirmEmailController), typeof(BSSignUpConfirmEmailModel))]
public class BSSignUpConfirmEmailView : BSAppScreenPageFormView
{
    [SerializeField]
    public BSText m_lbl = null;

    //--------------------------------------------------------------------------
    // CTRL LINK
    protected BSSignUpConfirmEmailController getCtrl()
    {
        return __ctrl as BSSignUpConfirmEmailController;
    }

    //--------------------------------------------------------------------------
    // PAGE
    public void onResendCode()
    {
        getCtrl().onResendCode();
    }

    public void setEmail(string _email)
    {
        // Localizes the subtitle key with the email substituted. m_lbl is used without a null
        // check, so it must be assigned.
        m_lbl.setTextAndReplace("check_email_form_subtitle", _email);
    }
}
