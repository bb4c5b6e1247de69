/*
 * Builds ESC/POS printer command sequences as new sbyte arrays, and turns text into bytes in the
 * charset named by charsetName.
 */
namespace net.valmevia.example4usb
{
    using Java.IO;
    using Java.Lang;
    using System.Text;
    public class EscPosCommand
    {
        /// <summary>
        /// Static, so every instance shares it; encodeText resets it to GB2312 when it is null or
        /// empty.
        /// </summary>
        private static string charsetName = "GB2312";

        /**
         * 打印机初始化
         * @return
         */
        sbyte[] initPrinter()
        {
            // ESC @ (27, 64).
            sbyte[] b = new sbyte[2];
            b[0] = 27;
            b[1] = 64;
            return b;
        }

        /**
         * 字体加粗
         * @param b         1为粗体；0不加粗
         * @return
         */
        sbyte[] setBold(sbyte b)
        {        
            sbyte[] a = new sbyte[3];
            a[0] = 27;
            a[1] = 33;
            // Bit 0 of b goes out as the bold bit (bit 3) of the ESC ! parameter byte.
            a[2] = (sbyte)((b & 1) << 3);
            return a;
        }

        /**
         * 设置绝对打印位置
         * @param       n1
         * @return
         */
        sbyte[] setAbsolutePosition(sbyte b)
        {
            // Sends ESC $ with nL = b and nH fixed at 0, so only positions 0..255 can be set;
            // values above 127 are passed as negative sbytes.
            sbyte[] a = new sbyte[4];
            a[0] = 27;
            a[1] = 36;
            a[2] = b;
            a[3] = 0;
            return a;
        }
        sbyte[] formFeed()
        {
            sbyte[] a = new sbyte[1];
            // Form feed, 0x0C.
            a[0] = 12;
            return a;
        }

        /**
         * 切刀
         * @param      b 
                        48是走纸切刀 1是切刀 49 是48 +1 就是是走纸并且切 
         * @return
         */
        sbyte[] cutPaper(sbyte b)
        {
            sbyte[] a={28,107,b };
            if(b>3)
            {
                b=3;
            }
            return a;
        }

        /**
         * 设置字体
         * @param       b
         * @return
         */
        sbyte[] setFont(sbyte b)
        {
            // FS ! with b as its parameter byte.
            sbyte[] a = new sbyte[3];
            a[0] = 28;
            a[1] = 33;
            a[2] = b;
            return a;
        }

        private byte[] getTextBytes(string b)
        {

            return encodeText(b);
         

        }
        /// <summary>
        /// Encodes to UTF-8, decodes back to a string, and encodes that string in charsetName. If
        /// the catch runs, the method returns null, so callers must handle a null result.
        /// </summary>
        private byte[] encodeText(string b)
        {
            byte[] a = null;
            byte[] a2=null;
            try
            {
                a = Encoding.UTF8.GetBytes(b);
                if(charsetName==null||charsetName=="")
                {
                    charsetName = "GB2312";
                }
                a2=Encoding.GetEncoding(charsetName).GetBytes(Encoding.UTF8.GetString(a));
                
            }
            catch (UnsupportedEncodingException e)
            {
                e.PrintStackTrace();
            }
            return a2;
        }
    }
}
