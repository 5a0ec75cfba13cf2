using UnityEngine;

/// <summary>
/// Model component that BSSignUpConfirmEmailView requires on its page. The page's data is held by
/// BSSignUpConfirmEmailController and the app, so the component holds nothing itself.
/// </summary>
public class BSSignUpConfirmEmailModel : MonoBehaviour
{
}
