// s1's addition to Android.Net.Uri (owned by s3): a Uri goes into intent extras as a parcelable, as Android's.
namespace Android.Net
{
    public partial class Uri : Android.OS.IParcelable { }
}
