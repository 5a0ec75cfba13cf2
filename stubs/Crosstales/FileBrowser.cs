// Stand-in for the Crosstales file browser (Crosstales.FB). Native dialogs can't be shown here:
// each dialog answers the path that the caller's setting hands it when that path exists, else "" (a cancel).
using System.IO;
using System.Linq;

namespace Crosstales.FB
{
    public static class FileBrowser
    {
        public static string OpenSingleFolder(string title, string directory)
        {
            return Directory.Exists(directory) ? directory : "";
        }

        public static string OpenSingleFile(string title, string directory, string[] extensions)
        {
            if (!File.Exists(directory)) return "";
            string ext = Path.GetExtension(directory).TrimStart('.');
            return extensions == null || extensions.Length == 0 || extensions.Contains(ext) ? directory : "";
        }

        public static string SaveFile(string title, string directory, string defaultName, string[] extensions)
        {
            if (!Directory.Exists(directory) || string.IsNullOrEmpty(defaultName)) return "";
            string name = extensions == null || extensions.Length == 0 ? defaultName : defaultName + "." + extensions[0];
            return Path.Combine(directory, name).Replace("\\", "/");
        }
    }
}
