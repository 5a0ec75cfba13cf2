// Stand-in for the RenderHeads AVPro DeckLink plug-in (RenderHeads.Media.AVProDeckLink): capture cards.
// Plain stand-in: no cards are found.
using UnityEngine;

namespace RenderHeads.Media.AVProDeckLink
{
    public class Device
    {
        public string Name { get; }
    }

    public static class DeckLink
    {
        public static int GetNumDevices() { return 0; }
        public static Device GetDevice(int index) { return null; }
    }

    public class DeckLinkInput : MonoBehaviour
    {
        public int DeviceIndex { get; set; } = -1;

        public void Begin(bool search) { }
        public void StopInput() { }
    }

    public class uGUIDisplay : MonoBehaviour
    {
        public DeckLinkInput _inputDecklink;
        public Texture mainTexture { get { return null; } }
    }
}
