using UnityEngine;

/// <summary>
/// Model component that BSPresentationView requires on its page. The page's data is held by
/// BSPresentationController and the app, so the component holds nothing itself.
/// </summary>
public class BSPresentationModel : MonoBehaviour
{
}
