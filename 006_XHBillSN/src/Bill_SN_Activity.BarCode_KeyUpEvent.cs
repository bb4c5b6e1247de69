/*
 * Handles a key-up on the barcode entry field. On Enter, or a null key event, it checks that a
 * bill is chosen, clears the previous result and detail fields, and rejects a repeated barcode
 * when the user privilege requires unique barcodes. It then hides the soft keyboard and, if any
 * billHandler exists and its Select_BarCode_Before check passes, runs GetBarcodeSelectResult on a
 * background task behind a non-cancelable progress dialog. IsThreadGO is set to true before the
 * task starts. Returns true when Enter is handled, and false for other keys or on error.
 */
namespace XH_Bill_SN
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using Xamarin.Android;
    using FentaRix;
    using static FentaRix.Global_Variables;
    using static FentaRix.Struct_Class;

    public partial class Bill_SN_Activity : Activity
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BarCode_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode? nullable;
                // A null event counts as Enter, so a direct call with null triggers a lookup
                // without a real key press.
                if (e == null)
                {
                    nullable = new Keycode?(Keycode.Enter);
                }
                else
                {
                    nullable = new Keycode?(e.KeyCode);
                }
                if (nullable == Keycode.Enter)
                {
                    // Blocks only when the bill control exists and shows empty text; a null
                    // control lets the scan go on.
                    if ((this.Ctrl_Bill_Number != null) && (this.Ctrl_Bill_Number.ShowText == ""))
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, ("请先选择单据"), "", "", true);
                        this.EText_Barcode.SetSelectAllOnFocus(true);
                        return true;
                    }
                    // The old result, selection and detail fields are cleared before the
                    // empty-text check, so even an Enter on an empty field wipes them.
                    this.BarCodeReturnValue = null;
                    this.SelectRow = null;
                    this.Clear_D_CtrlListText_Value(false, 1);
                    this.Clear_D_CtrlListText_UI(false, 1);
                    // Whitespace-only input does nothing more but still returns true, which
                    // consumes the key.
                    if (this.EText_Barcode.Text.Trim() != "")
                    {
                        this.barCodeText = this.EText_Barcode.Text.Trim();
                        // Duplicates are rejected only when IsBarCodeOnly is set. For example,
                        // scanning "A1" twice with that flag on plays the error sound, vibrates
                        // and stops here.
                        if (User_Privilege.IsBarCodeOnly && this.Add_BarCodeList.Contains(this.barCodeText))
                        {
                            Global_Variables.FunctionSet.Play_Error_Sound(this, "欧式滴滴");
                            Global_Variables.FunctionSet.Start_Vibration(this);
                            Global_Variables.FunctionSet.MessgeError(this, null, ("本单据条码不能重复"), "", "", true);
                            this.EText_Barcode.SetSelectAllOnFocus(true);
                            return true;
                        }
                        InputMethodManager service = (InputMethodManager)base.GetSystemService("input_method");
                        service.HideSoftInputFromWindow(this.EText_Barcode.WindowToken, HideSoftInputFlags.None);
                        service.Dispose();
                        if (this.billHandler != null)
                        {
                            string str = "";
                            // The hook gets the untrimmed field text, while barCodeText holds the
                            // trimmed value. str is shown only when the hook refuses and fills it
                            // with a message.
                            if (this.billHandler.Select_BarCode_Before(this, true, this.EText_Barcode.Text, ref str))
                            {
                                this.UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                this.IsThreadGO = true;
                                this.UShowDialog.SetTitle("正在加载...");
                                this.UShowDialog.SetMessage("请稍等...");
                                // The cancel button here uses StopWorkerThreadOnEventC; the branch
                                // without a billHandler wires StopWorkerThreadOnEventD instead.
                                this.UShowDialog.SetButton("取消(&C)", new EventHandler(this.StopWorkerThreadOnEventC));
                                this.UShowDialog.SetCancelable(false);
                                this.UShowDialog.Show();
                                // The task is neither stored nor awaited, so this method returns
                                // true while the lookup is still running.
                                Task.Factory.StartNew<string>(new Func<string>(this.GetBarcodeSelectResult));
                            }
                            else if (str != "")
                            {
                                Global_Variables.FunctionSet.MessgeError(this, null, str, "", "", true);
                            }
                        }
                        else
                        {
                            this.UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                            this.IsThreadGO = true;
                            this.UShowDialog.SetTitle("正在加载...");
                            this.UShowDialog.SetMessage("请稍等...");
                            this.UShowDialog.SetButton("取消(&C)", new EventHandler(this.StopWorkerThreadOnEventD));
                            this.UShowDialog.SetCancelable(false);
                            this.UShowDialog.Show();
                            Task.Factory.StartNew<string>(new Func<string>(this.GetBarcodeSelectResult));
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception exception)
            {
                // Any exception is reported with the bill name (empty when null) and returns
                // false, so the key is not marked handled.
                Global_Variables.FunctionSet.MessgeError(this, exception, "", "入库管理-发生错误：", this.BillName ?? "", true);
                return false;
            }
        }
    }
}
