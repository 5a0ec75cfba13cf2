/// <summary>
/// Cache manager returned by the replay viewer app's createCacheMgr. It adds no behavior to
/// BSCacheMgr.
/// </summary>
public class BSReplayViewerCacheMgr : BSCacheMgr
{
    public BSReplayViewerCacheMgr()
        : base()
    {

    }
}
