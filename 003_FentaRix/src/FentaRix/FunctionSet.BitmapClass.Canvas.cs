using System;
using System.Collections.Generic;
using Android.Graphics;
using ZXing;
using ZXing.Common;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// Bitmap: drawing methods of the label pages built in Bluetooth_Print_Bitmap (text,
            /// lines, pictures and codes in black on the page canvas).
            /// </summary>
            public partial class BitmapClass
            {
                /// <summary>
                /// 文字: draws text with its baseline at (x, y), left aligned, in black.
                /// </summary>
                private static void Canvas_String(ref Canvas canvas, int x, int y, string text, int textSize, int strokeWidth)
                {
                    Paint paint = new Paint(PaintFlags.AntiAlias);
                    paint.StrokeWidth = strokeWidth;
                    paint.TextSize = textSize;
                    paint.Color = Color.Black;
                    paint.TextAlign = Paint.Align.Left;
                    canvas.DrawText(text ?? "", x, y, paint);
                }

                /// <summary>
                /// 圖片: draws the bitmap with its top-left corner at (x, y).
                /// </summary>
                private static void Canvas_Bitmap(ref Canvas canvas, Bitmap bitmap, int x, int y)
                {
                    Paint paint = new Paint(PaintFlags.AntiAlias);
                    paint.Color = Color.Black;
                    canvas.DrawBitmap(bitmap, x, y, paint);
                }

                /// <summary>
                /// 線條: draws a black line from (startX, startY) to (stopX, stopY).
                /// </summary>
                private static void Canvas_Line(ref Canvas canvas, int startX, int startY, int stopX, int stopY, int strokeWidth)
                {
                    Paint paint = new Paint();
                    paint.StrokeWidth = strokeWidth;
                    paint.Color = Color.Black;
                    canvas.DrawLine(startX, startY, stopX, stopY, paint);
                }

                /// <summary>
                /// 二维码 (layout mode "1"): a square QR code of the given size, no wider than
                /// maxWidth. Null when the value cannot be encoded.
                /// </summary>
                private static Bitmap Create_BarCode_1_Bitmap(string value, int size, int maxWidth)
                {
                    try
                    {
                        if (maxWidth > 0 && maxWidth < size)
                        {
                            size = maxWidth;
                        }
                        return lanvalia.dorvirio.util.GridDrawBarcodeUtil.generateBarcodeBitmap1(value, size, size, lanvalia.dorvirio.define.GridBarcodeType.QRCode);
                    }
                    catch
                    {
                        return null;
                    }
                }

                /// <summary>
                /// 条码 (layout mode "2"): a CODE_128 barcode of the given size with the given quiet
                /// zone. Null when the value cannot be encoded.
                /// </summary>
                private static Bitmap Create_BarCode_2_Bitmap(string value, int width, int height, int margin)
                {
                    try
                    {
                        Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
                        hints[EncodeHintType.MARGIN] = margin;
                        BitMatrix bitMatrix = new MultiFormatWriter().encode(value, BarcodeFormat.CODE_128, width, height, hints);
                        if (bitMatrix == null)
                        {
                            return null;
                        }
                        return lanvalia.dorvirio.util.GridDrawBarcodeUtil.Map_Render(bitMatrix, BarcodeFormat.CODE_128, value, new EncodingOptions { Width = width, Height = height });
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }
    }
}
