using System;
using System.Collections.Generic;
using Android.Graphics;

namespace FentaRix
{
    /// <summary>
    /// 圖片轉打印指令: scales a picture, turns it into grey levels, then into black/white dots
    /// (1 = black), and packs the dots into ESC/POS raster commands (GS v 0), one per line.
    /// </summary>
    public static class ImageProcessing
    {
        public static Bitmap resizeImage(Bitmap bitmap, int width, int height)
        {
            return Bitmap.CreateScaledBitmap(bitmap, width, height, true);
        }

        /// <summary>Grey level 0 (black) to 255 (white) of each ARGB pixel; transparent counts as white.</summary>
        public static byte[] GrayImage(int[] pixels)
        {
            byte[] gray = new byte[pixels.Length];
            for (int i = 0; i < pixels.Length; i++)
            {
                int argb = pixels[i];
                int a = (argb >> 24) & 0xff;
                int r = (argb >> 16) & 0xff;
                int g = (argb >> 8) & 0xff;
                int b = argb & 0xff;
                int value = (r * 299 + g * 587 + b * 114) / 1000;
                // Blend with white paper by the alpha.
                value = (value * a + 255 * (255 - a)) / 255;
                gray[i] = (byte)value;
            }
            return gray;
        }

        /// <summary>Black where the grey level is below the picture's mean grey level.</summary>
        public static void format_K_threshold(int width, int height, byte[] gray, int[] dots)
        {
            int count = width * height;
            long sum = 0;
            for (int i = 0; i < count; i++)
            {
                sum += gray[i];
            }
            int threshold = count == 0 ? 128 : (int)(sum / count);
            for (int i = 0; i < count; i++)
            {
                dots[i] = gray[i] < threshold ? 1 : 0;
            }
        }

        /// <summary>Ordered dithering with a 16x16 Bayer matrix.</summary>
        public static void format_K_dither16x16(int width, int height, byte[] gray, int[] dots)
        {
            int[,] matrix = BayerMatrix(16);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = y * width + x;
                    // matrix values 0..255 are the thresholds of the 256 grey steps.
                    dots[i] = gray[i] <= matrix[y % 16, x % 16] ? 1 : 0;
                }
            }
        }

        private static int[,] BayerMatrix(int size)
        {
            int[,] m = new int[1, 1];
            for (int n = 1; n < size; n *= 2)
            {
                int[,] next = new int[n * 2, n * 2];
                for (int y = 0; y < n; y++)
                {
                    for (int x = 0; x < n; x++)
                    {
                        int v = m[y, x] * 4;
                        next[y, x] = v;
                        next[y, x + n] = v + 2;
                        next[y + n, x] = v + 3;
                        next[y + n, x + n] = v + 1;
                    }
                }
                m = next;
            }
            return m;
        }

        /// <summary>
        /// One GS v 0 m xL xH 1 0 command per dot line, 8 dots a byte, most significant bit left.
        /// The width should be a multiple of 8.
        /// </summary>
        public static byte[] eachLinePixToCmd(int[] dots, int width, int mode)
        {
            int bytesPerLine = width / 8;
            int height = width == 0 ? 0 : dots.Length / width;
            List<byte> cmd = new List<byte>(height * (bytesPerLine + 8));
            for (int y = 0; y < height; y++)
            {
                AppendLine(cmd, dots, width, y, mode);
            }
            return cmd.ToArray();
        }

        /// <summary>
        /// As eachLinePixToCmd, but each run of blank lines is sent as one paper feed
        /// (ESC J n, n dots) instead of raster data.
        /// </summary>
        public static byte[] eachLinePixToCompressCmd(int[] dots, int width)
        {
            int height = width == 0 ? 0 : dots.Length / width;
            List<byte> cmd = new List<byte>();
            int blank = 0;
            for (int y = 0; y < height; y++)
            {
                bool isBlank = true;
                for (int x = 0; x < width && isBlank; x++)
                {
                    isBlank = dots[y * width + x] == 0;
                }
                if (isBlank)
                {
                    blank++;
                    continue;
                }
                AppendFeed(cmd, blank);
                blank = 0;
                AppendLine(cmd, dots, width, y, 0);
            }
            AppendFeed(cmd, blank);
            return cmd.ToArray();
        }

        private static void AppendFeed(List<byte> cmd, int lines)
        {
            while (lines > 0)
            {
                int n = Math.Min(lines, 255);
                cmd.Add(0x1b);
                cmd.Add(0x4a);
                cmd.Add((byte)n);
                lines -= n;
            }
        }

        private static void AppendLine(List<byte> cmd, int[] dots, int width, int y, int mode)
        {
            int bytesPerLine = width / 8;
            cmd.Add(0x1d);
            cmd.Add(0x76);
            cmd.Add(0x30);
            cmd.Add((byte)mode);
            cmd.Add((byte)(bytesPerLine % 256));
            cmd.Add((byte)(bytesPerLine / 256));
            cmd.Add(1);
            cmd.Add(0);
            for (int b = 0; b < bytesPerLine; b++)
            {
                int value = 0;
                for (int bit = 0; bit < 8; bit++)
                {
                    if (dots[y * width + b * 8 + bit] != 0)
                    {
                        value |= 0x80 >> bit;
                    }
                }
                cmd.Add((byte)value);
            }
        }
    }
}
