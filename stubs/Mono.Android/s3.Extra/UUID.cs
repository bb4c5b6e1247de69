// Stand-in for Java.Util.UUID (s1's namespace), added by s3: Bluetooth sockets are made for one.
namespace Java.Util
{
    public sealed partial class UUID : Java.Lang.Object
    {
        readonly System.Guid value;
        UUID(System.Guid value) { this.value = value; }
        public static UUID FromString(string name) => new UUID(System.Guid.Parse(name));
        public override string ToString() => value.ToString();
    }
}
