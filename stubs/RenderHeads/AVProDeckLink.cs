// Stand-in for the RenderHeads AVPro DeckLink plug-in (RenderHeads.Media.AVProDeckLink): capture cards.
// Plain stand-in: no cards are found.
using UnityEngine;

namespace RenderHeads.Media.AVProDeckLink
{
    public class Device
    {
        public string Name { get; private set; }
    }

    public static class DeckLink
    {
        public static int GetNumDevices() { return 0; }
        public static Device GetDevice(int index) { return null; }
    }

    public class DeckLinkInput : MonoBehaviour
    {
        public int DeviceIndex { get; set; } = -1;

        public bool Begin(bool search) { return DeckLink.GetDevice(DeviceIndex) != null; }
        public void StopInput() { }
    }

    public class uGUIDisplay : MonoBehaviour
    {
        public DeckLinkInput _inputDecklink;
        public Texture mainTexture { get { return null; } }
    }
}
