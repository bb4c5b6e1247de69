// Stand-in for Android, Java, Javax and Xamarin namespaces of Mono.Android that the app's files name in using
// directives but whose types they do not call: each holds only an internal anchor so that the namespace exists.
namespace Java.Sql { internal static class NamespaceAnchor { } }
namespace Java.Math { internal static class NamespaceAnchor { } }
namespace Java.Security { internal static class NamespaceAnchor { } }
namespace Java.Security.Spec { internal static class NamespaceAnchor { } }
namespace Java.Security.Cert { internal static class NamespaceAnchor { } }
namespace Javax.Xml.Parsers { internal static class NamespaceAnchor { } }
namespace Javax.Security.Auth { internal static class NamespaceAnchor { } }
namespace Javax.Crypto { internal static class NamespaceAnchor { } }
namespace Org.W3c.Dom { internal static class NamespaceAnchor { } }
namespace Org.Json { internal static class NamespaceAnchor { } }
namespace Android.Preferences { internal static class NamespaceAnchor { } }
namespace Android.Annotation { internal static class NamespaceAnchor { } }
namespace Xamarin { internal static class NamespaceAnchor { } }
namespace Xamarin.Android { internal static class NamespaceAnchor { } }
namespace Xamarin.Android.Net { internal static class NamespaceAnchor { } }
