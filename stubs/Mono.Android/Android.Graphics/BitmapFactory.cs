// Stand-in for Android.Graphics.BitmapFactory: decodes PNG (8-bit, not interlaced) for real; other images
// (JPEG, GIF, BMP, WebP, other PNGs) become blank placeholder bitmaps of the size their header gives.
// Bytes that are no image give null, as on Android. Resource pictures are blank placeholders.
using System;
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
    public partial class BitmapFactory : Java.Lang.Object
    {
        /// <summary>Size of a placeholder for a drawable resource (there is no art here).</summary>
        const int ResourcePlaceholderSize = 48;

        public partial class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            byte[] data;
            try { data = File.ReadAllBytes(pathName); }
            catch (Exception) { return null; }
            return Decode(data, opts);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null) return null;
            var copy = new byte[length];
            Array.Copy(data, offset, copy, 0, length);
            return Decode(copy, null);
        }

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) =>
            Bitmap.CreateBitmap(ResourcePlaceholderSize, ResourcePlaceholderSize, Bitmap.Config.Argb8888);

        static Bitmap Decode(byte[] data, Options opts)
        {
            if (!PngCodec.ReadSize(data, out int width, out int height, out string mime)) return null;
            // Bounds only: the image's own size, before any subsampling (as Android documents it).
            if (opts?.InJustDecodeBounds == true) { opts.OutWidth = width; opts.OutHeight = height; return null; }
            int sample = opts == null || opts.InSampleSize <= 1 ? 1 : opts.InSampleSize;
            int w = Math.Max(1, width / sample), h = Math.Max(1, height / sample);
            if (opts != null) { opts.OutWidth = w; opts.OutHeight = h; }
            var full = mime == "image/png" ? PngCodec.Read(data) : null;
            if (full == null) return Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
            if (sample == 1) return full;
            // subsampled: every sample-th pixel
            var small = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    small.Pixels[y * w + x] = full.Pixels[Math.Min(height - 1, y * sample) * width + Math.Min(width - 1, x * sample)];
            return small;
        }
    }

    /// <summary>A small PNG writer and reader for the stand-in bitmaps, and image header sniffing.</summary>
    static class PngCodec
    {
        static readonly byte[] Signature = { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A };

        public static void Write(Bitmap bitmap, Stream stream)
        {
            int w = bitmap.Width, h = bitmap.Height;
            var raw = new byte[h * (w * 4 + 1)];
            int n = 0;
            for (int y = 0; y < h; y++)
            {
                raw[n++] = 0;
                for (int x = 0; x < w; x++)
                {
                    int p = bitmap.Pixels[y * w + x];
                    raw[n++] = (byte)(p >> 16); raw[n++] = (byte)(p >> 8); raw[n++] = (byte)p; raw[n++] = (byte)(p >> 24);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            stream.Write(Signature, 0, Signature.Length);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, w); BigEndian(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6; // 8-bit RGBA
            Chunk(stream, "IHDR", ihdr);
            Chunk(stream, "IDAT", z.ToArray());
            Chunk(stream, "IEND", Array.Empty<byte>());
            stream.Flush();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFF, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFF;
            var c = new byte[4];
            BigEndian(c, 0, unchecked((int)crc));
            s.Write(c, 0, 4);
        }

        static uint[] crcTable;
        static uint Crc(uint crc, byte[] buf, int off, int len)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            for (int i = off; i < off + len; i++) crc = crcTable[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static int BE32(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        static int BE16(byte[] b, int at) => (b[at] << 8) | b[at + 1];
        static int LE16(byte[] b, int at) => b[at] | (b[at + 1] << 8);
        static int LE32(byte[] b, int at) => b[at] | (b[at + 1] << 8) | (b[at + 2] << 16) | (b[at + 3] << 24);

        /// <summary>Reads the picture size from a PNG, JPEG, GIF, BMP or WebP header.</summary>
        public static bool ReadSize(byte[] d, out int width, out int height, out string mime)
        {
            width = height = 0; mime = null;
            if (d == null || d.Length < 10) return false;
            if (d.Length >= 24 && d.AsSpan(0, 8).SequenceEqual(Signature))
            { width = BE32(d, 16); height = BE32(d, 20); mime = "image/png"; }
            else if (d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            { width = LE16(d, 6); height = LE16(d, 8); mime = "image/gif"; }
            else if (d[0] == 'B' && d[1] == 'M' && d.Length >= 26)
            { width = LE32(d, 18); height = Math.Abs(LE32(d, 22)); mime = "image/bmp"; }
            else if (d.Length >= 30 && d[0] == 'R' && d[1] == 'I' && d[8] == 'W' && d[9] == 'E' && d[10] == 'B' && d[11] == 'P')
            {
                mime = "image/webp";
                if (d[15] == ' ') { width = LE16(d, 26) & 0x3FFF; height = LE16(d, 28) & 0x3FFF; }
                else if (d[15] == 'L') { int v = LE32(d, 21); width = (v & 0x3FFF) + 1; height = ((v >> 14) & 0x3FFF) + 1; }
                else if (d[15] == 'X') { width = (d[24] | (d[25] << 8) | (d[26] << 16)) + 1; height = (d[27] | (d[28] << 8) | (d[29] << 16)) + 1; }
            }
            else if (d[0] == 0xFF && d[1] == 0xD8)
            {
                mime = "image/jpeg";
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    int marker = d[i + 1];
                    if (marker == 0xFF) { i++; continue; }
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                    int len = BE16(d, i + 2);
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    { height = BE16(d, i + 5); width = BE16(d, i + 7); break; }
                    i += 2 + len;
                }
            }
            return width > 0 && height > 0;
        }

        /// <summary>Decodes an 8-bit, non-interlaced PNG; null for other kinds.</summary>
        public static Bitmap Read(byte[] d)
        {
            try
            {
                int pos = 8, width = 0, height = 0, depth = 0, colorType = 0, interlace = 0;
                byte[] palette = null, trns = null;
                var idat = new MemoryStream();
                while (pos + 8 <= d.Length)
                {
                    int len = BE32(d, pos);
                    string type = System.Text.Encoding.ASCII.GetString(d, pos + 4, 4);
                    int at = pos + 8;
                    if (type == "IHDR") { width = BE32(d, at); height = BE32(d, at + 4); depth = d[at + 8]; colorType = d[at + 9]; interlace = d[at + 12]; }
                    else if (type == "PLTE") palette = d.AsSpan(at, len).ToArray();
                    else if (type == "tRNS") trns = d.AsSpan(at, len).ToArray();
                    else if (type == "IDAT") idat.Write(d, at, len);
                    else if (type == "IEND") break;
                    pos = at + len + 4;
                }
                if (depth != 8 || interlace != 0) return null;
                int channels = colorType switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
                if (channels == 0) return null;
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                var data = raw.ToArray();
                int stride = width * channels;
                var prev = new byte[stride];
                var line = new byte[stride];
                var colors = new int[width * height];
                int p = 0;
                for (int y = 0; y < height; y++)
                {
                    int filter = data[p++];
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                        int x = data[p++];
                        int pred = filter switch
                        {
                            1 => a,
                            2 => b,
                            3 => (a + b) / 2,
                            4 => Paeth(a, b, c),
                            _ => 0,
                        };
                        line[i] = (byte)(x + pred);
                    }
                    for (int x = 0; x < width; x++)
                    {
                        int o = x * channels, argb;
                        switch (colorType)
                        {
                            case 0: argb = Gray(line[o], 255); break;
                            case 4: argb = Gray(line[o], line[o + 1]); break;
                            case 2: argb = unchecked((int)0xFF000000) | (line[o] << 16) | (line[o + 1] << 8) | line[o + 2]; break;
                            case 3:
                                int k = line[o];
                                int alpha = trns != null && k < trns.Length ? trns[k] : 255;
                                argb = (alpha << 24) | (palette[k * 3] << 16) | (palette[k * 3 + 1] << 8) | palette[k * 3 + 2];
                                break;
                            default: argb = (line[o + 3] << 24) | (line[o] << 16) | (line[o + 1] << 8) | line[o + 2]; break;
                        }
                        colors[y * width + x] = argb;
                    }
                    (prev, line) = (line, prev);
                }
                var bmp = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                bmp.SetPixels(colors);
                return bmp;
            }
            catch (Exception) { return null; }
        }

        static int Gray(int v, int a) => (a << 24) | (v << 16) | (v << 8) | v;

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }
}
