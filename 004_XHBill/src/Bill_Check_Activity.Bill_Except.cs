/*
 * Appends a checked goods row to the detail table D_DataTable and adds its quantity to the
 * matching row in the source table D_DataTable_Source. Each step refreshes either the grid
 * controls (GridView1, GridView1_Old) or the list adapters (NewAdapter, NewAdapter_Source), chosen
 * by FentaRix.Global_Variables.Is_DataGridView. The handler from Get_Goods_Added_Handler takes the
 * first row of Pending_GoodsRows, while Bill_Except_Add and Bill_Except_UpdateRow get the affected
 * row from the caller. In each path the affected row is scrolled to and made the single
 * highlighted index. Start_Select_DoubleGoods_Add runs Select_DoubleGoods_Add on a background
 * task.
 */
using System;
using System.Data;

using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
	    /// <summary>
	    /// Builds a closure over the arguments, so nothing runs until the handler fires. The whole
	    /// row add happens only when IsReSetD_LayOut is true; otherwise the handler only clears the
	    /// input controls (if asked), resets Input_Goods_Code and rewrites the count text. A
	    /// non-null Old_GoodsRow receives the new row's quantity.
	    /// </summary>
	    protected EventHandler Get_Goods_Added_Handler(Context context, bool IsClearGoodsCtrl, bool IsReSetD_LayOut, System.Data.DataRow Old_GoodsRow = null)
	    {
		    return delegate(object sender, EventArgs args)
		    {
			    if (IsClearGoodsCtrl)
			    {
				    Clear_D_CtrlListText_Value(false, 0);
				    Clear_D_CtrlListText_UI(false, 0);
			    }
			    if (IsReSetD_LayOut)
			    {
				    ReSet_D_LayOut();
				    ((Activity)context).RunOnUiThread(delegate()
				    {
					    try
					    {
						    // Only the row at index 0 is used, and the Clear below empties the
						    // list. If several rows are pending, the rest are discarded without
						    // being added.
						    if (Pending_GoodsRows.Count > 0)
						    {
							    System.Data.DataRow NewRow = (System.Data.DataRow)Pending_GoodsRows[0];
							    // ItemArray copies the values into a new row, because a DataRow
							    // cannot belong to two tables. NewRow itself is still what gets
							    // quantity-summed; the added copy is bound to the adapter.
							    System.Data.DataRow AddedRow = D_DataTable.Rows.Add(NewRow.ItemArray);
							    Pending_GoodsRows.Clear();
							    if (FentaRix.Global_Variables.Is_DataGridView)
							    {
								    // The whole table is rebound, then the last index is selected,
								    // which is the row just added. For example, with 5 rows before
								    // the add, the new row sits at index 5 and Count - 1 is 5.
								    GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
								    // The highlight is kept both in the grid's own list and in its
								    // adapter's list. Both are cleared and then set to one index
								    // so that exactly one row shows as highlighted. A failure here
								    // skips only the highlight, not the quantity update below.
								    try
								    {
									    GridView1.DataGrid_ListView.SetSelection(D_DataTable.Rows.Count - 1);
									    GridView1.Highlight_List.Clear();
									    GridView1.Highlight_List.Add(D_DataTable.Rows.Count - 1);
									    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
									    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(D_DataTable.Rows.Count - 1);
									    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
								    }
								    catch { }
								    if (Old_GoodsRow != null)
								    {
									    // The index is read before the edit so the source grid can
									    // scroll to the same row after it is rebound.
									    int i = D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);
									    Old_GoodsRow.BeginEdit();
									    // Both quantities are converted to double and summed. For
									    // example, 3 already counted plus 2 in the new row stores
									    // 5.0. BeginEdit/EndEdit make the change a single
									    // committed edit.
									    Old_GoodsRow[D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[D_Qty_ColumnName]) + Convert.ToDouble(NewRow[D_Qty_ColumnName]);
									    Old_GoodsRow.EndEdit();
									    // The source grid is rebound so the changed quantity is
									    // displayed.
									    GridView1_Old.Set_SourceDataTable(D_DataTable_Source, false, "", 0, 0, 0, "", "");
									    try
									    {
										    GridView1_Old.DataGrid_ListView.SetSelection(i);
										    GridView1_Old.Highlight_List.Clear();
										    GridView1_Old.Highlight_List.Add(i);
										    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Clear();
										    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Add(i);
										    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
									    }
									    catch { }
								    }
							    }
							    else
							    {
								    // In list mode the item wraps AddedRow, the copy that lives in
								    // D_DataTable, and starts unchecked.
								    FentaRix.GridViewType ThisType = new FentaRix.GridViewType();
								    ThisType.SourceRow = AddedRow;
								    ThisType.CheckedValue = false;
								    // In list mode the adapter gets its own item wrapping the row
								    // added to D_DataTable. Selection still uses the
								    // table's count, so the two must stay in step.
								    NewAdapter.AddItem(ThisType);
								    NewAdapter.NotifyDataSetChanged();
								    try
								    {
									    Goods_ListView.SetSelection(D_DataTable.Rows.Count - 1);
									    NewAdapter.Highlight_List.Clear();
									    NewAdapter.Highlight_List.Add(D_DataTable.Rows.Count - 1);
									    NewAdapter.NotifyDataSetInvalidated();
								    }
								    catch { }
								    if (Old_GoodsRow != null)
								    {
									    int i = D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);
									    // List mode skips BeginEdit and writes the sum straight
									    // into the row.
									    Old_GoodsRow[D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[D_Qty_ColumnName]) + Convert.ToDouble(NewRow[D_Qty_ColumnName]);
									    // The new value is also copied into the adapter item at
									    // index i. This relies on NewAdapter_Source keeping its
									    // items in the same order as D_DataTable_Source's rows.
									    NewAdapter_Source[i].SourceRow[D_Qty_ColumnName] = Old_GoodsRow[D_Qty_ColumnName];
									    NewAdapter_Source.Highlight_List.Clear();
									    NewAdapter_Source.Highlight_List.Add(i);
									    NewAdapter_Source.NotifyDataSetChanged();
								    }
							    }
						    }
					    }
					    catch { }
				    });
			    }
			    // This runs whether or not the layout was reset. The count text joins the detail
			    // row count with two sums from GoodsSumValue.
			    Input_Goods_Code = "";
			    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "" + GoodsSumValue(D_Qty_ColumnName, "") + "" + GoodsSumValue(M_SqlRow[""].ToString(), "");
		    };
	    }

	    // 线程同步更新款号列表单品数量
	    private void Bill_Except_Add(System.Data.DataRow AddRow, bool Is_RePaintOnGridCtrl, bool IsBelow_All, string Goods_Add_Number, System.Data.DataRow Old_GoodsRow = null)
	    {
		    // The checked row is appended on the UI thread while a task adds Goods_Add_Number
		    // to the source row. Their order is not fixed, and errors in either are swallowed.
		    try
		    {
			    RunOnUiThread(delegate()
			    {
				    try
				    {
					    // Grid mode adds the row through the grid control. List mode wraps it in a
					    // GridViewType and adds it to the adapter.
					    if (FentaRix.Global_Variables.Is_DataGridView)
					    {
						    // This runs on the UI thread while touching UI controls. Any
						    // exception is swallowed by the
						    // catch.
						    GridView1.Add_SourceDataTable_Row(D_DataTable, AddRow, false, -1);
						    // After the add, the last index of D_DataTable is treated as the new
						    // row, so Add_SourceDataTable_Row is expected to append AddRow at the
						    // end.
						    try
						    {
							    GridView1.DataGrid_ListView.SetSelection(D_DataTable.Rows.Count - 1);
							    GridView1.Highlight_List.Clear();
							    GridView1.Highlight_List.Add(D_DataTable.Rows.Count - 1);
							    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
							    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(D_DataTable.Rows.Count - 1);
							    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
						    }
						    catch { }
					    }
					    else
					    {
						    FentaRix.GridViewType ThisType = new FentaRix.GridViewType();
						    ThisType.SourceRow = AddRow;
						    ThisType.CheckedValue = false;
						    // NotifyDataSetChanged makes the list show the new item.
						    // NotifyDataSetInvalidated after the highlight change forces the views
						    // to redraw with the new highlight.
						    NewAdapter.AddItem(ThisType);
						    NewAdapter.NotifyDataSetChanged();
						    try
						    {
							    Goods_ListView.SetSelection(D_DataTable.Rows.Count - 1);
							    NewAdapter.Highlight_List.Clear();
							    NewAdapter.Highlight_List.Add(D_DataTable.Rows.Count - 1);
							    NewAdapter.NotifyDataSetInvalidated();
						    }
						    catch { }
					    }
				    }
				    catch { }
			    });
			    (new System.Threading.Tasks.Task(delegate()
			    {
				    try
				    {
					    if (FentaRix.Global_Variables.Is_DataGridView)
					    {
						    int i = D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);
						    Old_GoodsRow.BeginEdit();
						    // For example, a quantity of 4 with Goods_Add_Number "1" becomes 5.0.
						    // This rewrite happens once per call, independent of the row appended
						    // above.
						    Old_GoodsRow[D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
						    Old_GoodsRow.EndEdit();
						    GridView1_Old.Set_SourceDataTable(D_DataTable_Source, false, "", 0, 0, 0, "", "");
						    try
						    {
							    GridView1_Old.DataGrid_ListView.SetSelection(i);
							    GridView1_Old.Highlight_List.Clear();
							    GridView1_Old.Highlight_List.Add(i);
							    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Clear();
							    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Add(i);
							    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
						    }
						    catch { }
					    }
					    else
					    {
						    int i = D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);
						    Old_GoodsRow[D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
						    // As in the handler, the adapter item at index i must be the item for
						    // D_DataTable_Source row i.
						    NewAdapter_Source[i].SourceRow[D_Qty_ColumnName] = Old_GoodsRow[D_Qty_ColumnName];
						    NewAdapter_Source.Highlight_List.Clear();
						    NewAdapter_Source.Highlight_List.Add(i);
						    NewAdapter_Source.NotifyDataSetChanged();
					    }
					    // Called only after the quantity has been written in either branch, so it
					    // sees the updated source data.
					    Update_UnCheckGridData();
				    }
				    catch { }
			    })).Start();
		    }
		    catch { }
	    }

	    /// <summary>
	    /// Unlike Bill_Except_Add, this adds no row. UpdateRow is looked up in D_DataTable, so it
	    /// must already be there; otherwise IndexOf returns -1 and that index is selected. The
	    /// method refreshes and highlights it, then adds Goods_Add_Number to Old_GoodsRow when one
	    /// is given.
	    /// </summary>
	    protected void Bill_Except_UpdateRow(System.Data.DataRow UpdateRow, bool Is_RePaintOnGridCtrl, bool IsBelow_All, string Goods_Add_Number, System.Data.DataRow Old_GoodsRow = null)
	    {
		    try
		    {
		        //刷新单身控件
			    if (FentaRix.Global_Variables.Is_DataGridView)
			    {
                    // NotifyDataSetChanged comes first so the grid shows UpdateRow's current
                    // values before the selection and highlight are applied.
                    RunOnUiThread(delegate()
					{
						try
						{
                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                            try
                            {
                                int rowindex = D_DataTable.Rows.IndexOf(UpdateRow);
                                GridView1.DataGrid_ListView.SetSelection(rowindex);
                                GridView1.Highlight_List.Clear();
                                GridView1.Highlight_List.Add(rowindex);
                                ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(rowindex);
                                ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();

                                //刷新列表控件
                                if (Old_GoodsRow != null)
                                {
                                    // At this point only the source grid's selection moves. The
                                    // quantity itself changes in the second posted action below.
                                    int i = D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);
                                    GridView1_Old.DataGrid_ListView.SetSelection(i);
                                    GridView1_Old.Highlight_List.Clear();
                                    GridView1_Old.Highlight_List.Add(i);
                                    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).Highlight_List.Add(i);
                                    ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                }
                            }
                            catch { }
						}
						catch { }
					});

					// RunOnUiThread runs the action at once when called on the UI thread and
					// queues it otherwise. Either way it runs after the highlight action posted
					// above.
					if (Old_GoodsRow != null)
					{
						RunOnUiThread(delegate()
						{
							try
							{
							int i = D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);
							// For example, an old quantity of 2 with Goods_Add_Number "3" becomes
							// 5.0. The value is then copied into the adapter's item at the same
							// index, so the adapter's order must match D_DataTable_Source.
							Old_GoodsRow[D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
							((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter)[i].SourceRow[D_Qty_ColumnName] = Old_GoodsRow[D_Qty_ColumnName];
							((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetChanged();
							Update_UnCheckGridData();
							}
							catch { }
						});
					}
			    }
			    else
			    {
					RunOnUiThread(delegate()
					{
						try
						{
							NewAdapter.NotifyDataSetChanged();
							// The index is looked up in D_DataTable because NewAdapter's items
							// follow that table's row order.
							int rowindex = D_DataTable.Rows.IndexOf(UpdateRow);
							Goods_ListView.SetSelection(rowindex);
							NewAdapter.Highlight_List.Clear();
							NewAdapter.Highlight_List.Add(rowindex);
							NewAdapter.NotifyDataSetInvalidated();
							if (Old_GoodsRow != null)
							{
								int i = D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);
								// Goods_ListView_Source is scrolled to the source row in this
								// action, while its quantity changes in the next one.
								Goods_ListView_Source.SetSelection(i);
								NewAdapter_Source.Highlight_List.Clear();
								NewAdapter_Source.Highlight_List.Add(i);
								NewAdapter_Source.NotifyDataSetInvalidated();
							}
						}
						catch { }
					});

					// In list mode the quantity update is posted to the UI thread after the
					// highlight, so it runs after it.
					if (Old_GoodsRow != null)
					{
						RunOnUiThread(delegate()
						{
							try
							{
							int i = D_DataTable_Source.Rows.IndexOf(Old_GoodsRow);
							Old_GoodsRow[D_Qty_ColumnName] = Convert.ToDouble(Old_GoodsRow[D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
							// The sum is mirrored into the adapter item at index i and followed by
							// a full refresh, so the list shows the new quantity.
							NewAdapter_Source[i].SourceRow[D_Qty_ColumnName] = Old_GoodsRow[D_Qty_ColumnName];
							NewAdapter_Source.NotifyDataSetChanged();
							Update_UnCheckGridData();
							}
							catch { }
						});
					}
			    }
		    }
		    catch { }
	    }

	    /// <summary>
	    /// Starts the task and returns without waiting. Select_DoubleGoods_Add receives this
	    /// activity and the dialog, and any UI work it does must be posted to the UI thread.
	    /// </summary>
	    protected void Start_Select_DoubleGoods_Add(FentaRix.User_ProgressBarDialog NewShowDialog)
	    {
		    (new System.Threading.Tasks.Task(delegate()
		    {
			    Select_DoubleGoods_Add(this, NewShowDialog);
		    })).Start();
	    }
	}
}
