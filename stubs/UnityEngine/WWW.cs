// Stand-in for the Unity engine API (WWW, the legacy loader, here for local files only): plain C#,
// no renderer, physics or window system.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Reads a "file://" URL (or a plain path) at construction, so it is done at once.
    /// As a coroutine yield value it waits one frame.</summary>
    public class WWW
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        MovieTexture mov;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) { bytes = new byte[0]; error = e.Message; }
        }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>A new texture of the image's size (pixels blank), or an 8 x 8 placeholder when the
        /// data is not a PNG or JPEG image.</summary>
        public Texture2D texture
        {
            get
            {
                int w, h;
                if (!Png.ReadSize(bytes, out w, out h)) { w = 8; h = 8; }
                return new Texture2D(w, h);
            }
        }

        /// <summary>The video of an .ogg/.ogv file (nothing plays), made once.</summary>
        public MovieTexture movie
        {
            get { if (mov == null) mov = new MovieTexture { name = Path.GetFileNameWithoutExtension(url) }; return mov; }
        }
    }
}
