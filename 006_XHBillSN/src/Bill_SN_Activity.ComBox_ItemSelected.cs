/*
 * Applies a choice made in a drop-down list to whichever header or detail control last opened it,
 * then updates the fields that depend on that choice. ComBox_ItemSelected finds the control from
 * LastKeyControlTag and fills its selected row, return ID and shown text from two columns named in
 * its ComBoxMember setting. It then runs steps keyed on the control's ColumnType: unit changes
 * recompute rate, price, price list and barcode; a gift-promotion entry zeroes price, tax and
 * discount; stock choices reload batches, batch dates and available stock. billHandler is then
 * notified, and header controls go on to M_Ctrl_SetValue. GoToCurrsors moves focus to a control
 * and shows or hides the soft keyboard, and PostToUiThread runs an ActivityScope refresh on an
 * activity's UI thread.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.Provider;
using Android.Speech;
using Android.Util;
using Android.Media;
using Android.Net;
using Android.Bluetooth;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views.InputMethods;

using Java.IO;
using Java.Util;
using Java.Text;
using Java.Util.Regex;

using Mono.Data.Sqlite;

using XH_Bill;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region 过程----级次和明细的所有下拉菜单选中后-作用
        
        /// <summary>
        /// 级次和明细的所有下拉菜单选中后,都要走该过程(Control). 
        /// 2015-01-16 v2.0  
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ComBox_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Some callers pass no event arguments, so the selection is ignored when there is no
            // position to read.
            if (e == null)
            {
                return;
            }
            
            // Everything below runs inside one catch-all. Any failure, including the exception
            // rethrown by the debug checks, ends the handler quietly and leaves any fields already
            // updated as they are.
            try
            {
                // The sign of LastKeyControlTag selects the list. Zero or more is a direct index
                // into the header list M_CtrlList. A negative tag is a detail control stored as
                // -(100 + index).
                int index = LastKeyControlTag;
                List<CtrlMessage> Ctrl_Message;
                CtrlMessage Ctrl;
                if (index >= 0)
                {//代表级次
                    // Ctrl_Message keeps the list that holds Ctrl so it can be passed by ref to
                    // M_Ctrl_SetValue at the end.
                    Ctrl = M_CtrlList[index];
                    Ctrl_Message = M_CtrlList;
                }
                else
                {//代表明细
                    // Decodes a detail tag. For example -103 gives Math.Abs(-103) - 100 = 3, so
                    // D_CtrlList[3] is used.
                    index = Math.Abs(index) - 100;
                    Ctrl = D_CtrlList[index];
                    Ctrl_Message = D_CtrlList;
                }

                // Positions past the last data row stand for an entry with no data row behind it.
                // For example, with 3 rows, position 3 clears the selection instead of reading
                // Rows[3].
                if (e.Position >= Ctrl.ComBoxDataTable.Rows.Count)
                {
                    //被选项赋值为null
                    EditText _Ctrl = (EditText)Ctrl.CtrlName;
                    // With no row, the selection is cleared fully: no selected row, index -1, and
                    // empty ID and text, so later code sees nothing chosen.
                    Ctrl.Ctrl_SelectDataRow = null;
                    Ctrl.ComBoxItem_Index = -1;
                    Ctrl.ReturnID = "";
                    Ctrl.ShowText = "";
                    // The EditText is written only when its text differs, so an unchanged value
                    // does not raise its text-change events. The same pattern is used for every
                    // field below.
                    if (_Ctrl.Text != Ctrl.ShowText)
                    {
                        _Ctrl.Text = Ctrl.ShowText;
                    }
                }
                else
                {
                    // In debug state the control's setting row is checked before use. ComBoxMember
                    // must hold exactly two comma-separated column names, and both must exist in
                    // ComBoxDataTable.
                    if (Global_Variables.IsDebugState)
                    {
                        try
                        {
                            // Ctrl_DataRow is the control's setting row. Name and Description are
                            // read only to build the error messages below.
                            string ShowMember = Ctrl.Ctrl_DataRow["ComBoxMember"].ToString();
                            string Name = Ctrl.Ctrl_DataRow["Name"].ToString();
                            string Description = Ctrl.Ctrl_DataRow["Description"].ToString();

                            // An empty or blank ComBoxMember would leave no column to read, so it
                            // fails first.
                            if (string.IsNullOrWhiteSpace(ShowMember))
                            {
                                Exception exception = new Exception(ResourceStrings.ReadStoredString(11034) + Name + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11050) + Description + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11152));
                                throw exception;
                            }

                            // A value such as "A,B,C" or "A" splits into 3 or 1 parts and is
                            // rejected. Only a pair is accepted.
                            if (ShowMember.Split(new char[] { ',' }).Length != 2)
                            {
                                Exception exception = new Exception(ResourceStrings.ReadStoredString(11034) + Name + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11050) + Description + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11178) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11206) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11238) + ShowMember + ResourceStrings.ReadStoredString(11044));
                                throw exception;
                            }

                            // Part 0 is the return column and must be a column of the list's data
                            // table.
                            if (!Ctrl.ComBoxDataTable.Columns.Contains(ShowMember.Split(new char[] { ',' })[0].ToString()))
                            {
                                Exception exception = new Exception(ResourceStrings.ReadStoredString(11034) + Name + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11050) + Description + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11982) + ShowMember.Split(new char[] { ',' })[0].ToString() + ResourceStrings.ReadStoredString(11044));
                                throw exception;
                            }

                            // Part 1 is the display column and is checked the same way.
                            if (!Ctrl.ComBoxDataTable.Columns.Contains(ShowMember.Split(new char[] { ',' })[1].ToString()))
                            {
                                Exception exception = new Exception(ResourceStrings.ReadStoredString(11034) + Name + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11050) + Description + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + ResourceStrings.ReadStoredString(11982) + ShowMember.Split(new char[] { ',' })[1].ToString() + ResourceStrings.ReadStoredString(11044));
                                throw exception;
                            }
                        }
                        catch (Exception error)
                        {
                            // The problem is shown to the user through MessgeError and then
                            // rethrown. The outer catch absorbs it, so the selection is not
                            // applied.
                            FunctionSet.MessgeError(this, error, error.Message, ResourceStrings.ReadStoredString(2678), BillName + ResourceStrings.ReadStoredString(13242), true);
                            throw new Exception(error.Message, error);
                        }
                    }

                    string S_ShowMember = "";
                    string R_ReturnMember = "";
                    // ComBoxMember is "returnColumn,showColumn". For example, "GoodsID,GoodsName"
                    // shows GoodsName in the box and returns GoodsID as the control's ID.
                    S_ShowMember = Ctrl.Ctrl_DataRow["ComBoxMember"].ToString().Split(new char[] { ',' })[1].ToString();
                    R_ReturnMember = Ctrl.Ctrl_DataRow["ComBoxMember"].ToString().Split(new char[] { ',' })[0].ToString();

                    EditText _Ctrl = (EditText)Ctrl.CtrlName;
                    // The chosen row, its index, its return value and its display value are all
                    // stored on the CtrlMessage. Later steps and billHandler read the selection
                    // from there.
                    Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[e.Position];
                    Ctrl.ComBoxItem_Index = e.Position;
                    Ctrl.ReturnID = Ctrl.Ctrl_SelectDataRow[R_ReturnMember].ToString();
                    Ctrl.ShowText = Ctrl.Ctrl_SelectDataRow[S_ShowMember].ToString();
                    if (_Ctrl.Text != Ctrl.ShowText)
                    {
                        _Ctrl.Text = Ctrl.ShowText;
                    }

                    // Unit change. _FUnitRate still holds the rate of the previously selected unit
                    // here and is replaced only at the end of this block, so the price can be
                    // rescaled from the old unit to the new one.
                    if (Ctrl.ColumnType == "Bill_UnitID_ColumnName")
                    {
                        //2016-11-29 v1.0
                        //单位更改后
                        try
                        {
                            // Called with the old rate before anything is recomputed. Ctrl is
                            // passed by ref, so the call may replace the control used below.
                            User_ChangeClass.Bill_UnitChange_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, _FUnitRate);

                            //更改了单位后,换算率同样也变
                            if (Ctrl_D_UnitRate != null)
                            {
                                EditText _Ctrl_UnitRate = (EditText)Ctrl_D_UnitRate.CtrlName;
                                Ctrl_D_UnitRate.ShowText = Ctrl.Ctrl_SelectDataRow[URate_ColumnName].ToString();
                                Ctrl_D_UnitRate.ReturnID = Ctrl_D_UnitRate.ShowText;
                                if (_Ctrl_UnitRate.Text != Ctrl_D_UnitRate.ShowText)
                                {
                                    _Ctrl_UnitRate.Text = Ctrl_D_UnitRate.ShowText;
                                }
                            }

                            //更改了单位后,需要重新计算单价
                            if (Ctrl_D_Price != null)
                            {
                                EditText _Ctrl_Price = (EditText)Ctrl_D_Price.CtrlName;

                                // The price is rescaled as price × newRate / oldRate, rounded to 2
                                // places with halves away from zero. For example, price 10 at old
                                // rate 1 and new rate 12 gives 120. Price 10 at old rate 12 and
                                // new rate 1 gives 0.833…, shown as 0.83. An empty price box
                                // becomes "0".
                                if (!string.IsNullOrWhiteSpace(_Ctrl_Price.Text))
                                {
                                    Ctrl_D_Price.ShowText = Math.Round(Convert.ToDouble(_Ctrl_Price.Text) * Convert.ToDouble(Ctrl.Ctrl_SelectDataRow[URate_ColumnName]) / this._FUnitRate, 2, MidpointRounding.AwayFromZero).ToString();
                                }
                                else
                                {
                                    Ctrl_D_Price.ShowText = "0";
                                }

                                Ctrl_D_Price.ReturnID = Ctrl_D_Price.ShowText;
                                if (_Ctrl_Price.Text != Ctrl_D_Price.ShowText)
                                {
                                    _Ctrl_Price.Text = Ctrl_D_Price.ShowText;
                                }

                                //价格改变了,就要重新取价目表
                                //取当前往来单位ID
                                try
                                {
                                    CtrlMessage _Ctrl_Bill_Client = null;

                                    // The trading party is the client control when there is one,
                                    // otherwise the supplier control, otherwise null.
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        _Ctrl_Bill_Client = Ctrl_Bill_Client;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        _Ctrl_Bill_Client = Ctrl_Bill_Supplier;
                                    }

                                    //取当前仓库
                                    CtrlMessage _Ctrl_Bill_Stock = null;
                                    // The stock source is the detail stock control first, then the
                                    // header stock control, then Ctrl_Bill_PD_Number.
                                    if (Ctrl_D_Stock != null)
                                    {
                                        _Ctrl_Bill_Stock = Ctrl_D_Stock;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        _Ctrl_Bill_Stock = Ctrl_Bill_Stock;
                                    }
                                    else if (Ctrl_Bill_PD_Number != null)
                                    {
                                        _Ctrl_Bill_Stock = Ctrl_Bill_PD_Number;
                                    }

                                    //取批次号
                                    string _Batch = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        _Batch = Ctrl_D_BatchNo.ShowText;
                                    }

                                    //取会员卡号
                                    string _VIPCardNo = "";
                                    if (Ctrl_Bill_VIPCard != null)
                                    {
                                        _VIPCardNo = Ctrl_Bill_VIPCard.ReturnID;
                                    }

                                    // PriceFollow builds the price-list table from the goods ID of
                                    // the selected goods row and the new unit's ID, name and rate.
                                    // The result replaces the price control's list data.
                                    Ctrl_D_Price.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName,
                                                                                                 M_TableName, M_TableName_CE, D_TableName, D_TableName_CE,
                                                                                                 Bill_TypeID,
                                                                                                 _Ctrl_Bill_Client, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Ctrl.Ctrl_SelectDataRow[URate_UnitID].ToString(), Ctrl.Ctrl_SelectDataRow[URate_UnitName].ToString(), Convert.ToDouble(Ctrl.Ctrl_SelectDataRow[URate_ColumnName])
                                                                                                 , _Ctrl_Bill_Stock, false, _Batch, _VIPCardNo,
                                                                                                 M_CtrlList,
                                                                                                 D_CtrlList);

                                    // The item array always has at least one entry. An empty table
                                    // leaves a single blank item, and otherwise there is one item
                                    // per row.
                                    Ctrl_D_Price.ComBox_Items = new string[1];
                                    Ctrl_D_Price.ComBox_Items[0] = "";

                                    if (Ctrl_D_Price.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Ctrl_D_Price.ComBox_Items = new string[Ctrl_D_Price.ComBoxDataTable.Rows.Count];
                                    }

                                    // Each item's display text comes from the ShowMsg column of
                                    // its row.
                                    for (int i = 0; i < Ctrl_D_Price.ComBoxDataTable.Rows.Count; i++)
                                    {
                                        Ctrl_D_Price.ComBox_Items[i] = Ctrl_D_Price.ComBoxDataTable.Rows[i]["ShowMsg"].ToString();
                                    }
                                }
                                catch
                                {
                                }
                            }

                            //条码号
                            try
                            {
                                // The barcode is updated only when the unit list carries a barcode
                                // column. The value comes from the chosen unit row and is written
                                // to EText_Barcode.
                                if (Ctrl.ComBoxDataTable.Columns.Contains("Bill_MainData_BarCode_ColumnName"))
                                {
                                    Ctrl_D_BarCode.ShowText = Ctrl.Ctrl_SelectDataRow["Bill_MainData_BarCode_ColumnName"].ToString();
                                    if (EText_Barcode.Text != Ctrl_D_BarCode.ShowText)
                                    {
                                        EText_Barcode.Text = Ctrl_D_BarCode.ShowText;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // Runs after the rate, price, price list and barcode have been
                            // updated, while _FUnitRate still holds the old rate.
                            User_ChangeClass.Bill_UnitChange_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, _FUnitRate);
                        }
                        catch { }

                        //赋值换算率
                        try
                        {
                            // Stores the new unit's rate for the next unit change. If the value
                            // cannot be converted, the previous rate stays.
                            _FUnitRate = Convert.ToDouble(Ctrl.Ctrl_SelectDataRow[URate_ColumnName]);
                        }
                        catch { }
                    }

                    // For a goods choice, the text now shown in the box is compared with the
                    // gift-promotion label.
                    if (Ctrl.ColumnType == "Bill_MainData_ColumnName")
                    {
                        //选择的是礼品促销,就把相关价格/税/折扣框设为0
                        try
                        {
                            // When it matches, the detail price, tax and discount are each set to
                            // "0" in both ShowText and ReturnID. This happens only for the
                            // controls that exist.
                            if (((EditText)Ctrl.CtrlName).Text == "礼品促销")
                            {
                                if (Ctrl_D_Price != null)
                                {
                                    EditText _Ctrl_D_Price = (EditText)Ctrl_D_Price.CtrlName;
                                    Ctrl_D_Price.ShowText = "0";
                                    Ctrl_D_Price.ReturnID = "0";
                                    if (_Ctrl_D_Price.Text != Ctrl_D_Price.ShowText)
                                    {
                                        _Ctrl_D_Price.Text = Ctrl_D_Price.ShowText;
                                    }
                                }
                                if (Ctrl_D_Tax != null)
                                {
                                    EditText _Ctrl_D_Tax = (EditText)Ctrl_D_Tax.CtrlName;
                                    Ctrl_D_Tax.ShowText = "0";
                                    Ctrl_D_Tax.ReturnID = "0";
                                    if (_Ctrl_D_Tax.Text != Ctrl_D_Tax.ShowText)
                                    {
                                        _Ctrl_D_Tax.Text = Ctrl_D_Tax.ShowText;
                                    }
                                }
                                if (Ctrl_D_Discount != null)
                                {
                                    EditText _Ctrl_D_Discount = (EditText)Ctrl_D_Discount.CtrlName;
                                    Ctrl_D_Discount.ShowText = "0";
                                    Ctrl_D_Discount.ReturnID = "0";
                                    if (_Ctrl_D_Discount.Text != Ctrl_D_Discount.ShowText)
                                    {
                                        _Ctrl_D_Discount.Text = Ctrl_D_Discount.ShowText;
                                    }
                                }
                                if (IsGifi_Discount_Zore)
                                {
                                    if (Ctrl_D_Discount != null)
                                    {
                                        EditText _Ctrl_D_Discount2 = (EditText)Ctrl_D_Discount.CtrlName;
                                        Ctrl_D_Discount.ShowText = "0";
                                        Ctrl_D_Discount.ReturnID = "0";
                                        if (_Ctrl_D_Discount2.Text != Ctrl_D_Discount.ShowText)
                                        {
                                            _Ctrl_D_Discount2.Text = Ctrl_D_Discount.ShowText;
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // A stock choice on this column type refreshes the available-quantity field
                    // for the selected goods.
                    if (Ctrl.ColumnType == "Bill_Biz_Repos_DeviceID_ColumnName")
                    {
                        //选择了仓库,就自动带入库存量
                        string PositionID = "";
                        // The position ID and batch text are taken only from controls that exist,
                        // and are empty otherwise.
                        if (Ctrl_D_Stock_Position != null)
                        {
                            PositionID = Ctrl_D_Stock_Position.ReturnID;
                        }

                        string Batch = "";
                        if (Ctrl_D_BatchNo != null)
                        {
                            Batch = Ctrl_D_BatchNo.ShowText;
                        }

                        string StockID = "";
                        // The header stock ID is used unless the detail stock control has a
                        // non-empty ID, which then takes precedence.
                        if (Ctrl_Bill_Stock != null)
                        {
                            StockID = Ctrl_Bill_Stock.ReturnID;
                        }
                        if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID != "")
                        {
                            StockID = Ctrl_D_Stock.ReturnID;
                        }

                        // Needs a selected goods row, because the goods ID is read from SelectRow.
                        // The integer 1 and the four empty strings are passed to SelectStockNum as
                        // fixed arguments.
                        if (Ctrl_D_StockNumber != null && SelectRow != null)
                        {
                            Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Batch, StockID, PositionID, 1, "", "", "", "");

                            if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                            {
                                ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                            }
                        }
                    }

                    // The second stock-type branch. It applies to this column type or to the
                    // column type named by stored string 9776.
                    if (Ctrl.ColumnType == "Bill_Biz_Out_DeviceID_ColumnName" || Ctrl.ColumnType == ResourceStrings.ReadStoredString(9776))
                    {
                        //选取仓库后触发的货 / 库位事件 / 批次事件
                        if (billHandler != null)
                        {
                            // The handler runs first and may replace Ctrl through the ref
                            // parameter.
                            billHandler.Bill_StockChange_Last(ref Ctrl);
                        }

                        string Batch = "";
                        if (SelectRow != null)
                        {
                            // BatchPosition stays -1 unless the current batch text is found in the
                            // reloaded batch list. The date fields below use it.
                            int BatchPosition = -1;

                            //取库位ID
                            string PositionID = "";
                            if (Ctrl_D_Stock_Position != null)
                            {
                                PositionID = Ctrl_D_Stock_Position.ReturnID;
                            }

                            //批次处理
                            if (Ctrl_D_BatchNo != null && User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo))
                            {

                                // Batches are looked up for the stock just chosen, which is this
                                // control's own ReturnID.
                                string StockID = "";
                                StockID = Ctrl.ReturnID;

                                // BatchNoFollow rebuilds the batch list for this goods, stock and
                                // position, passing the detail table D_DataTable.
                                Ctrl_D_BatchNo.ComBoxDataTable = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), StockID, PositionID, D_DataTable, "", "", "", "", "");

                                // The array starts with one entry that is never assigned, so an
                                // empty batch table leaves a single unset item. Otherwise there is
                                // one item per row.
                                Ctrl_D_BatchNo.ComBox_Items = new string[1];

                                if (Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                                {
                                    Ctrl_D_BatchNo.ComBox_Items = new string[Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count];
                                }


                                string Batch2 = Ctrl_D_BatchNo.ShowText.Trim();
                                // Each row adds its ShowMsg text. A row whose trimmed Fother value
                                // equals the current batch text records its index, so the last
                                // match wins.
                                for (int i = 0; i < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
                                {
                                    Ctrl_D_BatchNo.ComBox_Items[i] = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ShowMsg"].ToString();

                                    if (!string.IsNullOrWhiteSpace(Batch2) && Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["Fother"].ToString().Trim() == Batch2)
                                    {
                                        BatchPosition = i;
                                    }
                                }

                                // Only read-only batch boxes are adjusted. A batch not found in
                                // the new stock is cleared, and a found one has its list index
                                // pointed at the matching row. Editable boxes keep what the user
                                // typed.
                                if (Ctrl_D_BatchNo.IsReadOnly)
                                {
                                    if (BatchPosition == -1)
                                    {
                                        Ctrl_D_BatchNo.ShowText = "";
                                        Ctrl_D_BatchNo.ReturnID = "";
                                        if (((EditText)Ctrl_D_BatchNo.CtrlName).Text != Ctrl_D_BatchNo.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo.CtrlName).Text = Ctrl_D_BatchNo.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        Ctrl_D_BatchNo.ComBoxItem_Index = BatchPosition;
                                    }
                                }
                            }

                            //生产日期
                            if (Ctrl_D_BatchNo_ProductDate != null && User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ProductDate))
                            {
                                // A read-only production date is cleared when no batch matched.
                                // Otherwise it is copied from the ProductDate column of the
                                // matched batch row.
                                if (Ctrl_D_BatchNo_ProductDate.IsReadOnly)
                                {
                                    if (BatchPosition == -1)
                                    {
                                        Ctrl_D_BatchNo_ProductDate.ShowText = "";
                                        Ctrl_D_BatchNo_ProductDate.ReturnID = "";
                                        if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        // BatchPosition is 0 or more only after Ctrl_D_BatchNo's
                                        // table was reloaded above, so this index is always within
                                        // that table.
                                        Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo.ComBoxDataTable.Rows[BatchPosition]["ProductDate"].ToString();
                                        Ctrl_D_BatchNo_ProductDate.ReturnID = Ctrl_D_BatchNo_ProductDate.ShowText;
                                        if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                        }
                                    }
                                }
                            }

                            //有效期
                            if (Ctrl_D_BatchNo_ValidDate != null && User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ValidDate))
                            {
                                // The validity date follows the same rule, copying the ValidDate
                                // column of the matched row or clearing the field.
                                if (Ctrl_D_BatchNo_ValidDate.IsReadOnly)
                                {
                                    if (BatchPosition == -1)
                                    {
                                        Ctrl_D_BatchNo_ValidDate.ShowText = "";
                                        Ctrl_D_BatchNo_ValidDate.ReturnID = "";
                                        if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        Ctrl_D_BatchNo_ValidDate.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[BatchPosition]["ValidDate"].ToString();
                                        Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                                        if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                        }
                                    }
                                }
                            }

                            // The batch is read after any clearing above, so a batch that did not
                            // match is not passed to the stock count.
                            if (Ctrl_D_BatchNo != null)
                            {
                                Batch = Ctrl_D_BatchNo.ShowText;
                            }

                            //计算可用量
                            if (Ctrl_D_StockNumber != null)
                            {
                                // The available quantity is recalculated for the newly chosen
                                // stock, which is Ctrl.ReturnID, with the position and the batch
                                // after the updates above.
                                Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Batch, Ctrl.ReturnID, PositionID, 1, "", "", "", "");
                                if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                                {
                                    ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                                }
                            }
                        }
                    }

                    // For unit, goods and stock choices, and for three more column types named by
                    // stored strings, the status line shows the quantity already entered for the
                    // selected goods.
                    if (Ctrl.ColumnType == "Bill_UnitID_ColumnName" || Ctrl.ColumnType == "Bill_MainData_ColumnName" || Ctrl.ColumnType == "Bill_Biz_Out_DeviceID_ColumnName" || Ctrl.ColumnType == ResourceStrings.ReadStoredString(9776) || Ctrl.ColumnType == ResourceStrings.ReadStoredString(7780) || Ctrl.ColumnType == ResourceStrings.ReadStoredString(9798) || Ctrl.ColumnType == ResourceStrings.ReadStoredString(9826))
                    {
                        //2017-05-09 v1.0
                        try
                        {
                            //显示当前物品已录入数量
                            if (SelectRow != null)
                            {
                                try
                                {
                                    if (statusTextView != null)
                                    {
                                        // FindGoodsList returns the matching goods row when there
                                        // is one. Its D_Qty_ColumnName value is formatted with
                                        // DecmailToString. With no row, the status shows "0".
                                        DataRow Row = FindGoodsList();
                                        if (Row != null)
                                        {
                                            statusTextView.Text = FunctionSet.DecmailToString(Row[D_Qty_ColumnName].ToString()) + "";
                                        }
                                        else
                                        {
                                            statusTextView.Text = "0";
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (billHandler != null)
                    {
                        // The bool tells the handler whether the changed control is a header
                        // control, meaning it is in M_CtrlList, or a detail control.
                        if (M_CtrlList.Contains(Ctrl) == false)
                        {
                            billHandler.ComBox_Change(this, false, ref Ctrl, ref M_CtrlList, ref D_CtrlList);
                        }
                        else
                        {
                            billHandler.ComBox_Change(this, true, ref Ctrl, ref M_CtrlList, ref D_CtrlList);
                        }
                    }

                    //在下拉菜单项目改变后,开始传递值
                    if (!M_CtrlList.Contains(Ctrl))
                    {
                        // Only header controls go on to M_Ctrl_SetValue for their value assignment
                        // and linked updates. Detail controls stop here.
                        return;
                    }

                    //对下拉框赋值(特定赋值,准备赋值和联动)
                    M_Ctrl_SetValue(Ctrl, ref Ctrl_Message);
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Builds an ActivityScope that holds this activity and the given context, then queues its
        /// RefreshScanState on that context's UI thread. The context must be an Activity. Otherwise
        /// the cast throws, and the exception is absorbed, so nothing runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PostToUiThread(Android.Content.Context e)
        {
            ActivityScope scope = new ActivityScope();
            scope.Owner = this;
            scope.context = e;
            try
            {
                ((Android.App.Activity)scope.context).RunOnUiThread(new Action(scope.RefreshScanState));
            }
            catch { }
        }

        #region 过程-组件获取焦点并切换软键盘

        /// <summary>
        /// 把光标移到指定组件上,并根据需要弹出或隐藏软键盘.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GoToCurrsors(Android.Content.Context context, ref CtrlMessage CurrentCtrl, bool IsShowPrint = true)
        {
            //2017-01-06 手机键盘切换
            if (CurrentCtrl != null && ((EditText)CurrentCtrl.CtrlName).InputType != InputTypes.Null)
            {
                //光标到下一个文本框
                ((EditText)CurrentCtrl.CtrlName).Focusable = true;
                ((EditText)CurrentCtrl.CtrlName).FocusableInTouchMode = true;
                ((EditText)CurrentCtrl.CtrlName).RequestFocus();

                //文本框获取焦点激活软键盘操作
                InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
                // With IsShowPrint set, the keyboard choice depends on the device: the keyboard is
                // forced open or hidden according to CommonVariable.Android_Number_ALL.
                if (IsShowPrint)
                {
                    // The keyboard is forced open when Android_Number_ALL contains any of three
                    // stored strings. Otherwise it is hidden from the focused box's window.
                    if (CommonVariable.Android_Number_ALL.Contains(ResourceStrings.ReadStoredString(14004)) || CommonVariable.Android_Number_ALL.Contains(ResourceStrings.ReadStoredString(14018)) || CommonVariable.Android_Number_ALL.Contains(ResourceStrings.ReadStoredString(14032)))
                    {
                        imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                    }
                    else
                    {
                        imm.HideSoftInputFromWindow(((EditText)CurrentCtrl.CtrlName).WindowToken, 0);
                    }
                }
                else
                {
                    // With IsShowPrint false, the keyboard is always forced open, using
                    // HideSoftInputFlags.None instead of NotAlways.
                    imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                }
            }
        }
        #endregion
    }
}
