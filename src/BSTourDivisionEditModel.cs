using UnityEngine;

/// <summary>
/// Model component that BSTourDivisionEditView requires on its page. The page's data is held by
/// BSTourDivisionEditController and the app, so the component holds nothing itself.
/// </summary>
public class BSTourDivisionEditModel : MonoBehaviour
{
}
