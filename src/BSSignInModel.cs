using UnityEngine;

/// <summary>
/// Model component that BSSignInView requires on its page. The page's data is held by
/// BSSignInController and the app, so the component holds nothing itself.
/// </summary>
public class BSSignInModel : MonoBehaviour
{
}
