using UnityEngine;

/// <summary>
/// Model component that BSSpotSearchView requires on its page. The page's data is held by
/// BSSpotSearchController and the app, so the component holds nothing itself.
/// </summary>
public class BSSpotSearchModel : MonoBehaviour
{
}
