// Stand-in for the phone's camera app (h3): it answers "android.media.action.IMAGE_CAPTURE" as a camera does,
// writing its picture to the "output" Uri and returning Ok. There is no camera here, so the picture is a blank
// placeholder image.
using Android.OS;

namespace Android.App
{
    public static partial class Host
    {
        /// <summary>The phone's own app for an intent that names no class (only the camera here), or null.</summary>
        static System.Type ImplicitActivity(Android.Content.Intent intent) =>
            intent.Action == "android.media.action.IMAGE_CAPTURE" ? typeof(CameraActivity) : null;
    }

    /// <summary>The camera stand-in: writes a blank picture where the caller asked, and returns at once.</summary>
    public class CameraActivity : Activity
    {
        public const int PictureWidth = 240, PictureHeight = 320;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var output = Intent?.GetParcelableExtra("output") as Android.Net.Uri;
            var bitmap = Android.Graphics.Bitmap.CreateBitmap(PictureWidth, PictureHeight, Android.Graphics.Bitmap.Config.Argb8888);
            if (output?.Path == null) { SetResult(Result.Canceled); Finish(); return; }
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(output.Path));
            using (var file = System.IO.File.Create(output.Path)) bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, file);
            SetResult(Result.Ok);
            Finish();
        }
    }
}
