/*
 * Handles two row actions on the bill-check screen: picking a goods row from a barcode-match list
 * dialog, and removing an entered bill line on long click. The picked row takes unit columns from
 * the goods-name control. It then goes, with the client or supplier control and a stock control,
 * to User_ChangeClass.SelectGoodsCheck, whose completion step finishes the pick. Removal first
 * runs Add_Goods_Before_Judge, then, when the line links to a source-bill row, compares quantities
 * and may ask for confirmation. Each removal reduces the source row's quantity, saves a copy in
 * OldDataTableRow, clears temporary SQLite backup entries, and removes the row from both
 * D_DataTable and the list or grid adapter at the same position, so table and adapter rows must
 * stay index-aligned.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using System.Data;
using Mono.Data.Sqlite;

using Java.Text;
using Android.Database;
using Java.Lang;

using static FentaRix.Global_Variables;
using FentaRix;
using static FentaRix.Struct_Class;

using Chen.Keypad;

namespace XH_Bill
{
    public partial class Bill_Check_Activity:Activity
    {
		/// <summary>
		/// 商品资料查询
		/// </summary>
		public partial class SelectGoods_Int_Task : AsyncTask<string, int, int>
		{
			/// <summary>
			/// Runs when an entry of the barcode-match list is chosen; e.Which indexes
			/// S_BarCode_Table.Rows, so the list entries must be in the table's row order.
			/// </summary>
			private void SelectGoods_ListDialog_Click(object sender, DialogClickEventArgs e)
			{
				try
				{
					context.SelectRow = S_BarCode_Table.Rows[e.Which];

					try
					{
						// Carries over the unit chosen in the goods-name control; any failure
						// here, such as a missing column, is swallowed and the row keeps its own
						// unit values.
						if (context.Ctrl_D_GoodsName.Ctrl_SelectDataRow != null)
						{
							context.SelectRow[context.URate_UnitID] = context.Ctrl_D_GoodsName.Ctrl_SelectDataRow[context.URate_UnitID];
							context.SelectRow[context.URate_ColumnName] = context.Ctrl_D_GoodsName.Ctrl_SelectDataRow[context.URate_ColumnName];
							context.SelectRow[context.URate_UnitName] = context.Ctrl_D_GoodsName.Ctrl_SelectDataRow[context.URate_UnitName];
						}
					}
					catch (System.Exception) { }


					// The client control takes precedence over the supplier control; if neither
					// exists, null is passed on.
					CtrlMessage c2 = null;
					if (context.Ctrl_Bill_Client != null)
					{
						c2 = context.Ctrl_Bill_Client;
					}
					else if (context.Ctrl_Bill_Supplier != null)
					{
						c2 = context.Ctrl_Bill_Supplier;
					}


					// Stock control precedence is line-level stock, then bill-level stock, and the
					// stocktake group control overrides both when present.
					CtrlMessage Stock_CtrlMessage = null;
					if (context.Ctrl_D_Stock != null)
					{
						Stock_CtrlMessage = context.Ctrl_D_Stock;
					}
					else if (context.Ctrl_Bill_Stock != null)
					{
						Stock_CtrlMessage = context.Ctrl_Bill_Stock;
					}

					//盘点单的【盘点分组】作为仓位管理
					if (context.Ctrl_Bill_PD_Number != null)
					{
						Stock_CtrlMessage = context.Ctrl_Bill_PD_Number;
					}


					// SelectRow is passed by ref and may be replaced; when the check returns
					// false, the completion step is run here directly with the barcode flag, goods
					// number, batch, store and unit.
					if (!User_ChangeClass.SelectGoodsCheck(context, context.BillName, "", true, context.Is_FastBarcode, IsSelectBarCode, ref context.SelectRow, context.D_DataTable, null, c2, Stock_CtrlMessage,
						Select_GoodsNumber,
						new CompleteHandlers(context.Goods_SelectMessageComplete),
						new CancelHandlers(context.Goods_SelectMessageCancel)))
					{

						context.Goods_SelectMessageComplete(new object[] { IsSelectBarCode, Select_GoodsNumber, Select_BathNo, Select_StoreID, Select_UnitID });
					}
				}
				catch (System.Exception err)
				{
					// On failure the goods query data set and any open dialog are released, and
					// the message is kept in ErrorStr.
					context.Goods_Select_DataSet.Dispose();


					if (context.UShowDialog != null)
					{
						context.UShowDialog.Dismiss();
					}


					ErrorStr = err.Message;
				}
			}
		}






		#region ++++++++++++++++返回更改的行++++++++++++++++++++++++++
		/// <summary>
		/// Long-click handler for the entered line at e.Position; IsChangeGoodsRowIng is cleared
		/// when the method finishes, including after a failed pre-check.
		/// </summary>
		private void ChangeBillRow_MessageConfirm_DeleteL(object sender, AdapterView.ItemLongClickEventArgs e)
		{

			bool Is3333 = true;


			try
			{
				string ErrorStr = "";

				// A false result carries its reason in ErrorStr, which is shown before the input
				// is reset and the method returns.
				if (!User_ChangeClass.Add_Goods_Before_Judge(this, BillName, this.Bill_TypeID, 
					this.D_DataTable, this.D_DataTable_Source, null, SelectRow,
					ref M_CtrlList, ref D_CtrlList, true, true, ref ErrorStr))
				{

					Is3333 = false;

					FunctionSet.MessgeError(this, null, ErrorStr, "", "", true);

					this.IsChangeGoodsRowIng = false;
					this.Reset_Goods_Input();

					return;
				}


			}
			catch (System.Exception err)
			{
				FunctionSet.MessgeError(this, err, "", String_Table.Get(14082), "", true);
				this.IsChangeGoodsRowIng = false;
				this.Reset_Goods_Input();
				return;
			}


			if (!Is3333)
			{
				return;
			}



			try
			{

				// The line's stored source-row index links it to D_DataTable_Source; when no
				// source row matches, FRow is empty and the line is removed with no quantity
				// check.
				int PDA_OldRowIndex = Convert.ToInt32(D_DataTable.Rows[e.Position][String_Table.Get(20300)]);

				DataRow[] FRow = D_DataTable_Source.Select(String_Table.Get(83218) + PDA_OldRowIndex.ToString());




				bool Is1 = true;


				if (FRow.Length > 0)
				{

					double OldQty = Convert.ToDouble(D_DataTable.Rows[e.Position][D_Qty_ColumnName]);
					double NewQty = Convert.ToDouble(FRow[0][String_Table.Get(19468)]);

					double NewGoodsQty = Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText);

					//大于原单数量
					if (NewQty < NewGoodsQty - OldQty)
					{
						// The extension hook may set IsCaozuo to false to skip confirmation and
						// remove the line at once; errors from the hook are ignored and leave
						// IsCaozuo true.
						bool IsCaozuo = true;


						//自定义扩展接口
						try
						{
							if (Extended_Function_Interface_Check != null)
							{
								Extended_Function_Interface_Check.Greater_Than_Source_Qty_IsTips(this, BillName, Source_BillName, SelectRow, NewGoodsQty - OldQty, NewQty, ref IsCaozuo);
							}
						} catch { }




						// Clearing Is1 stops the unconditional removal below from running a second
						// time on this path.
						Is1 = false;

						if (IsCaozuo)
						{
							// Only the confirm button removes the line; the other button leaves it
							// in place.
							User_Dialog user_dialog = new User_Dialog(this, Resource.Style.MyDialog);
							user_dialog.SetTitle(Resource.String.Message_Dialog_Title);
							user_dialog.SetMessage(String_Table.Get(20988));

							user_dialog.SetButton2(String_Table.Get(4276), (sender2, e2) =>
							{



								// Confirming removes the row through the shared removal block and
								// then resets the input.
								try
								{
									DeleteRow();
								}
								catch (System.Exception err)
								{
									FunctionSet.MessgeError(this, err, "", String_Table.Get(83254), BillName + String_Table.Get(20080), true);
								}
								this.Reset_Goods_Input();

							});

							user_dialog.SetButton1(String_Table.Get(2498), (sender2, ev) =>
							{
							});
							user_dialog.SetCancelable(false);



							user_dialog.Show();
						}
						else
						{
							// Same steps as DeleteRow, but without resetting the input afterward.
							try
							{

								//普通
								if (!FentaRix.Global_Variables.Is_DataGridView)
								{
									if (FRow.Length > 0)
									{
										double NewRowQty = Convert.ToDouble(D_DataTable.Rows[e.Position][D_Qty_ColumnName]);
										FRow[0][D_Qty_ColumnName] = Convert.ToDouble(FRow[0][D_Qty_ColumnName]) - NewRowQty;
									}


									OldDataTableRow.Add(D_DataTable.Copy().Rows[e.Position]);



									try
									{
										if (CommonVariable.Temporary_Check_BackUp)
										{
											FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[e.Position][CommonVariable.PDA_RowNum]), String_Table.Get(19976));
											FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, PDA_OldRowIndex, String_Table.Get(19938));
										}
									} catch { }



									try
									{
										D_DataTable.Rows[e.Position].EndEdit();
									} catch { }
									D_DataTable.Rows.RemoveAt(e.Position);



									NewAdapter.GoodsList.RemoveAt(e.Position);
									NewAdapter.NotifyDataSetChanged();



									AddGoodsList(this, true, true);

								}
								//表格
								else
								{

									if (FRow.Length > 0)
									{

										int ss2 = D_DataTable_Source.Rows.IndexOf(FRow[0]);
										double NewRowQty = Convert.ToDouble(D_DataTable.Rows[e.Position][D_Qty_ColumnName]);
										((DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter)[ss2].SourceRow[D_Qty_ColumnName] = Convert.ToDouble(((DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter)[ss2].SourceRow[D_Qty_ColumnName]) - NewRowQty;
										FRow[0][D_Qty_ColumnName] = ((DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter)[ss2].SourceRow[D_Qty_ColumnName];
										((DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetChanged();



									}

									OldDataTableRow.Add(D_DataTable.Copy().Rows[e.Position]);




									try
									{
										if (CommonVariable.Temporary_Check_BackUp)
										{
											FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[e.Position][CommonVariable.PDA_RowNum]), String_Table.Get(19976));
											FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, PDA_OldRowIndex, String_Table.Get(19938));
										}
									} catch { }




									try
									{
										D_DataTable.Rows[e.Position].EndEdit();
									} catch { }
									D_DataTable.Rows.RemoveAt(e.Position);



									((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Grid_DataTable = D_DataTable;
									((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).ListItem.RemoveAt(e.Position);
									((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();



									AddGoodsList(this, true, true);



								}
							}
							catch (System.Exception err)
							{
								FunctionSet.MessgeError(this, err, "", String_Table.Get(21082), BillName + String_Table.Get(21100), true);
							}

						}
					}
				}




				if (Is1)
				{
					DeleteRow();
				}

				// Local function capturing e and FRow, so the dialog's confirm handler can run it
				// later; every step relies on e.Position still pointing at the same line.
				void DeleteRow()
				{

					//普通
					if (!FentaRix.Global_Variables.Is_DataGridView)
					{
						if (FRow.Length > 0)
						{
							double NewRowQty = Convert.ToDouble(D_DataTable.Rows[e.Position][D_Qty_ColumnName]);
							// The source row's quantity is reduced by the line quantity, for
							// example 8 - 3 leaves 5.
							FRow[0][D_Qty_ColumnName] = Convert.ToDouble(FRow[0][D_Qty_ColumnName]) - NewRowQty;
						}






						// The row comes from a copy of the whole table, so the saved row stays
						// readable after the original is removed; this must happen before RemoveAt
						// shifts positions.
						OldDataTableRow.Add(D_DataTable.Copy().Rows[e.Position]);

						try
						{
							if (CommonVariable.Temporary_Check_BackUp)
							{
								// The line's own row number is read here, so these backup
								// deletions must run before the row is removed; their failures are
								// ignored.
								FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[e.Position][CommonVariable.PDA_RowNum]), String_Table.Get(19976));
								FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, PDA_OldRowIndex, String_Table.Get(19938));
							}
						} catch { }




						try
						{
							D_DataTable.Rows[e.Position].EndEdit();
						} catch { }
						// The table and the adapter list are removed at the same position, which
						// relies on both holding rows in the same order.
						D_DataTable.Rows.RemoveAt(e.Position);



						NewAdapter.GoodsList.RemoveAt(e.Position);
						NewAdapter.NotifyDataSetChanged();



						// Runs after both removals, so it sees the shortened table.
						AddGoodsList(this, true, true);

					}
					//表格
					else
					{

						if (FRow.Length > 0)
						{

							// In grid mode the source quantity also sits in the old grid adapter's
							// item at the source row's index; that item is reduced first and its
							// value copied back into FRow so both agree.
							int ss2 = D_DataTable_Source.Rows.IndexOf(FRow[0]);
							double NewRowQty = Convert.ToDouble(D_DataTable.Rows[e.Position][D_Qty_ColumnName]);
							((DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter)[ss2].SourceRow[D_Qty_ColumnName] = Convert.ToDouble(((DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter)[ss2].SourceRow[D_Qty_ColumnName]) - NewRowQty;
							FRow[0][D_Qty_ColumnName] = ((DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter)[ss2].SourceRow[D_Qty_ColumnName];
							((DataGridView_MultiLine_ItemAdapter)GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetChanged();



						}





						OldDataTableRow.Add(D_DataTable.Copy().Rows[e.Position]);

						try
						{
							if (CommonVariable.Temporary_Check_BackUp)
							{
								FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[e.Position][CommonVariable.PDA_RowNum]), String_Table.Get(19976));
								FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, PDA_OldRowIndex, String_Table.Get(19938));
							}
						} catch { }



						try
						{
							D_DataTable.Rows[e.Position].EndEdit();
						} catch { }
						D_DataTable.Rows.RemoveAt(e.Position);



						((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Grid_DataTable = D_DataTable;
						((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).ListItem.RemoveAt(e.Position);
						((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();



						AddGoodsList(this, true, true);



					}

				}

			} catch (System.Exception err)
			{
				// Failures in the lookup, the quantity parse or the removal end here, and the flag
				// is still cleared below.
				FunctionSet.MessgeError(this, err, "", String_Table.Get(83254), BillName + String_Table.Get(20080), true);
			}

			IsChangeGoodsRowIng = false;


		}

		/// <summary>
		/// Asks for confirmation; the confirm button hands control to btnMDelete_Click2_Confirm and
		/// the other button only clears the row-change flag.
		/// </summary>
		private void btnMDelete_Click2(object sender, EventArgs e)
		{
			User_Dialog user_dialog = new User_Dialog(this, Resource.Style.MyDialog);
			user_dialog.SetTitle(Resource.String.Message_Dialog_Title);
			user_dialog.SetMessage(String_Table.Get(82840));

			user_dialog.SetButton2(String_Table.Get(6418), btnMDelete_Click2_Confirm);


			user_dialog.SetButton1(String_Table.Get(6424), (Sender, a) =>
			{


				IsChangeGoodsRowIng = false;
			});


			user_dialog.SetCancelable(false);




			user_dialog.Show();

			// Input reset and flag clearing happen right after Show, whichever button is later
			// pressed.
			Reset_Goods_Input();
			IsChangeGoodsRowIng = false;
		}
		#endregion
	}
}
