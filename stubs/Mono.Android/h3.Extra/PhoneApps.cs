// Stand-ins for two apps of the phone (h3). The package installer records an install request (ACTION_VIEW of an
// APK) and does nothing else. The camera app answers "android.media.action.IMAGE_CAPTURE" as a camera does,
// writing its picture to the "output" Uri and returning Ok. There is no camera here, so the picture is a blank
// placeholder image.
using Android.OS;

namespace Android.App
{
    public static partial class Host
    {
        /// <summary>The phone's own app for an intent that names no class (the camera and the package installer
        /// here), or null.</summary>
        static System.Type ImplicitActivity(Android.Content.Intent intent) =>
            intent.Action == "android.media.action.IMAGE_CAPTURE" ? typeof(CameraActivity)
            : intent.Action == Android.Content.Intent.ActionView && intent.Type == "application/vnd.android.package-archive" ? typeof(PackageInstallerActivity)
            : null;

        /// <summary>The package files the app asked the phone to install, in order.</summary>
        public static readonly System.Collections.Generic.List<string> InstallRequests = new System.Collections.Generic.List<string>();
    }

    /// <summary>The package installer stand-in: installing an APK is the phone's job, so it only records the request
    /// (Host.InstallRequests) and returns.</summary>
    public class PackageInstallerActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            lock (Host.InstallRequests) Host.InstallRequests.Add(Intent?.Data?.Path);
            Finish();
        }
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
