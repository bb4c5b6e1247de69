/*
 * Looks up one goods item for a bill detail line, either from a scanned barcode or from a chosen
 * goods ID. It gathers the goods row and per-control extra tables (units, prices, batches, stock)
 * into Goods_Select_DataSet, and keeps the first found row in the shared SelectRow field.
 * Goods_SelectMessage does the lookups and checks IsThreadGO between steps, so clearing that flag
 * stops the work early. It then hands off to Goods_SelectMessageComplete: through SelectGoodsCheck
 * or directly in fast barcode mode, or on the UI thread otherwise; that method clears the detail
 * fields and fills them from the selection. GoodsSelectCancel drops SelectRow and disposes the
 * data set.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;

using System;
using System.Data;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        #region 商品操作事件

        #region 商品选择

        /// <summary>
        /// 获取商品选择编码（条码）后续操作
        /// </summary>
        /// <param name="Select_BarCodeValue">选择的商品编码（条码）</param>
        /// <param name="IsSelectBarCode">Select_BarCodeValue 是否为条码 </param>
        /// <returns>返回搜索商品是否有误</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Goods_SelectMessage(Context context, bool IsSelectBarCode, string Select_BarCodeValue, string Select_GoodsID = "", string Select_GoodsNumber = "1", string Select_StoreID = "", string Select_UnitID = "", string Select_BathNo = "", DataRow Bill_Select_DataRow = null)
        {

            #region 变量
            /// <summary>
            /// 返回值
            /// </summary>
            string Fast_ErrorStr = "";

            /// <summary>
            /// 是否是快速导入（扫描、请求）
            /// </summary>
            Select_IsSelectBarCode = IsSelectBarCode;
            #endregion

            // Every failure, including the cancellation exceptions thrown below, reaches the outer
            // catch. That catch makes the exception's message the return value and reports the
            // error on the UI thread.
            try
            {
                #region 变量
                /// <summary>
                /// 当前选择行
                /// </summary>
                DataTable BarCode_Table;
                #endregion

                // The previous selection's data set is disposed and replaced, so tables from an
                // earlier item never mix with this one. The completion step reads the same field,
                // so it must be rebuilt before any table is added.
                Goods_Select_DataSet.Dispose();
                Goods_Select_DataSet = new DataSet();

                // _FUnitRate is reset to 1 at the start of every selection, before any unit data
                // for the new item is known.
                _FUnitRate = 1;

                #region 条码编码解析
                try
                {
                    // The barcode rule runs only for non-empty scanned input while IsBarCode_Rule is
                    // set. It parses the text box contents, not Select_BarCodeValue.
                    if (Select_BarCodeValue != "" && IsSelectBarCode && IsBarCode_Rule)
                    {
                        // The rule result is kept in BarCodeReturnValue. The lookups below take it
                        // by ref, and the retry block later inspects its BarCodeValue and
                        // CodeValue.
                        BarCodeReturnValue = FentaRix.Global_Variables.FunctionSet.Bill_BarCodeRule(this, EText_Barcode.Text.Trim());
                        if (BarCodeReturnValue != null && BarCodeReturnValue.BarCodeValue != "")
                        {
                            // A rule that yields a value replaces the search key. The text box is
                            // updated through RunOnUiThread because this method may be running on
                            // another thread.
                            Select_BarCodeValue = BarCodeReturnValue.BarCodeValue;
                            RunOnUiThread(() =>
                            {
                                EText_Barcode.Text = Select_BarCodeValue;
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The rethrow sends control to the outer catch, which sets the return value
                    // from the new exception's message.
                    Fast_ErrorStr = "条码（" + Select_BarCodeValue + "）解析异常：" + ex.Message;
                    throw new Exception("条码解析异常：" + ex.Message);
                }
                #endregion

                #region 获取商品结果
                // IsThreadGO works as a cancel flag that is checked between the slow steps. When
                // it is false, this throw ends the method through the outer catch, and the
                // cancellation message is returned.
                if (!IsThreadGO) { throw new Exception("用户取消操作"); }
                // Starting from an empty table means an empty scanned code, which skips the
                // lookup, still reaches the not-found path below rather than a null reference.
                BarCode_Table = new DataTable("Goods");
                if (IsSelectBarCode)//扫描商品
                {
                    #region 获取商品信息

                    // Return_StockType is the text passed to the lookup for an item without stock.
                    // Outside fast barcode mode, the bill's login settings are checked in a fixed
                    // order: IsRequireBarCode, then IsRequireBatch, then IsRequireStock. The first
                    // whose stored text is exactly "True" picks its description. For example,
                    // settings False, True, True choose the IsRequireBatch branch.
                    string Return_StockType = "此商品无库存";
                    if (!Is_FastBarcode)
                    {
                        if (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "IsRequireBarCode", "").ToString() == "True")
                        {
                            Return_StockType = FentaRix.Global_Variables.ErrorVariable.Get_Warehouse_Stock_1Description;
                        }
                        else if (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "IsRequireBatch", "").ToString() == "True")
                        {
                            Return_StockType = FentaRix.Global_Variables.ErrorVariable.Get_Warehouse_Stock_2Description;
                        }
                        else if (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "IsRequireStock", "").ToString() == "True")
                        {
                            Return_StockType = FentaRix.Global_Variables.ErrorVariable.Get_Warehouse_Stock_NoDescription;
                        }
                    }

                    if (Select_BarCodeValue != "")
                    {
                        // When IsBarCode_SelectByColumn is set and BarCode_SelectColumn is non-empty, the search uses that
                        // column. Otherwise it uses the barcode control's column and data type.
                        if (IsBarCode_SelectByColumn && BarCode_SelectColumn != "")
                        {
                            // The configured column is searched with the boolean argument false
                            // and no data type. The default path passes true along with the
                            // barcode control's column name and DataType.
                            BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, M_CtrlList, FentaRix.Global_Variables.CommonVariable.System_IsPDA, false, BarCode_SelectColumn, "", Select_BarCodeValue, Return_StockType, ref BarCodeReturnValue, "", null);
                        }
                        else
                        {
                            BarCode_Table = User_ChangeClass.Select_GoodsMessage(context, BillName, M_CtrlList, FentaRix.Global_Variables.CommonVariable.System_IsPDA, true, Ctrl_D_BarCode.Ctrl_DataRow["ColumnName"].ToString(), Ctrl_D_BarCode.DataType, Select_BarCodeValue, Return_StockType, ref BarCodeReturnValue, "", null);
                        }

                    }
                    #endregion
                }
                else
                {
                    #region 获取商品信息

                    // With no goods ID passed in, the ID currently held by the goods-name control
                    // is used.
                    if (Select_GoodsID == "")
                    {
                        Select_GoodsID = Ctrl_D_GoodsName.ReturnID;
                    }
                    // Unlike the scan path, this lookup passes the activity as context, uses the
                    // fixed no-stock text, and forwards Bill_Select_DataRow.
                    BarCode_Table = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, FentaRix.Global_Variables.CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "", Select_GoodsID, "此商品无库存", ref BarCodeReturnValue, "", Bill_Select_DataRow);

                    #endregion
                }
                // SelectRow is shared with the completion step and the callbacks. Only the first
                // row of the result is taken, even when several rows match.
                SelectRow = null;
                if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                {
                    SelectRow = BarCode_Table.Rows[0];
                }
                if (!IsThreadGO) { throw new Exception("用户取消操作"); }
                #endregion


                #region 判断是否异性条码（找不到则用原样码再匹配一次）
                // A second try runs only for a scan that found nothing, where the barcode rule
                // produced no value but kept a CodeValue. The raw code is then searched in the
                // BarCode_SelectColumn column.
                if (IsSelectBarCode && BarCodeReturnValue != null && SelectRow == null && BarCodeReturnValue.BarCodeValue == "" && BarCodeReturnValue.CodeValue != "")
                {
                    // The retry passes a null context and overwrites both BarCode_Table and
                    // BarCodeReturnValue, so the checks below see only this second lookup.
                    string _Ctrl_D_BarCodeName = BarCode_SelectColumn;
                    BarCode_Table = User_ChangeClass.Select_GoodsMessage(null, BillName, M_CtrlList, FentaRix.Global_Variables.CommonVariable.System_IsPDA, false, _Ctrl_D_BarCodeName, "", BarCodeReturnValue.CodeValue, "此商品无库存", ref BarCodeReturnValue, "", null);
                    SelectRow = null;
                    if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                    {
                        SelectRow = BarCode_Table.Rows[0];
                    }

                }
                #endregion


                if (!IsThreadGO) { throw new Exception("用户取消操作"); }
                // A missing row is reported to the user here. The throw then ends the method
                // through the outer catch, which also reports the thrown exception and returns its
                // message.
                if (SelectRow == null)
                {
                    #region 显示错误
                    string ErrorStr = "" + Select_BarCodeValue + ",该商品编码不存在或不可在此模块操作"; ;
                    // A null table, as opposed to an empty one, gets the parse-failure wording
                    // instead of the not-found wording.
                    if (BarCode_Table == null)
                    {
                        ErrorStr = "条码（" + Select_BarCodeValue + "）解析异常：" + "";
                    }
                    Fast_ErrorStr = ErrorStr;
                    // On non-PDA devices the connection is reset through
                    // ReSet_SqlServer_Connection after a failed lookup.
                    if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        FentaRix.Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                    }
                    RunOnUiThread(() =>
                    {
                        Comm.ShowMessage(this, ErrorStr, "提示");
                    });
                    throw new Exception("用户取消操作");
                    #endregion
                }


                #region 其他商品资料
                // Reaching here means BarCode_Table has at least one row. Renaming it to "Goods"
                // gives it that name whichever lookup produced it, and it becomes the first table
                // in the data set.
                if (BarCode_Table != null)
                {
                    BarCode_Table.TableName = "Goods";
                }

                Goods_Select_DataSet.Tables.Add(BarCode_Table);
                #endregion

                if (!IsThreadGO) { throw new Exception("用户取消操作"); }

                #region 辅助表数据查询

                // IsOption gates all the extra-table queries. When the IsBarCodes_Select privilege
                // is on and the lookup returned more than one row, they are skipped; for example,
                // two matching rows leave the data set holding only the Goods table.
                bool IsOption = true;

                if (User_Privilege.IsBarCodes_Select)
                {
                    if (BarCode_Table.Rows.Count > 1)
                    {
                        IsOption = false;
                    }
                }

                if (IsOption)
                {
                    #region 刷新换算率
                    try
                    {
                        // When re-selecting from an existing bill line, that line's unit ID, rate
                        // and unit name overwrite the looked-up row, so the price query below uses
                        // the unit already on the bill. Any failure, such as a missing column, is
                        // ignored.
                        if (Bill_Select_DataRow != null)
                        {
                            SelectRow[URate_UnitID] = Bill_Select_DataRow[URate_UnitID];
                            SelectRow[URate_ColumnName] = Bill_Select_DataRow[URate_ColumnName];
                            SelectRow[URate_UnitName] = Bill_Select_DataRow[URate_UnitName];
                        }
                    }
                    catch
                    {
                    }
                    #endregion


                    // Each detail control may add one table named from its DiyName plus a fixed
                    // suffix. DataSet table names must be unique, so two controls with the same
                    // DiyName that both add a table would make Tables.Add throw and end the
                    // selection with an error.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {

                        if (!IsThreadGO) { throw new Exception("用户取消操作"); }

                        FentaRix.Struct_Class.CtrlMessage Ctrl_Value_Temp = D_CtrlList[i];
                        string D_CtrlList_i_Ctrl_DataRow_DiyName = D_CtrlList[i].Ctrl_DataRow["DiyName"].ToString();
                        DataTable Data_Table_Temp = new DataTable(D_CtrlList_i_Ctrl_DataRow_DiyName + "_额外数据源");
                        Data_Table_Temp.TableName = D_CtrlList_i_Ctrl_DataRow_DiyName + "_额外数据源";
                        #region 后台数据集合
                        switch (D_CtrlList[i].CtrlType.ToString().Trim())
                        {
                            case "EditText":
                                #region 数据类型处理
                                switch (D_CtrlList[i].ColumnType.ToString().Trim())
                                {//数据来源
                                    case "select_unit"://商品单位信息
                                        // select_unit controls get the goods' unit list. The name
                                        // is set again because the returned table replaces the one
                                        // created above.
                                        Data_Table_Temp = User_ChangeClass.GoodsUnitList(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        Data_Table_Temp.TableName = D_CtrlList_i_Ctrl_DataRow_DiyName + "_额外数据源";
                                        Goods_Select_DataSet.Tables.Add(Data_Table_Temp);
                                        break;
                                    default:
                                        // Other EditText controls add a table only when they carry
                                        // a SelectSQL. Bill_Select_Before_Judge first completes
                                        // the statement against the master and detail controls and
                                        // SelectRow, and then it is executed.
                                        if (Ctrl_Value_Temp.Ctrl_DataRow["SelectSQL"].ToString().Trim() != "")
                                        {
                                            string PlusSql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Value_Temp, Ctrl_Value_Temp.Ctrl_DataRow["SelectSQL"].ToString(), true, SelectRow);
                                            Data_Table_Temp = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, PlusSql, null, true, false);
                                            Data_Table_Temp.TableName = D_CtrlList_i_Ctrl_DataRow_DiyName + "_额外数据源";
                                            Goods_Select_DataSet.Tables.Add(Data_Table_Temp);
                                        }
                                        break;
                                }
                                #endregion
                                break;
                            case "String_Price":
                                {
                                    // The trading party is the client control when present, else
                                    // the supplier control, else null.
                                    FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Client_Temp = null;
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        Ctrl_Bill_Client_Temp = Ctrl_Bill_Client;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        Ctrl_Bill_Client_Temp = Ctrl_Bill_Supplier;
                                    }

                                    // The stock source prefers the detail stock control, then the
                                    // bill stock control. If the chosen one has an empty ReturnID,
                                    // the bill stock control is used instead. When neither exists,
                                    // reading ReturnID on null throws, and the empty catch leaves
                                    // the value null.
                                    FentaRix.Struct_Class.CtrlMessage _Stock_Message = null;
                                    if (Ctrl_D_Stock != null)
                                    {
                                        _Stock_Message = Ctrl_D_Stock;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        _Stock_Message = Ctrl_Bill_Stock;
                                    }
                                    try
                                    {
                                        if (_Stock_Message.ReturnID == "")
                                        {
                                            _Stock_Message = Ctrl_Bill_Stock;
                                        }
                                    }
                                    catch
                                    { }

                                    string _D_BatchNo = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        _D_BatchNo = Ctrl_D_BatchNo.ShowText;
                                    }
                                    string _Ctrl_Bill_VIPCardReturnID = "";
                                    if (Ctrl_Bill_VIPCard != null)
                                    {
                                        _Ctrl_Bill_VIPCardReturnID = Ctrl_Bill_VIPCard.ReturnID;
                                    }
                                    string Select_UnitID_Temp = Select_UnitID;
                                    if (Select_UnitID_Temp == "")
                                    {
                                        Select_UnitID_Temp = SelectRow[URate_UnitID].ToString();
                                    }

                                    Data_Table_Temp = User_ChangeClass.PriceFollow(null, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID,
                                        Ctrl_Bill_Client_Temp,
                                        SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                        Select_UnitID_Temp, SelectRow[URate_UnitName].ToString(), Convert.ToDouble(SelectRow[URate_ColumnName]),
                                        _Stock_Message as FentaRix.Struct_Class.CtrlMessage,
                                        IsSelectBarCode,
                                        _D_BatchNo, _Ctrl_Bill_VIPCardReturnID, M_CtrlList, D_CtrlList);
                                    Data_Table_Temp.TableName = D_CtrlList_i_Ctrl_DataRow_DiyName + "_额外数据源";
                                    Goods_Select_DataSet.Tables.Add(Data_Table_Temp);
                                }
                                break;
                            case "String_IsBatch"://批次/生产日期/有效期至/有效时长 关系
                                // A batch table is built only when IsBatchonType returns true for
                                // this goods. That call may also change Ctrl_Value_Temp through
                                // ref.
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_Value_Temp))
                                {
                                    string _Ctrl_Bill_StockReturnID = "";
                                    if (Ctrl_Bill_Stock != null)
                                    {
                                        _Ctrl_Bill_StockReturnID = Ctrl_Bill_Stock.ReturnID;
                                    }
                                    else
                                    {
                                        // Without a bill stock control, continue moves the for
                                        // loop to the next control, so no table is added for this
                                        // one.
                                        continue;
                                    }
                                    string _D_Ctrl_D_Stock_PositionReturnID = "";
                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        _D_Ctrl_D_Stock_PositionReturnID = Ctrl_D_Stock_Position.ReturnID;
                                    }

                                    // A store ID passed by the caller overrides the bill stock
                                    // control's ID.
                                    if (Select_StoreID != "")
                                    {
                                        _Ctrl_Bill_StockReturnID = Select_StoreID;
                                    }
                                    Data_Table_Temp = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), _Ctrl_Bill_StockReturnID, _D_Ctrl_D_Stock_PositionReturnID, D_DataTable, "", "", "", "", "");
                                    Data_Table_Temp.TableName = D_CtrlList_i_Ctrl_DataRow_DiyName + "_额外数据源";
                                    Goods_Select_DataSet.Tables.Add(Data_Table_Temp);

                                }
                                break;
                            case "Ctrl_Load":
                                #region 获取库存
                                // Only the bottom-bar select control loads a stock figure, and
                                // only when the barcode checkbox is off or IsReadStockNum returns
                                // true.
                                if (D_CtrlList[i].ColumnType.ToString().Trim() == FentaRix.Global_Variables.ErrorVariable.Type_System_BottomBar_Select)
                                {
                                    if (!Check_Barcode.Checked || User_ChangeClass.IsReadStockNum(BillName, false))
                                    {
                                        // The figure is fetched only when there is no detail stock
                                        // control but a bill stock control exists. The stock ID
                                        // comes from Select_StoreID if given, otherwise from the
                                        // bill stock control.
                                        if (Ctrl_D_Stock == null && Ctrl_Bill_Stock != null)
                                        {

                                            string _Ctrl_Bill_StockReturnID = "";
                                            if (Ctrl_Bill_Stock != null)
                                            {
                                                _Ctrl_Bill_StockReturnID = Ctrl_Bill_Stock.ReturnID;
                                            }
                                            if (Ctrl_D_Stock != null)
                                            {
                                                if (Ctrl_D_Stock.ReturnID != "")
                                                {
                                                    _Ctrl_Bill_StockReturnID = Ctrl_D_Stock.ReturnID;
                                                }
                                            }

                                            string _D_BatchNo = "";
                                            if (Ctrl_D_BatchNo != null)
                                            {
                                                _D_BatchNo = Ctrl_D_BatchNo.ShowText;
                                            }
                                            string _D_Ctrl_D_Stock_PositionReturnID = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                _D_Ctrl_D_Stock_PositionReturnID = Ctrl_D_Stock_Position.ReturnID;
                                            }
                                            if (Select_StoreID != "")
                                            {
                                                _Ctrl_Bill_StockReturnID = Select_StoreID;
                                            }
                                            // The result is a one-column, one-row table holding
                                            // the returned stock number as text.
                                            Data_Table_Temp.Columns.Add("NowStockNum", typeof(string));
                                            string _NowStockNum = User_ChangeClass.SelectStockNum(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), _D_BatchNo, _Ctrl_Bill_StockReturnID, _D_Ctrl_D_Stock_PositionReturnID, 1, "", "", "", "");
                                            Data_Table_Temp.Rows.Add(_NowStockNum);
                                            Data_Table_Temp.TableName = D_CtrlList_i_Ctrl_DataRow_DiyName + "_额外数据源";
                                            Goods_Select_DataSet.Tables.Add(Data_Table_Temp);

                                        }
                                    }
                                }
                                #endregion
                                break;
                        }
                        #endregion
                    }
                }
                #endregion

                #region 快速条码录入为扫描商品
                // In fast barcode mode the completion runs on the current thread, and its failures
                // become the return value; otherwise it is posted to the UI thread.
                if (Is_FastBarcode)
                {
                    FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Client_Temp = null;
                    if (Ctrl_Bill_Client != null)
                    {
                        Ctrl_Bill_Client_Temp = Ctrl_Bill_Client;
                    }
                    else if (Ctrl_Bill_Supplier != null)
                    {
                        Ctrl_Bill_Client_Temp = Ctrl_Bill_Supplier;
                    }

                    FentaRix.Struct_Class.CtrlMessage _Stock_Message = null;
                    if (Ctrl_D_Stock != null)
                    {
                        _Stock_Message = Ctrl_D_Stock;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        _Stock_Message = Ctrl_Bill_Stock;
                    }

                    // SelectGoodsCheck receives SelectRow by ref, along with the completion and
                    // cancel methods as callbacks. When it returns false, the completion is run
                    // here directly.
                    if (!User_ChangeClass.SelectGoodsCheck(this, BillName, Source_BillName, false, Is_FastBarcode, IsSelectBarCode,
                        ref SelectRow,
                        D_DataTable, null, Ctrl_Bill_Client_Temp, _Stock_Message as FentaRix.Struct_Class.CtrlMessage,
                        Select_GoodsNumber, Goods_SelectMessageComplete, GoodsSelectCancel))
                    {
                        try
                        {
                            // Goods_SelectMessageComplete reads its arguments by position: index 2
                            // as a stock ID, index 3 as a barcode and index 4 as a batch number.
                            // In fast mode it rethrows its failures, so their message is captured
                            // here.
                            Goods_SelectMessageComplete(IsSelectBarCode, Select_GoodsNumber, Select_BathNo, Select_StoreID, Select_UnitID);
                        }
                        catch (Exception ex)
                        {
                            Fast_ErrorStr = ex.Message;
                        }
                    }
                }
                else
                {
                    //界面线程
                    RunOnUiThread(() =>
                    {
                        // The selected row's unit is saved to User_Privilege.Save_TempUnitID
                        // before the detail fields are filled. RunOnUiThread posts the action when
                        // called off the UI thread, so this method can return before the fill has
                        // run.
                        User_Privilege.Save_TempUnitID = SelectRow[URate_UnitID].ToString();

                        Goods_SelectMessageComplete(IsSelectBarCode, Select_GoodsNumber);
                    });
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Both the return value and the error report use this exception, so a cancelled or
                // not-found selection exits with the cancellation message.
                Fast_ErrorStr = ex.Message;
                RunOnUiThread(() =>
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", BillName, false);
                });
            }

            // An empty string means no error was caught on this path. Failures inside the posted
            // UI action are not reflected here.
            return Fast_ErrorStr;
        }
        /// <summary>
        /// 商品主资料选择提交
        /// </summary>
        /// <param name="IsSelectBarCode">选择方式是否为扫描（否则为请求）</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Goods_SelectMessageComplete(params object[] sender)
        {
            // Arguments arrive as a params array so the method can act as a callback. Index 0 is
            // the scan flag, 1 the Select_GoodsNumber text, 2 a stock ID, 3 a barcode and 4 a
            // batch number; missing entries keep their defaults.
            try
            {
                bool IsSelectBarCode = false;
                if (sender.Length > 0)
                {
                    IsSelectBarCode = (bool)sender[0];
                }
                // With fewer than two arguments, Select_GoodsNumber defaults to the text "True",
                // not a number.
                string Select_GoodsNumber = "True";
                string D_BarCode = "";
                string D_BatchNo = "";
                string Ctrl_Bill_StockReturnID = "";

                if (sender.Length > 1)
                {
                    Select_GoodsNumber = (string)sender[1];
                }
                // Entries 2 to 4 are each cast inside their own try block, so a non-string value
                // leaves that field empty. A bad entry 0 or 1 throws to the outer catch instead.
                try
                {
                    if (sender.Length > 2)
                    {
                        Ctrl_Bill_StockReturnID = (string)sender[2];
                    }
                }
                catch
                {
                }
                try
                {
                    if (sender.Length > 3)
                    {
                        D_BarCode = (string)sender[3];
                    }
                }
                catch
                {
                }
                try
                {
                    if (sender.Length > 4)
                    {
                        D_BatchNo = (string)sender[4];
                    }
                }
                catch
                {
                }

                // CeilingType is 1 for scans and 2 for other selections, and it is passed
                // unchanged to the clear methods.
                int CeilingType = 1;

                if(!IsSelectBarCode)
                {
                    CeilingType = 2;
                }

                // Fast mode clears only field values, not the UI, and treats a non-empty result
                // from Fill_D_CtrlValue as a failure.
                if (Is_FastBarcode)//快速录入
                {
                    #region 清空明细栏位
                    Clear_D_CtrlListText_Value(false, CeilingType);
                    #endregion

                    string _ErrorStr = Fill_D_CtrlValue(this, IsSelectBarCode, false, Select_GoodsNumber, D_BarCode, D_BatchNo, Ctrl_Bill_StockReturnID);

                    if (_ErrorStr != "")
                    {
                        throw new Exception(_ErrorStr);
                    }
                }
                else
                {
                    #region 清空明细栏位
                    // The interactive path clears both values and UI, then passes true to
                    // Fill_D_CtrlValue; its returned text is not checked.
                    Clear_D_CtrlListText_Value(false, CeilingType);
                    Clear_D_CtrlListText_UI(false, CeilingType);
                    #endregion

                    Fill_D_CtrlValue(this, IsSelectBarCode, true, Select_GoodsNumber, D_BarCode, D_BatchNo, Ctrl_Bill_StockReturnID);

                }
            }
            catch (Exception ex)
            {
                // In fast mode the error is rethrown wrapped, so the caller in Goods_SelectMessage
                // records its message. Otherwise the error is reported and swallowed.
                if (Is_FastBarcode)
                {
                    throw new Exception(ex.Message, ex);
                }
                else
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", FentaRix.Global_Variables.ErrorVariable.Type_System_BottomBar_Select + "异常", BillName ?? "", true);
                    return;
                }
            }

        }
        /// <summary>
        /// 商品选择取消（弹出录入界面）
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GoodsSelectCancel(params object[] sender)
        {
            try
            {
                // SelectRow set to null means no goods is selected. The data set is disposed but
                // the field still holds the object; Goods_SelectMessage disposes and replaces it
                // again when it next starts.
                SelectRow = null;
                if (Goods_Select_DataSet != null)
                {
                    Goods_Select_DataSet.Dispose();
                }
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", FentaRix.Global_Variables.ErrorVariable.Type_System_BottomBar_Select + "异常", BillName ?? "", true);
                return;
            }
        }
        #endregion
        #endregion
    }
}
