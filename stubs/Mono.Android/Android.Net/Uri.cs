// Stand-in for Android.Net.Uri: an immutable URI reference split into its parts as Android's does
// (scheme, authority, path). A plain file path parses as a path with no scheme.
// A Uri goes into intent extras as a parcelable, as Android's.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        static readonly Regex parts = new Regex(@"^(?:([^:/?#]+):)?(?://([^/?#]*))?([^?#]*)(?:\?([^#]*))?(?:#(.*))?$", RegexOptions.Singleline);
        readonly string value;
        readonly Match match;

        Uri(string value)
        {
            this.value = value;
            match = parts.Match(value);
        }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new Java.Lang.Exception("uriString"));
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + string.Join("/", file.AbsolutePath.Split('/').Select(System.Uri.EscapeDataString)));

        string Group(int i) => match.Groups[i].Success ? match.Groups[i].Value : null;
        static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

        public string Scheme => Group(1);
        public string Authority => Decode(Group(2));
        public string Path => Decode(Group(3));
        internal IList<string> PathSegments => (Group(3) ?? "").Split('/', System.StringSplitOptions.RemoveEmptyEntries).Select(Decode).ToList();
        public string LastPathSegment => PathSegments.LastOrDefault();

        public override string ToString() => value;
    }
}
