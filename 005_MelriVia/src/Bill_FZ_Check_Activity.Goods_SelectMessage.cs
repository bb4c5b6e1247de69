/*
 * Looks up a goods row from a scanned barcode or a goods ID, collects the lookup tables that row
 * needs into the shared Goods_Select_DataSet, and then hands off to Goods_SelectMessageComplete to
 * fill the bill's detail controls. Goods_SelectMessage tries several lookups in turn: the
 * rule-parsed barcode, the color/size barcode, the whole code and the code value. It keeps the row
 * found in the SelectRow field. It adds a table named "DT" first, then one table per detail
 * control named ControlName + "_Table". The IsThreadGO flag is checked between stages, and all
 * toasts and dialogs are posted with RunOnUiThread. In fast-barcode mode the completion runs
 * inline and its error text is returned; otherwise it is queued on the UI thread, and
 * ClearSelectionState is handed over as a second callback that drops SelectRow and disposes the
 * DataSet.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Preferences;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        //调用此方法使用 IsSelectBarCode=false;Select_BarCodeValue= "";Select_GoodsID=商品ID;
        //调用此方法使用 IsSelectBarCode=true;Select_BarCodeValue=条码;Select_GoodsID="";
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Goods_SelectMessage(Context context, bool IsSelectBarCode, string Select_BarCodeValue, string Select_GoodsID = "", string Select_GoodsNumber = "1")
        {
            // Stored in a shared field so other members of the activity can tell how the current
            // selection was made.
            Select_IsSelectBarCode = IsSelectBarCode;
            // Return value of the method: it stays empty on success and holds the message of
            // whatever stopped the lookup.
            string Fast_ErrorStr = "";
            try
            {
                // Color and size IDs from the previous scan are cleared so they cannot carry over
                // to a goods row found now; later steps set them again only when the parsed
                // barcode has color or size values.
                SizeColor_Privilege.GoodsColorID = "";
                SizeColor_Privilege.GoodsSizeID = "";
                // The DataSet is replaced on every call, so tables from an earlier selection never
                // mix with the new ones.
                Goods_Select_DataSet.Dispose();
                Goods_Select_DataSet = new DataSet(); //引用执行方法的，返回值
                //先单位换算率默认置1
                _FUnitRate = 1;

                // Starts as the raw scan and is replaced by the rule's output only when the rule
                // yields a non-empty barcode; for example, a scan that the rule parses to an empty
                // BarCodeValue keeps the raw text here.
                string Current_BarCodeValue = Select_BarCodeValue;
                //当前条码规则不为空，如果是条码方式进入的验单方法，这里执行条码规则解释
                try
                {
                    // The barcode rule runs only for barcode entry with a non-empty value and only
                    // when a current rule is configured; a goods-ID lookup skips it.
                    if (Current_BarCodeValue != "" && IsSelectBarCode && IsCurrent_BarCodeRule)
                    {
                        // BarCodeReturnValue is an activity field and is also passed by ref to
                        // every Select_GoodsMessage call below, so those calls may change it.
                        BarCodeReturnValue = FunctionSet.Bill_BarCodeRule(this, Select_BarCodeValue);
                        if (BarCodeReturnValue != null &&
                            BarCodeReturnValue.BarCodeValue != "")
                        {
                            Current_BarCodeValue = BarCodeReturnValue.BarCodeValue;
                        }
                    }
                }
                catch
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        // The cast requires the passed context to be an Activity.
                        Toast.MakeText(context, "获取条码：" + Select_BarCodeValue + "，规则解释失败，请联系管理员处理！", ToastLength.Long).Show();
                    });
                    Fast_ErrorStr = "获取条码：" + Select_BarCodeValue + "，规则解释失败，请联系管理员处理！";
                    // The outer catch receives this exception, so the method returns this
                    // exception's message and the text assigned just above is replaced.
                    throw new Exception("获取条形码规则失败！");
                }

                // Cancel check: the thrown message ends in the outer catch, which shows it and
                // returns it as the result.
                if (!IsThreadGO)
                {
                    throw new Exception("用户自行取消操作！");
                }

                DataTable BarCode_Table = new DataTable("DT");
                // Reset so that a row left over from an earlier call cannot be taken as a hit.
                SelectRow = null;
                if (IsSelectBarCode)
                {
                    if (Current_BarCodeValue != "")
                    {
                        // With barcode search enabled and a query column set, the value is matched
                        // on that column as a goods-ID type; otherwise it is matched on the column
                        // bound to the body barcode control using that control's data type.
                        if (barCodeSearchEnabled && Inquire_ColumnName != "")
                            BarCode_Table = User_ChangeClass.Select_GoodsMessage(null, BillName, M_CtrlList,CommonVariable.System_IsPDA, false,
                            Inquire_ColumnName, IBill_Function.GoodsID, Current_BarCodeValue, CommonVariable.System_ComputerNumber, ref BarCodeReturnValue);
                        else
                            BarCode_Table = User_ChangeClass.Select_GoodsMessage(null, BillName, M_CtrlList, CommonVariable.System_IsPDA, true, 
                            Ctrl_D_BarCode.Ctrl_DataRow["Ctrl_Bind"].ToString(), Ctrl_D_BarCode.DataType, Current_BarCodeValue, CommonVariable.System_ComputerNumber, ref BarCodeReturnValue);
                        // Only the first row is used here; the full table is kept and its row
                        // count decides later whether the auxiliary tables are loaded.
                        if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                        {
                            SelectRow = BarCode_Table.Rows[0];
                        }
                    }
                    //表示输入规则解释之后的条码，还是没有查询到数据，则对现在的条码规则解释
                    if (SelectRow == null)
                    {
                        // With no parsed rule result, the color/size barcode lookup uses the
                        // current value; otherwise it uses the value the rule produced.
                        if (BarCodeReturnValue == null)
                        {
                            SelectRow = SizeColor_ChangeClass.Select_GoodsBar_ColorSize(null, BillName, Current_BarCodeValue, D_GoodsID_ColumnName,
                                Ctrl_D_GoodsName.Ctrl_DataRow["AutoCode"].ToString(), ref SizeColor_Privilege);
                        }
                        else
                        {
                            SelectRow = SizeColor_ChangeClass.Select_GoodsBar_ColorSize(null, BillName, BarCodeReturnValue.BarCodeValue, D_GoodsID_ColumnName, 
                                Ctrl_D_GoodsName.Ctrl_DataRow["AutoCode"].ToString(), ref SizeColor_Privilege);
                            if (SelectRow != null)
                            {
                                // Color and size values taken from the parsed barcode are turned
                                // into IDs for the goods row just found.
                                if (BarCodeReturnValue.ColorValue != "")
                                {
                                    SizeColor_Privilege.GoodsColorID = SizeColor_ChangeClass.Get_ColorID(context, 
                                        BarCodeReturnValue.ColorValue, SelectRow[D_GoodsID_ColumnName].ToString());
                                }
                                if (BarCodeReturnValue.SizeValue != "")
                                {
                                    SizeColor_Privilege.GoodsSizeID = SizeColor_ChangeClass.Get_SizeID(context, 
                                        BarCodeReturnValue.SizeValue, SelectRow[D_GoodsID_ColumnName].ToString());
                                }
                            }
                            //*** 解释之后还是没有找到条码，使用整体码再查询一次
                            if (SelectRow == null && BarCodeReturnValue.BarCode_ALL != "")
                            {
                                // The whole-code result goes into BarCode_Table, and its first row
                                // becomes SelectRow in the common step after this branch; color
                                // and size are cleared because that match is not for one color or
                                // size.
                                BarCode_Table = User_ChangeClass.Select_GoodsMessage(null, BillName, M_CtrlList, CommonVariable.System_IsPDA, true, 
                                        Ctrl_D_BarCode.Ctrl_DataRow["Ctrl_Bind"].ToString(), Ctrl_D_BarCode.DataType, BarCodeReturnValue.BarCode_ALL, CommonVariable.System_ComputerNumber, ref BarCodeReturnValue);
                                SizeColor_Privilege.GoodsColorID = "";
                                SizeColor_Privilege.GoodsSizeID = "";
                            }
                        }
                    }
                    else
                    {
                        // The first lookup found the row, but color and size from the parsed
                        // barcode are still applied to it.
                        if (BarCodeReturnValue != null)
                        {
                            if (BarCodeReturnValue.ColorValue != "")
                            {
                                SizeColor_Privilege.GoodsColorID = SizeColor_ChangeClass.Get_ColorID(context, 
                                    BarCodeReturnValue.ColorValue, SelectRow[D_GoodsID_ColumnName].ToString());
                            }
                            if (BarCodeReturnValue.SizeValue != "")
                            {
                                SizeColor_Privilege.GoodsSizeID = SizeColor_ChangeClass.Get_SizeID(context, 
                                    BarCodeReturnValue.SizeValue, SelectRow[D_GoodsID_ColumnName].ToString());
                            }
                        }
                    }
                }
                else
                {
                    //指定商品查询，商品ID为空时取表身商品名称的ID
                    if (Select_GoodsID == "")
                    {
                        // With no ID passed, the ID already chosen in the body goods-name control
                        // is used.
                        Select_GoodsID = Ctrl_D_GoodsName.ReturnID;
                    }
                    BarCode_Table = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName,
                        IBill_Function.GoodsID, Select_GoodsID, CommonVariable.System_ComputerNumber, ref BarCodeReturnValue);
                }
                // Common step for both entry modes: a table with rows overrides SelectRow, so a
                // row from the color/size lookup is kept only when the table is empty.
                if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                {
                    SelectRow = BarCode_Table.Rows[0];
                }
                if (!IsThreadGO)
                {
                    throw new Exception("用户自行取消操作！");
                }
                //条码规则解释后条码为空但有编码值时，按编码值再查询一次
                if (IsSelectBarCode && BarCodeReturnValue != null && SelectRow == null && BarCodeReturnValue.BarCodeValue == "" && BarCodeReturnValue.CodeValue != "")
                {
                    string SelectCtrlDataType = Inquire_ColumnName;
                    BarCode_Table = User_ChangeClass.Select_GoodsMessage(null, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, SelectCtrlDataType, IBill_Function.GoodsID,
                           BarCodeReturnValue.CodeValue, CommonVariable.System_ComputerNumber, ref BarCodeReturnValue);
                    // Cleared first so that only this last lookup decides whether a row exists.
                    SelectRow = null;
                    if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                    {
                        SelectRow = BarCode_Table.Rows[0];
                    }
                }
                if (!IsThreadGO)
                {
                    throw new Exception("用户自行取消操作！");
                }

                // No row after all lookups ends the selection here, and nothing is added to the
                // DataSet.
                if (SelectRow == null)
                {
                    string ErrorStr = "条形码或商品内码：" + Current_BarCodeValue + "，不存在！";
                    // BarCode_Table starts as an empty DataTable, so it is null only when a
                    // Select_GoodsMessage call returned null; that case gets the rule-mismatch
                    // text instead of the not-found text.
                    if (BarCode_Table == null)
                    {//因为传进来的条码，可能是误操作，产生出条件BarCode_Table == null
                        ErrorStr = "获取条码：" + Current_BarCodeValue + "，与当前条码解释规则不符，请确认执行扫描前，扫描条码是否正确！";
                    }
                    Fast_ErrorStr = ErrorStr;
                    // The SQL Server connection is reset only when not running as a PDA.
                    if (!CommonVariable.System_IsPDA)
                    {
                        FunctionSet.ReSet_SqlServer_Connection();
                    }
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(context, ErrorStr, ToastLength.Long).Show();
                    });
                    // Fast mode returns the message directly. Otherwise the throw reaches the
                    // outer catch, so the user sees this toast and then an error dialog, and the
                    // method returns the cancel message.
                    if (Is_FastBarcode)
                    {
                        return Fast_ErrorStr;
                    }
                    else
                    {
                        throw new Exception("用户自行取消操作！");
                    }
                }
                else
                {
                    // A row found only by the color/size lookup comes with no table, so a table
                    // with the same schema is built and the row is copied in, and the DataSet
                    // always gets a "DT" table.
                    if (BarCode_Table == null)
                    {
                        BarCode_Table = SelectRow.Table.Clone();
                        BarCode_Table.ImportRow(SelectRow);
                    }
                    if (BarCode_Table != null)
                    {
                        BarCode_Table.TableName = "DT";
                    }
                    // "DT" is added before any control table, so it is always the first table in
                    // the DataSet.
                    Goods_Select_DataSet.Tables.Add(BarCode_Table);
                }

                if (!IsThreadGO)
                {
                    throw new Exception("用户自行取消操作！");
                }

                //如果是系统配置，查询到多条数据时，不返回附属数据
                bool IsReturnD_CtrlList = true;
                // When the system setting for multi-row barcode selection is on and the lookup
                // returned more than one goods row, no unit, price, batch or stock tables are
                // loaded, so the caller can let the user pick a row first. BarCode_Table is never
                // null here, because a null table is rebuilt from SelectRow above.
                if (Bill_FZ_Check_Activity.User_Privilege.IsBarCodes_Select && BarCode_Table.Rows.Count > 1)
                {
                    // For example, with multi-row selection enabled and three matching rows, only
                    // "DT" is returned and the loop below is skipped.
                    IsReturnD_CtrlList = false;
                }

                if (IsReturnD_CtrlList)
                {
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        // The cancel flag is checked before each control, since every case below
                        // may run a database query.
                        if (!IsThreadGO)
                        {
                            throw new Exception("用户自行取消操作！");
                        }
                        CtrlMessage D_Message = D_CtrlList[i];
                        string ControlName = D_Message.Ctrl_DataRow["ControlName"].ToString();
                        DataTable Instance_FillDataTable = new DataTable(ControlName + "_Table");
                        Instance_FillDataTable.TableName = ControlName + "_Table";
                        // Each handled case replaces the table and renames it ControlName +
                        // "_Table", so the completion step can find a control's data by its name;
                        // control types not listed add nothing.
                        switch (D_Message.CtrlType.ToString().Trim())
                        {
                            case "Ctrl_D": //表格
                                switch (D_Message.ColumnType.ToString().Trim())
                                {
                                    case "Unit": //单位
                                        // Unit, color and size lists are all keyed by the goods ID
                                        // column of the selected row.
                                        Instance_FillDataTable = User_ChangeClass.GoodsUnitList(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        Instance_FillDataTable.TableName = ControlName + "_Table";
                                        Goods_Select_DataSet.Tables.Add(Instance_FillDataTable);
                                        break;
                                    case "GoodsColor": //颜色
                                        Instance_FillDataTable = SizeColor_ChangeClass.Get_GoodsColorList(null, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        Instance_FillDataTable.TableName = ControlName + "_Table";
                                        Goods_Select_DataSet.Tables.Add(Instance_FillDataTable);
                                        break;
                                    case "GoodsSize": //尺码
                                        Instance_FillDataTable = SizeColor_ChangeClass.Get_GoodsSizeList(null, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        Instance_FillDataTable.TableName = ControlName + "_Table";
                                        Goods_Select_DataSet.Tables.Add(Instance_FillDataTable);
                                        break;
                                    default:
                                        // Other body columns get a table only when they are bound;
                                        // the SQL text comes from Bill_Select_Before_Judge and is
                                        // run by ExecuteFill.
                                        if (D_Message.Ctrl_DataRow["Ctrl_Bind"].ToString().Trim() != "")
                                        {
                                            // Both control lists and the current control are
                                            // passed by ref, so this call may replace them.
                                            string ReturnSQLStr = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref D_Message, D_Message.Ctrl_DataRow["Ctrl_Bind"].ToString(), false, SelectRow);
                                            Instance_FillDataTable = FunctionSet.ExecuteFill(this, ReturnSQLStr);
                                            Instance_FillDataTable.TableName = ControlName + "_Table";
                                            Goods_Select_DataSet.Tables.Add(Instance_FillDataTable);
                                        }
                                        break;
                                }
                                break;
                            case "Ctrl_M": //表头
                                //这里一定要注意 客户往来单位的优先级高于供应商往来单位，要先判断客户是否为null
                                CtrlMessage Ctrl_Bill_To = null;
                                if (Ctrl_Bill_Client != null)
                                {
                                    Ctrl_Bill_To = Ctrl_Bill_Client;
                                }
                                else if (Ctrl_Bill_Supplier != null)
                                {
                                    Ctrl_Bill_To = Ctrl_Bill_Supplier;
                                }
                                // The stock control is picked in order: body stock first, then
                                // header stock, then the count-sheet number when neither stock
                                // control exists.
                                CtrlMessage Ctrl_Stock = null;
                                if (Ctrl_D_Stock != null)
                                {
                                    Ctrl_Stock = Ctrl_D_Stock;
                                }
                                else if (Ctrl_Bill_Stock != null)
                                {
                                    Ctrl_Stock = Ctrl_Bill_Stock;
                                }
                                //盘点单：没有仓库时使用表头盘点单号
                                else if (Ctrl_Bill_PD_Number != null)
                                {
                                    Ctrl_Stock = Ctrl_Bill_PD_Number;
                                }
                                string Ctrl_BatchNoID = "";
                                // The batch number is passed as the control's shown text, not as
                                // its returned ID.
                                if (Ctrl_D_BatchNo != null)
                                {
                                    Ctrl_BatchNoID = Ctrl_D_BatchNo.ShowText;
                                }
                                string Ctrl_VIPCardID = "";
                                if (Ctrl_Bill_VIPCard != null)
                                {
                                    Ctrl_VIPCardID = Ctrl_Bill_VIPCard.ReturnID;
                                }
                                Instance_FillDataTable = User_ChangeClass.PriceFollow(null, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE,
                                    Bill_TypeID, Ctrl_Bill_To, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[URate_UnitID].ToString(),
                                    SelectRow[URate_UnitName].ToString(), Convert.ToDouble(SelectRow[URate_ColumnName]), Ctrl_Stock, IsSelectBarCode, Ctrl_BatchNoID,
                                    Ctrl_VIPCardID, M_CtrlList, D_CtrlList);
                                Instance_FillDataTable.TableName = ControlName + "_Table";
                                Goods_Select_DataSet.Tables.Add(Instance_FillDataTable);
                                break;
                            case "For_BatchNo":
                                //-----批号
                                //1.根据规则判断是否开启所有批次商品自动填充批号
                                //2.根据商品批号类型+填批号规则，判断此规则是否开启或执行全部商品
                                if (!User_ChangeClass.IsBatchonType(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),ref D_Message))
                                {
                                    continue; //不匹配此规则，忽略后续代码，执行下一次循环
                                }
                                string Stock_ID = "";
                                // A batch table needs the header stock; body stock alone is not
                                // enough for this case.
                                if (Ctrl_Bill_Stock == null)
                                {
                                    continue; //没有仓库的单据不走批号匹配算法
                                }
                                Stock_ID = Ctrl_Bill_Stock.ReturnID;//往来仓库自动填充，改为不扣减库存，那就不用判断往来仓库了
                                string Position = "";
                                if (Ctrl_D_Stock_Position != null)
                                {
                                    Position = Ctrl_D_Stock_Position.ReturnID;
                                }
                                // D_DataTable, the current body rows, is passed in along with the
                                // stock and position.
                                Instance_FillDataTable = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Stock_ID, Position, D_DataTable);
                                Instance_FillDataTable.TableName = ControlName + "_Table";
                                Goods_Select_DataSet.Tables.Add(Instance_FillDataTable);
                                break;
                            case "Ctrl_B":
                                // Only the stock-quantity column of a Ctrl_B control produces a
                                // table.
                                if (D_Message.ColumnType.ToString().Trim() == "StockNum")//库存数量
                                {
                                    if (!Check_Barcode.Checked || User_ChangeClass.IsReadStockNum(BillName, true))//选中扫描枪时，由规则判断是否重新读取库存
                                    {
                                        if (Ctrl_D_Stock == null && Ctrl_Bill_Stock != null) //只有表身没选择仓库，自动从表头带出库存数量
                                        {
                                            string StockNum_StockID = "";
                                            if (Ctrl_Bill_Stock != null)
                                            {
                                                StockNum_StockID = Ctrl_Bill_Stock.ReturnID;
                                            }
                                            string StockNum_BatchNoID = "";
                                            if (Ctrl_D_BatchNo != null)
                                            {
                                                StockNum_BatchNoID = Ctrl_D_BatchNo.ShowText;
                                            }
                                            string StockNum_Position = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                StockNum_Position = Ctrl_D_Stock_Position.ReturnID;
                                            }
                                            // The result is a one-column, one-row table; for
                                            // example, a returned quantity of "12" becomes a
                                            // single row with CanUseNum = "12".
                                            Instance_FillDataTable.Columns.Add("CanUseNum", typeof(string));
                                            string D_Auxiliary = "";//现存量查询表身辅助数据参数
                                            if (Ctrl_D_Stock_Position != null)
                                                D_Auxiliary = Ctrl_D_Stock_Position.ReturnID;

                                            string D_Position = "";
                                            if (Ctrl_D_Auxiliary != null)
                                                D_Position = Ctrl_D_Auxiliary.ReturnID;

                                            string CanUserNum = User_ChangeClass.SelectStockNum(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                StockNum_BatchNoID, StockNum_StockID, StockNum_Position, 1, "", "", D_Auxiliary, D_Position);
                                            Instance_FillDataTable.Rows.Add(new string[] { CanUserNum });
                                            Instance_FillDataTable.TableName = ControlName + "_Table";
                                            Goods_Select_DataSet.Tables.Add(Instance_FillDataTable);
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                #region 快速录入模式操作
                //执行选中返回数据
                if (Is_FastBarcode)
                {
                    // The partner control uses the same rule as the header case above: client
                    // first, then supplier.
                    CtrlMessage Ctrl_To = null;
                    if (Ctrl_Bill_Client != null)
                    {
                        Ctrl_To = Ctrl_Bill_Client;
                    }
                    else if (Ctrl_Bill_Supplier != null)
                    {
                        Ctrl_To = Ctrl_Bill_Supplier;
                    }
                    CtrlMessage Ctrl_Stock = null;
                    if (Ctrl_D_Stock != null)
                    {
                        Ctrl_Stock = Ctrl_D_Stock;
                    }
                    else if (Ctrl_Bill_Stock != null)//如果表身仓库没控件
                    {
                        Ctrl_Stock = Ctrl_Bill_Stock;
                    }
                    //盘点单 表头盘点单号 强制控制
                    if (Ctrl_Bill_PD_Number != null)
                    {
                        Ctrl_Stock = Ctrl_Bill_PD_Number;
                    }
                    // SelectRow is passed by ref, so the check may change the selected row. Both
                    // the completion method and ClearSelectionState are handed over as callbacks.
                    // A true result ends the work here, and a false result runs the completion
                    // right away on the current thread.
                    if (!User_ChangeClass.SelectGoodsCheck(this, BillName, "", true, Is_FastBarcode, IsSelectBarCode, ref SelectRow, D_DataTable, SizeColor_Privilege.GoodsSize_Table, Ctrl_To, Ctrl_Stock, Select_GoodsNumber, Goods_SelectMessageComplete, ClearSelectionState))
                    {
                        try
                        {
                            // Any error from filling the controls becomes the return value, which
                            // is how fast-mode callers learn that the entry failed.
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
                    // Outside fast mode, the completion is only queued on the UI thread, so the
                    // method returns before the controls are filled.
                    RunOnUiThread(() =>
                    {
                        Goods_SelectMessageComplete(IsSelectBarCode, Select_GoodsNumber);
                    });
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // Every thrown path ends here, including the cancel checks and the not-found case
                // outside fast mode, and its message is shown in a dialog and returned.
                Fast_ErrorStr = ex.Message;
                RunOnUiThread(() =>
                {
                    FunctionSet.MessgeError(this, ex, null, _Title: "信息提示", IsShow: true);
                });
            }
            return Fast_ErrorStr;
        }

        /// <summary>
        /// Fills the body controls from Goods_Select_DataSet after a selection. sender[0] is the
        /// barcode flag (default false) and sender[1] the goods quantity text (default "1"), so a
        /// caller passing other types gets an invalid-cast error. In fast mode only the control
        /// values are cleared, a non-empty error from FillCtrlValues is thrown, and the catch
        /// throws it again so Goods_SelectMessage can return the message. Otherwise values and UI
        /// are both cleared, the fill result is ignored and errors are shown in a dialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Goods_SelectMessageComplete(params object[] sender)
        {
            try
            {
                bool IsBarCode = false;
                if (sender.Length > 0)
                {
                    IsBarCode = (bool)sender[0];
                }
                string Select_GoodsNumber = "1";
                if (sender.Length > 1)
                {
                    Select_GoodsNumber = (string)sender[1];
                }

                //清空文本框
                int ClearCtrlType = 1;
                // Barcode entry clears with type 1; goods-ID entry uses type 2 so that only the
                // goods-related controls are cleared.
                if (!IsBarCode)
                    ClearCtrlType = 2;//只清空商品相关文本框
                if (Is_FastBarcode)
                {
                    Clear_D_CtrlListText_Value(false, ClearCtrlType);//快速录入模式，只清空文本框集合中Text 和IsClear为FALSE的

                    // For example, a non-empty message such as a quantity error is thrown here,
                    // and the rethrow below keeps the same message, so it becomes Fast_ErrorStr in
                    // Goods_SelectMessage.
                    string ErrorStr = FillCtrlValues(this, IsBarCode, false, Select_GoodsNumber);
                    if (ErrorStr != "")
                    {
                        throw new Exception(ErrorStr);
                    }
                }
                else
                {
                    Clear_D_CtrlListText_Value(false, ClearCtrlType);//清空文本框集合中Text 和IsClear为FALSE的
                    Clear_D_CtrlListText_UI(false, ClearCtrlType);//清空文本框集合中想清空的Text
                    FillCtrlValues(this, IsBarCode, true, Select_GoodsNumber);
                }
            }
            catch (System.Exception ex)
            {
                if (Is_FastBarcode)
                {
                    // The original exception is kept as the inner exception, and the message is
                    // unchanged.
                    throw new Exception(ex.Message, ex);
                }
                else
                {
                    FunctionSet.MessgeError(this, ex, "", "用户反馈：单据加载失败", (BillName == null ? "" : BillName), true);
                }
            }
        }

        /// <summary>
        /// Drops the selected row and disposes the DataSet but does not replace it; the next
        /// Goods_SelectMessage call disposes it again and creates a new one before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ClearSelectionState(params object[] sender)
        {
            try
            {
                if (SelectRow != null)
                {
                    SelectRow = null;
                }
                if (Goods_Select_DataSet != null)
                {
                    Goods_Select_DataSet.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "用户反馈：单据加载失败", (BillName == null ? "" : BillName), true);
            }
        }
    }
}
