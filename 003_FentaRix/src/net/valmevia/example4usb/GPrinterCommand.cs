/*
 * Holds fixed ESC/POS command sequences for alignment, bold, text size, underline, line spacing,
 * reset and print, plus two builders for paper feed and absolute position. The arrays are static,
 * so every caller shares the same instances.
 */
namespace net.valmevia.example4usb
{
    using Java.IO;
    using Java.Lang;


    public class GPrinterCommand
    {
        // 格式指令
        public static readonly sbyte[] left = new sbyte[] { 0x1B, 0x61, 0x00 };
        /// <summary>
        /// ESC a n sets alignment: 0 left, 1 center, 2 right.
        /// </summary>
        public static readonly sbyte[] center = new sbyte[] { 0x1B, 0x61, 0x01 };
        public static readonly sbyte[] right = new sbyte[] { 0x1B, 0x61, 0x02 };

        /// <summary>
        /// ESC E n: 1 turns bold on, 0 turns it off.
        /// </summary>
        public static readonly sbyte[] bold = new sbyte[] { 0x1B, 0x45, 0x01 };
        public static readonly sbyte[] bold_cancel = new sbyte[] { 0x1B, 0x45, 0x00 };

        /// <summary>
        /// GS ! n sets character size: 0x00 is normal and 0x11 is double width and height.
        /// text_big_height uses ESC ! 0x10 instead.
        /// </summary>
        public static readonly sbyte[] text_normal_size = new sbyte[] { 0x1d, 0x21, 0x00 };
        public static readonly sbyte[] text_big_height = new sbyte[] { 0x1B, 0x21, 0x10 };
        public static readonly sbyte[] text_big_size = new sbyte[] { 29, 33, 0x11 };
        public static readonly sbyte[] reset = new sbyte[] { 0x1B, 0x40 };
        public static readonly sbyte[] print = new sbyte[] { 10 };

        /// <summary>
        /// ESC - n: 2 selects the two-dot underline and 0 turns it off.
        /// </summary>
        public static readonly sbyte[] under_line = new sbyte[] { 0x1B, 0x2D, 2 };
        public static readonly sbyte[] under_line_cancel = new sbyte[] { 0x1B, 0x2D, 0 };
        public static readonly sbyte[] EscHJJ = new sbyte[] { 0x1B, 0x33, 24 };

        public static readonly sbyte[] rastMode = new sbyte[] { 0x1B, 0x28, 0x47, 0x01, 0x00, 0x31 };

        /// <summary>
        /// 走纸 
        /// n为0~255，以1/203english为单位走纸
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static sbyte[] walkPaper(sbyte n)
        {
            // n is signed, so values above 127 are passed in wrapped form; for example, 200 is
            // passed as -56.
            return new sbyte[] { 0x1B, 0x64, n };
        }

        /// <summary>
        /// 设置打印绝对位置 
        /// </summary>
        /// <param name="x">位置</param>
        /// <param name="y">0 无关</param>
        /// <returns></returns>
        public static sbyte[] move(sbyte x, sbyte y)
        {
            // ESC $ nL nH: the printer reads the position as x + y × 256, with each sbyte sent as
            // its unsigned byte.
            return new sbyte[] { 0x1B, 0x24, x, y };
        }
    }
}
