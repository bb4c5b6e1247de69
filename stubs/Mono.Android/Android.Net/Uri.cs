// Stand-in for Android.Net.Uri: an immutable URI reference split into its parts as Android's does
// (scheme, authority, path, query, fragment). A plain file path parses as a path with no scheme.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object, IComparable<Uri>
    {
        static readonly Regex parts = new Regex(@"^(?:([^:/?#]+):)?(?://([^/?#]*))?([^?#]*)(?:\?([^#]*))?(?:#(.*))?$", RegexOptions.Singleline);
        readonly string value;
        readonly Match match;

        Uri(string value)
        {
            this.value = value;
            match = parts.Match(value);
        }

        public static readonly Uri Empty = new Uri("");

        public static Uri Parse(string uriString)
        {
            if (uriString == null) throw new Java.Lang.Exception("uriString");
            return new Uri(uriString);
        }
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + Encode(file.AbsolutePath, "/"));
        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new Uri(scheme + ":" + Encode(ssp, "/:@") + (fragment == null ? "" : "#" + Encode(fragment)));
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment)
        {
            var s = baseUri.ToString();
            return new Uri(s + (s.EndsWith("/") ? "" : "/") + Encode(pathSegment));
        }

        static string Group(Match m, int i) => m.Groups[i].Success ? m.Groups[i].Value : null;

        public string Scheme => Group(match, 1);
        public string EncodedAuthority => Group(match, 2);
        public string Authority => Decode(EncodedAuthority);
        public string Host
        {
            get
            {
                var a = Authority;
                if (a == null) return null;
                a = a.Substring(a.LastIndexOf('@') + 1);
                int colon = a.LastIndexOf(':');
                return colon >= 0 && !a.EndsWith("]") ? a.Substring(0, colon) : a;
            }
        }
        public int Port
        {
            get
            {
                var a = Authority;
                int colon = a?.LastIndexOf(':') ?? -1;
                return colon >= 0 && int.TryParse(a.Substring(colon + 1), out var p) ? p : -1;
            }
        }
        public string EncodedPath => Group(match, 3);
        public string Path => Decode(EncodedPath);
        public string EncodedQuery => Group(match, 4);
        public string Query => Decode(EncodedQuery);
        public string EncodedFragment => Group(match, 5);
        public string Fragment => Decode(EncodedFragment);
        public string SchemeSpecificPart => Decode(Scheme == null ? value.Split('#')[0] : value.Substring(Scheme.Length + 1).Split('#')[0]);
        public bool IsAbsolute => Scheme != null;
        public bool IsRelative => Scheme == null;
        public bool IsHierarchical => Scheme == null || value.Length > Scheme.Length + 1 && value[Scheme.Length + 1] == '/';
        public IList<string> PathSegments => (EncodedPath ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Decode).ToList();
        public string LastPathSegment => PathSegments.LastOrDefault();

        public string GetQueryParameter(string key)
        {
            var q = EncodedQuery;
            if (q == null) return null;
            foreach (var pair in q.Split('&'))
            {
                int eq = pair.IndexOf('=');
                var k = Decode(eq < 0 ? pair : pair.Substring(0, eq));
                if (k == key) return eq < 0 ? "" : Decode(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return null;
        }

        public static string Encode(string s) => Encode(s, null);
        public static string Encode(string s, string allow)
        {
            if (s == null) return null;
            var sb = new System.Text.StringBuilder();
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if (b < 128 && (char.IsLetterOrDigit(c) || "_-!.~'()*".IndexOf(c) >= 0 || allow != null && allow.IndexOf(c) >= 0)) sb.Append(c);
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

        public override string ToString() => value;
        public override bool Equals(object obj) => obj is Uri u && u.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public int CompareTo(Uri other) => string.CompareOrdinal(value, other?.value);
    }
}
