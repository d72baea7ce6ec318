// Stand-in for UnityEngine.WWW (Unity engine, not available here): file paths and file:// URLs are read
// at once; there is no network, so http(s) URLs end with an error.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        public Texture2D texture { get; }
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (url.StartsWith("http://") || url.StartsWith("https://")) error = "Cannot resolve destination host";
            else if (!File.Exists(path)) error = "Couldn't open file " + path;
            else { bytes = File.ReadAllBytes(path); texture = new Texture2D(1, 1) { name = Path.GetFileNameWithoutExtension(path) }; }
        }

        public void Dispose() { }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }
}
