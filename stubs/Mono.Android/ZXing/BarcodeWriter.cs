// Stand-in for ZXing.Net.Mobile's Android barcode writer (not served for this platform): ZXing.Net encodes the
// barcode and this renderer draws its modules into an Android Bitmap of the stand-in.
using Android.Graphics;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public partial class BarcodeWriter : BarcodeWriter<Bitmap>
    {
        public BarcodeWriter() { Renderer = new BitmapRenderer(); }
    }
}

namespace ZXing.Rendering
{
    public partial class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            var bitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    bitmap.SetPixel(x, y, matrix[x, y] ? Color.Black : Color.White);
            return bitmap;
        }
    }
}
