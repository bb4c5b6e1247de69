/*
 * Looks up one goods item for the bill screen and gathers everything the screen needs about it
 * into Goods_Select_DataSet. The item is found either by a scanned barcode or serial number, or by
 * goods ID when the caller asks for a code lookup. A barcode may first be rewritten by the barcode
 * rule. In serial-number stock mode, the serial is checked against the bill's serial table and the
 * stock it belongs to is resolved. After the goods row is found, each detail control can add a
 * follow-up table of units, option rows, prices, batches or stock quantity. Every failure becomes
 * an exception caught in one place, and the method returns the collected error text, which is
 * empty on success.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Media;

using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;

using Mono.Data.Sqlite;
using Java.Lang;
using Android.Graphics.Drawables;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// Shared by barcode and code lookups. Besides filling Goods_Select_DataSet, it overwrites
        /// the fields SelectRow, BarCodeReturnValue, Select_SN_Value, _FUnitRate and
        /// Select_IsSelectBarCode, and it may set the selection of Ctrl_D_Stock. UI feedback is
        /// always sent through RunOnUiThread, so the method can be called from a worker thread.
        /// When Is_FastBarcode is set, the result is finished inside this call. Otherwise the found
        /// row is handed to the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// 商品查询(共用)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsSelectBarCode">True=条码查询,false=编码查询</param>
        /// <param name="Select_BarCodeValue">对应查询的条码或编码</param>
        /// <param name="Select_GoodsID">对应查询的商品ID</param>
        /// <param name="Select_GoodsNumber">对应查询的商品数量</param>
        /// <param name="Bill_Select_DataRow"></param>
        /// <returns></returns>
        public string Goods_SelectMessage(Context context, bool IsSelectBarCode, string Select_BarCodeValue, string Select_GoodsID = "", string Select_GoodsNumber = "1", DataRow Bill_Select_DataRow = null)
        {
            // Fast_Select carries the lookup mode, the quantity and the error text to the end of
            // the method. Its Fast_ErrorStr is exactly what gets returned, so it starts as "" to
            // mean success.
            ActivityState Fast_Select = new ActivityState();
            Fast_Select.Activity = this;
            Fast_Select.IsSelectBarCode = IsSelectBarCode;
            Fast_Select.Select_GoodsNumber = Select_GoodsNumber;
            // The lookup mode is copied to a field so code outside this method can tell which kind
            // of lookup produced the current result.
            Select_IsSelectBarCode = Fast_Select.IsSelectBarCode;
            Fast_Select.Fast_ErrorStr = "";
            try
            {
                // Fast_Select_Thread holds the string being searched for and the table that comes
                // back. It is also the object whose UI callbacks (ShowBarcodeError, SelectBarCode)
                // are posted later.
                BarCodeSelectContext Fast_Select_Thread = new BarCodeSelectContext();
                Fast_Select_Thread.ScanState = Fast_Select;

                // The previous lookup's DataSet is thrown away and replaced. As a result, only the
                // tables added in this call are visible in Goods_Select_DataSet afterwards.
                Goods_Select_DataSet.Dispose();
                Goods_Select_DataSet = new DataSet();

                _FUnitRate = 1;
                Select_SN_Value = "";

                // BarCode_String starts as the raw input. The barcode rule below may replace it,
                // but Select_BarCodeValue keeps the original, and the serial-number calls further
                // down use that original value.
                Fast_Select_Thread.BarCode_String = Select_BarCodeValue;

                try
                {
                    // The rule is applied only to a non-empty barcode, only in barcode mode, and
                    // only while isEditing is set. The single & evaluates both operands, and the
                    // result is the same as with &&. A null rule result, or one with an empty
                    // BarCodeValue, leaves the raw input in place.
                    if (Fast_Select_Thread.BarCode_String != "" & Fast_Select_Thread.ScanState.IsSelectBarCode)
                    {
                        if (isEditing)
                        {
                            BarCodeReturnValue = FunctionSet.Bill_BarCodeRule(this, Select_BarCodeValue);

                            if (BarCodeReturnValue != null)
                            {
                                if (BarCodeReturnValue.BarCodeValue != "")
                                {
                                    Fast_Select_Thread.BarCode_String = BarCodeReturnValue.BarCodeValue;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    ((Activity)context).RunOnUiThread(() => { PlayErrorFeedback(); });

                    Fast_Select_Thread.ScanState.Fast_ErrorStr =
                    FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "008") + Select_BarCodeValue + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "009");

                    throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));
                }

                // IsThreadGO is checked at several stages. Whenever it is false, the lookup stops
                // by throwing the same generic exception, which ends up in the outer catch like
                // any other failure.
                if (!IsThreadGO) throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));

                // This empty table is the default result. If no query below replaces it, the row
                // count stays 0 and the not-found path is taken.
                Fast_Select_Thread.BarCode_Table = new DataTable("Select_GoodsMessage");

                // This per-bill login setting decides whether a scanned barcode is treated as a
                // serial tied to a stock location. It is compared against a configured query value
                // just below.
                string EText_Stock_RetrunString = FunctionSet.ReadLoginSetValue(this, BillName + InfoClass_SetValue.Stock_IsCalcuTyp, "").ToString();
                Select_SN_Value = "";

                if (Fast_Select_Thread.ScanState.IsSelectBarCode)
                {
                    if (EText_Stock_RetrunString == FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "010"))
                    {
                        // The stock ID comes from the detail stock control first and falls back to
                        // the bill-header stock control. A control that exists but whose ReturnID
                        // is blank after trimming counts as having no stock.
                        string STockID = "";

                        if (Ctrl_D_Stock != null)
                        {
                            if (Ctrl_D_Stock.ReturnID.Trim() != "")
                            {
                                STockID = Ctrl_D_Stock.ReturnID;
                            }
                        }

                        if (STockID == "")
                        {
                            if (Ctrl_Bill_Stock != null)
                            {
                                if (Ctrl_Bill_Stock.ReturnID.Trim() != "")
                                {
                                    STockID = Ctrl_Bill_Stock.ReturnID;
                                }
                            }
                        }

                        // STockID is passed by ref, so this call can replace the stock chosen
                        // above. The returned SN_Table string is used as a goods ID value. When it
                        // is empty, the serial checks and the serial-based goods query are all
                        // skipped.
                        string SN_Table = SN_ChangeClass.Get_SN_IsStock(null, BillName, Select_BarCodeValue, ref STockID);

                        string Filter_String = "";

                        if (SN_Table != "")
                        {
                            // The filter fragment depends on the goods ID column type. If the type
                            // name matches the configured one (compared case-insensitively),
                            // SN_Table is wrapped in the same fragments used for text values.
                            // Otherwise it is appended bare.
                            if (D_DataTable.Columns[D_GoodsID_ColumnName].DataType.ToString().ToUpper() == FunctionSet.GetQuery("XH_Bill", "Goods_Select", "003").ToUpper())
                            {
                                Filter_String = FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "011") + D_GoodsID_ColumnName +
                                    FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "005") + SN_Table + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "003");
                            }
                            else
                            {
                                Filter_String = FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "011") + D_GoodsID_ColumnName +
                                    FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "012") + SN_Table;
                            }

                            // This is a duplicate check. If SN_Privilege.SN_Table already has a
                            // row whose serial column equals the current barcode and which passes
                            // the goods ID filter, the scan is rejected before any stock work is
                            // done.
                            if (SN_Privilege.SN_Table.Select(SN_Privilege.Sn_SerialNumberColumn + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "005") +
                                Fast_Select_Thread.BarCode_String + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "003") +
                                Filter_String).Length > 0)
                            {
                                RunOnUiThread(() => { Fast_Select_Thread.ShowBarcodeError(); });

                                throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));
                            }
                        }

                        // A stock is required from here on. With no stock from the controls and
                        // none from Get_SN_IsStock, the lookup stops with the not-found feedback.
                        if (STockID == "")
                        {
                            RunOnUiThread(() => { ShowBarcodeNotFound(); });

                            throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));
                        }

                        try
                        {
                            // The detail stock control is filled in only when it exists but has
                            // nothing selected. Any exception in this block is swallowed, so a
                            // failure here leaves the control unselected without stopping the
                            // lookup.
                            if ((Ctrl_D_Stock != null) && (Ctrl_D_Stock.ReturnID.Trim() == ""))
                            {
                                // The option table is loaded only once, when ComBoxDataTable is
                                // still null. After that, the cached rows are reused.
                                if (Ctrl_D_Stock.ComBoxDataTable == null)
                                {
                                    string Ctrls_Sql = User_ChangeClass.Bill_Select_Before_Judge(context, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList,
                                        ref Ctrl_D_Stock, Ctrl_D_Stock.Ctrl_DataRow[SN_Privilege.Auxiliary_SQLColunm].ToString(), false, SelectRow);

                                    Ctrl_D_Stock.ComBoxDataTable = FunctionSet.ExecuteFill(this, Ctrls_Sql);

                                    if (CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string Filter_storeIDString = "";

                                        // This builds the store list from Store_Jurisdiction. The
                                        // first ID is wrapped in fragment 003, and each later ID
                                        // gets fragment 013 in front and 003 after. For example,
                                        // two IDs A and B give 003 A 003 013 B 003.
                                        for (int li = 0; li < CommonVariable.Store_Jurisdiction.Count; li++)
                                        {
                                            if (li == 0)
                                            {
                                                Filter_storeIDString = FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "003") +
                                                    CommonVariable.Store_Jurisdiction[li] + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "003");
                                            }
                                            else
                                            {
                                                Filter_storeIDString += FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "013") +
                                                    CommonVariable.Store_Jurisdiction[li] + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "003");
                                            }
                                        }

                                        // AuxiliaryName_SQLColunm must hold at least two
                                        // comma-separated column names. Part [1] is the display
                                        // column used in this filter and in the item texts, and
                                        // part [0] is the ID column matched against the stock ID.
                                        Ctrl_D_Stock.ComBoxDataTable.DefaultView.RowFilter = FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "014") +
                                            Ctrl_D_Stock.Ctrl_DataRow[SN_Privilege.AuxiliaryName_SQLColunm].ToString().Split(',')[1] +
                                            FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "015") + Filter_storeIDString +
                                            FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "016");

                                        // ToTable turns the filtered view into a new table, so
                                        // later row indexes refer only to the permitted stores.
                                        Ctrl_D_Stock.ComBoxDataTable = Ctrl_D_Stock.ComBoxDataTable.DefaultView.ToTable();
                                    }

                                    // The item array always has one more slot than there are rows,
                                    // and the last slot holds "". For example, 3 rows give 4 items
                                    // with index 3 empty, and 0 rows give the single item "".
                                    Ctrl_D_Stock.ComBox_Items = new string[] { "" };

                                    if (Ctrl_D_Stock.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Ctrl_D_Stock.ComBox_Items = new string[Ctrl_D_Stock.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    for (int li = 0; li < Ctrl_D_Stock.ComBoxDataTable.Rows.Count; li++)
                                    {
                                        Ctrl_D_Stock.ComBox_Items[li] =
                                            Ctrl_D_Stock.ComBoxDataTable.Rows[li][Ctrl_D_Stock.Ctrl_DataRow[SN_Privilege.AuxiliaryName_SQLColunm].ToString().Split(',')[1]].ToString();
                                    }

                                    Ctrl_D_Stock.ComBox_Items[Ctrl_D_Stock.ComBoxDataTable.Rows.Count] = "";
                                }

                                try
                                {
                                    string STR_StockID = "";

                                    if (STockID != "")
                                    {
                                        STR_StockID = STockID;
                                    }
                                    else
                                    {
                                        STR_StockID = SelectRow[Ctrl_D_Stock.Ctrl_DataRow[URate_UnitID].ToString()].ToString();
                                    }

                                    // STR_StockID is compared with each row's ID column, trimmed
                                    // and case-insensitively. The loop does not break, so if
                                    // several rows match, the last one sets ReturnID, ShowText,
                                    // the selected row and the item index.
                                    for (int li = 0; li < Ctrl_D_Stock.ComBoxDataTable.Rows.Count; li++)
                                    {
                                        if (STR_StockID.Trim().ToUpper() ==
                                            Ctrl_D_Stock.ComBoxDataTable.Rows[li][Ctrl_D_Stock.Ctrl_DataRow[
                                            SN_Privilege.AuxiliaryName_SQLColunm].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                        {
                                            Ctrl_D_Stock.ReturnID =
                                               Ctrl_D_Stock.ComBoxDataTable.Rows[li][Ctrl_D_Stock.Ctrl_DataRow[
                                            SN_Privilege.AuxiliaryName_SQLColunm].ToString().Split(',')[0]].ToString();

                                            Ctrl_D_Stock.ShowText =
                                                Ctrl_D_Stock.ComBoxDataTable.Rows[li][Ctrl_D_Stock.Ctrl_DataRow[
                                            SN_Privilege.AuxiliaryName_SQLColunm].ToString().Split(',')[1]].ToString();

                                            Ctrl_D_Stock.Ctrl_SelectDataRow = Ctrl_D_Stock.ComBoxDataTable.Rows[li];
                                            Ctrl_D_Stock.ComBoxItem_Index = li;
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                        catch { }

                        if (SN_Table != "")
                        {
                            // Any non-zero Is_Out is passed as true to Get_GoodsSN_IsAdd. A false
                            // answer from that call means the serial cannot be added, and the
                            // duplicate feedback is shown.
                            bool is_Back = SN_Privilege.Is_Out != 0;

                            if (SN_ChangeClass.Get_GoodsSN_IsAdd(null, BillName, is_Back, SN_Table, STockID, Select_BarCodeValue, SelectRow, D_CtrlList))
                            {
                                // The same duplicate query as before runs again, now after stock
                                // resolution. With Is_FastBarcode set, the error is thrown with a
                                // message built from EText_Barcode.Text. Otherwise the
                                // invalid-barcode feedback is posted and the generic exception is
                                // thrown.
                                if (SN_Privilege.SN_Table.Select(SN_Privilege.Sn_SerialNumberColumn + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "005") +
                                    Fast_Select_Thread.BarCode_String + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "003") +
                                    Filter_String).Length > 0)
                                {
                                    if (Is_FastBarcode)
                                    {
                                        throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "008") + EText_Barcode.Text +
                                        FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "017"));
                                    }

                                    RunOnUiThread(() => { ShowBarcodeInvalid(); });
                                    throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));
                                }
                                else
                                {
                                    // For a valid serial, the goods row is found by goods ID,
                                    // using SN_Table as the value. Select_SN_Value keeps the raw
                                    // scanned serial so later code can attach it to the line.
                                    Fast_Select_Thread.BarCode_Table = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA,
                                        false, D_GoodsID_ColumnName, SN_Privilege.SQL_ColumnType, SN_Table, SN_Privilege.SN_Coding_ColumnName, ref BarCodeReturnValue);

                                    Select_SN_Value = Select_BarCodeValue;
                                }
                            }
                            else
                            {
                                RunOnUiThread(() => { ShowBarcodeDuplicate(); });

                                throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));
                            }
                        }
                        else
                        {
                            // This picks the column the barcode is matched against. The default is
                            // the serial coding column. Unless Is_FastBarcode is set, the settings
                            // IsCheckCoding, IsCheckSN and IsCheckBarCode are tried in that order,
                            // and the first one equal to "1" wins.
                            string SelectType_String = SN_Privilege.SN_Coding_ColumnName;

                            if (Is_FastBarcode == false)
                            {
                                if (FunctionSet.ReadLoginSetValue(this, BillName + InfoClass_SetValue.IsCheckCoding, "").ToString() == "1")
                                {
                                    SelectType_String = FunctionSet.GetQuery("XH_Bill", "Goods_Select", "004");
                                }
                                else
                                {
                                    if (FunctionSet.ReadLoginSetValue(this, BillName + InfoClass_SetValue.IsCheckSN, "").ToString() == "1")
                                    {
                                        SelectType_String = FunctionSet.GetQuery("XH_Bill", "Goods_Select", "005");
                                    }
                                    else
                                    {
                                        if (FunctionSet.ReadLoginSetValue(this, BillName + InfoClass_SetValue.IsCheckBarCode, "").ToString() == "1")
                                        {
                                            SelectType_String = FunctionSet.GetQuery("XH_Bill", "Goods_Select", "006");
                                        }
                                    }
                                }
                            }

                            // An empty barcode skips the query, so the empty default table leads
                            // to the not-found path below.
                            if (Fast_Select_Thread.BarCode_String != "")
                            {
                                // When isInitialized is set and ExtraInfo is non-empty, ExtraInfo
                                // is used as the lookup column with the serial column type.
                                // Otherwise the barcode control's own SQL column and DataType are
                                // used, and the flag passed is true instead of false.
                                if (isInitialized && ExtraInfo != "")
                                {
                                    Fast_Select_Thread.BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, M_CtrlList, CommonVariable.System_IsPDA,
                                        false, ExtraInfo, SN_Privilege.SQL_ColumnType, Fast_Select_Thread.BarCode_String, SelectType_String, ref BarCodeReturnValue);
                                }
                                else
                                {
                                    Fast_Select_Thread.BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, M_CtrlList, CommonVariable.System_IsPDA,
                                        true, Ctrl_D_BarCode.Ctrl_DataRow[SN_Privilege.Auxiliary_SQLColunm].ToString(), Ctrl_D_BarCode.DataType, Fast_Select_Thread.BarCode_String,
                                        SelectType_String, ref BarCodeReturnValue);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Used when the stock setting does not select serial mode. It chooses the
                        // same column, with the same priority and the same two query forms as the
                        // serial branch without a serial, but it does no stock or duplicate
                        // checks.
                        string SelectType_String = SN_Privilege.SN_Coding_ColumnName;

                        if (Is_FastBarcode == false)
                        {
                            if (FunctionSet.ReadLoginSetValue(this, BillName + InfoClass_SetValue.IsCheckCoding, "").ToString() == "1")
                            {
                                SelectType_String = FunctionSet.GetQuery("XH_Bill", "Goods_Select", "004");
                            }
                            else
                            {
                                if (FunctionSet.ReadLoginSetValue(this, BillName + InfoClass_SetValue.IsCheckSN, "").ToString() == "1")
                                {
                                    SelectType_String = FunctionSet.GetQuery("XH_Bill", "Goods_Select", "005");
                                }
                                else
                                {
                                    if (FunctionSet.ReadLoginSetValue(this, BillName + InfoClass_SetValue.IsCheckBarCode, "").ToString() == "1")
                                    {
                                        SelectType_String = FunctionSet.GetQuery("XH_Bill", "Goods_Select", "006");
                                    }
                                }
                            }
                        }

                        if (Fast_Select_Thread.BarCode_String != "")
                        {
                            if (isInitialized && ExtraInfo != "")
                            {
                                Fast_Select_Thread.BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, M_CtrlList, CommonVariable.System_IsPDA,
                                    false, ExtraInfo, SN_Privilege.SQL_ColumnType, Fast_Select_Thread.BarCode_String, SelectType_String, ref BarCodeReturnValue);
                            }
                            else
                            {
                                Fast_Select_Thread.BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, M_CtrlList, CommonVariable.System_IsPDA,
                                    true, Ctrl_D_BarCode.Ctrl_DataRow[SN_Privilege.Auxiliary_SQLColunm].ToString(), Ctrl_D_BarCode.DataType, Fast_Select_Thread.BarCode_String,
                                    SelectType_String, ref BarCodeReturnValue);
                            }
                        }
                    }
                }
                else
                {
                    // A code lookup with no goods ID given uses the ID selected in the goods name
                    // control. Bill_Select_DataRow is passed through to the query unchanged.
                    if (Select_GoodsID == "")
                    {
                        Select_GoodsID = Ctrl_D_GoodsName.ReturnID;
                    }

                    Fast_Select_Thread.BarCode_Table = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false,
                        D_GoodsID_ColumnName, SN_Privilege.SQL_ColumnType, Select_GoodsID, SN_Privilege.SN_Coding_ColumnName, ref BarCodeReturnValue,"", Bill_Select_DataRow);
                }

                // SelectRow is cleared before every reading, so a row left over from an earlier
                // lookup can never count as found.
                SelectRow = null;

                if (Fast_Select_Thread.BarCode_Table != null && Fast_Select_Thread.BarCode_Table.Rows.Count > 0)
                {
                    SelectRow = Fast_Select_Thread.BarCode_Table.Rows[0];
                }
                if (!IsThreadGO) throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));

                // This is a fallback for barcode lookups that found nothing. If the barcode rule
                // returned no barcode but did return a CodeValue, the goods are queried again by
                // that code, using ExtraInfo as the column. The second query replaces
                // BarCode_Table.
                if (Fast_Select_Thread.ScanState.IsSelectBarCode && BarCodeReturnValue != null && SelectRow == null)
                {
                    if (BarCodeReturnValue.BarCodeValue == "" && BarCodeReturnValue.CodeValue != "")
                    {
                        string BarCode_DataRowName = ExtraInfo;

                        Fast_Select_Thread.BarCode_Table = User_ChangeClass.Select_GoodsMessage(null, BillName, M_CtrlList, CommonVariable.System_IsPDA,
                            false, BarCode_DataRowName, SN_Privilege.SQL_ColumnType, BarCodeReturnValue.CodeValue, SN_Privilege.SN_Coding_ColumnName, ref BarCodeReturnValue);
                    }
                }
                // SelectRow is read again after the possible fallback. Only the first row is taken
                // here, even when several rows matched.
                SelectRow = null;

                if (Fast_Select_Thread.BarCode_Table != null && Fast_Select_Thread.BarCode_Table.Rows.Count > 0)
                {
                    SelectRow = Fast_Select_Thread.BarCode_Table.Rows[0];
                }

                if (!IsThreadGO) throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));

                // Nothing was found. The message uses fragment 019 when the query returned an
                // empty table and fragment 020 when it returned null, both wrapped around the
                // searched string.
                if (SelectRow == null)
                {
                    ErrorContext2 Fast_Select_Error = new ErrorContext2();
                    Fast_Select_Error.BarCodeContext = Fast_Select_Thread;

                    Fast_Select_Error.ErrorStr = FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "008") +
                        Fast_Select_Error.BarCodeContext.BarCode_String + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "019");

                    if (Fast_Select_Error.BarCodeContext.BarCode_Table == null)
                    {
                        Fast_Select_Error.ErrorStr = FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "008") +
                        Fast_Select_Error.BarCodeContext.BarCode_String + FunctionSet.GetQuery("XH_Bill", "Bill_SN_Activity", "020");
                    }

                    Fast_Select_Error.BarCodeContext.ScanState.Fast_ErrorStr = Fast_Select_Error.ErrorStr;

                    // When System_IsPDA is false, the SQL Server connection is reset after a
                    // failed lookup.
                    if (!CommonVariable.System_IsPDA) { FunctionSet.ReSet_SqlServer_Connection(); }

                    RunOnUiThread(() => { Fast_Select_Error.PlayErrorFeedback(); });

                    // With Is_FastBarcode set, the not-found text is returned directly. In the
                    // other mode, the generic exception goes to the outer catch, and its message
                    // replaces the text built above.
                    if (Is_FastBarcode)
                    {
                        return Fast_Select_Error.BarCodeContext.ScanState.Fast_ErrorStr;
                    }

                    throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));
                }

                // The goods table is renamed so it always has the same name in the DataSet,
                // whichever query produced it.
                if (Fast_Select_Thread.BarCode_Table != null)
                {
                    Fast_Select_Thread.BarCode_Table.TableName = "Select_GoodsMessage";
                }

                Goods_Select_DataSet.Tables.Add(Fast_Select_Thread.BarCode_Table);
                if (!IsThreadGO) throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));

                //查询价格,库存
                bool IsSelect_Next = true;
                // When the IsBarCodes_Select privilege is on and the search matched more than one
                // row, the follow-up queries are skipped. Goods_Select_DataSet then holds only the
                // goods table.
                if (User_Privilege.IsBarCodes_Select && Fast_Select_Thread.BarCode_Table.Rows.Count > 1)
                {
                    IsSelect_Next = false;
                }

                if (IsSelect_Next)
                {
                    // Each detail control may add one table, named after the control's column plus
                    // a fixed fragment. Which query fills it depends on the control type, and
                    // types not listed below add nothing.
                    for (int li = 0; li < D_CtrlList.Count; li++)
                    {
                        if (!IsThreadGO) throw new System.Exception(FunctionSet.GetQuery("XH_Bill", "Goods_Select", "002"));
                        CtrlMessage CtrlMessageValue = D_CtrlList[li];
                        string ColumnName = CtrlMessageValue.Ctrl_DataRow[URate_UnitID].ToString();
                        DataTable SelectRowTable = new DataTable(ColumnName + FunctionSet.GetQuery("XH_Bill", "Goods_Select", "005"));
                        SelectRowTable.TableName = ColumnName + FunctionSet.GetQuery("XH_Bill", "Goods_Select", "005");

                        switch (CtrlMessageValue.CtrlType.ToString().Trim())
                        {
                            case string SpinnerType when SpinnerType == SN_Privilege.Spinner_ControlName:
                                switch (CtrlMessageValue.ColumnType.ToString().Trim())
                                {
                                    // For a unit spinner, the table is the goods' unit list. For
                                    // any other spinner, options are loaded from the control's
                                    // auxiliary SQL, built against the found row, and a spinner
                                    // whose SQL is blank after trimming is skipped.
                                    case string UnitType when UnitType == SN_Privilege.Spinner_Column_Unit:
                                        SelectRowTable = User_ChangeClass.GoodsUnitList(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        SelectRowTable.TableName = ColumnName + FunctionSet.GetQuery("XH_Bill", "Goods_Select", "005");
                                        Goods_Select_DataSet.Tables.Add(SelectRowTable);
                                        break;
                                    default:
                                        if (CtrlMessageValue.Ctrl_DataRow[SN_Privilege.Auxiliary_SQLColunm].ToString().Trim() == "") { break; }

                                        string Ctrls_Sql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList,
                                            ref CtrlMessageValue, CtrlMessageValue.Ctrl_DataRow[SN_Privilege.Auxiliary_SQLColunm].ToString(), false, SelectRow);

                                        SelectRowTable = FunctionSet.ExecuteFill(this, Ctrls_Sql);
                                        SelectRowTable.TableName = ColumnName + FunctionSet.GetQuery("XH_Bill", "Goods_Select", "005");
                                        Goods_Select_DataSet.Tables.Add(SelectRowTable);
                                        break;
                                }
                                break;
                            case InfoClass_Itme.Ctrl_DControlText:
                                CtrlMessage CtrlDMessageValue = null;
                                if (Ctrl_Bill_Client != null)
                                {
                                    CtrlDMessageValue = Ctrl_Bill_Client;
                                }
                                else if (Ctrl_Bill_Supplier != null)
                                {
                                    CtrlDMessageValue = Ctrl_Bill_Supplier;
                                }

                                CtrlMessage CtrlSMessageValue = null;
                                if (Ctrl_D_Stock != null)
                                {
                                    CtrlSMessageValue = Ctrl_D_Stock;
                                }
                                else if (Ctrl_Bill_Stock != null)
                                {
                                    CtrlSMessageValue = Ctrl_Bill_Stock;
                                }

                                if (Ctrl_Bill_PD_Number != null)
                                {
                                    CtrlSMessageValue = Ctrl_Bill_PD_Number;
                                }

                                string BatchNo = "";
                                if (Ctrl_D_BatchNo != null) { BatchNo = Ctrl_D_BatchNo.ShowText; }
                                string VIPCard = "";
                                if (Ctrl_Bill_VIPCard != null) { VIPCard = Ctrl_Bill_VIPCard.ReturnID; }

                                SelectRowTable = User_ChangeClass.PriceFollow(null, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID,
                                    CtrlDMessageValue, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[URate_UnitID].ToString(),
                                    SelectRow[URate_UnitName].ToString(), Convert.ToDouble(SelectRow[URate_ColumnName]), CtrlSMessageValue,
                                    Fast_Select_Thread.ScanState.IsSelectBarCode, BatchNo, VIPCard, M_CtrlList, D_CtrlList);

                                SelectRowTable.TableName = ColumnName + FunctionSet.GetQuery("XH_Bill", "Goods_Select", "005");
                                Goods_Select_DataSet.Tables.Add(SelectRowTable);
                                break;
                            case InfoClass_Itme.Ctrl_DControlButton:
                                //获得单据批次
                                if (User_ChangeClass.IsBatchonType(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),ref CtrlMessageValue))
                                {
                                    string Bill_StockID = "";

                                    if (Ctrl_Bill_Stock == null && Ctrl_Bill_PD_Number == null)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        if (Ctrl_Bill_Stock != null)
                                        {
                                            Bill_StockID = Ctrl_Bill_Stock.ReturnID;
                                        }

                                        if (Ctrl_Bill_PD_Number != null)
                                        {
                                            Bill_StockID = Ctrl_Bill_PD_Number.ReturnID;
                                        }
                                    }

                                    string Bill_PositionID = "";

                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        Bill_PositionID = Ctrl_D_Stock_Position.ReturnID;
                                    }

                                    SelectRowTable = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                        Bill_StockID, Bill_PositionID, D_DataTable);

                                    SelectRowTable.TableName = ColumnName + FunctionSet.GetQuery("XH_Bill", "Goods_Select", "005");

                                    Goods_Select_DataSet.Tables.Add(SelectRowTable);
                                }
                                break;
                            case InfoClass_Itme.Ctrl_DControlCheckBox:
                                // The stock quantity is read only when the barcode checkbox is
                                // unchecked or IsReadStockNum allows it. There must also be a bill
                                // stock control, and either no detail stock control or a PD number
                                // control.
                                if (CtrlMessageValue.ColumnType.ToString().Trim() == SN_Privilege.Check_ControlName)
                                {
                                    if (!Check_Barcode.Checked || User_ChangeClass.IsReadStockNum(BillName, false))
                                    {
                                        if ((Ctrl_D_Stock == null || Ctrl_Bill_PD_Number != null) && Ctrl_Bill_Stock != null)
                                        {
                                            string Stock_ID = "";

                                            if (Ctrl_Bill_Stock != null)
                                            {
                                                Stock_ID = Ctrl_Bill_Stock.ReturnID;
                                            }

                                            if (Ctrl_Bill_PD_Number != null)
                                            {
                                                Stock_ID = Ctrl_Bill_PD_Number.ReturnID;
                                            }

                                            string Batch_ID = "";

                                            if (Ctrl_D_BatchNo != null)
                                            {
                                                Batch_ID = Ctrl_D_BatchNo.ShowText;
                                            }

                                            string Position_No = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                Position_No = Ctrl_D_Stock_Position.ReturnID;
                                            }

                                            // This table has a single string column, StockNumName,
                                            // and one row with the quantity text returned by
                                            // SelectStockNum. The position ID is passed twice,
                                            // once as Position_No and once as Params_W.
                                            SelectRowTable.Columns.Add(CModulus.StockNumName, typeof(string));

                                            string Params_W = "";

                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                Params_W = Ctrl_D_Stock_Position.ReturnID;
                                            }

                                            string Params_SN = "";
                                            if (Ctrl_D_Auxiliary != null)
                                            {
                                                Params_SN = Ctrl_D_Auxiliary.ReturnID;
                                            }

                                            string SelectStockNum_String = User_ChangeClass.SelectStockNum(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                Batch_ID, Stock_ID, Position_No, 1, "", "", Params_W, Params_SN);

                                            SelectRowTable.Rows.Add(new object[] { SelectStockNum_String });

                                            SelectRowTable.TableName = ColumnName + FunctionSet.GetQuery("XH_Bill", "Goods_Select", "005");

                                            Goods_Select_DataSet.Tables.Add(SelectRowTable);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }

                // With Is_FastBarcode set, the goods line is checked and completed in this call,
                // using the same partner and stock control choice as the price query.
                // Goods_SelectMessageComplete and ReleaseSelectData are passed in as callbacks.
                if (Is_FastBarcode)
                {
                    CtrlMessage CtrlSMessageValue = null;
                    if (Ctrl_Bill_Client != null)
                    {
                        CtrlSMessageValue = Ctrl_Bill_Client;
                    }
                    else if (Ctrl_Bill_Supplier != null)
                    {
                        CtrlSMessageValue = Ctrl_Bill_Supplier;
                    }

                    CtrlMessage CtrlSMessageValue_2 = null;
                    if (Ctrl_D_Stock != null)
                    {
                        CtrlSMessageValue_2 = Ctrl_D_Stock;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        CtrlSMessageValue_2 = Ctrl_Bill_Stock;
                    }

                    if (Ctrl_Bill_PD_Number != null)
                    {
                        CtrlSMessageValue_2 = Ctrl_Bill_PD_Number;
                    }

                    // When SelectGoodsCheck returns false, Goods_SelectMessageComplete is called
                    // here directly with the mode and quantity. An exception it throws is stored
                    // as the returned error text and is not reported through the outer catch.
                    if (!User_ChangeClass.SelectGoodsCheck(this, BillName, "", true, Is_FastBarcode, Fast_Select.IsSelectBarCode, ref SelectRow, D_DataTable, SN_Privilege.SN_Table,
                        CtrlSMessageValue, CtrlSMessageValue_2, Fast_Select.Select_GoodsNumber, Goods_SelectMessageComplete, ReleaseSelectData))
                    {
                        try
                        {
                            Goods_SelectMessageComplete(new object[] { Fast_Select.IsSelectBarCode, Fast_Select.Select_GoodsNumber });
                        }
                        catch (System.Exception ex)
                        {
                            Fast_Select.Fast_ErrorStr = ex.Message;
                        }
                    }
                }
                else
                {
                    // In the other mode, the rest of the work runs on the UI thread through
                    // SelectBarCode. This method does not wait for it, so its return value
                    // reflects only the lookup itself.
                    RunOnUiThread(() => { Fast_Select_Thread.SelectBarCode(); });
                }
            }
            catch (System.Exception ex)
            {
                // Every failure above ends here. The exception message becomes the returned text,
                // and ReportFailure is posted to the UI thread with the same state object.
                ExceptionContext Fast_Select_Exception = new ExceptionContext();
                Fast_Select_Exception.State = Fast_Select;

                System.Exception ee = ex;
                Fast_Select_Exception.Error = ee;
                Fast_Select_Exception.State.Fast_ErrorStr = Fast_Select_Exception.Error.Message;
                RunOnUiThread(() => { Fast_Select_Exception.ReportFailure(); });
            }

            // An empty string means the lookup succeeded. Any other value is the last error
            // message recorded in Fast_Select.
            return Fast_Select.Fast_ErrorStr;
        }
    }
}
