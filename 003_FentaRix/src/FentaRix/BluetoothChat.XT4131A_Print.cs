/*
 * Renders one bill onto a page-mode printer and prints it. The layout comes from rows of the
 * PrintFormat SQLite table, and the data comes from the first row of dtHead and every row of
 * dtBody. The method first checks its inputs and loads the head, item and bottom layouts. It
 * counts the distinct Format values in each layout to size the page, then clears the printer pages
 * and sets the page size. It then draws the titles, head fields, column captions, one block per
 * body record, the bottom fields and sums, and the endings. One running line cursor (maxHeadEnd ×
 * printSetHeight) sets every Y position, so the order of the drawing steps decides the layout.
 */
using System;
using System.Data;

namespace FentaRix
{
    public partial class BluetoothChat
    {
        /// <summary>
        /// XT4131A專用_列印
        /// </summary>
        public bool XT4131A_Print(string Print_BillName)
        {
            // Any exception not caught by an inner empty catch lands in the outer catch and
            // returns false. True is returned only after the copies have printed and the page has
            // been cleared.
            try
            {
                // With no printer object the method returns false at once, without any toast or
                // message.
                if (XT4131A == null)
                {
                    return false;
                }
                // Both tables must have rows, because head and bottom fields read dtHead.Rows[0]
                // and the body section prints one block per dtBody row.
                if (dtHead.Rows.Count == 0 || dtBody.Rows.Count == 0)
                {
                    Android.Widget.Toast.MakeText(content, "明細沒有資料.", Android.Widget.ToastLength.Short).Show();
                    Global_Variables.FunctionSet.MessgeError(null, null, msgStr_Print, "", msgStr_OK, false);
                    return false;
                }
                // Each query takes the layout rows of one section, ordered by Format: head rows are FormatType 'B',
                // item rows 'D' and bottom rows 'E'. The same PrintType and strotMagicDbFieldT
                // filter is used in all three.
                DataTable MaxFormatHead = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, "SELECT * FROM [PrintFormat] WHERE PrintType='" + EscapeSqlText(Global_Variables.Struct_Print_Data.PrintType) + "' AND " + strotMagicDbFieldT + " AND FormatType='B' ORDER BY Format ", false, "", 60, false, true);
                DataTable MaxFormatBody = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, "SELECT * FROM [PrintFormat] WHERE PrintType='" + EscapeSqlText(Global_Variables.Struct_Print_Data.PrintType) + "' AND " + strotMagicDbFieldT + " AND FormatType='D' ORDER BY Format ", false, "", 60, false, true);
                DataTable MaxFormatBtom = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, "SELECT * FROM [PrintFormat] WHERE PrintType='" + EscapeSqlText(Global_Variables.Struct_Print_Data.PrintType) + "' AND " + strotMagicDbFieldT + " AND FormatType='E' ORDER BY Format ", false, "", 60, false, true);
                // The check fails only when both the head and item layouts are empty. A missing
                // bottom layout alone is accepted and simply prints no bottom fields.
                if (MaxFormatHead.Rows.Count == 0 && MaxFormatBody.Rows.Count == 0)
                {
                    Android.Widget.Toast.MakeText(content, "設定檔格式不完整.", Android.Widget.ToastLength.Short).Show();
                    Global_Variables.FunctionSet.MessgeError(null, null, msgStr_PleaseCheckPrintSetting, "", msgStr_OK, false);
                    return false;
                }
                //----------
                int bodyLineCount = 0;
                int headLineCount = 0;
                int bottomLineCount = 0;
                string Format = msgStr__Empty;
                // Counts the distinct Format values, which works because ORDER BY Format puts
                // equal values next to each other. For Formats 1,1,2,3,3 the first row sets the
                // count to 1 and each change adds one, giving headLineCount 3. An empty layout
                // leaves 0.
                for (int i = 0; i < MaxFormatHead.Rows.Count; i++)
                {
                    if (Format == msgStr__Empty)
                    {
                        headLineCount = 1;
                        Format = MaxFormatHead.Rows[i][msgStrField_Format].ToString();
                    }
                    if (Format != MaxFormatHead.Rows[i][msgStrField_Format].ToString())
                    {
                        headLineCount += 1;
                        Format = MaxFormatHead.Rows[i][msgStrField_Format].ToString();
                    }
                }
                Format = msgStr__Empty;
                // Same counting for the item layout: bodyLineCount is the number of printed lines
                // each body record needs.
                for (int i = 0; i < MaxFormatBody.Rows.Count; i++)
                {
                    if (Format == msgStr__Empty)
                    {
                        bodyLineCount = 1;
                        Format = MaxFormatBody.Rows[i][msgStrField_Format].ToString();
                    }
                    if (Format != MaxFormatBody.Rows[i][msgStrField_Format].ToString())
                    {
                        bodyLineCount += 1;
                        Format = MaxFormatBody.Rows[i][msgStrField_Format].ToString();
                    }
                }
                Format = msgStr__Empty;
                // Same counting for the bottom layout. Format is reset before each loop so the
                // first row of each section starts a new count.
                for (int i = 0; i < MaxFormatBtom.Rows.Count; i++)
                {
                    if (Format == msgStr__Empty)
                    {
                        bottomLineCount = 1;
                        Format = MaxFormatBtom.Rows[i][msgStrField_Format].ToString();
                    }
                    if (Format != MaxFormatBtom.Rows[i][msgStrField_Format].ToString())
                    {
                        bottomLineCount += 1;
                        Format = MaxFormatBtom.Rows[i][msgStrField_Format].ToString();
                    }
                }
                //----------
                int maxHeadEnd = 0;
                // At this point maxHeadEnd only counts non-empty titles and endings for the
                // page-height formula. It is reset to 1 below and reused as the drawing line
                // cursor.
                if (Global_Variables.Struct_Print_Data.Title1 != "")
                {
                    maxHeadEnd += 1;
                }
                if (Global_Variables.Struct_Print_Data.Title2 != "")
                {
                    maxHeadEnd += 1;
                }
                if (Global_Variables.Struct_Print_Data.Ending1 != "")
                {
                    maxHeadEnd += 1;
                }
                if (Global_Variables.Struct_Print_Data.Ending2 != "")
                {
                    maxHeadEnd += 1;
                }
                if (Global_Variables.Struct_Print_Data.Ending3 != "")
                {
                    maxHeadEnd += 1;
                }
                // Height units per printed line; every Y coordinate and the page height are line
                // counts multiplied by this value.
                int printSetHeight = 4;
                // Page width is 80 unless PrintType is exactly "Receipt", which selects 58.
                int printSetWidth = 80; //58 or 80
                if (Global_Variables.Struct_Print_Data.PrintType == "Receipt")
                {
                    printSetWidth = 58;
                }
                Global_Variables.FunctionSet.MessgeError(null, null, msgStr_PrintLoading, "", msgStr_OK, false);
                // Extra blank lines only enlarge the page height below; they are never drawn. A
                // non-numeric Printer_GoRowNum is swallowed by the empty catch and leaves 0.
                int blankLineCount = 0;
                try
                {
                    //師傅強制列印空白行
                    if (Global_Variables.Struct_Print_Data.Printer_GoRowNum != "" && Global_Variables.Struct_Print_Data.Printer_GoRowNum != "0")
                    {
                        blankLineCount = Convert.ToInt32(Global_Variables.Struct_Print_Data.Printer_GoRowNum);
                    }
                }
                catch { }
                // Each body record needs bodyLineCount lines, and this factor is records + 1 (10
                // records give 11). If a G row is present the factor is scaled by 1.5 through
                // Convert.ToInt32, which rounds halves to even, so 11 × 1.5 = 16.5 becomes 16.
                int bodyRowFactor = (dtBody.Rows.Count + 1);
                for (int i = 0; i < MaxFormatBody.Rows.Count; i++)
                {
                    if (MaxFormatBody.Rows[i][msgStrField_FormatType].ToString().Trim() == "G")
                    {
                        bodyRowFactor = Convert.ToInt32(Convert.ToDouble(dtBody.Rows.Count + 1) * 1.5);
                    }
                }
                // Page 0 and page 1 are both cleared before sizing, and page 1 is the last one
                // selected.
                ZICOX_SelectPage(0);
                ZICOX_ClearPage();
                ZICOX_SelectPage(1);
                ZICOX_ClearPage();
                // Page height is the sum of lines plus 8 spare lines, times the line height of 4,
                // computed before TitleSize can raise that height. For example, 2 titles, no
                // endings, no blank lines, 2 item lines × 11, 3 head lines and 2 bottom lines give
                // (2+0+22+3+2+8)×4 = 148.
                ZICOX_SetPageSize(printSetWidth, ((maxHeadEnd + blankLineCount + bodyLineCount * bodyRowFactor + headLineCount + bottomLineCount + 8) * printSetHeight)); //57W , 78W
                ZICOX_ErrorConfig(true);
                int strFmFontSize = 0;
                Java.Lang.String mmStr;
                // TitleSize 1 selects font code 2 and TitleSize 2 selects font code 10 with 6
                // units per line. Any other value keeps code 0 and height 4. These settings affect
                // only the title and bill-name lines.
                if (Global_Variables.Struct_Print_Data.TitleSize == 1)
                {
                    strFmFontSize = 2; //倍寬
                }
                else if (Global_Variables.Struct_Print_Data.TitleSize == 2)
                {
                    strFmFontSize = 10; //倍寬倍高
                    printSetHeight = 6;
                }
                //----------標頭--------------------------
                maxHeadEnd = 1;
                mmStr = new Java.Lang.String(string.Empty);
                if (Global_Variables.Struct_Print_Data.Title1 != "")
                {
                    mmStr = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title1);
                    ZICOX_DrawText(0, printSetHeight * maxHeadEnd, mmStr, 32, strFmFontSize);
                }
                if (Global_Variables.Struct_Print_Data.Title2 != "")
                {
                    maxHeadEnd += 1;
                    mmStr = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title2);
                    ZICOX_DrawText(0, printSetHeight * maxHeadEnd, mmStr, 32, strFmFontSize);
                }
                // When enabled, the bill name is printed with a fixed caption on the next title
                // line, using the title font.
                if (Global_Variables.Struct_Print_Data.IsPrint_BillName == true)
                {
                    maxHeadEnd += 1;
                    mmStr = new Java.Lang.String("表單名稱：" + Print_BillName);
                    ZICOX_DrawText(0, printSetHeight * maxHeadEnd, mmStr, 32, strFmFontSize);
                }
                //----------明細----------
                printSetHeight = 4;
                maxHeadEnd += 2;
                int lastFormat = -1;
                // Each head layout row draws its caption followed by its value at its own PosX.
                // The cursor moves down one line only when the Format value changes from the
                // previous row.
                for (int i = 0; i < MaxFormatHead.Rows.Count; i++)
                {
                    // Every head row starts at font code 8; only the 10 and 16 FontSize values
                    // override it.
                    strFmFontSize = 8;
                    string Element = "";
                    int posX;
                    try
                    {
                        if (MaxFormatHead.Rows[i][msgStrField_FormatItem].ToString().Trim() != "")
                        {
                            // The two Now items print the current date or time. Any other item is
                            // a display name that is turned into a column name through PrintField.
                            if (MaxFormatHead.Rows[i][msgStrField_FormatItem].ToString().Trim() == msgStr_Now)
                            {
                                Element = DateTime.Now.ToString("yyy/MM/dd HH:mm");
                            }
                            else if (MaxFormatHead.Rows[i][msgStrField_FormatItem].ToString().Trim() == msgStr_Now_N)
                            {
                                Element = DateTime.Now.ToString(msgStr_HH_mm);
                            }
                            else
                            {
                                //查詢欄位
                                string fieldName = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, "SELECT Field FROM [PrintField] WHERE " + strotMagicDbFieldT + " AND FieldShow='" + EscapeSqlText(MaxFormatHead.Rows[i][msgStrField_FormatItem].ToString()) + "' ", false, 60, false, true).ToString();
                                if (fieldName == null)
                                {
                                    fieldName = "";
                                }
                                if (fieldName != "")
                                {
                                    // Head values are always taken from the first dtHead row. A
                                    // display name with no matching field leaves the value empty,
                                    // so only the caption prints.
                                    Element = dtHead.Rows[0][fieldName].ToString();
                                }
                                try
                                {
                                    // Rounding applies only to numeric values whose DecimalPoint
                                    // is set and not "0". The text passes through Math_Round and
                                    // then Double_Zero with that count; a failure keeps the raw
                                    // text.
                                    if (Global_Variables.FunctionSet.IsNumberic(Element) && MaxFormatHead.Rows[i][msgStrField_DecimalPoint].ToString().Trim() != "" && MaxFormatHead.Rows[i][msgStrField_DecimalPoint].ToString().Trim() != "0")
                                    {
                                        Element = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Element), Convert.ToInt32(MaxFormatHead.Rows[i][msgStrField_DecimalPoint].ToString().Trim())).ToString();
                                        Element = Global_Variables.FunctionSet.Double_Zero(Element, Convert.ToInt32(MaxFormatHead.Rows[i][msgStrField_DecimalPoint].ToString().Trim()));
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                    // FontSize values other than the two recognised ones keep the default code 8.
                    string fontSize = MaxFormatHead.Rows[i][msgStrField_FontSize].ToString().Trim();
                    if (fontSize == msgStrtbl10)
                    {
                        strFmFontSize = 10;
                    }
                    if (fontSize == msgStr_16)
                    {
                        strFmFontSize = 16;
                    }
                    //----------換行--------------------
                    Format = (MaxFormatHead.Rows[i][msgStrField_Format].ToString());
                    // The first row seeds lastFormat without moving the cursor. A non-numeric
                    // Format throws inside the try, so that row prints on the current line.
                    try
                    {
                        if (lastFormat == -1)
                        {
                            lastFormat = Convert.ToInt32(Format);
                        }
                        if (lastFormat != Convert.ToInt32(Format))
                        {
                            lastFormat = Convert.ToInt32(Format);
                            maxHeadEnd += 1;
                        }
                    }
                    catch { }
                    //----------XY軸--------------------
                    posX = 0;
                    try
                    {
                        // A missing or non-numeric PosX falls back to 0, the left edge.
                        posX = Convert.ToInt32(MaxFormatHead.Rows[i][msgStrField_PosX].ToString());
                    }
                    catch { }
                    mmStr = new Java.Lang.String(MaxFormatHead.Rows[i][msgStrField_FormatName].ToString().Trim() + Element);
                    string formatType = MaxFormatHead.Rows[i][msgStrField_FormatType].ToString().Trim();
                    // D, empty and E types are all drawn as text the same way. G is drawn as a 1D
                    // code and takes an extra line, so the next row starts below it.
                    if (formatType == msgStrD || formatType == "")
                    {
                        ZICOX_DrawText(posX, printSetHeight * maxHeadEnd, mmStr, 16, strFmFontSize);
                    }
                    else if (formatType == msgStrE)
                    {
                        ZICOX_DrawText(posX, printSetHeight * maxHeadEnd, mmStr, 16, strFmFontSize);
                    }
                    else if (formatType == "G")
                    {
                        ZICOX_DrawCode1D(posX, printSetHeight * maxHeadEnd, mmStr, 1, 5, 10);
                        maxHeadEnd += 1;
                    }
                }
                // Moves past the last head line before drawing the separator.
                maxHeadEnd += 1;

                // The default separator is 32 dashes. Bluetooth_Separation_Line may replace it
                // through the ref argument per bill name, and a failure keeps the default.
                string separatorLine = "--------------------------------";
                try
                {
                    Global_Variables.ISystemClass.Bluetooth_Separation_Line(Print_BillName, ref separatorLine);
                }
                catch { }

                mmStr = new Java.Lang.String(separatorLine);
                ZICOX_DrawText(0, printSetHeight * maxHeadEnd, mmStr, 32, 0);
                maxHeadEnd += 1;
                lastFormat = -1;
                // Column captions: the cursor is not moved inside this loop, so every item layout
                // row's FormatName is drawn on the same line at its own PosX.
                for (int i = 0; i < MaxFormatBody.Rows.Count; i++)
                {
                    int posX = 0;
                    try
                    {
                        posX = Convert.ToInt32(MaxFormatBody.Rows[i][msgStrField_PosX].ToString());
                    }
                    catch { }
                    //----------換行--------------------
                    Format = (MaxFormatBody.Rows[i][msgStrField_Format].ToString());
                    try
                    {
                        if (lastFormat == -1)
                        {
                            lastFormat = Convert.ToInt32(Format);
                        }
                        if (lastFormat != Convert.ToInt32(Format))
                        {
                            lastFormat = Convert.ToInt32(Format);
                        }
                    }
                    catch { }
                    mmStr = new Java.Lang.String(MaxFormatBody.Rows[i][msgStrField_FormatName].ToString().Trim());
                    // strFmFontSize is not reset in this loop, so a row without a 10 or 16
                    // FontSize keeps whatever code the previous row or head section left.
                    string fontSize = MaxFormatBody.Rows[i][msgStrField_FontSize].ToString().Trim();
                    if (fontSize == msgStrtbl10)
                    {
                        strFmFontSize = 10;
                    }
                    if (fontSize == msgStr_16)
                    {
                        strFmFontSize = 16;
                    }
                    ZICOX_DrawText(posX, printSetHeight * maxHeadEnd, mmStr, 16, strFmFontSize);
                }
                // Moves below the caption line so the first record starts on a fresh line.
                maxHeadEnd += 1;
                //----------表身----------
                lastFormat = -1;
                // One block is printed per body record. A record is skipped when strBodyHeadPosY
                // names a column and that column is blank for the record.
                for (int a = 0; a < dtBody.Rows.Count; a++)
                {
                    if (((strBodyHeadPosY != "" && dtBody.Rows[a][strBodyHeadPosY].ToString().Trim() == ""))) { continue; }
                    Format = msgStr__Empty;
                    strFmFontSize = 8;
                    // The font, Format and line-break state are reset for every record so each
                    // block starts like the first one.
                    lastFormat = -1;
                    for (int i = 0; i < MaxFormatBody.Rows.Count; i++)
                    {
                        string Element = "";
                        int posX;
                        try
                        {
                            // The ordinal caption prints the 1-based row index a + 1. Skipped
                            // records still use up numbers, so if record 2 is skipped the next
                            // printed record shows 3.
                            if (MaxFormatBody.Rows[i][msgStrField_FormatName].ToString().Trim() == msgStr_Ordinal)
                            {
                                Element = (a + 1).ToString();
                            }
                            else if (MaxFormatBody.Rows[i][msgStrField_FormatItem].ToString().Trim() != "")
                            {
                                if (MaxFormatBody.Rows[i][msgStrField_FormatItem].ToString().Trim() == msgStr_Now)
                                {
                                    Element = DateTime.Now.ToString(msgStr_DateTimeFormat);
                                }
                                else if (MaxFormatBody.Rows[i][msgStrField_FormatItem].ToString().Trim() == msgStr_Now_N)
                                {
                                    Element = DateTime.Now.ToString(msgStr_HH_mm);
                                }
                                else
                                {
                                    //查詢欄位---表頭
                                    string fieldName = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, "SELECT Field FROM [PrintField] WHERE " + strotMagicDbFieldT + " AND FieldShow='" + EscapeSqlText(MaxFormatBody.Rows[i][msgStrField_FormatItem].ToString()) + "' ", false, 60, false, true).ToString();
                                    if (fieldName == null)
                                    {
                                        fieldName = "";
                                    }
                                    if (fieldName != "")
                                    {
                                        // Item values come from the current dtBody record, not
                                        // from the header row.
                                        Element = dtBody.Rows[a][fieldName].ToString();
                                    }
                                }
                                // With DecimalPoint set, including "0", the value goes through
                                // System Math.Round with that many digits, which rounds halves to
                                // even (Math.Round(2.5, 0) gives 2). Without DecimalPoint, or when
                                // conversion fails, DecmailToString is applied instead.
                                try
                                {
                                    if (MaxFormatBody.Rows[i][msgStrField_DecimalPoint].ToString().Trim() != "")
                                    {
                                        Element = Math.Round(Convert.ToDouble(Element), Convert.ToInt32(MaxFormatBody.Rows[i][msgStrField_DecimalPoint].ToString().Trim())).ToString();
                                    }
                                    else
                                    {
                                        Element = Global_Variables.FunctionSet.DecmailToString(Element);
                                    }
                                }
                                catch
                                {
                                    Element = Global_Variables.FunctionSet.DecmailToString(Element);
                                }
                            }
                        }
                        catch { }
                        string fontSize = MaxFormatBody.Rows[i][msgStrField_FontSize].ToString().Trim();
                        if (fontSize == msgStrtbl10)
                        {
                            strFmFontSize = 10;
                        }
                        if (fontSize == msgStr_16)
                        {
                            strFmFontSize = 16;
                        }
                        //----------XY 軸
                        posX = 0;
                        try
                        {
                            posX = Convert.ToInt32(MaxFormatBody.Rows[i][msgStrField_PosX].ToString().Trim());
                        }
                        catch { }
                        //----------換行
                        int rowFormat = 0;
                        try
                        {
                            rowFormat = Convert.ToInt32(MaxFormatBody.Rows[i][msgStrField_Format].ToString().Trim());
                        }
                        catch { }
                        if (lastFormat == -1)
                        {
                            lastFormat = rowFormat;
                        }
                        // The cursor advances on each Format change within the record. Together
                        // with the step after the loop, each record takes bodyLineCount lines,
                        // plus one per drawn G code.
                        if (lastFormat != rowFormat)
                        {
                            maxHeadEnd += 1;
                            lastFormat = rowFormat;
                        }
                        // Only values are drawn here, without captions, and an empty value draws
                        // nothing while still keeping its line position.
                        if (Element != "")
                        {
                            mmStr = new Java.Lang.String(Element);
                            string formatType = MaxFormatBody.Rows[i][msgStrField_FormatType].ToString().Trim();
                            if (formatType == msgStrD || formatType == "")
                            {
                                ZICOX_DrawText(posX, printSetHeight * maxHeadEnd, mmStr, 16, strFmFontSize);
                            }
                            else if (formatType == msgStrE)
                            {
                                ZICOX_DrawText(posX, printSetHeight * maxHeadEnd, mmStr, 16, strFmFontSize);
                            }
                            else if (formatType == msgStrG)
                            {
                                ZICOX_DrawCode1D(posX, printSetHeight * maxHeadEnd, mmStr, 1, 5, 10);
                                maxHeadEnd += 1;
                            }
                        }
                    }
                    // Moves to a new line after each record so blocks do not overlap.
                    maxHeadEnd += 1;
                }
                //----------表尾----------
                mmStr = new Java.Lang.String(separatorLine);
                ZICOX_DrawText(0, printSetHeight * maxHeadEnd, mmStr, 32, 0);
                maxHeadEnd += 1;
                //----------
                lastFormat = -1;
                // Bottom layout rows follow the same caption-plus-value and line-break rules as
                // the head section, with sums added.
                for (int i = 0; i < MaxFormatBtom.Rows.Count; i++)
                {
                    strFmFontSize = 8;
                    string Element = "";
                    int posX;
                    try
                    {
                        // A FormatName containing "SUM" prints the dtBody row count, which
                        // includes any records skipped above.
                        if (MaxFormatBtom.Rows[i][msgStrField_FormatName].ToString().Contains("SUM"))
                        {
                            Element = (dtBody.Rows.Count).ToString();
                        }
                        else if (MaxFormatBtom.Rows[i][msgStrField_FormatItem].ToString().Trim() != "")
                        {
                            if (MaxFormatBtom.Rows[i][msgStrField_FormatItem].ToString().Trim() == msgStr_Now)
                            {
                                Element = DateTime.Now.ToString(msgStr_DateTimeFormat);
                            }
                            else if (MaxFormatBtom.Rows[i][msgStrField_FormatItem].ToString().Trim() == msgStr_Now_N)
                            {
                                Element = DateTime.Now.ToString(msgStr_HH_mm);
                            }
                            else if (Convert.ToBoolean(MaxFormatBtom.Rows[i][msgStrField_IsSum]))
                            {
                                //查詢欄位
                                string sumField = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, "SELECT Field FROM [PrintField] WHERE " + strotMagicDbFieldT + " AND FieldShow='" + EscapeSqlText(MaxFormatBtom.Rows[i][msgStrField_FormatItem].ToString()) + "' ", false, 60, false, true).ToString();
                                if (sumField == null)
                                {
                                    sumField = "";
                                }
                                if (sumField != "")
                                {
                                    double sum = 0;
                                    // Adds up the column over every body record and silently skips
                                    // values that cannot convert. For example, 1.5, blank and 2
                                    // sum to 3.5.
                                    for (int j = 0; j < dtBody.Rows.Count; j++)
                                    {
                                        try
                                        {
                                            sum += Convert.ToDouble(dtBody.Rows[j][sumField]);
                                        }
                                        catch { }
                                    }
                                    // The sum is first passed through DecmailToString, then
                                    // rounded and passed through Double_Zero when DecimalPoint is
                                    // set and not "0".
                                    Element = Global_Variables.FunctionSet.DecmailToString(sum.ToString());
                                    try
                                    {
                                        if (MaxFormatBtom.Rows[i][msgStrField_DecimalPoint].ToString().Trim() != "" && MaxFormatBtom.Rows[i][msgStrField_DecimalPoint].ToString().Trim() != "0")
                                        {
                                            Element = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Element), Convert.ToInt32(MaxFormatBtom.Rows[i][msgStrField_DecimalPoint].ToString().Trim())).ToString();
                                            Element = Global_Variables.FunctionSet.Double_Zero(Element, Convert.ToInt32(MaxFormatBtom.Rows[i][msgStrField_DecimalPoint].ToString().Trim()));
                                        }
                                    }
                                    catch { }
                                }
                            }
                            //查詢欄位--表尾
                            else
                            {
                                string fieldName = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, "SELECT Field FROM [PrintField] WHERE " + strotMagicDbFieldT + " AND FieldShow='" + EscapeSqlText(MaxFormatBtom.Rows[i][msgStrField_FormatItem].ToString()) + "' ", false, 60, false, true).ToString();
                                if (fieldName == null)
                                {
                                    fieldName = "";
                                }
                                if (fieldName != "")
                                {
                                    // Bottom fields that are not sums read the first header row,
                                    // the same as the head section.
                                    Element = dtHead.Rows[0][fieldName].ToString();
                                    try
                                    {
                                        if (Global_Variables.FunctionSet.IsNumberic(Element))
                                        {
                                            if (MaxFormatBtom.Rows[i][msgStrField_DecimalPoint].ToString().Trim() != "" && MaxFormatBtom.Rows[i][msgStrField_DecimalPoint].ToString().Trim() != "0")
                                            {
                                                Element = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Element), Convert.ToInt32(MaxFormatBtom.Rows[i][msgStrField_DecimalPoint].ToString().Trim())).ToString();
                                                Element = Global_Variables.FunctionSet.Double_Zero(Element, Convert.ToInt32(MaxFormatBtom.Rows[i][msgStrField_DecimalPoint].ToString().Trim()));
                                            }
                                            else
                                            {
                                                // Numeric values without a usable DecimalPoint go
                                                // through DecmailToString instead of rounding.
                                                Element = Global_Variables.FunctionSet.DecmailToString(Element);
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    catch { }
                    string fontSize = MaxFormatBtom.Rows[i][msgStrField_FontSize].ToString().Trim();
                    if (fontSize == msgStrtbl10)
                    {
                        strFmFontSize = 10;
                    }
                    if (fontSize == msgStr_16)
                    {
                        strFmFontSize = 16;
                    }
                    //------------
                    Format = (MaxFormatBtom.Rows[i][msgStrField_Format].ToString());
                    // Same line-break rule as the head section: the first row seeds lastFormat,
                    // and each later change moves the cursor down one line.
                    try
                    {
                        if (lastFormat == -1)
                        {
                            lastFormat = Convert.ToInt32(Format);
                        }
                        if (lastFormat != Convert.ToInt32(Format))
                        {
                            lastFormat = Convert.ToInt32(Format);
                            maxHeadEnd += 1;
                        }
                    }
                    catch { }
                    //------------
                    posX = 0;
                    try
                    {
                        posX = Convert.ToInt32(MaxFormatBtom.Rows[i][msgStrField_PosX].ToString());
                    }
                    catch { }
                    mmStr = new Java.Lang.String(MaxFormatBtom.Rows[i][msgStrField_FormatName].ToString().Trim() + Element);
                    string formatType = MaxFormatBtom.Rows[i][msgStrField_FormatType].ToString().Trim();
                    if (formatType == msgStrD || formatType == "")
                    {
                        ZICOX_DrawText(posX, printSetHeight * maxHeadEnd, mmStr, 16, strFmFontSize);
                    }
                    else if (formatType == msgStrE)
                    {
                        ZICOX_DrawText(posX, printSetHeight * maxHeadEnd, mmStr, 16, strFmFontSize);
                    }
                    else if (formatType == msgStrG)
                    {
                        ZICOX_DrawCode1D(posX, printSetHeight * maxHeadEnd, mmStr, 1, 5, 10);
                        maxHeadEnd += 1;
                    }
                }
                // Leaves one line between the bottom fields and the endings.
                maxHeadEnd += 1;
                // The endings print at font code 8. Unlike the titles, each one advances the
                // cursor only when it is present, so empty endings leave no gap.
                if (Global_Variables.Struct_Print_Data.Ending1 != "")
                {
                    mmStr = new Java.Lang.String(Global_Variables.Struct_Print_Data.Ending1);
                    ZICOX_DrawText(0, printSetHeight * maxHeadEnd, mmStr, 16, 8);
                    maxHeadEnd += 1;
                }
                if (Global_Variables.Struct_Print_Data.Ending2 != "")
                {
                    mmStr = new Java.Lang.String(Global_Variables.Struct_Print_Data.Ending2);
                    ZICOX_DrawText(0, printSetHeight * maxHeadEnd, mmStr, 16, 8);
                    maxHeadEnd += 1;
                }
                if (Global_Variables.Struct_Print_Data.Ending3 != "")
                {
                    mmStr = new Java.Lang.String(Global_Variables.Struct_Print_Data.Ending3);
                    ZICOX_DrawText(0, printSetHeight * maxHeadEnd, mmStr, 16, 8);
                    maxHeadEnd += 1;
                }
                // The copy count comes from Print_Number. A parse failure, zero or a negative
                // value all fall back to a single copy.
                int printCount = 1;
                try
                {
                    printCount = Convert.ToInt32(Global_Variables.Struct_Print_Data.Print_Number);
                }
                catch { }
                if (printCount < 1)
                {
                    printCount = 1;
                }
                for (int i = 0; i < printCount; i++)
                {
                    // Each call prints the same drawn page again. The page is cleared only after
                    // all copies have printed.
                    ZICOX_PrintPage(4, 5, false);
                }
                ZICOX_ClearPage();
                Global_Variables.FunctionSet.MessgeError(null, null, msgStr_PleaseSeeWindowLog, "", msgStr_OK, false);
                return true;
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Turns null into an empty string and doubles each single quote, so it's becomes it''s and
        /// stays one SQL string literal. It is applied to the quoted values; strotMagicDbFieldT is
        /// inserted into the queries as it is.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
