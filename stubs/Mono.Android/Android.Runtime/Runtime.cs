// Stand-in for Android.Runtime: the Xamarin glue types that the app's declarations name. Mono on Android also has
// the legacy code pages (GB2312, GBK, Big5...) built in, which the app writes its text files in; .NET has them only
// once the code-pages provider is registered, so it is registered when the stand-in loads.
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace Android.Runtime
{
    public partial interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed partial class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; }
        public string Name { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    /// <summary>Resource ids are fixed in the designer classes here, so there is nothing to update.</summary>
    public static partial class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    static class CodePages
    {
#pragma warning disable CA2255 // registering when the stand-in assembly loads is what is wanted here
        [ModuleInitializer]
        internal static void Register() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
#pragma warning restore CA2255
    }
}
