<<<<<<< HEAD
// Stand-in for ZXing.Net.Mobile's Android barcode writer (not served for this platform): ZXing.Net encodes the
// barcode and this renderer draws its modules into an Android Bitmap of the stand-in.
=======
// Stand-in for the Android part of ZXing.Net (its Xamarin.Android build): ZXing.BarcodeWriter, a barcode
// writer whose output is an Android.Graphics.Bitmap, drawn by BitmapRenderer (black modules on white).
// The encoding itself is ZXing.Net's (the NuGet package); only the rendering to a Bitmap is here.
>>>>>>> s3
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
<<<<<<< HEAD
=======
        static readonly Color Foreground = Color.Black, Background = Color.White;

>>>>>>> s3
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            var bitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
<<<<<<< HEAD
                    bitmap.SetPixel(x, y, matrix[x, y] ? Color.Black : Color.White);
=======
                    bitmap.SetPixel(x, y, matrix[x, y] ? Foreground : Background);
>>>>>>> s3
            return bitmap;
        }
    }
}
