/*
 * Looks up goods for a bill line by scanned barcode or by a chosen goods ID, and gathers the extra
 * tables that the line's detail controls need. Goods_SelectMessage rebuilds Goods_Select_DataSet
 * on each call. It fills the shared SelectRow with the first match and adds one
 * "<ColumnName>_Data" table per detail control. In fast-barcode mode the result goes through
 * SelectGoodsCheck, with Goods_SelectMessageComplete and IsReturn_Handle as its completion and
 * cancel callbacks. Otherwise it goes to Select_BarCode_Action on the UI thread.
 * Btn_Edit_SelectClick fills a drop-down control's items from its ExecuteSQL and shows them in a
 * pick-list dialog.
 */
using System;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using Android.Content;
using Android.Views.InputMethods;
using FentaRix;
using System.Data;
using Android.Locations;

namespace XH_Bill
{
    //商品辅助信息类
    public partial class Bill_Assemble_Activity : Activity
    {
        //辅助信息方法----------------------------------------------------开始
        //选择辅助信息
        /// <summary>
        /// 选择辅助信息
        /// </summary>
        /// <param name="IsSelectBarCode">false 是商品模糊查询 否则条码查询</param>
        public string Goods_SelectMessage(Context context, bool IsSelectBarCode, string Select_BarCodeValue, string Select_GoodsID = "", string Select_GoodsNumber = "1", DataRow Bill_Select_DataRow = null)
        {
            // The flag is stored on the activity before any lookup runs, so it is set even when
            // the lookup fails early.
            Select_IsSelectBarCode = IsSelectBarCode;

            // This string is the method's result. It stays empty on success, and on failure it
            // holds the message of the exception caught by the outer catch or by the fast-barcode
            // callback.
            string Fast_ErrorStr = "";
            try
            {
                try
                {
                    // The tables from the previous lookup are disposed from last to first. Each
                    // dispose is wrapped on its own, so one failing table does not stop the rest.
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
                // A new DataSet is built on every call, so the fixed table names added below
                // ("SelectGoods" and "<ColumnName>_Data") do not clash with the tables of an
                // earlier lookup.
                Goods_Select_DataSet.Dispose();
                Goods_Select_DataSet = null;
                Goods_Select_DataSet = new DataSet();

                // The unit rate is reset to 1 at the start of each lookup.
                _FUnitRate = 1;

                // Next_BarCode starts as the raw scan and may be replaced by the barcode rule.
                // Later searches and the not-found message use it, not Select_BarCodeValue.
                var Next_BarCode = Select_BarCodeValue;

                try
                {
                    // The barcode rule only runs for a non-empty scan while Is_BarCode_Rule is set. If
                    // the rule returns a non-empty BarCodeValue, that value replaces the scanned
                    // code for the rest of the lookup.
                    if (Next_BarCode != "" & IsSelectBarCode == true && Is_BarCode_Rule == true)
                    {
                        BarCodeReturnValue = FunctionSet.Bill_BarCodeRule(this, Select_BarCodeValue);

                        if (BarCodeReturnValue != null)
                        {
                            if (BarCodeReturnValue.BarCodeValue != "")
                            {
                                Next_BarCode = BarCodeReturnValue.BarCodeValue; //获得新的条码...
                            }
                        }
                    }
                }
                catch
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        User_ChangeClass.ReadBarCodeRulesError(
                            context, BillName
                            );
                    });
                    Fast_ErrorStr = "扫描条码规则抑制结果集....条码：" + Select_BarCodeValue + " 因格式不符，无法抑制....";

                    // Any failure in the barcode rule ends the lookup here. The outer catch then
                    // returns this exception's message and plays the error sound.
                    throw new Exception("调用扫描条码函数失败");
                }


                // IsThreadGO is checked again between the slow steps. Once it is false, the next
                // check throws, and the outer catch ends the lookup with that message.
                if (IsThreadGO == false)
                    throw new Exception("我们发现没点结束按钮进来了，所以就直接跳转啦");

                DataTable BarCode_Table = new DataTable("SelectGoods");

                // IsOrano is passed to Select_GoodsMessage right after the search value. A
                // goods-ID search and a plain barcode search use " And". A barcode search without
                // fast mode uses "OR" when any one of the three multiple-unit login settings is
                // "1".
                string IsOrano = "OR";

                if (IsSelectBarCode == true)
                {
                    #region 条码选择方式

                    IsOrano = " And";


                    if (Is_FastBarcode == false)
                    {
                        #region 出入库转换单位条码查询

                        // The three settings are tested in order with else-if. Each one sets the
                        // same "OR", so the result is the same whichever setting is "1".
                        if (FunctionSet.ReadLoginSetValue(this, BillName + "_Assemble_DruingEnabledSales", "").ToString() == "1")
                        {
                            IsOrano = "OR";
                        }

                        #endregion

                        #region 采购转换单位条码查询

                        else if (FunctionSet.ReadLoginSetValue(this, BillName + "_Assemble_MultipleBuy", "").ToString() == "1")
                        {
                            IsOrano = "OR";
                        }

                        #endregion

                        #region 销售转换单位条码查询

                        else if (FunctionSet.ReadLoginSetValue(this, BillName + "_Assemble_MultipleSales", "").ToString() == "1")
                        {
                            IsOrano = "OR";
                        }

                        #endregion
                    }

                    if (Next_BarCode != "")
                    {
                        // When Is_Scan_Column is set and Scan_ColumnName is non-empty, Scan_ColumnName is used
                        // as the column to search. Otherwise the search uses the column and data
                        // type of the barcode control.
                        if (Is_Scan_Column && Scan_ColumnName != "")
                        {
                            BarCode_Table = User_ChangeClass.Select_GoodsMessage(
                            context,
                            BillName, 
                            M_CtrlList, 
                            CommonVariable.System_IsPDA, 
                            false, 
                            Scan_ColumnName, 
                            "And", 
                            Next_BarCode, 
                            IsOrano,
                            ref BarCodeReturnValue);
                        }
                        else
                        {
                            BarCode_Table = User_ChangeClass.Select_GoodsMessage(context,
                                BillName, M_CtrlList, CommonVariable.System_IsPDA,
                                true, Ctrl_D_BarCode.Ctrl_DataRow["ColumnName"].ToString(), Ctrl_D_BarCode.DataType,
                                Next_BarCode, IsOrano,
                                ref BarCodeReturnValue);
                        }
                    }

                    #endregion
                }
                else
                {
                    #region 商品选择

                    // An empty goods ID falls back to the ID held by the goods-name control.
                    if (Select_GoodsID == "")
                    {
                        Select_GoodsID = Ctrl_D_GoodsName.ReturnID;
                    }

                    BarCode_Table = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA,
                        false, D_GoodsID_ColumnName, "And", Select_GoodsID, " And", ref BarCodeReturnValue);

                    #endregion
                }

                // SelectRow is cleared before every search, so a row from an earlier lookup is
                // never reused. Only the first row of the result table is taken here.
                SelectRow = null;

                if (BarCode_Table != null)
                {
                    if (BarCode_Table.Rows.Count > 0)
                    {
                        SelectRow = BarCode_Table.Rows[0];
                    }
                }

                if (IsThreadGO == false)
                    throw new Exception("我们发现没点结束按钮进来了，所以就直接跳转啦");

                if (IsSelectBarCode == true)
                {
                    if (BarCodeReturnValue != null)
                    {
                        if (SelectRow == null)
                        {
                            // Second try for scans: if the rule gave no barcode but did give a
                            // code value, the goods are searched by that code. It uses Scan_ColumnName,
                            // or the barcode control's column when Scan_ColumnName is empty.
                            if (BarCodeReturnValue.BarCodeValue == "" & BarCodeReturnValue.CodeValue != "")
                            {
                                // The code-value search gets a null context, unlike the first
                                // search, which got the caller's context.
                                string CodeColumnName = Scan_ColumnName;
                                if (Scan_ColumnName == "")
                                {
                                    CodeColumnName = Ctrl_D_BarCode.Ctrl_DataRow["ColumnName"].ToString();
                                }

                                BarCode_Table = User_ChangeClass.Select_GoodsMessage(null,
                                    BillName, M_CtrlList, CommonVariable.System_IsPDA,
                                    false, CodeColumnName, "And",
                                    BarCodeReturnValue.CodeValue, " And",
                                    ref BarCodeReturnValue);

                                SelectRow = null;
                                if (BarCode_Table != null)
                                {
                                    if (BarCode_Table.Rows.Count > 0)
                                    {
                                        SelectRow = BarCode_Table.Rows[0];
                                    }
                                }
                            }
                        }
                    }
                }

                if (IsThreadGO == false)
                    throw new Exception("我们发现没点结束按钮进来了，所以就直接跳转啦");

                // Example: a scan of "123" with no match gives "没有查找出相关商品,条形码：123....". If the
                // search table itself is null, the other message is used instead.
                if (SelectRow == null)
                {
                    string NotFindMessage = "没有查找出相关商品,条形码：" + Next_BarCode + "....";

                    if (BarCode_Table == null)
                    {
                        NotFindMessage = "扫描条码规则抑制结果集....条码：" + Next_BarCode + "....";
                    }

                    Fast_ErrorStr = NotFindMessage;

                    // On a device that is not a PDA, the SQL Server connection is reset before the
                    // not-found error is raised.
                    if (CommonVariable.System_IsPDA == false)
                    {
                        FunctionSet.ReSet_SqlServer_Connection();
                    }

                    // RunOnUiThread runs the code at once when already on the UI thread and posts
                    // it there otherwise. For that reason, every sound and dialog in this method
                    // is routed through it.
                    RunOnUiThread(() =>
                    {
                        FentaRix.Global_Variables.CommonVariable.PlayNotFindPromptVoice();
                    });

                    throw new Exception(NotFindMessage);
                }

                if (BarCode_Table != null)
                {
                    // The result table is renamed "SelectGoods" whatever name the search gave it,
                    // so readers of Goods_Select_DataSet can find it by that name.
                    BarCode_Table.TableName = "SelectGoods";
                }

                // DataSet.Tables.Add throws if the table already belongs to another DataSet or if
                // its name is already used in this one. Either case ends in the outer catch.
                Goods_Select_DataSet.Tables.Add(BarCode_Table);

                if (IsThreadGO == false)
                    throw new Exception("我们发现没点结束按钮进来了，所以就直接跳转啦");

                bool SelectGoods_IsMultipleUnitValue = true;

                #region 选择的条码个数大于1个时,且设置了扫描条码唯一性验证的,则SelectGoods_IsMultipleUnitValue = false

                // When unique-barcode checking is on and the scan matched more than one row, no
                // per-control tables are built. Only the "SelectGoods" table goes on, with all its
                // rows.
                if (User_Privilege.IsBarCodes_Select == true && BarCode_Table.Rows.Count > 1)
                {
                    SelectGoods_IsMultipleUnitValue = false;
                }

                #endregion

                if (SelectGoods_IsMultipleUnitValue == true)
                {
                    try
                    {
                        // When an existing bill row is passed in, its unit ID, rate and unit name
                        // overwrite the found row, so the line keeps the unit it already had. A
                        // missing column is ignored by the empty catch.
                        if (Bill_Select_DataRow != null)
                        {
                            SelectRow[URate_UnitID] = Bill_Select_DataRow[URate_UnitID];
                            SelectRow[URate_ColumnName] = Bill_Select_DataRow[URate_ColumnName];
                            SelectRow[URate_UnitName] = Bill_Select_DataRow[URate_UnitName];
                        }
                    }
                    catch { }

                    // Each detail control can add one table named after its ColumnName plus
                    // "_Data". Two controls with the same ColumnName would make the second
                    // Tables.Add throw DuplicateNameException.
                    for (int I1 = 0; I1 < D_CtrlList.Count; I1++)
                    {
                        if (IsThreadGO == false)
                            throw new Exception("我们发现没点结束按钮进来了，所以就直接跳转啦");

                        CtrlMessage ctrl1 = D_CtrlList[I1];

                        string TableName = ctrl1.Ctrl_DataRow["ColumnName"].ToString();

                        DataTable tablenew = new DataTable(TableName + "_Data");

                        tablenew.TableName = TableName + "_Data";

                        // The switch is on CtrlType. Only the "EditText" case also looks at
                        // ColumnType, and control types not listed add no table.
                        switch (ctrl1.CtrlType.ToString().Trim())
                        {
                            case "EditText":

                                switch (ctrl1.ColumnType.ToString().Trim())
                                {
                                    // A unit column gets the unit list of the found goods, keyed
                                    // by its goods ID.
                                    case "单位":

                                        //存储类型编码
                                        tablenew = User_ChangeClass.GoodsUnitList(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());   //选择商品的单位
                                        tablenew.TableName = TableName + "_Data";
                                        Goods_Select_DataSet.Tables.Add(tablenew);

                                        break;
                                    default:

                                        // Other edit columns get a table only when they have
                                        // ExecuteSQL. The SQL is passed through
                                        // Bill_Select_Before_Judge with the found row, then run.
                                        if (ctrl1.Ctrl_DataRow["ExecuteSQL"].ToString().Trim() != "")
                                        {
                                            //存储类型编码
                                            string SqlStringValue = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrl1, ctrl1.Ctrl_DataRow["ExecuteSQL"].ToString(), false, SelectRow);

                                            tablenew = FunctionSet.ExecuteFill(this, SqlStringValue, null, true); //类型编码
                                            tablenew.TableName = TableName + "_Data";
                                            Goods_Select_DataSet.Tables.Add(tablenew);
                                        }

                                        break;
                                }

                                break;

                            #region 客户往来或供应链往来

                            // The partner control is the client control if present, otherwise the
                            // supplier control, and it may be null. The stock control prefers the
                            // detail stock over the header stock, and a PD number control
                            // overrides both.
                            case "客户往来":

                                CtrlMessage Bill_Supplier_Ctrl = null;
                                if (Ctrl_Bill_Client != null)
                                {
                                    Bill_Supplier_Ctrl = Ctrl_Bill_Client;
                                }
                                else
                                {
                                    if (Ctrl_Bill_Supplier != null)
                                    {
                                        Bill_Supplier_Ctrl = Ctrl_Bill_Supplier;
                                    }
                                }

                                CtrlMessage Bill_Stock_Ctrl = null;
                                if (Ctrl_D_Stock != null)
                                {
                                    Bill_Stock_Ctrl = Ctrl_D_Stock; //优先判断是否是分录
                                }
                                else
                                {
                                    if (Ctrl_Bill_Stock != null)
                                    {
                                        Bill_Stock_Ctrl = Ctrl_Bill_Stock;
                                    }
                                }

                                // This check comes after the stock choice, so a PD number control
                                // always wins over either stock control.
                                if (Ctrl_Bill_PD_Number != null)
                                {
                                    Bill_Stock_Ctrl = Ctrl_Bill_PD_Number; //优先判断是否盘点...
                                }

                                // The batch number is the text shown in the batch control, while
                                // the VIP number is that control's ReturnID. Both stay empty when
                                // the control is absent.
                                string BatchNo = "";
                                if (Ctrl_D_BatchNo != null)
                                {
                                    BatchNo = Ctrl_D_BatchNo.ShowText;
                                }

                                string VIPNo = "";
                                if (Ctrl_Bill_VIPCard != null)
                                {
                                    VIPNo = Ctrl_Bill_VIPCard.ReturnID;
                                }

                                //客供价格跟踪
                                tablenew = User_ChangeClass.PriceFollow(null, BillName,
                                    M_TableName, M_TableName_CE, D_TableName, D_TableName_CE,
                                    Bill_TypeID,
                                    Bill_Supplier_Ctrl,
                                    SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                    SelectRow[URate_UnitID].ToString(),
                                    SelectRow[URate_UnitName].ToString(),
                                    Convert.ToDouble(SelectRow[URate_ColumnName]),
                                    Bill_Stock_Ctrl,
                                    IsSelectBarCode, BatchNo, VIPNo,
                                    M_CtrlList, D_CtrlList);

                                tablenew.TableName = TableName + "_Data";

                                Goods_Select_DataSet.Tables.Add(tablenew);

                                break;

                            #endregion

                            #region 批次控制

                            // For goods under batch control, a batch table is built from the
                            // header stock or PD number and the optional stock position. The PD
                            // number is checked last, so its ID wins when both are present.
                            case "批次控制":

                                bool IsBatchonType = User_ChangeClass.IsBatchonType(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref ctrl1);

                                if (IsBatchonType == true)
                                {
                                    //仓库
                                    string BatchNo_Ctrl_StockID = "";
                                    // With neither a stock nor a PD number control, continue moves
                                    // to the next detail control, so no batch table is added.
                                    if (Ctrl_Bill_Stock == null & Ctrl_Bill_PD_Number == null)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        if (Ctrl_Bill_Stock != null)
                                        {
                                            BatchNo_Ctrl_StockID = Ctrl_Bill_Stock.ReturnID;
                                        }

                                        if (Ctrl_Bill_PD_Number != null)
                                        {
                                            BatchNo_Ctrl_StockID = Ctrl_Bill_PD_Number.ReturnID;
                                        }
                                    }

                                    string BatchNo_D_Stock_PositionID = "";
                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        BatchNo_D_Stock_PositionID = Ctrl_D_Stock_Position.ReturnID;
                                    }

                                    //批次号
                                    tablenew = User_ChangeClass.BatchNoFollow(null, BillName,
                                        SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                        BatchNo_Ctrl_StockID, BatchNo_D_Stock_PositionID, D_DataTable, "", "", "", "", "");

                                    tablenew.TableName = TableName + "_Data";
                                    Goods_Select_DataSet.Tables.Add(tablenew);
                                }

                                break;

                            #endregion

                            #region 库存数量

                            // The stock quantity table is built only when ColumnType is also
                            // "库存数量". Either the barcode box is unchecked or IsReadStockNum allows
                            // reading, and there is no detail stock control.
                            case "库存数量":

                                if (ctrl1.ColumnType.ToString().Trim() == "库存数量")
                                {
                                    if (Check_Barcode.Checked == false || User_ChangeClass.IsReadStockNum(BillName, false) == true)
                                    {
                                        if (Ctrl_D_Stock == null)
                                        {
                                            string StockID = "";
                                            if (Ctrl_Bill_Stock != null)
                                            {
                                                StockID = Ctrl_Bill_Stock.ReturnID;
                                            }

                                            if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID != "")
                                            {
                                                StockID = Ctrl_D_Stock.ReturnID;
                                            }

                                            string Stock_BatchNo = "";
                                            if (Ctrl_D_BatchNo != null)
                                            {
                                                Stock_BatchNo = Ctrl_D_BatchNo.ShowText;
                                            }

                                            string Stock_PositionID = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                Stock_PositionID = Ctrl_D_Stock_Position.ReturnID;
                                            }

                                            // The table is the new empty one made for this
                                            // control. It gets a single string column
                                            // "IsStockBatchNo" and one row holding
                                            // SelectStockNum's result.
                                            tablenew.Columns.Add("IsStockBatchNo", typeof(string));

                                            string Stock_PositionID_value = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                Stock_PositionID_value = Ctrl_D_Stock_Position.ReturnID;
                                            }

                                            string Auxiliary = "";
                                            if (Ctrl_D_Auxiliary != null)
                                            {
                                                Auxiliary = Ctrl_D_Auxiliary.ReturnID;
                                            }

                                            // The stock ID comes from the header stock control.
                                            // The batch number is the batch control's shown text,
                                            // and the position ID is passed twice, as the
                                            // positional argument and as the later value argument.
                                            string IsStockBatchNo = User_ChangeClass.SelectStockNum(null, BillName,
                                                SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                Stock_BatchNo, StockID, Stock_PositionID, 1, "", "",
                                                Stock_PositionID_value, Auxiliary);


                                            tablenew.Rows.Add(new object[] { IsStockBatchNo });

                                            tablenew.TableName = TableName + "_Data";
                                            Goods_Select_DataSet.Tables.Add(tablenew);
                                        }
                                    }
                                }

                                break;

                            #endregion
                        }
                    }
                }

                // Fast mode resolves the partner and stock controls again, with the same
                // precedence as the "客户往来" case, before handing the row to SelectGoodsCheck.
                if (Is_FastBarcode == true)
                {
                    #region 快速扫描条码

                    CtrlMessage Bill_Supplier_Ctrl = null;
                    if (Ctrl_Bill_Client != null)
                    {
                        Bill_Supplier_Ctrl = Ctrl_Bill_Client;
                    }
                    else
                    {
                        if (Ctrl_Bill_Supplier != null)
                        {
                            Bill_Supplier_Ctrl = Ctrl_Bill_Supplier;
                        }
                    }


                    CtrlMessage Bill_Stock_Ctrl = null;
                    if (Ctrl_D_Stock != null)
                    {
                        Bill_Stock_Ctrl = Ctrl_D_Stock; //优先判断是否是分录
                    }
                    else
                    {
                        if (Ctrl_Bill_Stock != null)
                        {
                            Bill_Stock_Ctrl = Ctrl_Bill_Stock;
                        }
                    }


                    if (Ctrl_Bill_PD_Number != null)
                    {
                        Bill_Stock_Ctrl = Ctrl_Bill_PD_Number; //优先判断是否盘点...
                    }

                    {
                        #region 客供价格跟踪

                        // SelectGoodsCheck receives Goods_SelectMessageComplete as its
                        // continuation and IsReturn_Handle as its cancel handler, along with
                        // SelectRow by ref.
                        if (User_ChangeClass.SelectGoodsCheck(this, BillName, "",
                                true,
                                Is_FastBarcode,
                                IsSelectBarCode,
                                ref SelectRow, D_DataTable, null,
                                Bill_Supplier_Ctrl, Bill_Stock_Ctrl, Select_GoodsNumber,
                                Goods_SelectMessageComplete,
                                IsReturn_Handle
                                ) == false)
                        {
                            // When SelectGoodsCheck returns false, the completion runs here
                            // directly. In fast mode it rethrows its errors, so their message
                            // becomes this method's result.
                            try
                            {
                                Goods_SelectMessageComplete(IsSelectBarCode, Select_GoodsNumber);
                            }
                            catch
                            (Exception err)
                            {
                                Fast_ErrorStr = err.Message;
                            }
                        }

                        #endregion
                    }

                    #endregion
                }
                else
                {
                    // Outside fast mode, the shared dialog is shown first, then the found table
                    // goes to Select_BarCode_Action, all on the UI thread.
                    RunOnUiThread(() =>
                    {
                        CommonVariable.Select_XHDialog(this, BillName, M_CtrlList);
                        // The goods found go on as Bill_Assemble_Activity.HandlerBuilders.cs's Select_BarCode_Action takes them (defined for this step, started
                        // nowhere): the wait dialog closed, a picker for several rows, else the goods check and the fill.
                        Select_BarCode_Action(BarCode_Table, Bill_Select_DataRow, IsSelectBarCode, Select_GoodsNumber)();
                    });
                }
            }
            catch (Exception ex)
            {
                // Every failure in the lookup, including not-found and a cleared IsThreadGO,
                // arrives here. The message is returned and an error sound plays: the pad sound on
                // a non-PDA device, PDASound with 0 on a PDA.
                Fast_ErrorStr = ex.Message;

                RunOnUiThread(() =>
                {
                    if (CommonVariable.System_IsPDA == false)
                    {
                        User_ChangeClass.PadSound();
                    }
                    else
                    {
                        User_ChangeClass.PDASound(this, 0);
                    }
                });
            }

            // Callers can treat an empty string as success, since it stays empty unless an error
            // message was stored.
            return Fast_ErrorStr;
        }

        /// <summary>
        /// 往来价格跟踪回调函数
        /// </summary>
        public void Goods_SelectMessageComplete(params object[] sender)
        {
            try
            {
                bool IsSelectBarCodeValue = false;
                // sender[0] is read as the bool for barcode mode and sender[1] as the goods-number
                // string, defaulting to false and "1". A wrong type throws InvalidCastException,
                // which the catch below handles.
                if (sender.Length != 0)
                {
                    IsSelectBarCodeValue = (bool)sender[0];
                }

                string Select_GoodsNumberValue = "1";
                if (sender.Length > 1)
                {
                    Select_GoodsNumberValue = (string)sender[1];
                }

                // Example: a barcode lookup gives 1, and a goods-name lookup gives 2. The value is
                // passed to both clear methods and tells them from which detail cell to clear.
                int IndexValueCell = 1;
                if (IsSelectBarCodeValue == false)
                {
                    IndexValueCell = 2;
                }

                if (Is_FastBarcode == true)
                {
                    //清空自身以下编码列和数量列的字段值
                    Clear_D_CtrlListText_Value(false, IndexValueCell);

                    // In fast mode a non-empty ControlAssemble result is turned into an exception.
                    // In the other mode the result is ignored.
                    string returnValue = ControlAssemble(this, IsSelectBarCodeValue, false, Select_GoodsNumberValue);
                    if (returnValue != "")
                        throw new Exception(returnValue);
                }
                else
                {
                    //清空UI显示数据
                    Clear_D_CtrlListText_Value(false, IndexValueCell);
                    Clear_D_CtrlListText_UI(false, IndexValueCell);

                    // The UI is cleared as well as the values here, and ControlAssemble gets true
                    // for its third argument, where fast mode passes false.
                    ControlAssemble(this, IsSelectBarCodeValue, true, Select_GoodsNumberValue);

                }
            }
            catch (Exception ex)
            {
                // In fast mode the error is rethrown with the original as inner exception, so
                // Goods_SelectMessage's own catch can record it. Otherwise it is shown through
                // MessgeError.
                if (Is_FastBarcode == true)
                {
                    throw new Exception(ex.Message, ex);
                }

                #region 异常处理

                FunctionSet.MessgeError(
                      this,
                      ex,
                      "",
                      "出/入库商品回调函数出错",
                      $"{BillName}",
                      true
                      );
                #endregion
            }
        }

        /// <summary>
        /// 点击取消函数的复原赋值
        /// </summary>
        private void IsReturn_Handle(params object[] sender)
        {
            try
            {
                // Called when the goods check is cancelled. It drops the found row and disposes
                // the DataSet built for it, so no stale goods stay on the activity.
                SelectRow = null;
                Goods_Select_DataSet?.Dispose();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(
                this,
                ex,
                "",
                "出/入库商品回调函数出错",
                $"{BillName}",
                true
                );
            }
        }


        /// <summary>
        /// 点击下拉式控件触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void Btn_Edit_SelectClick(object sender, EventArgs e)
        {
            // A null sender returns at once. Every other failure, including a sender that is not a
            // Button, goes to the catch and is shown with MessgeError.
            if (sender == null)
            {
                return;
            }

            try
            {
                Button btn1 = (Button)sender;

                // The soft keyboard is hidden for the button's window before the pick-list opens.
                InputMethodManager imm1 = (InputMethodManager)this.GetSystemService(Context.InputMethodService);

                imm1.HideSoftInputFromWindow(btn1.WindowToken, HideSoftInputFlags.None);

                imm1.Dispose();

                //控件索引--BTN+100
                int Index = Convert.ToInt16(btn1.Tag);
                // ComBox_CtrlIndex keeps the raw tag, which is negative for detail controls,
                // before Index is turned into a list position.
                ComBox_CtrlIndex = Index;

                CtrlMessage Ctrl_item = null;

                // A tag of zero or more indexes the header list M_CtrlList. A negative tag maps to
                // the detail list. Example: a tag of -103 gives Math.Abs(-103) - 100 = 3, so
                // D_CtrlList[3].
                if (Index >= 0)
                {
                    Ctrl_item = M_CtrlList[Index];
                }
                else
                {
                    Index = Math.Abs(Index) - 100;

                    Ctrl_item = D_CtrlList[Index];
                }

                // The control's ExecuteSQL goes through Bill_Select_Before_Judge with the current
                // SelectRow, which may be null when no goods are chosen.
                string SqlStringValue = User_ChangeClass.Bill_Select_Before_Judge(null, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_item, Ctrl_item.Ctrl_DataRow["ExecuteSQL"].ToString(), false, SelectRow);

                #region 获取数据源，赋值给控件

                try
                {
                    Ctrl_item.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlStringValue, null, true); //类型编码

                    // Example: three rows give a 4-slot array. Slots 0 to 2 take each row's
                    // display value and slot 3 is "". With no rows, the 1-slot array holds just
                    // "".
                    Ctrl_item.ComBox_Items = new string[1];

                    if (Ctrl_item.ComBoxDataTable.Rows.Count > 0)
                    {
                        Ctrl_item.ComBox_Items = new string[Ctrl_item.ComBoxDataTable.Rows.Count + 1];
                    }

                    // The display column is the second comma-separated part of ColumnValue. If
                    // that column or part is missing, the empty catch leaves the items as they
                    // were when the error hit.
                    for (int a = 0; a < Ctrl_item.ComBoxDataTable.Rows.Count; a++)
                    {
                        Ctrl_item.ComBox_Items[a] = Ctrl_item.ComBoxDataTable.Rows[a][Ctrl_item.Ctrl_DataRow["ColumnValue"].ToString().Split(',')[1].ToString()].ToString();
                    }

                    Ctrl_item.ComBox_Items[Ctrl_item.ComBoxDataTable.Rows.Count] = "";
                }
                catch { }

                #endregion

                User_Dialog XHDialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                // The title drops full-width colons and left parentheses from the prompt text.
                // Example: a PromptText of "A：" gives the title "请选择A...".
                XHDialog.SetTitle("请选择" + Ctrl_item.Ctrl_DataRow["PromptText"].ToString().Trim().Replace("：", "").Replace("（", "") + "...");
                XHDialog.SetTitleSize(25);

                // Picking an item calls ComBox_ItemSelected. The trailing empty item lets the user
                // choose a blank value.
                XHDialog.SetListView_CheckBox(Ctrl_item.ComBox_Items,
                 ComBox_ItemSelected,
                false, false, true);

                XHDialog.Show();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(
                    this,
                    ex,
                    "",
                    "",
                    BillName + "--辅助信息选择界面出错",
                    true);
            }
        }

        //辅助信息方法----------------------------------------------------结束
    }
}
