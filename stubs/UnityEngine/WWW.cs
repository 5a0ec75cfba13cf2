// Stand-in for the Unity engine (UnityEngine): WWW, a download over HttpClient (file:// read from disk), awaited
// by `yield return www`. Plain replacement, not the engine.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient s_http = new HttpClient();
        readonly Task m_task;
        byte[] m_bytes;

        public string error { get; private set; }
        public bool isDone { get { return m_task.IsCompleted; } }

        public WWW(string url)
        {
            m_task = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://")) m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    else m_bytes = await s_http.GetByteArrayAsync(url);
                }
                catch (Exception e) { error = e.Message; }
            });
        }

        // an image that can't be read gives the engine's 8x8 placeholder
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                if (m_bytes != null) t.LoadImage(m_bytes);
                return t;
            }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
        public void Dispose() { }
    }
}
