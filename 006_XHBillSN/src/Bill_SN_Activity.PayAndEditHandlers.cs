/*
 * Event handlers for a bill screen that tracks serial numbers. They cover print-template
 * selection, a scan-to-pay dialog, field editing, saving the left menu, and adding or removing
 * serial numbers on a goods row. Each nested class stores the owning activity and the widgets or
 * rows its handler needs, so the handler can be attached directly as an event target. Some
 * handlers chain into others. PayConfirmState starts a payment task whose close event reaches
 * PayResultHandler. EditClickHandler builds an EditDialogHandler that points back to it.
 * ListPrintHandler reads and writes the number list and seed kept on a PrintSelectionHandler.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using XH_Bill;
using FentaRix;
using static FentaRix.Global_Variables;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        private sealed partial class PrintSelectionHandler
        {
            /// <summary>
            /// Joins the print numbers of the selected template indexes into a comma list and
            /// stores it as the print serial. It then asks whether a default template applies and
            /// sends the bill to PC printing only when the ref flag stays true. Any exception
            /// inside is discarded, so nothing is reported.
            /// </summary>
            internal void OnPrintSelected(object s, EventArgs e)
            {
                try
                {
                    // ListSelect and CommonVariable.PrintNumberList share indexes. For example,
                    // selections [true, false, true] over numbers ["A", "B", "C"] give "A,C" when
                    // PC_Number_List starts empty. Numbers are appended to whatever the field
                    // already holds on entry.
                    for (int i = 0; i < ListSelect.Length; i++)
                    {
                        if (ListSelect[i])
                        {
                            if (PC_Number_List == "")
                            {
                                PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            }
                            else
                            {
                                PC_Number_List += "," + CommonVariable.PrintNumberList[i];
                            }
                        }
                    }

                    // With nothing selected, Bill_Print_SN keeps its previous value instead of
                    // being cleared.
                    if (PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    }

                    string BillNo2 = "";

                    try
                    {

                        // The bill number comes from the first master row. A missing row or column
                        // throws into the empty catch, which leaves BillNo2 as "".
                        if (ActivityRef.M_BillNo_ColumnName != "")
                        {
                            BillNo2 = ActivityRef.M_DataTable.Rows[0][ActivityRef.M_BillNo_ColumnName].ToString();
                        }

                    }
                    catch
                    {
                    }

                    bool IsFalse2 = true;

                    // IsFalse2 is passed by reference and decides the next step. The same SeedID
                    // is passed for both the master id and the detail id.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(ActivityRef, ActivityRef.BillName, ActivityRef.M_ID_ColumnName, SeedID, ActivityRef.D_M_ID_ColumnName, SeedID
                                                                           , ActivityRef.Bill_XMLID, BillNo2, ref IsFalse2);

                    //非默认打印模板，打印执行操作
                    if (IsFalse2)
                    {
                        FunctionSet.Andriod_To_PC_Print(ActivityRef, ActivityRef.BillName, ActivityRef.M_ID_ColumnName, SeedID, ActivityRef.D_M_ID_ColumnName, SeedID
                                                                         , ActivityRef.Bill_XMLID, BillNo2
                                                                        , false);
                    }

                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Confirmation handler for the checkbox list dialog. It repeats the print flow of
        /// OnPrintSelected, but takes its selections from the dialog and keeps its results on the
        /// linked PrintSelectionHandler.
        /// </summary>
        private sealed class ListPrintHandler
        {
            public User_Dialog ShowList_P;
            public PrintSelectionHandler PrintSelectionRef;

            internal void OnListPrintConfirmed(object s, EventArgs e)
            {
                try
                {
                    // ListItemChecked is indexed in step with CommonVariable.PrintNumberList, so
                    // checked row i contributes print number i.
                    for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
                    {
                        if (ShowList_P.ListItemChecked[i])
                        {
                            if (PrintSelectionRef.PC_Number_List == "")
                            {
                                PrintSelectionRef.PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            }
                            else
                            {
                                PrintSelectionRef.PC_Number_List += "," + CommonVariable.PrintNumberList[i];
                            }
                        }
                    }

                    if (PrintSelectionRef.PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = PrintSelectionRef.PC_Number_List;
                    }

                    // The activity is reached through the PrintSelectionHandler, so the two
                    // handlers must be linked before this runs.
                    Bill_SN_Activity owner = PrintSelectionRef.ActivityRef;
                    string BillNo2 = "";

                    try
                    {

                        if (owner.M_BillNo_ColumnName != "")
                        {
                            BillNo2 = owner.M_DataTable.Rows[0][owner.M_BillNo_ColumnName].ToString();
                        }

                    }
                    catch
                    {
                    }

                    bool IsFalse2 = true;

                    // The seed id stored on the PrintSelectionHandler is used for both id
                    // arguments, the same as in the single-selection path.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(owner, owner.BillName, owner.M_ID_ColumnName, PrintSelectionRef.SeedID, owner.D_M_ID_ColumnName, PrintSelectionRef.SeedID
                                                                           , owner.Bill_XMLID, BillNo2, ref IsFalse2);

                    //非默认打印模板，打印执行操作
                    if (IsFalse2)
                    {
                        FunctionSet.Andriod_To_PC_Print(owner, owner.BillName, owner.M_ID_ColumnName, PrintSelectionRef.SeedID, owner.D_M_ID_ColumnName, PrintSelectionRef.SeedID
                                                                         , owner.Bill_XMLID, BillNo2
                                                                        , false);
                    }

                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shared state for the pay dialog. It connects the dialog's close flag to the inputs and
        /// owner held by PayResultHandler.
        /// </summary>
        private sealed class PayConfirmState
        {
            public User_Dialog Pay_Dialog;
            public PayResultHandler PayResultRef;

            /// <summary>
            /// Sets the dialog's IsColse flag to true.
            /// </summary>
            internal void OnPayDialogClosed(object s, EventArgs e)
            {
                Pay_Dialog.IsColse = true;
            }

            /// <summary>
            /// Validates the amount and the payment code, then runs the payment task with a
            /// progress dialog and no button. IsColse is cleared first and set back to true only
            /// after the task is started. When validation fails, the flag stays false and a toast
            /// is shown.
            /// </summary>
            internal void OnPayConfirmed(object s, EventArgs e)
            {
                Pay_Dialog.IsColse = false;

                Bill_SN_Activity owner = PayResultRef.PayOwner;

                // Both fields are trimmed before the check, so input made only of spaces counts as
                // empty.
                if (PayResultRef.Money_Edit.Text.Trim() == "" || PayResultRef.PayCode_Edit.Text.Trim() == "")
                {
                    Toast.MakeText(owner, owner.GetLang(Resource.String.Main_434), ToastLength.Short).Show();
                }
                else
                {
                    User_ProgressBarDialog dialog_S = new User_ProgressBarDialog(owner, Resource.Style.MyDialog);
                    dialog_S.IsShowBtn = false;
                    dialog_S.SetMessage(owner.GetLang(Resource.String.Dialog_102));//正在扫么支付...
                    dialog_S.Show();


                    // The task's close event is wired to OnPayCompleted before Execute, so the
                    // result is handled when the task finishes. The barcode and total are passed
                    // as the trimmed text of the inputs.
                    WX_Pay_Task Wat1 = new WX_Pay_Task();
                    Wat1.Pay_CloseEvent += PayResultRef.OnPayCompleted;
                    Wat1.Wat_Dialog = dialog_S;
                    Wat1.context = owner;
                    Wat1.Pay_BarCode = PayResultRef.PayCode_Edit.Text.Trim();
                    Wat1.Pay_total = PayResultRef.Money_Edit.Text.Trim();
                    Wat1.Execute();
                    Pay_Dialog.IsColse = true;
                }
            }
        }

        /// <summary>
        /// Holds the pay dialog's amount and code inputs and the owning activity. Its
        /// OnPayCompleted acts on the payment result.
        /// </summary>
        private sealed class PayResultHandler
        {
            public EditText Money_Edit;
            public EditText PayCode_Edit;
            public Bill_SN_Activity PayOwner;

            /// <summary>
            /// Runs when the payment task closes. Only a result whose string equals
            /// CommonVariable.USER_SUCCESS leads to any action; every other result is ignored
            /// without a message. Exceptions are reported through FunctionSet.MessgeError under the
            /// bill's name.
            /// </summary>
            internal void OnPayCompleted(object Payobj, EventArgs pay_e)
            {
                try
                {
                    string Backstr = Payobj.ToString();
                    if (Backstr == CommonVariable.USER_SUCCESS)
                    {
                        bool IsTrue1 = true;

                        // Records the completed payment with the trimmed amount and the result
                        // string. IsTrue1 and the master control list can be changed by reference.
                        User_ChangeClass.IsSave_Bill_PayComplete(PayOwner, ref IsTrue1, PayOwner.BillName, Money_Edit.Text.Trim(), Backstr, ref PayOwner.M_CtrlList, false);

                        // The bill is saved through OnSaveClick only if recording the payment left
                        // IsTrue1 true and the detail table has at least one row.
                        if (IsTrue1 && PayOwner.D_DataTable.Rows.Count > 0)
                        {
                            PayOwner.OnSaveClick(null, null);
                        }
                    }

                }
                catch (Exception ex)
                {
                    FunctionSet.MessgeError(PayOwner, ex, "", PayOwner.GetLang(Resource.String.Device_Main_520), PayOwner.BillName);
                }
            }
        }

        /// <summary>
        /// Pairs a field's label text with the activity so the edit dialog can build its title.
        /// </summary>
        private sealed class LabelHolder
        {
            public string Lab_Text;
            public Bill_SN_Activity LabelOwner;
        }

        /// <summary>
        /// Click handler for an editable field. It opens a text-input dialog whose confirmed value
        /// is written back into btn_E.
        /// </summary>
        private sealed class EditClickHandler
        {
            public EditText btn_E;
            public LabelHolder LabelHolderRef;

            internal void OnEditClick(object s1, EventArgs e1)
            {
                try
                {
                    // A new EditDialogHandler is created on every click and linked back to this
                    // handler, so each dialog writes into the field that opened it.
                    EditDialogHandler dialogHandler = new EditDialogHandler();
                    dialogHandler.EditClickRef = this;

                    Bill_SN_Activity owner = LabelHolderRef.LabelOwner;
                    // Closes the right-hand panel of the bill container and resets its content
                    // offset before the dialog appears.
                    owner.billContainer.rightOpened = false;
                    owner.billContainer.contentX = 0;

                    dialogHandler.Edit_Dialog = new User_Dialog(owner, Resource.Style.MyDialog);
                    dialogHandler.Edit_Dialog.SetDialogType(1, true, Android.Text.InputTypes.Null); //设置为输入框类型
                    dialogHandler.Edit_Dialog.IsPassWordType = false;
                    // The title is the label text wrapped between two localized strings.
                    dialogHandler.Edit_Dialog.SetTitle(owner.GetLang(Resource.String.Lab_232) + LabelHolderRef.Lab_Text + owner.GetLang(Resource.String.Lab_84));
                    // Button1 labelled OK copies the text into the field; Button2, which carries
                    // the Cancel label, only toggles the keyboard.
                    dialogHandler.Edit_Dialog.SetButton1(owner.GetLang(Resource.String.OK), dialogHandler.OnEditDialogConfirm);
                    dialogHandler.Edit_Dialog.SetButton2(owner.GetLang(Resource.String.Cancel), owner.ToggleKeyboard);
                    dialogHandler.Edit_Dialog.SetCancelable(false);
                    dialogHandler.Edit_Dialog.Show();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Confirm handler for the input dialog built in EditClickHandler.OnEditClick.
        /// </summary>
        private sealed class EditDialogHandler
        {
            public User_Dialog Edit_Dialog;
            public EditClickHandler EditClickRef;

            internal void OnEditDialogConfirm(object s, EventArgs e)
            {
                // The text is copied before the keyboard call. Because the keyboard call has its
                // own try block, a failure there cannot undo the value already written.
                EditClickRef.btn_E.Text = Edit_Dialog.InputEdit.Text;

                try
                {
                    ((InputMethodManager)EditClickRef.LabelHolderRef.LabelOwner.GetSystemService(InputMethodService)).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);//软键盘打开
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Holds the three checkbox list views of the menu editor and the activity whose cached
        /// menu data it rewrites.
        /// </summary>
        private sealed class MenuAddState
        {
            public ListView Menu_Add_ListView1;
            public ListView Menu_Add_ListView2;
            public ListView Menu_Add_ListView3;
            public Bill_SN_Activity MenuOwner;

            /// <summary>
            /// Builds a new Left_Menu table from the checked items of the three lists, tagging each
            /// row with PDA_Class1, PDA_Class2 or PDA_Class3 for the list it came from. It replaces
            /// the cached menu table, saves the data set to XML, then closes the left panel and
            /// rebuilds the menu. Failures are discarded silently.
            /// </summary>
            internal void OnMenuSave(object s, EventArgs e)
            {
                try
                {

                    System.Data.DataTable dt1 = new System.Data.DataTable();
                    dt1.Columns.Add("TagString1", typeof(string));      //新建菜单
                    dt1.Columns.Add("TagString2", typeof(string));      //标签类别
                    dt1.Columns.Add("TagString3", typeof(string));      //ID
                    dt1.TableName = "Left_Menu";

                    {
                        // Each list view's adapter must be a ListCheckAdapter; otherwise the cast
                        // throws and the whole save is abandoned. Each checked item becomes a row
                        // of text, category and tag.
                        System.Collections.Generic.List<ListCheckData> result1 = ((ListCheckAdapter)Menu_Add_ListView1.Adapter).ListCheck;
                        for (int i = 0; i < result1.Count; i++)
                        {
                            if (result1[i].CheckedValue)
                            {
                                dt1.Rows.Add(result1[i].CheckText, CommonVariable.PDA_Class1, result1[i].TagString);
                            }
                        }
                    }

                    {
                        System.Collections.Generic.List<ListCheckData> result1 = ((ListCheckAdapter)Menu_Add_ListView2.Adapter).ListCheck;
                        for (int i = 0; i < result1.Count; i++)
                        {
                            if (result1[i].CheckedValue)
                            {
                                dt1.Rows.Add(result1[i].CheckText, CommonVariable.PDA_Class2, result1[i].TagString);
                            }
                        }
                    }

                    {
                        System.Collections.Generic.List<ListCheckData> result1 = ((ListCheckAdapter)Menu_Add_ListView3.Adapter).ListCheck;
                        for (int i = 0; i < result1.Count; i++)
                        {
                            if (result1[i].CheckedValue)
                            {
                                dt1.Rows.Add(result1[i].CheckText, CommonVariable.PDA_Class3, result1[i].TagString);
                            }
                        }
                    }

                    //修改主菜单
                    MenuOwner.dataSetCache.Tables.RemoveAt(0);
                    // The first table of the cache is removed and the new table is appended at the
                    // end. The full data set, not just the menu table, is then written to
                    // PDA_XMLFile_Path1.
                    MenuOwner.dataSetCache.Tables.Add(dt1);
                    FentaRix.Global_Variables.FunctionSet.SaveXML(MenuOwner.dataSetCache, CommonVariable.PDA_XMLFile_Path1, "");


                    Toast.MakeText(MenuOwner, MenuOwner.GetLang(Resource.String.Lab_220), ToastLength.Short).Show();
                    MenuOwner.billContainer.leftOpened = false;
                    MenuOwner.billContainer.contentX = 0;
                    // The panel is closed and the menu is rebuilt only after the save, so the
                    // rebuilt menu reads the updated cache.
                    MenuOwner.Left_Menu_Set();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Context for the serial-number editor of one goods row. It holds the scan input, the add
        /// button, the serial list and its adapter, the row being edited, an extra filter clause
        /// for duplicate checks, and a cached error action.
        /// </summary>
        private sealed class GoodsRowClickContext
        {
            public Button Btn_Sn_BarCodeAdd;
            public EditText Edit_Sn_BarCode;
            public string SNSelectstr;
            public System.Data.DataRow GoodsRow;
            public ListView LView_SN;
            public SN_ItemAdapter Sn_Item;
            public Bill_SN_Activity SnOwner;
            public System.Action ErrorSoundAction;

            /// <summary>
            /// Treats the Enter key in the barcode field as a press of the add button, so a scanner
            /// that sends Enter adds the code. Returning true consumes Enter; every other key is
            /// passed on.
            /// </summary>
            internal bool OnBarCodeKey(View ss, KeyEvent ee)
            {
                if (ee.KeyCode == Keycode.Enter)
                {
                    Btn_Sn_BarCodeAdd.CallOnClick();
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Validates a scanned serial and adds it to the goods row's list. Empty input is
            /// ignored. Rejected codes trigger the error sound, vibration and a message that
            /// depends on the direction.
            /// </summary>
            internal void OnAddBarCode(object s2, EventArgs e2)
            {
                // 条码添加点击事件
                try
                {
                    if (Edit_Sn_BarCode.Text.Trim() == "")
                    {
                        return;
                    }

                    // Looks for a serial already recorded in SN_Table. Single quotes are doubled
                    // so the code stays inside the filter string literal. SNSelectstr is appended
                    // as an extra condition. For example, O'1 becomes a filter on 'O''1'.
                    if (SnOwner.SN_Privilege.SN_Table.Select(SnOwner.SN_Privilege.Sn_SerialNumberColumn + "='" + Edit_Sn_BarCode.Text.Trim().Replace("'", "''") + "'" + SNSelectstr).Length > 0)
                    {
                        // 已经录入
                        SnOwner.RunOnUiThread(ErrorSoundAction ?? (ErrorSoundAction = ShowScanError));

                        // On a duplicate the field is not cleared, so the scanned code stays
                        // visible next to the error.
                        return;
                    }

                    // 单据类型条码
                    string BarCodeRuleType = "";
                    // The barcode rule type is taken from the detail stock control's ReturnID. If
                    // that is empty, the goods row column named by the control's key field is used
                    // instead. Without a detail stock control, the bill stock control is used, and
                    // if neither exists the rule type stays "".
                    if (SnOwner.Ctrl_D_Stock != null)
                    {
                        BarCodeRuleType = SnOwner.Ctrl_D_Stock.ReturnID;
                        try
                        {
                            if (BarCodeRuleType == "")
                            {
                                string D_StockID_ColumnName1 = SnOwner.Ctrl_D_Stock.Ctrl_DataRow[CommonVariable.cBaseView_KeyFieldName].ToString();
                                BarCodeRuleType = GoodsRow[D_StockID_ColumnName1].ToString();
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (SnOwner.Ctrl_Bill_Stock != null)
                    {
                        BarCodeRuleType = SnOwner.Ctrl_Bill_Stock.ReturnID;
                    }

                    // Is_Out is converted to a bool so that any nonzero value means outgoing. The
                    // same flag later chooses between the two failure messages.
                    if (SN_ChangeClass.Get_GoodsSN_IsAdd(SnOwner, SnOwner.BillName, (SnOwner.SN_Privilege.Is_Out == 0 ? false : true), GoodsRow[SnOwner.D_GoodsID_ColumnName].ToString(), BarCodeRuleType, Edit_Sn_BarCode.Text.Trim(), GoodsRow, SnOwner.D_CtrlList))
                    {
                        // 更新SN列表
                        SN_ItemAdapter _Adapter = (SN_ItemAdapter)LView_SN.Adapter;

                        // TagObj1 works as the checked flag. A code already in the list and
                        // checked is reported as entered. One listed but unchecked is switched on.
                        // One not yet listed is added as a new checked item.
                        bool isTrue1 = false;
                        for (int i = 0; i < _Adapter.ListItem.Count; i++)
                        {
                            if (Edit_Sn_BarCode.Text.Trim() == _Adapter.ListItem[i].ItemText)
                            {
                                isTrue1 = true;

                                if (Convert.ToBoolean(_Adapter.ListItem[i].TagObj1))
                                {
                                    FunctionSet.MessgeError(SnOwner, null, SnOwner.GetLang(Resource.String.Device_Main_128) + Edit_Sn_BarCode.Text + SnOwner.GetLang(Resource.String.Device_Main_580), "", "");
                                }
                                else
                                {
                                    _Adapter.SetCheckValue(i, true);
                                    ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                                }
                                break;
                            }
                        }
                        if (!isTrue1)
                        {
                            ComBoxItemData ComBox1 = new ComBoxItemData();
                            ComBox1.ItemText = Edit_Sn_BarCode.Text.Trim();
                            ComBox1.TagObj1 = true;

                            ((SN_ItemAdapter)LView_SN.Adapter).ListItem.Add(ComBox1);
                            ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                        }

                    }
                    else if (SnOwner.SN_Privilege.Is_Out == 0)
                    {
                        FunctionSet.Play_Error_Sound(SnOwner, CommonVariable.PDA_Mp3SNOne);
                        FunctionSet.Start_Vibration(SnOwner);

                        FunctionSet.MessgeError(SnOwner, null, SnOwner.GetLang(Resource.String.Device_Main_128) + Edit_Sn_BarCode.Text.Trim() + SnOwner.GetLang(Resource.String.Device_Main_581), "", "");
                    }
                    else
                    {
                        FunctionSet.Play_Error_Sound(SnOwner, CommonVariable.PDA_Mp3SNOne);
                        FunctionSet.Start_Vibration(SnOwner);

                        FunctionSet.MessgeError(SnOwner, null, SnOwner.GetLang(Resource.String.Device_Main_128) + Edit_Sn_BarCode.Text.Trim() + SnOwner.GetLang(Resource.String.Device_Main_582), "", "");
                    }

                    // The input is cleared after both acceptance and rejection, ready for the next
                    // scan.
                    Edit_Sn_BarCode.Text = "";
                }
                catch (Exception ophpp)
                {
                    FunctionSet.MessgeError(SnOwner, ophpp, "", SnOwner.GetLang(Resource.String.Device_Main_520), SnOwner.BillName + ResourceStrings.ReadStoredString(19196));
                }

            }

            /// <summary>
            /// Plays the error sound, vibrates and shows the already-entered message for the
            /// current input. OnAddBarCode caches it in ErrorSoundAction and runs it on the UI
            /// thread.
            /// </summary>
            internal void ShowScanError()
            {
                FunctionSet.Play_Error_Sound(SnOwner, CommonVariable.PDA_Mp3SNOne);
                FunctionSet.Start_Vibration(SnOwner);

                FunctionSet.MessgeError(SnOwner, null, SnOwner.GetLang(Resource.String.Device_Main_128) + Edit_Sn_BarCode.Text.Trim() + SnOwner.GetLang(Resource.String.Device_Main_580), "", "");
            }

            /// <summary>
            /// Rebuilds the row's serial numbers from the checked list items. The row's existing
            /// serials are deleted and each checked item is added again, so unchecked items are
            /// dropped. The goods row, the temporary backup and the screen totals are then updated
            /// from the number kept.
            /// </summary>
            internal void OnDeleteClick(object e, EventArgs i)
            {
                try
                {
                    if (Sn_Item.Count == 0)
                    {
                        FunctionSet.MessgeError(SnOwner, null, SnOwner.GetLang(Resource.String.Device_Main_592), "", "");
                        return;
                    }

                    // SNNum1 counts the checked items. If it is zero, the method stops before
                    // anything is deleted and shows the same message as for an empty list.
                    int SNNum1 = 0;
                    for (int i1 = 0; i1 < Sn_Item.Count; i1++)
                    {
                        if (Convert.ToBoolean(Sn_Item[i1].TagObj1))
                        {
                            SNNum1 += 1;
                        }
                    }

                    if (SNNum1 == 0)
                    {
                        FunctionSet.MessgeError(SnOwner, null, SnOwner.GetLang(Resource.String.Device_Main_592), "", "");
                        return;
                    }

                    // 对原来的SN码进行删除
                    SN_ChangeClass.Del_Goods_SN(SnOwner, SnOwner.BillName, ref SnOwner.SN_Privilege.SN_Table, ref GoodsRow, SnOwner.SN_Privilege.SN_TableName_CE, false);

                    // 重新增加SN码到列表
                    if (Sn_Item.Count > 0)
                    {
                        // 单据类型条码
                        string BarCodeRuleType = "";
                        // The barcode rule type is derived here in the same way as in
                        // OnAddBarCode.
                        if (SnOwner.Ctrl_D_Stock != null)
                        {
                            BarCodeRuleType = SnOwner.Ctrl_D_Stock.ReturnID;
                            try
                            {
                                if (BarCodeRuleType == "")
                                {
                                    string D_StockID_ColumnName1 = SnOwner.Ctrl_D_Stock.Ctrl_DataRow[CommonVariable.cBaseView_KeyFieldName].ToString();
                                    BarCodeRuleType = GoodsRow[D_StockID_ColumnName1].ToString();
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (SnOwner.Ctrl_Bill_Stock != null)
                        {
                            BarCodeRuleType = SnOwner.Ctrl_Bill_Stock.ReturnID;
                        }

                        for (int i1 = 0; i1 < Sn_Item.Count; i1++)
                        {
                            if (Convert.ToBoolean(Sn_Item[i1].TagObj1))
                            {
                                SN_ChangeClass.GoodsSN_AddRow(SnOwner, SnOwner.BillName, SnOwner.Bill_TypeID, (SnOwner.SN_Privilege.Is_Out == 0 ? false : true)
                                    , ref SnOwner.SN_Privilege.SN_Table, ref GoodsRow, BarCodeRuleType, Sn_Item[i1].ItemText, SnOwner.SN_Privilege.SN_TableName_CE, false);
                            }
                        }
                    }

                    // DS数据更新
                    System.Data.DataRow dr1;

                    // The goods row is updated through one of two methods, chosen by the global
                    // Is_DataGridView flag. Both receive the kept serial count as the new quantity
                    // input.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        dr1 = SnOwner.GoodsList_Updata_Change2(SnOwner, ref GoodsRow, SNNum1);
                    }
                    else
                    {
                        dr1 = SnOwner.GoodsList_Updata_Change(SnOwner, ref GoodsRow, SNNum1);
                    }

                    //临时保存文件处理
                    if (SnOwner.M_Main_ID != "")
                    {
                        if (CommonVariable.Temporary_Change_BackUp)
                        {
                            FunctionSet.Temporary_Sqlite_Change_Delete(SnOwner, SnOwner.D_TableName_CE, Convert.ToInt32(dr1[CommonVariable.PDA_RowNum]), CommonVariable.Temporary_SN_Key);
                            FunctionSet.Temporary_Sqlite_Change_Save(SnOwner, SnOwner.D_TableName_CE, Convert.ToInt32(dr1[CommonVariable.PDA_RowNum]), dr1, SnOwner.M_Main_ID, SnOwner.IsCheck_IsPDA);
                        }
                    }
                    else
                    {
                        if (CommonVariable.Temporary_NewBill_BackUp)
                        {
                            FunctionSet.Temporary_Sqlite_New_Delete(SnOwner, SnOwner.D_TableName_CE, Convert.ToInt32(dr1[CommonVariable.PDA_RowNum]), CommonVariable.Temporary_New_Key);
                            FunctionSet.Temporary_Sqlite_New_Save(SnOwner, SnOwner.D_TableName_CE, Convert.ToInt32(dr1[CommonVariable.PDA_RowNum]), dr1, CommonVariable.Temporary_New_Key);
                        }

                    }

                    // The summary shows row count, quantity sum and amount sum, for example
                    // "3/12/45.50" for three rows with quantity 12 and amount 45.5.
                    SnOwner.GoodsNumTextView.Text = SnOwner.D_DataTable.Rows.Count + "/" + SnOwner.GoodsSumValue(SnOwner.D_Qty_ColumnName, "F0") + "/" + SnOwner.GoodsSumValue(SnOwner.M_SqlRow[M_Amount_ColumnName].ToString(), "F2");
                }
                catch (Exception ex)
                {
                    FunctionSet.MessgeError(SnOwner, ex, "", SnOwner.GetLang(Resource.String.Device_Main_520), SnOwner.BillName);
                }
            }
        }

        private sealed partial class ItemLongClickHolder
        {
            /// <summary>
            /// Keeps the long-click event arguments together with the activity so a later handler
            /// can find the pressed item.
            /// </summary>
            public AdapterView.ItemLongClickEventArgs ClickArgs;
            public Bill_SN_Activity ItemOwner;
        }
    }
}
