/*
 * Builds a text receipt for the current bill from layout rows in the SQLite print database and
 * hands it to Easern on a background task, in pieces. SP300_Print reads the layout rows for NV_ID
 * three times: all rows for the header block, PrintFlag='1' rows for the goods columns, and
 * PrintFlag_2='1' rows for the footer. Fields take values from dt_Bill's first row, from
 * dt_Print_GoodsData rows, or from $date, $time, $ii and $count placeholders. Layout rows sharing
 * a ColumnNum print on one line, and maxLength sizes the pad before each field. Goods lines are
 * grouped eight to a chunk, and the header, the chunks and the footer are written in that order
 * with pauses between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Content;
using Android.Media;
using Android.Net;
using Android;
using System.Net.Sockets;
using Android.Content.Res;
using Android.Bluetooth;
using Java.Util;
using Newtonsoft.Json;
using System.Threading;
using static Android.Renderscripts.Sampler;
using Android.Provider;
using Android.Hardware;
using static Android.Views.ViewTreeObserver;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Android.Text;
using System.Net.NetworkInformation;
using Android.Preferences;
using static Android.Media.AudioRecord;
using Android.Content.PM;
using Android.Views.InputMethods;
using static Android.InputMethodServices.KeyboardView;
using Java.Net;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace FentaRix
{
    /// <summary>
    /// 蓝牙
    /// </summary>
    public partial class BluetoothChat
    {


        #region 打印
        /// <summary>
        /// SP300打印机
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SP300_Print(string Print_BillName)
        {

            // Returns false without printing in four cases: there is no output stream, the bill or
            // goods table is empty, the layout has no header or goods rows, or anything throws
            // before the send task is scheduled. True only means the job was queued, because the
            // text is sent later on a background task whose outcome never reaches the caller.
            try
            {
                // With no stream there is nothing to write to, so the method returns at once with
                // no toast or message, unlike the data checks below.
                if (outStream == null)
                {
                    return false;
                }
                // Both tables must have rows, because header and footer fields read
                // dt_Bill.Rows[0] and the detail block walks dt_Print_GoodsData.
                if (dt_Bill.Rows.Count == 0 || dt_Print_GoodsData.Rows.Count == 0)
                {
                    Toast.MakeText(content, "没有单据数据！", ToastLength.Short).Show();
                    Global_Variables.FunctionSet.MessgeError(null, null, "错误", "", "确认", false);
                    return false;
                }
                // OrderID ordering makes the output follow the layout order. This query has no
                // flag filter, so every layout row of the bill takes part in the header block.
                DataTable _PrintData = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint,
                    "select * from zw_smallbill_d where UpID=" + NV_ID + " order by OrderID" +
                    ";", false
                    );

                // Rows with PrintFlag='1' supply the goods column captions, and in the detail loop
                // they decide which value each goods column prints.
                DataTable _GoodsPrintData = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint,
     "select * from zw_smallbill_d where UpID=" + NV_ID + " and PrintFlag='1' order by OrderID" +
     ";", false
     );

                // Rows with PrintFlag_2='1' form the footer that follows the goods details. This
                // set may be empty without stopping the print.
                DataTable _PrintData2 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint,
    "select * from zw_smallbill_d where UpID=" + NV_ID + " and PrintFlag_2='1' order by OrderID" +
    ";", false
    );

                // Both flagged sets are subsets of the unfiltered rows for the same UpID, so this
                // test passes only when the layout has no rows at all.
                if (_PrintData.Rows.Count == 0 && _GoodsPrintData.Rows.Count == 0)
                {
                    Toast.MakeText(content, "没有打印数据！", ToastLength.Short).Show();
                    Global_Variables.FunctionSet.MessgeError(null, null, "错误", "", "确认", false);
                    return false;
                }
                // PrintStr collects the header block and the goods caption line, and it is the
                // first text sent.
                string PrintStr = "";

                // The sentinel means no ColumnNum has been seen yet. The first row adopts its own
                // ColumnNum, so the block does not open with an extra line break.
                string _OldColumnNum_Value = "$$3332265";
                // Becomes true once the goods captions span more than one ColumnNum. The detail
                // loop then indents each goods row's continuation lines by LenMax.
                bool Flag = false;

                // Indent width for goods continuation lines, computed in the caption loop.
                int LenMax = 0;


                // Header pass: each layout row adds a caption, which may be followed by a value.
                for (int i = 0; i < _PrintData.Rows.Count; i++)
                {
                    string _NewValue = "";


                    try
                    {
                        // A blank colname_i means the row prints its caption with no value.
                        if (_PrintData.Rows[i]["colname_i"].ToString().Trim() != "")
                        {
                            // The $date and $time placeholders print the current clock instead of
                            // a bill field.
                            if (_PrintData.Rows[i]["colname_i"].ToString().Trim() == "$date")
                            {
                                _NewValue = DateTime.Now.ToString("yyyy-MM-dd");
                            }
                            else if (_PrintData.Rows[i]["colname_i"].ToString().Trim() == "$time")
                            {
                                _NewValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                            }
                            else
                            {
                                // The lookup takes two steps. colname_i names another layout row
                                // by its colName_o, and that row's colName_i is the dt_Bill column
                                // to read. Single quotes are doubled so that a caption containing
                                // an apostrophe stays a literal in the SQL.
                                string _FindColumn = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint,
                                 "select colName_i from zw_smallbill_d where smallBillID=" + NV_ID + " and colName_o='" + _PrintData.Rows[i]["colname_i"].ToString().Replace("'", "''") + "';", false
                                 ).ToString();
                                if (_FindColumn == null) _FindColumn = "";
                                if (_FindColumn != "")
                                {
                                    // Header values always come from the first bill row.
                                    _NewValue =
                                          dt_Bill.Rows[0][_FindColumn].ToString();
                                }


                                try
                                {
                                    // Rounding happens only when the value is numeric and Dec is
                                    // set. The rounded text then goes through Double_Zero with the
                                    // same Dec. If a conversion fails, for example Dec is not an
                                    // integer, the catch keeps the value as it was.
                                    if (Global_Variables.FunctionSet.IsNumberic(_NewValue)
                                        && _PrintData.Rows[i]["Dec"].ToString().Trim() != ""
                                        && _PrintData.Rows[i]["Dec"].ToString().Trim() != "null")
                                    {
                                        _NewValue = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(_NewValue),
                                            Convert.ToInt32(_PrintData.Rows[i]["Dec"].ToString().Trim())).ToString();
                                        _NewValue =
                                            Global_Variables.FunctionSet.Double_Zero(_NewValue,
                                            Convert.ToInt32(_PrintData.Rows[i]["Dec"].ToString().Trim()));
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
                    // maxLength is the count for the pad placed before this field. A blank or
                    // non-integer maxLength leaves the pad at zero.
                    int _LenMax22 = 0;
                    try
                    {
                        _LenMax22 = Convert.ToInt32(_PrintData.Rows[i]["maxLength"].ToString().Trim());
                    }
                    catch
                    {

                    }
                    // The first row fixes the starting line, so its field is appended without a
                    // break.
                    if (_OldColumnNum_Value == "$$3332265")
                    {
                        _OldColumnNum_Value = (_PrintData.Rows[i]["ColumnNum"]).ToString();
                    }
                    try
                    {
                        // Captions containing 备注 reformat a non-empty value as a date, and
                        // captions containing 时间 reformat it as a date and time. A value that is
                        // not a date makes Convert.ToDateTime throw, and the catch keeps the text
                        // unchanged. A caption containing both words ends with the 时间 format.
                        if (_PrintData.Rows[i]["ColName_o"].ToString().Trim().Contains("备注"))
                        {
                            if (_NewValue != "")
                            {
                                _NewValue = Convert.ToDateTime(_NewValue).ToString("yyyy-MM-dd");
                            }
                        }
                        if (_PrintData.Rows[i]["ColName_o"].ToString().Trim().Contains("时间"))
                        {
                            if (_NewValue != "")
                            {
                                _NewValue = Convert.ToDateTime(_NewValue).ToString("yyyy-MM-dd HH:mm");
                            }
                        }

                    }
                    catch
                    {

                    }

                    // A change of ColumnNum starts a new line. For example, ColumnNum values 1, 1,
                    // 2 put the first two fields on one line and the third on the next.
                    if (_OldColumnNum_Value != (_PrintData.Rows[i]["ColumnNum"]).ToString())
                    {
                        PrintStr += "\r\n" + Global_Variables.FunctionSet.CharNum(" ", _LenMax22) + _PrintData.Rows[i]["ColName_o"].ToString().Trim() + _NewValue;
                        _OldColumnNum_Value = (_PrintData.Rows[i]["ColumnNum"]).ToString();
                    }
                    else
                    {
                        PrintStr += Global_Variables.FunctionSet.CharNum(" ", _LenMax22) + _PrintData.Rows[i]["ColName_o"].ToString().Trim() + _NewValue;
                    }

                }
                // The default separator is "--" for width 58 and empty for other widths, until the
                // hook below replaces it.
                string _Separation_Line = "";
                if (Global_Variables.Struct_Print_Data.Printer_Width == "58")
                {
                    _Separation_Line = "--";
                }
                try
                {
                    // Print_BillName is used only by this hook and the data-row hook. Each hook
                    // may replace the value by ref, and if it throws, the default stays.
                    Global_Variables.ISystemClass.Bluetooth_Separation_Line(Print_BillName, ref _Separation_Line);
                }
                catch
                {

                }


                //商品明细前
                bool Flag_HaveFlag = false;
                // This line goes under each goods row. Its length follows the width setting: 1, 6
                // or 10 dashes for 58, 80 or 100. Any other width leaves it empty, which
                // suppresses it unless the hook fills it.
                string _DataRow_Flag = "";
                if (Global_Variables.Struct_Print_Data.Printer_Width == "58")
                {
                    _DataRow_Flag = "-";
                }
                else if (Global_Variables.Struct_Print_Data.Printer_Width == "80")
                {
                    _DataRow_Flag = "------";

                }
                else if (Global_Variables.Struct_Print_Data.Printer_Width == "100")
                {
                    _DataRow_Flag = "----------";
                }
                try
                {
                    // The hook also sets Flag_HaveFlag. That flag starts false, so no per-row line
                    // is printed unless the hook turns it on.
                    Global_Variables.ISystemClass.Bluetooth_DataRow_Line(Print_BillName, ref _DataRow_Flag, ref Flag_HaveFlag);
                }
                catch
                {

                }

                // The separator sits between the header block and the goods captions.
                PrintStr += "\r\n" + _Separation_Line + "\r\n";

                // Resets the sentinel and Flag so the caption pass tracks ColumnNum changes
                // afresh.
                _OldColumnNum_Value = "$$3332265";
                Flag = false;

                // Caption pass: appends each goods caption after its pad. Unlike the header pass,
                // a ColumnNum change adds no line break here. It only records the indent used by
                // the detail rows.
                for (int ii = 0; ii < _GoodsPrintData.Rows.Count; ii++)
                {

                    if (_OldColumnNum_Value == "$$3332265")
                    {

                        _OldColumnNum_Value = (_GoodsPrintData.Rows[ii]["ColumnNum"]).ToString();
                    }
                    if (_OldColumnNum_Value != (_GoodsPrintData.Rows[ii]["ColumnNum"]).ToString())
                    {

                        _OldColumnNum_Value = (_GoodsPrintData.Rows[ii]["ColumnNum"]).ToString();
                        Flag = true;

                        try
                        {
                            // LenMax is the previous caption's length times 1.5, with
                            // Convert.ToInt32 rounding halves to even, plus maxLength adjusted by
                            // band. Example: a 3-character prior caption gives 4.5, which rounds
                            // to 4. With maxLength 3 the result is 4+2=6, and with maxLength 8 it
                            // is 4+4=8. Each later change overwrites LenMax. Index ii-1 is valid
                            // because the first change can only occur at ii 1.
                            LenMax = Convert.ToInt32(Convert.ToDouble(_GoodsPrintData.Rows[ii - 1]["ColName_o"].ToString().Length) * 1.5);
                            if (Convert.ToInt32(_GoodsPrintData.Rows[ii]["maxLength"].ToString().Trim()) <= 2)
                            {
                                LenMax = LenMax + Convert.ToInt32(_GoodsPrintData.Rows[ii]["maxLength"].ToString().Trim());
                            }
                            else if (Convert.ToInt32(_GoodsPrintData.Rows[ii]["maxLength"].ToString().Trim()) <= 4)
                            {
                                LenMax = LenMax + Convert.ToInt32(_GoodsPrintData.Rows[ii]["maxLength"].ToString().Trim()) - 1;
                            }
                            else
                            {
                                LenMax = LenMax + Convert.ToInt32(_GoodsPrintData.Rows[ii]["maxLength"].ToString().Trim()) - 4;
                            }
                        }
                        catch
                        {

                        }


                    }
                    // Same pad rule as in the header: maxLength spaces before the caption, or zero
                    // when maxLength is unusable.
                    int _LenMax22 = 0;
                    try
                    {
                        _LenMax22 = Convert.ToInt32(_GoodsPrintData.Rows[ii]["maxLength"].ToString().Trim());
                    }
                    catch
                    {

                    }
                    PrintStr += Global_Variables.FunctionSet.CharNum(" ", _LenMax22) + _GoodsPrintData.Rows[ii]["ColName_o"].ToString();
                }

                // The #01234567899 marker inside captions or values becomes a line break. This
                // applies only to the header and caption text, not to detail chunks or the footer.
                PrintStr = PrintStr.Replace("#01234567899", "\r\n");

                // _None builds the current detail chunk, _PrintStrs holds finished chunks, and ip
                // counts the goods rows actually printed.
                string _None = "";
                List<string> _PrintStrs = new List<string>();
                string _PrintStr2 = "";
                int ip = 0;

                _OldColumnNum_Value = "$$3332265";
                for (int ik = 0; ik < dt_Print_GoodsData.Rows.Count; ik++)
                {
                    // When colname_GoodsIndex is set, goods rows with a blank value in that column
                    // are skipped. Skipped rows still advance ik but not ip.
                    if (!(colname_GoodsIndex != ""
                        && dt_Print_GoodsData.Rows[ik][colname_GoodsIndex].ToString().Trim() == ""))
                    {
                        _OldColumnNum_Value = "$$3332265";
                        // Each printed goods row starts on a new line. The sentinel is reset for
                        // every row so that the row's own first ColumnNum does not add a second
                        // break.
                        _None += "\r\n";
                        for (int ii = 0; ii < _GoodsPrintData.Rows.Count; ii++)
                        {
                            if (_OldColumnNum_Value == "$$3332265")
                            {
                                _OldColumnNum_Value = (_GoodsPrintData.Rows[ii]["ColumnNum"]).ToString();
                            }
                            string _INumber = "";

                            // Later ColumnNum groups continue the same goods row on a new line.
                            // When the captions spanned several groups, that line is indented by
                            // LenMax.
                            if (_OldColumnNum_Value != (_GoodsPrintData.Rows[ii]["ColumnNum"]).ToString())
                            {
                                _OldColumnNum_Value = (_GoodsPrintData.Rows[ii]["ColumnNum"]).ToString();
                                _None += "\r\n";

                                try
                                {
                                    if (Flag)
                                    {
                                        _INumber = Global_Variables.FunctionSet.CharNum(" ", LenMax);
                                    }
                                }
                                catch
                                {

                                }
                            }
                            // The lead pad for this value comes from maxLength, and it is adjusted
                            // below for 5- and 6-character values.
                            int _IColumnNum = 0;
                            try
                            {
                                _IColumnNum = Convert.ToInt32(_GoodsPrintData.Rows[ii]["maxLength"].ToString().Trim());
                            }
                            catch
                            {

                            }
                            string _IValue = "";
                            try
                            {
                                // The $ii caption prints ik+1, the row's position in
                                // dt_Print_GoodsData. Skipped rows therefore leave gaps: if row 2
                                // is skipped, the printed rows are numbered 1 and 3.
                                if (_GoodsPrintData.Rows[ii]["ColName_o"].ToString().Trim() == "$ii")
                                {
                                    _IValue = (ik + 1).ToString();
                                }
                                else if (_GoodsPrintData.Rows[ii]["colname_i"].ToString().Trim() != "")
                                {
                                    // Same two-step column lookup as the header, but the value
                                    // comes from the current goods row.
                                    string _IColName = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint,
                                        "select colName_i from zw_smallbill_d where smallBillID=" + NV_ID + " and colName_o='" + _GoodsPrintData.Rows[ii]["colname_i"].ToString().Replace("'", "''") + "';", false
                                        ).ToString();
                                    if (_IColName == null) _IColName = "";

                                    if (_IColName != "")
                                    {
                                        _IValue = dt_Print_GoodsData.Rows[ik][_IColName].ToString();
                                    }
                                }


                            }
                            catch
                            {

                            }

                            try
                            {
                                // A set Dec rounds the value, and otherwise DecmailToString
                                // formats it. If rounding fails, for example on text, an empty
                                // value or Dec "null", it falls back to DecmailToString. Unlike
                                // header and footer values, there is no Double_Zero step.
                                if (_GoodsPrintData.Rows[ii]["Dec"].ToString().Trim() != "")
                                {
                                    _IValue = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(_IValue),
                                        Convert.ToInt32(_GoodsPrintData.Rows[ii]["Dec"].ToString().Trim())).ToString();
                                }
                                else
                                {
                                    _IValue = Global_Variables.FunctionSet.DecmailToString(_IValue.ToString());
                                }
                            }
                            catch
                            {
                                _IValue = Global_Variables.FunctionSet.DecmailToString(_IValue.ToString());
                            }

                            // Width normalization: values under 4 characters are padded on the
                            // right to 4. Values of 5 or 6 characters shrink the lead pad by the
                            // excess so they start earlier. Lengths of 4 or 7 and up are left
                            // alone. Example: with maxLength 8, "123.45" gets a lead pad of 6.
                            if (_IValue.Length < 4)
                            {
                                _IValue = _IValue + Global_Variables.FunctionSet.CharNum(" ", 4 - _IValue.Length);
                            }
                            else if (_IValue.Length == 5 || _IValue.Length == 6)
                            {
                                _IColumnNum = _IColumnNum - (_IValue.Length - 4);
                            }
                            try
                            {

                                // Date reformatting runs after the width step, so a reformatted
                                // date does not get the length adjustment.
                                if (_GoodsPrintData.Rows[ii]["ColName_o"].ToString().Trim().Contains("备注") && _IValue != "")
                                {
                                    _IValue = Convert.ToDateTime(_IValue).ToString("yyyy-MM-dd");
                                }
                                if (_GoodsPrintData.Rows[ii]["ColName_o"].ToString().Trim().Contains("时间") && _IValue != "")
                                {
                                    _IValue = Convert.ToDateTime(_IValue).ToString("yyyy-MM-dd HH:mm");
                                }

                            }
                            catch
                            {

                            }
                            // A field is built from the continuation indent (set only on the first
                            // field after a ColumnNum change), then the lead pad, then the value.
                            _None += _INumber + Global_Variables.FunctionSet.CharNum(" ", _IColumnNum) + _IValue;

                        }

                        // Puts the per-row separator under each goods row, but only when the hook
                        // enabled it and the text is non-empty.
                        if (Flag_HaveFlag && _DataRow_Flag != "")
                        {
                            _None += "\r\n" + _DataRow_Flag;
                        }
                        // Every eighth printed row closes the chunk with an extra line break. With
                        // 19 printed rows, chunks close after rows 8 and 16, and the last 3 rows
                        // are flushed below.
                        if ((ip + 1) % 8 == 0)
                        {
                            _None += "\r\n";
                            _PrintStrs.Add(_None);
                            _None = "";
                        }
                        ip++;

                    }
                }
                // Flushes the partial chunk left after the loop, unless the row count was an exact
                // multiple of eight or no row printed.
                if (_None != "")
                {
                    _PrintStrs.Add(_None);
                    _None = "";
                }
                //商品明细后
                _PrintStr2 += "\r\n" + _Separation_Line + "\r\n";

                // Footer pass into _PrintStr2, which already starts with the separator line. It
                // follows the same line and pad rules as the header.
                _OldColumnNum_Value = "$$3332265";
                for (int ii = 0; ii < _PrintData2.Rows.Count; ii++)
                {
                    string _NewValue = "";

                    //保留小数
                    try
                    {
                        // A caption containing $count prints the full row count of
                        // dt_Print_GoodsData, including rows skipped by the index filter. It is
                        // checked before colname_i, so it works even when colname_i is blank.
                        if (_PrintData2.Rows[ii]["ColName_o"].ToString().Contains("$count"))
                        {
                            _NewValue = dt_Print_GoodsData.Rows.Count.ToString();
                        }
                        else if (_PrintData2.Rows[ii]["colname_i"].ToString().Trim() != "")
                        {
                            if (_PrintData2.Rows[ii]["colname_i"].ToString().Trim() == "$date")
                            {
                                _NewValue = DateTime.Now.ToString("yyyy-MM-dd");
                            }
                            else if (_PrintData2.Rows[ii]["colname_i"].ToString().Trim() == "$time")
                            {
                                _NewValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                            }
                            else if (Convert.ToBoolean(_PrintData2.Rows[ii]["Sum"]))
                            {
                                string _FindColumn = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint,
                                      "select colName_i from zw_smallbill_d where smallBillID=" + NV_ID + " and colName_o='" + _PrintData2.Rows[ii]["colname_i"].ToString().Replace("'", "''") + "';", false
                                      ).ToString();
                                if (_FindColumn == null) _FindColumn = "";
                                if (_FindColumn != "")
                                {
                                    double _DoubleSum = 0;
                                    for (int iz = 0; iz < dt_Print_GoodsData.Rows.Count; iz++)
                                    {
                                        try
                                        {
                                            _DoubleSum = _DoubleSum + Convert.ToDouble(dt_Print_GoodsData.Rows[iz][_FindColumn]);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // The total goes through DecmailToString first, then through
                                    // the same Dec rounding and Double_Zero step used in the
                                    // header.
                                    _NewValue = Global_Variables.FunctionSet.DecmailToString(_DoubleSum.ToString());

                                    try
                                    {

                                        if (_PrintData2.Rows[ii]["Dec"].ToString().Trim() != "" && _PrintData2.Rows[ii]["Dec"].ToString().Trim() != "null")
                                        {
                                            _NewValue =
                                                Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(_NewValue),
                                                Convert.ToInt32(_PrintData2.Rows[ii]["Dec"].ToString().Trim())).ToString();
                                            _NewValue =
                                                Global_Variables.FunctionSet.Double_Zero(_NewValue,
                                                Convert.ToInt32(_PrintData2.Rows[ii]["Dec"].ToString().Trim()));
                                        }

                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            else
                            {
                                // Non-sum fields read dt_Bill's first row. Numeric values are
                                // rounded per Dec or formatted by DecmailToString, and text prints
                                // unchanged.
                                string _FindColumn = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint,
                                 "select colName_i from zw_smallbill_d where smallBillID=" + NV_ID + " and colName_o='" + _PrintData2.Rows[ii]["colname_i"].ToString().Replace("'", "''") + "';", false
                                 ).ToString();
                                if (_FindColumn == null) _FindColumn = "";
                                if (_FindColumn != "")
                                {


                                    _NewValue =
                                         dt_Bill.Rows[0][_FindColumn].ToString();

                                    try
                                    {

                                        if (Global_Variables.FunctionSet.IsNumberic(_NewValue))
                                        {
                                            if (_PrintData2.Rows[ii]["Dec"].ToString().Trim() != "" && _PrintData2.Rows[ii]["Dec"].ToString().Trim() != "null")
                                            {
                                                _NewValue =
                                                    Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(_NewValue),
                                                    Convert.ToInt32(_PrintData2.Rows[ii]["Dec"].ToString().Trim())).ToString();
                                                _NewValue =
                                                    Global_Variables.FunctionSet.Double_Zero(_NewValue,
                                                    Convert.ToInt32(_PrintData2.Rows[ii]["Dec"].ToString().Trim()));
                                            }
                                            else
                                            {
                                                _NewValue =
                                                    Global_Variables.FunctionSet.DecmailToString(_NewValue);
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
                    if (_OldColumnNum_Value == "$$3332265")
                    {
                        _OldColumnNum_Value = (_PrintData2.Rows[ii]["ColumnNum"]).ToString();
                    }

                    // A change of ColumnNum starts a new footer line, so fields sharing a
                    // ColumnNum stay on one line.
                    if (_OldColumnNum_Value != (_PrintData2.Rows[ii]["ColumnNum"]).ToString())
                    {
                        _OldColumnNum_Value = (_PrintData2.Rows[ii]["ColumnNum"]).ToString();
                        _PrintStr2 += "\r\n";
                    }
                    int _LenMax22 = 0;
                    try
                    {
                        _LenMax22 = Convert.ToInt32(_PrintData2.Rows[ii]["maxLength"].ToString().Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        if (_PrintData2.Rows[ii]["ColName_o"].ToString().Trim().Contains("备注") && _NewValue != "")
                        {
                            _NewValue = Convert.ToDateTime(_NewValue).ToString("yyyy-MM-dd");
                        }
                        if (_PrintData2.Rows[ii]["ColName_o"].ToString().Trim().Contains("时间") && _NewValue != "")
                        {
                            _NewValue = Convert.ToDateTime(_NewValue).ToString("yyyy-MM-dd HH:mm");
                        }

                    }
                    catch
                    {

                    }
                    _PrintStr2 += Global_Variables.FunctionSet.CharNum(" ", _LenMax22) + _PrintData2.Rows[ii]["ColName_o"].ToString().Trim() + _NewValue;

                }


                // Each non-empty ending line is printed on its own line after the footer fields.
                _PrintStr2 += "\r\n";
                if (Global_Variables.Struct_Print_Data.Ending1 != "")
                {
                    _PrintStr2 += Global_Variables.Struct_Print_Data.Ending1 + "\r\n";
                }
                if (Global_Variables.Struct_Print_Data.Ending2 != "")
                {
                    _PrintStr2 += Global_Variables.Struct_Print_Data.Ending2 + "\r\n";
                }
                if (Global_Variables.Struct_Print_Data.Ending3 != "")
                {
                    _PrintStr2 += Global_Variables.Struct_Print_Data.Ending3 + "\r\n";
                }

                try
                {
                    // Printer_GoRowNum adds that many extra line breaks to the end: "3" gives
                    // three. A value that is not an integer is ignored by the catch.
                    if (Global_Variables.Struct_Print_Data.Printer_GoRowNum != ""
                        && Global_Variables.Struct_Print_Data.Printer_GoRowNum != "null")
                    {
                        for (int i = Convert.ToInt32(Global_Variables.Struct_Print_Data.Printer_GoRowNum), ii = 0; ii < i; ii++)
                        {
                            _PrintStr2 += "\r\n";
                        }
                    }
                }
                catch
                {

                }

                // Print_Number is parsed into Print_Count. It defaults to 1 when unparsable and is
                // clamped to at least 1.
                int Print_Count = 1;
                try
                {
                    Print_Count = Convert.ToInt32(Global_Variables.Struct_Print_Data.Print_Number);
                }
                catch
                {

                }
                if (Print_Count < 1)
                {
                    Print_Count = 1;
                }

                // The printing message is shown before the background send begins.
                Global_Variables.FunctionSet.MessgeError(null, null, "正在打印......", "", "确认", false);


                // Sending runs off the calling thread, and the method returns before any text is
                // written. The order is: header and captions; then each chunk, preceded by a 600
                // ms pause and followed by four line breaks; a 500 ms pause; the footer plus three
                // line breaks; and a final 800 ms wait.
                Task.Factory.StartNew(() =>
                {
                    Easern(PrintStr);
                    foreach (string j in _PrintStrs)
                    {
                        System.Threading.Thread.Sleep(600);

                        Easern(j + "\r\n\r\n\r\n\r\n");
                    }
                    System.Threading.Thread.Sleep(500);
                    Easern(_PrintStr2 + "\r\n\r\n\r\n");

                    System.Threading.Thread.Sleep(800);
                });


                return true;
            }
            catch
            {
                // Any exception while assembling the receipt returns false without a message, and
                // nothing is sent.
                return false;
            }
        }


        #endregion

    }
}
