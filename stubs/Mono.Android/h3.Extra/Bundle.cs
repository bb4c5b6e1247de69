// Stand-in for Android.OS.Bundle (h3's addition): byte arrays as extras, which MaxImage_Activity reads.
namespace Android.OS
{
    public partial class Bundle
    {
        public void PutByteArray(string key, byte[] value) => Put(key, value);
    }
}
