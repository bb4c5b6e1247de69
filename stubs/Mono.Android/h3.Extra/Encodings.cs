// Stand-in detail (h3): Mono on Android has the legacy code pages (GB2312, GBK, Big5...) built in, which the app
// writes its text files in; .NET has them only once the code-pages provider is registered, so it is registered
// when the stand-in loads.
using System.Runtime.CompilerServices;
using System.Text;

namespace Android.Runtime
{
    static class CodePages
    {
#pragma warning disable CA2255 // registering when the stand-in assembly loads is what is wanted here
        [ModuleInitializer]
        internal static void Register() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
#pragma warning restore CA2255
    }
}
