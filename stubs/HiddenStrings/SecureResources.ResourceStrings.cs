// Stand-in for SecureResources.ResourceStrings, the hidden-string accessor of 007 (XH_Login).
// Called qualified, under `using SecureResources;`, and as DecodeString(n) under `using static SecureResources.ResourceStrings;`.
namespace SecureResources
{
    public static class ResourceStrings
    {
        public static string DecodeString(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
