/*
 * Looks up a goods record for the bill check screen on a background task, either from a scanned
 * barcode or from a goods ID, and passes the matched row into the bill's goods-selection flow.
 * RunInBackground rebuilds context.Goods_Select_DataSet as a table named "M" holding the matched
 * goods, plus one table per detail control (unit list, SQL result, followed price, batch match or
 * stock number). It returns 0 on failure with the message in ErrorStr, 1 on success, or 2 when
 * several rows match and the user must pick one. OnPostExecute runs on the UI thread: it reports
 * errors, shows a picker for result 2, or runs SelectGoodsCheck outside fast barcode mode, and its
 * finally block dismisses the wait dialogs. IsStop, set by IsConnClose, is checked between steps;
 * a stop throws an exception with a fixed marker text that OnPostExecute recognizes and does not
 * display.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using System.Collections.Generic;
using XH_Bill;

namespace XH_Bill
{
   public partial class Bill_Check_Activity
   {
      public partial class SelectGoods_Int_Task : AsyncTask<string, int, int>
      {
         /// <summary>
         /// Updates the screen from progress values. The value -2 in the first slot means "show the
         /// barcode after the barcode rule was applied". Any other pair is read as a zero-based
         /// index and a total for the wait dialog.
         /// </summary>
         protected override void OnProgressUpdate(params int[] values)
         {
            try
            {
               base.OnProgressUpdate(values);
               try
               {
                  // Writes context.BarCodeReturnValue.BarCodeValue into the barcode box, so the
                  // box shows the code after the barcode rule in RunInBackground rewrote it.
                  if (values[0] == -2)                          //显示用户验单进度
                  {
                     (context.EText_Barcode as TextView).Text = context.BarCodeReturnValue.BarCodeValue;
                  }
                  else if (IsShow_WaitCtrl)
                  {
                     // The index is zero-based and the count is the total, so the values {4, 20}
                     // display as item 5 of 20.
                     int ProgressIndex = values[0];
                     int I_Count = values[1];
                     // The dialog can already be null here, because OnPostExecute disposes it and
                     // sets the field to null.
                     if (U_ProgressBarDialog != null)
                        U_ProgressBarDialog.SetMessage("获取商品信息......第" + (ProgressIndex + 1).ToString() + "条，一共" + I_Count.ToString() + "条");
                  }
               }
               catch { }
            }
            catch { }
         }

         /// <summary>
         /// Acts on the result code from RunInBackground: 0 for failure, 1 for success, 2 for
         /// several rows or a non-fatal message. The dialogs are always closed in finally, even
         /// when the handling throws.
         /// </summary>
         protected override void OnPostExecute(int result)
         {
            base.OnPostExecute(result);
            try
            {
               // ErrorStr holds the exception message caught in RunInBackground.
               if (result == 0)           //检索失败
               {
                  // An empty message, or the user-stop marker thrown after IsStop was set, ends
                  // the task silently with no sound or dialog.
                  if (ErrorStr != "" && ErrorStr != "User_StopException:终止客户操作")
                  {
                     FunctionSet.Play_Error_Sound(context, "BarCodeValueError_Sound");   //播放错误提示音
                     FunctionSet.Start_Vibration(context); //震动提示
                     FunctionSet.MessgeError(context, null, ErrorStr, "检索错误", context.BillName, true);
                     // In fast barcode mode the scanned text is left as it is. Otherwise the box
                     // is emptied and set to select all on focus, so the next scan replaces the
                     // text.
                     if (!context.Is_FastBarcode)
                     {
                        (context.EText_Barcode as TextView).Text = "";
                        (context.EText_Barcode as TextView).SetSelectAllOnFocus(true);
                     }
                  }
               }
               else if (result == 2)    //两条条码返回值的处理
               {
                  // RunInBackground sets this marker text, together with S_BarCode_Table, when the
                  // IsBarCodes_Select privilege is on and more than one goods row matched.
                  if (ErrorStr == "SelectBarCode")
                  {
                     // Wraps each matched DataRow in a GridViewType, so the list index equals the
                     // row index in S_BarCode_Table. The click handler relies on this to map
                     // e.Which back to a row.
                     List<GridViewType> VGrid_List = new List<GridViewType>();
                     for (int i = 0; i < S_BarCode_Table.Rows.Count; i++)
                     {
                        GridViewType AItem = new GridViewType();
                        AItem.SourceRow = S_BarCode_Table.Rows[i];
                        VGrid_List.Add(AItem);
                     }

                     // The displayed columns come from the ColumnName setting of the goods-name
                     // control, so the picker shows the same fields that control shows.
                     List<string> ColumnList = new List<string>();
                     ColumnList = FunctionSet.Get_ShowColumnList(context, context.Ctrl_D_GoodsName.Ctrl_DataRow["ColumnName"].ToString());

                     var VBillGoodsTableGridAdapter = new GridViewAdapter(context, "", "", VGrid_List, ColumnList, false, false);

                     AlertDialog.Builder builder = new AlertDialog.Builder(context);
                     builder.SetTitle("请选择商品规则");
                     builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                     // Runs when the user taps a row. e.Which is the tapped position, which is
                     // also the row index in S_BarCode_Table.
                     builder.SetAdapter(VBillGoodsTableGridAdapter, (_, e) =>
                     {
                        // On a summary page, the page index is reset to 0 and the summary list is
                        // cleared before the new goods is applied.
                        if (context.bill_IsSumPage)
                        {
                           context.bill_PageIndex = 0;
                           context.Bill_SumList.Clear();
                        }

                        // The chosen row replaces the first row that RunInBackground stored in
                        // context.SelectRow.
                        context.SelectRow = S_BarCode_Table.Rows[e.Which];
                        // In fast barcode mode the selection check already ran inside
                        // RunInBackground, so it is not repeated here.
                        if (!context.Is_FastBarcode)
                        {
                           // The party control is the client control when present, otherwise the
                           // supplier control, otherwise null.
                           FentaRix.Struct_Class.CtrlMessage VBill_Client = null;
                           if (context.Ctrl_Bill_Client != null)
                              VBill_Client = context.Ctrl_Bill_Client;
                           else if (context.Ctrl_Bill_Supplier != null)
                              VBill_Client = context.Ctrl_Bill_Supplier;

                           // The stock control is the detail-line stock when present, otherwise
                           // the bill-header stock.
                           FentaRix.Struct_Class.CtrlMessage D_Stock = null;
                           if (context.Ctrl_D_Stock != null)
                              D_Stock = context.Ctrl_D_Stock;
                           else if (context.Ctrl_Bill_Stock != null)
                              D_Stock = context.Ctrl_Bill_Stock;

                           // When a stock-count number control exists, it replaces either stock
                           // control as the value passed to the check.
                           if (context.Ctrl_Bill_PD_Number != null)
                              D_Stock = context.Ctrl_Bill_PD_Number;

                           // SelectRow is passed by ref, so the check can replace the selected
                           // row. Only when the check returns false does this code call
                           // Goods_SelectMessageComplete itself, with the selection values held by
                           // the task.
                           if (!User_ChangeClass.SelectGoodsCheck(context, context.BillName, "", true, context.Is_FastBarcode, IsSelectBarCode, ref context.SelectRow,
                              context.D_DataTable, null, VBill_Client, D_Stock,
                              Select_GoodsNumber, new CompleteHandlers(context.Goods_SelectMessageComplete), new CancelHandlers(context.Cancel_Click)))
                           {
                              context.Goods_SelectMessageComplete(new object[] { IsSelectBarCode, Select_GoodsNumber, Select_BathNo, Select_StoreID, Select_UnitID });
                           }
                        }
                     });

                     // The cancel button has an empty handler, so cancelling only closes the
                     // picker and leaves SelectRow unchanged.
                     builder.SetNegativeButton("取消", delegate  //设置取消按钮
                     {
                     });

                     // Because the dialog is not cancelable, it cannot be dismissed without the
                     // cancel button or a choice.
                     builder.SetCancelable(false);
                     builder.Show();
                  }
                  else if (ErrorStr != "" && !context.Is_FastBarcode && ErrorStr != "User_StopException:终止客户操作")
                  {
                     // This handles result 2 with any message other than the picker marker. The
                     // message is shown only outside fast barcode mode, and never for the
                     // user-stop marker.
                     FunctionSet.MessgeError(context, null, ErrorStr, "检索失败", context.BillName ?? "", true);
                  }
               }
               else if (result == 1)    //运行成功 
               {
                  #region"商品选中开单"
                  try
                  {
                     // Fast barcode mode already ran SelectGoodsCheck inside RunInBackground. Only
                     // the normal mode runs it here, on the UI thread, using the same client,
                     // stock and stock-count resolution as the picker handler.
                     if (context.Is_FastBarcode == false)
                     {
                        #region"带出客户ID"
                        FentaRix.Struct_Class.CtrlMessage VBill_Client = null;
                        if (context.Ctrl_Bill_Client != null)
                           VBill_Client = context.Ctrl_Bill_Client;
                        else if (context.Ctrl_Bill_Supplier != null)
                           VBill_Client = context.Ctrl_Bill_Supplier;
                        #endregion

                        #region"带出仓库ID"
                        FentaRix.Struct_Class.CtrlMessage D_Stock = null;
                        if (context.Ctrl_D_Stock != null)
                           D_Stock = context.Ctrl_D_Stock;
                        else if (context.Ctrl_Bill_Stock != null)
                           D_Stock = context.Ctrl_Bill_Stock;

                        if (context.Ctrl_Bill_PD_Number != null)
                           D_Stock = context.Ctrl_Bill_PD_Number;
                        #endregion

                        // A false return means the check did not finish the selection, so the
                        // completion handler is called directly with the five selection values.
                        if (!User_ChangeClass.SelectGoodsCheck(context, context.BillName, "", true, context.Is_FastBarcode, IsSelectBarCode, ref context.SelectRow,
                           context.D_DataTable, null, VBill_Client, D_Stock,
                           Select_GoodsNumber, new CompleteHandlers(context.Goods_SelectMessageComplete), new CancelHandlers(context.Cancel_Click)))
                        {
                           context.Goods_SelectMessageComplete(
                              new object[] { IsSelectBarCode, Select_GoodsNumber, Select_BathNo, Select_StoreID, Select_UnitID });
                        }
                     }
                  }
                  catch (Exception e)
                  {
                     // If the selection step throws, the message is only kept in ErrorStr and the
                     // goods dataset is disposed. Nothing is shown to the user at this point.
                     try
                     {
                        ErrorStr = e.Message;
                        context.Goods_Select_DataSet.Dispose();
                     }
                     catch (Exception)
                     {
                     }
                  }
                  #endregion
               }
            }
            catch { }
            finally
            {
               // Each dismissal has its own try block, so a failure closing UShowDialog still lets
               // the progress dialog close.
               try
               {
                  if (context.UShowDialog != null)
                  {
                     context.UShowDialog.Dismiss();
                  }
               }
               catch { }
               try
               {
                  // The progress dialog is only closed when the task was configured to show it.
                  if (IsShow_WaitCtrl)
                  {
                     if (U_ProgressBarDialog != null)
                     {
                        U_ProgressBarDialog.Dismiss();
                        // After Dispose, the field is set to null so that later progress updates
                        // skip the message call.
                        U_ProgressBarDialog.Dispose();
                        U_ProgressBarDialog = null;
                     }
                  }
               }
               catch { }
            }
         }

         /// <summary>
         /// Runs off the UI thread and returns the result code for OnPostExecute. Each failure,
         /// including a user stop, is turned into ErrorStr and result 0 by the inner catch. The
         /// outer catch also yields 0 if even that handling throws.
         /// </summary>
         protected override int RunInBackground(params string[] @params)
         {
            try
            {
               // Copies the barcode-versus-ID mode onto the activity before the lookup starts.
               context.Select_IsSelectBarCode = IsSelectBarCode;

               #region"原来线程中的过程"
               try
               {
                  try
                  {
                     // Disposes every table of the previous lookup, counting down from the last
                     // index. Each table has its own try block, so one failing disposal does not
                     // stop the rest.
                     int count = context.Goods_Select_DataSet.Tables.Count;
                     while (count > 0)
                     {
                        count--;
                        try
                        {
                           context.Goods_Select_DataSet.Tables[count].Dispose();
                        }
                        catch { }
                     }
                  }
                  catch { }

                  try
                  {
                     context.Goods_Select_DataSet.Tables.Clear();
                  }
                  catch { }
                  // Unlike the steps above, this dispose is not wrapped in its own try. If it
                  // throws, the task jumps to the catch and returns 0.
                  context.Goods_Select_DataSet.Dispose();
                  context.Goods_Select_DataSet = null;
                  // Each run starts from a fresh DataSet, so tables from an earlier scan never mix
                  // with the new result.
                  context.Goods_Select_DataSet = new DataSet();
                  // The unit rate is reset to 1 before every lookup.
                  context._FUnitRate = 1;
                  String TBarCodeValue = Select_BarCodeValue;

                  try
                  {
                     // The barcode rule is applied only to a non-empty value in barcode mode, and
                     // only when the activity has barcode rules enabled. If the rule returns an
                     // empty BarCodeValue, the raw scanned value is kept for the query.
                     if (TBarCodeValue != "" && IsSelectBarCode && context.IsBarCode_Rule)
                     {
                        context.BarCodeReturnValue = FunctionSet.Bill_BarCodeRule(context, Select_BarCodeValue);        //处理返回条码规则
                        if (context.BarCodeReturnValue != null && context.BarCodeReturnValue.BarCodeValue != "")
                        {
                           TBarCodeValue = context.BarCodeReturnValue.BarCodeValue;
                        }
                     }
                  }
                  catch
                  {
                     // Any failure while applying the rule becomes one error that names the
                     // scanned value.
                     throw new Exception("验单条码【" + Select_BarCodeValue + "】返回内容有问题");
                  }

                  // First stop check, placed after the barcode rule and before the database query.
                  if (IsStop)
                  {
                     throw new Exception("User_StopException:终止客户操作");
                  }

                  // Starts as an empty table, so in barcode mode with an empty code no query runs.
                  // SelectRow then stays null and the task fails with an empty-result message.
                  DataTable Select_DataTable = new DataTable("M");

                  if (IsSelectBarCode)
                  {
                     #region"引用商品的匹配规则"
                     // The match type defaults to "3". Outside fast barcode mode, the first of the
                     // barcode, part-number and mnemonic settings for this bill that reads "0"
                     // selects "4", "2" or "1" respectively.
                     string BarCodeType = "3";
                     if (context.Is_FastBarcode == false)
                     {
                        if (FunctionSet.ReadLoginSetValue(context, context.BillName + "条码匹配YES9NO0Key_Value", "").ToString() == "0")
                           BarCodeType = "4";
                        else if (FunctionSet.ReadLoginSetValue(context, context.BillName + "料号匹配YES9NO0Key_Value", "").ToString() == "0")
                           BarCodeType = "2";
                        else if (FunctionSet.ReadLoginSetValue(context, context.BillName + "助记符匹配YES9NO0Key_Value", "").ToString() == "0")
                           BarCodeType = "1";
                     }
                     #endregion

                     if (TBarCodeValue != "")
                     {
                        // When a column has been configured for barcode lookup, the query runs
                        // against that column with table name "P1". Otherwise it uses the table
                        // and data type of the detail barcode control.
                        if (context.IsBarCode_SelectByColumn && context.BarCode_SelectColumn != "")    //代表取货仓库控件有值
                        {
                           Select_DataTable = User_ChangeClass.Select_GoodsMessage(context, context.BillName, context.M_CtrlList, CommonVariable.System_IsPDA, false, context.BarCode_SelectColumn,
                              "P1", TBarCodeValue, BarCodeType, ref context.BarCodeReturnValue, "", null);
                        }
                        else
                        {
                           Select_DataTable = User_ChangeClass.Select_GoodsMessage(context, context.BillName, context.M_CtrlList, CommonVariable.System_IsPDA, true, context.Ctrl_D_BarCode.Ctrl_DataRow["DataSetTable"].ToString(), context.Ctrl_D_BarCode.DataType,
                              TBarCodeValue, BarCodeType, ref context.BarCodeReturnValue, "", null);
                        }
                     }
                  }
                  else
                  {
                     // In ID mode an empty Select_GoodsID falls back to the ID held by the
                     // goods-name control. The lookup then uses match type "4" on the goods ID
                     // column.
                     if (Select_GoodsID == "")
                     {
                        Select_GoodsID = context.Ctrl_D_GoodsName.ReturnID;
                     }
                     Select_DataTable = User_ChangeClass.Select_GoodsMessage(context, context.BillName, context.M_CtrlList, CommonVariable.System_IsPDA, false, context.D_GoodsID_ColumnName,
                            "P1", Select_GoodsID, "4", ref context.BarCodeReturnValue, "", null);
                  }

                  // Only the first returned row is selected here. Further rows matter only for the
                  // multi-row picker later on.
                  context.SelectRow = null;
                  if (Select_DataTable != null && Select_DataTable.Rows.Count > 0)
                  {
                     context.SelectRow = Select_DataTable.Rows[0];
                  }

                  if (IsStop)
                  {
                     throw new Exception("User_StopException:终止客户操作");
                  }

                  // SKU fallback: in barcode mode, when nothing was found, the barcode rule
                  // produced no BarCodeValue but did produce a CodeValue, the goods is searched by
                  // that CodeValue instead.
                  if (IsSelectBarCode && context.BarCodeReturnValue != null && context.SelectRow == null && context.BarCodeReturnValue.BarCodeValue == ""
                     && context.BarCodeReturnValue.CodeValue != "")
                  {
                     #region"用SKU值检索"
                     string D_GoodsID_ColumnName = context.BarCode_SelectColumn;

                     // This call passes null instead of the activity as its first argument. It
                     // uses the configured barcode column and match type "4".
                     Select_DataTable = User_ChangeClass.Select_GoodsMessage(null, context.BillName, context.M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName,
                        "P1", context.BarCodeReturnValue.CodeValue, "4", ref context.BarCodeReturnValue, "", null);

                     context.SelectRow = null;
                     if (Select_DataTable != null && Select_DataTable.Rows.Count > 0)
                     {

                        context.SelectRow = Select_DataTable.Rows[0];
                     }
                     #endregion
                  }
                  if (IsStop)
                  {
                     throw new Exception("User_StopException:终止客户操作");
                  }
                  // Still no row means failure. The message names the code that was queried after
                  // the rule was applied, and the task fails here before any detail tables are
                  // built.
                  if (context.SelectRow == null)
                  {
                     string NoRecordStr = "查询条码【" + TBarCodeValue + "】返回内容为空";
                     // A null table is reported differently from an empty one, so the two cases
                     // can be told apart in the message.
                     if (Select_DataTable == null)
                        NoRecordStr = "查询条码【" + TBarCodeValue + "】SQL为空";
                     // Outside PDA mode the SQL Server connection is reset before the failure is
                     // reported.
                     if (!CommonVariable.System_IsPDA)
                        FunctionSet.ReSet_SqlServer_Connection();
                     throw new Exception(NoRecordStr);
                  }

                  // The matched table is always named "M" within Goods_Select_DataSet.
                  if (Select_DataTable != null)
                     Select_DataTable.TableName = "M";
                  context.Goods_Select_DataSet.Tables.Add(Select_DataTable);

                  if (IsStop)
                  {
                     throw new Exception("User_StopException:终止客户操作");
                  }

                  // When the privilege allows picking among several matches and more than one row
                  // came back, detail tables are skipped. The user's choice later supplies the
                  // row.
                  bool B_AddCL = true;
                  if (User_Privilege.IsBarCodes_Select && Select_DataTable.Rows.Count > 1)
                  {
                     B_AddCL = false;
                  }

                  #region"返回条码列表的处理"
                  // Builds one table per detail control, each named after the control's ColumnName
                  // plus "DataTable". For example, a control with ColumnName "Price" gets a table
                  // named "PriceDataTable".
                  if (B_AddCL)
                  {
                     try
                     {
                        // Copies unit ID, unit rate and unit name from the goods-name control's
                        // selected row into the matched row. The unit-based lookups below then
                        // read those values. A missing column is ignored.
                        if (context.Ctrl_D_GoodsName.Ctrl_SelectDataRow != null)
                        {
                           context.SelectRow[context.URate_UnitID] = context.Ctrl_D_GoodsName.Ctrl_SelectDataRow[context.URate_UnitID];
                           context.SelectRow[context.URate_ColumnName] = context.Ctrl_D_GoodsName.Ctrl_SelectDataRow[context.URate_ColumnName];
                           context.SelectRow[context.URate_UnitName] = context.Ctrl_D_GoodsName.Ctrl_SelectDataRow[context.URate_UnitName];
                        }
                     }
                     catch { }

                     // The stop flag is checked once per detail control, so a long list can be
                     // interrupted between queries.
                     for (int i = 0; i < context.D_CtrlList.Count; i++)        //子表控件列表
                     {
                        if (IsStop)
                        {
                           throw new Exception("User_StopException:终止客户操作");
                        }
                        FentaRix.Struct_Class.CtrlMessage A_Ctrl = context.D_CtrlList[i];
                        string SetTableName = A_Ctrl.Ctrl_DataRow["ColumnName"].ToString();
                        // Starts as an empty table. Branches that fetch data replace it, and
                        // control types not listed below add no table at all.
                        DataTable SetDBTable = new DataTable(SetTableName + "DataTable");
                        SetDBTable.TableName = SetTableName + "DataTable";

                        // Only the control types "BCtrl", "Sel4", "BatchNoFollow" and
                        // "SelectStockNum" produce a table.
                        switch (A_Ctrl.CtrlType.ToString().Trim())
                        {
                           case "BCtrl":
                              {
                                 switch (A_Ctrl.ColumnType.ToString().Trim())
                                 {
                                    #region"条码子表"
                                    // For a unit column, the goods unit list is loaded for the
                                    // matched goods ID.
                                    case "UnitID":       //BarCodeTable
                                       {
                                          SetDBTable = User_ChangeClass.GoodsUnitList(context, context.BillName, context.SelectRow, context.SelectRow[context.D_GoodsID_ColumnName].ToString());
                                          SetDBTable.TableName = SetTableName + "DataTable";
                                          context.Goods_Select_DataSet.Tables.Add(SetDBTable);
                                          break;
                                       }
                                    #endregion

                                    default:
                                       {
                                          // Other BCtrl columns run their own SQL text, but only
                                          // when some is configured. Bill_Select_Before_Judge
                                          // builds the final SQL from the bill controls and the
                                          // matched row before ExecuteFill runs it.
                                          if (A_Ctrl.Ctrl_DataRow["SelectCommandText"].ToString().Trim() != "")
                                          {
                                             string SQLText = User_ChangeClass.Bill_Select_Before_Judge(context, context.BillName, context.Bill_TypeID, ref context.M_CtrlList, ref context.D_CtrlList, ref A_Ctrl,
                                             A_Ctrl.Ctrl_DataRow["SelectCommandText"].ToString(), false, context.SelectRow);

                                             SetDBTable = FunctionSet.ExecuteFill(context, SQLText);
                                             SetDBTable.TableName = SetTableName + "DataTable";
                                             context.Goods_Select_DataSet.Tables.Add(SetDBTable);
                                          }
                                          break;
                                       }
                                 }
                                 break;
                              }

                           #region"验单引用价格跟随"

                           // Price follow looks up prices for the matched goods. It uses the
                           // client or supplier control, the stock control and the unit values
                           // copied onto SelectRow.
                           case "Sel4":
                              {
                                 FentaRix.Struct_Class.CtrlMessage ViewClient_Sele = null;
                                 if (context.Ctrl_Bill_Client != null)
                                 {
                                    ViewClient_Sele = context.Ctrl_Bill_Client;         //客户控件ID
                                 }
                                 else if (context.Ctrl_Bill_Supplier != null)
                                 {
                                    ViewClient_Sele = context.Ctrl_Bill_Supplier;     //供应商控件ID
                                 }

                                 FentaRix.Struct_Class.CtrlMessage ViewStock_Sele = null;
                                 if (context.Ctrl_D_Stock != null)
                                 {
                                    ViewStock_Sele = context.Ctrl_D_Stock;
                                 }
                                 else if (context.Ctrl_Bill_Stock != null)
                                 {
                                    ViewStock_Sele = context.Ctrl_Bill_Stock;
                                 }

                                 // The stock-count number control always wins for price follow.
                                 // Without it, an empty ReturnID falls back to the bill-header
                                 // stock. If ViewStock_Sele is null, that check throws and is
                                 // ignored, and null is passed on.
                                 if (context.Ctrl_Bill_PD_Number != null)
                                 {
                                    //料号这列比较特殊，是判断验单中的仓库、订单中的交货仓库
                                    ViewStock_Sele = context.Ctrl_Bill_PD_Number;
                                 }
                                 else
                                 {
                                    try
                                    {
                                       if (ViewStock_Sele.ReturnID == "")
                                          ViewStock_Sele = context.Ctrl_Bill_Stock;
                                    }
                                    catch { }
                                 }

                                 // The text of the batch-number control is passed as the barcode
                                 // value used for price follow.
                                 string A_SelectBarCodeValue = "";
                                 if (context.Ctrl_D_BatchNo != null)
                                 {
                                    //获取批匹配代码框里面的代码
                                    A_SelectBarCodeValue = context.Ctrl_D_BatchNo.ShowText;
                                 }

                                 string Str_VIPCardID = "";
                                 if (context.Ctrl_Bill_VIPCard != null)
                                 {
                                    Str_VIPCardID = context.Ctrl_Bill_VIPCard.ReturnID;
                                 }
                                 SetDBTable = User_ChangeClass.PriceFollow(context, context.BillName,
                                    context.M_TableName, context.M_TableName_CE, context.D_TableName, context.D_TableName_CE, context.Bill_TypeID,
                                    ViewClient_Sele, context.SelectRow, context.SelectRow[context.D_GoodsID_ColumnName].ToString(),
                                    context.SelectRow[context.URate_UnitID].ToString(),
                                    context.SelectRow[context.URate_UnitName].ToString(),
                                    Convert.ToDouble(context.SelectRow[context.URate_ColumnName]), ViewStock_Sele, IsSelectBarCode,
                                    A_SelectBarCodeValue, Str_VIPCardID, context.M_CtrlList, context.D_CtrlList);
                                 SetDBTable.TableName = SetTableName + "DataTable";
                                 context.Goods_Select_DataSet.Tables.Add(SetDBTable);

                                 break;
                              }
                           #endregion

                           #region"批匹配"

                           // A batch table is produced only when IsBatchonType reports a
                           // batch-matching type for this goods.
                           case "BatchNoFollow":

                              if (User_ChangeClass.IsBatchonType(context, context.BillName, context.SelectRow, context.SelectRow[context.D_GoodsID_ColumnName].ToString(), ref A_Ctrl))       //是不是选中批匹配类型
                              {
                                 string StockID = "";
                                 // Without a bill stock control or a stock-count control, no batch
                                 // table is added.
                                 if (context.Ctrl_Bill_Stock == null && context.Ctrl_Bill_PD_Number == null)     //要有仓库或盘点单位栏位
                                    break;

                                 if (context.Ctrl_Bill_Stock != null)
                                    StockID = context.Ctrl_Bill_Stock.ReturnID;

                                 // When both controls exist, the stock-count control's ID replaces
                                 // the bill stock ID.
                                 if (context.Ctrl_Bill_PD_Number != null)
                                    StockID = context.Ctrl_Bill_PD_Number.ReturnID;

                                 string StockPositionID = "";
                                 if (context.Ctrl_D_Stock_Position != null)
                                 {
                                    StockPositionID = context.Ctrl_D_Stock_Position.ReturnID;
                                 }

                                 SetDBTable = User_ChangeClass.BatchNoFollow(context, context.BillName, context.SelectRow, context.SelectRow[context.D_GoodsID_ColumnName].ToString(),
                                    StockID, StockPositionID, context.D_DataTable, "", "", "", "", "");

                                 SetDBTable.TableName = SetTableName + "DataTable";
                                 context.Goods_Select_DataSet.Tables.Add(SetDBTable);
                              }
                              break;
                           #endregion

                           #region"查询库存"
                           // The stock quantity is fetched only when the column type also reads
                           // SelectStockNum, and only when there is no detail-line stock control.
                           case "SelectStockNum":
                              {
                                 if (A_Ctrl.ColumnType.ToString().Trim() == "SelectStockNum")
                                 {
                                    // The stock is read when the barcode checkbox is off, or when
                                    // IsReadStockNum allows it for this bill.
                                    if (context.Check_Barcode.Checked == false || User_ChangeClass.IsReadStockNum(context.BillName, false))       //如果读到存储的库存需要输入的值
                                    {
                                       if (context.Ctrl_D_Stock == null)            //如果不存在就自动返回库存值
                                       {
                                          String D_Stock = "";
                                          if (context.Ctrl_Bill_Stock != null)
                                             D_Stock = context.Ctrl_Bill_Stock.ReturnID;

                                          if (context.Ctrl_D_Stock != null && context.Ctrl_D_Stock.ReturnID != "")
                                             D_Stock = context.Ctrl_D_Stock.ReturnID;

                                          String BatchNo = "";
                                          if (context.Ctrl_D_BatchNo != null)
                                          {
                                             BatchNo = context.Ctrl_D_BatchNo.ShowText;
                                          }

                                          String StockPosition = "";
                                          if (context.Ctrl_D_Stock_Position != null)
                                          {
                                             StockPosition = context.Ctrl_D_Stock_Position.ReturnID;
                                          }

                                          // The result is a one-column, one-row table holding the
                                          // stock string returned by SelectStockNum.
                                          SetDBTable.Columns.Add("StockNum1", typeof(String));     //添加列

                                          String VStockPositionID = "";
                                          if (context.Ctrl_D_Stock_Position != null)
                                          {
                                             VStockPositionID = context.Ctrl_D_Stock_Position.ReturnID;
                                          }

                                          String VColor = "";
                                          if (context.Ctrl_D_Auxiliary != null)
                                          {
                                             VColor = context.Ctrl_D_Auxiliary.ReturnID;
                                          }
                                          // The number 1 and the two empty strings are passed as
                                          // they stand. The stock is read for the goods ID, batch
                                          // text, stock ID, stock position and auxiliary (colour)
                                          // ID.
                                          String StockNumString = User_ChangeClass.SelectStockNum(context, context.BillName, context.SelectRow,
                                             context.SelectRow[context.D_GoodsID_ColumnName].ToString(),
                                          BatchNo, D_Stock, StockPosition, 1, "", "", VStockPositionID, VColor);    //返回库存栏位
                                          SetDBTable.Rows.Add(new object[] { StockNumString });      //添加行
                                          SetDBTable.TableName = SetTableName + "DataTable";
                                          context.Goods_Select_DataSet.Tables.Add(SetDBTable);
                                       }
                                    }
                                 }
                                 break;
                              }
                           #endregion
                        }
                     }
                  }
                  #endregion

                  // Fast barcode mode runs the selection check on this background thread, so
                  // OnPostExecute skips it for result 1. Fast mode also takes priority over the
                  // multi-row picker below.
                  if (context.Is_FastBarcode)        //快速搜索
                  {
                     FentaRix.Struct_Class.CtrlMessage VBill_Client = null;
                     if (context.Ctrl_Bill_Client != null)
                        VBill_Client = context.Ctrl_Bill_Client;
                     else if (context.Ctrl_Bill_Supplier != null)
                        VBill_Client = context.Ctrl_Bill_Supplier;

                     FentaRix.Struct_Class.CtrlMessage D_Stock = null;
                     if (context.Ctrl_D_Stock != null)
                        D_Stock = context.Ctrl_D_Stock;
                     else if (context.Ctrl_Bill_Stock != null)
                        D_Stock = context.Ctrl_Bill_Stock;

                     if (context.Ctrl_Bill_PD_Number != null)
                        D_Stock = context.Ctrl_Bill_PD_Number;


                     // Both branches run the same check and completion call. With IsShowCheckBox
                     // set, an exception from the check is shown as a parameter-check error
                     // instead of failing the task.
                     if (!Struct_SelectData.IsShowCheckBox)
                     {
                        if (!User_ChangeClass.SelectGoodsCheck(context, context.BillName, "", true, context.Is_FastBarcode, IsSelectBarCode, ref context.SelectRow,
                           context.D_DataTable, null, VBill_Client, D_Stock,
                           Select_GoodsNumber, new CompleteHandlers(context.Goods_SelectMessageComplete), new CancelHandlers(context.Cancel_Click)))
                        {
                           try
                           {
                              context.Goods_SelectMessageComplete(
                                 new object[] { IsSelectBarCode, Select_GoodsNumber, Select_BathNo, Select_StoreID, Select_UnitID });
                           }
                           catch (Exception)
                           {
                           }
                        }
                     }
                     else
                     {
                        try
                        {
                           if (!User_ChangeClass.SelectGoodsCheck(context, context.BillName, "", true, context.Is_FastBarcode, IsSelectBarCode, ref context.SelectRow,
                           context.D_DataTable, null, VBill_Client, D_Stock,
                           Select_GoodsNumber, new CompleteHandlers(context.Goods_SelectMessageComplete), new CancelHandlers(context.Cancel_Click)))
                           {
                              try
                              {
                                 context.Goods_SelectMessageComplete(
                                    new object[] { IsSelectBarCode, Select_GoodsNumber, Select_BathNo, Select_StoreID, Select_UnitID });
                              }
                              catch (Exception)
                              {
                              }
                           }
                        }
                        catch (Exception e)
                        {
                           FunctionSet.MessgeError(context, e, e.Message, "验单参数检查错误");
                        }
                     }
                  }
                  else if (User_Privilege.IsBarCodes_Select && Select_DataTable.Rows.Count > 1)
                  {
                     // Stores the full match table for the picker in OnPostExecute and marks the
                     // case in ErrorStr. No detail tables were built, because B_AddCL was false.
                     S_BarCode_Table = Select_DataTable;
                     ErrorStr = "SelectBarCode";
                     return 2;
                  }
               }
               catch (Exception e)
               {
                  // Keeps the exception text for OnPostExecute. That includes the user-stop
                  // marker, which OnPostExecute suppresses.
                  try
                  {
                     ErrorStr = e.Message;
                     context.Goods_Select_DataSet.Dispose();
                  }
                  catch { }
                  return 0;
               }
               #endregion

               // Reached in fast mode, or when one row, or several rows without the picker
               // privilege, matched. Goods_Select_DataSet then holds "M" and the detail tables.
               return 1;
            }
            catch (Exception)
            {
               return 0;
            }
         }

         /// <summary>
         /// Event handler that only raises IsStop. RunInBackground notices the flag at its next
         /// check and ends with the silent stop result.
         /// </summary>
         void IsConnClose(object sender, System.EventArgs e)
         {
            try
            {
               IsStop = true;
            }
            catch { }
         }
      }
   }
}
