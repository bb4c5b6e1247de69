/*
 * Turns a string into a barcode or QR code image with ZXing and draws it into a grid cell on a
 * canvas. draw works out the code's length and bar height from the cell size and direction, then
 * asks generateBarcodeBitmap1 for a bitmap. That method encodes the string through
 * MultiFormatWriter, and Map_Render converts the resulting BitMatrix into an Alpha8 bitmap. draw
 * then mirrors, aligns and rotates the bitmap as needed before drawing it. generateBarcodeBitmap2
 * is a separate path fixed to CODE_128 through BarcodeWriter.
 */
using System;
using System.Diagnostics;
using ZXing;
using ZXing.Common;
using Android.Content.Res;
using Android.Graphics.Drawables;
using lanvalia.dorvirio.define;
using Android.Graphics;
using Java.Nio;
using Java.IO;
using Android.OS;

namespace lanvalia.dorvirio.util
{
    public class GridDrawBarcodeUtil
    {
        public static void draw(String s, Canvas canvas, RectF rectF, Paint.FontMetrics paintFontMetrics, GridBarcodeDirection gridBarcodeDirection, GridBarcodeType gridBarcodeType, GridTextAlign gridTextAlign)
        {

            Boolean barcode = false;
            // Top-to-bottom and bottom-to-top codes are laid out sideways, so the cell height
            // becomes the code length and the cell width limits the bar height.
            if (gridBarcodeDirection == GridBarcodeDirection.TopToBottom || gridBarcodeDirection == GridBarcodeDirection.BottomToTop)
            {
                barcode = true;
            }
            // RightToLeft and BottomToTop are produced by mirroring the bitmap horizontally (scale
            // -1, 1), not by a true 180-degree turn.
            Boolean rotate180 = (gridBarcodeDirection == GridBarcodeDirection.RightToLeft || gridBarcodeDirection == GridBarcodeDirection.BottomToTop);
            Boolean bottomAligned = (gridTextAlign == GridTextAlign.BottomLeft || gridTextAlign == GridTextAlign.BottomCenter || gridTextAlign == GridTextAlign.BottomRight);
            // Full font line height reserved for text; e.g. Top -20 and Bottom 5 give 25, so a
            // 100-pixel-high horizontal cell leaves 75 for bars.
            float fbase = Math.Abs(paintFontMetrics.Top) + Math.Abs(paintFontMetrics.Bottom);

            float height;
            float barcodeHeight;
            if (barcode)
            {
                height = rectF.Height();
                if (gridTextAlign == null)
                {
                    barcodeHeight = rectF.Width();
                }
                else
                {
                    barcodeHeight = rectF.Width() - fbase;
                }
            }
            else
            {
                height = rectF.Width();
                if (gridTextAlign == null)
                {
                    barcodeHeight = rectF.Height();
                }
                else
                {
                    barcodeHeight = rectF.Height() - fbase;
                }
            }
            Bitmap bitmap = generateBarcodeBitmap1(s, (int)height, (int)barcodeHeight, gridBarcodeType);

            // A null bitmap means encoding failed, and nothing is drawn.
            if (bitmap != null)
            {
                RectF destRect = new RectF(rectF);
                Bitmap barcodeBitmap = bitmap;
                if (rotate180)
                {
                    Matrix matrix = new Matrix();
                    matrix.PostScale(-1, 1);
                    barcodeBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, false);
                }
                // Bottom-aligned codes keep the cell top and trim the rectangle to the bitmap
                // height. Otherwise the top moves down by the reserved text height.
                if (bottomAligned)
                {
                    destRect.Bottom = destRect.Top + barcodeBitmap.Height;
                }
                else
                {
                    destRect.Top = destRect.Top + fbase;
                }
                // Horizontal codes are drawn as generated; vertical directions are turned a
                // quarter turn to fit the cell.
                if (!barcode)
                {
                    canvas.DrawBitmap(barcodeBitmap, destRect.Left, destRect.Top, null);
                }
                else
                {
                    // Vertical codes are turned 90 degrees and drawn at the cell's own top-left,
                    // so the destRect adjustments above apply only to horizontal codes.
                    Matrix rotation = new Matrix();
                    rotation.PostRotate(90);
                    Bitmap verticalBitmap = Bitmap.CreateBitmap(barcodeBitmap, 0, 0, barcodeBitmap.Width, barcodeBitmap.Height, rotation, false);
                    canvas.DrawBitmap(verticalBitmap, rectF.Left, rectF.Top, null);
                }
            }
        }

        public static Bitmap Map_Render(BitMatrix matrix, BarcodeFormat format, String content, EncodingOptions options)
        {

            // Each set module becomes alpha 255 and each clear one alpha 0, row by row. In the
            // Alpha8 bitmap only the bars are opaque, and width times height bytes match its one
            // byte per pixel.
            int width = matrix.Width;
            int height = matrix.Height;
            byte[] pixels = new byte[(width * height)];
            int idx = 0;
            int blackColour = (int)Color.Black;
            int whiteColour = (int)Color.White;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    pixels[idx] = matrix[x, y] ? (Byte)255 : (Byte)0;
                    idx++;
                }
            }
            ByteBuffer bb = ByteBuffer.Wrap(pixels);
            Bitmap bmp = Bitmap.CreateBitmap(width, height, Bitmap.Config.Alpha8);
            bmp.CopyPixelsFromBuffer(bb);
            
            return bmp;
        }
        public static Bitmap generateBarcodeBitmap2(String s, int w, int h)
        {
            EncodingOptions options = new EncodingOptions { Height = h, Width = w };
            BarcodeWriter writer = new BarcodeWriter();
            writer.Options = options;
            writer.Format = BarcodeFormat.CODE_128;
            Bitmap bitmap = writer.Write(s);
            // The copy is converted to Alpha8 and made mutable.
            return bitmap.Copy(Bitmap.Config.Alpha8, true);
        }
        public static Bitmap generateBarcodeBitmap1(String s, int n, int n2, GridBarcodeType gridBarcodeType)
        {

            if (gridBarcodeType == GridBarcodeType.QRCode)
            {
                try
                {
                    // For QR codes, the UTF-8 bytes are reread as ISO8859-1 so each byte becomes
                    // one char. If that encoding is unsupported, the string stays unchanged.
                    s = ((new Java.Lang.String(new Java.Lang.String(s).GetBytes("UTF-8"), "ISO8859-1"))).ToString();
                }
                catch (Java.IO.UnsupportedEncodingException)
                {
                }
            }

            BarcodeFormat barcodeFormat = GridBarcodeType.parseFormat(gridBarcodeType);
            MultiFormatWriter multiFormatWriter = new MultiFormatWriter();
            BitMatrix bitMatrix;
            // The loop runs once: it breaks after a non-null matrix, and returns null on a null
            // matrix or on any exception, which is printed to the console.
            while (true)
            {
                try
                {
                    bitMatrix = multiFormatWriter.encode(s, barcodeFormat, n, n2);
                    if (bitMatrix == null)
                    {
                        return null;
                    }
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine(e.ToString());
                    System.Console.Write(e.StackTrace);
                    return null;
                }
                break;
            }
            EncodingOptions options = new EncodingOptions { Height = n2, Width = n };
            return Map_Render(bitMatrix, barcodeFormat, s, options);
        }
    }
}
