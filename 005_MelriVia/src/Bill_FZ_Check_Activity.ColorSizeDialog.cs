/*
 * Opens a color and size quantity dialog for one goods row of a checking bill, saves what the user
 * enters, and clears the quantity of a long-pressed row. A row click goes through a
 * GoodsItemClickState method to the activity. A ColorSizeDialogState, filled by its caller, builds
 * the dialog and links a ColorSizeConfirmState through Parent, so the confirm button can reach the
 * same goods row, stock ID and activity. On confirm, the row's old size rows are removed from
 * GoodsSize_Table and rebuilt from the entered cells, and the reference list and totals line are
 * refreshed. GoodsLongClickState checks the bill first, then moves the quantity of the
 * long-pressed row out of its reference source row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XH_Bill;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Graphics;
using Android.Provider;
using Java.IO;
using System.Data;
using Android.Database.Sqlite;
using Android.Webkit;
using Android.Locations;
using Android.Text;
using Android.Views.InputMethods;
using FentaRix;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        private sealed partial class GoodsItemClickState
        {
            /// <summary>
            /// 多行表格模式下显示点击行的颜色和尺码表
            /// </summary>
            internal void ShowColorSizeFromDataGrid()
            {
                // In multi-line grid mode the click position indexes the grid adapter's items, and
                // the item's SourceRow is the bill row passed on to the activity.
                DataGridView_MultiLine_ItemAdapter adapter = (DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter;
                Activity.Goods_ListView_ItemClick_ShowColorSize(Activity, adapter[ClickArgs.Position].SourceRow);
            }

            /// <summary>
            /// 列表模式下显示点击行的颜色和尺码表
            /// </summary>
            internal void ShowColorSizeFromList()
            {
                // In list mode the same position indexes the list adapter instead; both paths end
                // in the same activity method with the activity and the row.
                GridViewAdapter adapter = (GridViewAdapter)Activity.Goods_ListView.Adapter;
                Activity.Goods_ListView_ItemClick_ShowColorSize(Activity, adapter[ClickArgs.Position].SourceRow);
            }
        }

        /// <summary>
        /// The caller fills the fields, then calls BuildColorSizeDialog; the state is kept alive
        /// afterwards through the confirm object's Parent link.
        /// </summary>
        private sealed class ColorSizeDialogState
        {
            /// <summary>
            /// Either table may be null, and the dialog's color or size axis is then empty.
            /// </summary>
            public DataTable Curr_ColorTable;
            public DataTable Curr_SizeTable;
            public DataRow Goods_SelectRow;
            /// <summary>
            /// AccurateCheck is only handed to the view builder; StockID is only read later by
            /// ConfirmSizes through Parent.
            /// </summary>
            public string AccurateCheck;
            public string StockID;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// 显示颜色、尺码弹出框(颜色和尺码需要选择的)(验货单专用)
            /// </summary>
            internal void BuildColorSizeDialog()
            {
                // The confirm object is linked before the dialog exists so that its button handler
                // can read Goods_SelectRow, StockID and Owner from this state.
                ColorSizeConfirmState confirm = new ColorSizeConfirmState();
                confirm.Parent = this;
                Bill_FZ_Check_Activity Form = Owner;

                // The progress box is closed before anything else so that it does not stay above
                // the dialog.
                if (Form.progressDialog != null)
                    Form.progressDialog.Dismiss();

                // Each table holds an ID column then a name column; the row order here is the row
                // or column index that the dialog cells later carry in their Tag.
                DataTable ColorLists = new DataTable();
                ColorLists.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                ColorLists.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));

                DataTable SizeLists = new DataTable();
                SizeLists.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                SizeLists.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));
                // Values are copied with ToString, so a DBNull cell becomes an empty string
                // instead of failing.
                if (Curr_ColorTable != null)
                {
                    for (int i = 0; i < Curr_ColorTable.Rows.Count; i++)
                    {
                        ColorLists.Rows.Add(
                            Curr_ColorTable.Rows[i][Form.SizeColor_Privilege.ColorColumn_ID].ToString()
                            , Curr_ColorTable.Rows[i][SizeColor_Class.FZ_ColorName].ToString());
                    }
                }
                if (Curr_SizeTable != null)
                {
                    for (int i = 0; i < Curr_SizeTable.Rows.Count; i++)
                    {
                        SizeLists.Rows.Add(
                            Curr_SizeTable.Rows[i][Form.SizeColor_Privilege.SizeColumn_ID].ToString()
                            , Curr_SizeTable.Rows[i][SizeColor_Class.FZ_SizeName].ToString());
                    }
                }
                // Get_ColorSizeView_Check fills this list by ref with one editable cell per color
                // and size position.
                List<FZ_Class.User_Triangle_TextView> EditList = new List<FZ_Class.User_Triangle_TextView>();

                //初始化单据的颜色尺码数量表--初始化为0
                DataTable ExistsTable = new DataTable();
                // ExistsTable holds the color, size and quantity already on the bill for this
                // goods row, all stored as strings.
                ExistsTable.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                ExistsTable.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                ExistsTable.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));

                //2019-08-20 验货单，通过商品获取颜色尺码
                DataRow[] SizeRowList = null;
                // When FZ_Type is 1, the lookup is narrowed to the selected row's color; otherwise
                // an empty color argument is passed. For example, goods G with color C asks for G
                // and C only in type 1, and G with "" otherwise.
                if (SizeColor_Class.FZ_Type == 1)
                    Form.Get_GoodsDetail_SizeColor(ref SizeRowList, ref Form.SizeColor_Privilege.GoodsSize_Table, Goods_SelectRow, Goods_SelectRow[Form.D_GoodsID_ColumnName].ToString(), Goods_SelectRow[Form.SizeColor_Privilege.ColorColumn_ID].ToString());
                else
                    Form.Get_GoodsDetail_SizeColor(ref SizeRowList, ref Form.SizeColor_Privilege.GoodsSize_Table, Goods_SelectRow, Goods_SelectRow[Form.D_GoodsID_ColumnName].ToString(), "");

                // When the lookup finds nothing, SizeRowList stays null and ExistsTable stays
                // empty.
                if (SizeRowList != null)
                {
                    for (int i = 0; i < SizeRowList.Length; i++)
                    {
                        ExistsTable.Rows.Add(SizeRowList[i][Form.SizeColor_Privilege.ColorColumn_ID].ToString(), SizeRowList[i][Form.SizeColor_Privilege.SizeColumn_ID].ToString(), SizeRowList[i][Form.SizeColor_Privilege.SizeQtyColumn].ToString());
                    }
                }

                //关联验单的数据来源行--验货单(2019-08-20 已验证码数量)
                DataRow[] Check_SizeRow = null;
                DataTable StockTable = new DataTable();
                // Any failure in this block is swallowed, for example Rows[0] throwing when no
                // source row has the line number, so the dialog is still built with whatever
                // StockTable holds at that point.
                try
                {
                    // The shared DefaultView is filtered to the source row with the same line
                    // number, copied, and then unfiltered at once so that other readers of the
                    // view see the whole table. A line number of 5 gives the filter "<line
                    // column>=5".
                    Form.D_DataTable_Source.DefaultView.RowFilter = "" + G_LineNum_ColumnName + "=" + Goods_SelectRow[D_GoodLineNum_ColumnName].ToString();
                    StockTable = Form.D_DataTable_Source.DefaultView.ToTable();
                    Form.D_DataTable_Source.DefaultView.RowFilter = "";

                    //2019-08-20 验货单，通过商品获取颜色尺码
                    if (SizeColor_Class.FZ_Type == 1)
                        Form.Get_GoodsDetail_SizeColor(ref Check_SizeRow, ref Form.SizeColor_DataTable_Source, StockTable.Rows[0], Goods_SelectRow[Form.D_GoodsID_ColumnName].ToString(), Goods_SelectRow[Form.SizeColor_Privilege.ColorColumn_ID].ToString());
                    else
                        Form.Get_GoodsDetail_SizeColor(ref Check_SizeRow, ref Form.SizeColor_DataTable_Source, StockTable.Rows[0], Goods_SelectRow[Form.D_GoodsID_ColumnName].ToString(), "");

                    // StockTable is rebuilt in the same three-column shape as ExistsTable before
                    // the view builder reads it.
                    StockTable = new DataTable();
                    StockTable.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                    StockTable.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                    StockTable.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));
                    if (Check_SizeRow != null)
                    {
                        for (int i = 0; i < Check_SizeRow.Length; i++)
                        {
                            StockTable.Rows.Add(Check_SizeRow[i][Form.SizeColor_Privilege.ColorColumn_ID].ToString(),
                                Check_SizeRow[i][Form.SizeColor_Privilege.SizeColumn_ID].ToString(),
                                Check_SizeRow[i][Form.SizeColor_Privilege.SizeQtyColumn].ToString());
                        }
                    }
                }
                catch
                {
                }

                // The view is built from both axes, the bill quantities and the checked
                // quantities; a null view ends here, with no dialog shown and the confirm object
                // left unused.
                View Mycontrol = FZ_Class.Get_ColorSizeView_Check(Form, ref EditList, ColorLists, SizeLists, true, ExistsTable, StockTable, AccurateCheck);
                if (Mycontrol == null)//如果为空，直接返回
                    return;

                // These must be the same table instances the view was built from, because each
                // cell's Tag indexes into their rows.
                confirm.EditList = EditList;
                confirm.ColorLists = ColorLists;
                confirm.SizeLists = SizeLists;

                User_Dialog builder = new User_Dialog(Form, Resource.Style.MyDialog);

                builder.SetTitle("颜色尺码数量");
                builder.SetMessageView(Mycontrol);

                // Button 1 goes to the activity's cancel handler, and button 2 goes to
                // ConfirmSizes on the linked confirm object.
                builder.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), new EventHandler(Form.ColorSizeQty_Cancel));
                builder.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(4792), new EventHandler(confirm.ConfirmSizes));

                // Because the dialog is not cancelable, it can only close through its two buttons.
                builder.SetCancelable(false);
                builder.Show();
            }
        }

        /// <summary>
        /// Holds the dialog's cells and axis tables; the rest of its context comes from Parent.
        /// </summary>
        private sealed class ColorSizeConfirmState
        {
            public List<FZ_Class.User_Triangle_TextView> EditList;
            public DataTable ColorLists;
            public DataTable SizeLists;
            public ColorSizeDialogState Parent;

            /// <summary>
            /// 保存颜色尺码数量并更新表体
            /// </summary>
            internal void ConfirmSizes(object sender, EventArgs arg)
            {
                // The activity, goods row and stock ID are read from the dialog state that created
                // this object.
                Bill_FZ_Check_Activity Form = Parent.Owner;
                DataRow Goods_SelectRow = Parent.Goods_SelectRow;
                string StockID = Parent.StockID;
                try
                {
                    //保存之前删除原有的，重新保存--2019-10-14-修改引验单颜色尺码bug
                    double Size_QtySum = 0;

                    // Every entered quantity is read once before old rows are removed.
                    foreach (FZ_Class.User_Triangle_TextView Edit in EditList)
                    {
                        if (Edit.Top_Text.Trim() != "")
                            Convert.ToDouble(Edit.Top_Text.Trim());
                    }

                    // The existing rows are fetched with the same FZ_Type rule that
                    // BuildColorSizeDialog used, so the rows removed match those the dialog
                    // showed.
                    DataRow[] SizeColor_RowsList=null;
                    if (SizeColor_Class.FZ_Type == 1)
                        Form.Get_GoodsDetail_SizeColor(ref SizeColor_RowsList, ref Form.SizeColor_Privilege.GoodsSize_Table, Goods_SelectRow, Goods_SelectRow[Form.D_GoodsID_ColumnName].ToString(), Goods_SelectRow[Form.SizeColor_Privilege.ColorColumn_ID].ToString());
                    else
                        Form.Get_GoodsDetail_SizeColor(ref SizeColor_RowsList, ref Form.SizeColor_Privilege.GoodsSize_Table, Goods_SelectRow, Goods_SelectRow[Form.D_GoodsID_ColumnName].ToString(), "");

                        for (int i = 0; i < SizeColor_RowsList.Length; i++)
                        {
                        try
                        {
                            // When the temporary backup is on, the matching SQLite size record is
                            // deleted, keyed by goods, color, size and the row's PDA row number; a
                            // failure there is ignored.
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_Check_BackUp)
                            {
                                FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete_Size(Form, Form.SizeColor_Privilege.SizeTableName_CE, SizeColor_RowsList[i][Form.SizeColor_Privilege.SizeGoodsColumn].ToString(), Form.SizeColor_Privilege.SizeGoodsColumn, SizeColor_RowsList[i][Form.SizeColor_Privilege.ColorColumn_ID].ToString(), Form.SizeColor_Privilege.ColorColumn_ID, SizeColor_RowsList[i][Form.SizeColor_Privilege.SizeColumn_ID].ToString(), Form.SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Goods_SelectRow[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]));
                            }
                        }
                        catch
                        {
                        }
                        
                        //统计总数量
                        try
                        {
                            // A quantity that cannot be parsed adds nothing to the old total.
                            Size_QtySum += Convert.ToDouble(SizeColor_RowsList[i][Form.SizeColor_Privilege.SizeQtyColumn]);
                        }
                        catch
                        {
                        }

                        // The index is looked up again for every row because RemoveAt shifts later
                        // rows; the array holds row references, so removing a row does not disturb
                        // the loop, and a row already gone gives -1 and is skipped.
                        int Index = Form.SizeColor_Privilege.GoodsSize_Table.Rows.IndexOf(SizeColor_RowsList[i]);
                        if (Index >= 0)
                        {
                            Form.SizeColor_Privilege.GoodsSize_Table.Rows.RemoveAt(Index);//找到了就删除
                        }
                    }

                    double Price = 0;
                    double G_SettlementMoney_Sum = 0;
                    // With no price column configured, or an unparsable price, the new rows get a
                    // price of 0.
                    if (Form.D_Price_ColumnName != "")//删除颜色尺码之后单价可能会变
                    {
                        try
                        {
                            Price = Convert.ToDouble(Goods_SelectRow[Form.D_Price_ColumnName]);
                        }
                        catch
                        {
                        }
                    }

                    // Only cells with text produce a new size row; a cell holding "0" is not
                    // empty, so it still adds a row with quantity 0.
                    for (int i = 0; i < EditList.Count; i++)
                    {
                        if (EditList[i].Top_Text.Trim() != "")
                        {
                            // This sum is the new total entered in the dialog. For example, cells
                            // holding 3 and 2 give 5.
                            G_SettlementMoney_Sum += Convert.ToDouble(EditList[i].Top_Text.Trim());

                            // A cell Tag has the form "row,col". For example, "1,2" selects
                            // ColorLists row 1 for the color and SizeLists row 2 for the size.
                            string[] Tags = EditList[i].Tag.ToString().Split(',');
                            int Row = Convert.ToInt32(Tags[0]);
                            int Col = Convert.ToInt32(Tags[1]);
                            
                            //库存量
                            double StockNumber = 0;
                            // The stock figure stays 0 when no stock control exists or its column
                            // value is not numeric.
                            if (Form.Ctrl_D_StockNumber != null)
                            {
                                try
                                {
                                    StockNumber = Convert.ToDouble(Goods_SelectRow[Form.Ctrl_D_StockNumber.Ctrl_DataRow["Column_Name"].ToString()]);
                                }
                                catch
                                {
                                }
                            }

                            //获取表体的批号
                            string Moli_BatchNo_Value = "";
                            try
                            {
                                if (Form.Ctrl_D_BatchNo != null)
                                    Moli_BatchNo_Value = Goods_SelectRow[Form.Ctrl_D_BatchNo.Ctrl_DataRow["Column_Name"].ToString()].ToString();
                            }
                            catch
                            {
                            }

                            //是否添加赠品
                            bool IsAddGift = false;
                            try
                            {
                                // The gift flag is true only when the row's gift column equals the
                                // looked-up string; it stays false when there is no gift control
                                // or the lookup fails.
                                if (Form.Ctrl_D_IsGift == null)
                                {
                                }
                                else if (Goods_SelectRow[Form.Ctrl_D_IsGift.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4558)].ToString()].ToString() == LookupStrings.StringLookup.NG7y7jFGA9(1572))
                                {
                                    IsAddGift = true;
                                }
                            }
                            catch
                            {
                            }

                            // The new row is appended to GoodsSize_Table by ref, tied to the row's
                            // PDA row number and StockID; the returned row is what the backup
                            // saves.
                            DataRow dr = SizeColor_ChangeClass.GoodsSiseTable_AddRow(Form,Form.BillName ,Goods_SelectRow,
                                Convert.ToInt32(Goods_SelectRow[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]),
                                ref Form.SizeColor_Privilege.GoodsSize_Table, StockID,
                                Goods_SelectRow[Form.D_GoodsID_ColumnName].ToString(), ColorLists.Rows[Row][LookupStrings.StringLookup.NG7y7jFGA9(11322)].ToString(), SizeLists.Rows[Col][LookupStrings.StringLookup.NG7y7jFGA9(11362)].ToString(),
                                ColorLists.Rows[Row][LookupStrings.StringLookup.NG7y7jFGA9(11340)].ToString(), SizeLists.Rows[Col][LookupStrings.StringLookup.NG7y7jFGA9(11378)].ToString(),
                                Convert.ToDouble(EditList[i].Top_Text.Trim()), Price, StockNumber,Moli_BatchNo_Value, IsAddGift, Form.SizeColor_Privilege);

                            //保存颜色尺码中--临时
                            try
                            {
                                // This mirrors the delete step above: when the backup is on, each
                                // new row is written to SQLite, and a failure is ignored.
                                if (FentaRix.Global_Variables.CommonVariable.Temporary_Check_BackUp)
                                {
                                    FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save_Size(Form, Form.SizeColor_Privilege.SizeTableName_CE, dr);
                                }
                            }
                            catch
                            {
                            }
                            
                        }
                    }
                    //2019-08-13 同步更新参照单列表
                    DataRow SelectRow = null;
                    try
                    {
                        // When no source row has the same line number, SelectRow stays null and is
                        // passed on as null.
                        SelectRow = Form.D_DataTable_Source.Select("" + G_LineNum_ColumnName + "=" + Goods_SelectRow[D_GoodLineNum_ColumnName].ToString())[0];
                    }
                    catch
                    {
                    }

                    // The update method follows the display mode; both receive the new total first
                    // and the old total second.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        Form.GoodsList_Updata_Change2(Form,G_SettlementMoney_Sum,Size_QtySum, Goods_SelectRow,SelectRow);
                    }
                    else
                    {
                        Form.GoodsList_Updata_Change(Form,G_SettlementMoney_Sum, Size_QtySum, Goods_SelectRow, SelectRow);
                    }

                    //2018-04-20 修改--数量合计=数量、换件数量合计、赠品数量合计
                    Form.GoodsNumTextView.Text = Form.D_DataTable.Rows.Count + LookupStrings.StringLookup.NG7y7jFGA9(2514) + Form.GoodsSumValue(Form.D_Qty_ColumnName, "合计") + LookupStrings.StringLookup.NG7y7jFGA9(2514) + Form.GoodsSumValue(Form.M_SqlRow["D_ChangeNumber_ColumnName"].ToString(), "全") + LookupStrings.StringLookup.NG7y7jFGA9(2514) + Form.GoodsSumValue("IsGift", "Ok");
                }
                catch (Exception ex)
                {
                    // Any exception shows an error box; rows already removed or added before the
                    // exception stay as they are.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(Form, ex, "", "", Form.BillName ?? "", true);
                }

                // This flag is reset whether the save succeeded or failed.
                Form.isChangeGoodsShowNumber = false;
            }
        }

        /// <summary>
        /// The caller sets ex and Owner before calling ShowError.
        /// </summary>
        private sealed class ErrorDisplayState
        {
            public Exception ex;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// 关闭进度框并显示错误
            /// </summary>
            internal void ShowError()
            {
                if (Owner.progressDialog != null)
                    Owner.progressDialog.Dismiss();

                // When the message equals this looked-up string, only the progress box is closed
                // and no error is shown.
                if (ex.Message != LookupStrings.StringLookup.NG7y7jFGA9(1038))
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(Owner, ex, "", LookupStrings.StringLookup.NG7y7jFGA9(18698), Owner.BillName ?? "", true);
                }
            }
        }

        private sealed partial class GoodsLongClickState
        {
            /// <summary>
            /// The long-click position indexes D_DataTable rows directly.
            /// </summary>
            public AdapterView.ItemLongClickEventArgs LongClickArgs;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// 将长按的表体行数量清零，并同步更新参照单列表
            /// </summary>
            internal void RemoveSelectedGoods(object sender, EventArgs arg)
            {
                try
                {
                    string Message = "";
                    // The bill must pass this check before any quantity changes; on false or on an
                    // exception, the message is shown, the bill is reset and the method returns.
                    if (!XH_Bill.User_ChangeClass.Add_Goods_Before_Judge(Owner, Owner.BillName, Owner.Bill_TypeID, Owner.D_DataTable, Owner.SizeColor_Privilege.GoodsSize_Table, null, Owner.SelectRow, ref Owner.M_CtrlList, ref Owner.D_CtrlList, false, true, ref Message))
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(Owner, null, Message, "", "", true);
                        Owner.ResetBill();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(Owner, ex, "", LookupStrings.StringLookup.NG7y7jFGA9(11446), "", true);
                    Owner.ResetBill();
                    return;
                }

                try
                {
                    //参照单中对应的数据来源行
                    DataRow SourceRow = null;
                    try
                    {
                        // The matching reference row is found by line number; if none matches,
                        // SourceRow stays null.
                        SourceRow = Owner.D_DataTable_Source.Select("" + G_LineNum_ColumnName + "=" + Owner.D_DataTable.Rows[LongClickArgs.Position][D_GoodLineNum_ColumnName].ToString())[0];
                    }
                    catch
                    {
                    }

                    // The row's quantity is moved out of the source total. For example, source 10
                    // and row 3 leave source 7 and row 0. A null SourceRow throws here, so control
                    // goes to the outer catch before either value changes.
                    SourceRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(SourceRow[Owner.D_Qty_ColumnName]) - Convert.ToDouble(Owner.D_DataTable.Rows[LongClickArgs.Position][Owner.D_Qty_ColumnName]);
                    Owner.D_DataTable.Rows[LongClickArgs.Position][Owner.D_Qty_ColumnName] = 0;

                    // The list view that gets refreshed depends on the display mode, and both are
                    // given the cleared row and its source row.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        Owner.GoodsList_Updata2(Owner, Owner.D_DataTable.Rows[LongClickArgs.Position], SourceRow);
                    }
                    else
                    {
                        Owner.GoodsList_Updata(Owner, Owner.D_DataTable.Rows[LongClickArgs.Position], SourceRow);
                    }

                    Owner.GoodsNumTextView.Text = Owner.D_DataTable.Rows.Count + LookupStrings.StringLookup.NG7y7jFGA9(2514) + Owner.GoodsSumValue(Owner.D_Qty_ColumnName, "合计") + LookupStrings.StringLookup.NG7y7jFGA9(2514) + Owner.GoodsSumValue(Owner.M_SqlRow["D_ChangeNumber_ColumnName"].ToString(), "全") + LookupStrings.StringLookup.NG7y7jFGA9(2514) + Owner.GoodsSumValue("IsGift", "Ok");
                    // ResetBill runs at the end of every path through this method, including the
                    // early returns and the catch.
                    Owner.ResetBill();
                }
                catch (Exception ex)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(Owner, ex, "", LookupStrings.StringLookup.NG7y7jFGA9(19368), LookupStrings.StringLookup.NG7y7jFGA9(14184) + Owner.BillName, true);
                    Owner.ResetBill();
                }
            }

            /// <summary>
            /// 弹出确认框，确认后清零所选行
            /// </summary>
            internal void ShowClearConfirm(object sender, EventArgs arg)
            {
                // The confirmation dialog cannot be dismissed except through its buttons.
                User_Dialog dialog = new User_Dialog(Owner, Resource.Style.MyDialog);
                dialog.SetTitle(LookupStrings.StringLookup.NG7y7jFGA9(984));
                dialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18730));
                // Button 2 hands off to OnLongClickDelete, and button 1 closes with no action.
                dialog.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(1572), new EventHandler(OnLongClickDelete));
                dialog.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1578), (s, e) =>
                {
                });
                dialog.SetCancelable(false);
                dialog.Show();
                // ResetBill is called right after Show, inside this same call, not from a button
                // handler.
                Owner.ResetBill();
            }
        }
    }
}
