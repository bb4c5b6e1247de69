/*
 * Looks up a scanned barcode or a chosen goods ID, fills Goods_Select_DataSet with the matching
 * goods row and per-column option tables, and then either hands the row to the fast-scan check or
 * applies it to the detail controls on the UI thread. Goods_SelectMessage is the main path.
 * Goods_SelectMessageComplete and GoodsSelect_CacelActon are the continue and cancel callbacks
 * passed to User_ChangeClass.SelectGoodsCheck. Btn_Edit_SelectClick builds and shows a pick list
 * for a master or detail control. SelectRow, Goods_Select_DataSet and BarCodeReturnValue are
 * shared fields: the callbacks and later UI code read what Goods_SelectMessage leaves in them.
 * IsThreadGO is polled between steps so that a cancelled scan stops early.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Orientation = Android.Widget.Orientation;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.Linq;
using static Android.Views.View;
using System.Data;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Text.Style;
using Android.Text;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using static FentaRix.Global_Variables;
using Android.Support.V7.App;
using static FentaRix.Struct_Class;
using Com.Tyorikan.Voicerecordingvisualizer;
using Android.Text.Method;
using FentaRix;
namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// Returns "" on success, or the error text of whatever stopped the lookup. Every
        /// exception, including the deliberate cancel and not-found throws, ends in the outer
        /// catch, which reports it on the UI thread and stores its message as the return value.
        /// </summary>
        public string Goods_SelectMessage(Context context, bool IsSelectBarCode, string Select_BarCodeValue,
           string Select_GoodsID = "", string Select_GoodsNumber = "1", DataRow Bill_Select_DataRow = null)
        {
            // Stored in a field so that other members of the partial class can tell whether the
            // current selection came from a barcode scan.
            Select_IsSelectBarCode = IsSelectBarCode;
            string Fast_ErrorStr = "";
            try
            {
                try
                {
                    // Each table is disposed in reverse order, then the collection is cleared, and
                    // then a fresh DataSet replaces the old one. Every step sits in its own empty
                    // catch so that one failing table does not stop the reset.
                    for (int i = Goods_Select_DataSet.Tables.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            Goods_Select_DataSet.Tables[i].Dispose();
                        }
                        catch { }
                    }
                }
                catch { }
                try
                {
                    Goods_Select_DataSet.Tables.Clear();
                }
                catch { }
                Goods_Select_DataSet.Dispose();
                Goods_Select_DataSet = null;
                Goods_Select_DataSet = new DataSet();
                // The unit rate is reset to 1 for every new selection.
                _FUnitRate = 1;
                // 如果是要读取条码规则
                string rulerBarCode = Select_BarCodeValue;
                // The raw scan is kept in Select_BarCodeValue for messages. rulerBarCode becomes
                // the rule-parsed barcode only when the rule returns a non-empty BarCodeValue.
                try
                {
                    // 需要条码规则 而且点击的是读取按钮时 才有条码规则读取
                    if (rulerBarCode != "" && IsSelectBarCode && Is_BarCode_Rule)
                    {
                        // BarCodeReturnValue is a field. It is also passed by ref to later
                        // Select_GoodsMessage calls and tested again after the first lookup, so
                        // its content after this call steers the retry below.
                        BarCodeReturnValue = FentaRix.Global_Variables.FunctionSet.Bill_BarCodeRule(context, Select_BarCodeValue);
                        if (BarCodeReturnValue != null)
                        {
                            // 带结果 取出条码
                            if (BarCodeReturnValue.BarCodeValue != "")
                            {
                                rulerBarCode = BarCodeReturnValue.BarCodeValue;
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    ((Activity)context).RunOnUiThread(() => { FentaRix.Global_Variables.FunctionSet.CloseProcessDialog(); });
                    // This text with the raw barcode is replaced by the thrown message once the
                    // outer catch runs, so the caller receives the message from the throw on the
                    // next line.
                    Fast_ErrorStr = "扫描服务器记录,【" + Select_BarCodeValue + "】条码规则执行解析时异常" + ex.Message;
                    throw new System.Exception("扫描服务器记录,条码规则执行解析时异常" + ex.Message);
                }
                // A cancel is raised as an exception so that it leaves through the same outer
                // catch as real errors. Its message becomes the return value.
                if (IsThreadGO == false)
                {
                    throw new System.Exception("用户主动取消扫描操作");
                }
                // 条码数据集
                //筛选类型为条码类型出现的编号刷选
                string SelectValue = "";
                // 条码数据集
                DataTable BarCode_Table = new DataTable("条码资料");
                // When IsSelectBarCode is true but rulerBarCode is empty, no query runs.
                // BarCode_Table stays the empty table created above, and the not-found branch is
                // taken.
                if (IsSelectBarCode)
                {
                    //筛选类型为条码类型出现的编号刷选
                    SelectValue = "1";
                    // When fast-barcode mode is off, the login settings decide the code type, and
                    // the first setting equal to "是" wins. For example, if only GtinBarCode is
                    // set, SelectValue becomes "2". If none is set, SelectValue stays "1".
                    if (Is_FastBarcode == false)
                    {
                        // 商品条码
                        if (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + "|GoodsBarCode", "") == "是")
                        {
                            SelectValue = "1";
                        }
                        // GTIN码
                        else if (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + "|GtinBarCode", "") == "是")
                        {
                            SelectValue = "2";
                        }
                        // SN码
                        else if (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + "|SnBarCode", "") == "是")
                        {
                            SelectValue = "4";
                        }
                    }
                    if (rulerBarCode != "")
                    {
                        // When both fields are set, the query runs on the column named in
                        // Scan_ColumnName. Otherwise it runs on the column bound to the detail barcode
                        // control, with that control's data type.
                        if (Is_Scan_Column && Scan_ColumnName != "")
                        {
                            BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, this.M_CtrlList, CommonVariable.System_IsPDA, false, Scan_ColumnName, "and", rulerBarCode, SelectValue, ref BarCodeReturnValue);
                        }
                        else
                        {
                            BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, this.M_CtrlList, CommonVariable.System_IsPDA, true, Ctrl_D_BarCode.Ctrl_DataRow["Column_ColumnName"].ToString(), Ctrl_D_BarCode.DataType, rulerBarCode, SelectValue, ref BarCodeReturnValue);
                        }
                    }
                }
                else
                {
                    // With no explicit goods ID, the ID shown in the detail goods-name control is
                    // used. Bill_Select_DataRow is passed through only on this goods-ID path.
                    if (Select_GoodsID == "")
                    {
                        Select_GoodsID = Ctrl_D_GoodsName.ReturnID;
                    }
                    BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, this.M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "and", Select_GoodsID, "1", ref BarCodeReturnValue, "", Bill_Select_DataRow);
                }
                // SelectRow is cleared first so that a failed or empty lookup cannot leave the
                // previous goods row in place.
                this.SelectRow = null;
                if (BarCode_Table != null)
                {
                    if (BarCode_Table.Rows.Count > 0)
                    {
                        this.SelectRow = BarCode_Table.Rows[0];
                    }
                }
                if (IsThreadGO == false)
                {
                    throw new System.Exception("用户主动取消扫描操作");
                }
                //判断使用条码控件的查询条件时  条码规则没信息的情况
                //条码类型是要条码规则配合的  而条码规则解析的数据可能又为""
                if (IsSelectBarCode && BarCodeReturnValue != null && SelectRow == null && BarCodeReturnValue.BarCodeValue == "" && BarCodeReturnValue.CodeValue != "")
                {
                    string ColumnName = Ctrl_D_BarCode.Ctrl_DataRow["Column_ColumnName"].ToString();
                    if (Scan_ColumnName != "")
                    {
                        ColumnName = Scan_ColumnName;
                    }
                    BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, this.M_CtrlList, CommonVariable.System_IsPDA, false, ColumnName, "and", BarCodeReturnValue.CodeValue, "1", ref BarCodeReturnValue);
                    this.SelectRow = null;
                    if (BarCode_Table != null)
                    {
                        if (BarCode_Table.Rows.Count > 0)
                        {
                            this.SelectRow = BarCode_Table.Rows[0];
                        }
                    }
                }
                if (IsThreadGO == false)
                {
                    throw new System.Exception("用户主动取消扫描操作");
                }
                // 条码数据集
                if (SelectRow == null)
                {
                    // A null table means the query result could not be read. An empty table means
                    // no goods matched, and the two cases produce different messages.
                    string Error_Message = "没有查询到条码为【" + rulerBarCode + "】的信息";
                    if (BarCode_Table == null)
                    {
                        Error_Message = "扫描服务器记录,【" + rulerBarCode + "】检索数据集解析异常";
                    }
                    Fast_ErrorStr = Error_Message;
                    // The SQL Server connection is reset only when not on a PDA, before the toast
                    // and the throw.
                    if (CommonVariable.System_IsPDA == false)
                    {
                        FunctionSet.ReSet_SqlServer_Connection();
                    }
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, Error_Message, ToastLength.Short).Show();
                    });
                    throw new System.Exception(Error_Message);
                }
                // When SelectRow is non-null here, BarCode_Table is non-null too, because
                // SelectRow is only ever taken from the current table's rows. The Contains and Add
                // calls below therefore see a real table.
                if (BarCode_Table != null)
                {
                    BarCode_Table.TableName = "条码资料";
                }
                // Any earlier table with the same name is removed first, because
                // DataTableCollection.Add throws on a duplicate name.
                if (Goods_Select_DataSet.Tables.Contains(BarCode_Table.TableName))
                {
                    Goods_Select_DataSet.Tables.Remove(BarCode_Table.TableName);
                }
                Goods_Select_DataSet.Tables.Add(BarCode_Table);
                if (IsThreadGO == false)
                {
                    throw new System.Exception("用户主动取消扫描操作");
                }
                // 表格数据集
                bool IsCkBatAndQty = true;//是否判断已有默认批量库存选择复选框
                // With multi-barcode selection allowed and several matching rows, the per-control
                // option tables are not built. Only the barcode table is stored, and the choice is
                // left to the later selection step.
                if (Bill_Activity.User_Privilege.IsBarCodes_Select && BarCode_Table.Rows.Count > 1)
                {
                    IsCkBatAndQty = false;
                }
                if (IsCkBatAndQty)
                {
                    try
                    {
                        // When an existing bill row is being re-selected, its unit ID, rate and
                        // unit name are copied into SelectRow, so the price and unit lookups below
                        // use that row's unit. The empty catch ignores columns that are missing or
                        // cannot be set.
                        if (Bill_Select_DataRow != null)
                        {
                            SelectRow[URate_UnitID] = Bill_Select_DataRow[URate_UnitID];
                            SelectRow[URate_ColumnName] = Bill_Select_DataRow[URate_ColumnName];
                            SelectRow[URate_UnitName] = Bill_Select_DataRow[URate_UnitName];
                        }
                    }
                    catch { }

                    // Each detail control may add one table named after its column plus "选择数据集". A
                    // later table with the same name replaces an earlier one, and the loop checks
                    // for cancellation on every pass.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        if (IsThreadGO == false)
                        {
                            throw new System.Exception("用户主动取消扫描操作");
                        }
                        CtrlMessage Tmp_Ctrl = D_CtrlList[i];
                        string TableName = Tmp_Ctrl.Ctrl_DataRow["Column_ColumnName"].ToString();
                        DataTable table = new DataTable(TableName + "选择数据集");
                        table.TableName = TableName + "选择数据集";
                        switch (Tmp_Ctrl.CtrlType.ToString().Trim())
                        {
                            case "Label":
                                switch (Tmp_Ctrl.ColumnType.ToString().Trim())
                                {
                                    // 单位
                                    case "Toggle":
                                        {
                                            // Label controls of column type Toggle receive the
                                            // goods' unit list, looked up by the goods ID from
                                            // SelectRow.
                                            table = User_ChangeClass.GoodsUnitList(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                            table.TableName = TableName + "选择数据集";
                                            if (Goods_Select_DataSet.Tables.Contains(table.TableName))
                                            {
                                                Goods_Select_DataSet.Tables.Remove(table.TableName);
                                            }
                                            Goods_Select_DataSet.Tables.Add(table);
                                            break;
                                        }
                                    default:
                                        {
                                            // Other Label controls receive a table only when they
                                            // define built-in values. Those values are turned into
                                            // a query by Bill_Select_Before_Judge against
                                            // SelectRow and run with ExecuteFill.
                                            if (Tmp_Ctrl.Ctrl_DataRow["Column_BuildInValues"].ToString().Trim() != "")
                                            {
                                                string tmp_buildItemValue = User_ChangeClass.Bill_Select_Before_Judge(context, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Tmp_Ctrl, Tmp_Ctrl.Ctrl_DataRow["Column_BuildInValues"].ToString(), false, SelectRow);
                                                table = FunctionSet.ExecuteFill(this, tmp_buildItemValue);
                                                table.TableName = TableName + "选择数据集";
                                                if (Goods_Select_DataSet.Tables.Contains(table.TableName))
                                                {
                                                    Goods_Select_DataSet.Tables.Remove(table.TableName);
                                                }
                                                Goods_Select_DataSet.Tables.Add(table);
                                            }
                                            break;
                                        }
                                }
                                break;
                            case "TextBox":
                                {
                                    //单价  要联动
                                    //控件的外键  联动出新价格出来
                                    // 单价跟随
                                    //CtrlMessage Ctrl_Bill_Client 往来单位 优先客户
                                    CtrlMessage Ctrl_Client = null;
                                    // For the price lookup, the customer control is preferred over
                                    // the supplier control. If neither exists, Ctrl_Client is
                                    // null.
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        Ctrl_Client = Ctrl_Bill_Client;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        Ctrl_Client = Ctrl_Bill_Supplier;
                                    }
                                    //仓库比较杂 条码加的话 有些带仓库 采购退货表格可以加 仓库  用到条码的就这两种不会带到采购入库和销售
                                    // 仓库跟随
                                    CtrlMessage Ctrl_Stock_Temp = null;
                                    // The stock source is picked in order: the detail stock
                                    // control, then the bill stock control, with the PD_Number
                                    // control overriding both when present.
                                    if (Ctrl_D_Stock != null)
                                    {
                                        Ctrl_Stock_Temp = Ctrl_D_Stock;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        Ctrl_Stock_Temp = Ctrl_Bill_Stock;
                                    }
                                    // 库位跟随
                                    if (Ctrl_Bill_PD_Number != null)
                                    {
                                        Ctrl_Stock_Temp = Ctrl_Bill_PD_Number;
                                    }
                                    else
                                    {
                                        // Without PD_Number, a picked stock control with an empty
                                        // ReturnID falls back to the bill stock control. If
                                        // Ctrl_Stock_Temp is null, the access throws, and the
                                        // empty catch leaves it null.
                                        try
                                        {
                                            if (Ctrl_Stock_Temp.ReturnID == "")
                                            {
                                                Ctrl_Stock_Temp = Ctrl_Bill_Stock;
                                            }
                                        }
                                        catch { }
                                    }
                                    // 批次跟随
                                    string BatchNo = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        BatchNo = Ctrl_D_BatchNo.ShowText;
                                    }
                                    // 会员卡跟随
                                    string VipCard = "";
                                    if (Ctrl_Bill_VIPCard != null)
                                    {
                                        VipCard = Ctrl_Bill_VIPCard.ReturnID;
                                    }

                                    table = User_ChangeClass.PriceFollow(context, BillName, this.M_TableName, M_TableName_CE, this.D_TableName, D_TableName_CE,
                                         Bill_TypeID, Ctrl_Client, this.SelectRow,
                                           SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[URate_UnitID].ToString(), SelectRow[URate_UnitName].ToString(),
                                          Convert.ToDouble(SelectRow[URate_ColumnName]), Ctrl_Stock_Temp, IsSelectBarCode, BatchNo, VipCard, M_CtrlList, D_CtrlList);
                                    table.TableName = TableName + "选择数据集";
                                    if (Goods_Select_DataSet.Tables.Contains(table.TableName))
                                    {
                                        Goods_Select_DataSet.Tables.Remove(table.TableName);
                                    }
                                    Goods_Select_DataSet.Tables.Add(table);
                                    break;
                                }
                            case "ComboBox":
                                {

                                    // A batch table is built only for goods that IsBatchonType
                                    // accepts, and only when at least one stock-type control
                                    // exists. Otherwise the ComboBox gets no table.
                                    if (User_ChangeClass.IsBatchonType(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Tmp_Ctrl) == false)
                                    {
                                        break;
                                    }
                                    string Stock_ColumnID = "";
                                    if (Ctrl_Bill_Stock == null && Ctrl_D_Stock == null && Ctrl_Bill_PD_Number == null)
                                    {
                                        break;
                                    }
                                    // Stock ID order: the detail stock ID, then the bill stock ID
                                    // when that is still empty, with PD_Number overriding when
                                    // that control exists. For example, a detail stock with
                                    // ReturnID "" and a bill stock "S1" give "S1".
                                    if (Ctrl_D_Stock != null)
                                    {
                                        Stock_ColumnID = Ctrl_D_Stock.ReturnID;
                                    }
                                    if (Stock_ColumnID == "" && Ctrl_Bill_Stock != null)
                                    {
                                        Stock_ColumnID = Ctrl_Bill_Stock.ReturnID;
                                    }
                                    if (Ctrl_Bill_PD_Number != null)
                                    {
                                        Stock_ColumnID = Ctrl_Bill_PD_Number.ReturnID;
                                    }
                                    // 库位ID
                                    string StockPosition_ColumnID = "";
                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        StockPosition_ColumnID = Ctrl_D_Stock_Position.ReturnID;
                                    }
                                    table = User_ChangeClass.BatchNoFollow(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Stock_ColumnID, StockPosition_ColumnID, D_DataTable);
                                    table.TableName = TableName + "选择数据集";
                                    if (Goods_Select_DataSet.Tables.Contains(table.TableName))
                                    {
                                        Goods_Select_DataSet.Tables.Remove(table.TableName);
                                    }
                                    Goods_Select_DataSet.Tables.Add(table);
                                    break;
                                }
                            case "NumberBox":
                                // The stock quantity is read only for Toggle-type NumberBox
                                // columns, when the barcode checkbox is off or IsReadStockNum
                                // allows it, and only when there is no detail stock control.
                                if (Tmp_Ctrl.ColumnType.ToString().Trim() == "Toggle")
                                {
                                    if (Check_Barcode.Checked == false || User_ChangeClass.IsReadStockNum(BillName, false))
                                    {
                                        if (Ctrl_D_Stock == null)
                                        {
                                            //退货呢
                                            string StockID = "";
                                            if (Ctrl_Bill_Stock != null)
                                            {
                                                StockID = Ctrl_Bill_Stock.ReturnID;
                                            }
                                            if (Ctrl_D_Stock != null)
                                            {
                                                if (Ctrl_D_Stock.ReturnID != "")
                                                {
                                                    StockID = Ctrl_D_Stock.ReturnID;
                                                }
                                            }
                                            string BatchNo = "";
                                            if (Ctrl_D_BatchNo != null)
                                            {
                                                BatchNo = Ctrl_D_BatchNo.ShowText;
                                            }
                                            string StockPosition_ColumnID = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                StockPosition_ColumnID = Ctrl_D_Stock_Position.ReturnID;
                                            }
                                            // The result is a one-column, one-row table holding
                                            // the quantity string returned by SelectStockNum.
                                            table.Columns.Add(Bill_SQL_Public.BarCdoe_Stock_ColumnName, typeof(string));
                                            //商品自由项  比如一个商品有不同规格配置的商品 需要通过辅助属性来区分
                                            string AuxiliaryID = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                AuxiliaryID = Ctrl_D_Stock_Position.ReturnID;
                                            }
                                            string D_Auxiliary_ID = "";
                                            if (Ctrl_D_Auxiliary != null)
                                            {
                                                D_Auxiliary_ID = Ctrl_D_Auxiliary.ReturnID;
                                            }
                                            string StockNum = User_ChangeClass.SelectStockNum(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), BatchNo, StockID, StockPosition_ColumnID, 1, "", "", AuxiliaryID, D_Auxiliary_ID);
                                            table.Rows.Add(new object[] { StockNum });
                                            table.TableName = TableName + "选择数据集";
                                            if (Goods_Select_DataSet.Tables.Contains(table.TableName))
                                            {
                                                Goods_Select_DataSet.Tables.Remove(table.TableName);
                                            }
                                            Goods_Select_DataSet.Tables.Add(table);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
                // In fast-barcode mode the row goes through SelectGoodsCheck, which receives the
                // complete and cancel callbacks. When it returns false, the complete callback is
                // invoked directly, and any exception it raises becomes this method's return
                // value.
                if (this.Is_FastBarcode)
                {
                    CtrlMessage Ctrl_Client2 = null;
                    if (this.Ctrl_Bill_Client != null)
                    {
                        Ctrl_Client2 = this.Ctrl_Bill_Client;
                    }
                    else if (this.Ctrl_Bill_Supplier != null)
                    {
                        Ctrl_Client2 = this.Ctrl_Bill_Supplier;
                    }
                    CtrlMessage Ctrl_Stock_Temp2 = null;
                    if (this.Ctrl_D_Stock != null)
                    {
                        Ctrl_Stock_Temp2 = this.Ctrl_D_Stock;
                    }
                    else if (this.Ctrl_Bill_Stock != null)
                    {
                        Ctrl_Stock_Temp2 = this.Ctrl_Bill_Stock;
                    }
                    if (this.Ctrl_Bill_PD_Number != null)
                    {
                        Ctrl_Stock_Temp2 = this.Ctrl_Bill_PD_Number;
                    }
                    // When IsShowCheckBox is set, an exception from SelectGoodsCheck itself is
                    // reported here with MessgeError. It does not reach the outer catch, so it
                    // does not change the returned string.
                    if (FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox == false)
                    {
                        if (User_ChangeClass.SelectGoodsCheck(context, BillName, "", true, this.Is_FastBarcode, IsSelectBarCode, ref this.SelectRow, this.D_DataTable, null, Ctrl_Client2, Ctrl_Stock_Temp2, Select_GoodsNumber, Goods_SelectMessageComplete, GoodsSelect_CacelActon) == false)
                        {
                            try
                            {
                                Goods_SelectMessageComplete(IsSelectBarCode, Select_GoodsNumber);
                            }
                            catch (System.Exception ex)
                            {
                                Fast_ErrorStr = ex.Message;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            if (User_ChangeClass.SelectGoodsCheck(context, BillName, "", true, this.Is_FastBarcode, IsSelectBarCode, ref this.SelectRow, this.D_DataTable, null, Ctrl_Client2, Ctrl_Stock_Temp2, Select_GoodsNumber, Goods_SelectMessageComplete, GoodsSelect_CacelActon) == false)
                            {
                                try
                                {
                                    Goods_SelectMessageComplete(IsSelectBarCode, Select_GoodsNumber);
                                }
                                catch (System.Exception ex)
                                {
                                    Fast_ErrorStr = ex.Message;
                                }
                            }
                        }
                        catch (System.Exception v)
                        {
                            FunctionSet.MessgeError(context, v, v.Message, "" );
                        }
                    }
                }
                else
                {
                    // In normal mode the row is applied on the UI thread, and this method has
                    // already returned by the time it runs. Errors inside are reported there and
                    // do not affect the return value.
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            Show_ItemInfo();
                            FunctionSet.CloseProcessDialog();
                            //旨在标记点击的此商品数据操作，正在一条条商品进入循环执行
                            this.GoodsOnSelficeClickFlag = true;
                            // 执行点击一行商品
                            if (BarCode_Table.Rows.Count > 0)
                            {
                                
                                User_ChangeClass.Bill_GoodsOnSelfClick(context, BillName, Bill_TypeID, SelectRow, ref M_CtrlList, ref D_CtrlList, this.OperateActionS);
                               
                            }

                        }
                        catch (System.Exception ex)
                        {
                            FunctionSet.MessgeError(context, ex, ex.Message, "单据管理异常:Bill_Activity_19");
                        }
                    });
                }
            }
            catch (System.Exception ex)
            {
                Fast_ErrorStr = ex.Message;
                RunOnUiThread(() =>
                {
                    // 解析异常
                    FunctionSet.MessgeError(context, ex, ex.Message, "扫描【快扫】异常");
                });
            }
            return Fast_ErrorStr;
        }
        #region 物联明细选择后调用的错误处理
        // 物联明细选择后调用的
        public void Goods_SelectMessageComplete(params object[] sender)
        {
            try
            {
                bool IsSelectBarCode = false;
                if (sender.Length > 0)
                {
                    IsSelectBarCode = (bool)sender[0];
                }
                string Select_GoodsNumber = "1";
                if (sender.Length > 1)
                {
                    Select_GoodsNumber = (string)sender[1];
                }
                // The detail controls are cleared with index 1 for a barcode selection and index 2
                // for a goods-ID selection, before the selection is applied again.
                int ControlList_Index = 1;
                if (IsSelectBarCode == false)
                {
                    ControlList_Index = 2;
                }
                if (Is_FastBarcode)
                {
                    //明细的控制清空
                    Clear_D_CtrlListText_Value(false, ControlList_Index);
                    // In fast mode a non-empty error string from Goods_SelectMessage is turned
                    // into an exception. The catch below rethrows it, so the caller in
                    // Goods_SelectMessage can store the message.
                    string Fast_ErrorStr = Goods_SelectMessage(this, IsSelectBarCode, false, Select_GoodsNumber);
                    if (Fast_ErrorStr != "")
                    {
                        throw new System.Exception(Fast_ErrorStr);
                    }
                }
                else
                {
                    // In normal mode both the values and the UI of the detail controls are cleared
                    // before Goods_SelectMessage is called again. Its returned string is ignored,
                    // because errors there are reported on the UI thread.
                    Clear_D_CtrlListText_Value(false, ControlList_Index);
                    Clear_D_CtrlListText_UI(false, ControlList_Index);
                    Goods_SelectMessage(this, IsSelectBarCode, true, Select_GoodsNumber);
                }
            }
            catch (System.Exception ex)
            {
                // In fast mode the error is wrapped and rethrown for the calling code. In normal
                // mode it is shown to the user instead.
                if (Is_FastBarcode)
                {
                    throw new System.Exception(ex.Message, ex);
                }
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "条码未致数据集解析错误", BillName ?? "");
            }
        }
        #endregion
        #region//取消选择事件
        /// <summary>
        /// Cancel callback: it drops the selected row and disposes the selection DataSet. A new
        /// DataSet is only created by the next Goods_SelectMessage call.
        /// </summary>
        void GoodsSelect_CacelActon(params object[] sender)
        {
            try
            {
                SelectRow = null;
                if (Goods_Select_DataSet != null)
                {
                    Goods_Select_DataSet.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "条码未致数据集解析错误", BillName ?? "");
            }
        }
        #endregion
        #region 选择按键
        /// <summary>
        /// Click handler for a select button. The button's Tag encodes which control the button
        /// belongs to.
        /// </summary>
        public virtual void Btn_Edit_SelectClick(object sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            //ComBox_Index 记住选择的是哪个DataGrid行  如果有单元格调用 用正数   没有调用 用负数
            //负数是因为 0 不知道是单元格的 还是上面控制的
            //再给负负得正
            try
            {
                // The soft keyboard is hidden before the pick dialog opens.
                var A_Ctrl = (Button)sender;
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(A_Ctrl.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                // A non-negative tag is an index into M_CtrlList. A negative tag refers to a
                // detail control, offset by 100: for example, tag -103 gives Abs(-103) - 100 = 3,
                // so D_CtrlList[3] is used. ComBox_CtrlIndex keeps the raw signed value for the
                // item-selected handler.
                int ComBox_Index = System.Convert.ToInt16(A_Ctrl.Tag);
                ComBox_CtrlIndex = ComBox_Index;
                CtrlMessage Ctrl_Tmp;
                if (ComBox_Index >= 0)
                {
                    Ctrl_Tmp = M_CtrlList[ComBox_Index];
                }
                else
                {
                    ComBox_Index = System.Math.Abs(ComBox_Index) - 100;
                    Ctrl_Tmp = D_CtrlList[ComBox_Index];
                }
                //内置值 数据集 构成
                string Tmp_Value = User_ChangeClass.Bill_Select_Before_Judge(null, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Tmp, Ctrl_Tmp.Ctrl_DataRow["Column_BuildInValues"].ToString(), false, SelectRow);

                try
                {
                    Ctrl_Tmp.ComBoxDataTable = FunctionSet.ExecuteFill(this, Tmp_Value);
                    // The item array always has one slot more than the number of rows, and the
                    // last slot is set to "" as a blank choice. With zero rows this is a single ""
                    // entry.
                    Ctrl_Tmp.ComBox_Items = new string[1];

                    if (Ctrl_Tmp.ComBoxDataTable.Rows.Count > 0)
                    {
                        Ctrl_Tmp.ComBox_Items = new string[Ctrl_Tmp.ComBoxDataTable.Rows.Count + 1];
                    }
                    for (int i = 0; i < Ctrl_Tmp.ComBoxDataTable.Rows.Count; i++)
                    {
                        // The second comma-separated part of Column_Message names the display
                        // column. For example, "ID,Name" shows each row's Name value.
                        Ctrl_Tmp.ComBox_Items[i] = Ctrl_Tmp.ComBoxDataTable.Rows[i][Ctrl_Tmp.Ctrl_DataRow["Column_Message"].ToString().Split(',')[1].ToString()].ToString();
                    }
                    Ctrl_Tmp.ComBox_Items[Ctrl_Tmp.ComBoxDataTable.Rows.Count] = "";
                }
                catch { }

                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("请选择 '" + Ctrl_Tmp.Ctrl_DataRow["Column_ShowCaption"].ToString().Trim().Replace("&", "") + "'");
                dialog.SetTitleSize(25);
                // ComBox_ItemSelected receives the user's pick from the list.
                dialog.SetListView_CheckBox(Ctrl_Tmp.ComBox_Items, ComBox_ItemSelected, false, false, true);

                dialog.Show();
            }
            catch (System.Exception ex)
            {
                // Errors in building the dialog are reported with the bill name and a note that
                // the detail select button failed.
                FunctionSet.MessgeError(this, ex, "", "", BillName + "物流明细右侧选择按键创建异常");
            }
        }
        #endregion
    }
}
