// Stand-in for Java.Util.UUID (owned by s1's namespace; added by s3 for Bluetooth sockets, which take one).
namespace Java.Util
{
    public sealed partial class UUID : Java.Lang.Object
    {
        readonly System.Guid value;
        UUID(System.Guid value) { this.value = value; }
        public static UUID FromString(string name) => new UUID(System.Guid.Parse(name));
        public static UUID RandomUUID() => new UUID(System.Guid.NewGuid());
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is UUID u && u.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }
}
