using System;
using System.Data;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Media;
using Android.Text;
using Android.App;
using Android.Graphics;
using Android.Widget;
using Android.Content;
using Android.Database;
using Android.Provider;
using Android.Runtime;

using Mono.Data.Sqlite;
using Android.Speech;
using Java.Math;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Com.Kj.Support.Jbadgeview;
#endif
using System.Runtime.CompilerServices;
using Android.Content.PM;

using FentaRix;
using XH_Bill;
using static FentaRix.Global_Variables;
using Android.Telephony;


namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {

        private sealed partial class GoodsAdd_Steps
        {
            /// <summary>
            /// Moves the single pending row from Add_GoodsRow_List into D_DataTable, then refreshes
            /// whichever list style is active. It only reads index 0, so any further pending
            /// entries are dropped by the Clear below. Any exception is swallowed, so a failure
            /// leaves the screen as it was.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Append_PendingRow()
            {
                //判断是否可以增加
                try
                {
                    if (Owner.Add_GoodsRow_List.Count > 0)
                    {

                        //更新字段
                        DataRow drs = (DataRow)Owner.Add_GoodsRow_List[0];

                        // The values are copied through ItemArray rather than adding drs itself. A
                        // DataRow that already belongs to another table cannot be added to a
                        // second one, and this copy gives D_DataTable its own new row.
                        Owner.D_DataTable.Rows.Add(drs.ItemArray);

                        // Clearing the pending list here means each pending row is appended only
                        // once, even if this method runs again.
                        Owner.Add_GoodsRow_List.Clear();

                        //重置列表--显示的是只有该商品货号信息的列表
                        if (Is_DataGridView)
                        {
                            Owner.GridView1.Set_SourceDataTable(Owner.D_DataTable, false);
                            try
                            {
                                // The new row was appended at the end, so Rows.Count - 1 is its
                                // index. Selection and highlight both point at it.
                                Owner.GridView1.DataGrid_ListView.SetSelection(Owner.D_DataTable.Rows.Count - 1);

                                Owner.GridView1.Highlight_List.Clear();
                                Owner.GridView1.Highlight_List.Add(Owner.D_DataTable.Rows.Count - 1);

                                ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(Owner.D_DataTable.Rows.Count - 1);

                                ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();

                            }
                            catch
                            {

                            }


                            //重置主列表
                            if (Old_GoodsRow != null)
                            {
                                // Position is taken before the quantity edit and is used to locate
                                // the row in the main list. IndexOf returns -1 if Old_GoodsRow is
                                // not in D_DataTable_Source; that makes the SetSelection and
                                // highlight calls below use -1, and the inner catch absorbs any
                                // error.
                                int Position = Owner.D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);

                                //将加上之前的数量
                                Old_GoodsRow.BeginEdit();
                                Old_GoodsRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[Owner.D_Qty_ColumnName]) + Convert.ToDouble(drs[Owner.D_Qty_ColumnName]);
                                Old_GoodsRow.EndEdit();

                                // The grid is rebound to D_DataTable_Source so that the edited
                                // quantity is shown.
                                Owner.GridView1_Old.Set_SourceDataTable(Owner.D_DataTable_Source, false);

                                try
                                {
                                    Owner.GridView1_Old.DataGrid_ListView.SetSelection(Position);

                                    Owner.GridView1_Old.Highlight_List.Clear();
                                    Owner.GridView1_Old.Highlight_List.Add(Position);

                                    ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                    ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Add(Position);

                                    ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();

                                }
                                catch
                                {

                                }
                            }

                        }
                        else
                        {

                            //重置列表--显示的是只有该商品货号信息的列表
                            GridViewType GridType = new GridViewType();

                            // This path does not rebind a table, so the adapter is handed the same
                            // drs row that was copied into D_DataTable.
                            GridType.SourceRow = drs;
                            GridType.CheckedValue = false;
                            Owner.NewAdapter.AddItem(GridType);

                            Owner.NewAdapter.NotifyDataSetChanged();


                            try
                            {
                                // The selection assumes the adapter and D_DataTable hold the same
                                // number of rows, so that the last index matches the newly added
                                // item.
                                Owner.Goods_ListView.SetSelection(Owner.D_DataTable.Rows.Count - 1);

                                Owner.NewAdapter.Highlight_List.Clear();
                                Owner.NewAdapter.Highlight_List.Add(Owner.D_DataTable.Rows.Count - 1);

                                Owner.NewAdapter.NotifyDataSetInvalidated();

                            }
                            catch
                            {

                            }

                            //重置主列表
                            if (Old_GoodsRow != null)
                            {
                                int Position = Owner.D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);

                                //将加上之前的数量
                                Old_GoodsRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[Owner.D_Qty_ColumnName]) + Convert.ToDouble(drs[Owner.D_Qty_ColumnName]);

                                // The adapter item keeps its own SourceRow reference. The new
                                // quantity is written through it so that the list shows the same
                                // value as Old_GoodsRow. A Position of -1 throws here, and the
                                // outer catch ends the update.
                                Owner.NewAdapter_Source[Position].SourceRow[Owner.D_Qty_ColumnName] = Old_GoodsRow[Owner.D_Qty_ColumnName];


                                Owner.NewAdapter_Source.Highlight_List.Clear();
                                Owner.NewAdapter_Source.Highlight_List.Add(Position);

                                Owner.NewAdapter_Source.NotifyDataSetChanged();

                            }

                        }

                    }
                }
                catch
                {

                }
            }

            /// <summary>
            /// Runs after a goods line is added. The barcode is recorded, and the count and summary
            /// refreshed, before the scan buffer is cleared.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Goods_Added(object e, EventArgs i)
            {
                // Adds the goods line, merging it into Old_GoodsRow when one is set.
                Owner.GoodsList_Add(context, Old_GoodsRow);

                if (IsClearGoodsCtrl)
                {
                    Owner.Clear_D_CtrlListText_Value(false);

                    Owner.Clear_D_CtrlListText_UI(false);

                }

                // The summary text is row count, quantity total, then the total of the column
                // named by M_SqlRow, joined by the same separator. It is built after the add so
                // that the totals include the new line.
                Owner.GoodsNumTextView.Text = Owner.D_DataTable.Rows.Count + MyStr(1204) + Owner.GoodsSumValue(Owner.D_Qty_ColumnName, MyStr(6056)) + MyStr(1204) + Owner.GoodsSumValue(Owner.M_SqlRow[MyStr(2186)].ToString(), MyStr(6068));

                Owner.EText_Barcode.RequestFocus();

                if (Bill_Check_Activity.User_Privilege.IsBarCodeOnly)
                {
                    // The barcode is recorded only when the privilege requires barcode-only entry.
                    // The Contains check keeps each barcode in the list once.
                    if (!Owner.Add_BarCodeList.Contains(Owner.Current_BarCode))
                    {
                        Owner.Add_BarCodeList.Add(Owner.Current_BarCode);
                    }
                }



                // The scan buffer must be cleared after it has been recorded above. Clearing it
                // earlier would store an empty barcode.
                Owner.Current_BarCode = "";

                if (IsReSetD_LayOut)
                {
                    Owner.Set_D_LayOut();
                }

                //循环添加自动添加的商品
                if (IsClearGoodsCtrl && Owner.SelectRow != null)
                {
                    // The selected row is released only when the controls are being cleared, so
                    // that the next automatic add starts without a selection.
                    Owner.SelectRow = null;
                }

                //将添加的商品无论是否为赠品先列入审核区
                if (Owner.Refer != null)
                {
                    // Passes true here, while the update path in Goods_Updated passes false for the same
                    // call.
                    Owner.Refer.AddGoodsList_Last(context, true);
                }
            }

            /// <summary>
            /// Cancel or finish path. It resets the controls and layout, and only when the layout
            /// is reset does it queue the pending-row append on the UI thread.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Goods_AddCancel(object e, EventArgs i)
            {
                if (IsClearGoodsCtrl)
                {
                    Owner.Clear_D_CtrlListText_Value(false);

                    Owner.Clear_D_CtrlListText_UI(false);
                }

                //判断无不是必须要重置布局
                if (IsReSetD_LayOut)
                {
                    // The layout is rebuilt before the list changes are queued, so the queued work
                    // updates views of the rebuilt layout.
                    Owner.Set_D_LayOut();

                    ((Activity)context).RunOnUiThread(() =>
                    {
                        //判断是否可以增加
                        try
                        {
                            // Same steps as Append_PendingRow: copy the single pending row into D_DataTable,
                            // clear the pending list, then highlight the new row and merge its
                            // quantity into Old_GoodsRow.
                            if (Owner.Add_GoodsRow_List.Count > 0)
                            {

                                //更新字段
                                DataRow drs = (DataRow)Owner.Add_GoodsRow_List[0];

                                // Copied through ItemArray because drs may belong to another
                                // table.
                                Owner.D_DataTable.Rows.Add(drs.ItemArray);

                                Owner.Add_GoodsRow_List.Clear();

                                //重置列表--显示的是只有该商品货号信息的列表
                                if (Is_DataGridView)
                                {
                                    Owner.GridView1.Set_SourceDataTable(Owner.D_DataTable, false);
                                    try
                                    {
                                        Owner.GridView1.DataGrid_ListView.SetSelection(Owner.D_DataTable.Rows.Count - 1);

                                        Owner.GridView1.Highlight_List.Clear();
                                        Owner.GridView1.Highlight_List.Add(Owner.D_DataTable.Rows.Count - 1);

                                        ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                        ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(Owner.D_DataTable.Rows.Count - 1);

                                        ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();

                                    }
                                    catch
                                    {

                                    }


                                    //重置主列表
                                    if (Old_GoodsRow != null)
                                    {
                                        int Position = Owner.D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);

                                        //将加上之前的数量
                                        Old_GoodsRow.BeginEdit();
                                        // Adds the scanned quantity to the existing line. For
                                        // example, 2 plus 4 gives 6.
                                        Old_GoodsRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[Owner.D_Qty_ColumnName]) + Convert.ToDouble(drs[Owner.D_Qty_ColumnName]);
                                        Old_GoodsRow.EndEdit();

                                        Owner.GridView1_Old.Set_SourceDataTable(Owner.D_DataTable_Source, false);

                                        try
                                        {
                                            Owner.GridView1_Old.DataGrid_ListView.SetSelection(Position);

                                            Owner.GridView1_Old.Highlight_List.Clear();
                                            Owner.GridView1_Old.Highlight_List.Add(Position);

                                            ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                            ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Add(Position);

                                            ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();

                                        }
                                        catch
                                        {

                                        }
                                    }

                                }
                                else
                                {

                                    //重置列表--显示的是只有该商品货号信息的列表
                                    GridViewType GridType = new GridViewType();

                                    GridType.SourceRow = drs;
                                    GridType.CheckedValue = false;
                                    Owner.NewAdapter.AddItem(GridType);

                                    Owner.NewAdapter.NotifyDataSetChanged();


                                    try
                                    {
                                        Owner.Goods_ListView.SetSelection(Owner.D_DataTable.Rows.Count - 1);

                                        Owner.NewAdapter.Highlight_List.Clear();
                                        Owner.NewAdapter.Highlight_List.Add(Owner.D_DataTable.Rows.Count - 1);

                                        Owner.NewAdapter.NotifyDataSetInvalidated();

                                    }
                                    catch
                                    {

                                    }

                                    //重置主列表
                                    if (Old_GoodsRow != null)
                                    {
                                        int Position = Owner.D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);

                                        //将加上之前的数量
                                        Old_GoodsRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[Owner.D_Qty_ColumnName]) + Convert.ToDouble(drs[Owner.D_Qty_ColumnName]);

                                        // Keeps the adapter item's row in step with the merged
                                        // quantity so the list displays it.
                                        Owner.NewAdapter_Source[Position].SourceRow[Owner.D_Qty_ColumnName] = Old_GoodsRow[Owner.D_Qty_ColumnName];


                                        Owner.NewAdapter_Source.Highlight_List.Clear();
                                        Owner.NewAdapter_Source.Highlight_List.Add(Position);

                                        Owner.NewAdapter_Source.NotifyDataSetChanged();

                                    }

                                }

                            }
                        }
                        catch
                        {

                        }
                    });

                }

                // The scan buffer is cleared whether or not the layout was reset.
                Owner.Current_BarCode = "";

                Owner.GoodsNumTextView.Text = Owner.D_DataTable.Rows.Count + MyStr(1204) + Owner.GoodsSumValue(Owner.D_Qty_ColumnName, MyStr(6056)) + MyStr(1204) + Owner.GoodsSumValue(Owner.M_SqlRow[MyStr(2186)].ToString(), MyStr(6068));
            }

            /// <summary>
            /// Same pending-row append as Append_PendingRow, for callers that need it without resetting controls.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Append_PendingRow_Only()
            {
                //判断是否可以增加
                try
                {
                    if (Owner.Add_GoodsRow_List.Count > 0)
                    {

                        //更新字段
                        DataRow drs = (DataRow)Owner.Add_GoodsRow_List[0];

                        // The row is copied through its values because one DataRow cannot belong
                        // to two tables.
                        Owner.D_DataTable.Rows.Add(drs.ItemArray);

                        Owner.Add_GoodsRow_List.Clear();

                        //重置列表--显示的是只有该商品货号信息的列表
                        if (Is_DataGridView)
                        {
                            Owner.GridView1.Set_SourceDataTable(Owner.D_DataTable, false);
                            try
                            {
                                Owner.GridView1.DataGrid_ListView.SetSelection(Owner.D_DataTable.Rows.Count - 1);

                                Owner.GridView1.Highlight_List.Clear();
                                Owner.GridView1.Highlight_List.Add(Owner.D_DataTable.Rows.Count - 1);

                                ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(Owner.D_DataTable.Rows.Count - 1);

                                ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();

                            }
                            catch
                            {

                            }


                            //重置主列表
                            if (Old_GoodsRow != null)
                            {
                                int Position = Owner.D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);

                                //将加上之前的数量
                                Old_GoodsRow.BeginEdit();
                                // Example of the merge: an existing 10 plus a scanned 1 gives 11.
                                Old_GoodsRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[Owner.D_Qty_ColumnName]) + Convert.ToDouble(drs[Owner.D_Qty_ColumnName]);
                                Old_GoodsRow.EndEdit();

                                Owner.GridView1_Old.Set_SourceDataTable(Owner.D_DataTable_Source, false);

                                try
                                {
                                    Owner.GridView1_Old.DataGrid_ListView.SetSelection(Position);

                                    Owner.GridView1_Old.Highlight_List.Clear();
                                    Owner.GridView1_Old.Highlight_List.Add(Position);

                                    ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                    ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Add(Position);

                                    ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();

                                }
                                catch
                                {

                                }
                            }

                        }
                        else
                        {

                            //重置列表--显示的是只有该商品货号信息的列表
                            GridViewType GridType = new GridViewType();

                            GridType.SourceRow = drs;
                            GridType.CheckedValue = false;
                            Owner.NewAdapter.AddItem(GridType);

                            Owner.NewAdapter.NotifyDataSetChanged();


                            try
                            {
                                Owner.Goods_ListView.SetSelection(Owner.D_DataTable.Rows.Count - 1);

                                Owner.NewAdapter.Highlight_List.Clear();
                                Owner.NewAdapter.Highlight_List.Add(Owner.D_DataTable.Rows.Count - 1);

                                Owner.NewAdapter.NotifyDataSetInvalidated();

                            }
                            catch
                            {

                            }

                            //重置主列表
                            if (Old_GoodsRow != null)
                            {
                                int Position = Owner.D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);

                                //将加上之前的数量
                                Old_GoodsRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[Owner.D_Qty_ColumnName]) + Convert.ToDouble(drs[Owner.D_Qty_ColumnName]);

                                // Writing through the adapter item's row makes the list show the
                                // merged total.
                                Owner.NewAdapter_Source[Position].SourceRow[Owner.D_Qty_ColumnName] = Old_GoodsRow[Owner.D_Qty_ColumnName];


                                Owner.NewAdapter_Source.Highlight_List.Clear();
                                Owner.NewAdapter_Source.Highlight_List.Add(Position);

                                Owner.NewAdapter_Source.NotifyDataSetChanged();

                            }

                        }

                    }
                }
                catch
                {

                }
            }

            /// <summary>
            /// Runs after an existing goods line is updated. The grid style picks GoodsList_Updata2
            /// and the plain list picks GoodsList_Updata. Both receive the new row and the old row.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Goods_Updated(object e, EventArgs i)
            {
                if (Is_DataGridView)
                {
                    Owner.GoodsList_Updata2(context, GoodsRow, Old_GoodsRow);
                }
                else
                {
                    Owner.GoodsList_Updata(context, GoodsRow, Old_GoodsRow);
                }

                if (IsClearGoodsCtrl)
                {
                    Owner.Clear_D_CtrlListText_Value(false);

                    Owner.Clear_D_CtrlListText_UI(false);
                }

                // Rebuilt after the update so that the count and both totals reflect the changed
                // line.
                Owner.GoodsNumTextView.Text = Owner.D_DataTable.Rows.Count + MyStr(1204) + Owner.GoodsSumValue(Owner.D_Qty_ColumnName, MyStr(6056)) + MyStr(1204) + Owner.GoodsSumValue(Owner.M_SqlRow[MyStr(2186)].ToString(), MyStr(6068));

                Owner.EText_Barcode.RequestFocus();

                if (Bill_Check_Activity.User_Privilege.IsBarCodeOnly)
                {
                    // Keeps each barcode once, and must run before Current_BarCode is cleared below.
                    if (!Owner.Add_BarCodeList.Contains(Owner.Current_BarCode))
                    {
                        Owner.Add_BarCodeList.Add(Owner.Current_BarCode);
                    }
                }

                Owner.Current_BarCode = "";


                if (IsReSetD_LayOut)
                {
                    Owner.Set_D_LayOut();
                }

                //循环添加自动添加的商品
                if (IsClearGoodsCtrl && Owner.SelectRow != null)
                {
                    Owner.SelectRow = null;
                }

                //将添加的商品无论是否为赠品先列入审核区
                if (Owner.Refer != null)
                {
                    // Passes false, whereas the add path in Goods_Added passes true.
                    Owner.Refer.AddGoodsList_Last(context, false);
                }
            }

            /// <summary>
            /// Ends the entry without changing goods lines: it resets the controls, the layout and
            /// the scan buffer, then refreshes the summary.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Goods_AddEnd(object e, EventArgs i)
            {
                if (IsClearGoodsCtrl)
                {
                    Owner.Clear_D_CtrlListText_Value(false);

                    Owner.Clear_D_CtrlListText_UI(false);
                }

                //判断无不是必须要重置布局
                if (IsReSetD_LayOut)
                {
                    Owner.Set_D_LayOut();
                }


                Owner.Current_BarCode = "";

                Owner.GoodsNumTextView.Text = Owner.D_DataTable.Rows.Count + MyStr(1204) + Owner.GoodsSumValue(Owner.D_Qty_ColumnName, MyStr(6056)) + MyStr(1204) + Owner.GoodsSumValue(Owner.M_SqlRow[MyStr(2186)].ToString(), MyStr(6068));
            }

            /// <summary>
            /// Refresh without a scan buffer change. Only the UI of the controls is cleared here,
            /// not their values.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Refresh_GoodsSum()
            {
                if (IsClearGoodsCtrl)
                {
                    Owner.Clear_D_CtrlListText_UI(false);
                }

                Owner.GoodsNumTextView.Text = Owner.D_DataTable.Rows.Count + MyStr(1204) + Owner.GoodsSumValue(Owner.D_Qty_ColumnName, MyStr(6056)) + MyStr(1204) + Owner.GoodsSumValue(Owner.M_SqlRow[MyStr(2186)].ToString(), MyStr(6068));

                Owner.EText_Barcode.RequestFocus();

                //判断无不是必须要重置布局
                if (IsReSetD_LayOut)
                {
                    Owner.Set_D_LayOut();
                }
            }
        }


        /// <summary>
        /// Holds what the error callbacks need: the context, the message, and the layout and clear
        /// flags that are read by later steps.
        /// </summary>
        private sealed class GoodsAdd_Error
        {
            public Context context;
            public string Error_String;
            public bool IsReSetD_LayOut;
            public bool IsClearGoodsCtrl;
            public Bill_Check_Activity Owner;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GoodsAdd_Error() { }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Show_Error()
            {
                // Sound, vibration and message fire in this order, so the tone and vibration start
                // before the message appears.
                FunctionSet.Play_Error_Sound(context, MyStr(13190));

                FunctionSet.Start_Vibration(context);

                // Shows Error_String, so it must be set before this callback runs.
                FunctionSet.MessgeError(context, null, Error_String, "", "", true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Show_Error_Again()
            {
                FunctionSet.Play_Error_Sound(context, MyStr(13190));

                FunctionSet.Start_Vibration(context);

                FunctionSet.MessgeError(context, null, Error_String, "", "", true);
            }

            /// <summary>
            /// Tone and vibration only, with no message. Failures are ignored so that feedback
            /// cannot interrupt the caller.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Play_ErrorTone()
            {
                try
                {
                    FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(context, MyStr(13190));

                    FentaRix.Global_Variables.FunctionSet.Start_Vibration(context);


                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// Shares the open order lines (No_Row) with the quantity-split callback.
        /// </summary>
        private sealed class OpenRows_State
        {
            public List<DataRow> No_Row;
            public Split_State Split;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public OpenRows_State() { }
        }

        /// <summary>
        /// S_number is the scanned quantity still to be spread across the open order lines in
        /// No_Row.
        /// </summary>
        private sealed class QtySplit_State
        {
            public double S_number;
            public OpenRows_State OpenRows;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public QtySplit_State() { }

            /// <summary>
            /// Splits S_number across the lines in order. Each line receives up to its open amount,
            /// and the last line absorbs whatever is left. For example, with S_number 10 and open
            /// amounts 4, 3 and 5, the lines receive 4 (leaving 6), then 3 (leaving 3), then 3. If
            /// S_number is 20 and the open amounts are 4 and 3, the lines receive 4 and then 16, so
            /// the last line exceeds its open amount. After S_number reaches 0, the remaining lines
            /// are skipped.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Split_Qty_Click(object e, EventArgs i)
            {
                try
                {
                    for (int i_ = 0; i_ < OpenRows.No_Row.Count; i_++)
                    {
                        // The open amount is the column read here minus the quantity already
                        // checked. For example, 12 minus 9 gives 3.
                        double D_tmp = Convert.ToDouble(OpenRows.No_Row[i_][MyStr(19468)]) - Convert.ToDouble(OpenRows.No_Row[i_][OpenRows.Split.ErrorState.Owner.D_Qty_ColumnName]);
                        // Looks up an existing goods line for this order line, so that
                        // AddGoodsList_Run can merge into it.
                        DataRow Ds_tmp = OpenRows.Split.ErrorState.Owner.FindGoodsList(OpenRows.No_Row[i_][MyStr(20300)].ToString());

                        if (S_number > 0)
                        {
                            // On the last line the whole remainder is used, regardless of that
                            // line's open amount.
                            if (i_ == OpenRows.No_Row.Count - 1)
                            {
                                OpenRows.Split.ErrorState.Owner.Ctrl_D_GoodsNumber.ShowText = S_number.ToString();
                                S_number = 0;
                                // Passes true only on the call that uses up S_number. Earlier
                                // calls pass false.
                                OpenRows.Split.ErrorState.Owner.AddGoodsList_Run(OpenRows.Split.ErrorState.context, OpenRows.Split.ErrorState.IsReSetD_LayOut, true, ref OpenRows.Split.ErrorState.Error_String, Ds_tmp, OpenRows.No_Row[i_], OpenRows.Split.IsAdds, false);

                            }
                            else if (S_number > D_tmp)
                            {
                                // The remainder is reduced before the partial amount is shown and
                                // added, so the next line gets what is left.
                                S_number = S_number - D_tmp;
                                OpenRows.Split.ErrorState.Owner.Ctrl_D_GoodsNumber.ShowText = D_tmp.ToString();
                                OpenRows.Split.ErrorState.Owner.AddGoodsList_Run(OpenRows.Split.ErrorState.context, OpenRows.Split.ErrorState.IsReSetD_LayOut, false, ref OpenRows.Split.ErrorState.Error_String, Ds_tmp, OpenRows.No_Row[i_], OpenRows.Split.IsAdds, false);

                            }
                            else
                            {
                                // S_number fits within this line's open amount. An equal amount
                                // also lands here, so the split ends on this line.
                                OpenRows.Split.ErrorState.Owner.Ctrl_D_GoodsNumber.ShowText = S_number.ToString();
                                S_number = 0;
                                OpenRows.Split.ErrorState.Owner.AddGoodsList_Run(OpenRows.Split.ErrorState.context, OpenRows.Split.ErrorState.IsReSetD_LayOut, true, ref OpenRows.Split.ErrorState.Error_String, Ds_tmp, OpenRows.No_Row[i_], OpenRows.Split.IsAdds, false);

                            }
                        }

                    }

                }
                catch (Exception ex)
                {
                    // Error_String keeps the exception text, and processing of further lines
                    // stops.
                    OpenRows.Split.ErrorState.Error_String = ex.Message;
                    FentaRix.Global_Variables.FunctionSet.MessgeError(OpenRows.Split.ErrorState.context, ex, "", MyStr(21082), OpenRows.Split.ErrorState.Owner.BillName + MyStr(21100), true);
                }

            }
        }

        private sealed partial class Split_State
        {
            /// <summary>
            /// Passed through to AddGoodsList_Run on every split call.
            /// </summary>
            public bool IsAdds;
            public DataRow Old_GoodsRow;
            public GoodsAdd_Error ErrorState;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Split_State() { }
        }

    }
}
