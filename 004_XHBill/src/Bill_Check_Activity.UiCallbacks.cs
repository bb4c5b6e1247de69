/*
 * Holds the click handlers and completion callbacks of an activity that checks goods against a
 * bill. Buttons open related screens, switch the shared System_IsPDA flag after a server
 * reachability test, start background work and stop it through IsThreadGO, and show images or
 * confirmations. The save callbacks dismiss the shared UShowDialog, report the outcome, run three
 * SQLite statements on the master and detail tables, and then reset the detail and master input
 * controls. CheckAllGoods_Click creates UShowDialog before it hands ALL_Check_Goods to a
 * thread-pool task, so the later finishing callback dismisses that same dialog. The nested classes
 * hold process-wide permission defaults and the parameters of an AsyncTask-based goods lookup.
 */
namespace XH_Bill
{
	public partial class Bill_Check_Activity : global::Android.App.Activity
	{
		/// <summary>
		/// Passes BillName and Bill_XMLID to the bill-list screen under the same two extra keys
		/// that OpenOrderEdit_Click uses. Both screens are started with request code 88, so a
		/// result handler cannot tell them apart by the code alone.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenBillList_Click(object sender, global::System.EventArgs e)
		{
			global::Android.Content.Intent intent = new global::Android.Content.Intent(this, typeof(global::FentaRix.OrderEdit_Bill_ListActivity));
			global::Android.OS.Bundle bundle = new global::Android.OS.Bundle();
			bundle.PutString(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1310), this.BillName);
			bundle.PutString(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(19056), this.Bill_XMLID);
			intent.PutExtras(bundle);
			base.StartActivityForResult(intent, 88);
		}

		/// <summary>
		/// Starts the order-edit screen with the same extras and the same request code 88 as
		/// OpenBillList_Click, so both screens share one result path.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenOrderEdit_Click(object sender, global::System.EventArgs e)
		{
			global::Android.Content.Intent intent = new global::Android.Content.Intent(this, typeof(global::FentaRix.OrderEditActivity));
			global::Android.OS.Bundle bundle = new global::Android.OS.Bundle();
			bundle.PutString(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1310), this.BillName);
			bundle.PutString(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(19056), this.Bill_XMLID);
			intent.PutExtras(bundle);
			base.StartActivityForResult(intent, 88);
		}

		/// <summary>
		/// Switches System_IsPDA. Going from false to true needs no check: it only swaps one title
		/// substring for another. Going back to false first tests the server: the flag is cleared,
		/// the SQL IP and port are pinged, and the shared connection is closed and reopened. Any
		/// failure in the ping or the reopen sets the flag to true again, shows an error and leaves
		/// the title unchanged. The title view is refreshed on every path.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ToggleOfflineMode_Click(object sender, global::System.EventArgs e)
		{
			if (!global::FentaRix.Global_Variables.CommonVariable.System_IsPDA)
			{
				global::FentaRix.Global_Variables.CommonVariable.System_IsPDA = true;
				base.Title = base.Title.Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(8490), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(8498));
				this.Title_TextView.Text = base.Title;
				return;
			}
			// Set to true when the server cannot be reached or the connection cannot be reopened;
			// it decides at the end whether the switch stands or is undone.
			bool flag = false;
			global::FentaRix.Global_Variables.CommonVariable.System_IsPDA = false;
			if (global::FentaRix.Global_Variables.FunctionSet.Ping_IP(global::FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP, global::FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, false))
			{
				try
				{
					// Errors from Close are ignored, so a connection that was never open or is
					// already closed still reaches Open; only a failing Open counts as an error.
					try
					{
						global::FentaRix.Global_Variables.DataBaseConnection.SqlConn.Close();
					}
					catch
					{
					}
					global::FentaRix.Global_Variables.DataBaseConnection.SqlConn.Open();
				}
				catch
				{
					flag = true;
				}
			}
			else
			{
				flag = true;
			}
			// Success keeps System_IsPDA false and swaps the title substrings back the other way
			// from the first branch, which undoes that branch's change.
			if (!flag)
			{
				global::FentaRix.Global_Variables.CommonVariable.System_IsPDA = false;
				base.Title = base.Title.Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(8498), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(8490));
			}
			else
			{
				global::FentaRix.Global_Variables.CommonVariable.System_IsPDA = true;
				global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(19072), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(19100), "", true);
			}
			this.Title_TextView.Text = base.Title;
		}

		/// <summary>
		/// Handles a local save in the same way as OnSaveCompleted, except that SaveComplete is
		/// never called. The dialog is dismissed, the message is shown, three cleanup statements
		/// run, the last temporary bill entry is dropped, and then all input controls are cleared.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnSaveCompletedLocal()
		{
			try
			{
				this.UShowDialog.Dismiss();
			}
			catch
			{
			}
			global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(19172), "", "", true);
			// The three statements run in order inside one try. If, for example, the first one
			// throws, the other two and Bill_TemporaryDel_Last are skipped without any message,
			// but the controls below are still cleared.
			try
			{
				// Each statement is a shared prefix, then a table name, then a suffix. The master
				// table is used once, and the detail table twice with two different suffixes.
				global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.None, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12098) + this.M_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(20634), false, 60, false, true);
				global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.None, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12098) + this.D_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(20670), false, 60, false, true);
				global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.None, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12098) + this.D_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(20710), false, 60, false, true);
				if (this.Bill_Check_Event != null)
				{
					this.Bill_Check_Event.Bill_TemporaryDel_Last(this, this.BillName, false);
				}
			}
			catch
			{
			}
			// Detail values are cleared first, then the detail UI, then the master controls. The
			// same order is used in every reset in this class.
			this.Clear_D_CtrlListText_Value(false, 0);
			this.Clear_D_CtrlListText_UI(false, 0);
			this.Clear_M_CtrlListText(false);
		}

		/// <summary>
		/// Completion callback for a save. SaveComplete is called only while System_IsPDA is false.
		/// It receives this activity, M_Main_ID and the bill number text, which falls back to "" if
		/// reading the control throws. After that come the same message, cleanup statements and
		/// control reset as in OnSaveCompletedLocal.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnSaveCompleted()
		{
			try
			{
				this.UShowDialog.Dismiss();
			}
			catch
			{
			}
			if (!global::FentaRix.Global_Variables.CommonVariable.System_IsPDA)
			{
				string text = "";
				try
				{
					text = this.Ctrl_Bill_Number.ShowText;
				}
				catch
				{
				}
				// SaveComplete takes its arguments as a single object array in the order activity,
				// main ID, bill number.
				this.SaveComplete(new object[] { this, this.M_Main_ID, text });
			}
			global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(19172), "", "", true);
			try
			{
				global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.None, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12098) + this.M_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(20634), false, 60, false, true);
				global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.None, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12098) + this.D_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(20670), false, 60, false, true);
				global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.None, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12098) + this.D_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(20710), false, 60, false, true);
				if (this.Bill_Check_Event != null)
				{
					this.Bill_Check_Event.Bill_TemporaryDel_Last(this, this.BillName, false);
				}
			}
			catch
			{
			}
			this.Clear_D_CtrlListText_Value(false, 0);
			this.Clear_D_CtrlListText_UI(false, 0);
			this.Clear_M_CtrlListText(false);
		}

		/// <summary>
		/// Dismisses the progress dialog and reports the failure. BillName is passed as "" when it
		/// is null, so the message call never receives null for it.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnSaveFailed()
		{
			try
			{
				this.UShowDialog.Dismiss();
			}
			catch
			{
			}
			global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(19186), "", this.BillName ?? "", true);
		}

		/// <summary>
		/// Changes the text of the current progress dialog. If UShowDialog is null or already gone,
		/// the exception is swallowed and nothing changes.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void UpdateProgressMessage()
		{
			try
			{
				this.UShowDialog.SetMessage(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(19212));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Errors from dismissing are ignored, so the controls are cleared even when no dialog is
		/// showing.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DismissAndClearControls()
		{
			try
			{
				this.UShowDialog.Dismiss();
			}
			catch
			{
			}
			this.Clear_D_CtrlListText_Value(false, 0);
			this.Clear_D_CtrlListText_UI(false, 0);
			this.Clear_M_CtrlListText(false);
		}

		/// <summary>
		/// Calls Auto_Bill_Class.Auto_UpdateBill with this activity and true.
		/// RunAutoUpdateBillAgain makes exactly the same call.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RunAutoUpdateBill()
		{
			Auto_Bill_Class.Auto_UpdateBill(this, true);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RunAutoUpdateBillAgain()
		{
			Auto_Bill_Class.Auto_UpdateBill(this, true);
		}

		/// <summary>
		/// Checks UShowDialog for null explicitly, and also swallows any error from Dismiss, such
		/// as one raised by a dialog that is no longer attached.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DismissProgressDialog()
		{
			try
			{
				global::FentaRix.User_ProgressBarDialog ushowDialog = this.UShowDialog;
				if (ushowDialog != null)
				{
					ushowDialog.Dismiss();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Resets detail values, detail UI and master controls without touching any dialog.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ClearAllControls()
		{
			this.Clear_D_CtrlListText_Value(false, 0);
			this.Clear_D_CtrlListText_UI(false, 0);
			this.Clear_M_CtrlListText(false);
		}

		/// <summary>
		/// Same null-checked, error-swallowing dismissal as DismissProgressDialog.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DismissProgressDialogAfterLoad()
		{
			try
			{
				global::FentaRix.User_ProgressBarDialog ushowDialog = this.UShowDialog;
				if (ushowDialog != null)
				{
					ushowDialog.Dismiss();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Shows Image_D_Ctrl_Bmp in a dialog and does nothing when no bitmap is set. The close
		/// handler is created once, stored in the static Close_Handlers.ImageClose_Handler and
		/// reused on later clicks.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowGoodsImage_Click(object sender, global::System.EventArgs e)
		{
			try
			{
				if (this.Image_D_Ctrl_Bmp != null)
				{
					global::Android.Widget.ImageView imageView = new global::Android.Widget.ImageView(this);
					imageView.SetImageBitmap(this.Image_D_Ctrl_Bmp);
					global::FentaRix.User_Dialog user_Dialog = new global::FentaRix.User_Dialog(this, Resource.Style.MyDialog);
					user_Dialog.SetMessageView(imageView);
					user_Dialog.SetTitle(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(22096));
					user_Dialog.SetButton1(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2498), new global::System.EventHandler(Bill_Check_Activity.Close_Handlers.ImageClose_Handler = (Bill_Check_Activity.Close_Handlers.ImageClose_Handler ?? new global::System.EventHandler(Bill_Check_Activity.Close_Handlers.Instance.ImageClose_Click))));
					user_Dialog.Show();
					// The height is set only after the view has been handed to the dialog and
					// shown. A view created in code has no LayoutParameters until a parent assigns
					// them, so an earlier access could hit null and end up in the catch.
					imageView.LayoutParameters.Height = global::FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(600);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Calls AddGoodsList with this activity, false and true.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AddGoods_Click(object sender, global::System.EventArgs e)
		{
			this.AddGoodsList(this, false, true);
		}

		/// <summary>
		/// Starts a new goods entry. While a row is selected, the user must first confirm in a
		/// dialog: the keep button uses a cached static handler, and the other button runs
		/// ConfirmClearRow_Click. With no selected row, the same reset runs at once.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NewGoods_Click(object sender, global::System.EventArgs e)
		{
			if (this.SelectRow != null)
			{
				global::FentaRix.User_Dialog user_Dialog = new global::FentaRix.User_Dialog(this, global::FentaRix.Resource.Style.MyDialog);
				user_Dialog.SetTitle(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2472));
				user_Dialog.SetMessage(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(22112));
				user_Dialog.SetButton1(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6424), new global::System.EventHandler(Bill_Check_Activity.Close_Handlers.KeepRow_Handler = (Bill_Check_Activity.Close_Handlers.KeepRow_Handler ?? new global::System.EventHandler(Bill_Check_Activity.Close_Handlers.Instance.KeepRow_Click))));
				user_Dialog.SetButton2(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6418), new global::System.EventHandler(this.ConfirmClearRow_Click));
				user_Dialog.Show();
			}
			else
			{
				this.Clear_D_CtrlListText_Value(false, 0);
				this.Clear_D_CtrlListText_UI(false, 0);
				if (this.SelectRow != null)
				{
					this.SelectRow = null;
				}
				// When a barcode control exists, its EditText is made focusable again and given
				// focus, so the next scan or keystroke goes into it.
				if (this.Ctrl_D_BarCode != null)
				{
					((global::Android.Widget.EditText)this.Ctrl_D_BarCode.CtrlName).Focusable = true;
					((global::Android.Widget.EditText)this.Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
					((global::Android.Widget.EditText)this.Ctrl_D_BarCode.CtrlName).RequestFocus();
				}
			}
		}

		/// <summary>
		/// Clears the detail values and UI, drops the selected row and returns focus to the barcode
		/// editor. The master controls are left as they are.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ConfirmClearRow_Click(object sender, global::System.EventArgs e)
		{
			this.Clear_D_CtrlListText_Value(false, 0);
			this.Clear_D_CtrlListText_UI(false, 0);
			if (this.SelectRow != null)
			{
				this.SelectRow = null;
			}
			if (this.Ctrl_D_BarCode != null)
			{
				((global::Android.Widget.EditText)this.Ctrl_D_BarCode.CtrlName).Focusable = true;
				((global::Android.Widget.EditText)this.Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
				((global::Android.Widget.EditText)this.Ctrl_D_BarCode.CtrlName).RequestFocus();
			}
		}

		/// <summary>
		/// Clearing IsThreadGO is the only effect. The click does not wait for any running work to
		/// end.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void StopThread_Click(object sender, global::System.EventArgs e)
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
		/// Same as StopThread_Click: it only sets IsThreadGO to false.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void StopLoading_Click(object sender, global::System.EventArgs e)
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
		/// Copies the scanned value into the barcode box. It is not wrapped in try, so a null
		/// BarCodeReturnValue throws to the caller.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowScannedBarcode()
		{
			this.EText_Barcode.Text = this.BarCodeReturnValue.BarCodeValue;
		}

		/// <summary>
		/// Plays the error sound, vibrates and shows a message, in that order. If an earlier step
		/// throws, the later steps are skipped and no error escapes.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AlertBarcodeNotFound()
		{
			try
			{
				global::FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13190));
				global::FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
				global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(20930), "", "", true);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Error sound and vibration. Any exception is swallowed.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PlayErrorAlert1()
		{
			try
			{
				global::FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13190));
				global::FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Same as PlayErrorAlert1: the sound and vibration with exceptions swallowed.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PlayErrorAlert2()
		{
			try
			{
				global::FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13190));
				global::FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes the detail row count and the quantity sum to GoodsNumTextView. A second sum is
		/// added, whose column name is read from M_SqlRow, unless a price control exists and its
		/// data-row flag converts to false. If any lookup or conversion throws, the text keeps its
		/// previous value.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void UpdateGoodsSummary()
		{
			try
			{
				bool flag = true;
				if (this.Ctrl_D_Price != null && !global::System.Convert.ToBoolean(this.Ctrl_D_Price.Ctrl_DataRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10608)]))
				{
					flag = false;
				}
				if (flag)
				{
					this.GoodsNumTextView.Text = this.D_DataTable.Rows.Count.ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + this.GoodsSumValue(this.D_Qty_ColumnName, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6056)) + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + this.GoodsSumValue(this.M_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2186)].ToString(), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6068));
				}
				else
				{
					// Without the price part the text has two parts, the row count and the
					// quantity sum, joined by the same separator string.
					this.GoodsNumTextView.Text = this.D_DataTable.Rows.Count.ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + this.GoodsSumValue(this.D_Qty_ColumnName, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6056));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Same as StopThread_Click: it only sets IsThreadGO to false.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void StopChecking_Click(object sender, global::System.EventArgs e)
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
		/// Error sound and vibration with no try. Unlike PlayErrorAlert1 and PlayErrorAlert2, any
		/// exception reaches the caller; PlayErrorAlert4 and PlayErrorAlert5 behave the same way.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PlayErrorAlert3()
		{
			global::FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13190));
			global::FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PlayErrorAlert4()
		{
			global::FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13190));
			global::FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PlayErrorAlert5()
		{
			global::FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13190));
			global::FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
		}

		/// <summary>
		/// Finish ends this activity, and control returns to the screen that started it.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Close_Click(object sender, global::System.EventArgs e)
		{
			this.Finish();
		}

		/// <summary>
		/// Starts checking all goods. It sets both mode flags, then replaces UShowDialog with a new
		/// progress dialog that has no button, and whose message includes the source row count.
		/// Only after that does it queue RunCheckAllGoods on the thread pool, so the work starts
		/// while the dialog is already the current UShowDialog.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void CheckAllGoods_Click(object sender, global::System.EventArgs e)
		{
			try
			{
				this.Is_FastBarcode = true;
				this.Is_CheckAllGoods = true;
				this.UShowDialog = new global::FentaRix.User_ProgressBarDialog(this, Resource.Style.MyDialog, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2498), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(22134) + this.D_DataTable_Source.Rows.Count.ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556));
				this.UShowDialog.IsShowBtn = false;
				this.UShowDialog.Show();
				global::System.Threading.Tasks.Task.Factory.StartNew(new global::System.Action(this.RunCheckAllGoods));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread, not the UI thread, because CheckAllGoods_Click starts it
		/// through Task.Factory.StartNew.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RunCheckAllGoods()
		{
			this.ALL_Check_Goods(this);
		}

		/// <summary>
		/// Ends a check-all run. It dismisses the dialog, clears the detail controls, rebuilds the
		/// summary text with both sums and resets Current_BarCode to "". Unlike UpdateGoodsSummary,
		/// it always adds the second sum, without checking the price control.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnCheckAllGoodsFinished()
		{
			try
			{
				try
				{
					this.UShowDialog.Dismiss();
				}
				catch
				{
				}
				this.Clear_D_CtrlListText_Value(false, 0);
				this.Clear_D_CtrlListText_UI(false, 0);
				this.GoodsNumTextView.Text = this.D_DataTable.Rows.Count.ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + this.GoodsSumValue(this.D_Qty_ColumnName, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6056)) + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + this.GoodsSumValue(this.M_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2186)].ToString(), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6068));
				this.Current_BarCode = "";
			}
			catch
			{
			}
		}

		/// <summary>
		/// Calls FastBarcode_Add with this activity.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RunFastBarcodeAdd()
		{
			this.FastBarcode_Add(this);
		}

		/// <summary>
		/// Removes the first entry of the barcode list and notifies the adapter so the list
		/// redraws. The adapter must be a ComboxItemAdapter that holds at least one item; no
		/// exception is caught here.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RemoveFirstBarcodeItem()
		{
			global::FentaRix.ComboxItemAdapter comboxItemAdapter = (global::FentaRix.ComboxItemAdapter)this.List_Barcode.Adapter;
			comboxItemAdapter.ListItem.RemoveAt(0);
			comboxItemAdapter.NotifyDataSetChanged();
		}

		protected partial class User_Privilege
		{
			/// <summary>
			/// All fields are static, so the values are shared by every instance for as long as the
			/// process runs, and the constructor sets nothing.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public User_Privilege()
			{
			}

			public static bool IsBarCodeOnly = false;

			public static bool IsBarCodes_Select = false;

			public static bool IsPriceReadOnly = false;

			/// <summary>
			/// Unlike its neighbours, this permission and IsBill_AddNew, IsBill_Change and IsPrint
			/// start as true.
			/// </summary>
			public static bool IsPriceSelect = true;

			public static bool IsNumberReadOnly = false;

			public static bool IsBill_AddNew = true;

			public static bool IsBill_Change = true;

			public static bool IsBill_Check = false;

			public static bool IsPrint = true;

			public static bool IsNotShowPrice = false;

			/// <summary>
			/// Starts empty; it is the only permission held as a string rather than a flag.
			/// </summary>
			public static string ShowStockList = "";
		}

		public partial class SelectGoods_Int_Task : global::Android.OS.AsyncTask<string, int, int>
		{
			/// <summary>
			/// Casts the context to the owning activity. Any other context throws
			/// InvalidCastException to the caller. Both flags keep their default of false, so
			/// OnPreExecute shows no dialog.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public SelectGoods_Int_Task(global::Android.Content.Context _context)
			{
				this.context = (global::XH_Bill.Bill_Check_Activity)_context;
			}

			/// <summary>
			/// Same cast as the shorter constructor, but a failure is swallowed. In that case
			/// context stays null and both flags stay false.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public SelectGoods_Int_Task(global::Android.Content.Context _context, bool IsWait_Ctrl, bool IsCancelTask)
			{
				try
				{
					this.context = (global::XH_Bill.Bill_Check_Activity)_context;
					this.isWaitCtrl = IsWait_Ctrl;
					this.isCancelTask = IsCancelTask;
				}
				catch
				{
				}
			}

			/// <summary>
			/// AsyncTask runs this on the UI thread before the background work. It resets ErrorStr,
			/// and only when isWaitCtrl is set does it show a non-cancelable waiting dialog. A
			/// cancel button is added only when isCancelTask is also set. Errors are stored in
			/// ErrorStr rather than thrown.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected override void OnPreExecute()
			{
				base.OnPreExecute();
				try
				{
					this.ErrorStr = "";
					if (this.isWaitCtrl)
					{
						this.U_ProgressBarDialog = new global::FentaRix.User_ProgressBarDialog(this.context, global::FentaRix.Resource.Style.MyDialog);
						this.U_ProgressBarDialog.SetTitle(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2472));
						this.U_ProgressBarDialog.SetMessage(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(15506));
						if (this.isCancelTask)
						{
							this.U_ProgressBarDialog.SetButton(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2498), new global::System.EventHandler(this.WaitDialog_Cancel_Click));
						}
						this.U_ProgressBarDialog.SetCancelable(false);
						this.U_ProgressBarDialog.Show();
					}
				}
				catch (global::System.Exception ex)
				{
					this.ErrorStr = ex.Message;
				}
			}

			public global::XH_Bill.Bill_Check_Activity context;

			public global::FentaRix.User_ProgressBarDialog U_ProgressBarDialog;

			/// <summary>
			/// Set only by the three-argument constructor; when true, OnPreExecute shows
			/// U_ProgressBarDialog.
			/// </summary>
			private bool isWaitCtrl = false;

			public bool IsStop = false;

			/// <summary>
			/// Adds the cancel button only when isWaitCtrl is also true, because the button is
			/// attached to the waiting dialog.
			/// </summary>
			private bool isCancelTask = false;

			public bool IsSelectBarCode = true;

			public string Select_BarCodeValue = "";

			public global::System.Data.DataTable S_BarCode_Table;

			public string Select_GoodsID = "";

			public string Select_GoodsNumber = "";

			public string Select_StoreID = "";

			public string Select_BathNo = "";

			public string Select_UnitID = "";

			/// <summary>
			/// Holds the message of the last exception from OnPreExecute, or "" when it succeeded.
			/// </summary>
			public string ErrorStr = "";
		}
	}
}
