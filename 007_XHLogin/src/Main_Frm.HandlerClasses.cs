/*
 * Nested helper classes hold the state and event handlers that Main_Frm wires to dialogs, buttons
 * and background tasks. BackgroundTaskHost reacts when a bill-transfer task ends: it applies
 * auto-update settings, shows follow-up dialogs and switches the menu, and it relies on its _Task
 * and Owner fields being set first. The smaller classes each carry the fields one handler needs:
 * the pay dialog's inputs, the module password check, the table upload result, and the four
 * shortcut list views whose checked items are saved as a single string. ClickHandlers exposes
 * static delegate slots and a shared Instance whose methods end the process or do nothing.
 */
using System;
using Android.App;
using Android.Print;
using Android.Widget;
using Android.OS;
using XH_Bill;
using FentaRix;
using Android.Content;
using Android.Nfc;
using Android.Views;
using Android.Graphics;
using FentaRix.SystemSetting;
using System.Collections.Generic;
using Android.Database;

namespace XH_Login
{
    public partial class Main_Frm : Activity
    {
        private sealed partial class BackgroundTaskHost
        {
            internal void OnTaskCompleted(object sender, EventArgs e)
            {
                // An empty ErrorStr is the success signal; any other text sends control to the
                // error branch, where the message is shown instead of the dialogs.
                if (_Task.ErrorStr == "")
                {
                    // Every exception in this block is caught and dropped, so a failure while
                    // reading settings also skips Auto_Bill_Class.Auto_UpdateBill, while the
                    // dialogs and menu switch below still run.
                    try
                    {
                        // The setting under key "15" must equal exactly "1" to turn the flag on;
                        // any other value leaves the current flag untouched rather than clearing
                        // it.
                        if (Global_Variables.FunctionSet.Get_DefValue("15").ToString() == "1")
                        {
                            Global_Variables.CommonVariable.IsAuto_UpdateBill = true;
                        }
                        // Convert.ToInt32 throws on a non-numeric value such as "abc", which jumps
                        // to the empty catch before Auto_UpdateBill is called.
                        if (Global_Variables.FunctionSet.Get_DefValue("16").ToString() != "")
                        {
                            Global_Variables.CommonVariable.IsAuto_UpdateBill_Time = Convert.ToInt32(Global_Variables.FunctionSet.Get_DefValue("16").ToString());
                        }

                        Auto_Bill_Class.Auto_UpdateBill(_Task.context, true);
                    }
                    catch { }

                    // Only RunMessage1 equal to "1" produces a dialog; any other value goes
                    // straight to the menu switch.
                    if (_Task.RunMessage1 == "1")
                    {
                        // On a PDA the only choice ends the app through Owner.KillAppOnExit; other
                        // devices get a choice between a manual path and the Diff screen.
                        if (Global_Variables.CommonVariable.System_IsPDA == true)
                        {
                            User_Dialog Dialog = new User_Dialog(_Task.context, Resource.Style.MyDialog);
                            Dialog.SetTitle("提示(Hint)");
                            Dialog.SetMessage("单据已经转移成功,请重新下载！(Data Transfor OK,Please Re-download!)");
                            Dialog.SetButton1("OK", Owner.KillAppOnExit);
                            // SetCancelable(false) keeps the user from dismissing the dialog
                            // without pressing one of its buttons.
                            Dialog.SetCancelable(false);
                            Dialog.Show();
                        }
                        else
                        {
                            User_Dialog Dialog = new User_Dialog(_Task.context, Resource.Style.MyDialog);
                            Dialog.SetTitle("提示(Hint)");
                            Dialog.SetMessage("单据已经转移成功,继续可以快速下载单据,请选择手工清单还是快速下载(Transfor OK,Continue to speed up the Download Bills,Select Manual Checklist or speed downloads)");
                            // The manual choice opens a second dialog whose only button calls
                            // Owner.KillAppOnClose, so this path also ends in closing the app.
                            Dialog.SetButton1("手工清单(Manual)", (EventHandler)((s4, e4) =>
                            {
                                User_Dialog Dialog3 = new User_Dialog(_Task.context, Resource.Style.MyDialog);
                                Dialog3.SetTitle("提示(Hint)");
                                Dialog3.SetMessage("单据已经转移成功,请重新下载！(Data Transfor OK,Please Re-download!)");
                                Dialog3.SetButton1("OK", Owner.KillAppOnClose);
                                Dialog3.SetCancelable(false);
                                Dialog3.Show();
                            }));
                            // Takes the same steps as OpenDiffActivity:
                            // Global_Variables.IMain.GoTo_SetDiff is asked first, and
                            // Diff_Activity is started only when that call returns false.
                            Dialog.SetButton2("OK", (EventHandler)((s4, e4) =>
                            {
                                try
                                {
                                    // When IMain is null nothing happens and the dialog offers no
                                    // other feedback.
                                    if (Global_Variables.IMain != null)
                                    {
                                        Bundle bundle = new Bundle();
                                        bundle.PutBoolean("IsAuto", true);
                                        if (!Global_Variables.IMain.GoTo_SetDiff(Owner, bundle))
                                        {
                                            Intent _intent = new Intent(_Task.context, typeof(Diff_Activity));
                                            _intent.PutExtras(bundle);
                                            // The bundle is passed twice, as the intent's extras
                                            // and as the options argument of StartActivity, so
                                            // Diff_Activity reads IsAuto = true from its extras.
                                            Owner.StartActivity(_intent, bundle);
                                        }
                                    }
                                }
                                catch { }
                            }));
                            Dialog.SetCancelable(false);
                            Dialog.Show();
                        }
                    }

                    // Runs right after Show returns on every success path, whether or not a dialog
                    // was shown.
                    Owner.SelectMenu("Down_List");
                }
                else
                {
                    // Both the Chinese and the English form of the non-working-date error are
                    // matched exactly; either one is replaced by a message saying the upload
                    // succeeded but the bill transfer failed.
                    if (_Task.ErrorStr == "当前系统时间已经不是工作日期,请先更新日期！" || _Task.ErrorStr == "Current system time is not the working date, update date first!")
                    {
                        Global_Variables.FunctionSet.MessgeError(_Task.context, null, "数据已上传成功,单据已经转移失败,请重新下载！(Data Upload Successful, Bill Transfor Error,Please Re-download!)", "", "", true);
                    }
                    else
                    {
                        // Any other error text is shown unchanged.
                        Global_Variables.FunctionSet.MessgeError(_Task.context, null, _Task.ErrorStr, "", "", true);
                    }
                }
            }
            /// <summary>
            /// Shows the same dialog as the manual choice in OnTaskCompleted; its only button calls
            /// Owner.KillAppOnClose.
            /// </summary>
            internal void ShowNoticeDialog(object sender, EventArgs e)
            {
                User_Dialog Dialog = new User_Dialog(_Task.context, Resource.Style.MyDialog);
                Dialog.SetTitle("提示(Hint)");
                Dialog.SetMessage("单据已经转移成功,请重新下载！(Data Transfor OK,Please Re-download!)");
                Dialog.SetButton1("OK", Owner.KillAppOnClose);
                Dialog.SetCancelable(false);
                Dialog.Show();
            }
            /// <summary>
            /// IMain.GoTo_SetDiff gets the first chance to handle the bundle; a false result falls
            /// back to starting Diff_Activity directly, and any exception is dropped.
            /// </summary>
            internal void OpenDiffActivity(object sender, EventArgs e)
            {
                try
                {
                    if (Global_Variables.IMain != null)
                    {
                        Bundle bundle = new Bundle();
                        bundle.PutBoolean("IsAuto", true);
                        if (!Global_Variables.IMain.GoTo_SetDiff(Owner, bundle))
                        {
                            Intent _intent = new Intent(_Task.context, typeof(Diff_Activity));
                            _intent.PutExtras(bundle);
                            Owner.StartActivity(_intent, bundle);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Static slots for delegates plus one shared Instance whose methods can be bound to them;
        /// none of these fields is assigned in this class.
        /// </summary>
        [Serializable]
        private sealed class ClickHandlers
        {
            public static Action ExitAppAction;
            public static Action ExitAppFallbackAction;
            public static EventHandler NoOpHandler1;
            public static EventHandler NoOpHandler2;
            public static EventHandler NoOpHandler3;
            public static EventHandler NoOpHandler4;
            public static EventHandler NoOpHandler5;
            public static EventHandler NoOpHandler6;
            public static EventHandler NoOpHandler7;
            public static readonly ClickHandlers Instance = new ClickHandlers();

            /// <summary>
            /// Process.KillProcess on the current pid ends the whole app process at once, so
            /// nothing after this call runs; ExitAppAlt does exactly the same.
            /// </summary>
            internal void ExitApp()
            {
                Process.KillProcess(Process.MyPid());
            }
            internal void ExitAppAlt()
            {
                Process.KillProcess(Process.MyPid());
            }
            /// <summary>
            /// The seven HandleNoOp methods have empty bodies and match the EventHandler signature.
            /// </summary>
            internal void HandleNoOp1(object sender, EventArgs e)
            {

            }
            internal void HandleNoOp2(object sender, EventArgs e)
            {

            }
            internal void HandleNoOp3(object sender, EventArgs e)
            {

            }
            internal void HandleNoOp4(object sender, EventArgs e)
            {

            }
            internal void HandleNoOp5(object sender, EventArgs e)
            {

            }
            internal void HandleNoOp6(object sender, EventArgs e)
            {

            }
            internal void HandleNoOp7(object sender, EventArgs e)
            {

            }
        }

        /// <summary>
        /// Both handlers read _s_Task, so it must be assigned before either is attached.
        /// </summary>
        private sealed class TableSaveTask
        {
            public Generic_Int_Task _s_Task;

            internal void SaveTableToSqlServer(object sender, EventArgs e)
            {
                // Passes only the task's context; the result is not checked here, and
                // ShowSaveResult reads success or failure from _s_Task.ErrorStr.
                Global_Variables.FunctionSet.PDA_Table_XML_Save_SqlServer(_s_Task.context);
            }
            internal void ShowSaveResult(object sender, EventArgs e)
            {
                // An empty ErrorStr gives the fixed upload-success toast; otherwise the error text
                // itself is shown as a short toast.
                if (_s_Task.ErrorStr == "")
                {
                    Toast.MakeText(_s_Task.context, "上传成功", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(_s_Task.context, _s_Task.ErrorStr, ToastLength.Short).Show();
                }
            }
        }

        private sealed class PayDialogHandler
        {
            public User_Dialog Pay_Dialog;
            public PayInputs PayForm;

            /// <summary>
            /// Sets IsColse to true and nothing else.
            /// </summary>
            internal void ClosePayDialog(object sender, EventArgs e)
            {
                Pay_Dialog.IsColse = true;
            }

            internal void SubmitPayment(object sender, EventArgs e)
            {
                // IsColse is cleared first, so when validation fails and the method returns early
                // it stays false.
                Pay_Dialog.IsColse = false;
                // Both fields are trimmed before the check, so input made only of spaces counts as
                // empty; the amount is not checked to be a number here.
                if (PayForm.Money_Edit.Text.Trim() == "" || PayForm.PayCode_Edit.Text.Trim() == "")
                {
                    Toast.MakeText(PayForm.Owner, "金额和支付码不允许为空", ToastLength.Short).Show();
                    return;
                }


                // The progress dialog is built without a button and passed to WX_Pay_Task, which
                // receives it through its Wat_Dialog field.
                User_ProgressBarDialog Wat_Dialog = new User_ProgressBarDialog(PayForm.Owner, Resource.Style.MyDialog);
                Wat_Dialog.IsShowBtn = false;
                Wat_Dialog.SetMessage("请等待(Wait)...");
                Wat_Dialog.Show();

                WX_Pay_Task _Task = new WX_Pay_Task()
                {
                    Wat_Dialog = Wat_Dialog,
                    context = PayForm.Owner,
                    Pay_BarCode = PayForm.PayCode_Edit.Text.Trim(),
                    Pay_total = PayForm.Money_Edit.Text.Trim()
                };
                // IsColse is set back to true only after the pay task has been started with the
                // trimmed code and amount.
                _Task.Execute();
                Pay_Dialog.IsColse = true;
            }
        }

        /// <summary>
        /// Holds the two input fields the pay dialog reads and the activity used as context for
        /// toasts and dialogs.
        /// </summary>
        private sealed class PayInputs
        {
            public EditText Money_Edit;
            public EditText PayCode_Edit;
            public Main_Frm Owner;
        }

        private sealed class ModulePasswordState
        {
            public User_Dialog Module_Dialog;
            public string modulePwd;
            public Main_Frm Owner;

            internal void VerifyModulePassword(object sender, EventArgs e)
            {
                // Exact, case-sensitive comparison with no trimming, so "abc " does not match
                // "abc".
                if (Module_Dialog.InputEdit.Text != modulePwd)
                {
                    Toast.MakeText(Owner, "密码不正确！", ToastLength.Short).Show();
                    return;
                }
                // PaySet_Activity opens only after the password matches; a wrong password shows a
                // toast and leaves the dialog as it is.
                Intent _intent = new Intent(Owner, typeof(PaySet_Activity));
                Owner.StartActivity(_intent);
            }
        }

        private sealed class MenuSaver
        {
            public ListView Menu_Add_ListView1;
            public ListView Menu_Add_ListView2;
            public ListView Menu_Add_ListView3;
            public ListView Menu_Add_ListView4;
            public ShortcutContext Owner;

            internal void SaveMenuShortcuts(object sender, EventArgs e)
            {
                try
                {
                    string _ModuleStr = "";
                    // Each adapter is cast to CheckListViewAdapter; if any list has another
                    // adapter the cast throws, the empty catch drops it, and neither the file nor
                    // the toast is produced.
                    List<ListCheckData> _List = ((CheckListViewAdapter)Menu_Add_ListView1.Adapter).ListCheck;
                    // Checked items from the four lists are added in order, each as
                    // TagString|TagObj, with "@" between entries; checked A/1 in the first list
                    // and B/2 in the third give "A|1@B|2".
                    for (int o = 0; o < _List.Count; o++)
                    {
                        if (_List[o].CheckedValue)
                        {
                            if (_ModuleStr != "")
                            {
                                _ModuleStr = _ModuleStr + "@" + _List[o].TagString + "|" + _List[o].TagObj;
                            }
                            else
                            {
                                _ModuleStr = _ModuleStr + _List[o].TagString + "|" + _List[o].TagObj;
                            }
                        }
                    }
                    // The second list continues the same string, so its first checked item gets an
                    // "@" prefix whenever the first list contributed anything.
                    List<ListCheckData> _List_1 = ((CheckListViewAdapter)Menu_Add_ListView2.Adapter).ListCheck;
                    for (int o = 0; o < _List_1.Count; o++)
                    {
                        if (_List_1[o].CheckedValue)
                        {
                            if (_ModuleStr != "")
                            {
                                _ModuleStr = _ModuleStr + "@" + _List_1[o].TagString + "|" + _List_1[o].TagObj;
                            }
                            else
                            {
                                _ModuleStr = _ModuleStr + _List_1[o].TagString + "|" + _List_1[o].TagObj;
                            }
                        }
                    }
                    // Same joining rule for the third list.
                    List<ListCheckData> _List_2 = ((CheckListViewAdapter)Menu_Add_ListView3.Adapter).ListCheck;
                    for (int o = 0; o < _List_2.Count; o++)
                    {
                        if (_List_2[o].CheckedValue)
                        {
                            if (_ModuleStr != "")
                            {
                                _ModuleStr = _ModuleStr + "@" + _List_2[o].TagString + "|" + _List_2[o].TagObj;
                            }
                            else
                            {
                                _ModuleStr = _ModuleStr + _List_2[o].TagString + "|" + _List_2[o].TagObj;
                            }
                        }
                    }
                    // Same joining rule for the fourth list; if nothing is checked in any list the
                    // result is an empty string.
                    List<ListCheckData> _List_3 = ((CheckListViewAdapter)Menu_Add_ListView4.Adapter).ListCheck;
                    for (int o = 0; o < _List_3.Count; o++)
                    {
                        if (_List_3[o].CheckedValue)
                        {
                            if (_ModuleStr != "")
                            {
                                _ModuleStr = _ModuleStr + "@" + _List_3[o].TagString + "|" + _List_3[o].TagObj;
                            }
                            else
                            {
                                _ModuleStr = _ModuleStr + _List_3[o].TagString + "|" + _List_3[o].TagObj;
                            }
                        }
                    }
                    // The file is rewritten and the shortcut menu rebuilt only when the new string
                    // differs from the stored one, so saving an unchanged selection does no work.
                    if (Global_Variables.FunctionSet.ReadFileTxt(Owner.context, "ModuleStr", "", "") != _ModuleStr)
                    {
                        Global_Variables.FunctionSet.CreateTxt(Owner.context, "ModuleStr", _ModuleStr, "", "");
                        Owner.Owner.Show_Shortcut_Menu();
                    }
                    // The success toast appears whether or not anything changed.
                    Toast.MakeText(Owner.context, "快捷方式生成成功！", ToastLength.Short).Show();
                }
                catch { }
            }
        }

        /// <summary>
        /// Pairs the context used for file access and toasts with the Main_Frm whose
        /// Show_Shortcut_Menu is called after a change.
        /// </summary>
        private sealed class ShortcutContext
        {
            public Context context;
            public Main_Frm Owner;
        }
    }
}
