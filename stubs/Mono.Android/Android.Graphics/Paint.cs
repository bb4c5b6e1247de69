// Stand-in for Android.Graphics.Paint, TextPaint, Typeface and the PorterDuff modes. There are no fonts
// here: text is measured as half the text size wide per narrow (ASCII) character and the full size per
// wide one (CJK and the like), with the usual ascent/descent proportions; Canvas draws no glyphs.
using System;

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        FilterBitmap = 2,
        Dither = 4,
        UnderlineText = 8,
        StrikeThruText = 16,
        FakeBoldText = 32,
        LinearText = 64,
        SubpixelText = 128,
    }

    public partial class Paint : Java.Lang.Object
    {
        public Paint() { }
        public Paint(PaintFlags flags) { this.flags = flags; }

        PaintFlags flags;
        public Color Color { get; set; } = Color.Black;
        public void SetARGB(int a, int r, int g, int b) => Color = Color.Argb(a, r, g, b);
        public float StrokeWidth { get; set; }
        public float TextSize { get; set; } = 12;
        public void SetTextSize(float size) => TextSize = size;
        public Align TextAlign { get; set; } = Align.Left;
        public Join StrokeJoin { get; set; } = Join.Miter;
        public bool AntiAlias
        {
            get => (flags & PaintFlags.AntiAlias) != 0;
            set { if (value) flags |= PaintFlags.AntiAlias; else flags &= ~PaintFlags.AntiAlias; }
        }

        Style style = Style.Fill;
        public void SetStyle(Style style) => this.style = style;
        internal Style StyleOrFill => style ?? Style.Fill;

        Typeface typeface = Typeface.Default;
        public Typeface SetTypeface(Typeface typeface) { this.typeface = typeface; return typeface; }

        Xfermode xfermode;
        public Xfermode SetXfermode(Xfermode xfermode) { this.xfermode = xfermode; return xfermode; }
        internal PorterDuff.Mode Mode => (xfermode as PorterDuffXfermode)?.Mode ?? PorterDuff.Mode.SrcOver;

        /// <summary>Width of one character: half the text size for narrow (ASCII) characters, the full
        /// size for wide ones (CJK and the like).</summary>
        float CharWidth(char c) => c < 0x1100 ? TextSize * 0.5f : TextSize;

        public float MeasureText(string text)
        {
            float w = 0;
            foreach (var c in text ?? "") w += CharWidth(c);
            return w;
        }

        /// <summary>Bounds of text[start, end) drawn at (0, 0) on its baseline.</summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            if (end <= start) { bounds.Set(0, 0, 0, 0); return; }
            var m = GetFontMetrics();
            bounds.Set(0, (int)Math.Floor(m.Ascent), (int)Math.Ceiling(MeasureText(text.Substring(start, end - start))), (int)Math.Ceiling(m.Descent));
        }

        public FontMetrics GetFontMetrics() => new FontMetrics
        {
            Top = -1.056f * TextSize,
            Ascent = -0.928f * TextSize,
            Descent = 0.244f * TextSize,
            Bottom = 0.271f * TextSize,
        };

        public partial class FontMetrics : Java.Lang.Object
        {
            public float Top;
            public float Ascent;
            public float Descent;
            public float Bottom;
        }

        public sealed partial class Style : Java.Lang.Object
        {
            Style() { }
            public static readonly Style Fill = new Style();
            public static readonly Style Stroke = new Style();
            public static readonly Style FillAndStroke = new Style();
        }

        public sealed partial class Align : Java.Lang.Object
        {
            Align() { }
            public static readonly Align Left = new Align();
            public static readonly Align Center = new Align();
            public static readonly Align Right = new Align();
        }

        public sealed partial class Join : Java.Lang.Object
        {
            Join() { }
            public static readonly Join Miter = new Join();
            public static readonly Join Round = new Join();
        }
    }

    public partial class TextPaint : Paint
    {
        public TextPaint() { }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    /// <summary>A font face by name and style only: there are no font files here.</summary>
    public partial class Typeface : Java.Lang.Object
    {
        Typeface(string family, TypefaceStyle style) { this.family = family; this.style = style; }
        readonly string family;
        readonly TypefaceStyle style;
        public static readonly Typeface Default = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.family ?? Default.family, style);
        /// <summary>Like Android, a missing font file is an error.</summary>
        public static Typeface CreateFromFile(string path)
        {
            if (!System.IO.File.Exists(path)) throw new Java.Lang.Exception("Font asset not found " + path);
            return new Typeface(System.IO.Path.GetFileNameWithoutExtension(path), TypefaceStyle.Normal);
        }
    }

    public partial class Xfermode : Java.Lang.Object { }

    public partial class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode) { Mode = mode; }
        internal PorterDuff.Mode Mode { get; }
    }

    public partial class PorterDuff : Java.Lang.Object
    {
        public sealed partial class Mode : Java.Lang.Object
        {
            Mode() { }
            /// <summary>The mode a paint draws with when it has no xfermode.</summary>
            public static readonly Mode SrcOver = new Mode();
            public static readonly Mode SrcIn = new Mode();
            public static readonly Mode Multiply = new Mode();
        }
    }
}
