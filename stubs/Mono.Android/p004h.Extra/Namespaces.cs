// Stand-in for namespaces of outside libraries (Xamarin.Controls, Xamarin.Utilities, Com.Leon.Lib.Settingfriendly) that
// Bill_Assemble_Activity.23.cs names in using directives but whose types it does not call: each holds only an internal
// anchor so that the namespace exists (as stubs/Mono.Android/Java/Namespaces.cs does).
namespace Xamarin.Controls { internal static class NamespaceAnchor { } }
namespace Xamarin.Utilities { internal static class NamespaceAnchor { } }
namespace Com.Leon.Lib.Settingfriendly { internal static class NamespaceAnchor { } }
