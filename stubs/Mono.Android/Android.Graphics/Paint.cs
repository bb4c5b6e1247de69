// Stand-in for Android.Graphics.Paint, TextPaint, Typeface and the PorterDuff modes. There are no fonts
// here: text is measured as TextSize wide per character (half that for ASCII, a full TextSize for CJK
// and other wide characters), with the usual ascent/descent proportions, and Canvas draws no glyphs.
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
        public Paint(PaintFlags flags) { Flags = flags; }
        public Paint(Paint paint)
        {
            if (paint == null) return;
            Flags = paint.Flags; Color = paint.Color; StrokeWidth = paint.StrokeWidth; style = paint.style;
            TextSize = paint.TextSize; TextAlign = paint.TextAlign; typeface = paint.typeface; xfermode = paint.xfermode;
            StrokeJoin = paint.StrokeJoin; StrokeCap = paint.StrokeCap; TextScaleX = paint.TextScaleX;
        }

        public PaintFlags Flags { get; set; }
        public void SetFlags(PaintFlags flags) => Flags = flags;
        public Color Color { get; set; } = Color.Black;
        public void SetColor(Color color) => Color = color;
        public void SetARGB(int a, int r, int g, int b) => Color = Color.Argb(a, r, g, b);
        public int Alpha { get => Color.A; set => Color = Color.Argb(value, Color.R, Color.G, Color.B); }
        public void SetAlpha(int a) => Alpha = a;
        public float StrokeWidth { get; set; }
        public void SetStrokeWidth(float width) => StrokeWidth = width;
        public float TextSize { get; set; } = 12;
        public void SetTextSize(float size) => TextSize = size;
        public float TextScaleX { get; set; } = 1;
        public Align TextAlign { get; set; } = Align.Left;
        public void SetTextAlign(Align align) => TextAlign = align;
        public Join StrokeJoin { get; set; } = Join.Miter;
        public Cap StrokeCap { get; set; } = Cap.Butt;
        public bool AntiAlias { get => (Flags & PaintFlags.AntiAlias) != 0; set => SetFlag(PaintFlags.AntiAlias, value); }
        public void SetAntiAlias(bool on) => AntiAlias = on;
        public bool FakeBoldText { get => (Flags & PaintFlags.FakeBoldText) != 0; set => SetFlag(PaintFlags.FakeBoldText, value); }
        public bool UnderlineText { get => (Flags & PaintFlags.UnderlineText) != 0; set => SetFlag(PaintFlags.UnderlineText, value); }
        public bool Dither { get => (Flags & PaintFlags.Dither) != 0; set => SetFlag(PaintFlags.Dither, value); }
        public bool FilterBitmap { get => (Flags & PaintFlags.FilterBitmap) != 0; set => SetFlag(PaintFlags.FilterBitmap, value); }
        void SetFlag(PaintFlags f, bool on) { if (on) Flags |= f; else Flags &= ~f; }

        Style style = Style.Fill;
        public void SetStyle(Style style) => this.style = style ?? Style.Fill;
        public Style GetStyle() => style;

        Typeface typeface = Typeface.Default;
        public Typeface SetTypeface(Typeface typeface) { this.typeface = typeface; return typeface; }
        public Typeface Typeface { get => typeface; set => typeface = value; }

        Xfermode xfermode;
        public Xfermode SetXfermode(Xfermode xfermode) { this.xfermode = xfermode; return xfermode; }
        internal PorterDuff.Mode Mode => (xfermode as PorterDuffXfermode)?.Mode ?? PorterDuff.Mode.SrcOver;

        /// <summary>Width of one character: half the text size for narrow (ASCII) characters, the full
        /// size for wide ones (CJK and the like).</summary>
        internal float CharWidth(char c) => (c < 0x1100 ? TextSize * 0.5f : TextSize) * TextScaleX;

        public float MeasureText(string text)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            return MeasureText(text, 0, text.Length);
        }
        public float MeasureText(string text, int start, int end)
        {
            float w = 0;
            for (int i = start; i < end; i++) w += CharWidth(text[i]);
            return w;
        }
        public float MeasureText(char[] text, int index, int count) => MeasureText(new string(text, index, count));

        public int GetTextWidths(string text, float[] widths)
        {
            for (int i = 0; i < text.Length; i++) widths[i] = CharWidth(text[i]);
            return text.Length;
        }

        /// <summary>Bounds of the text drawn at (0, 0) on its baseline.</summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            if (end <= start) { bounds.Set(0, 0, 0, 0); return; }
            var m = GetFontMetrics();
            bounds.Set(0, (int)Math.Floor(m.Ascent), (int)Math.Ceiling(MeasureText(text, start, end)), (int)Math.Ceiling(m.Descent));
        }
        public void GetTextBounds(char[] text, int index, int count, Rect bounds) => GetTextBounds(new string(text), index, index + count, bounds);

        public FontMetrics GetFontMetrics()
        {
            var m = new FontMetrics();
            GetFontMetrics(m);
            return m;
        }
        public float GetFontMetrics(FontMetrics metrics)
        {
            metrics.Top = -1.056f * TextSize;
            metrics.Ascent = -0.928f * TextSize;
            metrics.Descent = 0.244f * TextSize;
            metrics.Bottom = 0.271f * TextSize;
            metrics.Leading = 0;
            return metrics.Descent - metrics.Ascent;
        }
        public FontMetricsInt GetFontMetricsInt()
        {
            var m = GetFontMetrics();
            return new FontMetricsInt
            {
                Top = (int)Math.Floor(m.Top), Ascent = (int)Math.Round(m.Ascent), Descent = (int)Math.Round(m.Descent),
                Bottom = (int)Math.Ceiling(m.Bottom), Leading = 0,
            };
        }
        public float FontSpacing => GetFontMetrics(new FontMetrics());
        public float Ascent() => GetFontMetrics().Ascent;
        public float Descent() => GetFontMetrics().Descent;

        public partial class FontMetrics : Java.Lang.Object
        {
            public float Top;
            public float Ascent;
            public float Descent;
            public float Bottom;
            public float Leading;
        }

        public partial class FontMetricsInt : Java.Lang.Object
        {
            public int Top;
            public int Ascent;
            public int Descent;
            public int Bottom;
            public int Leading;
        }

        public sealed partial class Style : Java.Lang.Object
        {
            Style(string name) { this.name = name; }
            readonly string name;
            public static readonly Style Fill = new Style("FILL");
            public static readonly Style Stroke = new Style("STROKE");
            public static readonly Style FillAndStroke = new Style("FILL_AND_STROKE");
            public override string ToString() => name;
        }

        public sealed partial class Align : Java.Lang.Object
        {
            Align(string name) { this.name = name; }
            readonly string name;
            public static readonly Align Left = new Align("LEFT");
            public static readonly Align Center = new Align("CENTER");
            public static readonly Align Right = new Align("RIGHT");
            public override string ToString() => name;
        }

        public sealed partial class Join : Java.Lang.Object
        {
            Join(string name) { this.name = name; }
            readonly string name;
            public static readonly Join Miter = new Join("MITER");
            public static readonly Join Round = new Join("ROUND");
            public static readonly Join Bevel = new Join("BEVEL");
            public override string ToString() => name;
        }

        public sealed partial class Cap : Java.Lang.Object
        {
            Cap(string name) { this.name = name; }
            readonly string name;
            public static readonly Cap Butt = new Cap("BUTT");
            public static readonly Cap Round = new Cap("ROUND");
            public static readonly Cap Square = new Cap("SQUARE");
            public override string ToString() => name;
        }
    }

    public partial class TextPaint : Paint
    {
        public TextPaint() { }
        public TextPaint(PaintFlags flags) : base(flags) { }
        public TextPaint(Paint p) : base(p) { }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    /// <summary>A font face by name and style only: there are no font files here.</summary>
    public partial class Typeface : Java.Lang.Object
    {
        Typeface(string family, TypefaceStyle style) { Family = family; Style = style; }
        internal string Family { get; }
        public TypefaceStyle Style { get; }
        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;
        public bool IsItalic => (Style & TypefaceStyle.Italic) != 0;
        public static readonly Typeface Default = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static readonly Typeface DefaultBold = new Typeface("sans-serif", TypefaceStyle.Bold);
        public static readonly Typeface SansSerif = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static readonly Typeface Serif = new Typeface("serif", TypefaceStyle.Normal);
        public static readonly Typeface Monospace = new Typeface("monospace", TypefaceStyle.Normal);
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family ?? Default.Family, style);
        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName ?? Default.Family, style);
        public static Typeface DefaultFromStyle(TypefaceStyle style) => new Typeface(Default.Family, style);
        /// <summary>Like Android, a missing font file is an error.</summary>
        public static Typeface CreateFromFile(string path)
        {
            if (!System.IO.File.Exists(path)) throw new Java.Lang.Exception("Font asset not found " + path);
            return new Typeface(System.IO.Path.GetFileNameWithoutExtension(path), TypefaceStyle.Normal);
        }
        public static Typeface CreateFromFile(Java.IO.File file) => CreateFromFile(file.Path);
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
            Mode(string name) { this.name = name; }
            readonly string name;
            public static readonly Mode Clear = new Mode("CLEAR");
            public static readonly Mode Src = new Mode("SRC");
            public static readonly Mode Dst = new Mode("DST");
            public static readonly Mode SrcOver = new Mode("SRC_OVER");
            public static readonly Mode DstOver = new Mode("DST_OVER");
            public static readonly Mode SrcIn = new Mode("SRC_IN");
            public static readonly Mode DstIn = new Mode("DST_IN");
            public static readonly Mode SrcOut = new Mode("SRC_OUT");
            public static readonly Mode DstOut = new Mode("DST_OUT");
            public static readonly Mode SrcAtop = new Mode("SRC_ATOP");
            public static readonly Mode Multiply = new Mode("MULTIPLY");
            public override string ToString() => name;
        }
    }
}
