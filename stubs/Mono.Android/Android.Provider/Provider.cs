// Stand-in for Android.Provider: the content-provider contracts the app names (their constants, and
// DocumentsContract's parsing of document URIs). Nothing else on this phone serves content.
using Android.Content;

namespace Android.Provider
{
    public sealed partial class Settings : Java.Lang.Object
    {
        Settings() { }
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }

    public sealed partial class MediaStore : Java.Lang.Object
    {
        MediaStore() { }
        static Android.Net.Uri Content(string volume, string kind) => Android.Net.Uri.Parse("content://media/" + volume + "/" + kind + "/media");

        public sealed partial class Images : Java.Lang.Object
        {
            public sealed partial class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri => Content("external", "images");
            }
        }

        public sealed partial class Video : Java.Lang.Object
        {
            public sealed partial class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri => Content("external", "video");
            }
        }

        public sealed partial class Audio : Java.Lang.Object
        {
            public sealed partial class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri => Content("external", "audio");
            }
        }
    }

    public sealed partial class DocumentsContract : Java.Lang.Object
    {
        DocumentsContract() { }

        /// <summary>A document URI: content://&lt;authority&gt;/document/&lt;id&gt; (or /tree/&lt;id&gt;/document/&lt;id&gt;).</summary>
        public static bool IsDocumentUri(Context context, Android.Net.Uri uri)
        {
            if (uri == null || uri.Scheme != "content") return false;
            var s = uri.PathSegments;
            return s.Count == 2 && s[0] == "document" || s.Count == 4 && s[0] == "tree" && s[2] == "document";
        }

        public static string GetDocumentId(Android.Net.Uri documentUri)
        {
            var s = documentUri.PathSegments;
            if (s.Count >= 2 && s[0] == "document") return s[1];
            if (s.Count >= 4 && s[0] == "tree" && s[2] == "document") return s[3];
            throw new Java.Lang.IllegalArgumentException("Invalid URI: " + documentUri);
        }
    }

    public sealed partial class ContactsContract : Java.Lang.Object
    {
        ContactsContract() { }

        /// <summary>The app names this class in a using static only.</summary>
        public sealed partial class CommonDataKinds : Java.Lang.Object
        {
            CommonDataKinds() { }
        }
    }
}

namespace Android.Hardware
{
    /// <summary>The old camera API class; the app names it in a using static only (pictures are taken
    /// through the camera intent, which the host answers).</summary>
    public partial class Camera : Java.Lang.Object
    {
        Camera() { }
    }
}

namespace Android.Icu.Text
{
    /// <summary>The app names this class in a using static only.</summary>
    public partial class CaseMap : Java.Lang.Object
    {
        CaseMap() { }
    }
}
