using UnityEngine;

/// <summary>
/// Plays the app's numbered sound effects (e.g. the heat start horn). Sound output is the
/// device's, so a sound played is only written to the log.
/// </summary>
public static class ISSoundMgr
{
    public static void Play(int _sound)
    {
        Debug.Log("[ISSoundMgr] Play sound " + _sound);
    }
}
