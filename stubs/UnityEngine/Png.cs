// Stand-in for the Unity engine API (image encoding behind Texture2D.EncodeToPNG, image size reading
// behind WWW.texture): plain C#, no renderer, physics or window system.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>Writes 8-bit RGBA PNG files and reads the size of PNG and JPEG images.</summary>
    internal static class Png
    {
        /// <summary>
        /// Builds PNG bytes by hand. Rows are flipped to top-first and each gets a zero filter
        /// byte. The rows are wrapped in a zlib stream with a header, a DeflateStream body and a
        /// checksum trailer, then split into IHDR, IDAT and IEND chunks, each closed by a CRC from
        /// the table built below. ReadSize takes dimensions from a PNG header or the first JPEG
        /// frame marker.
        /// </summary>
        static readonly uint[] crcTable = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        /// <summary>PNG of w x h pixels; pixels are bottom row first, as in Texture2D.</summary>
        public static byte[] Encode(Color[] px, int w, int h)
        {
            var raw = new byte[(w * 4 + 1) * h];
            int o = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[o++] = 0; // filter: none
                for (int x = 0; x < w; x++)
                {
                    Color c = px[y * w + x];
                    raw[o++] = ToByte(c.r); raw[o++] = ToByte(c.g); raw[o++] = ToByte(c.b); raw[o++] = ToByte(c.a);
                }
            }
            var zlib = new MemoryStream();
            zlib.WriteByte(0x78); zlib.WriteByte(0x9C);
            using (var d = new DeflateStream(zlib, CompressionMode.Compress, true)) d.Write(raw, 0, raw.Length);
            uint a = 1, b = 0;
            foreach (byte v in raw) { a = (a + v) % 65521; b = (b + a) % 65521; }
            WriteBE(zlib, (b << 16) | a);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteBE(ihdr, (uint)w); WriteBE(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5); // 8 bits, RGBA, deflate, no filter, no interlace
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", zlib.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

        static void WriteBE(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteBE(s, (uint)data.Length);
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(t, 0, 4); s.Write(data, 0, data.Length);
            uint c = 0xFFFFFFFFu;
            foreach (byte v in t) c = crcTable[(c ^ v) & 0xFF] ^ (c >> 8);
            foreach (byte v in data) c = crcTable[(c ^ v) & 0xFF] ^ (c >> 8);
            WriteBE(s, c ^ 0xFFFFFFFFu);
        }

        /// <summary>Width and height from a PNG (IHDR) or JPEG (SOFn marker) header.</summary>
        public static bool ReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 137 && d[1] == 80 && d[2] == 78 && d[3] == 71)
            {
                w = BE(d, 16, 4); h = BE(d, 20, 4);
                return true;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) return false;
                byte m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = BE(d, i + 5, 2); w = BE(d, i + 7, 2);
                    return true;
                }
                i += 2 + BE(d, i + 2, 2);
            }
            return false;
        }

        static int BE(byte[] d, int at, int n)
        {
            int v = 0;
            for (int k = 0; k < n; k++) v = (v << 8) | d[at + k];
            return v;
        }
    }
}
