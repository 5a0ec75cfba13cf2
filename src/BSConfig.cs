/// <summary>
/// Constants of the app configuration used as default arguments of the app's calls.
/// </summary>
public static class BSConfig
{
    public const int ERROR_CODE_OK = ISError.ERROR_CODE_OK;

    /// <summary>
    /// Membership list filter that keeps the active memberships only (the list screen's live
    /// filter).
    /// </summary>
    public const string MEMBERSHIPS_FILTER_ACTIVE = BSMembershipListController.FILTER_LIVE;
}
