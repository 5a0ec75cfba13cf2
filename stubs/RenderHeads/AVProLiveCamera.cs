// Stand-in for the RenderHeads AVPro Live Camera plug-in (RenderHeads.Media.AVProLiveCamera): camera devices.
// Plain stand-in: no cameras are found.
using UnityEngine;

namespace RenderHeads.Media.AVProLiveCamera
{
    public class AVProLiveCameraDevice
    {
        public string Name { get; }
    }

    public class AVProLiveCameraManager : MonoBehaviour
    {
        public int NumDevices { get { return 0; } }
        public AVProLiveCameraDevice GetDevice(int index) { return null; }
    }

    public class AVProLiveCamera : MonoBehaviour
    {
        public int _desiredDeviceIndex;

        // no device to open
        public void Begin() { }
        public void OnDestroy() { }
    }

    public class AVProLiveCameraUGUIComponent : MonoBehaviour
    {
        public AVProLiveCamera m_liveCamera;
        public Texture mainTexture { get { return null; } }
    }
}
