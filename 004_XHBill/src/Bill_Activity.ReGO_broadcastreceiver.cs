/*
 * Holds the bill screen's shared helpers and a broadcast receiver that checks the database link.
 * User_Privilege keeps static flags for the bill screen, and the helpers play an error sound with
 * vibration, refresh the item count and totals, and trim the scanned-barcode list. When a
 * broadcast arrives on a non-PDA device, the receiver starts a background task that queries the
 * server time. A watchdog thread waits up to about 14 seconds for that task to finish, then closes
 * its progress dialog. The receiver then clears its task reference so the next broadcast can start
 * a new check.
 */
using System;
using Android.App;
using Android.Widget;
using System.Data;
using Android.Content;

namespace XH_Bill
{
	//单据界面
	public partial class Bill_Activity : Activity
	{
		//单据权限
		protected class User_Privilege
		{
			/// <summary>
			/// These fields are static, so every Bill_Activity instance shares them, and they keep
			/// these defaults until other code assigns them.
			/// </summary>
			public static bool IsBarCodeOnly = false;//条码仓库设定
			public static bool IsBarCodes_Select = false;
			public static bool IsPriceReadOnly = false;
			public static bool IsPriceSelect = true;//价格下拉查询
			public static bool IsNumberReadOnly = false;
			public static bool IsBill_AddNew = true;//单据显示新增按钮
			public static bool IsBill_Change = true;//单据显示修改按钮
			public static bool IsBill_Check = false;//单据显示审核按钮
			public static bool IsPrint = true;//单据显示打印按钮
			public static bool IsNotShowPrice = false;//不显示商品价格
			public static string ShowStockList = "";
		}

		private void ErrorAlert()
		{
			FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, "error.mp3");
			FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
		}
		/// <summary>
		/// Plays the same sound and vibration as ErrorAlert, but swallows any exception they throw.
		/// </summary>
		private void mMessageShow()
		{
			try
			{
				FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, "error.mp3");
				FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
			}
			catch { }
		}
		void GoBack(object s4, EventArgs e4)
		{
			this.Finish();
		}
		private void UserShowDialog_End_Ok()
		{
			try
			{
				this.UShowDialog.Dismiss();
			}
			catch { }
		}
		//刷新物品数量与金额
		private void UI_RefashCount()
		{
			this.NewAdapter.NotifyDataSetChanged();
			// Shows the row count of D_DataTable followed by the two values GoodsSumValue returns,
			// so the list and the summary change together.
			this.GoodsNumTextView.Text = this.D_DataTable.Rows.Count.ToString() + "种" + this.GoodsSumValue(this.D_Qty_ColumnName, "件") + "种"
				+ this.GoodsSumValue(this.M_SqlRow["BillToTal"].ToString(), "总金额");

			try
			{
				this.UShowDialog.Dismiss();
			}
			catch { }
		}
		//快速条码追加
		private void FastBarcode_Thread()
		{
			FastBarcode_Add(this);
		}
		//条码删除事件
		private void Barcode_Remove()
		{
			// Removes the first barcode in the list. When the list is empty, RemoveAt(0) throws
			// and the catch shows the empty-list message instead.
			try
			{
				((FentaRix.ComboxItemAdapter)this.List_Barcode.Adapter).ListItem.RemoveAt(0);
				((FentaRix.ComboxItemAdapter)this.List_Barcode.Adapter).NotifyDataSetChanged();
			}
			catch (Exception _Error)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, _Error,
				"", "", "当前扫描条码列表为空", false);
			}
		}
		//停止线程
		private void Thread_Stop_Event(object o2, EventArgs e2)
		{
			try
			{
				try
				{
					// This only clears the flag and does not wait for any thread to end.
					this.IsThreadGO = false;
				}
				catch { }
			}
			catch { }
		}
		private void Thread_Stop_Event2(object o3, EventArgs e3)
		{
			try
			{
				try
				{
					this.IsThreadGO = false;
				}
				catch { }
			}
			catch { }
		}

		//广播更新
		public class ReGO_broadcastreceiver : BroadcastReceiver
		{
			/// <summary>
			/// Non-null while a check is running; the guard in OnReceive relies on this to skip
			/// overlapping broadcasts.
			/// </summary>
			private FentaRix.Generic_Int_Task GenerIntT;
			private bool mIsConnect = false;

			/// <summary>
			/// Counts watchdog seconds. It starts at 1, so the loop sleeps at most 14 times before
			/// giving up.
			/// </summary>
			private int mWaitCount = 1;
			Context context1;
			public override void OnReceive(Context context, Intent intent)
			{
				try
				{
					if (this.GenerIntT == null)
					{
						mIsConnect = false;
						mWaitCount = 1;
						this.context1 = context;
						if (FentaRix.Global_Variables.CommonVariable.System_IsPDA == false)
						{
							this.GenerIntT = new FentaRix.Generic_Int_Task(context, true, false, "正在检测网络是否正常..");
							this.GenerIntT.Event_PostExecute_Event += PostExecute_Event;
							this.GenerIntT.Event_RunInBackground += RunInBackground_Event;
							this.GenerIntT.Execute();
							new System.Threading.Thread(delegate ()
							{
								try
								{
									// Polls once a second until PostExecute_Event sets mIsConnect
									// or the count reaches 15. For example, a task that finishes
									// after 3 seconds leaves mWaitCount at 4 and shows no
									// slow-network toast.
									while (mWaitCount < 15)
									{
										if (this.mIsConnect)
										{
											break;
										}
										System.Threading.Thread.Sleep(1000);
										mWaitCount++;
									}
									if (mWaitCount >= 15)
									{
										((Activity)this.context1).RunOnUiThread(new Action(ShowNetworkSlow));
									}
									// The dialog is closed and the task released whether or not
									// the check finished, so a stuck query cannot block later
									// broadcasts.
									if (this.GenerIntT != null)
									{
										if (this.GenerIntT.U_ProgressBarDialog != null)
										{
											this.GenerIntT.IsStop = true;
											this.GenerIntT.U_ProgressBarDialog.Dismiss();
											this.GenerIntT.Dispose();
										}
										this.GenerIntT = null;
									}
								}
								catch { }
							}).Start();
						}
					}
				}
				catch { }
			}

			private void ShowNetworkSlow()
			{
				try
				{
					Toast.MakeText(GenerIntT.context, "网络可能差,请稍候再刷新数据", ToastLength.Long).Show();
				}
				catch { }
			}

			private void PostExecute_Event(object send4, EventArgs e4)
			{
				// Marks completion so the watchdog loop stops early. A non-empty ErrorStr then
				// adds a connection-failed toast.
				this.mIsConnect = true;
				if (this.GenerIntT.ErrorStr != "")
				{
					try
					{
						Toast.MakeText(GenerIntT.context, "网络连接失败,请检查网络..", ToastLength.Long).Show();
					}
					catch { }
				}
			}
			private void RunInBackground_Event(object sender, EventArgs e)
			{
				DataTable _Data = new DataTable();
				try
				{
					System.Data.SqlClient.SqlDataAdapter _SqlAdapter = new System.Data.SqlClient.SqlDataAdapter(
						"select getdate() as Vc_Date", FentaRix.Global_Variables.DataBaseConnection.SqlConn);
					// A 3-second timeout keeps each probe short, so both attempts fit well inside
					// the watchdog's wait.
					_SqlAdapter.SelectCommand.CommandTimeout = 3;
					_SqlAdapter.Fill(_Data);
				}
				catch { }
				if (_Data == null) _Data = new DataTable();
				// No row means the first probe failed. The code warns the user, resets the SQL
				// connection and then tries the same query once more.
				if (_Data.Rows.Count == 0)
				{
					((Activity)this.GenerIntT.context).RunOnUiThread(new Action(TsErrorSever));
					FentaRix.Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
					try
					{
						System.Data.SqlClient.SqlDataAdapter _SqlAdapter1 = new System.Data.SqlClient.SqlDataAdapter(
							"select getdate() as Vc_Date", FentaRix.Global_Variables.DataBaseConnection.SqlConn);
						_SqlAdapter1.SelectCommand.CommandTimeout = 3;
						_SqlAdapter1.Fill(_Data);
					}
					catch { }
					if (_Data == null) _Data = new DataTable();
					if (_Data.Rows.Count == 0)
					{
						// Reached only when the retry also returns no row. If the retry succeeds,
						// the next line shows the reconnected toast instead.
						throw new Exception("网络可能差,请稍候再刷新数据");
					}
					((Activity)this.GenerIntT.context).RunOnUiThread(new Action(TRsReFresh));
				}
			}
			private void TsErrorSever()
			{
				try
				{
					Toast.MakeText(GenerIntT.context, "当前系统访问量较大,正在重新尝试连接..", ToastLength.Long).Show();
				}
				catch { }
			}
			private void TRsReFresh()
			{
				try
				{
					Toast.MakeText(GenerIntT.context, "系统已重新提交成功,请重新访问此模块..", ToastLength.Long).Show();
				}
				catch { }
			}

		}
	}
}
