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
        public bool IsMutable { get; private set; }
        public bool IsRecycled { get; private set; }
        public bool HasAlpha => config != Config.Rgb565;
        public int Density { get; set; } = 160;
        public int RowBytes => Width * config.BytesPerPixel;
        public int ByteCount => RowBytes * Height;
        public Config GetConfig() => config;

        public void Recycle() => IsRecycled = true;

        void CheckAlive()
        {
            if (IsRecycled) throw new InvalidOperationException("Can't call on a recycled bitmap");
        }

        /// <summary>Stores a colour as this bitmap's config keeps it.</summary>
        internal int Store(int argb)
        {
            if (config == Config.Alpha8) return argb & unchecked((int)0xFF000000);
            if (config == Config.Rgb565) return argb | unchecked((int)0xFF000000);
            return argb;
        }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config);

        public static Bitmap CreateBitmap(int[] colors, int width, int height, Config config)
        {
            var b = new Bitmap(width, height, config);
            for (int i = 0; i < b.Pixels.Length; i++) b.Pixels[i] = b.Store(colors[i]);
            b.IsMutable = false;
            return b;
        }

        public static Bitmap CreateBitmap(Bitmap source) => CreateBitmap(source, 0, 0, source.Width, source.Height);

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) => CreateBitmap(source, x, y, width, height, null, false);

        /// <summary>Cuts (x, y, width, height) out of the source and maps it through the matrix (nearest pixel).</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            source.CheckAlive();
            if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > source.Width || y + height > source.Height)
                throw new Java.Lang.IllegalArgumentException("x + width must be <= bitmap.width() and y + height must be <= bitmap.height()");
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

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            src.CheckAlive();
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
            if (!IsMutable) throw new InvalidOperationException("Bitmap is immutable");
            if (x < 0 || y < 0 || x >= Width || y >= Height) throw new Java.Lang.IllegalArgumentException("x and y must be inside the bitmap");
            Pixels[y * Width + x] = Store(color.ToArgb);
        }

        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            CheckAlive();
            for (int r = 0; r < height; r++)
                Array.Copy(Pixels, (y + r) * Width + x, pixels, offset + r * stride, width);
        }

        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            CheckAlive();
            for (int r = 0; r < height; r++)
                for (int c = 0; c < width; c++)
                    Pixels[(y + r) * Width + x + c] = Store(pixels[offset + r * stride + c]);
        }

        public void EraseColor(Color color)
        {
            int v = Store(color.ToArgb);
            for (int i = 0; i < Pixels.Length; i++) Pixels[i] = v;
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
            public static readonly Config Rgb565 = new Config("RGB_565", 2);
            public static readonly Config Argb4444 = new Config("ARGB_4444", 2);
            public static readonly Config Argb8888 = new Config("ARGB_8888", 4);
            public string Name() => name;
            public override string ToString() => name;
        }

        public partial class CompressFormat : Java.Lang.Object
        {
            CompressFormat(string name) { this.name = name; }
            readonly string name;
            public static readonly CompressFormat Png = new CompressFormat("PNG");
            public static readonly CompressFormat Jpeg = new CompressFormat("JPEG");
            public static readonly CompressFormat Webp = new CompressFormat("WEBP");
            public override string ToString() => name;
        }
    }
}
