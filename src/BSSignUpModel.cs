using UnityEngine;

/// <summary>
/// Model component that BSSignUpView requires on its page. The page's data is held by
/// BSSignUpController and the app, so the component holds nothing itself.
/// </summary>
public class BSSignUpModel : MonoBehaviour
{
}
