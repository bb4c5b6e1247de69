/*
 * Shows the serial numbers recorded for a goods row on a bill's goods-selection screen.
 * ShowSnForRow reads the bill's serial-number settings from the shared XML message data set into
 * sn_Class. When the type is 1 and SN_ChangeClass accepts the row, it shows a progress dialog and
 * starts Goods_ListView_ItemClick_ShowSN on a background task. That method queries the serial rows
 * for the current main ID, dismisses the dialog, narrows the rows to the chosen goods and lists
 * their serial values on the UI thread. sn_Class carries the settings from the first method to the
 * second.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Licensing.Core;
using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;

namespace XH_Bill_SN
{
	[Activity(Label = "Activity1")]
	public class BillSelect_Goods_SN_Activity : BillSelect_Goods_Activity, IBillSelect_Goods_Activity
	{
		/// <summary>
		/// Created in ShowSnForRow and dismissed from the background task, so it is touched from
		/// two threads.
		/// </summary>
		private User_ProgressBarDialog progressBarDialog;

		/// <summary>
		/// Kept across calls, so if reading the settings fails partway, any fields not reached keep
		/// their earlier values.
		/// </summary>
		private SN_Class sn_Class = new SN_Class();

		/// <summary>
		/// Set true when the progress dialog opens and set false by its button.
		/// </summary>
		private bool isProgressRunning = true;

		/// <summary>
		/// Public entry point that hands straight to ShowSnForRow.
		/// </summary>
		public void Show_SN(int Index)
		{
			ShowSnForRow(Index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Show_Size(int Index)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowSnForRow(int index)
		{
			try
			{
				try
				{
					// Finds the configuration rows for this bill by BillName, and only the first
					// match is used.
					DataRow[] array = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0)].Select(ResourceStrings.ReadStoredString(20) + BillName + ResourceStrings.ReadStoredString(36));
					if (array.Length != 0)
					{
						// A blank or trimmed value equal to one stored string gives Is_Out 0, and
						// any other value gives 1.
						if (array[0][ResourceStrings.ReadStoredString(42)].ToString().Trim() == "" || array[0][ResourceStrings.ReadStoredString(42)].ToString().Trim() == ResourceStrings.ReadStoredString(58))
						{
							sn_Class.Is_Out = 0;
						}
						else
						{
							sn_Class.Is_Out = 1;
						}
						// The stored type is shifted down by one and floored at zero. A stored 2
						// gives 1, the only value that leads to a display, while a stored 0 or 1
						// both give 0.
						sn_Class.SN_Type = Convert.ToInt32(array[0][ResourceStrings.ReadStoredString(64)]) - 1;
						if (sn_Class.SN_Type == -1)
						{
							sn_Class.SN_Type = 0;
						}
						if (sn_Class.SN_Type != 0)
						{
							// Takes the first mapping row for Bill_XMLID. If there is none,
							// indexing throws and the empty catch skips the remaining fields.
							sn_Class.SN_DataRow = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(80)].Select(ResourceStrings.ReadStoredString(108) + Bill_XMLID)[0];
							sn_Class.SN_TableName = sn_Class.SN_DataRow[ResourceStrings.ReadStoredString(126)].ToString();
							sn_Class.SN_TableName_CE = sn_Class.SN_DataRow[ResourceStrings.ReadStoredString(156)].ToString();
							sn_Class.Sn_SerialNumberColumn = sn_Class.SN_DataRow[ResourceStrings.ReadStoredString(190)].ToString();
							sn_Class.SN_SelectSql = sn_Class.SN_DataRow[ResourceStrings.ReadStoredString(230)].ToString();
							sn_Class.SN_SNColumn = sn_Class.SN_DataRow[ResourceStrings.ReadStoredString(252)].ToString();
							sn_Class.MID_Column = sn_Class.SN_DataRow[ResourceStrings.ReadStoredString(280)].ToString();
							sn_Class.QtyColumn = sn_Class.SN_DataRow[ResourceStrings.ReadStoredString(312)].ToString();
							sn_Class.GoodIDColumn = sn_Class.SN_DataRow[ResourceStrings.ReadStoredString(334)].ToString();
							sn_Class.KeyColumn = sn_Class.SN_DataRow[ResourceStrings.ReadStoredString(362)].ToString();
						}
					}
				}
				catch
				{
				}
				// Other nonzero types load the column mapping but show nothing here.
				if (sn_Class.SN_Type == 1)
				{
					DataRow dataRow = D_DataTable.Rows[index];
					if (SN_ChangeClass.Get_Goods_IsSN(this, BillName, ref dataRow, D_DataTable.Rows[index][D_GoodsID_ColumnName].ToString()))
					{
						progressBarDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
						isProgressRunning = true;
						progressBarDialog.SetTitle(ResourceStrings.ReadStoredString(384));
						progressBarDialog.SetMessage(ResourceStrings.ReadStoredString(392));
						progressBarDialog.SetButton(ResourceStrings.ReadStoredString(410), ProgressDialog_ButtonClick);
						progressBarDialog.SetCancelable(false);
						progressBarDialog.Show();
						// The query runs off the UI thread while the dialog is shown, and the row
						// index is captured for it.
						Task.Factory.StartNew(() => Goods_ListView_ItemClick_ShowSN(this, index));
					}
				}
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(this, ex, "", ResourceStrings.ReadStoredString(418), "", true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Goods_ListView_ItemClick_ShowSN(Context context, int Goods_Index)
		{
			try
			{
				DataTable dataTable = new DataTable();
				if (sn_Class.SN_Type == 1)
				{
					// On the handheld it reads the local table named by SN_TableName_CE, otherwise
					// it wraps SN_SelectSql for SQL Server. Both filter MID_Column by M_Main_ID,
					// formatted for its column type. For other types the table stays empty.
					dataTable = (Select_IsPDA ? FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Bill_Sqlite_Connection, ResourceStrings.ReadStoredString(438) + sn_Class.SN_TableName_CE + ResourceStrings.ReadStoredString(470) + sn_Class.MID_Column + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60, false, true) : FunctionSet.SqlServer_ExecuteFill(context, null, ResourceStrings.ReadStoredString(498) + sn_Class.SN_SelectSql + ResourceStrings.ReadStoredString(534) + sn_Class.MID_Column + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60, false));
				}
				try
				{
					// Any failure to dismiss is ignored so the list is still built.
					progressBarDialog.Dismiss();
				}
				catch
				{
				}
				DataRow dataRow = D_DataTable.Rows[Goods_Index];
				// Narrows the table to the serials of this goods row, and a null result means no
				// dialog is shown.
				DataRow[] array = SN_ChangeClass.Get_Goods_SNList(context, BillName, ref dataTable, ref dataRow);
				if (array != null)
				{
					string[] sN_List = new string[array.Length];
					for (int i = 0; i < array.Length; i++)
					{
						sN_List[i] = array[i][sn_Class.Sn_SerialNumberColumn].ToString();
					}
					((Activity)context).RunOnUiThread(delegate
					{
						// Built inside RunOnUiThread because this method runs on the background
						// task.
						User_Dialog user_Dialog = new User_Dialog(context, Resource.Style.MyDialog);
						// The item and button handlers are empty, so the dialog only displays the
						// serials.
						user_Dialog.SetListView_CheckBox(sN_List, (sender, e) => { }, false, false, true);
						user_Dialog.SetTitle(ResourceStrings.ReadStoredString(4850));
						user_Dialog.SetButton1(ResourceStrings.ReadStoredString(14818), (sender, e) => { });
						user_Dialog.Show();
					});
				}
			}
			catch (Exception ex)
			{
				// Errors are reported against the bill name, or an empty string when it is null.
				FunctionSet.MessgeError(context, ex, "", ResourceStrings.ReadStoredString(564), BillName ?? "", true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProgressDialog_ButtonClick(object sender, EventArgs e)
		{
			try
			{
				isProgressRunning = false;
			}
			catch
			{
			}
		}
	}
}
