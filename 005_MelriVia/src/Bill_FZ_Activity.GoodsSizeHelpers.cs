/*
 * Lets the user enter per-color and per-size quantities for one bill detail row, saves them, and
 * handles error display and long-press editing of detail rows. ShowSizeDialog copies the current
 * color and size tables into a GoodsSizeSaver and collects the row's existing size records from
 * the shared GoodsSize_Table. It then shows a dialog whose confirm button calls SaveGoodsSizes.
 * SaveGoodsSizes replaces those size records with one row per filled-in quantity box, updates the
 * detail row with the summed quantity and refreshes the totals line. Every data change is mirrored
 * to the SQLite backup when the matching flag is on: the change backup when M_Main_ID is
 * non-empty, the new-bill backup otherwise. ErrorHandler and DeleteRowHelper dismiss dialogs,
 * report errors, re-save an edited detail row or ask before deleting one.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Net;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Data;
using Object = System.Object;
using Mono.Data.Sqlite;
using System.Data.SqlClient;
using XH_Bill;
using FentaRix;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;
using DataSet = System.Data.DataSet;
using DataTable = System.Data.DataTable;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        private sealed partial class ColorSizeContext2
        {
            /// <summary>
            /// Puts everything the confirm handler needs onto a GoodsSizeSaver and then shows the
            /// grid. SaveGoodsSizes reads only the saver's fields and never this method's locals,
            /// so each of those fields must be set here before the dialog opens.
            /// </summary>
            internal void ShowSizeDialog()
            {
                //更改商品 有尺码和颜色的
                GoodsSizeSaver saver = new GoodsSizeSaver();
                // SaveGoodsSizes reaches the selected row, StockID and the activity through this
                // back-reference.
                saver.DialogState = this;
                // Closes any dialog that is already open, so only the quantity dialog is on
                // screen.
                if (Scope.Activity.UShowDialog != null)
                {
                    Scope.Activity.UShowDialog.Dismiss();
                }

                // These are ID and name lists. SaveGoodsSizes splits each edit box's tag into a
                // color index and a size index and uses them as row indexes here, so the row order
                // must follow Curr_ColorTable and Curr_SizeTable exactly.
                saver.ColorLists = new DataTable();
                saver.ColorLists.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                saver.ColorLists.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
                saver.SizeLists = new DataTable();
                saver.SizeLists.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                saver.SizeLists.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));

                if (Curr_ColorTable != null)
                {
                    for (int i = 0; i < Curr_ColorTable.Rows.Count; i++)
                    {
                        // The ID is read through the privilege's ColorColumn_ID column name, but
                        // the name comes from the fixed FZ_ColorName column. A null source table
                        // leaves the list empty without raising an error.
                        saver.ColorLists.Rows.Add(new object[] { Curr_ColorTable.Rows[i][Scope.Activity.SizeColor_Privilege.ColorColumn_ID].ToString(),
                        Curr_ColorTable.Rows[i][SizeColor_Class.FZ_ColorName].ToString()});
                    }
                }

                if (Curr_SizeTable != null)
                {
                    for (int i = 0; i < Curr_SizeTable.Rows.Count; i++)
                    {
                        saver.SizeLists.Rows.Add(new object[] { Curr_SizeTable.Rows[i][Scope.Activity.SizeColor_Privilege.SizeColumn_ID].ToString(),
                        Curr_SizeTable.Rows[i][SizeColor_Class.FZ_SizeName].ToString()});
                    }
                }

                // Get_ColorSizeView fills this list through ref, and SaveGoodsSizes later reads
                // the quantities typed into its boxes.
                saver.EditList = new List<EditText>();
                // Holds color ID, size ID and quantity triples from the existing size records,
                // which are handed to Get_ColorSizeView together with the two lists.
                DataTable Goods_Size_Qty = new DataTable();
                Goods_Size_Qty.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                Goods_Size_Qty.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                Goods_Size_Qty.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));
                string GoodsFilter = "";
                saver.Goods_Size_DD = null;
                string Goods_Size_Where = "";
                // With FZ_Type 1 the lookup is narrowed by the row's color ID as well as its goods
                // ID. Otherwise an empty color is passed, so the whole goods item is in scope.
                if (SizeColor_Class.FZ_Type == 1)
                {
                    // This call may set Goods_Size_DD itself through ref. Its returned filter
                    // string is used below only when it leaves Goods_Size_DD null.
                    GoodsFilter = Scope.Activity.Get_GoodsDetail_SizeColor(ref saver.Goods_Size_DD, ref Scope.Activity.SizeColor_Privilege.GoodsSize_Table, Gooods_SelectRow, Gooods_SelectRow[Scope.Activity.D_GoodsID_ColumnName].ToString(),
                        Gooods_SelectRow[Scope.Activity.SizeColor_Privilege.ColorColumn_ID].ToString());
                }
                else
                {
                    GoodsFilter = Scope.Activity.Get_GoodsDetail_SizeColor(ref saver.Goods_Size_DD, ref Scope.Activity.SizeColor_Privilege.GoodsSize_Table, Gooods_SelectRow, Gooods_SelectRow[Scope.Activity.D_GoodsID_ColumnName].ToString(), "");
                }

                // The fallback builds a DataTable.Select expression by hand and doubles single
                // quotes in the values. For example, goods ID a'b becomes 'a''b', which keeps the
                // literal intact.
                if (saver.Goods_Size_DD == null)
                {
                    if (SizeColor_Class.FZ_Type == 1)
                    {
                        Goods_Size_Where = Scope.Activity.D_GoodsID_ColumnName + "='" + Gooods_SelectRow[Scope.Activity.D_GoodsID_ColumnName].ToString().Replace("'", "''") + "' and " +
                            Scope.Activity.SizeColor_Privilege.ColorColumn_ID + "='" + Gooods_SelectRow[Scope.Activity.SizeColor_Privilege.ColorColumn_ID].ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        Goods_Size_Where = Scope.Activity.D_GoodsID_ColumnName + "='" + Gooods_SelectRow[Scope.Activity.D_GoodsID_ColumnName].ToString().Replace("'", "''") + "'";
                    }

                    // The extra filter is appended with a joining string. If the combined
                    // expression fails, Select is retried with only the goods and color condition,
                    // so a bad filter widens the match instead of stopping the dialog.
                    if (GoodsFilter != "")
                    {
                        try
                        {
                            saver.Goods_Size_DD = Scope.Activity.SizeColor_Privilege.GoodsSize_Table.Select(Goods_Size_Where + LookupStrings.StringLookup.NG7y7jFGA9(17704) + GoodsFilter);
                        }
                        catch
                        {
                            saver.Goods_Size_DD = Scope.Activity.SizeColor_Privilege.GoodsSize_Table.Select(Goods_Size_Where);
                        }
                    }
                    else
                    {
                        saver.Goods_Size_DD = Scope.Activity.SizeColor_Privilege.GoodsSize_Table.Select(Goods_Size_Where);
                    }
                }

                // Each matched size row becomes one triple. ToString turns DBNull values into
                // empty strings.
                if (saver.Goods_Size_DD != null)
                {
                    for (int k = 0; k < saver.Goods_Size_DD.Length; k++)
                    {
                        Goods_Size_Qty.Rows.Add(new object[] { saver.Goods_Size_DD[k][Scope.Activity.SizeColor_Privilege.ColorColumn_ID].ToString(),
                        saver.Goods_Size_DD[k][Scope.Activity.SizeColor_Privilege.SizeColumn_ID].ToString(),
                        saver.Goods_Size_DD[k][Scope.Activity.SizeColor_Privilege.SizeQtyColumn].ToString()});
                    }
                }

                // Fetches stock numbers for this goods item in the current StockID; they are
                // passed to the view builder.
                DataTable StockNumbers_Table = SizeColor_ChangeClass.Get_GoodsColor_StockNum(null,
                    Scope.Activity.BillName, StockID, Gooods_SelectRow[Scope.Activity.D_GoodsID_ColumnName].ToString(), "", "");

                // When the view builder returns null, no dialog opens and nothing is saved.
                View Data_View = FZ_Class.Get_ColorSizeView(Scope.Activity, ref saver.EditList, saver.ColorLists, saver.SizeLists, true, Goods_Size_Qty, StockNumbers_Table);
                if (Data_View != null)
                {
                    FentaRix.User_Dialog dlog = new FentaRix.User_Dialog(Scope.Activity, Resource.Style.MyDialog);
                    dlog.SetTitle("数量确认");
                    dlog.SetMessageView(Data_View);
                    // Confirm runs SaveGoodsSizes on this saver. Cancel runs the activity's
                    // CheckYes.
                    dlog.SetButton1("确认", saver.SaveGoodsSizes);
                    dlog.SetButton2("取消", Scope.Activity.CheckYes);

                    // The dialog cannot be dismissed by tapping outside it, so one of the two
                    // buttons must be pressed.
                    dlog.SetCancelable(false);
                    dlog.Show();
                }
            }
        }

        /// <summary>
        /// Carries the state captured by ShowSizeDialog into the confirm button handler, because
        /// the handler receives only a sender and event arguments.
        /// </summary>
        private sealed class GoodsSizeSaver
        {
            /// <summary>
            /// These are the size rows that existed before editing. SaveGoodsSizes removes exactly
            /// these from GoodsSize_Table before adding new rows, so they must still belong to that
            /// table.
            /// </summary>
            public DataRow[] Goods_Size_DD;
            public List<EditText> EditList;
            public DataTable ColorLists;
            public DataTable SizeLists;
            /// <summary>
            /// Gives access to the selected detail row, StockID and the activity scope.
            /// </summary>
            public ColorSizeContext2 DialogState;

            /// <summary>
            /// Replaces the old size records instead of merging with them. It deletes the old
            /// backup entries and table rows, adds new rows while summing the quantities, updates
            /// the detail row, rewrites its backup and refreshes the totals line. An exception
            /// stops the sequence where it occurs, leaving earlier steps applied.
            /// </summary>
            internal void SaveGoodsSizes(Object sender, EventArgs e)
            {
                Bill_FZ_Activity act = DialogState.Scope.Activity;
                try
                {
                    // For each old row, the backup entry (keyed by goods, color, size and PDA row
                    // number) is deleted first, and then the row is removed from the shared table.
                    for (int i2 = 0; i2 < Goods_Size_DD.Length; i2++)
                    {
                        // A non-empty M_Main_ID means an existing bill and selects the change
                        // backup; an empty one selects the new-bill backup. The same split is used
                        // below.
                        if (act.M_Main_ID != "")
                        {
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                            {
                                FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete_Size(act, act.SizeColor_Privilege.SizeTableName_CE, Goods_Size_DD[i2][act.SizeColor_Privilege.SizeGoodsColumn].ToString(), act.SizeColor_Privilege.SizeGoodsColumn,
                                Goods_Size_DD[i2][act.SizeColor_Privilege.ColorColumn_ID].ToString(), act.SizeColor_Privilege.ColorColumn_ID,
                                Goods_Size_DD[i2][act.SizeColor_Privilege.SizeColumn_ID].ToString(), act.SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(DialogState.Gooods_SelectRow[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]));
                            }
                        }
                        else
                        {
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                            {
                                FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete_Size(act, act.SizeColor_Privilege.SizeTableName_CE, Goods_Size_DD[i2][act.SizeColor_Privilege.SizeGoodsColumn].ToString(), act.SizeColor_Privilege.SizeGoodsColumn,
                                Goods_Size_DD[i2][act.SizeColor_Privilege.ColorColumn_ID].ToString(), act.SizeColor_Privilege.ColorColumn_ID,
                                Goods_Size_DD[i2][act.SizeColor_Privilege.SizeColumn_ID].ToString(), act.SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(DialogState.Gooods_SelectRow[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]));
                            }
                        }
                        act.SizeColor_Privilege.GoodsSize_Table.Rows.Remove(Goods_Size_DD[i2]);
                    }

                    //商品数量
                    double GoodsQty = 0f;

                    // The unit price stays 0 when there is no price column or its value cannot be
                    // converted.
                    double Goods_ZY_Price = 0;
                    if (act.D_Price_ColumnName != "")
                    {
                        try
                        {
                            Goods_ZY_Price = Convert.ToDouble(DialogState.Gooods_SelectRow[act.D_Price_ColumnName]);
                        }
                        catch { }
                    }

                    for (int i = 0; i < EditList.Count; i++)
                    {
                        if (EditList[i].Text.Trim() != "")
                        {
                            GoodsQty = GoodsQty + Convert.ToDouble(EditList[i].Text.Trim()); //把商品数量统计起来

                            // The tag has the form "colorIndex,sizeIndex". For example, "1,3"
                            // selects ColorLists row 1 and SizeLists row 3.
                            string[] strArray = EditList[i].Tag.ToString().Split(',');
                            int ColorIndex = Convert.ToInt32(strArray[0]), SizeIndex = Convert.ToInt32(strArray[1]);

                            // Stock, batch and gift values are read from the selected row through
                            // the column named in each control's CtrlValueColumn. A missing
                            // control or a failed read leaves the defaults 0, empty string and
                            // false.
                            double Stock_ZY_Qty = 0;
                            if (act.Ctrl_D_StockNumber != null)
                            {
                                try
                                {
                                    Stock_ZY_Qty = Convert.ToDouble(DialogState.Gooods_SelectRow[act.Ctrl_D_StockNumber.Ctrl_DataRow["CtrlValueColumn"].ToString()]);
                                }
                                catch { }
                            }

                            string Goods_Batch = "";
                            try
                            {
                                if (act.Ctrl_D_BatchNo != null)
                                {
                                    Goods_Batch = DialogState.Gooods_SelectRow[act.Ctrl_D_BatchNo.Ctrl_DataRow["CtrlValueColumn"].ToString()].ToString();
                                }
                            }
                            catch { }

                            bool Goods_IsGift = false;
                            try
                            {
                                if (act.Ctrl_D_IsGift != null)
                                {
                                    // Only the exact text "1" marks the goods as a gift.
                                    if (DialogState.Gooods_SelectRow[act.Ctrl_D_IsGift.Ctrl_DataRow["CtrlValueColumn"].ToString()].ToString() == "1")
                                    {
                                        Goods_IsGift = true;
                                    }
                                }
                            }
                            catch { }

                            //添加尺码和颜色到表
                            DataRow dr = SizeColor_ChangeClass.GoodsSiseTable_AddRow(act, act.BillName, DialogState.Gooods_SelectRow,
                            Convert.ToInt32(DialogState.Gooods_SelectRow[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), ref act.SizeColor_Privilege.GoodsSize_Table, DialogState.StockID, DialogState.Gooods_SelectRow[act.D_GoodsID_ColumnName].ToString(),
                             ColorLists.Rows[ColorIndex][LookupStrings.StringLookup.NG7y7jFGA9(11322)].ToString(), SizeLists.Rows[SizeIndex][LookupStrings.StringLookup.NG7y7jFGA9(11362)].ToString(),
                             ColorLists.Rows[ColorIndex][LookupStrings.StringLookup.NG7y7jFGA9(11340)].ToString(), SizeLists.Rows[SizeIndex][LookupStrings.StringLookup.NG7y7jFGA9(11378)].ToString(),
                             Convert.ToDouble(EditList[i].Text.Trim()), Goods_ZY_Price, Stock_ZY_Qty, Goods_Batch, Goods_IsGift, act.SizeColor_Privilege);


                            // Each new size row is written to the backup immediately after it is
                            // created, using the same M_Main_ID split.
                            if (act.M_Main_ID != "")
                            {
                                if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                                {
                                    FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save_Size(act, act.SizeColor_Privilege.SizeTableName_CE, dr);
                                }
                            }
                            else
                            {
                                if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                                {
                                    FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(act, act.SizeColor_Privilege.SizeTableName_CE,
                                        Convert.ToInt32(DialogState.Gooods_SelectRow[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), dr, "Detail");
                                }
                            }
                        }
                    }

                    // The list update method is chosen by Is_DataGridView and receives the summed
                    // GoodsQty. It returns the detail row whose backup is rewritten below.
                    DataRow dr2 = null;
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        // The selected row is passed by ref, so the update method can replace it.
                        dr2 = act.GoodsList_Updata_Change2(DialogState.Scope.context, ref DialogState.Gooods_SelectRow, GoodsQty);
                    }
                    else
                    {
                        dr2 = act.GoodsList_Updata_Change(DialogState.Scope.context, ref DialogState.Gooods_SelectRow, GoodsQty);
                    }

                    //保存当前改动 商品数量
                    if (act.M_Main_ID != "")
                    {
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                        {
                            // The old backup copy keyed by dr2's PDA row number is deleted before
                            // dr2 is saved under the same number.
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete(act, act.D_TableName_CE,
                               Convert.ToInt32(dr2[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), LookupStrings.StringLookup.NG7y7jFGA9(11504));
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save(act, act.D_TableName_CE,
                                Convert.ToInt32(dr2[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), dr2, act.M_Main_ID, act.IsCheck_IsPDA);
                        }
                    }
                    else
                    {
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                        {
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(act, act.D_TableName_CE,
                             Convert.ToInt32(dr2[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), "Detail");
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(act, act.D_TableName_CE,
                            Convert.ToInt32(dr2[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), dr2, "Detail");
                        }
                    }

                    //更改总数量
                    act.GoodsNumTextView.Text = act.D_DataTable.Rows.Count + LookupStrings.StringLookup.NG7y7jFGA9(2514) + act.GoodsSumValue(act.D_Qty_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(2520)) + LookupStrings.StringLookup.NG7y7jFGA9(2514)
                    + act.GoodsSumValue(act.M_SqlRow["TotalQty"].ToString(), LookupStrings.StringLookup.NG7y7jFGA9(2532));
                }
                catch (Exception ex)
                {
                    // Any failure above is reported here. Steps already done, such as removed or
                    // added size rows, are not undone.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(act, ex, "", "保存尺码数量(发生异常)");
                }
                // This flag is reset after both success and failure.
                act.isChangeGoodsShowNumber = false;
            }
        }

        /// <summary>
        /// Pairs the Android context with the activity so helper objects can reach both.
        /// </summary>
        private sealed class ActivityScope
        {
            public Context context;
            public Bill_FZ_Activity Activity;
        }

        /// <summary>
        /// Reports a stored exception after closing the activity's current dialog.
        /// </summary>
        private sealed class ErrorHandler
        {
            public Exception Error;
            public ActivityScope Scope;

            internal void ShowError()
            {
                if (Scope.Activity.UShowDialog != null)
                {
                    Scope.Activity.UShowDialog.Dismiss();
                }

                // A message equal to the looked-up string 1038 is suppressed. Any other message is
                // reported with the bill name, or an empty name when BillName is null.
                if (Error.Message != LookupStrings.StringLookup.NG7y7jFGA9(1038))
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(Scope.Activity, Error, "", LookupStrings.StringLookup.NG7y7jFGA9(18698), Scope.Activity.BillName ?? "", true);
                }
            }
        }

        private sealed partial class DeleteRowHelper
        {
            /// <summary>
            /// The long-press arguments. Position is used directly as a row index into D_DataTable,
            /// so the list order must match the table order.
            /// </summary>
            public AdapterView.ItemLongClickEventArgs ItemArgs;
            public Bill_FZ_Activity Activity;

            /// <summary>
            /// Works in three stages: check that the row may be changed, delete its old backup
            /// copy, then update the row and save it back. A refused check or an exception in the
            /// check resets the detail area and returns before any data is touched.
            /// </summary>
            internal void ApplyGoodsChange(object sender, EventArgs e)
            {
                try
                {
                    //验证能否更改数量
                    string strFalse = "";
                    // When the change is refused, Add_Goods_Before_Judge returns false and puts
                    // the reason in strFalse through ref; that reason is then shown to the user.
                    if (!XH_Bill.User_ChangeClass.Add_Goods_Before_Judge(Activity, Activity.BillName, Activity.Bill_TypeID, Activity.D_DataTable, Activity.SizeColor_Privilege.GoodsSize_Table,
                        null, Activity.SelectRow, ref Activity.M_CtrlList, ref Activity.D_CtrlList, false, true, ref strFalse))
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(Activity, null, strFalse);
                        Activity.ResetDetailArea();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(Activity, ex, "", "验证能否更改数量(发生异常)");
                    Activity.ResetDetailArea();
                    return;
                }

                // Errors while deleting the old backup copy are ignored, so the row update below
                // still runs.
                try
                {
                    //删除修改前的单据单身记录，副本 ， 后面在插入单据单身记录到副本
                    if (Activity.M_Main_ID != "")
                    {
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                        {
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete(Activity, Activity.D_TableName_CE,
                               Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), LookupStrings.StringLookup.NG7y7jFGA9(11504));
                        }
                    }
                    else
                    {
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                        {
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(Activity, Activity.D_TableName_CE,
                               Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), "Detail");
                        }
                    }
                }
                catch { }

                try
                {
                    // The row is updated through the grid variant or the list variant, depending
                    // on Is_DataGridView.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        Activity.GoodsList_Updata2(Activity, Activity.D_DataTable.Rows[ItemArgs.Position], true);
                    }
                    else
                    {
                        Activity.GoodsList_Updata(Activity, Activity.D_DataTable.Rows[ItemArgs.Position], true);
                    }

                    // After the update, the same row is read again by Position and saved to the
                    // backup, using the same M_Main_ID split as the delete.
                    if (Activity.M_Main_ID != "")
                    {
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                        {
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save(Activity, Activity.D_TableName_CE, Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), Activity.D_DataTable.Rows[ItemArgs.Position], Activity.M_Main_ID, Activity.IsCheck_IsPDA);
                        }
                    }
                    else
                    {
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                        {
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(Activity, Activity.D_TableName_CE, Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), Activity.D_DataTable.Rows[ItemArgs.Position], "Detail");

                        }
                    }
                    //更改总数量
                    Activity.GoodsNumTextView.Text = Activity.D_DataTable.Rows.Count + LookupStrings.StringLookup.NG7y7jFGA9(2514) + Activity.GoodsSumValue(Activity.D_Qty_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(2520)) + LookupStrings.StringLookup.NG7y7jFGA9(2514)
                    + Activity.GoodsSumValue(Activity.M_SqlRow["TotalQty"].ToString(), LookupStrings.StringLookup.NG7y7jFGA9(2532));

                    // The detail area is reset here only on success. When this block fails, the
                    // error is reported with the bill name instead.
                    Activity.ResetDetailArea();
                }
                catch (Exception ex)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(Activity, ex, "", "", Activity.BillName + "商品表有误,解锁触控失败");
                }
            }

            /// <summary>
            /// Button2 runs DeleteSelectedRow and Button1 closes the dialog with no action.
            /// ResetDetailArea is called after Show, whichever button is later pressed.
            /// </summary>
            internal void ShowDeleteConfirm(object sender, EventArgs e)
            {
                FentaRix.User_Dialog dlog = new FentaRix.User_Dialog(Activity, Resource.Style.MyDialog);
                dlog.SetTitle(LookupStrings.StringLookup.NG7y7jFGA9(984));
                dlog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18730));
                dlog.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(1572), this.DeleteSelectedRow);
                dlog.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1578), (s, a) => { });
                dlog.SetCancelable(false);
                dlog.Show();
                Activity.ResetDetailArea();
            }
        }

    }

}
