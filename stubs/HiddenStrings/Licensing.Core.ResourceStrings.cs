// Stand-in for Licensing.Core.ResourceStrings, the hidden-string accessor of 006 (XH_Bill_SN).
// Called as Licensing.Core.ResourceStrings.ReadStoredString(n) and, under `using Licensing.Core;`, ResourceStrings.ReadStoredString(n).
namespace Licensing.Core
{
    public static class ResourceStrings
    {
        public static string ReadStoredString(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
