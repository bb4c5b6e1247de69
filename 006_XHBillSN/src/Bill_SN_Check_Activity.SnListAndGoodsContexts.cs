 /*
  * Small holder classes each capture the state one UI callback needs, such as a serial list, an
  * adapter, data rows or a quantity string, plus a back-reference to the activity, so their
  * methods can run later as delegates. Error handlers play the error sound, vibrate and show a
  * message that wraps the serial picked by Index in stored text. Goods handlers add or update a
  * goods row through the activity, attach every serial in Add_SN_Table to the resulting row, then
  * rebuild the summary, refocus the barcode field and clear selection state. Row and update
  * contexts pick the active list via Global_Variables.Is_DataGridView, then select and solely
  * highlight the affected row, or add a parsed number to an existing row's quantity.
  */
 using System ;
using System.Data ;
using Android.App ;
using Android.Content ;
using Android.Views.InputMethods ;
using Android.Widget ;

using FentaRix ;
using Licensing.Core ;



namespace XH_Bill_SN
{
	public partial class Bill_SN_Check_Activity : Activity
	{

		#region SnListState
		/// <summary>
		/// Shared by SnListErrorHandler instances; the message target is taken from
		/// Scope.OwnerContext.Owner at call time.
		/// </summary>
		private sealed class SnListState
		{
			public string[] _Add_Sn_List;
			public ActivityScope Scope;
		}
		#endregion


		#region SnListErrorHandler
		private sealed class SnListErrorHandler
		{
			/// <summary>
			/// Index selects the entry of Outer._Add_Sn_List named in the message and must be
			/// within the array bounds or the indexer throws.
			/// </summary>
			public int Index;
			public SnListState Outer;

			internal void ShowSnListError()
			{
				var owner = Outer.Scope.OwnerContext.Owner;
				Global_Variables.FunctionSet.Play_Error_Sound(owner, ResourceStrings.ReadStoredString(10586));
				Global_Variables.FunctionSet.Start_Vibration(owner);
				// The message is a stored prefix, the trimmed serial and a stored suffix, passed
				// with a null exception and a true final flag.
				Global_Variables.FunctionSet.MessgeError(owner, (Exception)null, ResourceStrings.ReadStoredString(4546) + Outer._Add_Sn_List[Index].Trim() + ResourceStrings.ReadStoredString(11772), "", "", true);
			}

			/// <summary>
			/// Same sound and vibration as ShowSnListError; only the stored prefix and suffix
			/// around the serial differ.
			/// </summary>
			internal void ShowSnListAlert()
			{
				var owner = Outer.Scope.OwnerContext.Owner;
				Global_Variables.FunctionSet.Play_Error_Sound(owner, ResourceStrings.ReadStoredString(10586));
				Global_Variables.FunctionSet.Start_Vibration(owner);
				Global_Variables.FunctionSet.MessgeError(owner, (Exception)null, ResourceStrings.ReadStoredString(18126) + Outer._Add_Sn_List[Index].Trim() + ResourceStrings.ReadStoredString(18146), "", "", true);
			}
		}
		#endregion


		#region SnGridState
		/// <summary>
		/// Holds the adapter whose item text SnGridErrorHandler reads at Index.
		/// </summary>
		private sealed class SnGridState
		{
			public SN_ItemAdapter SNList;
			public ActivityScope Scope;
		}
		#endregion


		#region SnGridErrorHandler
		private sealed class SnGridErrorHandler
		{
			public int Index;
			public SnGridState Outer;

			internal void ShowSnItemError()
			{
				var owner = Outer.Scope.OwnerContext.Owner;
				Global_Variables.FunctionSet.Play_Error_Sound(owner, ResourceStrings.ReadStoredString(10586));
				Global_Variables.FunctionSet.Start_Vibration(owner);
				// Uses the same prefix and suffix as ShowSnListAlert, but reads the serial from
				// the adapter item's ItemText.
				Global_Variables.FunctionSet.MessgeError(owner, (Exception)null, ResourceStrings.ReadStoredString(18126) + Outer.SNList[Index].ItemText.Trim() + ResourceStrings.ReadStoredString(18146), "", "", true);
			}
		}
		#endregion


		#region AddGoodsContext
		/// <summary>
		/// Error_String is the text shown; sound and vibration go to Owner while the message goes
		/// to context. IsReSetD_LayOut decides whether the detail editor is reset after a refresh.
		/// </summary>
		private sealed class AddGoodsContext
		{
			public Context context;
			public string Error_String;
			public DataTable Add_SN_Table;
			public bool IsReSetD_LayOut;
			public Bill_SN_Check_Activity Owner;

			internal void ShowErrorText()
			{
				Global_Variables.FunctionSet.Play_Error_Sound(Owner, ResourceStrings.ReadStoredString(10586));
				Global_Variables.FunctionSet.Start_Vibration(Owner);
				Global_Variables.FunctionSet.MessgeError(context, (Exception)null, Error_String, "", "", true);
			}

			/// <summary>
			/// Same body as ShowErrorText.
			/// </summary>
			internal void ShowErrorTextAgain()
			{
				Global_Variables.FunctionSet.Play_Error_Sound(Owner, ResourceStrings.ReadStoredString(10586));
				Global_Variables.FunctionSet.Start_Vibration(Owner);
				Global_Variables.FunctionSet.MessgeError(context, (Exception)null, Error_String, "", "", true);
			}

			/// <summary>
			/// Refreshes the UI only; unlike RefreshAfterChange it leaves control values, the
			/// current barcode and SelectRow untouched.
			/// </summary>
			internal void RefreshGoodsSummary()
			{
				Owner.Clear_D_CtrlListText_UI(false, 0);
				// Summary is the row count, a separator, the summed D_Qty_ColumnName, a separator,
				// then the sum of the column named in M_SqlRow.
				Owner.GoodsNumTextView.Text = Owner.D_DataTable.Rows.Count.ToString()
					+ ResourceStrings.ReadStoredString(2798)
					+ Owner.GoodsSumValue(Owner.D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804))
					+ ResourceStrings.ReadStoredString(2798)
					+ Owner.GoodsSumValue(Owner.M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));
				Owner.EText_Barcode.RequestFocus();
				if (IsReSetD_LayOut)
				{
					Owner.ResetDetailEditor();
				}
				// One-shot flag: the keyboard is forced open once and the flag reset, so later
				// refreshes leave it alone.
				if (Owner.showKeyboardOnRefresh)
				{
					// The service name comes from stored text; the cast requires that service to
					// be an InputMethodManager.
					var inputManager = (InputMethodManager)Owner.GetSystemService(ResourceStrings.ReadStoredString(4938));
					inputManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
					Owner.showKeyboardOnRefresh = false;
				}
			}
		}
		#endregion


		#region AddGoodsHandler
		/// <summary>
		/// All three entry points share one tail: store the resulting row in D_NewRow, attach
		/// serials to it, then refresh. GoodsRow is read only by the update path.
		/// </summary>
		private sealed class AddGoodsHandler
		{
			public DataRow D_NewRow;
			public DataRow Old_GoodsRow;
			public DataRow GoodsRow;
			public AddGoodsContext Owner;

			internal void AddGoodsAndRefresh(object sender, EventArgs e)
			{
				D_NewRow = Owner.Owner.GoodsList_Add(Owner.context, Old_GoodsRow);
				AddSerialNumbers();
				RefreshAfterChange(true);
			}

			/// <summary>
			/// Same sequence as AddGoodsAndRefresh, kept as a second delegate target.
			/// </summary>
			internal void AddGoodsAndRefreshAgain(object sender, EventArgs e)
			{
				D_NewRow = Owner.Owner.GoodsList_Add(Owner.context, Old_GoodsRow);
				AddSerialNumbers();
				RefreshAfterChange(true);
			}

			/// <summary>
			/// Grid mode uses GoodsList_Updata2, list mode GoodsList_Updata; false is passed on so
			/// billCheckHandler treats this as an update, not an add.
			/// </summary>
			internal void UpdateGoodsAndRefresh(object sender, EventArgs e)
			{
				if (Global_Variables.Is_DataGridView)
				{
					D_NewRow = Owner.Owner.GoodsList_Updata2(Owner.context, GoodsRow, Old_GoodsRow);
				}
				else
				{
					D_NewRow = Owner.Owner.GoodsList_Updata(Owner.context, GoodsRow, Old_GoodsRow);
				}
				AddSerialNumbers();
				RefreshAfterChange(false);
			}

			/// <summary>
			/// Must run after D_NewRow is assigned, since every serial is attached to that row;
			/// does nothing when Add_SN_Table is null or has no rows.
			/// </summary>
			private void AddSerialNumbers()
			{
				var activity = Owner.Owner;
				if (Owner.Add_SN_Table != null && Owner.Add_SN_Table.Rows.Count > 0)
				{
					// The detail stock control wins over the bill stock control; with neither, an
					// empty stock id is passed.
					string stockId = "";
					if (activity.Ctrl_D_Stock != null)
					{
						stockId = activity.Ctrl_D_Stock.ReturnID;
					}
					else if (activity.Ctrl_Bill_Stock != null)
					{
						stockId = activity.Ctrl_Bill_Stock.ReturnID;
					}
					for (int s = 0; s < Owner.Add_SN_Table.Rows.Count; s++)
					{
						// SN_Table and D_NewRow go by ref, so the call may replace either; a
						// non-zero Is_Out becomes true.
						SN_ChangeClass.GoodsSN_AddRow(Owner.context, activity.BillName, activity.Bill_TypeID, activity.SN_Privilege.Is_Out != 0, ref activity.SN_Privilege.SN_Table, ref D_NewRow, stockId, Owner.Add_SN_Table.Rows[s][activity.SN_Privilege.Sn_SerialNumberColumn].ToString(), activity.SN_Privilege.SN_TableName_CE, true);
					}
				}
			}

			private void RefreshAfterChange(bool isAdd)
			{
				var activity = Owner.Owner;
				// Values are cleared before the UI so the refreshed controls show the emptied
				// state.
				activity.Clear_D_CtrlListText_Value(false, 0);
				activity.Clear_D_CtrlListText_UI(false, 0);
				activity.GoodsNumTextView.Text = activity.D_DataTable.Rows.Count.ToString()
					+ ResourceStrings.ReadStoredString(2798)
					+ activity.GoodsSumValue(activity.D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804))
					+ ResourceStrings.ReadStoredString(2798)
					+ activity.GoodsSumValue(activity.M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));
				activity.EText_Barcode.RequestFocus();
				// In barcode-only mode the current barcode is recorded once, skipping duplicates;
				// this must precede clearing it below or an empty string would be stored.
				if (Bill_SN_Check_Activity.User_Privilege.IsBarCodeOnly && !activity.scannedBarcodes.Contains(activity.currentBarcode))
				{
					activity.scannedBarcodes.Add(activity.currentBarcode);
				}
				activity.currentBarcode = "";
				if (Owner.IsReSetD_LayOut)
				{
					activity.ResetDetailEditor();
				}
				if (activity.SelectRow != null)
				{
					activity.SelectRow = null;
				}
				// The bill check handler is told last, after summary and selection reset, passing
				// whether this was an add.
				if (activity.billCheckHandler != null)
				{
					activity.billCheckHandler.AddGoodsList_Last(Owner.context, isAdd);
				}
			}
		}
		#endregion


		#region AddRowHandler
		/// <summary>
		/// AddRow is the row to append; Goods_Add_Number is a numeric string added to an existing
		/// row's quantity.
		/// </summary>
		private sealed class AddRowHandler
		{
			public DataRow AddRow;
			public string Goods_Add_Number;
			public AddRowContext Owner;

			/// <summary>
			/// The selected index is D_DataTable.Rows.Count - 1, assuming the new row is last: with
			/// 5 rows, index 4 is selected and highlighted. Any exception is swallowed, so a failed
			/// add shows nothing.
			/// </summary>
			internal void AddRowToGrid()
			{
				try
				{
					var activity = Owner.Owner;
					int lastIndex;
					if (Global_Variables.Is_DataGridView)
					{
						activity.GridView1.Add_SourceDataTable_Row(activity.D_DataTable, AddRow, false, -1);
						try
						{
							lastIndex = activity.D_DataTable.Rows.Count - 1;
							activity.GridView1.DataGrid_ListView.SetSelection(lastIndex);
							// Clearing before adding leaves only the new row highlighted; both the
							// grid view and its adapter keep their own highlight list.
							activity.GridView1.Highlight_List.Clear();
							activity.GridView1.Highlight_List.Add(lastIndex);
							var adapter = (DataGridView_MultiLine_ItemAdapter)activity.GridView1.DataGrid_ListView.Adapter;
							adapter.Highlight_List.Clear();
							adapter.Highlight_List.Add(lastIndex);
							adapter.NotifyDataSetInvalidated();
						}
						catch
						{
						}
					}
					else
					{
						// List mode wraps the row in an unchecked GridViewType before adding it to
						// NewAdapter.
						var item = new GridViewType();
						item.SourceRow = AddRow;
						item.CheckedValue = false;
						activity.NewAdapter.AddItem(item);
						activity.NewAdapter.NotifyDataSetChanged();
						try
						{
							lastIndex = activity.D_DataTable.Rows.Count - 1;
							activity.Goods_ListView.SetSelection(lastIndex);
							activity.NewAdapter.Highlight_List.Clear();
							activity.NewAdapter.Highlight_List.Add(lastIndex);
							activity.NewAdapter.NotifyDataSetInvalidated();
						}
						catch
						{
						}
					}
				}
				catch
				{
				}
			}

			/// <summary>
			/// Index is looked up in D_DataTable_Source and is -1 if Old_GoodsRow is absent.
			/// Example: quantity 2 with Goods_Add_Number "3" becomes 5.
			/// </summary>
			internal void AddNumberToExistingRow()
			{
				try
				{
					var activity = Owner.Owner;
					int index = activity.D_DataTable_Source.Rows.IndexOf(Owner.Old_GoodsRow);
					if (Global_Variables.Is_DataGridView)
					{
						Owner.Old_GoodsRow.BeginEdit();
						Owner.Old_GoodsRow[activity.D_Qty_ColumnName] = Convert.ToDouble(Owner.Old_GoodsRow[activity.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
						Owner.Old_GoodsRow.EndEdit();
						// Grid mode reloads the whole source table into GridView1_Old before
						// selecting index.
						activity.GridView1_Old.Set_SourceDataTable(activity.D_DataTable_Source, false, "", 0, 0, 0, "", "");
						try
						{
							activity.GridView1_Old.DataGrid_ListView.SetSelection(index);
							activity.GridView1_Old.Highlight_List.Clear();
							activity.GridView1_Old.Highlight_List.Add(index);
							var adapter = (DataGridView_MultiLine_ItemAdapter)activity.GridView1_Old.DataGrid_ListView.Adapter;
							adapter.Highlight_List.Clear();
							adapter.Highlight_List.Add(index);
							adapter.NotifyDataSetInvalidated();
						}
						catch
						{
						}
					}
					else
					{
						// List mode writes the new quantity to the row and copies it into the
						// adapter item's SourceRow at index before notifying.
						Owner.Old_GoodsRow[activity.D_Qty_ColumnName] = Convert.ToDouble(Owner.Old_GoodsRow[activity.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
						((BaseAdapter<GridViewType>)activity.NewAdapter_Source)[index].SourceRow[activity.D_Qty_ColumnName] = Owner.Old_GoodsRow[activity.D_Qty_ColumnName];
						activity.NewAdapter_Source.Highlight_List.Clear();
						activity.NewAdapter_Source.Highlight_List.Add(index);
						activity.NewAdapter_Source.NotifyDataSetChanged();
					}
				}
				catch
				{
				}
			}
		}
		#endregion


		#region AddRowContext
		/// <summary>
		/// Read by AddRowHandler through its Owner field for the row to increase and the activity.
		/// </summary>
		private sealed class AddRowContext
		{
			public DataRow Old_GoodsRow;
			public Bill_SN_Check_Activity Owner;
		}
		#endregion


		#region GoodsUpdateContext
		private sealed class GoodsUpdateContext
		{
			public DataRow UpdateRow;
			public DataRow Old_GoodsRow;
			public Bill_SN_Check_Activity Owner;

			/// <summary>
			/// If UpdateRow isn't in D_DataTable, IndexOf gives -1; any exception here is
			/// swallowed.
			/// </summary>
			internal void RefreshAfterUpdate()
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
		}
		#endregion


		#region GoodsAddNumberContext
		private sealed class GoodsAddNumberContext
		{
			public string Goods_Add_Number;
			public GoodsUpdateContext Owner;

			/// <summary>
			/// No exception handling: a non-numeric Goods_Add_Number or an index of -1 throws to
			/// the caller.
			/// </summary>
			internal void AddNumberToRow()
			{
				var activity = Owner.Owner;
				int index = activity.D_DataTable_Source.Rows.IndexOf(Owner.Old_GoodsRow);
				Owner.Old_GoodsRow[activity.D_Qty_ColumnName] = Convert.ToDouble(Owner.Old_GoodsRow[activity.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
				((BaseAdapter<GridViewType>)activity.NewAdapter_Source)[index].SourceRow[activity.D_Qty_ColumnName] = Owner.Old_GoodsRow[activity.D_Qty_ColumnName];
				activity.NewAdapter_Source.NotifyDataSetChanged();
			}
		}
		#endregion


		#region GoodsUpdateContext2
		/// <summary>
		/// Grid-mode counterpart of GoodsUpdateContext, refreshing GridView1 instead of NewAdapter.
		/// </summary>
		private sealed class GoodsUpdateContext2
		{
			public DataRow UpdateRow;
			public DataRow Old_GoodsRow;
			public Bill_SN_Check_Activity Owner;

			internal void RefreshGridSelection()
			{
				try
				{
					var adapter = (DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter;
					adapter.NotifyDataSetChanged();
					try
					{
						int index = Owner.D_DataTable.Rows.IndexOf(UpdateRow);
						Owner.GridView1.DataGrid_ListView.SetSelection(index);
						Owner.GridView1.Highlight_List.Clear();
						Owner.GridView1.Highlight_List.Add(index);
						// The adapter is read again from the list view before its highlight list
						// is reset.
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
		#endregion


		#region GoodsAddNumberContext2
		private sealed class GoodsAddNumberContext2
		{
			public string Goods_Add_Number;
			public GoodsUpdateContext2 Owner;

			/// <summary>
			/// Grid-mode counterpart of AddNumberToRow, writing through GridView1_Old's adapter;
			/// exceptions also reach the caller.
			/// </summary>
			internal void AddNumberToOldGridRow()
			{
				var activity = Owner.Owner;
				int index = activity.D_DataTable_Source.Rows.IndexOf(Owner.Old_GoodsRow);
				Owner.Old_GoodsRow[activity.D_Qty_ColumnName] = Convert.ToDouble(Owner.Old_GoodsRow[activity.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
				var adapter = (DataGridView_MultiLine_ItemAdapter)activity.GridView1_Old.DataGrid_ListView.Adapter;
				((BaseAdapter<DataGridViewType>)adapter)[index].SourceRow[activity.D_Qty_ColumnName] = Owner.Old_GoodsRow[activity.D_Qty_ColumnName];
				adapter.NotifyDataSetChanged();
			}
		}
		#endregion


		#region GoodsChangeScope
		private sealed partial class GoodsChangeScope
		{
			/// <summary>
			/// RefreshNewAdapterSelection reads only UpdateRow and Activity.
			/// </summary>
			public DataRow UpdateRow;
			public DataRow Source_GoodsRow;
			public double SumNumber;
			public double Old_Number;
			public Bill_SN_Check_Activity Activity;

			/// <summary>
			/// Same steps as GoodsUpdateContext.RefreshAfterUpdate: notify, select the row's index,
			/// make it the only highlight, invalidate.
			/// </summary>
			internal void RefreshNewAdapterSelection()
			{
				try
				{
					Activity.NewAdapter.NotifyDataSetChanged();
					int index = Activity.D_DataTable.Rows.IndexOf(UpdateRow);
					Activity.Goods_ListView.SetSelection(index);
					Activity.NewAdapter.Highlight_List.Clear();
					Activity.NewAdapter.Highlight_List.Add(index);
					Activity.NewAdapter.NotifyDataSetInvalidated();
				}
				catch
				{
				}
			}
		}
		#endregion
	}
}
