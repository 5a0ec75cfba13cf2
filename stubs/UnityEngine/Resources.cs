// Stand-in for the Unity engine (UnityEngine): Resources and TextAsset. Loads `Resources/<path>.*` from beside the
// program: text and data files as TextAsset, PNG/JPG files as Texture2D/Sprite; prefabs and other engine assets are not
// here and load as null. Plain replacement, not the engine.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public byte[] bytes { get { return m_bytes; } }
        public string text
        {
            get
            {
                int bom = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, bom, m_bytes.Length - bom);
            }
        }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] s_images = { ".png", ".jpg", ".jpeg" };
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (f.EndsWith(".meta") || Path.GetFileNameWithoutExtension(f) != Path.GetFileName(path)) continue;
                Object o = FromFile(f, type);
                if (o != null) return o;
            }
            return null;
        }

        static Object FromFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            bool image = Array.IndexOf(s_images, Path.GetExtension(file).ToLowerInvariant()) >= 0;
            Object o = null;
            if (image && (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite) || type == typeof(Object)))
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(file));
                o = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : (Object)tex;
            }
            else if (!image && (type == typeof(TextAsset) || type == typeof(Object)))
                o = new TextAsset(File.ReadAllBytes(file));
            if (o != null) o.name = name;
            return o;
        }
    }
}
