// Stand-in for Android.Graphics.Bitmap: a real in-memory pixel buffer (one ARGB int per pixel). Alpha8
// bitmaps keep only the alpha of what is drawn into them, as Android's do. Compress writes a real PNG.
using System;
using System.IO;

namespace Android.Graphics
{
    public partial class Bitmap : Java.Lang.Object
    {
        internal int[] Pixels;
        Config config;

        Bitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0) throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            Width = width;
            Height = height;
            this.config = config ?? Config.Argb8888;
            Pixels = new int[width * height];
            IsMutable = true;
        }

        public int Width { get; }
        public int Height { get; }
        internal bool IsMutable { get; private set; }
        bool IsRecycled { get; set; }
        public int ByteCount => Width * config.BytesPerPixel * Height;
        public Config GetConfig() => config;

        public void Recycle() => IsRecycled = true;

        void CheckAlive()
        {
            // InvalidOperationException here, where Android throws IllegalStateException.
            if (IsRecycled) throw new InvalidOperationException("Can't call on a recycled bitmap");
        }

        /// <summary>Stores a colour as this bitmap's config keeps it.</summary>
        internal int Store(int argb)
        {
            if (config == Config.Alpha8) return argb & unchecked((int)0xFF000000);
            return argb;
        }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config);

        public static Bitmap CreateBitmap(Bitmap source) => CreateBitmap(source, 0, 0, source.Width, source.Height);

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) => CreateBitmap(source, x, y, width, height, null, false);

        /// <summary>Cuts (x, y, width, height) out of the source and maps it through the matrix (nearest pixel).</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            source.CheckAlive();
            if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > source.Width || y + height > source.Height)
                throw new Java.Lang.IllegalArgumentException("x + width must be <= bitmap.width() and y + height must be <= bitmap.height()");
            // A new bitmap is always made here; Android returns the source itself when it is
            // immutable and the whole of it is asked for untransformed.
            if (m == null || m.IsIdentity)
            {
                var cut = new Bitmap(width, height, source.config);
                for (int r = 0; r < height; r++)
                    Array.Copy(source.Pixels, (y + r) * source.Width + x, cut.Pixels, r * width, width);
                cut.IsMutable = false;
                return cut;
            }
            var bounds = new RectF(0, 0, width, height);
            m.MapRect(bounds);
            int w = Math.Max(1, (int)Math.Round(bounds.Width())), h = Math.Max(1, (int)Math.Round(bounds.Height()));
            var result = new Bitmap(w, h, source.config);
            var inverse = new Matrix();
            if (!m.Invert(inverse)) return result;
            var pt = new float[2];
            for (int r = 0; r < h; r++)
                for (int c = 0; c < w; c++)
                {
                    pt[0] = c + bounds.Left + 0.5f; pt[1] = r + bounds.Top + 0.5f;
                    inverse.MapPoints(pt);
                    int sx = (int)Math.Floor(pt[0]), sy = (int)Math.Floor(pt[1]);
                    if (sx >= 0 && sy >= 0 && sx < width && sy < height)
                        result.Pixels[r * w + c] = source.Pixels[(y + sy) * source.Width + x + sx];
                }
            result.IsMutable = false;
            return result;
        }

        /// <summary>Scales to the given size (nearest pixel; no filtering here).</summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            src.CheckAlive();
            // The source itself is returned here whenever the size matches, even when mutable;
            // Android returns it only when it is immutable.
            if (dstWidth == src.Width && dstHeight == src.Height) return src;
            var b = new Bitmap(dstWidth, dstHeight, src.config);
            for (int r = 0; r < dstHeight; r++)
            {
                int sy = Math.Min(src.Height - 1, (int)((long)r * src.Height / dstHeight));
                for (int c = 0; c < dstWidth; c++)
                    b.Pixels[r * dstWidth + c] = src.Pixels[sy * src.Width + Math.Min(src.Width - 1, (int)((long)c * src.Width / dstWidth))];
            }
            return b;
        }

        public Bitmap Copy(Config config, bool isMutable)
        {
            CheckAlive();
            var b = new Bitmap(Width, Height, config);
            for (int i = 0; i < Pixels.Length; i++) b.Pixels[i] = b.Store(Pixels[i]);
            b.IsMutable = isMutable;
            return b;
        }

        public int GetPixel(int x, int y)
        {
            CheckAlive();
            if (x < 0 || y < 0 || x >= Width || y >= Height) throw new Java.Lang.IllegalArgumentException("x and y must be inside the bitmap");
            return Pixels[y * Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            CheckAlive();
            // Android throws IllegalStateException for an immutable bitmap; this stub throws
            // InvalidOperationException.
            if (!IsMutable) throw new InvalidOperationException("Bitmap is immutable");
            if (x < 0 || y < 0 || x >= Width || y >= Height) throw new Java.Lang.IllegalArgumentException("x and y must be inside the bitmap");
            Pixels[y * Width + x] = Store(color.ToArgb());
        }

        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            CheckAlive();
            // Android checks the rectangle and throws IllegalArgumentException; this stub does no
            // checks and leaves any failure to Array.Copy.
            for (int r = 0; r < height; r++)
                Array.Copy(Pixels, (y + r) * Width + x, pixels, offset + r * stride, width);
        }

        internal void SetPixels(int[] pixels)
        {
            for (int i = 0; i < Pixels.Length; i++) Pixels[i] = Store(pixels[i]);
        }

        /// <summary>Copies the pixels out as Android lays them in memory: Alpha8 one byte (alpha) per pixel,
        /// Argb8888 four bytes in R, G, B, A order. (ByteBuffer is the one kind of buffer here.)</summary>
        public void CopyPixelsToBuffer(Java.Nio.Buffer dst)
        {
            CheckAlive();
            var bytes = new byte[ByteCount];
            int n = 0;
            // Colours go out as stored, without the alpha premultiplication that Android's raw
            // ARGB_8888 pixel memory holds by default.
            foreach (int p in Pixels)
            {
                if (config == Config.Alpha8) bytes[n++] = (byte)(p >> 24);
                else { bytes[n++] = (byte)(p >> 16); bytes[n++] = (byte)(p >> 8); bytes[n++] = (byte)p; bytes[n++] = (byte)(p >> 24); }
            }
            ((Java.Nio.ByteBuffer)dst).Put(bytes);
        }

        /// <summary>Fills the pixels from the buffer, laid out as CopyPixelsToBuffer writes them.</summary>
        public void CopyPixelsFromBuffer(Java.Nio.Buffer src)
        {
            CheckAlive();
            var bytes = new byte[ByteCount];
            ((Java.Nio.ByteBuffer)src).Get(bytes);
            for (int i = 0, n = 0; i < Pixels.Length; i++)
            {
                if (config == Config.Alpha8) Pixels[i] = bytes[n++] << 24;
                else { Pixels[i] = (bytes[n + 3] << 24) | (bytes[n] << 16) | (bytes[n + 1] << 8) | bytes[n + 2]; n += 4; }
            }
        }

        /// <summary>Writes the pixels as a PNG image (whatever the format asked for: only PNG is encoded here).</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            CheckAlive();
            PngCodec.Write(this, stream);
            return true;
        }

        public partial class Config : Java.Lang.Object
        {
            Config(string name, int bytesPerPixel) { this.name = name; BytesPerPixel = bytesPerPixel; }
            readonly string name;
            internal int BytesPerPixel { get; }
            public static readonly Config Alpha8 = new Config("ALPHA_8", 1);
            public static readonly Config Argb8888 = new Config("ARGB_8888", 4);
            public override string ToString() => name;
        }

        public partial class CompressFormat : Java.Lang.Object
        {
            CompressFormat(string name) { this.name = name; }
            readonly string name;
            public static readonly CompressFormat Png = new CompressFormat("PNG");
            public static readonly CompressFormat Jpeg = new CompressFormat("JPEG");
            public override string ToString() => name;
        }
    }
}
