/*
 * Builds price-tag text from a saved layout table and product data tables, then sends it, with an
 * optional barcode, to a Bluetooth printer as raw command bytes. Price_Tag_Print reads the layout
 * and looks up each configured field in the goods table, then the price table, then the stock
 * table. It joins the results into one text block and picks a command path from the printer type
 * and width in Struct_Print_Data. The small helpers each build a short command or text byte
 * sequence and send it through the shared CommonVariable.BlueTooth_chatService. Each helper first
 * checks that the service state is 3; otherwise it shows a not-connected toast and sends nothing,
 * so a sequence sent while disconnected is skipped command by command rather than aborted.
 */
namespace FentaRix
{
    using Android.App;
    using Android.Bluetooth;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Webkit;
    using Android.Widget;
    using Java.IO;
    using Java.Lang;
    using Java.Util;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using System.Runtime.CompilerServices;
    using static FentaRix.Global_Variables;

    public partial class BluetoothChat
    {
        /// <summary>
        /// Sends 0x1b, 0x31 and n. The state check here is the guard every sender in this class
        /// repeats: any state other than 3 counts as not connected, so the command is dropped after
        /// a toast and the caller gets no error back. Price_Tag_Print sends 0 before choosing a
        /// size on the v1.10 printer type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QSSetLineSapce(byte n)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[4];
                buffer[0] = 0x1b;
                buffer[1] = 0x31;
                if (n < 0)
                {
                    n = 0;
                }
                if (n > 0xff)
                {
                    n = 0xff;
                }
                buffer[2] = n;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// Sends 0x1b, 0x61 and the given byte with no range check, so the caller must pass a value
        /// the printer accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAlignment(byte b)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[3];
                buffer[0] = 0x1b;
                buffer[1] = 0x61;
                buffer[2] = b;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// Sends 0x1b, 0x20 and n. Values above 0x80 are lowered to 0x80, so 200 goes out as 128.
        /// Price_Tag_Print sends 0 together with the zero line spacing for v1.10 printers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QSSetCharSapce(byte n)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[4];
                buffer[0] = 0x1b;
                buffer[1] = 0x20;
                if (n < 0)
                {
                    n = 0;
                }
                if (n > 0x80)
                {
                    n = 0x80;
                }
                buffer[2] = n;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// Sends a four-byte command: 0x1b, 0x66, then type and n. Only type 0 or 1 is sent. Any
        /// other type returns quietly after the connection check, with no toast, so the caller
        /// cannot tell a rejected type from a sent one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QSPrintSapceOrEnter(byte type, byte n)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[5];
                buffer[0] = 0x1b;
                buffer[1] = 0x66;
                if ((type != 0) && (type != 1))
                {
                    return;
                }
                if (n < 0)
                {
                    n = 0;
                }
                if (n > 0xff)
                {
                    n = 0xff;
                }
                buffer[2] = type;
                buffer[3] = n;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 4);
            }
        }

        /// <summary>
        /// Returns true once the tag has been sent. Returns false when there is no adapter, no
        /// goods row or no saved layout, or when any exception escapes the body. Each
        /// LabColumn/ValueColumn pair names, for one data table, the column to match a layout field
        /// name against and the column whose text is printed. BarCode_Value can be replaced or
        /// cleared by layout row 5, so the argument works only as a default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Price_Tag_Print(string BarCode_Value, string GoodsCode_Value, DataTable GoodsMessageTable, DataTable PriceTable, DataTable StockTable, string Goods_LabColumn, string Goods_ValueColumn, string Price_LabColumn, string Price_ValueColumn, string Stock_LabColumn, string Stock_ValueColumn)
        {
            try
            {
                // With no adapter the method returns false without any message, unlike the
                // empty-table cases below.
                if (this.bluetoothAdapter == null)
                {
                    return false;
                }
                // An empty goods table stops the job before the layout is read. The user gets both
                // a toast and a message box.
                if (GoodsMessageTable.Rows.Count == 0)
                {
                    Toast.MakeText(this.content, "先检索商品后打印！", ToastLength.Short).Show();
                    FunctionSet.MessgeError(null, null, "先检索商品后打印！", "", "加载错误", false);
                    return false;
                }
                // If the layout file is missing, has no table or cannot be read, the exception is
                // swallowed and this empty table stays. The row-count check below then turns that
                // into the "set the tag format" message.
                DataTable table = new DataTable();
                try
                {
                    table = FunctionSet.ReadXML("PriceTag_Config", "").Tables[0]; // the file GoodsDetailActivity.Return_PriceTag_Setting saves
                }
                catch
                {
                }
                if (table == null)
                {
                    table = new DataTable();
                }
                if (table.Rows.Count == 0)
                {
                    Toast.MakeText(this.content, "请设定价签打印格式", ToastLength.Short).Show();
                    FunctionSet.MessgeError(null, null, "请设定价签打印格式", "", "加载错误", false);
                    return false;
                }
                // str takes row 8, column 0, and is used only as a switch for the label path. str2
                // collects the printed text. printType takes row 5, column 1, and is later parsed
                // as the barcode width. str4 holds text printed after the barcode.
                string str = "";
                string str2 = "";
                string printType = "110";
                string str4 = "";
                // Layout rows are read by position. Row 0 is a heading line; rows 1–4, 6 and 7 are
                // field lines; row 5 selects the barcode and its width; row 8 is the label switch.
                // Rows after 8 match no case and are ignored, and a layout with fewer rows leaves
                // the later settings at their defaults.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow[] rowArray2;
                    DataRow[] rowArray3;
                    switch (i)
                    {
                        // The heading in column 0 becomes its own line. An empty cell adds
                        // nothing, not even a blank line.
                        case 0:
                            if (table.Rows[i][0].ToString() != "")
                            {
                                str2 = str2 + table.Rows[i][0].ToString() + "\n";
                            }
                            break;

                        // A field line holds up to two caption/field pairs. Column 0 is a caption
                        // and column 1 names the field whose value follows it; columns 2 and 3 do
                        // the same for a second pair on the same line. Example: cells "品名", "名称",
                        // "价格", "售价" give "品名:" + name value + " " + "价格:" + price value + a
                        // newline.
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 6:
                        case 7:
                            if (table.Rows[i][0].ToString() != "")
                            {
                                str2 = str2 + table.Rows[i][0].ToString() + ":";
                            }
                            if (table.Rows[i][1].ToString() != "")
                            {
                                string str5 = "";
                                bool flag = false;
                                rowArray2 = null;
                                try
                                {
                                    // The field name is matched against Goods_LabColumn through a
                                    // DataTable filter expression, and only the first matching row
                                    // is used. A field name containing a single quote breaks the
                                    // expression; the catch swallows that, and the lookup falls
                                    // through to the next table.
                                    rowArray2 = GoodsMessageTable.Select(Goods_LabColumn + " = '" + table.Rows[i][1].ToString().Trim() + "'");
                                    if (rowArray2.Length != 0)
                                    {
                                        str5 = rowArray2[0][Goods_ValueColumn].ToString().Trim();
                                        flag = true;
                                    }
                                }
                                catch
                                {
                                }
                                // Tables are tried in a fixed order: goods, then price, then
                                // stock. The first table with a match wins, and the flag stops the
                                // later lookups.
                                if (!flag)
                                {
                                    try
                                    {
                                        DataRow[] rowArray = null;
                                        try
                                        {
                                            rowArray = PriceTable.Select(Price_LabColumn + " = '" + table.Rows[i][1].ToString().Trim() + "'");
                                            if (rowArray.Length != 0)
                                            {
                                                str5 = rowArray[0][Price_ValueColumn].ToString().Trim();
                                                try
                                                {
                                                    // Price values go through Double_Round with 4 and
                                                    // then Double_Zero with 2. If either call throws,
                                                    // the value keeps the text from the last step that
                                                    // succeeded and still counts as found.
                                                    str5 = FunctionSet.Double_Round(str5, 4);
                                                    str5 = FunctionSet.Double_Zero(str5, 2);
                                                }
                                                catch
                                                {
                                                }
                                                flag = true;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // The stock lookup runs only when neither goods nor price matched,
                                // and it formats values the same way as prices. If no table
                                // matches, str5 stays empty and the caption is printed with
                                // nothing after it.
                                if (!flag)
                                {
                                    try
                                    {
                                        rowArray2 = null;
                                        try
                                        {
                                            rowArray2 = StockTable.Select(Stock_LabColumn + " = '" + table.Rows[i][1].ToString().Trim() + "'");
                                            if (rowArray2.Length != 0)
                                            {
                                                str5 = rowArray2[0][Stock_ValueColumn].ToString().Trim();
                                                try
                                                {
                                                    str5 = FunctionSet.Double_Round(str5, 4);
                                                    str5 = FunctionSet.Double_Zero(str5, 2);
                                                }
                                                catch
                                                {
                                                }
                                                flag = true;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                str2 = str2 + str5;
                                // The space is added only when a second caption follows, so a line
                                // with one pair has no trailing space.
                                if (table.Rows[i][2].ToString() != "")
                                {
                                    str2 = str2 + " ";
                                }
                            }
                            if (table.Rows[i][2].ToString() != "")
                            {
                                str2 = str2 + table.Rows[i][2].ToString() + ":";
                            }
                            // The second pair repeats the same three-table lookup, using column 3
                            // as the field name. Nothing is added after its value.
                            if (table.Rows[i][3].ToString() != "")
                            {
                                string str6 = "";
                                bool flag2 = false;
                                rowArray3 = null;
                                try
                                {
                                    rowArray3 = GoodsMessageTable.Select(Goods_LabColumn + " = '" + table.Rows[i][3].ToString().Trim() + "'");
                                    if (rowArray3.Length != 0)
                                    {
                                        str6 = rowArray3[0][Goods_ValueColumn].ToString().Trim();
                                        flag2 = true;
                                    }
                                }
                                catch
                                {
                                }
                                if (!flag2)
                                {
                                    try
                                    {
                                        DataRow[] rowArray = null;
                                        try
                                        {
                                            rowArray = PriceTable.Select(Price_LabColumn + " = '" + table.Rows[i][3].ToString().Trim() + "'");
                                            if (rowArray.Length != 0)
                                            {
                                                str6 = rowArray[0][Price_ValueColumn].ToString().Trim();
                                                try
                                                {
                                                    str6 = FunctionSet.Double_Round(str6, 4);
                                                    str6 = FunctionSet.Double_Zero(str6, 2);
                                                }
                                                catch
                                                {
                                                }
                                                flag2 = true;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (!flag2)
                                {
                                    try
                                    {
                                        rowArray3 = null;
                                        try
                                        {
                                            rowArray3 = StockTable.Select(Stock_LabColumn + " = '" + table.Rows[i][3].ToString().Trim() + "'");
                                            if (rowArray3.Length != 0)
                                            {
                                                str6 = rowArray3[0][Stock_ValueColumn].ToString().Trim();
                                                try
                                                {
                                                    str6 = FunctionSet.Double_Round(str6, 4);
                                                    str6 = FunctionSet.Double_Zero(str6, 2);
                                                }
                                                catch
                                                {
                                                }
                                                flag2 = true;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                str2 = str2 + str6;
                            }
                            // The line is ended only if at least one of the four cells is set, so
                            // a completely empty field row leaves no blank line on the tag.
                            if ((((table.Rows[i][0].ToString() != "") || (table.Rows[i][1].ToString() != "")) || (table.Rows[i][2].ToString() != "")) || (table.Rows[i][3].ToString() != ""))
                            {
                                str2 = str2 + "\n";
                            }
                            break;

                        case 5:
                            // Row 5, column 0 chooses the barcode. "不打印条码" clears it, so no
                            // barcode prints. "商品编码" replaces it with the goods code. Any other
                            // text, "商品编码条码" included, keeps the passed BarCode_Value.
                            if (table.Rows[i][0].ToString().Trim() == "不打印条码")
                            {
                                BarCode_Value = "";
                            }
                            else if (!(table.Rows[i][0].ToString().Trim() == "商品编码条码"))
                            {
                                if (table.Rows[i][0].ToString().Trim() == "商品编码")
                                {
                                    BarCode_Value = GoodsCode_Value;
                                }
                            }
                            // Column 1 of row 5 replaces the default "110". An empty cell stores
                            // an empty string, which the barcode step turns back into "110". A
                            // layout without that column throws here and keeps the default.
                            try
                            {
                                printType = table.Rows[i][1].ToString().Trim();
                            }
                            catch
                            {
                            }
                            break;

                        // Only whether row 8, column 0, is empty matters. A non-empty value sends
                        // label printers through PrinterLable instead of the paper feed.
                        case 8:
                            try
                            {
                                if (table.Rows[i][0].ToString() != "")
                                {
                                    str = table.Rows[i][0].ToString();
                                }
                            }
                            catch
                            {
                            }
                            break;
                    }
                }
                // From here on str4 is a single newline. The barcode paths therefore follow the
                // barcode with a line break, and the ESC path without a barcode ends str2 with two
                // newlines.
                str4 = str4 + "\n";
                // num2 is the pass count; at 1 the body runs once.
                int num2 = 1;
                // The "printing" box is shown before anything is sent. The success box appears
                // only after the loop, so an exception skips it and the method returns false.
                FunctionSet.MessgeError(null, null, "正在打印中……", "", "打印状态", false);
                for (int j = 0; j < num2; j++)
                {
                    Java.Lang.String str8 = new Java.Lang.String("");
                    // Any printer type other than SP300 (compared case-insensitively) takes this
                    // ESC branch and ends with continue. SP300 runs the paced path below.
                    if (Struct_Print_Data.PrintType.ToUpper() != "SP300".ToUpper())
                    {
                        if (j > 0)
                        {
                            Java.Lang.Thread.Sleep(500);
                        }
                        this.ESC_PrinterReset();
                        // lattice stays 0 when TitleSize is 0 or cannot be converted.
                        int lattice = 0;
                        // For printer type "v1.10" (exact match after trimming), TitleSize 0, 1 or
                        // 2 is passed straight to QSSetPrintlattice after line and character
                        // spacing are set to zero. Any other size sends no size command.
                        if (Struct_Print_Data.PrintType.Trim() == "v1.10")
                        {
                            if (Struct_Print_Data.TitleSize != 0)
                            {
                                try
                                {
                                    lattice = Convert.ToInt32(Struct_Print_Data.TitleSize);
                                }
                                catch
                                {
                                }
                            }
                            this.QSSetLineSapce(0);
                            this.QSSetCharSapce(0);
                            switch (lattice)
                            {
                                case 0:
                                    this.QSSetPrintlattice(0);
                                    break;

                                case 1:
                                    this.QSSetPrintlattice(1);
                                    break;

                                case 2:
                                    this.QSSetPrintlattice(2);
                                    break;
                            }
                        }
                        else
                        {
                            // Other ESC printers map TitleSize 2 to 0x11 for
                            // ESC_Printer_SetFontSize; 0 and 1 pass through unchanged.
                            if (Struct_Print_Data.TitleSize != 0)
                            {
                                try
                                {
                                    lattice = Convert.ToInt32(Struct_Print_Data.TitleSize);
                                }
                                catch
                                {
                                }
                                if (lattice == 2)
                                {
                                    lattice = 0x11;
                                }
                            }
                            // At "80mm" width the size is parsed again from TitleSize, which
                            // discards the 0x11 mapping. It is then mapped for the Chinese font
                            // command: 2 becomes 12, 1 becomes 8, and anything else is sent as
                            // parsed. Example: TitleSize 2 sends 12 here but 17 through
                            // ESC_Printer_SetFontSize at other widths.
                            if (Struct_Print_Data.Printer_Width == "80mm")
                            {
                                try
                                {
                                    lattice = Convert.ToInt32(Struct_Print_Data.TitleSize);
                                }
                                catch
                                {
                                }
                                if (lattice == 2)
                                {
                                    lattice = 12;
                                }
                                else if (lattice == 1)
                                {
                                    lattice = 8;
                                }
                                this.ZJSetFontSize_Chinese((byte)lattice);
                            }
                            else
                            {
                                // The cast keeps only the low eight bits of the size.
                                this.ESC_Printer_SetFontSize((byte)lattice);
                            }
                        }
                        // With a barcode, the text is drawn first, then the barcode, then str4.
                        if (BarCode_Value != "")
                        {
                            // Only the last character is removed, and only when it is a newline.
                            // Blank lines earlier in the text stay.
                            if (str2 != "" && str2[str2.Length - 1].ToString() == "\n")
                            {
                                str2 = str2.Remove(str2.Length - 1);
                            }
                            if (str2 != "")
                            {
                                str8 = new Java.Lang.String(str2);
                                this.ESC_Printer_DrawText(str8);
                            }
                            str8 = new Java.Lang.String(BarCode_Value);
                            // The barcode height is fixed at 0x41 and the type byte at 0x45; only
                            // the width comes from the layout.
                            this.ESC_Printer_SetBarCodeHigh(0x41);
                            short num4 = 2;
                            // printType is parsed as a short and cast to a byte. The default "110"
                            // sends 110, "3" sends 3, and text that does not parse leaves num4 at
                            // 2. Values above 255 keep only the low byte, so "300" sends 44.
                            try
                            {
                                if (printType == "")
                                {
                                    printType = "110";
                                }
                                num4 = Convert.ToInt16(printType);
                            }
                            catch
                            {
                            }
                            this.ESC_Printer_SetBarCodeWeight((byte)num4);
                            this.ESC_Printer_DrawBarCode(0x45, str8);
                            if (str4 != "")
                            {
                                str8 = new Java.Lang.String("\n" + str4);
                                this.ESC_Printer_DrawText(str8);
                            }
                        }
                        else if ((str2 + str4) != "")
                        {
                            // Without a barcode the whole block goes through DrawText, which
                            // encodes it as GB18030 and adds a carriage return.
                            str8 = new Java.Lang.String(str2 + str4 + "\n");
                            this.DrawText(str8);
                        }
                        try
                        {
                            // On label printers (type containing "LABLE" or "价签", any case) with
                            // row 8 set, PrinterLable replaces the feed and continue skips the
                            // sleeps. Every other case sleeps 400 ms, feeds 50 and sleeps 600 ms,
                            // which blocks the calling thread for about a second. An exception
                            // here is swallowed, so the job still reports success.
                            if (Struct_Print_Data.PrintType.ToUpper().Contains("LABLE") || Struct_Print_Data.PrintType.ToUpper().Contains("价签"))
                            {
                                if (str != "")
                                {
                                    this.PrinterLable();
                                    continue;
                                }
                            }
                            Java.Lang.Thread.Sleep(400);
                            this.PaperSkip_Other(50);
                            Java.Lang.Thread.Sleep(600);
                        }
                        catch
                        {
                        }
                        continue;
                    }
                    if (j > 0)
                    {
                        Java.Lang.Thread.Sleep(500);
                    }
                    // The SP300 path does not apply TitleSize. It resets, sends SP300_StrVHU(1)
                    // and pauses 400 ms around that call.
                    this.ESC_PrinterReset();
                    Java.Lang.Thread.Sleep(400);
                    this.SP300_StrVHU(1);
                    Java.Lang.Thread.Sleep(400);
                    if (BarCode_Value != "")
                    {
                        if (str2 != "" && str2[str2.Length - 1].ToString() == "\n")
                        {
                            str2 = str2.Remove(str2.Length - 1);
                        }
                        if (str2 != "")
                        {
                            str8 = new Java.Lang.String(str2);
                            this.DrawText(str8);
                        }
                        // After each text block the thread waits for the time
                        // Sp300_Print_Interval_Time gives for that text, counted in 10 ms sleeps.
                        // A time that is not a multiple of 10 rounds up, so 255 waits 260 ms.
                        int timeOut = this.Sp300_Print_Interval_Time(str2);
                        int num5 = 0;
                        while (num5 < timeOut)
                        {
                            num5 += 10;
                            Java.Lang.Thread.Sleep(10);
                        }
                        str8 = new Java.Lang.String(BarCode_Value);
                        // The barcode uses type 0x34, height 80 and no text under the bars. The
                        // width 1 lies outside the 0x31–0x36 range Sp300_DrawBarCode accepts, so
                        // it is sent as 50. printType from the layout is not used on this path.
                        this.Sp300_DrawBarCode(0x34, 80, 1, 0, str8);
                        // A fixed 500 ms wait follows the barcode.
                        timeOut = 500;
                        num5 = 0;
                        while (num5 < timeOut)
                        {
                            num5 += 10;
                            Java.Lang.Thread.Sleep(10);
                        }
                        // str4 is a single newline here, so this sends a line break and waits for
                        // it.
                        if (str4 != "")
                        {
                            str8 = new Java.Lang.String(str4);
                            this.DrawText(str8);
                            timeOut = this.Sp300_Print_Interval_Time(str4);
                            num5 = 0;
                            while (num5 < timeOut)
                            {
                                num5 += 10;
                                Java.Lang.Thread.Sleep(10);
                            }
                        }
                    }
                    else if ((str2 + str4) != "")
                    {
                        // Without a barcode the text and str4 are sent as one block with one wait.
                        // Unlike the ESC path, no extra newline is added.
                        str8 = new Java.Lang.String(str2 + str4);
                        this.DrawText(str8);
                        int num7 = this.Sp300_Print_Interval_Time(str2 + str4);
                        int num8 = 0;
                        while (num8 < num7)
                        {
                            num8 += 10;
                            Java.Lang.Thread.Sleep(10);
                        }
                    }
                    // Both SP300 cases end with the same sequence: 400 ms, feed of 50, 600 ms.
                    // This path has no label branch.
                    Java.Lang.Thread.Sleep(400);
                    this.PaperSkip_Other(50);
                    Java.Lang.Thread.Sleep(600);
                }
                FunctionSet.MessgeError(null, null, "打印成功！", "", "打印状态", false);
                return true;
            }
            catch
            {
                // Any exception, including a null GoodsMessageTable, ends the job with false.
                // Bytes already sent stay sent, and the "printing" box gets no success box after
                // it.
                return false;
            }
        }

        /// <summary>
        /// Encodes the text as GB18030, writes it with Write, then sends a single carriage return
        /// (13) through WriteCommand. An empty string sends nothing, not even the carriage return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawText(Java.Lang.String str)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[2];
                if (str.Length() > 0)
                {
                    byte[] buffer1 = str.GetBytes("gb18030");
                    CommonVariable.BlueTooth_chatService.Write(buffer1);
                    buffer[0] = 13;
                    CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 1);
                }
            }
        }

        /// <summary>
        /// Sends 0x1b, 0x4a and n, with n unchecked. Price_Tag_Print calls it with 50 after each
        /// tag unless the label path is taken.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PaperSkip_Other(byte n)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[4];
                buffer[0] = 0x1b;
                buffer[1] = 0x4a;
                buffer[2] = n;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// Sends one zero byte: the array is newly allocated, so its first element is 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrinterWakeup()
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer1 = new byte[2];
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer1, 1);
            }
        }

        /// <summary>
        /// Sends a seven-byte header (30, 66, type, height, width, text flag, length), then the
        /// GB2312 bytes of the text, then a single 10. Out-of-range arguments are replaced rather
        /// than rejected: type outside 0x31–0x34 becomes 0x34, height outside 0x20–0x80 becomes 80,
        /// and width outside 0x31–0x36 becomes 50.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Sp300_DrawBarCode(byte BarCodeType, byte hight, byte weight, int bprintText, Java.Lang.String str)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[10];
                buffer[0] = 30;
                buffer[1] = 66;
                if ((BarCodeType < 0x31) || (BarCodeType > 0x34))
                {
                    BarCodeType = 0x34;
                }
                buffer[2] = BarCodeType;
                if ((hight < 0x20) || (hight > 0x80))
                {
                    hight = 80;
                }
                buffer[3] = hight;
                if ((weight < 0x31) || (weight > 0x36))
                {
                    weight = 50;
                }
                buffer[4] = weight;
                // Any bprintText other than 1 sends 0x30, the same as 0.
                if (bprintText == 1)
                {
                    buffer[5] = 0x31;
                }
                else if (bprintText == 0)
                {
                    buffer[5] = 0x30;
                }
                else
                {
                    buffer[5] = 0x30;
                }
                // The length byte is the character count cast to a byte, so a 300-character string
                // sends 44.
                buffer[6] = (byte)str.Length();
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 7);
                // With an empty string the header and the terminator are still sent, unlike
                // DrawText.
                if (str.Length() > 0)
                {
                    byte[] buffer1 = str.GetBytes("GB2312");
                    CommonVariable.BlueTooth_chatService.Write(buffer1);
                }
                // buffer[0] is reused for the terminator, and only that one byte is sent.
                buffer[0] = 10;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 1);
            }
        }

        /// <summary>
        /// Sends 0x1b, 0x57 and n, with n limited to 1–6: 0 becomes 1 and 9 becomes 6.
        /// Price_Tag_Print sends 1 on the SP300 path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SP300_StrVHU(byte n)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[3];
                buffer[0] = 0x1b;
                buffer[1] = 0x57;
                if (n < 1)
                {
                    n = 1;
                }
                if (n > 6)
                {
                    n = 6;
                }
                buffer[2] = n;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// Same 1–6 limit as SP300_StrVHU, with command byte 0x56.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SP300_StrHU(byte n)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[4];
                buffer[0] = 0x1b;
                buffer[1] = 0x56;
                if (n < 1)
                {
                    n = 1;
                }
                if (n > 6)
                {
                    n = 6;
                }
                buffer[2] = n;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// Command byte 0x55. Unlike the two similar methods the lower bound is 0, so 0 is sent as
        /// 0 while 7 becomes 6.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SP300_StrVU(byte n)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[4];
                buffer[0] = 0x1b;
                buffer[1] = 0x55;
                if (n <= 0)
                {
                    n = 0;
                }
                if (n > 6)
                {
                    n = 6;
                }
                buffer[2] = n;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// Sends 0x1c, 0x21 and n, unchecked. Price_Tag_Print uses it on 80mm printers with 0, 8 or
        /// 12 for TitleSize 0, 1 or 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZJSetFontSize_Chinese(byte n)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[4];
                buffer[0] = 0x1c;
                buffer[1] = 0x21;
                buffer[2] = n;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// Same form as ZJSetFontSize_Chinese, but the first byte is 0x1b.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZJSetFontSize_English(byte n)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[4];
                buffer[0] = 0x1b;
                buffer[1] = 0x21;
                buffer[2] = n;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// x and y are multiplied by 8 and sent as low byte then high byte; for example, x = 40
        /// gives 320, sent as 64, 1. Font and size send only their low byte. The nine-byte header
        /// is followed by the GB2312 text and a 0 terminator; with empty text the header is still
        /// sent, but without a terminator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZICOX_DrawText(int x, int y, Java.Lang.String str, int font, int fontsize)
        {
            x *= 8;
            y *= 8;
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[10];
                buffer[0] = 0x1c;
                buffer[1] = 0x4c;
                buffer[2] = 0x74;
                buffer[3] = (byte)(x % 0x100);
                buffer[4] = (byte)(x / 0x100);
                buffer[5] = (byte)(y % 0x100);
                buffer[6] = (byte)(y / 0x100);
                buffer[7] = (byte)(font % 0x100);
                buffer[8] = (byte)(fontsize % 0x100);
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 9);
                if (str.Length() > 0)
                {
                    byte[] buffer1 = str.GetBytes("GB2312");
                    CommonVariable.BlueTooth_chatService.Write(buffer1);
                    buffer[0] = 0;
                    CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 1);
                }
            }
        }

        /// <summary>
        /// Sends the three bytes 0x1c, 0x4c, 0x63.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZICOX_ClearPage()
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[5];
                buffer[0] = 0x1c;
                buffer[1] = 0x4c;
                buffer[2] = 0x63;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 3);
            }
        }

        /// <summary>
        /// Width and height are multiplied by 8 and sent low byte first, followed by a 0. Example:
        /// width 50 and height 30 become 400 and 240, sent as 144, 1, 240, 0, 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZICOX_SetPageSize(int width, int height)
        {
            width *= 8;
            height *= 8;
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[10];
                buffer[0] = 0x1c;
                buffer[1] = 0x4c;
                buffer[2] = 0x70;
                buffer[3] = (byte)(width % 0x100);
                buffer[4] = (byte)(width / 0x100);
                buffer[5] = (byte)(height % 0x100);
                buffer[6] = (byte)(height / 0x100);
                buffer[7] = 0;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 8);
            }
        }

        /// <summary>
        /// Only the low byte of the index is sent, so 256 sends the same byte as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZICOX_SelectPage(int index)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[5];
                buffer[0] = 0x1c;
                buffer[1] = 0x4c;
                buffer[2] = 80;
                buffer[3] = (byte)(index % 0x100);
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 4);
            }
        }

        /// <summary>
        /// Sends 0x1c, 0x4c, 0x72, then 1 when ContinueFlag is true and 0 otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZICOX_ErrorConfig(bool ContinueFlag)
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[5];
                buffer[0] = 0x1c;
                buffer[1] = 0x4c;
                buffer[2] = 0x72;
                if (ContinueFlag)
                {
                    buffer[3] = 1;
                }
                else
                {
                    buffer[3] = 0;
                }
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 4);
            }
        }

        /// <summary>
        /// Sends the single byte 0x52 over the same connection. No reply is read here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Send_Weigh()
        {
            if (CommonVariable.BlueTooth_chatService.GetState() != 3)
            {
                Toast.MakeText(this.content, Resource.String.not_connected, ToastLength.Short).Show();
            }
            else
            {
                byte[] buffer = new byte[2];
                buffer[0] = 0x52;
                CommonVariable.BlueTooth_chatService.WriteCommand(buffer, 1);
            }
        }
    }
}
