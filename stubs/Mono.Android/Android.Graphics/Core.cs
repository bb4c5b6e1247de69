// Stand-in for the Android.Graphics types that views name (points and colours).
namespace Android.Graphics
{
    public partial class Point : Java.Lang.Object
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public int X { get; set; }
        public int Y { get; set; }
        public void Set(int x, int y) { X = x; Y = y; }
    }

    public partial struct Color
    {
        public Color(int argb) { this.argb = argb; }
        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) { argb = (a << 24) | (r << 16) | (g << 8) | b; }
        readonly int argb;
        public int ToArgb() => argb;
        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public static implicit operator int(Color c) => c.ToArgb();
        public static Color Argb(int a, int r, int g, int b) => new Color((byte)r, (byte)g, (byte)b, (byte)a);
        public static Color Rgb(int r, int g, int b) => new Color((byte)r, (byte)g, (byte)b);
        public static Color ParseColor(string s)
        {
            s = s.TrimStart('#');
            uint v = System.Convert.ToUInt32(s, 16);
            if (s.Length == 6) v |= 0xFF000000;
            return new Color(unchecked((int)v));
        }
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Green => new Color(unchecked((int)0xFF00FF00));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
        public static Color Transparent => new Color(0);
        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));
        public static Color Cyan => new Color(unchecked((int)0xFF00FFFF));
        public static Color Violet => new Color(unchecked((int)0xFFEE82EE));
    }
}
