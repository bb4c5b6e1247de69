/*
 * Handles the bill screen's button clicks and the small callbacks used around background bill
 * work. Long operations such as saving or adding a bill show a progress dialog stored in the
 * shared field UShowDialog, then run their work on a Task; separate methods dismiss, reword or
 * follow up on that same dialog, and each wraps the dialog call in a try block so a missing or
 * already closed dialog cannot crash the screen. The network mode is the process-wide flag
 * CommonVariable.System_IsPDA, which the mode switch flips and which blocks auditing while it is
 * set. Three paths combine the same clean-up steps: delete temporary detail rows whose M_ID is -1,
 * let the optional User_Change object drop its own temporary data, and open a fresh bill through
 * Enter_NewOrderBill.
 */
using System;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
	public partial class Bill_Activity : Activity
	{
		/// <summary>
		/// Audits the current bill only after three guards pass in order: the user holds audit
		/// rights, the app is not in PDA mode, and a bill is selected (M_Main_ID not empty and
		/// IsCheck_IsPDA false). The first failing guard shows its message and stops.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Bill_Check_Click(object sender, EventArgs e)
		{
			try
			{
				if (!Bill_Activity.User_Privilege.IsBill_Check)
				{
					FunctionSet.MessgeError(this, null, "你没有单据审核权限", "", "", true);
				}
				else if (CommonVariable.System_IsPDA)
				{
					FunctionSet.MessgeError(this, null, "PDA无法审核单据", "", "", true);
				}
				else if (this.M_Main_ID == "" || this.IsCheck_IsPDA)
				{
					FunctionSet.MessgeError(this, null, "请选择要审核的单据", "", "", true);
				}
				else
				{
					// Bill_Check fills str through its ref parameter, but the returned text is not
					// read here.
					string str = "";
					User_ChangeClass.Bill_Check(this, this.BillName, this.M_TableName, this.D_TableName, this.Bill_TypeID, this.M_Main_ID, false, ref str);
				}
			}
			catch (Exception ex)
			{
				// Errors are reported with the bill name plus a method tag so the log shows which
				// screen failed.
				FunctionSet.MessgeError(this, ex, "", "", this.BillName + "-Bill_Check", true);
			}
		}

		/// <summary>
		/// Asks before importing unfinished data. SetCancelable(false) means the dialog can only
		/// close through one of its two buttons, and only the confirm button does any work.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Import_Not_Completed_Click(object sender, EventArgs e)
		{
			User_Dialog user_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
			user_Dialog.SetTitle("消息提示");
			user_Dialog.SetMessage("要导入未完成的数据吗？");
			user_Dialog.SetButton2("确定", new EventHandler(this.Import_Not_Completed_Confirm));
			user_Dialog.SetButton1("取消", delegate
			{
			});
			user_Dialog.SetCancelable(false);
			user_Dialog.Show();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Import_Not_Completed_Confirm(object sender, EventArgs e)
		{
			try
			{
				// Any exception from the import is caught below and shown with a tag, so a failed
				// import leaves the screen open.
				this.Import_incomplete_data(this);
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(this, ex, "", "", this.BillName + "-SetImport_Not_Completed_Click", true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Toggle_SoftInput_Click(object sender, EventArgs e)
		{
			// ShowFlags.Forced toggles the keyboard even when no field has requested it; any
			// failure is ignored.
			try
			{
				((InputMethodManager)base.GetSystemService("input_method")).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Passes the bill name and XML id so the list screen can load the matching bill type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Open_Bill_List_Click(object sender, EventArgs e)
		{
			Intent intent = new Intent(this, typeof(OrderEdit_Bill_ListActivity));
			Bundle bundle = new Bundle();
			bundle.PutString("BillName", this.BillName);
			bundle.PutString("Bill_XMLID", this.Bill_XMLID);
			intent.PutExtras(bundle);
			// Both this screen and the order editor are opened with request code 88, so a result
			// handler sees the same code for either.
			base.StartActivityForResult(intent, 88);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Open_Order_Edit_Click(object sender, EventArgs e)
		{
			Intent intent = new Intent(this, typeof(OrderEditActivity));
			Bundle bundle = new Bundle();
			bundle.PutString("BillName", this.BillName);
			bundle.PutString("Bill_XMLID", this.Bill_XMLID);
			intent.PutExtras(bundle);
			base.StartActivityForResult(intent, 88);
		}

		/// <summary>
		/// Switching to PDA mode needs no checks and returns at once. Switching back needs the SQL
		/// server to answer a ping and the shared connection to reopen; if either fails, flag is
		/// set and the app stays in PDA mode with a network warning.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Switch_PDA_Click(object sender, EventArgs e)
		{
			if (!CommonVariable.System_IsPDA)
			{
				CommonVariable.System_IsPDA = true;
				// Replace only changes the title when it contains the mode text; otherwise the
				// title stays as it was.
				this.Title = this.Title.Replace("PC版", "PDA版");
				this.Txt_Title.Text = this.Title;
				return;
			}
			bool flag = false;
			CommonVariable.System_IsPDA = false;
			if (FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false))
			{
				try
				{
					try
					{
						// The close is attempted on its own so that an error while closing, for
						// example on a connection that is not open, does not stop the reopen.
						DataBaseConnection.SqlConn.Close();
					}
					catch
					{
					}
					DataBaseConnection.SqlConn.Open();
				}
				catch
				{
					// Only a failed Open sets flag, because a failed Close is swallowed by the
					// inner catch.
					flag = true;
				}
			}
			else
			{
				flag = true;
			}
			if (!flag)
			{
				CommonVariable.System_IsPDA = false;
				this.Title = this.Title.Replace("PDA版", "PC版");
			}
			else
			{
				CommonVariable.System_IsPDA = true;
				FunctionSet.MessgeError(this, null, "提醒您", "请检查您的网络。", "", true);
			}
			// Runs for both outcomes so the visible title matches this.Title.
			this.Txt_Title.Text = this.Title;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Auto_Order_Click(object sender, EventArgs e)
		{
			this.Auto_IntOrder();
			// Clears the row-editing state after the automatic order has been built.
			this.IsChangeGoodsRowIng = false;
		}

		/// <summary>
		/// If the auto-update thread is running, it is asked to stop and one update pass runs
		/// first. If it is still running after that, saving is not started; the user gets a wait
		/// dialog instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Save_Click(object sender, EventArgs e)
		{
			if (Auto_Bill_Class.AutoThread_IsRun != 0)
			{
				Auto_Bill_Class.AutoThread_IsStop = true;
				Auto_Bill_Class.Auto_UpdateBill(this, false);
			}
			if (Auto_Bill_Class.AutoThread_IsRun != 0)
			{
				base.RunOnUiThread(new Action(this.Show_Saving_Dialog));
				return;
			}
			// The progress dialog is shown before the Task starts, so it is already visible while
			// Save_NewOrder runs.
			this.UShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog, "提示信息", "正在保存中，请稍后......");
			this.UShowDialog.IsShowBtn = false;
			this.UShowDialog.Show();
			// Save_NewOrder_Run runs on a thread-pool thread, not the UI thread.
			Task.Factory.StartNew(new Action(this.Save_NewOrder_Run));
		}

		/// <summary>
		/// Offers the choice to keep waiting while the auto-update thread is still busy with the
		/// save.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Show_Saving_Dialog()
		{
			try
			{
				User_Dialog user_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
				user_Dialog.SetMessage("保存中，请稍后确认是否保存成功？！");
				user_Dialog.SetButton2("继续等待", delegate(object sender, EventArgs e)
				{
				});
				user_Dialog.SetButton1("退出程序", delegate(object sender, EventArgs e)
				{
					((Activity)sender).Finish();
				});
				user_Dialog.Show();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Wraps Save_NewOrder as a parameterless Action so it can be handed to
		/// Task.Factory.StartNew.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Save_NewOrder_Run()
		{
			this.Save_NewOrder(this);
		}

		/// <summary>
		/// Uses the same pattern as saving: the shared progress dialog first, then Bill_Add on a
		/// background Task.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Bill_Add_Click(object sender, EventArgs e)
		{
			this.UShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog, "提示信息", "正在管理单据中，请稍后......");
			this.UShowDialog.IsShowBtn = false;
			this.UShowDialog.Show();
			Task.Factory.StartNew(new Action(this.Bill_Add_Run));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Bill_Add_Run()
		{
			this.Bill_Add(this);
		}

		/// <summary>
		/// Clears the temporary detail rows, then opens a new bill. The order is the reverse of
		/// Clear_After_Online, which opens the new bill first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Clear_Temporary_Click(object sender, EventArgs e)
		{
			// Two deletes cover M_ID stored as the integer -1 or the text '-1', because SQLite
			// comparisons depend on the stored type and the column affinity.
			FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Default, string.Concat(new object[]
			{
				"DELETE FROM ",
				this.D_TableName_CE,
				" WHERE M_ID=-1"
			}), false, 60, false, true);
			FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Default, string.Concat(new object[]
			{
				"DELETE FROM ",
				this.D_TableName_CE,
				" WHERE M_ID='-1'"
			}), false, 60, false, true);
			// User_Change is optional, so its own temporary cleanup runs only when it is present.
			if (this.User_Change != null)
			{
				this.User_Change.Bill_TemporaryDel_Last(this, this.BillName, true);
			}
			// Runs even when User_Change is null, so the screen always ends on a fresh bill.
			this.Enter_NewOrderBill();
		}

		/// <summary>
		/// A bill-number field with InputType Null is read-only; the first tap makes it editable
		/// text with a visible cursor. Later taps find ClassText and change nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Bill_Number_Click(object sender, EventArgs e)
		{
			try
			{
				if (((EditText)this.Ctrl_Bill_Number.CtrlName).InputType == InputTypes.Null)
				{
					((EditText)this.Ctrl_Bill_Number.CtrlName).SetCursorVisible(true);
					((EditText)this.Ctrl_Bill_Number.CtrlName).InputType = InputTypes.ClassText;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// UShowDialog is not null-checked here; a null or already closed dialog throws, and the
		/// empty catch absorbs it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Dismiss_Dialog()
		{
			try
			{
				this.UShowDialog.Dismiss();
			}
			catch
			{
			}
		}

		/// <summary>
		/// flag starts true, so if ChangeOnline_Last_IsClear throws before it sets flag, the
		/// clean-up still runs. Only an explicit false keeps the current bill.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Clear_After_Online()
		{
			bool flag = true;
			try
			{
				User_ChangeClass.ChangeOnline_Last_IsClear(this, this.BillName, ref flag);
			}
			catch
			{
			}
			if (flag)
			{
				this.Enter_NewOrderBill();
				FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default, string.Concat(new object[]
				{
					"DELETE FROM ",
					this.D_TableName_CE,
					" WHERE M_ID=-1"
				}), false, 60, false, true);
				FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default, string.Concat(new object[]
				{
					"DELETE FROM ",
					this.D_TableName_CE,
					" WHERE M_ID='-1'"
				}), false, 60, false, true);
				if (this.User_Change != null)
				{
					// Passes false where Clear_Temporary_Click passes true to the same call.
					this.User_Change.Bill_TemporaryDel_Last(this, this.BillName, false);
				}
			}
		}

		/// <summary>
		/// Closes the progress dialog, reports the network failure, then uses the same
		/// keep-or-clear decision as Clear_After_Online.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Network_Failed()
		{
			try
			{
				this.UShowDialog.Dismiss();
			}
			catch
			{
			}
			FunctionSet.MessgeError(this, null, "网络连接失败。", "", "", true);
			bool flag = true;
			try
			{
				User_ChangeClass.ChangeOnline_Last_IsClear(this, this.BillName, ref flag);
			}
			catch
			{
			}
			if (flag)
			{
				this.Enter_NewOrderBill();
				FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default, string.Concat(new object[]
				{
					"DELETE FROM ",
					this.D_TableName_CE,
					" WHERE M_ID=-1"
				}), false, 60, false, true);
				FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default, string.Concat(new object[]
				{
					"DELETE FROM ",
					this.D_TableName_CE,
					" WHERE M_ID='-1'"
				}), false, 60, false, true);
				if (this.User_Change != null)
				{
					this.User_Change.Bill_TemporaryDel_Last(this, this.BillName, false);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Bill_ID_Error()
		{
			try
			{
				this.UShowDialog.Dismiss();
			}
			catch
			{
			}
			// The bill name is passed as the tag, with an empty string when it is null.
			FunctionSet.MessgeError(this, null, "单据ID获取错误！", "", this.BillName ?? "", true);
		}

		/// <summary>
		/// Rewords the open progress dialog while it is still showing instead of opening a second
		/// one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Show_Clearing_Message()
		{
			try
			{
				this.UShowDialog.SetMessage("正在清空数据......");
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Dismiss_And_New_Bill()
		{
			try
			{
				this.UShowDialog.Dismiss();
			}
			catch
			{
			}
			this.Enter_NewOrderBill();
		}

		/// <summary>
		/// Start and Restart make the same call with true, while Save_Click passes false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Auto_UpdateBill_Start()
		{
			Auto_Bill_Class.Auto_UpdateBill(this, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Auto_UpdateBill_Restart()
		{
			Auto_Bill_Class.Auto_UpdateBill(this, true);
		}

		/// <summary>
		/// Unlike Dismiss_Dialog, this checks for null first, so calling it before any dialog
		/// exists does nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Dismiss_Dialog_IfShown()
		{
			try
			{
				if (this.UShowDialog != null)
				{
					this.UShowDialog.Dismiss();
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Enter_NewOrderBill_Run()
		{
			this.Enter_NewOrderBill();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Close_Progress_Dialog()
		{
			try
			{
				if (this.UShowDialog != null)
				{
					this.UShowDialog.Dismiss();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Does nothing when no goods image is loaded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Show_Goods_Image_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.Image_D_Ctrl_Bmp != null)
				{
					ImageView imageView = new ImageView(this);
					imageView.SetImageBitmap(this.Image_D_Ctrl_Bmp);
					User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
					user_Dialog.SetMessageView(imageView);
					user_Dialog.SetTitle("商品图片");
					user_Dialog.SetButton1("确定", delegate
					{
					});
					user_Dialog.Show();
					// LayoutParameters is only non-null once the view has a parent, so the height
					// is set after Show. If it is still null, the exception is swallowed and the
					// dialog keeps its default size.
					imageView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Add_Goods_Click(object sender, EventArgs e)
		{
			// The arguments null, -1, true and "" are the values this call uses for a goods entry
			// started from the button.
			this.AddGoodsList(this, null, -1, true, "");
		}

		/// <summary>
		/// With a row selected, the user must confirm first, and only the clear button runs
		/// Clear_Goods_Confirm. With no row selected, the fields are cleared at once using the same
		/// steps.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Clear_Goods_Click(object sender, EventArgs e)
		{
			if (this.SelectRow != null)
			{
				User_Dialog user_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
				user_Dialog.SetTitle("提示信息");
				user_Dialog.SetMessage("可选择重置或清空数据。");
				user_Dialog.SetButton1("重置", delegate
				{
				});
				user_Dialog.SetButton2("清空", new EventHandler(this.Clear_Goods_Confirm));
				user_Dialog.Show();
				return;
			}
			// Values are cleared before the UI so that the controls are redrawn from the emptied
			// values.
			this.Clear_D_CtrlListText_Value(false, 0);
			this.Clear_D_CtrlListText_UI(false, 0);
			if (this.SelectRow != null)
			{
				this.SelectRow = null;
			}
			// Focus goes back to the barcode field so the next scan or entry lands there.
			if (this.Ctrl_D_BarCode != null)
			{
				this.Ctrl_D_BarCode.CtrlName.Focusable = true;
				this.Ctrl_D_BarCode.CtrlName.FocusableInTouchMode = true;
				this.Ctrl_D_BarCode.CtrlName.RequestFocus();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Clear_Goods_Confirm(object sender, EventArgs e)
		{
			this.Clear_D_CtrlListText_Value(false, 0);
			this.Clear_D_CtrlListText_UI(false, 0);
			if (this.SelectRow != null)
			{
				this.SelectRow = null;
			}
			if (this.Ctrl_D_BarCode != null)
			{
				this.Ctrl_D_BarCode.CtrlName.Focusable = true;
				this.Ctrl_D_BarCode.CtrlName.FocusableInTouchMode = true;
				this.Ctrl_D_BarCode.CtrlName.RequestFocus();
			}
		}

		/// <summary>
		/// Only sets IsThreadGO to false and does not wait for any thread; the three Stop_Thread
		/// handlers below do exactly the same.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Stop_Thread_Click(object sender, EventArgs e)
		{
			try
			{
				try
				{
					this.IsThreadGO = false;
				}
				catch
				{
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Stop_Thread_Cancel(object sender, EventArgs e)
		{
			try
			{
				try
				{
					this.IsThreadGO = false;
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
		/// Writes the footer summary. When the price field exists but its AC_ShowIn setting is
		/// false, the amount is left out. With 3 detail rows the text starts "3 sku". A null or
		/// unconvertible AC_ShowIn throws, and the catch leaves the old text in place.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Update_Goods_Count()
		{
			try
			{
				bool flag = true;
				// A null Ctrl_D_Price leaves flag true, so the amount is shown.
				if (this.Ctrl_D_Price != null && !Convert.ToBoolean(this.Ctrl_D_Price.Ctrl_DataRow["AC_ShowIn"]))
				{
					flag = false;
				}
				if (flag)
				{
					this.GoodsNumTextView.Text = this.D_DataTable.Rows.Count.ToString() +" sku，数量" + this.GoodsSumValue(this.D_Qty_ColumnName, "解除隐藏列") + "，金额" + this.GoodsSumValue(this.M_SqlRow["TotalMoney"].ToString(), "解除隐藏列");
				}
				else
				{
					this.GoodsNumTextView.Text = this.D_DataTable.Rows.Count.ToString() + " sku，数量" + this.GoodsSumValue(this.D_Qty_ColumnName, "解除隐藏列");
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Stop_Thread_Dismiss(object sender, EventArgs e)
		{
			try
			{
				try
				{
					this.IsThreadGO = false;
				}
				catch
				{
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Stop_Thread_Close(object sender, EventArgs e)
		{
			try
			{
				try
				{
					this.IsThreadGO = false;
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
		/// Plays the warning sound, then vibrates the device.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Play_Warning()
		{
			FunctionSet.Play_Error_Sound(this, "warn_sound");
			FunctionSet.Start_Vibration(this);
		}
	}
}
