using System;
using UnityEngine;

/// <summary>
/// Watches the device orientation and raises OnOrientationChange when it switches between
/// portrait and landscape (flat and unknown readings follow the screen's shape, see
/// ISUnityUtils.GetOrientation). Placed once in the scene.
/// </summary>
public class ISScreenOrientationDetector : MonoBehaviour
{
    public static event Action<DeviceOrientation> OnOrientationChange;

    protected bool __isPortrait;

    protected void Start()
    {
        __isPortrait = ISUnityUtils.IsOrientationPortrait();
    }

    protected void Update()
    {
        bool isPortrait = ISUnityUtils.IsOrientationPortrait();
        if (isPortrait != __isPortrait)
        {
            __isPortrait = isPortrait;
            if (OnOrientationChange != null)
            {
                OnOrientationChange(ISUnityUtils.GetOrientation());
            }
        }
    }
}
