// Stand-in for the Unity engine (UnityEngine.Video): VideoPlayer keeps the url it is given; Play is logged.
// Plain replacement, not the engine: nothing is decoded or shown.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url { get; set; } = "";
        public void Play() { Debug.Log("VideoPlayer: play " + url); }
    }
}
