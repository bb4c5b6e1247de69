/*
 * Looks up one goods record for a bill's detail entry, by scanned barcode or by goods ID, and
 * prepares the data the detail controls need before they are filled. Goods_SelectMessage resolves
 * the barcode through the barcode rule, the goods query and the barcode-management lookup. It
 * stores the found row in SelectRow and builds Goods_Select_DataSet from BarCode_Table plus one
 * lookup table per detail control. It then hands off to SelectGoodsCheck, which either calls back
 * Goods_SelectMessageComplete or Goods_SelectMessageCancel, or returns false so completion runs at
 * once. Btn_Edit_SelectClick separately refreshes one control's drop-down list from its SQL and
 * shows it in a choice dialog.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Database;
using static FentaRix.Global_Variables;
using FentaRix;
using static FentaRix.Struct_Class;
using Android.Media;
using Android.Webkit;
using Java.IO;
using Android.Views.InputMethods;
namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {//定义单据基类
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Goods_SelectMessage(Android.Content.Context context, bool IsSelectBarCode, string Select_BarCodeValue, string Select_GoodsID = "", string Select_GoodsNumber = "1")
        {
            // Returned to the caller. An empty string means the lookup ran through, or in normal
            // entry that completion was handed to the UI thread. In fast barcode entry it carries
            // the error text instead of the error being thrown.
            string Fast_ErrorStr = "";
            try
            {
                // Records the lookup mode in a field, so later steps outside this method can tell
                // a barcode lookup from a lookup by goods ID.
                Select_IsSelectBarCode = IsSelectBarCode;
                #region   单据查询选项
                // Clears the color and size resolved for the previous goods, so they cannot carry
                // over when this barcode yields none.
                this.SizeColor_Privilege.GoodsColorID = "";
                this.SizeColor_Privilege.GoodsSizeID = "";

                // Each call starts from an empty dataset. This assumes Goods_Select_DataSet is
                // already set; a null here goes to the outer catch.
                Goods_Select_DataSet.Dispose();
                Goods_Select_DataSet = new DataSet();
                _FUnitRate = 1;
                #endregion

                #region 得到当前条码值
                // Starts as the raw scanned text and is replaced only when a barcode rule yields a
                // non-empty BarCodeValue.
                string CurrentBarMessage = Select_BarCodeValue;
                try
                {
                    // The rule runs only for a non-empty scan in barcode mode with rules enabled.
                    // Otherwise BarCodeReturnValue is not assigned here and keeps whatever value
                    // the field already held, which the null checks further down depend on.
                    if (CurrentBarMessage != "" && IsSelectBarCode && BarCodeRuleEnabled)
                    {
                        BarCodeReturnValue = FunctionSet.Bill_BarCodeRule(this, Select_BarCodeValue);
                        if (BarCodeReturnValue != null && BarCodeReturnValue.BarCodeValue != "")
                        {
                            CurrentBarMessage = BarCodeReturnValue.BarCodeValue;
                        }
                    }
                }
                catch
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        // The error display is marshalled to the UI thread, because this method
                        // can run on a worker thread.
                        UI_RunExcep("匹配商品条码", Select_BarCodeValue);
                    });
                    // The outer catch overwrites Fast_ErrorStr with the thrown exception's
                    // message, so that message is what the caller receives.
                    Fast_ErrorStr = "查询单据条码失败" + Select_BarCodeValue + "，匹配条码规则失败！";
                    throw new Exception("匹配条码规则失败！");
                }
                #endregion

                // IsThreadGO false means the lookup was cancelled. Each of these checks throws the
                // abort message into the outer catch, which reports it and returns it.
                if (this.IsThreadGO == false)
                {
                    throw new Exception("中止");
                }

                DataTable BarCode_Table = null;

                /////执行单据的商品条码查询语句  
                BarCode_Table = new DataTable("BarCode_Table");
                // Cleared first, so that each later test of SelectRow == null reflects only this
                // lookup.
                SelectRow = null;
                if (IsSelectBarCode)  //按条码查询   缩小数据查询范围只在本地查询 取出第一条数据
                {
                    if (CurrentBarMessage != "")//查询主表商品
                    {
                        // With a code filter configured, the scan is matched exactly against the
                        // code column. Otherwise it is matched against the detail barcode
                        // control's column, using that control's data type. Either query may also
                        // update BarCodeReturnValue through its ref argument.
                        if (UseCodeFilter && CodeColumnName != "")
                        {
                            BarCode_Table = XH_Bill.User_ChangeClass.Select_GoodsMessage(context, BillName, M_CtrlList,
                                FentaRix.Global_Variables.CommonVariable.System_IsPDA, false,
                                CodeColumnName, "=", CurrentBarMessage, " ", ref BarCodeReturnValue, "", null);
                        }
                        else
                        {
                            BarCode_Table = XH_Bill.User_ChangeClass.Select_GoodsMessage(context, BillName, M_CtrlList,
                                FentaRix.Global_Variables.CommonVariable.System_IsPDA, true,
                            Ctrl_D_BarCode.Ctrl_DataRow["ColumnName"].ToString(),
                            Ctrl_D_BarCode.DataType, CurrentBarMessage, " ", ref BarCodeReturnValue, "", null);
                        }
                        if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                        {
                            SelectRow = BarCode_Table.Rows[0];
                        }
                    }
                    // The goods query found nothing, or was skipped for an empty scan, so barcode
                    // management is tried next.
                    if (SelectRow == null)//Sql无记录或不执行   查询条码管理的数据
                    {
                        // With no rule result, the raw text is looked up directly. With a rule
                        // result, its extracted BarCodeValue is used, and its color and size texts
                        // are turned into IDs for the goods found.
                        if (BarCodeReturnValue == null) //无条码规则执行直接查询
                        {
                            SelectRow = SizeColor_ChangeClass.Select_GoodsBar_ColorSize(null, BillName, CurrentBarMessage,
                                D_GoodsID_ColumnName, Ctrl_D_GoodsName.Ctrl_DataRow["ColumnName"].ToString(), ref SizeColor_Privilege);
                        }
                        else
                        {
                            SelectRow = SizeColor_ChangeClass.Select_GoodsBar_ColorSize(null, BillName, BarCodeReturnValue.BarCodeValue,
                                D_GoodsID_ColumnName, Ctrl_D_GoodsName.Ctrl_DataRow["ColumnName"].ToString(), ref SizeColor_Privilege);//是否启动条码管理 是就进入ture 不是进入false
                            if (SelectRow != null)
                            {
                                if (BarCodeReturnValue.ColorValue != "")
                                {
                                    SizeColor_Privilege.GoodsColorID = SizeColor_ChangeClass.Get_ColorID(context, BarCodeReturnValue.ColorValue, SelectRow[D_GoodsID_ColumnName].ToString());
                                }
                                if (BarCodeReturnValue.SizeValue != "")
                                {
                                    SizeColor_Privilege.GoodsSizeID = SizeColor_ChangeClass.Get_SizeID(context, BarCodeReturnValue.SizeValue, SelectRow[D_GoodsID_ColumnName].ToString());
                                }
                            }
                            // Last fallback: the rule's whole-barcode text is queried against the
                            // barcode control's column. Color and size are cleared because this
                            // match carries none. Any row found is picked up just after this
                            // block, because BarCode_Table is then reassigned.
                            if (SelectRow == null && BarCodeReturnValue.BarCode_ALL != "")
                            {
                                BarCode_Table = XH_Bill.User_ChangeClass.Select_GoodsMessage(null, BillName, M_CtrlList,
                                    FentaRix.Global_Variables.CommonVariable.System_IsPDA, true,
                          Ctrl_D_BarCode.Ctrl_DataRow["ColumnName"].ToString(), Ctrl_D_BarCode.DataType,
                          BarCodeReturnValue.BarCode_ALL, " ", ref BarCodeReturnValue, "", null);
                                SizeColor_Privilege.GoodsColorID = "";
                                SizeColor_Privilege.GoodsSizeID = "";
                            }
                        }

                    }
                    else
                    {
                        // The goods query matched directly, but a rule result may still carry
                        // color and size texts, which are resolved against the matched goods ID.
                        if (BarCodeReturnValue != null)
                        {
                            if (BarCodeReturnValue.ColorValue != "")
                            {
                                SizeColor_Privilege.GoodsColorID = SizeColor_ChangeClass.Get_ColorID(context, BarCodeReturnValue.ColorValue, SelectRow[D_GoodsID_ColumnName].ToString());
                            }
                            if (BarCodeReturnValue.SizeValue != "")
                            {
                                SizeColor_Privilege.GoodsSizeID = SizeColor_ChangeClass.Get_SizeID(context, BarCodeReturnValue.SizeValue, SelectRow[D_GoodsID_ColumnName].ToString());
                            }
                        }
                    }
                }
                else
                {//不是条码查询             
                    // An empty goods ID falls back to the ID currently chosen in the goods-name
                    // control.
                    if (Select_GoodsID == "")
                    {
                        Select_GoodsID = Ctrl_D_GoodsName.ReturnID;
                    }
                    BarCode_Table = XH_Bill.User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList,
                        FentaRix.Global_Variables.CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "=",
                        Select_GoodsID, " ", ref BarCodeReturnValue, "", null);
                }

                // Whenever a query produced rows, its first row wins. After a barcode-management
                // hit, BarCode_Table is still the empty table created above, so that hit is kept.
                if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                {
                    SelectRow = BarCode_Table.Rows[0];
                }

                if (this.IsThreadGO == false)
                {
                    throw new Exception("中止");
                }

                // Another fallback: when the rule produced no barcode value but did produce a code
                // value, that code is matched exactly against the code column. SelectRow is reset,
                // so only this query's result counts.
                if (IsSelectBarCode && BarCodeReturnValue != null && SelectRow == null &&
                    BarCodeReturnValue.BarCodeValue == "" && BarCodeReturnValue.CodeValue != "")
                {
                    string Pattern = CodeColumnName;
                    BarCode_Table = XH_Bill.User_ChangeClass.Select_GoodsMessage(null, BillName, M_CtrlList, 
                        FentaRix.Global_Variables.CommonVariable.System_IsPDA, false, Pattern, "=", BarCodeReturnValue.CodeValue, " ", ref BarCodeReturnValue, "", null);
                    SelectRow = null;
                    if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                    {
                        SelectRow = BarCode_Table.Rows[0];
                    }
                }

                if (this.IsThreadGO == false)
                {
                    throw new Exception("中止");
                }



                // The two messages tell an empty result apart from a null table, which the code
                // treats as a failed query.
                if (SelectRow == null)//单据没有获取到
                {
                    //查询的条码没有找到此商品
                    string ErrorStr = "条码" + CurrentBarMessage + "在此单据中不存在！";
                    if (BarCode_Table == null)//查询失败
                    {
                        ErrorStr = "查询单据条码失败" + CurrentBarMessage + "无法读取";
                    }
                    Fast_ErrorStr = ErrorStr;
                    // Off PDA, the SQL Server connection is reset after a failed lookup.
                    if (!CommonVariable.System_IsPDA)
                    {
                        FunctionSet.ReSet_SqlServer_Connection();
                    }
                    RunOnUiThread(() =>
                    {
                       FunctionSet.MessgeError(context, new Exception(ErrorStr), "","", BillName, false);
                    });
                    // Fast entry returns the error text so scanning can continue. Normal entry
                    // throws the abort message, which the outer catch also reports.
                    if (Is_FastBarcode)
                    {
                        return Fast_ErrorStr;
                    }
                    throw new Exception("中止");
                }

                // BarCode_Table can be null while SelectRow is set, for example when the goods
                // query returned null and barcode management then matched. A one-row table is
                // built from the row's own schema with Clone and ImportRow, so the dataset always
                // holds the found row.
                if (BarCode_Table == null)
                {
                    BarCode_Table = SelectRow.Table.Clone();
                    BarCode_Table.ImportRow(SelectRow);
                }
                if (BarCode_Table != null)
                {
                    // The fixed name lets consumers of the dataset find the lookup result by name,
                    // whichever query produced it.
                    BarCode_Table.TableName = "BarCode_Table";
                }
                Goods_Select_DataSet.Tables.Add(BarCode_Table);
                if (this.IsThreadGO == false)
                {
                    throw new Exception("中止");
                }

                bool SelectIsTrue = true;
                // When the privilege allows choosing among barcodes and several rows matched, no
                // per-control tables are built here.
                if (User_Privilege.IsBarCodes_Select && BarCode_Table.Rows.Count > 1)
                {
                    SelectIsTrue = false;
                }
                if (SelectIsTrue)
                {
                    // Builds one table per detail control, named after its column plus a fixed
                    // suffix. A control adds a table only in the cases handled below. DataSet
                    // table names must be unique, so two detail controls on the same column would
                    // make Tables.Add throw.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        if (this.IsThreadGO == false)
                        {
                            throw new Exception("中止");
                        }
                        CtrlMessage Ctrl_Select = D_CtrlList[i];
                        string TableName = Ctrl_Select.Ctrl_DataRow["ColumnName"].ToString();
                        DataTable InsertDataTable = new DataTable(TableName + "QT9706_表");
                        InsertDataTable.TableName = TableName + "QT9706_表";
                        switch (Ctrl_Select.CtrlType.ToString().Trim())
                        {
                            case "ComboBox":
                                switch (Ctrl_Select.ColumnType.ToString().Trim())
                                {
                                    case "Unit":   //商品类型是单位的下拉选项菜单
                                        // Each helper returns a new table, so the name is set
                                        // again after the call before the table is added.
                                        InsertDataTable = XH_Bill.User_ChangeClass.GoodsUnitList(null, BillName,
                                            SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        InsertDataTable.TableName = TableName + "QT9706_表";
                                        Goods_Select_DataSet.Tables.Add(InsertDataTable);
                                        break;
                                    case "GoodsColor":
                                        InsertDataTable = SizeColor_ChangeClass.Get_GoodsColorList(null, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        InsertDataTable.TableName = TableName + "QT9706_表";
                                        Goods_Select_DataSet.Tables.Add(InsertDataTable);
                                        break;
                                    case "GoodsSize":
                                        InsertDataTable = SizeColor_ChangeClass.Get_GoodsSizeList(null, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        InsertDataTable.TableName = TableName + "QT9706_表";
                                        Goods_Select_DataSet.Tables.Add(InsertDataTable);
                                        break;
                                    default:
                                        // Other drop-downs add a table only if the control defines
                                        // ExecSql. Bill_Select_Before_Judge turns that SQL into
                                        // the query to run, given the found row and the control
                                        // lists.
                                        if (Ctrl_Select.Ctrl_DataRow["ExecSql"].ToString().Trim() != "") // 查询商品其他的下拉列表
                                        {
                                            string Select_Sql = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Select,
                                                Ctrl_Select.Ctrl_DataRow["ExecSql"].ToString(), false, SelectRow);
                                            InsertDataTable = FunctionSet.ExecuteFill(this, Select_Sql, null, true, false);
                                            InsertDataTable.TableName = TableName + "QT9706_表";
                                            Goods_Select_DataSet.Tables.Add(InsertDataTable);
                                        }
                                        break;
                                }
                                break;
                            case "SalePrice":
                                {
                                    // The price counterparty is the client control when present,
                                    // otherwise the supplier control.
                                    CtrlMessage Ctrl_Price_Client = null;
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        Ctrl_Price_Client = Ctrl_Bill_Client;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        Ctrl_Price_Client = Ctrl_Bill_Supplier;
                                    }
                                    // The stock is the detail stock control, else the bill stock
                                    // control. A stock-count number control, when present,
                                    // overrides both.
                                    CtrlMessage Ctrl_Stock_D = null;
                                    if (Ctrl_D_Stock != null)
                                    {
                                        Ctrl_Stock_D = Ctrl_D_Stock;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        Ctrl_Stock_D = Ctrl_Bill_Stock;
                                    }
                                    if (Ctrl_Bill_PD_Number != null)
                                    {
                                        Ctrl_Stock_D = Ctrl_Bill_PD_Number;
                                    }
                                    string BatchNo = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        BatchNo = Ctrl_D_BatchNo.ShowText;
                                    }
                                    string VipCardNo = "";
                                    if (Ctrl_Bill_VIPCard != null)
                                    {
                                        VipCardNo = Ctrl_Bill_VIPCard.ReturnID;
                                    }
                                    InsertDataTable = XH_Bill.User_ChangeClass.PriceFollow(null, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, Ctrl_Price_Client,
                                        SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[ColorColumnName].ToString(), SelectRow[SizeColumnName].ToString(),
                                        Convert.ToDouble(SelectRow[PriceColumnName]), Ctrl_Stock_D, IsSelectBarCode,
                                        BatchNo, VipCardNo, M_CtrlList, D_CtrlList);
                                    InsertDataTable.TableName = TableName + "QT9706_表";
                                    Goods_Select_DataSet.Tables.Add(InsertDataTable);
                                }
                                break;
                            case "BatchNo":
                                {
                                    // A batch table is built only for goods of a batch type, and
                                    // only when a bill stock or stock-count number control exists.
                                    // The count number wins when both exist.
                                    bool IsResult = XH_Bill.User_ChangeClass.IsBatchonType(null, BillName, SelectRow,
                                        SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_Select);
                                    if (IsResult)
                                    {
                                        string BillStocNum = "";
                                        if (Ctrl_Bill_Stock != null || Ctrl_Bill_PD_Number != null)
                                        {
                                            if (Ctrl_Bill_Stock != null)
                                            {
                                                BillStocNum = Ctrl_Bill_Stock.ReturnID;
                                            }
                                            if (Ctrl_Bill_PD_Number != null)
                                            {
                                                BillStocNum = Ctrl_Bill_PD_Number.ReturnID;
                                            }
                                            string BillStocAndPositionNum = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                BillStocAndPositionNum = Ctrl_D_Stock_Position.ReturnID;
                                            }
                                            InsertDataTable = XH_Bill.User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), BillStocNum, BillStocAndPositionNum, D_DataTable, "", "", "", "", "");
                                            InsertDataTable.TableName = TableName + "QT9706_表";
                                            Goods_Select_DataSet.Tables.Add(InsertDataTable);
                                        }
                                    }
                                }
                                break;
                            case "EditText":
                                // Stock quantity is read only when the barcode check box is off or
                                // the bill is set to read stock quantities. It is also read only
                                // when the detail has no stock control of its own.
                                if (Ctrl_Select.ColumnType.ToString().Trim() == "Stock_Check_Num")
                                {
                                    if (!Check_Barcode.Checked || XH_Bill.User_ChangeClass.IsReadStockNum(BillName, false))
                                    {
                                        if (Ctrl_D_Stock == null)
                                        {
                                            string Ctrl_StockID = "";
                                            if (Ctrl_Bill_Stock != null)
                                            {
                                                Ctrl_StockID = Ctrl_Bill_Stock.ReturnID;
                                            }
                                            if (Ctrl_D_Stock != null)
                                            {
                                                if (Ctrl_D_Stock.ReturnID != "")
                                                {
                                                    Ctrl_StockID = Ctrl_D_Stock.ReturnID;
                                                }
                                            }
                                            string BatchNo = "";
                                            if (Ctrl_D_BatchNo != null)
                                            {
                                                BatchNo = Ctrl_D_BatchNo.ShowText;
                                            }
                                            string Ctrl_Stock_PositionID = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                Ctrl_Stock_PositionID = Ctrl_D_Stock_Position.ReturnID;
                                            }
                                            // The result is a one-column, one-row table holding
                                            // the quantity text returned by SelectStockNum.
                                            InsertDataTable.Columns.Add("Stock_CheckNum", typeof(string));
                                            string Ctrl_Stock_PositionID1 = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                Ctrl_Stock_PositionID1 = Ctrl_D_Stock_Position.ReturnID;
                                            }
                                            string Ctrl_AuxiliaryID1 = "";
                                            if (Ctrl_D_Auxiliary != null)
                                            {
                                                Ctrl_AuxiliaryID1 = Ctrl_D_Auxiliary.ReturnID;
                                            }
                                            // Passes a quantity of 1, the color and size IDs
                                            // resolved earlier in this method, and the stock
                                            // position ID in two argument places.
                                            string Stock_CheckNum = XH_Bill.User_ChangeClass.SelectStockNum(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                BatchNo, Ctrl_StockID, Ctrl_Stock_PositionID, 1, SizeColor_Privilege.GoodsSizeID, SizeColor_Privilege.GoodsColorID, Ctrl_Stock_PositionID1, Ctrl_AuxiliaryID1);
                                            InsertDataTable.Rows.Add(Stock_CheckNum);
                                            InsertDataTable.TableName = TableName + "QT9706_表";
                                            Goods_Select_DataSet.Tables.Add(InsertDataTable);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
                // Fast entry runs the goods check on the calling thread. It is given the same
                // counterparty and stock choices as the price step, and SelectRow is passed by
                // ref, so the check may replace it.
                if (Is_FastBarcode)//快速条码录入
                {
                    CtrlMessage Ctrl_Client_Supplier_Select = null;
                    if (Ctrl_Bill_Client != null)//收货商
                    {
                        Ctrl_Client_Supplier_Select = Ctrl_Bill_Client;
                    }
                    else if (Ctrl_Bill_Supplier != null)//发货商
                    {
                        Ctrl_Client_Supplier_Select = Ctrl_Bill_Supplier;
                    }

                    CtrlMessage Ctrl_Stock_Select = null;
                    if (Ctrl_D_Stock != null)//收货仓库
                    {
                        Ctrl_Stock_Select = Ctrl_D_Stock;
                    }
                    else if (Ctrl_Bill_Stock != null)//盘点仓库
                    {
                        Ctrl_Stock_Select = Ctrl_Bill_Stock;
                    }
                    if (Ctrl_Bill_PD_Number != null)//盘点单号
                    {
                        Ctrl_Stock_Select = Ctrl_Bill_PD_Number;
                    }
                    ////获取所需的查询ComboBox////                
                    if (!XH_Bill.User_ChangeClass.SelectGoodsCheck(this, BillName, "", true, Is_FastBarcode, IsSelectBarCode,
                    ref SelectRow, D_DataTable, SizeColor_Privilege.GoodsSize_Table,
                    Ctrl_Client_Supplier_Select, Ctrl_Stock_Select, Select_GoodsNumber,
                    new CompleteHandlers(this.Goods_SelectMessageComplete), new CancelHandlers(this.Goods_SelectMessageCancel)))
                    {
                        // Completion throws in fast mode, so its message is caught here and
                        // returned as the result.
                        try
                        {
                            Goods_SelectMessageComplete(IsSelectBarCode, Select_GoodsNumber);
                        }
                        catch (Exception ex)
                        {
                            Fast_ErrorStr = ex.Message;
                        }
                    }
                }
                else
                {//普通
                    // Normal entry runs the check on the UI thread because it may open a choice
                    // dialog, whose answer arrives through the complete or cancel callback; with no
                    // choice pending (false) completion runs at once, as in fast entry.
                    RunOnUiThread(() =>
                    {
                        CtrlMessage Ctrl_Client_Supplier_Select = null;
                        if (Ctrl_Bill_Client != null)
                        {
                            Ctrl_Client_Supplier_Select = Ctrl_Bill_Client;
                        }
                        else if (Ctrl_Bill_Supplier != null)
                        {
                            Ctrl_Client_Supplier_Select = Ctrl_Bill_Supplier;
                        }
                        CtrlMessage Ctrl_Stock_Select = null;
                        if (Ctrl_D_Stock != null)
                        {
                            Ctrl_Stock_Select = Ctrl_D_Stock;
                        }
                        else if (Ctrl_Bill_Stock != null)
                        {
                            Ctrl_Stock_Select = Ctrl_Bill_Stock;
                        }
                        if (Ctrl_Bill_PD_Number != null)
                        {
                            Ctrl_Stock_Select = Ctrl_Bill_PD_Number;
                        }
                        ////获取所需的查询ComboBox////                
                        if (!XH_Bill.User_ChangeClass.SelectGoodsCheck(this, BillName, "", true, Is_FastBarcode, IsSelectBarCode,
                        ref SelectRow, D_DataTable, SizeColor_Privilege.GoodsSize_Table,
                        Ctrl_Client_Supplier_Select, Ctrl_Stock_Select, Select_GoodsNumber,
                        new CompleteHandlers(this.Goods_SelectMessageComplete), new CancelHandlers(this.Goods_SelectMessageCancel)))
                        {
                            Goods_SelectMessageComplete(IsSelectBarCode, Select_GoodsNumber);
                        }
                    });
                }
            }
            catch (Exception error)
            {
                Fast_ErrorStr = error.Message;
                this.RunOnUiThread(() =>
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, error, "", "MelriVia", BillName, true);
                });
            }
            // In normal entry this may return before the UI-thread work has run, because
            // RunOnUiThread only queues the action when called from another thread.
            return Fast_ErrorStr;
        }

        /// <summary>
        /// Called with the arguments barcode flag and goods quantity, either directly from
        /// Goods_SelectMessage or by SelectGoodsCheck through its complete handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Goods_SelectMessageComplete(params object[] sender)
        {
            try
            {
                // A missing flag means lookup by goods ID, and a missing quantity means "1". A
                // non-bool or non-string argument throws on the cast and lands in the catch below.
                bool M_IsSelectBarCode = false;
                if (sender.Length > 0)
                {
                    M_IsSelectBarCode = (bool)sender[0];
                }
                string Select_GoodsNumber = "1";
                if (sender.Length > 1)
                {
                    Select_GoodsNumber = (string)sender[1];
                }
                // Clear_D_CtrlListText_Value and Clear_D_CtrlListText_UI receive 1 for a barcode
                // lookup and 2 for a lookup by goods ID.
                int TypeTag = 1;
                if (!M_IsSelectBarCode)
                {
                    TypeTag = 2;
                }
                if (Is_FastBarcode)
                {
                    // Fast mode clears only the stored values, not the UI. A non-empty message
                    // from FillControlValues is turned into an exception.
                    Clear_D_CtrlListText_Value(false, TypeTag);
                    string Fast_ErrorStr = FillControlValues(this, M_IsSelectBarCode, false, Select_GoodsNumber);
                    if (Fast_ErrorStr != "")
                    {
                        throw new Exception(Fast_ErrorStr);
                    }
                }
                else
                {
                    // Normal mode clears both the stored values and the on-screen controls before
                    // filling. FillControlValues' returned message is not checked here.
                    Clear_D_CtrlListText_Value(false, TypeTag);
                    Clear_D_CtrlListText_UI(false, TypeTag);
                    FillControlValues(this, M_IsSelectBarCode, true, Select_GoodsNumber);    //如果需要选择 

                }
            }
            catch (Exception ex)
            {
                // In fast mode the error is rethrown, wrapped with the same message, so the caller
                // can collect it. Normal mode shows it instead.
                if (Is_FastBarcode)
                {
                    throw new Exception(ex.Message, ex);
                }
                else
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "XH_Function_Class", this.BillName ?? "", true);
                }
            }
        }

        /// <summary>查询功能取消功能</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Goods_SelectMessageCancel(params object[] sender)
        {
            try
            {
                // Drops the found row and disposes the prepared dataset. The next
                // Goods_SelectMessage replaces the dataset at its start.
                this.SelectRow = null;
                if (Goods_Select_DataSet != null)
                {
                    Goods_Select_DataSet.Dispose();
                }
            }
            catch (Exception ex)
            {

                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "XH_Function_Class", this.BillName ?? "", true);
            }
        }

        /// <summary>单据详情的ComboBox数据更新</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Btn_Edit_SelectClick(object sender, EventArgs e)
        {
            // A null sender returns without doing anything. Any other sender must be a Button, or
            // the cast throws into the catch below.
            if (sender == null)
            {
                return;
            }
            try
            {
                //隐藏软键盘 
                Button Btn_Edit_Select = (Button)sender;
                // Hides the soft keyboard before the dialog opens.
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(InputMethodService);
                imm.HideSoftInputFromWindow(Btn_Edit_Select.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                // The Tag encodes the control. A non-negative tag indexes M_CtrlList. A negative
                // tag indexes D_CtrlList at its absolute value minus 100, so -103 selects detail
                // control 3. Convert.ToInt16 limits tags to -32768 to 32767.
                int Ctrl_Tag = Convert.ToInt16(Btn_Edit_Select.Tag);
                this.SelectedItemIndex = Ctrl_Tag;
                CtrlMessage Ctrl_Select;//获取当前操作ctrl
                if (Ctrl_Tag >= 0)
                {
                    Ctrl_Select = M_CtrlList[Ctrl_Tag];
                }
                else
                {
                    Ctrl_Tag = Math.Abs(Ctrl_Tag) - 100;
                    Ctrl_Select = D_CtrlList[Ctrl_Tag];
                }
                //获取对应的数据库Sql 


                string Select_Sql = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(null, this.BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Select,
                    Ctrl_Select.Ctrl_DataRow["ExecSql"].ToString(), false, SelectRow);
                try
                {
                    // The item array gets one slot per row plus a trailing empty entry. With zero
                    // rows it has length 1 and holds only the empty entry.
                    Ctrl_Select.ComBoxDataTable = FunctionSet.ExecuteFill(this, Select_Sql, null, true, false);
                    Ctrl_Select.ComBox_Items = new string[1];
                    if (Ctrl_Select.ComBoxDataTable.Rows.Count > 0)
                    {
                        Ctrl_Select.ComBox_Items = new string[Ctrl_Select.ComBoxDataTable.Rows.Count + 1];
                    }
                    for (int i = 0; i < Ctrl_Select.ComBoxDataTable.Rows.Count; i++)
                    {
                        // The display column is the second comma-separated part of Comb_Item, so
                        // "ID,Name" shows the Name column.
                        Ctrl_Select.ComBox_Items[i] = Ctrl_Select.ComBoxDataTable.Rows[i][Ctrl_Select.Ctrl_DataRow["Comb_Item"].ToString().Split(',')[1].ToString()].ToString();
                    }
                    //需插入空行
                    Ctrl_Select.ComBox_Items[Ctrl_Select.ComBoxDataTable.Rows.Count] = "";
                }
                catch { }
                //将数据赋予Ctrl的Ctrl_Item
                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                // The title uses the control's name with "**" and ":" removed.
                dialog.SetTitle("按[" + Ctrl_Select.Ctrl_DataRow["Ctrl_Name"].ToString().Trim().Replace("**", "").Replace(":", "") + "]查询！");
                dialog.SetTitleSize(25);
                // The chosen item is handled by ComBox_ItemSelected, and the flags set the list's
                // check-box behaviour.
                dialog.SetListView_CheckBox(Ctrl_Select.ComBox_Items, this.ComBox_ItemSelected, false, false, true);
                dialog.Show();
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", this.BillName + "查询ComboBox下拉菜单！", true);
            }
        }


    }
}
