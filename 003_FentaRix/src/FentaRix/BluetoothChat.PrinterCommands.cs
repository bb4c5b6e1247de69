/*
 * Encodes printer operations as raw byte commands and sends them through the shared Bluetooth
 * service in Global_Variables.CommonVariable. These operations are text, paper feeds, font and
 * spacing settings, 1D and 2D barcodes, lines, pages, paper cuts and raster images. Each sending
 * method first checks that the service reports STATE_CONNECTED and otherwise returns without
 * writing anything, usually after a short toast. Commands with a payload write a fixed header
 * through WriteCommand and then the GB2312-encoded content through Write, so the header goes out
 * first and its length fields describe the bytes that follow. The nested MyHandler works on the
 * receiving side: it takes the service's messages and copies connection state, the device name and
 * received text into the chat object and shared global fields.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace FentaRix
{
    public partial class BluetoothChat
    {
        /// <summary>
        /// Dispatches messages posted by the Bluetooth service by their What code; it keeps no
        /// state of its own beyond the chat object it writes into.
        /// </summary>
        public class MyHandler : Handler
        {
            /// <summary>
            /// The outer chat whose conversation adapter is cleared on connection and whose
            /// connectedDeviceName is filled when a device-name message arrives.
            /// </summary>
            BluetoothChat chat;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public MyHandler(BluetoothChat chat)
            {
                this.chat = chat;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void HandleMessage(Message msg)
            {
                // Any exception raised while handling a message is caught and discarded, so a
                // malformed message, such as a read with a null Obj, is dropped with no log and no
                // toast.
                try
                {
                    // Message codes not listed fall through to default and are ignored.
                    switch (msg.What)
                    {
                        case Loli_Message.MESSAGE_STATE_CHANGE:
                            Log.Info(TAG, "MESSAGE_STATE_CHANGE: " + msg.Arg1);
                            // Arg1 carries the new connection state; only STATE_CONNECTED has an
                            // effect, emptying the conversation list so a new session starts
                            // blank, and the null check covers a list that was never created.
                            switch ((bluetooth_state)msg.Arg1)
                            {
                                case bluetooth_state.STATE_CONNECTED:
                                    if (chat.conversationArrayAdapter != null)
                                    {
                                        chat.conversationArrayAdapter.Clear();
                                    }
                                    break;
                                case bluetooth_state.STATE_CONNECTING: break;
                                case bluetooth_state.STATE_LISTEN: break;
                                case bluetooth_state.STATE_NONE: break;
                            }
                            break;
                        case Loli_Message.MESSAGE_READ:
                            // Arg1 is the number of bytes received, so only the first Arg1 bytes
                            // of the buffer are decoded by the Java String constructor; appending
                            // an empty string turns the Java string into a .NET string.
                            string readMessage = new Java.Lang.String((byte[])msg.Obj, 0, msg.Arg1) + "";
                            if (readMessage != "")
                            {
                                // Only text containing "AAAA" or "^R" is stored in readMessage,
                                // while readMessage_ALL receives every non-empty read; both fields
                                // are overwritten by each qualifying read rather than appended to,
                                // so a reader sees only the latest piece.
                                if (readMessage.Contains("AAAA") || readMessage.Contains("^R"))
                                {
                                    Global_Variables.CommonVariable.Bluetooth_Print.readMessage = readMessage;
                                }
                                Global_Variables.CommonVariable.Bluetooth_Print.readMessage_ALL = readMessage;
                            }
                            break;
                        case Loli_Message.MESSAGE_DEVICE_NAME:
                            // The device name is read from the message's Bundle; marking
                            // IsConnectState on the shared service happens only when that service
                            // field is set, but the toast is shown either way.
                            chat.connectedDeviceName = msg.Data.GetString(Loli_Message.DEVICE_NAME);
                            if (Global_Variables.CommonVariable.BlueTooth_chatService != null)
                                Global_Variables.CommonVariable.BlueTooth_chatService.IsConnectState = true;
                            Toast.MakeText(Android.App.Application.Context, "Connected to " + chat.connectedDeviceName, ToastLength.Short).Show();
                            break;
                        case Loli_Message.MESSAGE_TOAST:
                            // The toast text comes from the message's Bundle under the TOAST key.
                            Toast.MakeText(Android.App.Application.Context, msg.Data.GetString(Loli_Message.TOAST), ToastLength.Short).Show();
                            break;
                        default: break;
                    }
                }
                catch
                {

                }
            }
        }

        #region //1D二维条码
        /**
         * @Title: ZICOX_DrawCode1D
         * @Description: 1D条码,  手机对应的指令是1D 
         * @param @param x  X坐标，单位点
         * @param @param y  Y坐标，单位点
         * @param @param str  内容
         * @param @param type  编码格式 参考枚举Code1D_Enum
         * @param @param width  宽度 
         * @param @param height  高度
         * @return void    返回类型
         */
        /**
		 * ZICOX二进制模式下打印1D条码函数，指令格式相关参考：ZICOX打印指令说明书。x,y,width,height单位单位点
		 * @param x
		 * @param y
		 * @param str
		 * @param codetype
		 * @param rotatewidth
		 * @param height
		 * @throws UnsupportedEncodingException
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZICOX_DrawCode1D(int x, int y, Java.Lang.String str, int codetype, int rotatewidth, int height)
        {
            // Coordinates and height are multiplied by 8 before encoding, while rotatewidth is
            // not; for example x = 40 becomes 320, which is sent below as low byte 64 and high
            // byte 1.
            x = x * 8;
            y = y * 8;
            height = height * 8;
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // The header array has eleven slots, but the count passed to WriteCommand is ten, so
            // the last slot is not part of the count.
            byte[] cmd = new byte[11];
            cmd[0] = 0x1c;//28
            cmd[1] = 0x4c;//76
            cmd[2] = 0x62;//98
            cmd[3] = (byte)(x % 256);
            cmd[4] = (byte)(x / 256);
            cmd[5] = (byte)(y % 256);
            cmd[6] = (byte)(y / 256);
            // codetype, rotatewidth and the scaled height each get a single byte, so only their
            // value modulo 256 goes out; a height of 40 becomes 320 and is sent as 64.
            cmd[7] = (byte)(codetype % 256);
            cmd[8] = (byte)(rotatewidth % 256);
            cmd[9] = (byte)(height % 256);
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 10);

            // The content follows the header as GB2312 bytes and is closed by one zero byte,
            // written by reusing cmd[0]; with an empty string neither the content nor the
            // terminator is written, only the header.
            if (str.Length() > 0)
            {
                byte[] BufContent = str.GetBytes("gb2312");
                Global_Variables.CommonVariable.BlueTooth_chatService.Write(BufContent);

                cmd[0] = 0x00;
                Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 1);
            }
        }

        /**
         * @Title: Printer_GSP
         * @Description: 蓝牙查询打印机缓冲区状态， 手机对应的指令是printer's parpare 
         * @param @param x 缓冲区1字节 
         * @param @param y 缓冲区2字节 
         * @return void    返回类型
         */
        /**
		 * 蓝牙查询打印机缓冲区状态
		 * @param x		缓冲区1字节
		 * @param y		缓冲区2字节
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Printer_GSP(byte x, byte y)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // The two caller bytes follow the fixed 29, 80 prefix unchanged, with no range check,
            // and the method itself reads nothing back.
            byte[] cmd = new byte[5];
            cmd[0] = 29;
            cmd[1] = 80;
            cmd[2] = x;
            cmd[3] = y;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 4);

        }

        /**
       * @Title: Printer_DrawBarCode_JB
       * @Description: GS k 中m =A~H打印,程序测试用,中m已经改为73(I) 手机对应的指令是
       * @param @param BarCodeType 条码编码方式  
       * @param @param str 条码返回内容
       * @return void    返回类型
       */
        /**
         * GS k 中m =A~H打印,程序测试用,中m已经改为73(I)
         * @param BarCodeType
         * @param str
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Printer_DrawBarCode_JB(byte BarCodeType, Java.Lang.String str)
        {

            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[10];
            cmd[0] = 29;
            cmd[1] = 107;
            // Barcode types outside 65 to 72 are replaced by 73, so for example 60 and 100 both
            // send 73, while 65 to 72 pass through.
            if (BarCodeType < 65 || BarCodeType > 72)
            {
                BarCodeType = 73;
            }
            cmd[2] = BarCodeType;
            // The length byte counts the string's characters plus 2 for the fixed bytes 123 and 66
            // that precede the content, so "12345" gives 7; it counts characters rather than
            // GB2312 bytes, and the two agree only for single-byte text.
            cmd[3] = (byte)(str.Length());
            cmd[3] = (byte)(cmd[3] + 2);
            cmd[4] = 123;
            cmd[5] = 66;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 6);

            // The content goes out after the six-byte header; the header has already been sent
            // even when the string is empty.
            if (str.Length() > 0)
            {
                byte[] BufContent = str.GetBytes("gb2312");
                Global_Variables.CommonVariable.BlueTooth_chatService.Write(BufContent);

            }

        }

        /**
         * @Title: PrinterLable
         * @Description: 标签打印
         * @param     设定文件
         * @return void    返回类型
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrinterLable()
        {
            // Unlike most senders here, this returns without a toast when disconnected and
            // swallows any exception, so a failed call leaves no trace.
            try
            {
                if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
                {
                    return;
                }
                // Only the two bytes 29 and 12 are counted for sending; there is no parameter.
                byte[] cmd = new byte[3];
                cmd[0] = 29;
                cmd[1] = 12;
                Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 2);
            }
            catch
            {

            }
        }


        /**
          * @Title: Printer_Set2DBarcode_type_ZQ
          * @Description: 打印2D 手机对应的指令是Printer_PD1_2DBarcode_ZQ 
          * @param @param n n 的范围是 49-52，默认为49 纠错等级， 49-L（7%） 50-M（15%） 51-Q（25%） 52-H（30%）
          * @return void    返回类型
          */
        /**
		 * 纠错等级
		 * @param n  纠错等级， 49-L（7%） 50-M（15%） 51-Q（25%） 52-H（30%）
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Printer_Set2DBarcode_type_ZQ(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // This call, Printer_Store2DBarcode_ZQ and Printer_Draw2DBarcode_ZQ make up one
            // 2D-code print in that order: level first, data next, print last, since the print
            // command carries no data of its own.
            byte[] cmd = new byte[9];
            cmd[0] = 29;
            cmd[1] = 40;
            cmd[2] = 107;
            cmd[3] = 3; //数据长度 低字节  
            cmd[4] = 0;//数据长度 高字节  
            cmd[5] = 49;//功能码  
            cmd[6] = 65;//选择正文符号功能 65 对应正文符号功能  
            // n is passed through unchanged; nothing here limits it to the documented 49 to 52.
            cmd[7] = n;//纠错等级  
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 8);
        }
        /**
        * @Title: Printer_Store2DBarcode_ZQ
        * @Description: 储存要打印的二维码信息， 手机对应的指令是Printer_PD1_2DBarcode_ZQ 
        * @param @param text 要打印的二维码信息  
        * @return void    返回类型
        */
        /**
		 * 储存要打印的二维码信息
		 * @param text 二维条码信息可以是数字字母等
		 * @throws UnsupportedEncodingException
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Printer_Store2DBarcode_ZQ(Java.Lang.String text)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[9];
            cmd[0] = 29;
            cmd[1] = 40;
            cmd[2] = 107;
            // The stored-data length is the GB2312-encoded content length plus 3 for the three
            // function bytes, low byte then high byte. The +3 is added to the low byte only, so a
            // length between 253 and 255 overflows it without carrying into the high byte.
            int nDataLength = text.GetBytes("gb2312").Length;
            cmd[3] = (byte)(nDataLength % 256 + 3); //数据长度 低字节  
            cmd[4] = (byte)(nDataLength / 256);//数据长度 高字节  
            cmd[5] = 49;//功能码  
            cmd[6] = 80;//选择储存二维条码符号信息功能  80  
            cmd[7] = 48;//功能基本编号  
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 8);

            // The content is encoded a second time for sending; with empty text only the header
            // goes out, declaring a length of 3.
            if (text.Length() > 0)
            {
                byte[] BufContent = text.GetBytes("gb2312");
                Global_Variables.CommonVariable.BlueTooth_chatService.Write(BufContent);
            }
        }
        /**
         * @Title: Printer_Draw2DBarcode_ZQ
         * @Description: 打印2D， 手机对应的指令是Printer_PD1_2DBarcode_ZQ
         * @param     设定文件
         * @return void    返回类型
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Printer_Draw2DBarcode_ZQ()
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // The fixed length 3 counts just the three function bytes 49, 81 and 48, and no data
            // follows, so this only takes effect after data has been stored.
            byte[] cmd = new byte[9];
            cmd[0] = 29;
            cmd[1] = 40;
            cmd[2] = 107;
            cmd[3] = 3;
            cmd[4] = 0;
            cmd[5] = 49;//功能码
            cmd[6] = 81;//打印已储存二维条码符号功能  81
            cmd[7] = 48;//功能基本编号
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 8);

        }

        /**
         * @Title: ZICOX_DrawLine
         * @Description: 打印直线， 手机对应的指令是drawxu_line 
         * @param @param x0         直线起始点横坐标
         * @param @param y0         直线起始点纵坐标
         * @param @param x1         直线结束点横坐标
         * @param @param y1         直线结束点纵坐标
         * @param @param linewidth  宽度  
         */
        /**
		 * ZICOX二进制模式下绘制直线函数
		 * @param x0        直线起始点横坐标
		 * @param y0        直线起始点纵坐标
		 * @param x1        直线结束点横坐标
		 * @param y1        直线结束点纵坐标
		 * @param linewidth 	预留，宽度  
		 * @throws UnsupportedEncodingException
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZICOX_DrawLine(int x0, int y0, int x1, int y1, int linewidth)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // Unlike ZICOX_DrawCode1D, coordinates are sent as given with no scaling by 8; each is
            // split into low and high bytes, so x0 = 300 becomes 44 and 1.
            byte[] cmd = new byte[14];
            cmd[0] = 28;
            cmd[1] = 76;
            cmd[2] = 108;
            // Only linewidth modulo 256 is kept, and the next byte is always 1 whatever the
            // inputs.
            cmd[3] = (byte)(linewidth % 256);
            cmd[4] = 1;
            cmd[5] = (byte)((x0 % 256));
            cmd[6] = (byte)((x0 / 256));
            cmd[7] = (byte)((y0 % 256));
            cmd[8] = (byte)((y0 / 256));
            cmd[9] = (byte)((x1 % 256));
            cmd[10] = (byte)((x1 / 256));
            cmd[11] = (byte)((y1 % 256));
            cmd[12] = (byte)((y1 / 256));

            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 13);
        }

        /**
         * @Title: ZICOX_PrintPage
         * @Description: ZICOX二进制模式打印函数，指令格式相关参考：ZICOX打印指令说明书。 手机对应的指令是Zicox_PD1_PrintPage 
         * @param @param mark   标记距离值
         * @param @param maxlengthmm   最大长度
         * @param @param rotate 旋转180
         * @return void    返回类型
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZICOX_PrintPage(int mark, int maxlengthmm, bool rotate)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[8];
            cmd[0] = 28;
            cmd[1] = 76;
            cmd[2] = 111;
            // The rotate flag becomes a single byte, 1 for true and 0 for false.
            if (rotate)
            {
                cmd[3] = 1;
            }
            else
            {
                cmd[3] = 0;
            }
            // mark gets one byte, so only its value modulo 256 is sent, while maxlengthmm is split
            // into low and high bytes; 600 becomes 88 and 2.
            cmd[4] = (byte)(mark % 256);
            cmd[5] = (byte)(maxlengthmm % 256);
            cmd[6] = (byte)(maxlengthmm / 256);
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 7);
        }
        #endregion


        #region //指针
        /**
        * @Title: ZJSelectPrintMode
        * @Description: 设置指针字符输出模式但设置英文/汉字字符输出模式中的反显打印。
        * @param @param n 设定文件
        * @return void    返回类型
        */
        /**
         * 但设置英文/汉字字符输出模式中的反显打印。
         * 
         * 说明：
         * 1.当参数N的reverse selection1位（DA1。1 0）为1时， 设置反显打印。
         * 此时字符以反显模式打印。
         * 当reverse selection1位为0时，设置正常显影打印。
         * 2.set alignment mode3位（DA1，DA1，y4）。set double high print1位
         * （DA1，DA1，y3），underline mode2位（DA1，DA1，y2），double wide
         * print1位（DA1，DA1，y1）的所有功能可在此指令下实现，这四个功能同
         * 时有效。
         * 3.
         * underline mode2位（DA1，DA1，y2），double high print1位（DA1，DA1，，y3），
         * set expanded mode2位（DA1，DA1，y2）可同时在一条指令下生效。
         * 而指令ESC！N可以初始化指针操作中可以被设定到相同的值。
         * 
         * @param n  打印参数
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZJSelectPrintMode(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // n is sent unchanged after 27, 33, so every bit the caller sets reaches the printer.
            byte[] cmd = new byte[4];
            cmd[0] = 27;
            cmd[1] = 33;
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }

        /**
         * @Title: QSSetPrintlattice
         * @Description: QS点阵打印指令
         * @param @param n 设定文件
         * @return void    返回类型
         */
        /**
		 * QS点阵打印指令
		 * @param n 0.不打印点阵序号  1~6. 打印1~6点阵序号
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QSSetPrintlattice(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[4];
            cmd[0] = 27;
            cmd[1] = 56;
            if (n < 0)
            {
                n = 0;
            }
            // Values above 6 are clamped to 6, so 9 sends 6, while 0 to 6 pass through.
            if (n > 6)
            {
                n = 6;
            }
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }

        /**
         * @Title: ZJSetFontSize
         * @Description: 设置字体大小
         * @param @param n 设定文件
         * @return void    返回类型
         */
        /**
		 * 设置字体大小
		 * 
		 * @param n		0倍-7倍
		 * GS!，n的范围为0到7，用于指定字符输出大小，会使打印机自动启用最新指定的
		 * 行间距。另外，如果设定中发生打印，下次打印就用新指定的行间距。当n的第5
		 * 位（(1 0或16）可调整高度；第3位(2 0或64，可调整宽度；其余位为0.该命令对字数和字库2均起作用。
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZJSetFontSize(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // The prefix is 28, 33, not the 29, 33 that ESC_Printer_SetFontSize sends; n is not
            // range-checked.
            byte[] cmd = new byte[4];
            cmd[0] = 28;
            cmd[1] = 33;
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }


        /**
		 * @Title: ZJPaperSkip
		 * @Description: 换页
		 * @param @param n 设定文件
		 * @return void    返回类型
		 */
        /**
		 * 设置行间距  换页
		 * 
		 * @param n    换页指令控制
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZJPaperSkip(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // Sends the same three bytes, 27, 74, n, as sp300PaperSkip and ESC_Printer_PaperOut.
            byte[] cmd = new byte[4];
            cmd[0] = 27;
            cmd[1] = 74;
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }

        /**
		 * @Title: ZJDrawText
		 * @Description: 打印文字
		 * @param @param str 打印内容
		 * @return void    返回类型
		 */
        /**
		 * ZJ打印文字函数
		 * @param str 打印内容
		 * @throws UnsupportedEncodingException
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZJDrawText(Java.Lang.String str)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // The text is sent as GB2312 followed by one 0x0D byte; an empty string sends nothing,
            // not even the 0x0D.
            byte[] cmd = new byte[2];
            if (str.Length() > 0)
            {
                byte[] BufContent = str.GetBytes("gb2312");
                Global_Variables.CommonVariable.BlueTooth_chatService.Write(BufContent);
                cmd[0] = 0x0D;
                Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 1);
            }

        }

        /**
		 * @Title: sp300PaperSkip
		 * @Description: 打印n行空格
		 * @param @param n     n为1时表示换一行，n不小于2时，表示换n行
		 * @return void    返回类型
		 */
        /**
		 * 
		 * 走纸 换行
		 * @param n  n为1时表示换一行，n不小于2时，表示换n行
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void sp300PaperSkip(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[4];
            cmd[0] = 27;
            cmd[1] = 74;
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }
        /**
         * @Title: sp300LineSpace
         * @Description: 设置行间距
         * @param @param n 设定文件
         * @return void    返回类型
         */
        /**
		 * 设置行间距
		 * @param n 行间距
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void sp300LineSpace(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // n goes out unchanged after 27, 49; SetEscHJJ, also described as setting line
            // spacing, sends 27, 51 instead.
            byte[] cmd = new byte[4];
            cmd[0] = 27;
            cmd[1] = 49;
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }
        /**
         * @Title: sp300strVU
         * @Description: 放大倍数
         * @param @param n     打印放大倍数范围0-7
         * @return void    返回类型
         */
        /**
		 * 放大倍数
		 * @param n 打印放大倍数范围0-7
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void sp300strVU(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[4];
            cmd[0] = 27;
            cmd[1] = 85;
            if (n <= 0)
            {
                n = 0;
            }
            // Values above 6 are clamped to 6, so a requested 7 is sent as 6, while 0 to 6 pass
            // through.
            if (n > 6)
            {
                n = 6;
            }
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }
        /**
       * @Title: sp300PrintNLineSapce
       * @Description: 打印换行
       * @param @param n      打印几行
       * @return void    返回类型
       */
        /**
		 * 
		 * 打印换行
		 * @param n      打印几行
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void sp300PrintNLineSapce(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // Four bytes are sent: 27, 102, a fixed 1, then n unchanged.
            byte[] cmd = new byte[5];
            cmd[0] = 27;
            cmd[1] = 102;
            cmd[2] = 0x01;
            cmd[3] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 4);
        }
        /**
         * @Title: sp300SetPrintBlackness
         * @Description: 熏度 
         * @param @param n      0x08~0x40
         * @return void    返回类型
         */
        /**
		 * 
		 * 浓度  
		 * @param n     speeder 熏度  0x08~0x40
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void sp300SetPrintBlackness(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }

            byte[] cmd = new byte[5];
            cmd[0] = 0x10;
            cmd[1] = 0x05;
            cmd[2] = 0x16;
            // n is clamped into 0x08 to 0x40: 3 is raised to 0x08 and 0x50 is lowered to 0x40.
            if (n < 0x08)
            {
                n = 0x08;
            }
            if (n > 0x40)
            {
                n = 0x40;
            }
            cmd[3] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 4);

        }
        #endregion

        #region //标准ESC指针
        /**
		 * @Title: ESC_PrinterReset
		 * @Description: 打印机初始化
		 * @param     设定文件
		 * @return void    返回类型
		 */
        /**
		 * ESC命令，打印机初始化
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ESC_PrinterReset()
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // Only the two bytes 27 and 64 are sent, with no parameter.
            byte[] cmd = new byte[3];
            cmd[0] = 27;
            cmd[1] = 64;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 2);
        }
        /**
         * @Title: ESC_Printer_SetFontSize
         * @Description: ESC！n 指令,用于设置字号大小。注意标准指令与二进制指令，字符与字符库不同 
         * @param @param n 用以下命令时： 32 标准；72 双倍高；36 双倍宽；108 双倍高双倍宽;48双倍高宽      
         * @return void    返回类型
         */
        /**
		 * ESC！n 指令,用于设置字号大小。注意标准指令与二进制指令，字符与字符库不同
		 * @param n 用以下命令时：
		 * 		 32  			标准 32；
		 *              72  			双倍高；
		 *              36  			双倍宽；
		 *              108  		双倍高双倍宽；
		 *             	48 			双倍高宽。
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ESC_Printer_SetFontSize(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[4];
            cmd[0] = 29;
            cmd[1] = 33;
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }

        /**
		 * @Title: ESC_Printer_DrawText
		 * @Description: 打印指令
		 * @param @param str 打印指令
		 * @return void    返回类型
		 */
        /**
		 * ESC 打印指令
		 * @param str
		 * @throws UnsupportedEncodingException
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ESC_Printer_DrawText(Java.Lang.String str)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[3];
            // After the GB2312 text, 0x0D then 0x0A (carriage return, line feed) end the line,
            // where ZJDrawText sends only 0x0D; empty text sends nothing at all.
            if (str.Length() > 0)
            {
                byte[] BufContent = str.GetBytes("gb2312");
                Global_Variables.CommonVariable.BlueTooth_chatService.Write(BufContent);
                cmd[0] = 0x0D;
                cmd[1] = 0x0A;
                Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 2);
            }
        }

        /**
           * @Title: ESC_Printer_SetBarCodeHigh
           * @Description: GS h n 中n定义的是打印条码的高度,1-255范围 
           * @param @param n 1-255范围  
           * @return void    返回类型
           */
        /**
		 * GS h n 中n定义的是打印条码的高度
		 * @param n 1-255范围
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ESC_Printer_SetBarCodeHigh(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[4];
            cmd[0] = 29;
            cmd[1] = 104;
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }

        /**
         * @Title: ESC_Printer_SetBarCodeWeight
         * @Description: GS w n 中n定义的是打印条码的宽度, n取值1-6 
         * @param @param n n取值1-6  
         * @return void    返回类型
         */
        /**
		 * GS w n 中n定义的是打印条码的宽度
		 * @param n n取值1-6
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ESC_Printer_SetBarCodeWeight(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[4];
            cmd[0] = 29;
            cmd[1] = 119;
            // Out-of-range widths are reset to 2 rather than clamped to the nearest end, so both 0
            // and 9 send 2.
            if (n < 1 || n > 6)
            {
                n = 2;
            }
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }
        /**
		 * @Title: ESC_Printer_DrawBarCode
		 * @Description: GS k 中m =A~H打印,程序测试用,中m已经改为73(I) 
		 * @param @param BarCodeType 条码编码方式  
		 * @param @param str 条码返回内容
		 * @return void    返回类型
		 */
        /**
		 * GS k 中m =A~H打印,ESC条码打印指令
		 * @param BarCodeType
		 * @param str
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ESC_Printer_DrawBarCode(byte BarCodeType, Java.Lang.String str)
        {

            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[10];
            cmd[0] = 29;
            cmd[1] = 107;
            if (BarCodeType < 65 || BarCodeType > 72)
            {
                BarCodeType = 73;
            }
            cmd[2] = BarCodeType;
            // Same type rule as Printer_DrawBarCode_JB, but the length byte is the plain character
            // count with no prefix bytes, so "12345" sends 5.
            cmd[3] = (byte)str.Length();
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 4);

            if (str.Length() > 0)
            {
                byte[] BufContent = str.GetBytes("gb2312");
                Global_Variables.CommonVariable.BlueTooth_chatService.Write(BufContent);

            }

        }
        /**
         *	打印2D条码
         * @param v 符号类型 8-17
         * @param r 显示单个符号的X轴向的点数目 1-4
         * @param text 印刷字符数据
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Printer_Draw2DBarcode(byte v, byte r, Java.Lang.String text)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[10];
            cmd[0] = 29;
            cmd[1] = 107;
            cmd[2] = 97;
            // A symbol type above 17 becomes 8, and a module size outside 1 to 4 becomes 2; for
            // example v = 20 and r = 7 send 8 and 2.
            if (v < 0 || v > 17)
            {
                v = 8;
            }
            if (r < 1 || r > 4)
            {
                r = 0x02;
            }
            cmd[3] = v;
            cmd[4] = r;
            // The data length is two bytes, low then high, and counts the GB2312-encoded bytes.
            int nDataLength = text.GetBytes("gb2312").Length;
            cmd[5] = (byte)(nDataLength % 256);
            cmd[6] = (byte)(nDataLength / 256);
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 7);

            // The content follows the seven-byte header; with empty text the header still goes
            // out, declaring length 0.
            if (text.Length() > 0)
            {
                byte[] BufContent = text.GetBytes("gb2312");
                Global_Variables.CommonVariable.BlueTooth_chatService.Write(BufContent);
            }
        }
        /// <summary>
        /// Sends 27, 74, n, the same bytes as ZJPaperSkip and sp300PaperSkip.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ESC_Printer_PaperOut(byte n)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            byte[] cmd = new byte[4];
            cmd[0] = 27;
            cmd[1] = 74;
            cmd[2] = n;
            Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 3);
        }


        #endregion

        /**
         * @Title: PrinterCus
         * @Description: 裁纸
         * @param @param context      
         * @return void    返回类型
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PrinterCus(Context context)
        {
            // The context argument is not used; when disconnected, or on any exception, the method
            // returns silently without a toast.
            try
            {
                if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
                {
                    return;
                }
                // Five bytes are counted for sending: 29, 86, 65, 66 and a trailing 10.
                byte[] cmd = new byte[6];
                cmd[0] = 0x1d;//29  
                cmd[1] = 0x56;//86
                cmd[2] = 65;
                cmd[3] = 66;//切纸
                cmd[4] = 10;
                Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 5);
            }
            catch
            {

            }
        }

        /**
         * @Title: SetEscHJJ
         * @Description: 设置行间距
         * @param @param context
         * @param @param n 设定文件
         * @return void    返回类型
         */
        /**
		 * 设置  行间距
		 * @param context
		 *           上下文
		 * @param n
		 *            行间距 20对应2mm
		 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetEscHJJ(Context context, byte n)
        {
            // context is used only for the disconnected toast; the instance POS_PrintPicture
            // passes null here after its own connection check has passed.
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(context, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            // The third byte is overwritten by n before sending.
            byte[] cmd = { 0x1b, 0x33, 0x01 };

            cmd[2] = n;

            // Unlike the other senders, this uses Write with the whole three-byte array instead of
            // WriteCommand with a count.
            Global_Variables.CommonVariable.BlueTooth_chatService.Write(cmd);
        }
        /**
         * @Title: POS_PrintPicture
         * @Description: 二维码打印  二维码打印函数（前提先设定大小次数）bmp
         * @param @param mBitmap   图片
         * @param @param nWidth   大小 80 *3
         * @param @param nBinaryAlgorithm 选择打印算法（0：抖动 其他：阈值（默认 1））
         * @param @param nCompressMethod 压缩方式（0：不压缩（默认） 其他：压缩）
         * @return void    返回类型
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void POS_PrintPicture(Bitmap mBitmap, int nWidth, int nBinaryAlgorithm = 1, int nCompressMethod = 0)
        {
            int nHeight;

            // The target width is rounded up to a multiple of 8: 380 becomes 384, and 384 stays
            // 384.
            nWidth = (nWidth + 7) / 8 * 8;
            // Height keeps the bitmap's aspect ratio, multiplying before dividing so integer
            // division loses less; a 200 × 100 bitmap at width 384 gives 100 × 384 / 200 = 192
            // rows.
            nHeight = mBitmap.Height * nWidth / mBitmap.Width;

            int[] pixels = new int[nWidth * nHeight];

            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }

            // Line spacing is set to 24 before the raster data goes out; null is passed as the
            // context because the connection check has just passed.
            SetEscHJJ(null, 24);

            mBitmap = ImageProcessing.resizeImage(mBitmap, nWidth, nHeight);

            // Pixels are read after resizing, into the nWidth × nHeight buffer allocated above
            // with a stride of nWidth per row.
            mBitmap.GetPixels(pixels, 0, nWidth, 0, 0, nWidth, nHeight);
            // ImageProcessing.GrayImage turns the pixel ints into a byte array, and that array
            // feeds whichever binarisation step is chosen next.
            byte[] data = ImageProcessing.GrayImage(pixels);

            int[] binaryimgae = new int[nWidth * nHeight];

            // nBinaryAlgorithm 0 selects format_K_dither16x16 and any other value
            // format_K_threshold; both fill binaryimgae at the same nWidth × nHeight size.
            if (nBinaryAlgorithm == 0)
            {
                ImageProcessing.format_K_dither16x16(nWidth, nHeight, data, binaryimgae);
            }
            else
            {
                ImageProcessing.format_K_threshold(nWidth, nHeight, data, binaryimgae);
            }
            byte[] escBitmapCmd = null;

            //选择压缩算法
            if (nCompressMethod == 0)
            {
                // nCompressMethod 0 selects eachLinePixToCmd and any other value
                // eachLinePixToCompressCmd; the whole command array then goes out in a single
                // Write.
                escBitmapCmd = ImageProcessing.eachLinePixToCmd(binaryimgae, nWidth, 0x0);
            }
            else
            {
                escBitmapCmd = ImageProcessing.eachLinePixToCompressCmd(binaryimgae, nWidth);
            }

            Global_Variables.CommonVariable.BlueTooth_chatService.Write(escBitmapCmd);
        }

        /// <summary>
        /// Prints a bitmap in bands 24 pixels tall. Each band sends a five-byte header with mode m
        /// and the bitmap's width, then three bytes per column, then a line feed and a 100 ms
        /// pause. The Width parameter is not used; the bitmap's own width is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void POS_PrintPicture(Context context, int m, int Width, Bitmap M_bitmap)
        {
            if (Global_Variables.CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(context, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            else
            {
                SetEscHJJ(context, 24);

                byte[] cmd = new byte[6];
                int offset = 0;
                int Pixel = 0;

                cmd[0] = 0x1b;
                cmd[1] = 0x2A;
                cmd[2] = (byte)m;
                // The width is split into low and high bytes, so a 384-pixel bitmap sends 128 and
                // 1.
                cmd[3] = (byte)(M_bitmap.Width % 256);
                cmd[4] = (byte)(M_bitmap.Width / 256);
                // Three bytes per column hold the 24 vertical pixels of one band, so a 384-wide
                // bitmap needs 1152 bytes per band; the buffer is shared by all bands.
                byte[] array_date = new byte[M_bitmap.Width * 3];

                // Height / 24 + 1 bands are sent, so a 100-row bitmap gives 5 bands, the last
                // covering rows 96 to 119 of which only 96 to 99 exist.
                for (offset = 0; offset < M_bitmap.Height / 24 + 1; offset++)
                {

                    // 移动单位高度：1/8 +高位+低位

                    Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd, 5);

                    // Zeroing each band first matters because bits are added with +=, so bits left
                    // from the previous band would mix into this one.
                    for (Pixel = 0; Pixel < M_bitmap.Width * 3; Pixel++)
                    {

                        array_date[Pixel] = 0x00;

                    }
                    for (int x = 0; x < M_bitmap.Width; x++)
                    {
                        for (int j = 0; j < 24; j++)
                        {

                            // Rows past the bitmap's bottom in the last band are skipped, and
                            // their bits stay 0.
                            if ((offset * 24 + j) < M_bitmap.Height)
                            {

                                // GetPixel returns a packed ARGB int in which -1 is opaque white,
                                // so every other colour, light grey and fully transparent
                                // included, becomes a dot.
                                if ((M_bitmap.GetPixel(x, (offset * 24 + j)) != -1))
                                {
                                    // Row j of the band goes to byte j / 8 of column x's
                                    // three-byte group, with the band's top row in the most
                                    // significant bit; x = 2 and j = 10 set bit 0x20 of byte 7.
                                    array_date[j / 8 + (x) * 3] += (byte)(0x80 >> (j % 8));

                                }
                            }
                        }
                    }

                    Global_Variables.CommonVariable.BlueTooth_chatService.Write(array_date);

                    // One line feed follows each band's data, and the loop below only sleeps 100
                    // ms once before the next band's header is sent.
                    byte[] cmd1 = { 0x0A };
                    Global_Variables.CommonVariable.BlueTooth_chatService.WriteCommand(cmd1, 1);
                    while (true)
                    {

                        System.Threading.Thread.Sleep(100);
                        break;
                    }
                }
            }
        }
    }
}
