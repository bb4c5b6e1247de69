/*
 * Handles the Enter key in this bill-check activity's edit boxes and barcode field, and starts
 * background lookups behind a modal progress dialog. EditText_KeyUpEvent finds which header or
 * detail control raised the key and hands it to the overridable EditText_EnterEvent.
 * BarCode_KeyUpEvent checks the bill number and duplicates, clears the detail controls, hides the
 * keyboard, then starts a lookup task, which billCheckHandler can veto when it is set.
 * Select_BarCode and Select_GoodsID start similar tasks through closure objects that carry the
 * activity and context.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Android.InputMethodServices;
using Android.Views.InputMethods;
using FentaRix;

namespace XH_Bill_SN
{
	/// <summary>
	/// 验单引用
	/// </summary>
	public partial class Bill_SN_Check_Activity : Activity
	{
		//单头或单身编辑框【回车】事件[应用场景：触发相关文本框的返回事件，检测输入合法性]
		private bool EditText_KeyUpEvent(View v, KeyEvent e)
		{
			try
			{
				// A null KeyEvent counts as Enter, so callers can pass null to force the Enter
				// handling.
				if ((e?.KeyCode ?? Keycode.Enter) == Keycode.Enter)
				{
					bool IsM = false;
					CtrlMessage CurrentCtrl = null;
					// Header controls are searched first, and IsM is true only for a match there;
					// if neither list matches, CurrentCtrl is still passed on as null with IsM
					// false.
					foreach (CtrlMessage item in M_CtrlList)
					{
						if (item.CtrlName == v)
						{
							CurrentCtrl = item;
							IsM = true;
							break;
						}
					}
					if (!IsM)
					{
						foreach (CtrlMessage item in D_CtrlList)
						{
							if (item.CtrlName == v)
							{
								CurrentCtrl = item;
								IsM = false;
								break;
							}
						}
					}
					// The subclass result is returned as is; any exception on this path ends in
					// false.
					return EditText_EnterEvent(this, v, e, CurrentCtrl, IsM);
				}
			}
			catch
			{ }
			return false;
		}

		/// <summary>
		/// The base version ignores its arguments and returns false, so Enter in these boxes does
		/// nothing unless a subclass overrides it.
		/// </summary>
		public virtual bool EditText_EnterEvent(Context context, View v, KeyEvent e, CtrlMessage CurrentCtrl, bool IsM)
		{
			return false;
		}

		/// <summary>
		/// 调用条码扫描枪
		/// </summary>
		/// <param name="context"></param>
		public void Select_BarCode(Context context)
		{
			// The closure holds the activity and context so the background task started below can
			// reach them.
			BarCodeClosure closure = new BarCodeClosure();
			closure.Activity = this;
			closure.context = context;
			try
			{
				// In fast-barcode mode no dialog is shown, but the lookup task still starts.
				if (!Is_FastBarcode)
				{
					progressDialog = new User_ProgressBarDialog(closure.context, Resource.Style.MyDialog);
					IsGridReady = true;
					progressDialog.SetTitle("提示");
					progressDialog.SetMessage("正在查找数据，请稍等...");
					progressDialog.SetButton("取消", new EventHandler(ResetScanFlagOnClose));
					progressDialog.SetCancelable(false);
					progressDialog.Show();
				}
				// The string the task returns is not awaited or read here.
				Task.Factory.StartNew<string>(new Func<string>(closure.GetGoodsSelectMessage));
			}
			catch
			{ }
		}

		/// <summary>
		/// 调用GoodsID选择方式（也可以直接替换GoodsID)
		/// </summary>
		/// <param name="GoodsID"></param>
		public void Select_GoodsID(Context context, string GoodsID = "", string GoodsName = "")
		{
			GoodsClosure closure = new GoodsClosure();
			closure.Activity = this;
			closure.context = context;
			try
			{
				// The empty-string defaults leave the goods control unchanged, and both updates
				// are skipped when Ctrl_D_GoodsName is null.
				if (GoodsID != "" && Ctrl_D_GoodsName != null)
				{
					Ctrl_D_GoodsName.ReturnID = GoodsID;
				}
				if (GoodsName != "" && Ctrl_D_GoodsName != null)
				{
					Ctrl_D_GoodsName.ShowText = GoodsName;
				}
				progressDialog = new User_ProgressBarDialog(closure.context, Resource.Style.MyDialog);
				IsGridReady = true;
				progressDialog.SetTitle("提示");
				progressDialog.SetMessage("正在查找数据，请稍等...");
				progressDialog.SetButton("取消", new EventHandler(ResetScanFlagOnCancel));
				progressDialog.SetCancelable(false);
				progressDialog.Show();
				Task.Factory.StartNew<string>(new Func<string>(closure.GetNoBarcodeSelectMessage));
			}
			catch
			{ }
		}

		/// <summary>
		/// 条码中输入框【回车】事件
		/// </summary>
		/// <param name="v"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		public bool BarCode_KeyUpEvent(Android.Views.View v, KeyEvent e)
		{
			// Every Enter press returns true, including early exits and caught errors; other keys
			// return false.
			if ((e?.KeyCode ?? Keycode.Enter) == Keycode.Enter)
			{
				try
				{
					// The bill number is only required when its control exists; a null control
					// skips this check.
					if (Ctrl_Bill_Number != null && Ctrl_Bill_Number.ShowText == "")
					{
						FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "请先选择单头的单号", "", "", true);
						EText_Barcode.SetSelectAllOnFocus(true);
						return true;
					}

					// Selection and detail controls are reset before each scan so that the
					// previous scan's values do not carry over.
					SelectRow = null;
					Clear_D_CtrlListText_Value(false, 1);
					Clear_D_CtrlListText_UI(false, 1);
					barCodeMessage = null;
					// Empty or whitespace-only input stops after the reset and starts no lookup.
					if (EText_Barcode.Text.Trim() != "")
					{
						currentBarcode = EText_Barcode.Text.Trim();

						//仅存在条码
						if (User_Privilege.IsBarCodeOnly)
						{
							// Duplicates are rejected only in barcode-only mode, for example when
							// the same code is scanned twice.
							if (scannedBarcodes.Contains(currentBarcode))
							{
								FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "存在重复条码", "", "", true);
								EText_Barcode.SetSelectAllOnFocus(true);
								return true;
							}
						}

						//关闭软键盘
						InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
						inputMethodManager.HideSoftInputFromWindow(EText_Barcode.WindowToken, HideSoftInputFlags.None);
						inputMethodManager.Dispose();
						if (billCheckHandler != null)
						{
							string ReturnMessage = "";
							//处理内置条码规则
							if (billCheckHandler.Select_BarCode_Before(this, true, EText_Barcode.Text, ref ReturnMessage))
							{
								progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
								IsGridReady = true;
								progressDialog.SetTitle("提示");
								progressDialog.SetMessage("正在查找数据，请稍等...");
								progressDialog.SetButton("取消", new EventHandler(ResetScanFlagOnCancel));
								progressDialog.SetCancelable(false);
								progressDialog.Show();
								Task.Factory.StartNew<string>(new Func<string>(BuildBarcodeSelectMessage));
							}
							else
							{
								if (ReturnMessage != "")
								{
									FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, ReturnMessage, "", "", true);
								}
							}
						}
						else
						{
							// Without a handler, the retry builder runs, and the cancel button
							// uses ResetScanFlagOnHide.
							progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
							IsGridReady = true;
							progressDialog.SetTitle("提示");
							progressDialog.SetMessage("正在查找数据，请稍等...");
							progressDialog.SetButton("取消", new EventHandler(ResetScanFlagOnHide));
							progressDialog.SetCancelable(false);
							progressDialog.Show();
							Task.Factory.StartNew<string>(new Func<string>(BuildBarcodeSelectMessageRetry));
						}
					}
				}
				catch (Exception ex)
				{
					// The error report adds a stored resource string to BillName, and the method
					// still returns true.
					FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "找货或收货", Licensing.Core.ResourceStrings.ReadStoredString(14718) + this.BillName, true);
				}
				return true;
			}
			return false;
		}
	}
}
