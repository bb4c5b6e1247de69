/*
 * Builds a printed bill from the head and body tables and sends it to the printer as one or more
 * copies. Other_Print reads the field layouts for the current Print_Table_Index from Print_Set and
 * splits them into header, detail and footer sets. It maps each configured field to a data column
 * through List_Table for head values or List_Bill_Detail for body values. It then builds three
 * strings, header, body and footer, placing fields by Row_Index and Space_Num. For each copy it
 * resets the printer, sets the font and alignment, prints the titles and bill number, and draws
 * the text. Print_Device, both data tables and Global_Variables.Struct_Print_Data must be filled
 * before the call.
 */
#region
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.IO;
using Java.Lang;
using Java.Util;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Graphics;
using Android.Media;
using Android.Util;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Android.Text;
using Android.Print;
using Android.Provider;
using Android.Content.PM;
using Android.Preferences;
using Android.Bluetooth.LE;
using Exception = System.Exception;
using AlertDialog = Android.App.AlertDialog;
using JavaChar = System.Char;

#endregion
  namespace FentaRix
{
    public partial class BluetoothChat
    {
        #region Method
        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQLite literal in
        /// the concatenated queries below. A null value becomes an empty string, so the comparison
        /// then looks for an empty name. Example: O'Neil becomes O''Neil.
        /// </summary>
        private static string Sql_Text(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Returns true once every copy has been sent to the printer. It returns false when there
        /// is no device, when the head or body table is empty, when no header or detail layout
        /// exists, or when any exception escapes. Print_BillName is printed as the bill number line
        /// and is also passed to the two ISystemClass hooks, which can change the separator and the
        /// per-record trailer. Print_Table_Head must have at least one row, because head values are
        /// always read from Rows[0].
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool Other_Print(string Print_BillName)
        {
            // This outer try turns any exception into a plain false, with no message. That
            // includes a failure from a printer call in the middle of a copy.
            try
            {
                // With no printer device the method gives up at once, showing no toast and logging
                // nothing.
                if (Print_Device == null)
                { return (false); }
                // An empty head table or an empty body table both stop the print. The same text is
                // shown as a toast and passed to MessgeError.
                if (Print_Table_Head.Rows.Count == 0 || Print_Table_Body.Rows.Count == 0)
                {
                    Android.Widget.Toast.MakeText(content, "未定義标签栏位，请检察", Android.Widget.ToastLength.Short).Show();
                    Global_Variables.FunctionSet.MessgeError(null, null, "未定義标签栏位，请检察", "", "OtherPrintClass", false);
                    return (false);
                }
                // Three layout sets for the same Print_Table_Index: GetOtherPrintSet feeds the
                // header block, GetOtherPrintSet1 feeds the detail titles and each body record,
                // and GetOtherPrintSetBCDName feeds the footer block.
                DataTable GetOtherPrintSet = new DataTable();
                DataTable GetOtherPrintSet1 = new DataTable();
                DataTable GetOtherPrintSetBCDName = new DataTable();
                // Rows split three ways by Printer_BleTooth_Name. A non-empty name gives the
                // header fields, an empty name gives the detail fields, and the value "BCD" gives
                // the footer fields. The header set leaves out the BCD rows.
                GetOtherPrintSet = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, "select ID,IsPrint,isnull(PrinterName,'') as PrinterName,isnull(ISSYNC,'TRUE') as ISSYNC,isnull(Printer_Width,0) as Printer_Width,T1,Title1,SetTitle1_Position,T2,Title2,SetTitle2_Position,DataSize,isnull(IsPrint_BillName,'FALSE') as IsPrint_BillName,isnull(PrintType,'') as PrintType,isnull(Printer_BleTooth_Name,'') as Printer_BleTooth_Name,Print_Number,Printer_XY,Printer_GoRowNum,TitleSize,Print_Number,Printer_XY,Row_Index,Data_Columns,Decimal_Num,Space_Num,Print_Title,Print_Kind,IsSum from Print_Set where IsPrint = 'TRUE' and Printer_Width <> 0 and PrintType = '' and Printer_BleTooth_Name <> '' and Printer_BleTooth_Name <> 'BCD' and Name = '" + Sql_Text(Print_Table_Index) + "' ; ", false, "", 60, false, true);
                // The column list is identical in all three selects, and only the
                // Printer_BleTooth_Name filter differs. A change to the selected columns or to the
                // filters must be made in every copy, including the second round below. Only rows
                // with IsPrint 'TRUE', a non-zero width and an empty PrintType are read.
                GetOtherPrintSet1 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, "select ID,IsPrint,isnull(PrinterName,'') as PrinterName,isnull(ISSYNC,'TRUE') as ISSYNC,isnull(Printer_Width,0) as Printer_Width,T1,Title1,SetTitle1_Position,T2,Title2,SetTitle2_Position,DataSize,isnull(IsPrint_BillName,'FALSE') as IsPrint_BillName,isnull(PrintType,'') as PrintType,isnull(Printer_BleTooth_Name,'') as Printer_BleTooth_Name,Print_Number,Printer_XY,Printer_GoRowNum,TitleSize,Print_Number,Printer_XY,Row_Index,Data_Columns,Decimal_Num,Space_Num,Print_Title,Print_Kind,IsSum from Print_Set where IsPrint = 'TRUE' and Printer_Width <> 0 and PrintType = '' and Printer_BleTooth_Name = '' and Name = '" + Sql_Text(Print_Table_Index) + "' ; ", false, "", 60, false, true);
                GetOtherPrintSetBCDName = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, "select ID,IsPrint,isnull(PrinterName,'') as PrinterName,isnull(ISSYNC,'TRUE') as ISSYNC,isnull(Printer_Width,0) as Printer_Width,T1,Title1,SetTitle1_Position,T2,Title2,SetTitle2_Position,DataSize,isnull(IsPrint_BillName,'FALSE') as IsPrint_BillName,isnull(PrintType,'') as PrintType,isnull(Printer_BleTooth_Name,'') as Printer_BleTooth_Name,Print_Number,Printer_XY,Printer_GoRowNum,TitleSize,Print_Number,Printer_XY,Row_Index,Data_Columns,Decimal_Num,Space_Num,Print_Title,Print_Kind,IsSum from Print_Set where IsPrint = 'TRUE' and Printer_Width <> 0 and PrintType = '' and Printer_BleTooth_Name = 'BCD' and Name = '" + Sql_Text(Print_Table_Index) + "' ; ", false, "", 60, false, true);
                // A footer layout alone is not enough to print. When neither header nor detail
                // rows were found, the same three queries run once more before the method gives
                // up.
                if (GetOtherPrintSet.Rows.Count == 0 && GetOtherPrintSet1.Rows.Count == 0)
                {
                    GetOtherPrintSet = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, "select ID,IsPrint,isnull(PrinterName,'') as PrinterName,isnull(ISSYNC,'TRUE') as ISSYNC,isnull(Printer_Width,0) as Printer_Width,T1,Title1,SetTitle1_Position,T2,Title2,SetTitle2_Position,DataSize,isnull(IsPrint_BillName,'FALSE') as IsPrint_BillName,isnull(PrintType,'') as PrintType,isnull(Printer_BleTooth_Name,'') as Printer_BleTooth_Name,Print_Number,Printer_XY,Printer_GoRowNum,TitleSize,Print_Number,Printer_XY,Row_Index,Data_Columns,Decimal_Num,Space_Num,Print_Title,Print_Kind,IsSum from Print_Set where IsPrint = 'TRUE' and Printer_Width <> 0 and PrintType = '' and Printer_BleTooth_Name <> '' and Printer_BleTooth_Name <> 'BCD' and Name = '" + Sql_Text(Print_Table_Index) + "' ; ", false, "", 60, false, true);
                    GetOtherPrintSet1 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, "select ID,IsPrint,isnull(PrinterName,'') as PrinterName,isnull(ISSYNC,'TRUE') as ISSYNC,isnull(Printer_Width,0) as Printer_Width,T1,Title1,SetTitle1_Position,T2,Title2,SetTitle2_Position,DataSize,isnull(IsPrint_BillName,'FALSE') as IsPrint_BillName,isnull(PrintType,'') as PrintType,isnull(Printer_BleTooth_Name,'') as Printer_BleTooth_Name,Print_Number,Printer_XY,Printer_GoRowNum,TitleSize,Print_Number,Printer_XY,Row_Index,Data_Columns,Decimal_Num,Space_Num,Print_Title,Print_Kind,IsSum from Print_Set where IsPrint = 'TRUE' and Printer_Width <> 0 and PrintType = '' and Printer_BleTooth_Name = '' and Name = '" + Sql_Text(Print_Table_Index) + "' ; ", false, "", 60, false, true);
                    GetOtherPrintSetBCDName = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, "select ID,IsPrint,isnull(PrinterName,'') as PrinterName,isnull(ISSYNC,'TRUE') as ISSYNC,isnull(Printer_Width,0) as Printer_Width,T1,Title1,SetTitle1_Position,T2,Title2,SetTitle2_Position,DataSize,isnull(IsPrint_BillName,'FALSE') as IsPrint_BillName,isnull(PrintType,'') as PrintType,isnull(Printer_BleTooth_Name,'') as Printer_BleTooth_Name,Print_Number,Printer_XY,Printer_GoRowNum,TitleSize,Print_Number,Printer_XY,Row_Index,Data_Columns,Decimal_Num,Space_Num,Print_Title,Print_Kind,IsSum from Print_Set where IsPrint = 'TRUE' and Printer_Width <> 0 and PrintType = '' and Printer_BleTooth_Name = 'BCD' and Name = '" + Sql_Text(Print_Table_Index) + "' ; ", false, "", 60, false, true);
                    // Still nothing after the second read: the message is shown and logged, and
                    // the method returns false.
                    if (GetOtherPrintSet.Rows.Count == 0 && GetOtherPrintSet1.Rows.Count == 0)
                    {
                        Android.Widget.Toast.MakeText(content, "未取得标签打印设定的蓝芽打印机名字", Android.Widget.ToastLength.Short).Show();
                        Global_Variables.FunctionSet.MessgeError(null, null, "未取得标签打印设定的蓝芽打印机名字", "", "OtherPrintClass", false);
                        return (false);
                    }
                }
                // Print_Data collects the header block and then the detail title line. The body
                // and footer go into separate strings so they can be joined at draw time.
                string Print_Data = "";
                // This sentinel means "no Row_Index seen yet". Each layout loop compares against
                // it so that its first field takes that field's own Row_Index, and so does not
                // start a new line.
                string LastPrintColumns_Name = "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr";
                string tmpPrint_Data_Split_Mark;
                bool IsSplitMark;
                string print_BillName;
                bool IsGotoBegin;
                int PrintedColumnsNameAllByteCnt;
                string Without_Table_Columns_Print_Order;
                List<string> After_Table_Columns_Print_Order;
                string Without_Table_Columns_Print_Order_Last;
                int PrintCount;
                /* 表頭 */
                for (int i = 0; i < GetOtherPrintSet.Rows.Count; i++)
                {
                    #region 
                    string Columns_Data = "";
                    int ColumnsNameCnt;
                    try
                    {
                        /* 單據數值欄位 */
                        if (GetOtherPrintSet.Rows[i]["Data_Columns"].ToString().Trim() != "")
                        {
                            // Two Data_Columns values are filled from the clock, as yyyy-MM-dd and
                            // HH:mm:ss. Any other non-empty value is looked up as a head-table
                            // column. An empty Data_Columns leaves the field as its title only.
                            if (GetOtherPrintSet.Rows[i]["Data_Columns"].ToString().Trim() == "印表日期")
                            { Columns_Data = System.DateTime.Now.ToString("yyyy-MM-dd"); }
                            else if (GetOtherPrintSet.Rows[i]["Data_Columns"].ToString().Trim() == "印表時間")
                            { Columns_Data = System.DateTime.Now.ToString("HH:mm:ss"); }
                            /* 都沒有的話就搜索系所設定的欄位 */
                            else
                            {
                                // List_Table maps the configured column name to the real column in
                                // Print_Table_Head. An empty mapping leaves Columns_Data empty, so
                                // only the title prints.
                                string Search_ColumnsName = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, "select Search_ColumnsName from List_Table where Table_Index = '" + Sql_Text(Print_Table_Index) + "' and Columns_Name = '" + Sql_Text(GetOtherPrintSet.Rows[i]["Data_Columns"].ToString()) + "';", false, 60, false, true).ToString();
                                if (Search_ColumnsName == null)
                                { Search_ColumnsName = ""; }
                                if (Search_ColumnsName != "")
                                {
                                    // Only the first head row is used. A mapped column missing
                                    // from the table throws, and the outer catch leaves the field
                                    // blank.
                                    Columns_Data = Print_Table_Head.Rows[0][Search_ColumnsName].ToString();
                                }
                                /* 轉乘其他數據形式 */
                                try
                                {
                                    // Rounding happens only for numeric text with a Decimal_Num
                                    // that is non-empty and not "0". Example: "12.3456" with
                                    // Decimal_Num 2 goes through Math_Round and Double_Zero. Text
                                    // that is not numeric, or a Decimal_Num that does not parse,
                                    // keeps the raw value.
                                    if (Global_Variables.FunctionSet.IsNumberic(Columns_Data) && GetOtherPrintSet.Rows[i]["Decimal_Num"].ToString().Trim() != "" && GetOtherPrintSet.Rows[i]["Decimal_Num"].ToString().Trim() != "0")
                                    {
                                        Columns_Data = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Columns_Data), Convert.ToInt32(GetOtherPrintSet.Rows[i]["Decimal_Num"].ToString().Trim())).ToString();
                                        Columns_Data = Global_Variables.FunctionSet.Double_Zero(Columns_Data, Convert.ToInt32(GetOtherPrintSet.Rows[i]["Decimal_Num"].ToString().Trim()));
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                    /* 欄位標題字元長度 小於設定字元不足放空白字元 */ 
                    ColumnsNameCnt = 0;
                    // A Space_Num that is blank or not a number gives no leading spaces.
                    try { ColumnsNameCnt = Convert.ToInt32(GetOtherPrintSet.Rows[i]["Space_Num"].ToString().Trim()); } catch { }
                    // In the header, a change of Row_Index starts a new output line; equal indexes
                    // share a line. Example: rows with Row_Index 1, 1, 2 print the first two
                    // fields side by side and the third on the next line. Each field is written as
                    // CharNum padding, then the trimmed title, then the value.
                    if (LastPrintColumns_Name == "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr") { LastPrintColumns_Name = GetOtherPrintSet.Rows[i]["Row_Index"].ToString(); }
                    /* 換行 */
                    if (LastPrintColumns_Name != GetOtherPrintSet.Rows[i]["Row_Index"].ToString())
                    {
                        Print_Data += "\n" + Global_Variables.FunctionSet.CharNum(" ", ColumnsNameCnt) + GetOtherPrintSet.Rows[i]["Print_Title"].ToString().Trim() + Columns_Data;
                        LastPrintColumns_Name = GetOtherPrintSet.Rows[i]["Row_Index"].ToString();
                    }
                    else
                    { Print_Data += Global_Variables.FunctionSet.CharNum(" ", ColumnsNameCnt) + GetOtherPrintSet.Rows[i]["Print_Title"].ToString().Trim() + Columns_Data; }
                    #endregion
                }
                // The separator string depends on Printer_Width. Widths not listed start from an
                // empty string. Bluetooth_Separation_Line can then replace it by ref, and any
                // exception it throws is ignored.
                tmpPrint_Data_Split_Mark = "";
                if (Global_Variables.Struct_Print_Data.Printer_Width == "爱宝58")
                { tmpPrint_Data_Split_Mark = "------------------------------"; }
                else if (Global_Variables.Struct_Print_Data.Printer_Width == "爱宝80")
                { tmpPrint_Data_Split_Mark = "--------------------------------------------------------"; }
                else if (Global_Variables.Struct_Print_Data.Printer_Width == "3寸条码中文(426)")
                { tmpPrint_Data_Split_Mark = "--------------------------------"; }
                // Receives the passed bill name, so the separator can differ per bill.
                try { Global_Variables.ISystemClass.Bluetooth_Separation_Line(Print_BillName, ref tmpPrint_Data_Split_Mark); } catch { }
                // IsSplitMark and print_BillName start with a fixed sample line and false. Only
                // Bluetooth_DataRow_Line can turn the trailer on. When it sets IsSplitMark with a
                // non-empty text, that text is added after every body record.
                IsSplitMark = false;
                print_BillName = "";
                if (Global_Variables.Struct_Print_Data.Printer_Width == "爱宝58")
                { print_BillName = "单号: MPS201300000"; }
                else if (Global_Variables.Struct_Print_Data.Printer_Width == "爱宝80")
                { print_BillName = "单号: MPS201300000"; }
                else if (Global_Variables.Struct_Print_Data.Printer_Width == "3寸条码中文(426)")
                { print_BillName = "单号: MPS201300000"; }
                try { Global_Variables.ISystemClass.Bluetooth_DataRow_Line(Print_BillName, ref print_BillName, ref IsSplitMark); } catch { }
                // The header block ends with the separator on its own line, so the detail titles
                // start on a fresh line.
                Print_Data = Print_Data + "\n" + tmpPrint_Data_Split_Mark + "\n";
                LastPrintColumns_Name = "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr";
                // IsGotoBegin becomes true once the detail layout reaches a second Row_Index.
                // PrintedColumnsNameAllByteCnt then holds the byte width used to indent later
                // detail lines.
                IsGotoBegin = false;
                PrintedColumnsNameAllByteCnt = 0;
                LastPrintColumns_Name = "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr";
                /* 明細表頭 */
                for (int i = 0; i < GetOtherPrintSet1.Rows.Count; i++)
                {
                    // Detail titles are all appended on one run; Row_Index is used here only to
                    // measure the width before the first change. At that change the byte length of
                    // the previous title is taken, plus the title two rows back and 2, when that
                    // row exists. Example: if StringByteLength gives 6 and 4, the indent is 6 + 4
                    // + 2 = 12. Only the first change is measured.
                    if (LastPrintColumns_Name == "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr") { LastPrintColumns_Name = GetOtherPrintSet1.Rows[i]["Row_Index"].ToString(); }
                    if (LastPrintColumns_Name != GetOtherPrintSet1.Rows[i]["Row_Index"].ToString())
                    {
                        LastPrintColumns_Name = GetOtherPrintSet1.Rows[i]["Row_Index"].ToString();
                        /* 紀錄第二行開始前的欄位長度 */
                        if (!IsGotoBegin)
                        {
                            try
                            {
                                // The change can first happen at i = 1. Then Rows[i - 2] throws
                                // and only the previous title is counted.
                                PrintedColumnsNameAllByteCnt = Global_Variables.FunctionSet.StringByteLength(GetOtherPrintSet1.Rows[i - 1]["Print_Title"].ToString());
                                try
                                { PrintedColumnsNameAllByteCnt += Global_Variables.FunctionSet.StringByteLength(GetOtherPrintSet1.Rows[i - 2]["Print_Title"].ToString()) + 2; }
                                catch { }
                            }
                            catch { }
                        }
                        IsGotoBegin = true;
                    }
                    // Each title gets its own Space_Num of leading spaces. Values that do not
                    // parse give 0.
                    int ColumnsNameCnt = 0;
                    try { ColumnsNameCnt = Convert.ToInt32(GetOtherPrintSet1.Rows[i]["Space_Num"].ToString().Trim()); } catch { }
                    Print_Data = Print_Data + Global_Variables.FunctionSet.CharNum(" ", ColumnsNameCnt) + GetOtherPrintSet1.Rows[i]["Print_Title"].ToString();
                }
                // Without_Table_Columns_Print_Order collects every body record into one string,
                // and After_Table_Columns_Print_Order later holds that string.
                // Without_Table_Columns_Print_Order_Last collects the footer.
                Without_Table_Columns_Print_Order = "";
                After_Table_Columns_Print_Order = new List<string>();
                Without_Table_Columns_Print_Order_Last = "";
                LastPrintColumns_Name = "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr";
                /* 銷貨明細 */
                for (int i = 0; i < Print_Table_Body.Rows.Count; i++)
                {
                    #region
                    // A body row is printed only when no key column is set or its key cell is
                    // non-blank. Rows with a blank key still count toward the record total in the
                    // footer.
                    if (Print_Body_KeyColumn == "" || Print_Table_Body.Rows[i][Print_Body_KeyColumn].ToString().Trim() != "")
                    {
                        // Each record starts on a new line with the row-index sentinel reset.
                        // Last_ColumnsByteCnt of -1 means the previous field was not wrapped.
                        // RowChangeCnt counts how many times Row_Index changed inside this record.
                        LastPrintColumns_Name = "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr";
                        Without_Table_Columns_Print_Order += "\n";
                        int Last_ColumnsByteCnt = -1;
                        int RowChangeCnt = 0;
                        for (int j = 0; j < GetOtherPrintSet1.Rows.Count; j++)
                        {
                            if (LastPrintColumns_Name == "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr") { LastPrintColumns_Name = GetOtherPrintSet1.Rows[j]["Row_Index"].ToString(); }
                            string Row_Indent = "";
                            // A new Row_Index inside a record starts a new line. When the detail
                            // layout spans more rows, that line is indented by the width measured
                            // from the titles, so its fields sit under the first line's values.
                            if (LastPrintColumns_Name != GetOtherPrintSet1.Rows[j]["Row_Index"].ToString())
                            {
                                LastPrintColumns_Name = GetOtherPrintSet1.Rows[j]["Row_Index"].ToString();
                                Without_Table_Columns_Print_Order += "\n";
                                RowChangeCnt++;
                                try
                                {
                                    if (IsGotoBegin)
                                    { Row_Indent = Global_Variables.FunctionSet.CharNum(" ", PrintedColumnsNameAllByteCnt); }
                                }
                                catch { }
                            }
                            int ColumnsNameCnt = 0;
                            try { ColumnsNameCnt = Convert.ToInt32(GetOtherPrintSet1.Rows[j]["Space_Num"].ToString().Trim()); } catch { }
                            string Columns_Data = "";
                            try
                            {
                                /* 序號 */
                                if (GetOtherPrintSet1.Rows[j]["Print_Title"].ToString().Trim() == "序號")
                                { Columns_Data = (i + 1).ToString(); }
                                else if (GetOtherPrintSet1.Rows[j]["Data_Columns"].ToString().Trim() != "")
                                {
                                    // Body values are mapped through List_Bill_Detail, not
                                    // List_Table. An empty mapping leaves the value empty.
                                    string CategorizeSearch_Data = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, "select Search_ColumnsName from List_Bill_Detail where Bill_Index = '" + Sql_Text(Print_Table_Index) + "' and Columns_Name = '" + Sql_Text(GetOtherPrintSet1.Rows[j]["Data_Columns"].ToString()) + "';", false, 60, false, true).ToString();
                                    if (CategorizeSearch_Data == null)
                                    { CategorizeSearch_Data = ""; }
                                    if (CategorizeSearch_Data != "")
                                    { Columns_Data = Print_Table_Body.Rows[i][CategorizeSearch_Data].ToString(); }
                                }
                            }
                            catch { }
                            /* 搜索金額數據 有幾位小數點 */
                            try
                            {
                                if (GetOtherPrintSet1.Rows[j]["Decimal_Num"].ToString().Trim() != "")
                                {
                                    Columns_Data = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Columns_Data), Convert.ToInt32(GetOtherPrintSet1.Rows[j]["Decimal_Num"].ToString().Trim())).ToString();
                                }
                                else
                                { Columns_Data = Global_Variables.FunctionSet.DecmailToString(Columns_Data.ToString()); }
                            }
                            catch
                            { Columns_Data = Global_Variables.FunctionSet.DecmailToString(Columns_Data.ToString()); }
                            // Short values are right-padded to 4 characters. Values of 5 or 6
                            // characters borrow from their own leading spaces so later columns
                            // stay in place. Example: "12" becomes "12  ". "123.45" with Space_Num
                            // 3 keeps 1 leading space. Lengths of 4 or 7 and more are left alone.
                            if (Columns_Data.Length < 4)
                            { Columns_Data += Global_Variables.FunctionSet.CharNum(" ", 4 - Columns_Data.Length); }
                            else if (Columns_Data.Length == 5 || Columns_Data.Length == 6)
                            { ColumnsNameCnt -= Columns_Data.Length - 4; }
                            /* 歸戶欄位 依照欄位寬度切割 */
                            if (GetOtherPrintSet1.Rows[j]["Print_Kind"].ToString().Trim() == "歸戶單據數據" && !IsGotoBegin)
                            {
                                // The continuation indent starts with this field's Space_Num
                                // spaces. It then adds the title and Space_Num spaces of each
                                // earlier field, walking back from j - 1 down to index 1; row 0 is
                                // not included.
                                string Without_Table_Columns_Print_Last = Global_Variables.FunctionSet.CharNum(" ", Convert.ToInt32(GetOtherPrintSet1.Rows[j]["Space_Num"].ToString().Trim()));
                                string Without_Table_Columns_Print_Now;
                                int Print_Data_BillCnt;
                                int Print_Data_BillCnt1;
                                List<string> tmpString;
                                string tmpString1;
                                if (j > 0)
                                {
                                    int omega1 = j - 1;
                                    while (omega1 > 0)
                                    {
                                        Without_Table_Columns_Print_Last += GetOtherPrintSet1.Rows[omega1]["Print_Title"].ToString();
                                        Without_Table_Columns_Print_Last += Global_Variables.FunctionSet.CharNum(" ", Convert.ToInt32(GetOtherPrintSet1.Rows[omega1]["Space_Num"].ToString().Trim()));
                                        omega1--;
                                    }
                                }
                                // The column width is this field's title plus the next field's
                                // Space_Num spaces. When this is the last field, Rows[j + 1]
                                // throws and one full-width space is used instead.
                                Without_Table_Columns_Print_Now = GetOtherPrintSet1.Rows[j]["Print_Title"].ToString();
                                try
                                { Without_Table_Columns_Print_Now += Global_Variables.FunctionSet.CharNum(" ", Convert.ToInt32(GetOtherPrintSet1.Rows[j + 1]["Space_Num"].ToString().Trim())); }
                                catch
                                { Without_Table_Columns_Print_Now += "　"; }
                                // Print_Data_BillCnt is the indent for continuation lines.
                                // Print_Data_BillCnt1 is the chunk width in bytes: the column
                                // width less 2.
                                Print_Data_BillCnt = Global_Variables.FunctionSet.StringByteLength(Without_Table_Columns_Print_Last);
                                Print_Data_BillCnt1 = Global_Variables.FunctionSet.StringByteLength(Without_Table_Columns_Print_Now) - 2;
                                tmpString = new List<string>();
                                tmpString1 = "";
                                // A chunk closes only when its byte length equals the width
                                // exactly. A character that jumps past the width keeps the chunk
                                // open, and any remainder becomes the last chunk. Example: if each
                                // character counts one byte and the width is 6, "ABCDEFGH" splits
                                // into "ABCDEF" and "GH".
                                for (int k = 0; k < Columns_Data.Length; k++)
                                {
                                    tmpString1 += Columns_Data[k].ToString();
                                    int tmp = Global_Variables.FunctionSet.StringByteLength(tmpString1);
                                    if (Print_Data_BillCnt1 == tmp)
                                    {
                                        tmpString.Add(tmpString1);
                                        tmpString1 = "";
                                    }
                                }
                                if (tmpString1 != "")
                                { tmpString.Add(tmpString1); }
                                for (int k = 0; k < tmpString.Count; k++)
                                {
                                    // The first chunk sits at the normal field position. Each
                                    // later chunk goes on its own line, indented by
                                    // Print_Data_BillCnt.
                                    if (k == 0)
                                    {
                                        Without_Table_Columns_Print_Order = Without_Table_Columns_Print_Order + Row_Indent + Global_Variables.FunctionSet.CharNum(" ", ColumnsNameCnt) + tmpString[k];
                                        // The starting offset is the indent's byte length plus
                                        // this field's Space_Num. The last chunk then adds the
                                        // width it leaves unused.
                                        Last_ColumnsByteCnt = Global_Variables.FunctionSet.StringByteLength(Row_Indent) + Convert.ToInt32(GetOtherPrintSet1.Rows[j]["Space_Num"].ToString().Trim());
                                    }
                                    else
                                    { Without_Table_Columns_Print_Order = Without_Table_Columns_Print_Order + "\n" + Global_Variables.FunctionSet.CharNum(" ", Print_Data_BillCnt) + tmpString[k]; }
                                    /* 紀錄最後一個的長度 讓下一行的字串一致 */
                                    if (k == tmpString.Count - 1)
                                    {
                                        // Example: indent 0, Space_Num 2, width 6 and last chunk
                                        // "GH" (2 bytes) give 2 + 6 - 2 + 2 = 8 spaces before the
                                        // next field.
                                        Last_ColumnsByteCnt += Print_Data_BillCnt1 - Global_Variables.FunctionSet.StringByteLength(tmpString[k]) + 2;
                                    }
                                }
                            }
                            else
                            {
                                // After a wrapped field, the next field is padded by the stored
                                // offset, 6 less on the 3寸条码中文(426) width. Otherwise Row_Indent is
                                // applied while fewer than two row changes have occurred. The
                                // offset is then reset, so only the field right after a wrap is
                                // shifted.
                                if (Last_ColumnsByteCnt > 0)
                                {
                                    if (Global_Variables.Struct_Print_Data.Printer_Width == "3寸条码中文(426)")
                                    { Without_Table_Columns_Print_Order = Without_Table_Columns_Print_Order + Global_Variables.FunctionSet.CharNum(" ", Last_ColumnsByteCnt - 6) + Columns_Data; }
                                    else
                                    { Without_Table_Columns_Print_Order = Without_Table_Columns_Print_Order + Global_Variables.FunctionSet.CharNum(" ", Last_ColumnsByteCnt) + Columns_Data; }
                                }
                                else if (RowChangeCnt < 2)
                                { Without_Table_Columns_Print_Order = Without_Table_Columns_Print_Order + Row_Indent + Global_Variables.FunctionSet.CharNum(" ", ColumnsNameCnt) + Columns_Data; }
                                else
                                { Without_Table_Columns_Print_Order = Without_Table_Columns_Print_Order + Global_Variables.FunctionSet.CharNum(" ", ColumnsNameCnt) + Columns_Data; }
                                /* 變數歸0 */
                                Last_ColumnsByteCnt = -1;
                            }
                        }
                        // The trailer line set by Bluetooth_DataRow_Line follows each record, not
                        // just the last.
                        if (IsSplitMark && print_BillName != "")
                        { Without_Table_Columns_Print_Order = Without_Table_Columns_Print_Order + "\n" + print_BillName; }
                    }
                    #endregion
                }
                // The whole body becomes one list entry, so the list holds at most one string. It
                // is non-empty whenever at least one body row passed the key check, because each
                // such record adds a newline.
                if (Without_Table_Columns_Print_Order != "")
                {
                    After_Table_Columns_Print_Order.Add(Without_Table_Columns_Print_Order);
                    Without_Table_Columns_Print_Order = "";
                }
                // The footer opens with the same separator used under the header.
                Without_Table_Columns_Print_Order_Last = Without_Table_Columns_Print_Order_Last + "\n" + tmpPrint_Data_Split_Mark + "\n";
                LastPrintColumns_Name = "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr";
                /* 結尾內文 */
                for (int i = 0; i < GetOtherPrintSetBCDName.Rows.Count; i++)
                {
                    #region
                    string Columns_Data = "";
                    int ColumnsNameCnt;
                    try
                    {
                        /* 單據張數 */
                        if (GetOtherPrintSetBCDName.Rows[i]["Print_Title"].ToString().Contains("單據張數"))
                        { Columns_Data = Print_Table_Body.Rows.Count.ToString(); }
                        else if (GetOtherPrintSetBCDName.Rows[i]["Data_Columns"].ToString().Trim() != "")
                        {
                            /* 印表日期 */
                            if (GetOtherPrintSetBCDName.Rows[i]["Data_Columns"].ToString().Trim() == "印表日期")
                            { Columns_Data = System.DateTime.Now.ToString("yyyy-MM-dd"); }
                            /* 印表時間 */
                            else if (GetOtherPrintSetBCDName.Rows[i]["Data_Columns"].ToString().Trim() == "印表時間")
                            { Columns_Data = System.DateTime.Now.ToString("HH:mm:ss"); }
                            /* 歸戶金額加總 */
                            else if (Convert.ToBoolean(GetOtherPrintSetBCDName.Rows[i]["IsSum"]))
                            {
                                string tmp_Search_Column_Name = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, "select Search_ColumnsName from List_Bill_Detail where Bill_Index = '" + Sql_Text(Print_Table_Index) + "' and Columns_Name = '" + Sql_Text(GetOtherPrintSetBCDName.Rows[i]["Data_Columns"].ToString()) + "';", false, 60, false, true).ToString();
                                if (tmp_Search_Column_Name == null)
                                { tmp_Search_Column_Name = ""; }
                                if (tmp_Search_Column_Name != "")
                                {
                                    double Math_Bill_Detail = 0;
                                    for (int j = 0; j < Print_Table_Body.Rows.Count; j++)
                                    {
                                        try
                                        { Math_Bill_Detail += Convert.ToDouble(Print_Table_Body.Rows[j][tmp_Search_Column_Name]); } catch { }
                                    }
                                    // The sum is first formatted by DecmailToString. Then, when
                                    // Decimal_Num is non-empty, it is rounded and zero-padded.
                                    // Here a Decimal_Num of "0" also rounds, unlike the header
                                    // branch.
                                    Columns_Data = Global_Variables.FunctionSet.DecmailToString(Math_Bill_Detail.ToString());
                                    /* 歸戶金額轉換成格式化 */
                                    try
                                    {
                                        if (GetOtherPrintSetBCDName.Rows[i]["Decimal_Num"].ToString().Trim() != "")
                                        {
                                            Columns_Data = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Columns_Data), Convert.ToInt32(GetOtherPrintSetBCDName.Rows[i]["Decimal_Num"].ToString().Trim())).ToString();
                                            Columns_Data = Global_Variables.FunctionSet.Double_Zero(Columns_Data, Convert.ToInt32(GetOtherPrintSetBCDName.Rows[i]["Decimal_Num"].ToString().Trim()));
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                // Non-sum footer fields read from the first head row through
                                // List_Table, as the header does.
                                string tmp_Search_Column_Name = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, "select Search_ColumnsName from List_Table where Table_Index = '" + Sql_Text(Print_Table_Index) + "' and Columns_Name = '" + Sql_Text(GetOtherPrintSetBCDName.Rows[i]["Data_Columns"].ToString()) + "';", false, 60, false, true).ToString();
                                if (tmp_Search_Column_Name == null)
                                { tmp_Search_Column_Name = ""; }
                                if (tmp_Search_Column_Name != "")
                                {
                                    Columns_Data = Print_Table_Head.Rows[0][tmp_Search_Column_Name].ToString();
                                    try
                                    {
                                        // Numeric values are rounded and padded when Decimal_Num
                                        // is non-empty and not "0"; otherwise they go through
                                        // DecmailToString. Text that is not numeric prints
                                        // unchanged.
                                        if (Global_Variables.FunctionSet.IsNumberic(Columns_Data))
                                        {
                                            if (GetOtherPrintSetBCDName.Rows[i]["Decimal_Num"].ToString().Trim() != "" && GetOtherPrintSetBCDName.Rows[i]["Decimal_Num"].ToString().Trim() != "0")
                                            {
                                                Columns_Data = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Columns_Data), Convert.ToInt32(GetOtherPrintSetBCDName.Rows[i]["Decimal_Num"].ToString().Trim())).ToString();
                                                Columns_Data = Global_Variables.FunctionSet.Double_Zero(Columns_Data, Convert.ToInt32(GetOtherPrintSetBCDName.Rows[i]["Decimal_Num"].ToString().Trim()));
                                            }
                                            else
                                            { Columns_Data = Global_Variables.FunctionSet.DecmailToString(Columns_Data); }
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    catch { }
                    // Footer fields follow the header line rule: a new Row_Index starts a new
                    // line, and equal indexes stay on one line.
                    if (LastPrintColumns_Name == "!@~!|~!@~!@5~72r89e2iXnPv^5%#MdfsgsdfvdUs6%^ewragseYa^@^Mr") { LastPrintColumns_Name = GetOtherPrintSetBCDName.Rows[i]["Row_Index"].ToString(); }
                    if (LastPrintColumns_Name != GetOtherPrintSetBCDName.Rows[i]["Row_Index"].ToString())
                    {
                        LastPrintColumns_Name = GetOtherPrintSetBCDName.Rows[i]["Row_Index"].ToString();
                        Without_Table_Columns_Print_Order_Last += "\n";
                    }
                    ColumnsNameCnt = 0;
                    try { ColumnsNameCnt = Convert.ToInt32(GetOtherPrintSetBCDName.Rows[i]["Space_Num"].ToString().Trim()); } catch { }
                    Without_Table_Columns_Print_Order_Last += Global_Variables.FunctionSet.CharNum(" ", ColumnsNameCnt) + GetOtherPrintSetBCDName.Rows[i]["Print_Title"].ToString().Trim() + Columns_Data;
                    #endregion
                }

                #region 字串
                // Ending1 prints whenever it is non-empty. Ending2 and Ending3 also need their
                // IsPrint flags.
                Without_Table_Columns_Print_Order_Last += "\n";
                if (Global_Variables.Struct_Print_Data.Ending1 != "")
                { Without_Table_Columns_Print_Order_Last = Without_Table_Columns_Print_Order_Last + Global_Variables.Struct_Print_Data.Ending1 + "\n"; }
                if (Global_Variables.CommonVariable.IsPrint_Ending2 && Global_Variables.Struct_Print_Data.Ending2 != "")
                { Without_Table_Columns_Print_Order_Last = Without_Table_Columns_Print_Order_Last + Global_Variables.Struct_Print_Data.Ending2 + "\n"; }
                if (Global_Variables.CommonVariable.IsPrint_Ending3 && Global_Variables.Struct_Print_Data.Ending3 != "")
                { Without_Table_Columns_Print_Order_Last = Without_Table_Columns_Print_Order_Last + Global_Variables.Struct_Print_Data.Ending3 + "\n"; }
                /* 結尾空行 */
                try
                {
                    // Printer_GoRowNum adds that many blank lines after the footer. A value that
                    // is blank, "0" or does not parse adds none.
                    if (Global_Variables.Struct_Print_Data.Printer_GoRowNum != "" && Global_Variables.Struct_Print_Data.Printer_GoRowNum != "0")
                    {
                        int GoRowNum = Convert.ToInt32(Global_Variables.Struct_Print_Data.Printer_GoRowNum);
                        for (int i = 0; i < GoRowNum; i++)
                        { Without_Table_Columns_Print_Order_Last += "\n"; }
                    }
                }
                catch { }
                #endregion
                // The copy count comes from Print_Number, with a floor of 1. Example: "0", "-2" or
                // "abc" all give a single copy.
                PrintCount = 1;
                try { PrintCount = Convert.ToInt32(Global_Variables.Struct_Print_Data.Print_Number); } catch { }
                if (PrintCount < 1) { PrintCount = 1; }
                // The in-progress and finished messages go through MessgeError, the same call used
                // for the error cases.
                Global_Variables.FunctionSet.MessgeError(null, null, "标签打印中.", "", "OtherPrintClass", false);
                for (int i = 0; i < PrintCount; i++)
                {
                    // Every copy after the first waits 500 ms before resetting the printer.
                    if (i > 0)
                    { Java.Lang.Thread.Sleep(500); }
                    /* 連線印表機 初始化 */
                    ESC_PrinterReset();
                    // QSRPos holds the title size code. It is reused for the data size further
                    // down.
                    int QSRPos = 0;
                    /* 四六 */
                    if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "QS-581(四六)")
                    {
                        // On the QS-581 path, TitleSize 0, 1 or 2 is passed to QSSetPrintlattice
                        // after line and character spacing are set to 0. Any other value leaves
                        // the lattice as it was.
                        if (Global_Variables.Struct_Print_Data.TitleSize != 0)
                        {
                            try { QSRPos = Convert.ToInt32(Global_Variables.Struct_Print_Data.TitleSize); } catch { }
                        }
                        QSSetLineSapce(0);
                        QSSetCharSapce(0);
                        switch (QSRPos)
                        {
                            case 0: QSSetPrintlattice(0); break;
                            case 1: QSSetPrintlattice(1); break;
                            case 2: QSSetPrintlattice(2); break;
                            default: break;
                        }
                    }
                    else /* 其他皆為爱宝COM */
                    {
                        /* 設定字體大小 */
                        /* 預設大小 */
                        if (Global_Variables.Struct_Print_Data.TitleSize != 0)
                        {
                            // On other printers TitleSize 2 is passed as 0x11, and other values
                            // are passed unchanged.
                            try { QSRPos = Convert.ToInt32(Global_Variables.Struct_Print_Data.TitleSize); } catch { }
                            if (QSRPos == 2)
                            { QSRPos = 0x11; }
                        }
                        if (Global_Variables.Struct_Print_Data.Printer_Width == "3寸条码中文(426)")
                        {
                            // The 3寸条码中文(426) width reparses TitleSize and maps 2 to 0x0C and 1 to
                            // 0x08, overriding the mapping above, and sends it to
                            // ZJSetFontSize_Chinese. Other widths use ESC_Printer_SetFontSize.
                            try { QSRPos = Convert.ToInt32(Global_Variables.Struct_Print_Data.TitleSize); } catch { }
                            if (QSRPos == 2) { QSRPos = 0x0C; }
                            else if (QSRPos == 1) { QSRPos = 0x08; }
                            ZJSetFontSize_Chinese((byte)QSRPos);
                        }
                        else
                        { ESC_Printer_SetFontSize((byte)QSRPos); }
                    }
                    /* 印表標題 */
                    Java.Lang.String tmpTest = new Java.Lang.String("");
                    if (Global_Variables.Struct_Print_Data.Title1 != "")
                    {
                        // 靠左 or an empty position passes 0, 置中 passes 1 and 靠右 passes 2. Any other
                        // text keeps the alignment already in effect.
                        switch (Global_Variables.Struct_Print_Data.SetTitle1_Position)
                        {
                            /* 靠左一般 */
                            case "靠左":
                            case "":
                                ESC_Printer_SetAlign(0);
                                break;
                            /* 置中 */
                            case "置中":
                                ESC_Printer_SetAlign(1);
                                break;
                            /* 靠右 */
                            case "靠右":
                                ESC_Printer_SetAlign(2);
                                break;
                            default: break;
                        }
                        tmpTest = new Java.Lang.String("");
                        // Each piece of text is wrapped in a Java.Lang.String and ends with a
                        // newline before it is drawn.
                        tmpTest = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title1 + "\n");
                        ESC_Printer_DrawText(tmpTest);
                    }
                    /* 印表單號 */
                    if (Global_Variables.Struct_Print_Data.IsPrint_BillName)
                    {
                        // The bill number is always centered. It uses the Print_BillName
                        // parameter, not the print_BillName trailer text.
                        ESC_Printer_SetAlign(1);
                        tmpTest = new Java.Lang.String("");
                        tmpTest = new Java.Lang.String(Print_BillName.Trim() + "\n");
                        ESC_Printer_DrawText(tmpTest);
                    }
                    /* 印表標題 */
                    if (Global_Variables.Struct_Print_Data.Title2 != "")
                    {
                        switch (Global_Variables.Struct_Print_Data.SetTitle2_Position)
                        {
                            /* 靠左一般 */
                            case "靠左":
                            case "":
                                ESC_Printer_SetAlign(0);
                                break;
                            /* 置中 */
                            case "置中":
                                ESC_Printer_SetAlign(1);
                                break;
                            /* 靠右 */
                            case "靠右":
                                ESC_Printer_SetAlign(2);
                                break;
                            default: break;
                        }
                        tmpTest = new Java.Lang.String("");
                        tmpTest = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title2 + "\n");
                        ESC_Printer_DrawText(tmpTest);
                    }
                    // Alignment goes back to 0 before the body, so title alignment does not carry
                    // into the data.
                    ESC_Printer_SetAlign(0);


                    /* 設定字體大小 */
                    /* 預設大小 */
                    QSRPos = 0;
                    // The same size mapping as the title, driven by DataSize instead of TitleSize.
                    if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "QS-581(四六)")
                    {
                        if (Global_Variables.Struct_Print_Data.DataSize != 0)
                        {
                            try { QSRPos = Convert.ToInt32(Global_Variables.Struct_Print_Data.DataSize); } catch { }
                        }
                        QSSetLineSapce(0);
                        QSSetCharSapce(0);
                        switch (QSRPos)
                        {
                            case 0: QSSetPrintlattice(0); break;
                            case 1: QSSetPrintlattice(1); break;
                            case 2: QSSetPrintlattice(2); break;
                            default: break;
                        }
                    }
                    else /* 其他皆為爱宝COM */
                    {
                        if (Global_Variables.Struct_Print_Data.DataSize != 0)
                        {
                            try { QSRPos = Convert.ToInt32(Global_Variables.Struct_Print_Data.DataSize); } catch { }
                            if (QSRPos == 2)
                            { QSRPos = 0x11; }
                        }
                        if (Global_Variables.Struct_Print_Data.Printer_Width == "3寸条码中文(426)")
                        {
                            try { QSRPos = Convert.ToInt32(Global_Variables.Struct_Print_Data.DataSize); } catch { }
                            if (QSRPos == 2) { QSRPos = 0x0C; }
                            else if (QSRPos == 1) { QSRPos = 0x08; }
                            ZJSetFontSize_Chinese((byte)QSRPos);
                        }
                        else
                        { ESC_Printer_SetFontSize((byte)QSRPos); }
                    }
                    /* 表頭及其他 */
                    if (After_Table_Columns_Print_Order.Count == 1)
                    {
                        // With one body entry, the header, body and footer go out in a single draw
                        // call.
                        tmpTest = new Java.Lang.String(Print_Data + After_Table_Columns_Print_Order[0] + Without_Table_Columns_Print_Order_Last);
                        ESC_Printer_DrawText(tmpTest);
                    }
                    else
                    {
                        // With several entries, the header goes with the first, middle entries go
                        // alone, and the footer is attached to the last. An empty list throws at
                        // index 0, and the outer catch returns false.
                        tmpTest = new Java.Lang.String(Print_Data + After_Table_Columns_Print_Order[0]);
                        ESC_Printer_DrawText(tmpTest);
                        /* 表身 */
                        for (int j = 1; j < After_Table_Columns_Print_Order.Count; j++)
                        {
                            if (j == After_Table_Columns_Print_Order.Count - 1)
                            {
                                tmpTest = new Java.Lang.String(After_Table_Columns_Print_Order[j] + Without_Table_Columns_Print_Order_Last);
                                ESC_Printer_DrawText(tmpTest);
                            }
                            else
                            {
                                tmpTest = new Java.Lang.String(After_Table_Columns_Print_Order[j]);
                                ESC_Printer_DrawText(tmpTest);
                            }
                        }
                    }
                    /* 以下為打印完的動作 */
                    /* 打印機是四六 */
                    if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "QS-581(四六)")
                    {
                        // After the text, the QS-581 path calls QSPrintSapceOrEnter(1, 2). Other
                        // printers feed paper with ESC_Printer_PaperOut(100) only when
                        // IsPrint_Ending3 is set.
                        QSPrintSapceOrEnter(1, 2);
                    }
                    /* 打印機是爱宝COM */
                    else
                    {
                        /* 是否打印結尾信息 */
                        if (Global_Variables.CommonVariable.IsPrint_Ending3)
                        { ESC_Printer_PaperOut(100); }
                    }
                    // PostPrintToHost is raised once per copy, with null sender and arguments,
                    // when a handler is attached.
                    if (PostPrintToHost != null)
                    { PostPrintToHost(null, null); }
                    // The 爱宝标签(UWB) print type also calls PrinterCus with the context after every
                    // copy.
                    if (Global_Variables.Struct_Print_Data.PrintType.Trim() == "爱宝标签(UWB)")
                    { PrinterCus(content); }
                }
                // The completion message is logged only after all copies finish without an
                // exception.
                Global_Variables.FunctionSet.MessgeError(null, null, "标签打印完成", "", "OtherPrintClass", false);
                return (true);
            }
            catch
            { return (false); }
        }
        #endregion
    }
}
