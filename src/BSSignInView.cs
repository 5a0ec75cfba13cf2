/*
 * Sign-in form view that forwards its button handlers to the controller and exposes the
 * remember-me toggle, treating a missing toggle as off.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BSSignInController), typeof(BSSignInModel))]
public class BSSignInView : BSAppScreenPageFormView
{
	/// <summary>
	/// Optional; when it is unassigned, setRememberMe does nothing and getRememberMe returns false,
	/// so credentials are not remembered.
	/// </summary>
	public Toggle m_rememberMe = null;

    //--------------------------------------------------------------------------
    // CTRL LINK
    protected BSSignInController getCtrl()
    {
        return __ctrl as BSSignInController;
    }

    //--------------------------------------------------------------------------
    // OPEN
    public void open()
    {
        // Only shows the screen; the controller sizes the content before calling this.
        showScreen();
    }

    //--------------------------------------------------------------------------
    // PAGE
    public void onForgotPassword()
    {
        getCtrl().onForgotPassword();
    }

    public void onSignUp()
    {
        getCtrl().onSignUp();
    }

    public void onBtnEventCrew()
    {
        getCtrl().onBtnEventCrew();
    }

    //--------------------------------------------------------------------------
    // REMEMBER ME
    public void setRememberMe(bool _on)
    {
		if (m_rememberMe != null)
		{
			m_rememberMe.isOn = _on;
		}
    }

    public bool getRememberMe()
    {
		return m_rememberMe != null && m_rememberMe.isOn;
    }
}
