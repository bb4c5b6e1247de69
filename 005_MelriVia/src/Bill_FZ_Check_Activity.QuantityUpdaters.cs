/*
 * Nested helper classes of the check activity that hold the rows and values needed to change a
 * goods quantity, then push that change into the source list or grid and highlight the affected
 * row. Each class keeps an Owner reference to the activity. The paired classes share rows through
 * a Parent link: RowUpdateState with SourceQuantityUpdater, and GridRefreshState with
 * OldGridSourceQtyUpdater. Quantity writers change Source_GoodsRow inside D_DataTable_Source, copy
 * the new value into the matching adapter item and notify it, while the refresh methods reselect
 * UpdateRow in D_DataTable. CheckSaveContext reloads the master, detail and size-color tables for
 * the current main ID from SQLite or SQL Server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using FentaRix;
using XH_Bill;
using Android.Media;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        private sealed partial class AddGoodsState
        {
            /// <summary>
            /// Adds Goods_Add_Number to the quantity of the held source row, then refreshes
            /// whichever source view is active and highlights that row.
            /// </summary>
            internal void ApplyQtyToGrid()
            {
                try
                {
                    Bill_FZ_Check_Activity owner = RowHolder.Owner;
                    DataRow sourceRow = RowHolder.Source_GoodsRow;
                    // Global_Variables.Is_DataGridView chooses the grid-based view (GridView1_Old)
                    // over the list adapter NewAdapter_Source.
                    if (Global_Variables.Is_DataGridView)
                    {
                        // The position is taken before the edit so the same row can be selected
                        // after the grid is rebound; IndexOf returns -1 when the row is not in the
                        // table.
                        int index = owner.D_DataTable_Source.Rows.IndexOf(sourceRow);
                        sourceRow.BeginEdit();
                        // Example: a stored quantity of 3 with Goods_Add_Number "2" becomes 5.0,
                        // since both sides are converted to double before adding.
                        sourceRow[owner.D_Qty_ColumnName] = Convert.ToDouble(sourceRow[owner.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                        sourceRow.EndEdit();
                        // The whole D_DataTable_Source is rebound to the old grid so it shows the
                        // edited value; the selection and highlight below are reapplied
                        // afterwards.
                        owner.GridView1_Old.Set_SourceDataTable(owner.D_DataTable_Source, false, "", 0, 0, 0, "", "");
                        // Selection and highlight run in their own try, so a failure here, such as
                        // the adapter not being a DataGridView_MultiLine_ItemAdapter, leaves the
                        // quantity edit and rebind in place.
                        try
                        {
                            owner.GridView1_Old.DataGrid_ListView.SetSelection(index);
                            owner.GridView1_Old.Highlight_List.Clear();
                            // The index goes into both the grid's Highlight_List and the adapter's
                            // own list, and each list is cleared first so only this row stays
                            // marked.
                            owner.GridView1_Old.Highlight_List.Add(index);
                            DataGridView_MultiLine_ItemAdapter adapter = (DataGridView_MultiLine_ItemAdapter)owner.GridView1_Old.DataGrid_ListView.Adapter;
                            adapter.Highlight_List.Clear();
                            adapter.Highlight_List.Add(index);
                            // Invalidating makes the list redraw with the new highlight.
                            adapter.NotifyDataSetInvalidated();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        int index = owner.D_DataTable_Source.Rows.IndexOf(sourceRow);
                        sourceRow[owner.D_Qty_ColumnName] = Convert.ToDouble(sourceRow[owner.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                        // The list adapter's item at the same position has its own SourceRow, so
                        // the new quantity is written there as well; this assumes the adapter's
                        // items follow the table's row order.
                        owner.NewAdapter_Source[index].SourceRow[owner.D_Qty_ColumnName] = sourceRow[owner.D_Qty_ColumnName];
                        owner.NewAdapter_Source.Highlight_List.Clear();
                        owner.NewAdapter_Source.Highlight_List.Add(index);
                        owner.NewAdapter_Source.NotifyDataSetChanged();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Holds one source row and the activity that owns it; no methods use it here.
        /// </summary>
        private sealed class AddGoodsContext2
        {
            public DataRow Source_GoodsRow;
            public Bill_FZ_Check_Activity Owner;
        }

        /// <summary>
        /// Shared state for a quantity change made through the goods list: UpdateRow is the edited
        /// row in D_DataTable, and Source_GoodsRow is its counterpart in D_DataTable_Source.
        /// </summary>
        private sealed class RowUpdateState
        {
            public DataRow UpdateRow;
            public DataRow Source_GoodsRow;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// Redraws the goods list and scrolls to and highlights UpdateRow, swallowing any
            /// error.
            /// </summary>
            internal void RefreshGoodsView()
            {
                try
                {
                    // NotifyDataSetChanged comes before the lookup so the list reflects the edited
                    // data; the later NotifyDataSetInvalidated forces a redraw with the new
                    // highlight.
                    Owner.NewAdapter.NotifyDataSetChanged();
                    int index = Owner.D_DataTable.Rows.IndexOf(UpdateRow);
                    Owner.Goods_ListView.SetSelection(index);
                    Owner.NewAdapter.Highlight_List.Clear();
                    Owner.NewAdapter.Highlight_List.Add(index);
                    Owner.NewAdapter.NotifyDataSetInvalidated();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Applies an added amount to the source row held by its Parent RowUpdateState, so Parent
        /// must be set before ApplySourceQty runs.
        /// </summary>
        private sealed class SourceQuantityUpdater
        {
            public string Goods_Add_Number;
            public RowUpdateState Parent;

            /// <summary>
            /// Unlike ApplyQtyToGrid this method has no try, so a bad number or a missing row
            /// reaches the caller as an exception.
            /// </summary>
            internal void ApplySourceQty()
            {
                Bill_FZ_Check_Activity owner = Parent.Owner;
                DataRow sourceRow = Parent.Source_GoodsRow;
                int index = owner.D_DataTable_Source.Rows.IndexOf(sourceRow);
                sourceRow[owner.D_Qty_ColumnName] = Convert.ToDouble(sourceRow[owner.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                // Copies the summed value into the NewAdapter_Source item at the row's table
                // position so the list shows it.
                owner.NewAdapter_Source[index].SourceRow[owner.D_Qty_ColumnName] = sourceRow[owner.D_Qty_ColumnName];
                owner.NewAdapter_Source.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Same shared state as RowUpdateState, used when the goods are shown in GridView1 instead
        /// of the list.
        /// </summary>
        private sealed class GridRefreshState
        {
            public DataRow UpdateRow;
            public DataRow Source_GoodsRow;
            public Bill_FZ_Check_Activity Owner;

            internal void RefreshGridAdapters()
            {
                try
                {
                    // The outer try covers the cast and data-change notification; the inner try
                    // keeps a failed selection from undoing that refresh.
                    DataGridView_MultiLine_ItemAdapter adapter = (DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter;
                    adapter.NotifyDataSetChanged();
                    try
                    {
                        int index = Owner.D_DataTable.Rows.IndexOf(UpdateRow);
                        Owner.GridView1.DataGrid_ListView.SetSelection(index);
                        Owner.GridView1.Highlight_List.Clear();
                        Owner.GridView1.Highlight_List.Add(index);
                        adapter = (DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter;
                        adapter.Highlight_List.Clear();
                        adapter.Highlight_List.Add(index);
                        adapter.NotifyDataSetInvalidated();
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Grid-mode counterpart of SourceQuantityUpdater: it adds to the Parent's source row and
        /// writes into the item of GridView1_Old's adapter instead of NewAdapter_Source.
        /// </summary>
        private sealed class OldGridSourceQtyUpdater
        {
            public string Goods_Add_Number;
            public GridRefreshState Parent;

            internal void ApplySourceQtyToOldGrid()
            {
                Bill_FZ_Check_Activity owner = Parent.Owner;
                DataRow sourceRow = Parent.Source_GoodsRow;
                int index = owner.D_DataTable_Source.Rows.IndexOf(sourceRow);
                sourceRow[owner.D_Qty_ColumnName] = Convert.ToDouble(sourceRow[owner.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                DataGridView_MultiLine_ItemAdapter adapter = (DataGridView_MultiLine_ItemAdapter)owner.GridView1_Old.DataGrid_ListView.Adapter;
                // Like the list version, this relies on the adapter item at the table index being
                // the same goods row.
                adapter[index].SourceRow[owner.D_Qty_ColumnName] = sourceRow[owner.D_Qty_ColumnName];
                adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// State for replacing a row's quantity rather than adding to it: Old_Number is the row's
        /// previous amount and SumNumber its new total.
        /// </summary>
        private sealed class SumQuantityState
        {
            public DataRow UpdateRow;
            public DataRow Source_GoodsRow;
            public double SumNumber;
            public double Old_Number;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// Same refresh as RowUpdateState.RefreshGoodsView, applied to this state's UpdateRow.
            /// </summary>
            internal void RefreshSelection()
            {
                try
                {
                    Owner.NewAdapter.NotifyDataSetChanged();
                    int index = Owner.D_DataTable.Rows.IndexOf(UpdateRow);
                    Owner.Goods_ListView.SetSelection(index);
                    Owner.NewAdapter.Highlight_List.Clear();
                    Owner.NewAdapter.Highlight_List.Add(index);
                    Owner.NewAdapter.NotifyDataSetInvalidated();
                }
                catch
                {
                }
            }

            /// <summary>
            /// Applies only the difference between new and old amounts to the source row, so other
            /// contributions to that total are kept.
            /// </summary>
            internal void ApplySourceQtySum()
            {
                int index = Owner.D_DataTable_Source.Rows.IndexOf(Source_GoodsRow);
                // Example: source quantity 10, old amount 4, new total 6 gives 10 + 6 - 4 = 12.
                Source_GoodsRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(Source_GoodsRow[Owner.D_Qty_ColumnName]) + SumNumber - Old_Number;
                Owner.NewAdapter_Source[index].SourceRow[Owner.D_Qty_ColumnName] = Source_GoodsRow[Owner.D_Qty_ColumnName];
                Owner.NewAdapter_Source.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Grid-mode counterpart of SumQuantityState, holding the same rows and amounts.
        /// </summary>
        private sealed class GridUpdateState
        {
            public DataRow UpdateRow;
            public DataRow Source_GoodsRow;
            public double SumNumber;
            public double Old_Number;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// Redraws GridView1 and highlights UpdateRow; the nested try means a failed selection
            /// still leaves the data refresh done.
            /// </summary>
            internal void RefreshOldGrid()
            {
                try
                {
                    DataGridView_MultiLine_ItemAdapter adapter = (DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter;
                    adapter.NotifyDataSetChanged();
                    try
                    {
                        int index = Owner.D_DataTable.Rows.IndexOf(UpdateRow);
                        Owner.GridView1.DataGrid_ListView.SetSelection(index);
                        Owner.GridView1.Highlight_List.Clear();
                        Owner.GridView1.Highlight_List.Add(index);
                        adapter = (DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter;
                        adapter.Highlight_List.Clear();
                        adapter.Highlight_List.Add(index);
                        adapter.NotifyDataSetInvalidated();
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Applies SumNumber - Old_Number to the source row and mirrors the result into
            /// GridView1_Old's adapter item; with no try, errors reach the caller.
            /// </summary>
            internal void ApplySumQtyToOldGrid()
            {
                int index = Owner.D_DataTable_Source.Rows.IndexOf(Source_GoodsRow);
                // Example: source 8, old 5, new 2 gives 8 + 2 - 5 = 5.
                Source_GoodsRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(Source_GoodsRow[Owner.D_Qty_ColumnName]) + SumNumber - Old_Number;
                DataGridView_MultiLine_ItemAdapter adapter = (DataGridView_MultiLine_ItemAdapter)Owner.GridView1_Old.DataGrid_ListView.Adapter;
                adapter[index].SourceRow[Owner.D_Qty_ColumnName] = Source_GoodsRow[Owner.D_Qty_ColumnName];
                adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Looks up a selection message for GoodsNumber through the owner's Goods_SelectMessage.
        /// </summary>
        private sealed class GoodsSelectMessageQuery
        {
            public string GoodsNumber;
            public Bill_FZ_Check_Activity Owner;

            internal string GetSelectMessage()
            {
                return Owner.Goods_SelectMessage(Owner, false, "", "", GoodsNumber);
            }

            /// <summary>
            /// Passes exactly the same arguments as GetSelectMessage, so both return the same kind
            /// of result.
            /// </summary>
            internal string GetSelectMessageAgain()
            {
                return Owner.Goods_SelectMessage(Owner, false, "", "", GoodsNumber);
            }
        }

        /// <summary>
        /// Keeps a progress dialog with its owner so that Select_DoubleGoods_Add can later be
        /// called with it.
        /// </summary>
        private sealed class DoubleGoodsAddState
        {
            public User_ProgressBarDialog NewShowDialog;
            public Bill_FZ_Check_Activity Owner;

            internal void SelectDoubleGoodsAdd()
            {
                Owner.Select_DoubleGoods_Add(Owner, NewShowDialog);
            }
        }

        private sealed partial class CheckSaveContext
        {
            /// <summary>
            /// _task supplies the context used for every query below.
            /// </summary>
            public Generic_Int_Task _task;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// Has an event-handler signature but ignores sender and args; it replaces M_DataTable,
            /// D_DataTable_Source and SizeColor_DataTable_Source with rows matching M_Main_ID.
            /// </summary>
            internal void LoadSizeColorData(object sender, EventArgs args)
            {
                // IsCheck_IsPDA selects the local SQLite tables named by the _CE table fields;
                // otherwise the data comes from SQL Server.
                if (Owner.IsCheck_IsPDA)
                {
                    // Each SQL statement is built from lookup fragments around a table name, an ID
                    // column and M_Main_ID formatted by SetSqliteValue for M_ID_ColumnType.
                    Owner.M_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.Default,
                        LookupStrings.StringLookup.Get(1050) + Owner.M_TableName_CE + LookupStrings.StringLookup.Get(1082) + Owner.M_ID_ColumnName + LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(Owner.M_Main_ID, Owner.M_ID_ColumnType),
                        true, "", 60, false, true);
                    Owner.D_DataTable_Source = Global_Variables.FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.Default,
                        LookupStrings.StringLookup.Get(1050) + Owner.D_TableName_CE + LookupStrings.StringLookup.Get(1082) + Owner.D_M_ID_ColumnName + LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(Owner.M_Main_ID, Owner.M_ID_ColumnType),
                        true, "", 60, false, true);
                    Owner.SizeColor_DataTable_Source = Global_Variables.FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.Default,
                        LookupStrings.StringLookup.Get(1050) + Owner.SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.Get(1082) + Owner.SizeColor_Privilege.SizeMIDColumn + LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(Owner.M_Main_ID, Owner.M_ID_ColumnType),
                        true, "", 60, false, true);
                }
                else
                {
                    string selectMessage = "";
                    // Bill_Select_SqlStr may return a rewritten master query; a null or empty
                    // result falls back to the configured SQL stored in M_SqlRow.
                    string masterSql = User_ChangeClass.Bill_Select_SqlStr(_task.context, true, Owner.BillName, "", Owner.M_SqlRow[LookupStrings.StringLookup.Get(2456)].ToString().Trim(), "", true, (Dictionary<string, string>)null, ref selectMessage, true);
                    if (masterSql == null)
                    {
                        masterSql = "";
                    }
                    // Null is turned into "" first, so this one check covers both null and empty
                    // results.
                    if (masterSql == "")
                    {
                        masterSql = Owner.M_SqlRow[LookupStrings.StringLookup.Get(2456)].ToString().Trim();
                    }
                    // The detail and size-color queries follow the same fallback rule, using
                    // D_SqlRow and GoodsSize_SelectSql.
                    string detailSql = User_ChangeClass.Bill_Select_SqlStr_D(_task.context, true, Owner.BillName, "", Owner.D_SqlRow[LookupStrings.StringLookup.Get(2456)].ToString().Trim(), Owner.M_Main_ID);
                    if (detailSql == null)
                    {
                        detailSql = "";
                    }
                    if (detailSql == "")
                    {
                        detailSql = Owner.D_SqlRow[LookupStrings.StringLookup.Get(2456)].ToString().Trim();
                    }
                    string sizeColorSql = User_ChangeClass.Bill_Select_SqlStr_D_D(_task.context, true, Owner.BillName, "", Owner.SizeColor_Privilege.GoodsSize_SelectSql, Owner.M_Main_ID);
                    if (sizeColorSql == null)
                    {
                        sizeColorSql = "";
                    }
                    if (sizeColorSql == "")
                    {
                        sizeColorSql = Owner.SizeColor_Privilege.GoodsSize_SelectSql;
                    }
                    // The chosen query text is wrapped by lookup fragments and filtered on the
                    // master ID column; the SQL Server calls also format M_Main_ID with
                    // SetSqliteValue.
                    Owner.M_DataTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(_task.context, (System.Data.SqlClient.SqlConnection)null,
                        LookupStrings.StringLookup.Get(1102) + masterSql + LookupStrings.StringLookup.Get(1138) + Owner.M_ID_ColumnName + LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(Owner.M_Main_ID, Owner.M_ID_ColumnType),
                        true, "", 60, false);
                    // The detail rows are filtered on D_M_ID_ColumnName, the detail column that
                    // holds the master ID.
                    Owner.D_DataTable_Source = Global_Variables.FunctionSet.SqlServer_ExecuteFill(_task.context, (System.Data.SqlClient.SqlConnection)null,
                        LookupStrings.StringLookup.Get(1102) + detailSql + LookupStrings.StringLookup.Get(1138) + Owner.D_M_ID_ColumnName + LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(Owner.M_Main_ID, Owner.M_ID_ColumnType),
                        true, "", 60, false);
                    Owner.SizeColor_DataTable_Source = Global_Variables.FunctionSet.SqlServer_ExecuteFill(_task.context, (System.Data.SqlClient.SqlConnection)null,
                        LookupStrings.StringLookup.Get(1102) + sizeColorSql + LookupStrings.StringLookup.Get(1138) + Owner.SizeColor_Privilege.SizeMIDColumn + LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(Owner.M_Main_ID, Owner.M_ID_ColumnType),
                        true, "", 60, false);
                }
                // Runs for both sources, so the size-color table never keeps the PDA_RowNum column
                // after loading.
                if (Owner.SizeColor_DataTable_Source.Columns.Contains(Global_Variables.CommonVariable.PDA_RowNum))
                {
                    Owner.SizeColor_DataTable_Source.Columns.Remove(Global_Variables.CommonVariable.PDA_RowNum);
                }
            }
        }
    }
}
