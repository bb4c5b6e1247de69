// Stand-in for the hidden-string accessor eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6 of 004 (XH_Bill).
// Called qualified, under `using eMlAynQCPv3KvOqdFS;`, and through a using alias NKWZLPCDSITfyQNXX6.
namespace eMlAynQCPv3KvOqdFS
{
    public static class NKWZLPCDSITfyQNXX6
    {
        public static string vsHMfvwbmB(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
