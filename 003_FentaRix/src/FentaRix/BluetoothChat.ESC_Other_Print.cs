/*
 * Builds a plain-text bill from three template sections in Print_Set (header at ColumnPosition 0,
 * detail columns at 1, footer at 2) and sends it once per copy. Header and footer values come from
 * row 0 of dt_PrintTool and item values from each row of dt_Table_Details. Each template row finds
 * its source column through a second Print_Set lookup of Column_ID against Column_Attribute. The
 * text is built once, as data_str, ls_Value and rowsline_str. Each copy then resets the printer,
 * sets the title font, prints the titles, sets the body font and writes that text.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.OS;
using Android.Widget;
using Android.App;
using Android.Util;
using Android.Graphics;
using System.Data;
using Java.Net;
using Java.IO;
using Java.Lang;
using Android.Graphics.Drawables;

namespace FentaRix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Android.Bluetooth;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Widget;
    using Android.App;
    using Android.Views.InputMethods;
    using Android.Bluetooth.LE;
    using Java.Util;
    using Java.IO;
    using Java.Lang;
    using Android.Util;

    public partial class BluetoothChat
    {
        /// <summary>
        /// 串口打印-专票
        /// </summary>
        public bool ESC_Other_Print(string Print_BillName)
        {
            try
            {
                // With no Bluetooth adapter, the method returns false at once and shows no
                // message.
                if (btAdapter == null)
                {
                    return false;
                }
                // The header source dt_PrintTool and the item source dt_Table_Details must both
                // hold rows. Header values are read only from row 0 of dt_PrintTool, and an empty
                // item list would print no body.
                if (dt_PrintTool.Rows.Count == 0 || dt_Table_Details.Rows.Count == 0)
                {
                    Toast.MakeText(content, "未找到打印配置!", ToastLength.Short).Show();
                    Global_Variables.FunctionSet.MessgeError(null, null, "数据错误", "", "确认", false);
                    return false;
                }
                System.Data.DataTable dt1 = new System.Data.DataTable();
                System.Data.DataTable dt2 = new System.Data.DataTable();
                System.Data.DataTable dt3 = new System.Data.DataTable();
                // dt1, dt2 and dt3 are the header, detail and footer template sets, each in
                // PrintIndex order. They are read once here and reused for every copy.
                dt1 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, " Select * From Print_Set  Where ColumnPosition =0 and IsPrint=1 and PrintClassName ='"
                        + EscapeSqlText(PrintClassName) + "' Order By PrintIndex  ", false, "", 60, false, true);
                dt2 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, " Select * From  Print_Set Where ColumnPosition =1 and IsPrint=1 and PrintClassName ='"
                       + EscapeSqlText(PrintClassName) + "' Order By PrintIndex  ", false, "", 60, false, true);
                dt3 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, " Select * From Print_Set  Where ColumnPosition =2 and IsPrint=1 and PrintClassName ='"
                       + EscapeSqlText(PrintClassName) + "' Order By PrintIndex  ", false, "", 60, false, true);
                // When no header or detail columns are marked IsPrint=1, the template is read
                // again with IsPrint=-1 as a fallback set. Only if that is also empty does
                // printing stop with the configuration error.
                if (dt1.Rows.Count == 0 && dt2.Rows.Count == 0)
                {
                    dt1 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, " Select * From Print_Set  Where ColumnPosition =0 and IsPrint=-1 and PrintClassName ='"
                      + EscapeSqlText(PrintClassName) + "' Order By PrintIndex  ", false, "", 60, false, true);
                    dt2 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, " Select * From Print_Set  Where ColumnPosition =1 and IsPrint=-1 and PrintClassName ='"
                      + EscapeSqlText(PrintClassName) + "' Order By PrintIndex  ", false, "", 60, false, true);
                    dt3 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, " Select * From Print_Set  Where ColumnPosition =2 and IsPrint=-1 and PrintClassName ='"
                      + EscapeSqlText(PrintClassName) + "' Order By PrintIndex  ", false, "", 60, false, true);
                    if (dt1.Rows.Count == 0 && dt2.Rows.Count == 0)
                    {
                        Toast.MakeText(content, "未找到打印配置!", ToastLength.Short).Show();
                        Global_Variables.FunctionSet.MessgeError(null, null, "数据错误", "", "确认", false);
                        return false;
                    }
                }
                //一
                string data_str = "";
                string rows_str = "";
                int Charcount = 0;
                // Header pass. Each template row resolves to a value and is appended as indent
                // spaces, caption and value, either on the current line or on a new one.
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    string str_Value = "";//列对应的实际值
                    #region  从数据集里取值
                    try
                    {
                        // An empty Column_ID prints the caption alone with an empty value. The two
                        // date keys take the device's current time in fixed formats instead of
                        // reading data.
                        if (dt1.Rows[i]["Column_ID"].ToString().Trim() != "")
                        {
                            if (dt1.Rows[i]["Column_ID"].ToString().Trim() == "当前日期")
                            {
                                str_Value = System.DateTime.Now.ToString("yyyy-MM-dd");
                            }
                            else if (dt1.Rows[i]["Column_ID"].ToString().Trim() == "当前日期时间")
                            {
                                str_Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else
                            {
                                //取出实际的列
                                string str_Col = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, " select Column_Flag From Print_Set where PrintClassName ='"
                                    + EscapeSqlText(PrintClassName) + "' and  Column_Attribute ='" + EscapeSqlText(dt1.Rows[i]["Column_ID"].ToString()) + "' ", false, 60, false, true).ToString();
                                if (str_Col == null)
                                {
                                    str_Col = "";
                                }
                                if (str_Col != "")
                                {
                                    str_Value = dt_PrintTool.Rows[0][str_Col].ToString();
                                }
                                try
                                {
                                    // Rounding and trailing-zero padding apply only to numeric
                                    // text with a decimal count set to something other than "0".
                                    // Any other value prints exactly as read.
                                    if (Global_Variables.FunctionSet.IsNumberic(str_Value) == true
                              && dt1.Rows[i]["Column_IsDecimal"].ToString().Trim() != ""
                              && dt1.Rows[i]["Column_IsDecimal"].ToString().Trim() != "0")
                                    {
                                        str_Value = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(str_Value), Convert.ToInt32(dt1.Rows[i]["Column_IsDecimal"].ToString().Trim())).ToString();
                                        str_Value = Global_Variables.FunctionSet.Double_Zero(str_Value, Convert.ToInt32(dt1.Rows[i]["Column_IsDecimal"].ToString().Trim()));
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                    // A missing or non-numeric Printer_Char_Count stays 0, which means no indent
                    // on a new line. On a shared line it is always reached, so the field gets a
                    // single space.
                    int Printer_Char_Count = 0;
                    try
                    {
                        Printer_Char_Count = Convert.ToInt32(dt1.Rows[i]["Printer_Char_Count"].ToString().Trim());
                    }
                    catch
                    {
                    }
                    // 去除前后空格
                    try
                    {
                        str_Value = str_Value.Trim();
                    }
                    catch
                    {
                    }
                    //如果行纵向相同就行格式打印，否则换行
                    if (rows_str == "")
                    {
                        // IsPrint is used as a line key. Consecutive template rows with the same
                        // IsPrint value share one printed line, and a change in value starts a new
                        // line. Rows come ordered by PrintIndex, so rows with equal keys only join
                        // when they are adjacent.
                        rows_str = dt1.Rows[i]["IsPrint"].ToString();
                        // Widths are counted with StringByteLength rather than string.Length, so
                        // padding follows the byte width used for layout and not the character
                        // count.
                        Charcount = Global_Variables.FunctionSet.StringByteLength(Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count) + dt1.Rows[i]["Column_Name"].ToString().Trim() + str_Value);
                        data_str = data_str + Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count) + dt1.Rows[i]["Column_Name"].ToString().Trim() + str_Value;
                        rows_str = dt1.Rows[i]["IsPrint"].ToString();
                    }
                    else if (rows_str != dt1.Rows[i]["IsPrint"].ToString())
                    {
                        // A new line starts with CRLF, and Charcount restarts from this field
                        // alone, so padding on that line is measured from its left edge.
                        Charcount = Global_Variables.FunctionSet.StringByteLength(Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count) + dt1.Rows[i]["Column_Name"].ToString().Trim() + str_Value);
                        data_str = data_str + "\r\n" + Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count) + dt1.Rows[i]["Column_Name"].ToString().Trim() + str_Value;
                        rows_str = dt1.Rows[i]["IsPrint"].ToString();
                    }
                    else
                    {
                        // Printer_Char_Count is the target column for this field on the shared
                        // line, and Charcount is the byte width already used. If the line has
                        // already reached the target, the field is joined with one space.
                        // Otherwise it is padded out to the target plus one. For example, a target
                        // of 20 and a used width of 12 adds 9 spaces.
                        if (Printer_Char_Count < Charcount + 1)
                        {
                            data_str = data_str + " " + dt1.Rows[i]["Column_Name"].ToString().Trim() + str_Value;
                            // Charcount grows by exactly what was appended, so it always equals
                            // the current line's byte width when the next field is placed.
                            Charcount += Global_Variables.FunctionSet.StringByteLength(" " + dt1.Rows[i]["Column_Name"].ToString().Trim() + str_Value);
                        }
                        else
                        {
                            data_str = data_str + Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count - Charcount + 1)
                                 + dt1.Rows[i]["Column_Name"].ToString().Trim() + str_Value;
                            Charcount += Global_Variables.FunctionSet.StringByteLength(Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count - Charcount + 1) + dt1.Rows[i]["Column_Name"].ToString().Trim() + str_Value);
                        }
                    }
                }
                //二------分隔符
                string str_line = " ";
                // The rule text chosen here is printed twice: once after the header block and once
                // at the top of the footer.
                if (Global_Variables.Struct_Print_Data.Printer_Width == "58mm")
                {
                    str_line = " ";
                }
                else if (Global_Variables.Struct_Print_Data.Printer_Width == "57mm")
                {
                    str_line = " ";
                }
                //80mm
                else if (Global_Variables.Struct_Print_Data.Printer_Width == "80mm")
                {
                    str_line = " ";
                }
                try
                {
                    // Named printing settings for the document may replace the default separator.
                    // Any failure keeps the width-based default.
                    Global_Variables.ISystemClass.Bluetooth_Separation_Line(Print_BillName, ref str_line);
                }
                catch
                {
                }
                //三
                bool issplit = false;
                // str is the text placed between item entries. Its default depends on the paper
                // width, but it only prints if issplit is turned on below.
                string str = "   ";
                //打印机型字符宽度 
                if (Global_Variables.Struct_Print_Data.Printer_Width == "58mm")
                {
                    str = "    ";
                }
                else if (Global_Variables.Struct_Print_Data.Printer_Width =="57mm")
                {
                    str = "   ";
                }
                else if (Global_Variables.Struct_Print_Data.Printer_Width == "80mm")
                {
                    str = "  ";
                }
                try
                {
                    // This can replace the between-item separator and turn it on through issplit.
                    // Without that, items print with no line between them.
                    Global_Variables.ISystemClass.Bluetooth_DataRow_Line(Print_BillName, ref str, ref issplit);
                }
                catch
                {
                }
                // The header block is closed by the separator line before the detail captions
                // begin.
                data_str = data_str + "\r\n" + str_line + "\r\n";
                //四
                rows_str = "";
                // Charcount now measures the whole caption line, starting from zero.
                Charcount = 0;
                List<int> ls_Length = new List<int>();
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    // In this pass, rows_str only records the first IsPrint value. All captions go
                    // on one line whatever their IsPrint values.
                    if (rows_str == "")
                    {
                        rows_str = dt2.Rows[i]["IsPrint"].ToString();
                    }
                    int Printer_Char_Count = 0;
                    try
                    {
                        Printer_Char_Count = Convert.ToInt32(dt2.Rows[i]["Printer_Char_Count"].ToString().Trim());
                    }
                    catch
                    {
                    }
                    // rows_str can only still be empty here when the first row's IsPrint value is
                    // itself empty. In that case the offset is stored without the width of the
                    // captions before it.
                    if (rows_str == "")
                    {
                        ls_Length.Add(Printer_Char_Count);
                    }
                    else
                    {
                        // Each detail column's start position is its own Printer_Char_Count plus
                        // the total width already used by the header captions to its left. For
                        // example, offsets 0, 4 and 6 with captions "行号" (4 bytes) and "名称" (4
                        // bytes) give start positions 0, 8 and 14. Every item line pads to these
                        // positions, so ls_Length must stay index-aligned with dt2.
                        ls_Length.Add(Printer_Char_Count + Charcount);
                    }
                    // The caption's width is added after its start has been recorded, so each
                    // start counts only the captions to its left. For example, an offset of 2 with
                    // caption "数量" (4 bytes) adds 6 to Charcount.
                    Charcount += Global_Variables.FunctionSet.StringByteLength(Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count) + dt2.Rows[i]["Column_Name"].ToString().Trim());
                    data_str = data_str + Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count)
                                    + dt2.Rows[i]["Column_Name"].ToString();
                }
                // The single caption line is closed here, before the item lines begin.
                data_str += "\r\n";
                //五
                string str_value = "";
                List<string> ls_Value = new List<string>();
                string rowsline_str = "";
                rows_str = "";
                // 数据集 多条记录打印
                for (int d1 = 0; d1 < dt_Table_Details.Rows.Count; d1++)
                {
                    // Per-item state is reset so each item's layout starts at column 0 and its
                    // text is built fresh in str_value.
                    rows_str = "";
                    str_value = "";
                    rowsline_str = "";
                    Charcount = 0;
                    // 单条记录处理
                    for (int d2 = 0; d2 < dt2.Rows.Count; d2++)
                    {
                        string str_Value = "";
                        try
                        {
                            // A column captioned "行号" prints the 1-based item number instead of
                            // reading data.
                            if (dt2.Rows[d2]["Column_Name"].ToString().Trim() == "行号")
                            {
                                // Items are numbered from 1 in the row order of dt_Table_Details.
                                str_Value = (d1 + 1).ToString();
                            }
                            else if (dt2.Rows[d2]["Column_ID"].ToString().Trim() != "")
                            {
                                // This uses the same lookup as the header, with Column_ID giving
                                // Column_Flag, but the value is read from this item's row d1
                                // instead of row 0.
                                string str_Col = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, " select Column_Flag From Print_Set where PrintClassName='"
                                    + EscapeSqlText(PrintClassName) + "' and Column_Attribute ='"
                                    + EscapeSqlText(dt2.Rows[d2]["Column_ID"].ToString()) + "' ", false, 60, false, true).ToString();
                                if (str_Col == null)
                                {
                                    str_Col = "";
                                }
                                if (str_Col != "")
                                {
                                    str_Value = dt_Table_Details.Rows[d1][str_Col].ToString();
                                }
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // For detail cells, any non-empty Column_IsDecimal, including "0",
                            // rounds the value. A conversion failure, for example on text cells,
                            // falls back to DecmailToString on the raw value.
                            if (dt2.Rows[d2]["Column_IsDecimal"].ToString().Trim() != "")
                            {
                                str_Value = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(str_Value), Convert.ToInt32(dt2.Rows[d2]["Column_IsDecimal"].ToString().Trim())).ToString();
                                str_Value = Global_Variables.FunctionSet.Double_Zero(str_Value, Convert.ToInt32(dt2.Rows[d2]["Column_IsDecimal"].ToString().Trim()));
                            }
                            else
                            {
                                str_Value = Global_Variables.FunctionSet.DecmailToString(str_Value.ToString());
                            }
                        }
                        catch
                        {
                            str_Value = Global_Variables.FunctionSet.DecmailToString(str_Value.ToString());
                        }
                        int Printer_Char_Count = 0;
                        try
                        {
                            Printer_Char_Count = Convert.ToInt32(dt2.Rows[d2]["Printer_Char_Count"].ToString().Trim());
                        }
                        catch
                        {
                        }
                        // 去除前后空格
                        try
                        {
                            str_Value = str_Value.Trim();
                        }
                        catch
                        {
                        }
                        // The item's first column starts its first physical line, padded to that
                        // column's start from ls_Length.
                        if (rows_str == "")
                        {
                            rows_str = dt2.Rows[d2]["IsPrint"].ToString();
                            // Indexing ls_Length by d2 depends on the caption pass having added
                            // exactly one entry per dt2 row.
                            rowsline_str = Global_Variables.FunctionSet.CharNum(" ", ls_Length[d2]) + str_Value;
                            str_value = str_value + Global_Variables.FunctionSet.CharNum(" ", ls_Length[d2]) + str_Value;//统一数据对齐
                        }
                        else if (rows_str != dt2.Rows[d2]["IsPrint"].ToString())
                        {
                            // A change in IsPrint starts a new physical line for this item, and
                            // rowsline_str restarts so that later padding is measured from that
                            // line's left edge.
                            rows_str = dt2.Rows[d2]["IsPrint"].ToString();
                            str_value += "\r\n";
                            rowsline_str = Global_Variables.FunctionSet.CharNum(" ", ls_Length[d2]) + str_Value;
                            str_value = str_value + Global_Variables.FunctionSet.CharNum(" ", ls_Length[d2]) + str_Value;
                        }
                        else
                        {
                            // rowsline_str holds only the current physical line of this item, so
                            // its byte length is the column reached so far. For example, a next
                            // start of 14 and a current length of 9 pads with 5 spaces. If the
                            // text already reaches or passes the start (14 < 14 + 1), a single
                            // space is used instead, or a new line when the previous column asks
                            // for one.
                            int byteLength = Global_Variables.FunctionSet.StringByteLength(rowsline_str);
                            if (ls_Length[d2] < byteLength + 1)
                            {
                                // This branch is reached only after an earlier column has set
                                // rows_str, so d2 is at least 1 and d2 - 1 is a valid row. "是" on
                                // the previous column's IsEnterLine forces an overflowing value
                                // onto a new line, not one space after it.
                                if (dt2.Rows[d2 - 1]["IsEnterLine"].ToString().Trim() == "是")
                                {
                                    str_value += "\r\n";
                                    rowsline_str = Global_Variables.FunctionSet.CharNum(" ", ls_Length[d2]) + str_Value;
                                    str_value = str_value + Global_Variables.FunctionSet.CharNum(" ", ls_Length[d2]) + str_Value;
                                }
                                else
                                {
                                    rowsline_str = rowsline_str + " " + str_Value;
                                    str_value = str_value + " " + str_Value;//统一数据对齐
                                }
                            }
                            else
                            {
                                rowsline_str = rowsline_str + Global_Variables.FunctionSet.CharNum(" ", ls_Length[d2] - byteLength) + str_Value;
                                str_value = str_value + Global_Variables.FunctionSet.CharNum(" ", ls_Length[d2] - byteLength) + str_Value;//统一数据对齐
                            }
                        }
                    }
                    // Each item produces one entry, which can span several physical lines. Entries
                    // are joined later with CRLF and optional separators.
                    ls_Value.Add(str_value);
                }
                //数据的下面
                rowsline_str = "";
                // rowsline_str is reused here to build the footer, starting with the separator
                // placed below the items.
                rowsline_str = rowsline_str + str_line + "\r\n";
                //六
                rows_str = "";
                // Footer pass. It follows the same line rules as the header, with rows_length
                // holding the byte width of the current line.
                int rows_length = 0;
                for (int d2 = 0; d2 < dt3.Rows.Count; d2++)
                {
                    string str_Value = "";
                    #region
                    try
                    {
                        // A footer caption containing "总行数" prints the item count, and this check
                        // comes before any Column_ID handling.
                        if (dt3.Rows[d2]["Column_Name"].ToString().Contains("总行数"))
                        {
                            // This counts every row of dt_Table_Details, the same rows that were
                            // printed as items.
                            str_Value = dt_Table_Details.Rows.Count.ToString();
                        }
                        else if (dt3.Rows[d2]["Column_ID"].ToString().Trim() != "")
                        {
                            if (dt3.Rows[d2]["Column_ID"].ToString().Trim() == "当前日期")
                            {
                                str_Value = System.DateTime.Now.ToString("yyyy-MM-dd");
                            }
                            else if (dt3.Rows[d2]["Column_ID"].ToString().Trim() == "当前日期时间")
                            {
                                str_Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else if (Convert.ToBoolean(dt3.Rows[d2]["Column_IsCount"]))
                            {
                                string str_Col = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint,
                                    " select Column_Flag From Print_Set where PrintClassName='"
                                        + EscapeSqlText(PrintClassName) + "' and Column_Attribute ='"
                                        + EscapeSqlText(dt3.Rows[d2]["Column_ID"].ToString()) + "' ", false, 60, false, true).ToString();
                                if (str_Col == null)
                                {
                                    str_Col = "";
                                }
                                if (str_Col != "")
                                {
                                    double dou = 0;
                                    for (int d1 = 0; d1 < dt_Table_Details.Rows.Count; d1++)
                                    {
                                        try
                                        {
                                            // Cells that do not convert, such as blanks or DBNull,
                                            // are skipped. For example, "3", "" and "2.5" total
                                            // 5.5.
                                            dou = dou + Convert.ToDouble(dt_Table_Details.Rows[d1][str_Col]);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The total goes through DecmailToString first, and then any
                                    // non-empty decimal count, "0" included, rounds it. The header
                                    // only rounds when the count is not "0".
                                    str_Value = Global_Variables.FunctionSet.DecmailToString(dou.ToString());
                                    try
                                    {
                                        if (dt3.Rows[d2]["Column_IsDecimal"].ToString().Trim() != "")
                                        {
                                            str_Value = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(str_Value), Convert.ToInt32(dt3.Rows[d2]["Column_IsDecimal"].ToString().Trim())).ToString();
                                            str_Value = Global_Variables.FunctionSet.Double_Zero(str_Value, Convert.ToInt32(dt3.Rows[d2]["Column_IsDecimal"].ToString().Trim()));
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else
                            {
                                string str_Col = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint,
                                    " select Column_Flag From Print_Set where PrintClassName ='"
                                        + EscapeSqlText(PrintClassName) + "' and Column_Attribute ='"
                                        + EscapeSqlText(dt3.Rows[d2]["Column_ID"].ToString()) + "' ", false, 60, false, true).ToString();
                                if (str_Col == null)
                                {
                                    str_Col = "";
                                }
                                if (str_Col != "")
                                {
                                    // Footer fields that are not totals read row 0 of
                                    // dt_PrintTool, like the header. Non-numeric text prints
                                    // exactly as read.
                                    str_Value = dt_PrintTool.Rows[0][str_Col].ToString();
                                    try
                                    {
                                        if (Global_Variables.FunctionSet.IsNumberic(str_Value))
                                        {
                                            // An empty or "0" decimal count sends numbers through
                                            // DecmailToString instead of rounding them.
                                            if (dt3.Rows[d2]["Column_IsDecimal"].ToString().Trim() != "" && dt3.Rows[d2]["Column_IsDecimal"].ToString().Trim() != "0")
                                            {
                                                str_Value = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(str_Value), Convert.ToInt32(dt3.Rows[d2]["Column_IsDecimal"].ToString().Trim())).ToString();
                                                str_Value = Global_Variables.FunctionSet.Double_Zero(str_Value, Convert.ToInt32(dt3.Rows[d2]["Column_IsDecimal"].ToString().Trim()));
                                            }
                                            else
                                            {
                                                str_Value = Global_Variables.FunctionSet.DecmailToString(str_Value);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                    int Printer_Char_Count = 0;
                    try
                    {
                        Printer_Char_Count = Convert.ToInt32(dt3.Rows[d2]["Printer_Char_Count"].ToString().Trim());
                    }
                    catch
                    {
                    }
                    //去除前后空格
                    try
                    {
                        str_Value = str_Value.Trim();
                    }
                    catch
                    {
                    }
                    if (rows_str == "")
                    {
                        rows_str = dt3.Rows[d2]["IsPrint"].ToString();
                        // rows_length restarts from this field's own width, the same way Charcount
                        // does for the header.
                        rows_length = Global_Variables.FunctionSet.StringByteLength(Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count) + dt3.Rows[d2]["Column_Name"].ToString().Trim() + str_Value);
                        rowsline_str = rowsline_str + Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count) + dt3.Rows[d2]["Column_Name"].ToString().Trim() + str_Value;
                        rows_str = dt3.Rows[d2]["IsPrint"].ToString();
                    }
                    else if (rows_str != dt3.Rows[d2]["IsPrint"].ToString())
                    {
                        rows_length = Global_Variables.FunctionSet.StringByteLength(Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count) + dt3.Rows[d2]["Column_Name"].ToString().Trim() + str_Value);
                        rowsline_str = rowsline_str + "\r\n" + Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count)
                            + dt3.Rows[d2]["Column_Name"].ToString().Trim() + str_Value;
                        rows_str = dt3.Rows[d2]["IsPrint"].ToString();
                    }
                    else
                    {
                        // This is the header's padding rule. With a target of 30 and 18 bytes
                        // used, 30 − 18 + 1 = 13 spaces are added. With 30 or more bytes used, one
                        // space is added.
                        if (Printer_Char_Count < rows_length + 1)
                        {
                            rowsline_str = rowsline_str + " " + dt3.Rows[d2]["Column_Name"].ToString().Trim() + str_Value;
                            rows_length += Global_Variables.FunctionSet.StringByteLength(" " + dt3.Rows[d2]["Column_Name"].ToString().Trim() + str_Value);
                        }
                        else
                        {
                            rowsline_str = rowsline_str + Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count - rows_length + 1)
                                + dt3.Rows[d2]["Column_Name"].ToString().Trim() + str_Value;
                            rows_length += Global_Variables.FunctionSet.StringByteLength(Global_Variables.FunctionSet.CharNum(" ", Printer_Char_Count - rows_length + 1) + dt3.Rows[d2]["Column_Name"].ToString().Trim() + str_Value);
                        }
                    }
                }
                // The footer fields end with a line break before the optional ending lines.
                rowsline_str += "\r\n";
                // Ending1 prints whenever it is not empty. Ending2 and Ending3 also need their
                // IsPrint_Ending flags set.
                if (Global_Variables.Struct_Print_Data.Ending1 != "")
                {
                    rowsline_str = rowsline_str + Global_Variables.Struct_Print_Data.Ending1 + "\r\n";
                }
                if (Global_Variables.CommonVariable.IsPrint_Ending2 == true && Global_Variables.Struct_Print_Data.Ending2 != "")
                {
                    rowsline_str = rowsline_str + Global_Variables.Struct_Print_Data.Ending2 + "\r\n";
                }
                if (Global_Variables.CommonVariable.IsPrint_Ending3 == true && Global_Variables.Struct_Print_Data.Ending3 != "")
                {
                    rowsline_str = rowsline_str + Global_Variables.Struct_Print_Data.Ending3 + "\r\n";
                }
                try
                {
                    if (Global_Variables.Struct_Print_Data.Printer_GoRowNum != ""
                        && Global_Variables.Struct_Print_Data.Printer_GoRowNum != "0")
                    {
                        // This adds the configured number of blank lines after the footers. A
                        // value that is not numeric adds none.
                        for (int i = Convert.ToInt32(Global_Variables.Struct_Print_Data.Printer_GoRowNum); i > 0; i--)
                        {
                            rowsline_str += "\r\n";
                        }
                    }
                }
                catch
                {
                }
                //连打份数
                int num = 1;
                try
                {
                    // The copy count is read once before the loop, and every copy prints the same
                    // text built above.
                    num = Convert.ToInt32(Global_Variables.Struct_Print_Data.Print_Number);
                }
                catch
                {
                }
                // A missing, non-numeric or non-positive copy count still prints exactly one copy.
                if (num < 1)
                {
                    num = 1;
                }
                // MessgeError is called once before the first copy and once more after the last.
                Global_Variables.FunctionSet.MessgeError(null, null, "打印中!", "", "确认", false);
                //打印份数
                for (int n = 0; n < num; n++)
                {
                    //为了识别第2联和之后的联
                    if (n > 0)
                    {
                        // This pause is placed between copies so the printer treats each copy as a
                        // separate print.
                        Java.Lang.Thread.Sleep(500);
                    }
                    //复位
                    ESC_PrinterReset();
                    #region  设置字体
                    // 字体设置
                    int i_CharSize = 0;
                    //票据打印
                    if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "票据热敏")
                    {
                        // For receipt printers, the title size is TitleSize itself, or 0 when it
                        // is unset. Line and character spacing are set to 0 before the size.
                        if (Global_Variables.Struct_Print_Data.TitleSize != 0)
                        {
                            try
                            {
                                i_CharSize = Convert.ToInt32(Global_Variables.Struct_Print_Data.TitleSize);
                            }
                            catch
                            {
                            }
                        }
                        QSSetLineSapce(0);//设置行距
                        QSSetCharSapce(0);//设置字符间的间距
                        // Thermal receipt printers support only sizes 0 to 2. Any other value
                        // sends no size command.
                        switch (i_CharSize)
                        {
                            case 0:
                                QSSetPrintlattice(0);
                                break;
                            case 1:
                                QSSetPrintlattice(1);
                                break;
                            case 2:
                                QSSetPrintlattice(2);
                                break;
                            default:
                                break;
                        }
                    }
                    // 标签打印
                    else if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "标签热敏")
                    {
                        // 标准
                        if (Global_Variables.Struct_Print_Data.TitleSize == 0)
                        {
                            ZJSelectPrintMode(0);
                            ZJSetFontSize(0);
                        }
                        else if (Global_Variables.Struct_Print_Data.TitleSize == 1)
                        {
                            // On label printers each size pairs a print mode with a font size: 0
                            // with 0, 24 with 16, and 56 with 20. A TitleSize outside 0 to 2
                            // leaves the printer at its reset state.
                            ZJSelectPrintMode(24);
                            ZJSetFontSize(16);
                        }
                        else if (Global_Variables.Struct_Print_Data.TitleSize == 2)
                        {
                            ZJSelectPrintMode(56);
                            ZJSetFontSize(20);
                        }
                    }
                    else
                    {
                        // When TitleSize is 0, i_CharSize stays 0 on this path, and the font call
                        // below still runs with size 0.
                        if (Global_Variables.Struct_Print_Data.TitleSize != 0)
                        {
                            try
                            {
                                i_CharSize = Convert.ToInt32(Global_Variables.Struct_Print_Data.TitleSize);
                            }
                            catch
                            {
                            }
                            // On the generic printer path, size 2 is sent as 17 and other sizes
                            // are passed unchanged.
                            if (i_CharSize == 2)
                            {
                                i_CharSize = 17;
                            }
                        }
                        // For 80mm paper the size is read again from TitleSize, and this replaces
                        // the mapping above. Here 1 becomes 8 and 2 becomes 12 for the Chinese
                        // font command.
                        if (Global_Variables.Struct_Print_Data.Printer_Width == "80mm")
                        {
                            try
                            {
                                i_CharSize = Convert.ToInt32(Global_Variables.Struct_Print_Data.TitleSize);
                            }
                            catch
                            {
                            }
                            if (i_CharSize == 2)
                            {
                                i_CharSize = 12;
                            }
                            if (i_CharSize == 1)
                            {
                                i_CharSize = 8;
                            }
                            ZJSetFontSize_Chinese((byte)i_CharSize);//80mm
                        }
                        else
                        {
                            ESC_Printer_SetFontSize((byte)i_CharSize);
                        }
                    }
                    #endregion
                    // 标题
                    Java.Lang.String lstr = new Java.Lang.String("");
                    // 设置对齐
                    if (Global_Variables.Struct_Print_Data.Title1 != "")
                    {
                        // Title1 prints only when it is not empty, after its alignment is set.
                        // That alignment carries over to later text until something changes it.
                        switch (Global_Variables.Struct_Print_Data.SetTitle1_Position)
                        {
                            case "居中":
                                ESC_Printer_SetAlign(1);
                                break;
                            // An empty position is treated as left aligned. An unknown position
                            // keeps whatever alignment is currently set.
                            case "":
                                ESC_Printer_SetAlign(0);
                                break;
                            case "居左":
                                ESC_Printer_SetAlign(0);
                                break;
                            case "居右":
                                ESC_Printer_SetAlign(2);
                                break;
                            default:
                                break;
                        }
                        lstr = new Java.Lang.String("");
                        lstr = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title1 + "\r\n");
                        ESC_Printer_DrawText(lstr);
                    }
                    //单号
                    if (Global_Variables.Struct_Print_Data.IsPrint_BillName == true)
                    {
                        // The bill number is always centred, whatever alignment Title1 used.
                        ESC_Printer_SetAlign(1);
                        lstr = new Java.Lang.String("");
                        lstr = new Java.Lang.String(Print_BillName.Trim() + "\r\n");
                        ESC_Printer_DrawText(lstr);
                    }
                    // Title2 prints after the bill number, with its own alignment and the same
                    // position rules as Title1.
                    if (Global_Variables.Struct_Print_Data.Title2 != "")
                    {
                        switch (Global_Variables.Struct_Print_Data.SetTitle2_Position)
                        {
                            case "居中":
                                ESC_Printer_SetAlign(1);
                                break;
                            case "":
                                ESC_Printer_SetAlign(0);
                                break;
                            case "居左":
                                ESC_Printer_SetAlign(0);
                                break;
                            case "居右":
                                ESC_Printer_SetAlign(2);
                                break;
                            default:
                                break;
                        }
                        lstr = new Java.Lang.String("");
                        lstr = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title2 + "\r\n");
                        ESC_Printer_DrawText(lstr);
                    }
                    // 设置左对齐
                    ESC_Printer_SetAlign(0);
                    #region 设置字体
                    // 设置表体
                    i_CharSize = 0;

                    // 票据打印
                    if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "票据热敏")
                    {
                        // The body font repeats the title font rules with DataSize in place of
                        // TitleSize, so titles and body can use different sizes.
                        if (Global_Variables.Struct_Print_Data.DataSize != 0)
                        {
                            try
                            {
                                i_CharSize = Convert.ToInt32(Global_Variables.Struct_Print_Data.DataSize);
                            }
                            catch
                            {
                            }
                        }
                        QSSetLineSapce(0);//设置行距
                        QSSetCharSapce(0);//设置字符间的间距
                        switch (i_CharSize)
                        {
                            case 0:
                                QSSetPrintlattice(0);
                                break;
                            case 1:
                                QSSetPrintlattice(1);
                                break;
                            case 2:
                                QSSetPrintlattice(2);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "标签热敏")
                    {
                        // The body size uses DataSize. On label printers any value other than 1 or
                        // 2 falls back to the standard mode.
                        if (Global_Variables.Struct_Print_Data.DataSize == 1)
                        {
                            ZJSelectPrintMode(24);
                            ZJSetFontSize(16);
                        }
                        else if (Global_Variables.Struct_Print_Data.DataSize == 2)
                        {
                            ZJSelectPrintMode(56);
                            ZJSetFontSize(20);
                        }
                        else
                        {
                            ZJSelectPrintMode(0);
                            ZJSetFontSize(0);
                        }
                    }
                    else
                    {
                        if (Global_Variables.Struct_Print_Data.DataSize != 0)
                        {
                            try
                            {
                                i_CharSize = Convert.ToInt32(Global_Variables.Struct_Print_Data.DataSize);
                            }
                            catch
                            {
                            }
                            if (i_CharSize == 2)
                            {
                                i_CharSize = 17;
                            }
                        }
                        // As for the title, 80mm paper reads DataSize again and maps 1 to 8 and 2
                        // to 12 for the Chinese font call. Other values pass unchanged.
                        if (Global_Variables.Struct_Print_Data.Printer_Width == "80mm")
                        {
                            try
                            {
                                i_CharSize = Convert.ToInt32(Global_Variables.Struct_Print_Data.DataSize);
                            }
                            catch
                            {
                            }
                            if (i_CharSize == 2)
                            {
                                i_CharSize = 12;
                            }
                            else if (i_CharSize == 1)
                            {
                                i_CharSize = 8;
                            }
                            ZJSetFontSize_Chinese((byte)i_CharSize);//80mm
                        }
                        else
                        {
                            ESC_Printer_SetFontSize((byte)i_CharSize);
                        }
                    }
                    #endregion
                    //数据面表头打印
                    if (ls_Value.Count == 1)
                    {
                        // With a single item, no separator can apply, so header block, item and
                        // footer are written together in one call.
                        lstr = new Java.Lang.String(data_str + ls_Value[0] + "\r\n" + rowsline_str);
                        ESC_Printer_DrawText(lstr);
                    }
                    else
                    {
                        // ls_Value is never empty here, because the item table was checked for
                        // rows at the start. Each entry ends with CRLF, and str goes only between
                        // entries, never after the last, when issplit is on and str is not empty.
                        // Three items print as item, str, item, str, item.
                        string str_data = "";
                        for (int i = 0; i < ls_Value.Count; i++)
                        {
                            str_data = str_data + ls_Value[i] + "\r\n";
                            if (i != ls_Value.Count - 1)
                            {
                                if (issplit == true && str != "")
                                {
                                    str_data = str_data + str + "\r\n";
                                }
                            }
                        }
                        // The whole document goes out in one ESC_Printer_DrawText call per copy,
                        // after the body font has been set.
                        lstr = new Java.Lang.String(data_str + str_data + rowsline_str);
                        ESC_Printer_DrawText(lstr);
                    }
                    if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "票据热敏")
                    {
                        // Only receipt printers get this feed. Other printers feed paper only when
                        // the third footer is enabled.
                        QSPrintSapceOrEnter(1, 2);

                    }
                    else
                    {
                        if (Global_Variables.CommonVariable.IsPrint_Ending3 == true)
                        {
                            //走纸
                            ESC_Printer_PaperOut(100);
                        }
                    }
                    // 打印第二联的时候的提示事件
                    if (PrintAfterTips != null)
                    {
                        // This is raised once per copy after it is sent, so a caller can prompt
                        // before the next copy.
                        PrintAfterTips(null, null);
                    }
                    // This printer type also runs the extra PrinterCus step after every copy.
                    if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "凯中标签热敏")
                    {
                        PrinterCus(content);
                    }
                }
                // true is returned once every copy has been passed to the print calls without an
                // exception being thrown.
                Global_Variables.FunctionSet.MessgeError(null, null, "打印完成", "", "确认", false);
                return true;
            }
            catch
            {
                // Any unhandled failure while building or sending the document reports false, with
                // no message shown.
                return false;
            }
        }
    }
}
