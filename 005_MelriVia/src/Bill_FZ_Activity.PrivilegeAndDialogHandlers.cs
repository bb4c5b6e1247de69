/*
 * Holds the bill screen's shared permission flags and the small handlers behind its dialogs and
 * menus. Most handler classes carry the activity as Owner, or reach it through a Parent link, so
 * each callback can work on the activity's tables and views. Printing joins the chosen print
 * numbers into Struct_Print_Data.Bill_Print_SN, then asks User_ChangeClass whether the default
 * print should run. Paying checks the inputs, shows a progress dialog, runs WX_Pay_Task, and on a
 * matching result may save the bill through OnSaveClicked. Other handlers edit one field through
 * an input dialog, save the left-menu choices as XML, and open the colour/size view for a tapped
 * row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Speech.Tts;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Telephony;
using Android.Database.Sqlite;
using Android.App;
using Android.Provider;
using Android.Media;
using Mono.Data.Sqlite;
using static FentaRix.Global_Variables;
using FentaRix;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        //默认业务单据类功能权限设置
        protected class User_Privilege
        {
            /// <summary>
            /// Every field in this class is static, so a value set here applies to every
            /// Bill_FZ_Activity instance in the process until it is changed again.
            /// </summary>
            public static bool IsBarCodeOnly = false;   //计算金额时，是否批量匹配条码 
            public static bool IsBarCodes_Select = false;   //列表是否支持型号与颜色的转换功能，及点击条码，物料弹出的界面。及单据 物料列表是否转换为型号
            public static bool IsPriceReadOnly = false;         // 单据单价是否只读
            public static bool IsPriceSelect = true;       //单据单价是否可以批量匹配条码，是-弹出价格列表，否-粘贴价格列表默认价格
            public static bool IsNumberReadOnly = false;        // 单据数量是否只读
            public static bool IsBill_AddNew = true;            // 单据是否允许 增
            public static bool IsBill_Change = true;            // 单据是否允许 改
            public static bool IsBill_Check = false;            // 单据是否允许 审
            public static bool IsPrint = true;                  // 默认是否启用打印
            public static bool IsNotShowPrice = false;              // 是否显示金额
            /// <summary>
            /// Starts as an empty string, not null, so callers can test it with string comparison
            /// without a null check.
            /// </summary>
            public static string ShowStockList = "";            // 当前用户，可以操作仓库权限设置
        }

        /// <summary>
        /// Any exception from Dismiss is swallowed, including the NullReferenceException raised
        /// when UShowDialog has not been assigned, so this can be called whether or not a progress
        /// dialog is showing.
        /// </summary>
        void DismissProgress()
        {
            try
            {
                UShowDialog.Dismiss();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Redraws the goods list and rebuilds the summary line, then closes the progress dialog
        /// the same way DismissProgress does.
        /// </summary>
        void RefreshGoodsView()
        {
            {
                NewAdapter.NotifyDataSetChanged();
                // The text is the detail row count, then a separator, then GoodsSumValue over the
                // quantity column, then the separator again, then GoodsSumValue over the column
                // whose name is read from M_SqlRow. With 3 detail rows the text begins with "3"
                // followed by the separator string.
                GoodsNumTextView.Text = (this.D_DataTable.Rows.Count + LookupStrings.StringLookup.NG7y7jFGA9(2514) + GoodsSumValue(D_Qty_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(2520)) + LookupStrings.StringLookup.NG7y7jFGA9(2514) + GoodsSumValue(this.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(552)].ToString(), LookupStrings.StringLookup.NG7y7jFGA9(2532)));
                #region 关闭进度条
                try
                {
                    UShowDialog.Dismiss();
                }
                catch (System.Exception ex)
                {

                }
                #endregion

            }

        }

        /// <summary>
        /// Passes this activity as the context for the fast barcode entry flow.
        /// </summary>
        void StartFastBarcodeAdd()
        {
            FastBarcode_Add(this);
        }


        /// <summary>
        /// Removes index 0 of the barcode adapter's items and then redraws. Nothing here checks the
        /// count, so callers must make sure the list holds at least one item.
        /// </summary>
        void RemoveFirstListItem()
        {
            ((ComboxItemAdapter)List_Barcode.Adapter).ListItem.RemoveAt(0);
            ((ComboxItemAdapter)List_Barcode.Adapter).NotifyDataSetChanged();
        }

        /// <summary>
        /// Has the EventHandler signature so it can be attached straight to a dialog button or
        /// close event. It only clears IsThreadGO, and any exception is swallowed.
        /// </summary>
        void ClearThreadRunning(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsThreadGO = false;
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// State for one print-selection callback: the per-entry check flags, the joined
        /// print-number text built so far, the bill's SeedID and the owning activity.
        /// </summary>
        private sealed class PrintSelectionHandler
        {
            public bool[] ListSelect;
            public string PC_Number_List;
            public string SeedID;
            public Bill_FZ_Activity Owner;

            /// <summary>
            /// Builds the print-number list from the selected entries and then runs the print
            /// sequence against Owner.
            /// </summary>
            internal void PrintSelected(object e, EventArgs i)
            {
                try
                {
                    // ListSelect[k] marks entry k of CommonVariable.PrintNumberList. If ListSelect
                    // is longer than that list, the index exception reaches the outer catch and
                    // nothing is printed.
                    for (int Count_Num = 0; Count_Num < ListSelect.Length; Count_Num++)
                    {
                        if (ListSelect[Count_Num] == true)
                        {
                            // The first match replaces the empty text and each later match is
                            // appended after the separator. With flags {true,false,true} and a
                            // start value of "", the result is entry0 + separator + entry2.
                            // PC_Number_List is not reset here, so a value left from an earlier
                            // call is extended.
                            if (PC_Number_List == "")
                            {
                                PC_Number_List = CommonVariable.PrintNumberList[Count_Num] ?? "";
                            }
                            else
                            {
                                PC_Number_List = PC_Number_List + LookupStrings.StringLookup.NG7y7jFGA9(1274) + CommonVariable.PrintNumberList[Count_Num];
                            }
                        }
                    }
                    // When nothing was selected, Bill_Print_SN is left at its previous value
                    // rather than being cleared.
                    if (PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    }
                    // The bill number is read from the first header row only when a bill-number
                    // column is configured. An empty header table throws inside the inner try, and
                    // the value stays "".
                    string Bill_WarmHouse_ID = "";
                    try
                    {
                        if (Owner.M_BillNo_ColumnName != null && Owner.M_BillNo_ColumnName != "")
                        {
                            Bill_WarmHouse_ID = Owner.M_DataTable.Rows[0][Owner.M_BillNo_ColumnName].ToString();
                        }
                    }
                    catch { };
                    // Temp_Bol starts true and is passed by ref. The default print below runs only
                    // if it is still true after the IsDef call returns.
                    bool Temp_Bol = true;
                    // SeedID is passed both as the header key value and as the detail key value.
                    XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(Owner, Owner.BillName, Owner.M_ID_ColumnName, SeedID, Owner.D_M_ID_ColumnName, SeedID, Owner.Bill_XMLID, Bill_WarmHouse_ID, ref Temp_Bol);

                    if (Temp_Bol == true)
                    {
                        FunctionSet.Andriod_To_PC_Print(Owner, Owner.BillName, Owner.M_ID_ColumnName, SeedID, Owner.D_M_ID_ColumnName, SeedID, Owner.Bill_XMLID, Bill_WarmHouse_ID, false);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Same print sequence as PrintSelectionHandler.PrintSelected, but the flags come from the
        /// dialog's ListItemChecked. The joined text is written into Parent.PC_Number_List, so it
        /// builds on whatever the parent already holds.
        /// </summary>
        private sealed class PrintListDialogState
        {
            public User_Dialog ShowList_P;
            public PrintSelectionHandler Parent;

            internal void PrintListSelected(object e, EventArgs i)
            {
                try
                {
                    // Index k of ListItemChecked is matched to CommonVariable.PrintNumberList[k],
                    // so the dialog's items must be listed in the same order as that list.
                    for (int Count_Num = 0; Count_Num < ShowList_P.ListItemChecked.Length; Count_Num++)
                    {
                        if (ShowList_P.ListItemChecked[Count_Num] == true)
                        {
                            if (Parent.PC_Number_List == "")
                            {
                                Parent.PC_Number_List = CommonVariable.PrintNumberList[Count_Num] ?? "";
                            }
                            else
                            {
                                Parent.PC_Number_List = Parent.PC_Number_List + LookupStrings.StringLookup.NG7y7jFGA9(1274) + CommonVariable.PrintNumberList[Count_Num];
                            }
                        }
                    }
                    // When no item is checked, Bill_Print_SN keeps its previous value.
                    if (Parent.PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = Parent.PC_Number_List;
                    }
                    string Bill_WarmHouse_ID = "";
                    try
                    {
                        // An empty header table or a missing column throws into the inner catch,
                        // and an empty bill number is passed to the print calls.
                        if (Parent.Owner.M_BillNo_ColumnName != null && Parent.Owner.M_BillNo_ColumnName != "")
                        {
                            Bill_WarmHouse_ID = Parent.Owner.M_DataTable.Rows[0][Parent.Owner.M_BillNo_ColumnName].ToString();
                        }
                    }
                    catch { };
                    // Printing goes ahead only if Temp_Bol is still true after User_ChangeClass
                    // has seen it by ref.
                    bool Temp_Bol = true;
                    XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(Parent.Owner, Parent.Owner.BillName, Parent.Owner.M_ID_ColumnName, Parent.SeedID, Parent.Owner.D_M_ID_ColumnName, Parent.SeedID, Parent.Owner.Bill_XMLID, Bill_WarmHouse_ID, ref Temp_Bol);

                    if (Temp_Bol == true)
                    {
                        FunctionSet.Andriod_To_PC_Print(Parent.Owner, Parent.Owner.BillName, Parent.Owner.M_ID_ColumnName, Parent.SeedID, Parent.Owner.D_M_ID_ColumnName, Parent.SeedID, Parent.Owner.Bill_XMLID, Bill_WarmHouse_ID, false);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Static delegate slots plus one shared Instance whose methods can be attached to them.
        /// Every OnPlaceholder method has an empty body, so an event wired to one runs and changes
        /// nothing. Only StopAutoBillRows changes state.
        /// </summary>
        [Serializable]
        private sealed class DialogHandlers
        {
            public static EventHandler PlaceholderSlot01;
            public static EventHandler PlaceholderSlot02;
            public static EventHandler PlaceholderSlot03;
            public static EventHandler PlaceholderSlot04;
            public static EventHandler PlaceholderSlot05;
            public static EventHandler PlaceholderSlot06;
            public static EventHandler PlaceholderSlot07;
            public static EventHandler PlaceholderSlot08;
            public static EventHandler PlaceholderSlot09;
            public static EventHandler PlaceholderSlot10;
            public static EventHandler PlaceholderSlot11;
            public static EventHandler PlaceholderSlot12;
            public static EventHandler PlaceholderSlot13;
            public static EventHandler PlaceholderSlot14;
            public static EventHandler PlaceholderSlot15;
            public static EventHandler PlaceholderSlot16;
            public static EventHandler PlaceholderSlot17;
            public static EventHandler PlaceholderSlot18;
            public static EventHandler PlaceholderSlot19;
            public static EventHandler PlaceholderSlot20;
            /// <summary>
            /// Slot 21 is the one typed for DialogClickEventArgs, which matches the signature of
            /// OnPlaceholderDialogClick.
            /// </summary>
            public static EventHandler<DialogClickEventArgs> PlaceholderSlot21;
            public static EventHandler PlaceholderSlot22;
            public static EventHandler PlaceholderSlot23;
            public static EventHandler PlaceholderSlot24;
            public static EventHandler PlaceholderSlot25;
            public static EventHandler PlaceholderSlot26;
            public static EventHandler PlaceholderSlot27;
            public static readonly DialogHandlers Instance = new DialogHandlers();

            internal void OnPlaceholder01(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder02(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder03(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder04(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder05(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder06(object e, EventArgs i)
            {
            }

            /// <summary>
            /// Sets the static stop flag read by Auto_Bill_Class. Nothing here sets it back to
            /// false.
            /// </summary>
            internal void StopAutoBillRows(object e, System.EventArgs i)
            {
                XH_Bill.Auto_Bill_Class.IsAuto_Bill_Row_IsStop = true;
            }

            internal void OnPlaceholder08(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder09(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder10(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder11(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder12(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder13(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder14(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder15(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder16(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder17(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder18(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder19(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder20(object e, EventArgs i)
            {
            }

            internal void OnPlaceholderDialogClick(object e, DialogClickEventArgs i)
            {
            }

            internal void OnPlaceholder22(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder23(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder24(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder25(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder26(object e, EventArgs i)
            {
            }

            internal void OnPlaceholder27(object e, EventArgs i)
            {
            }
        }

        /// <summary>
        /// Button callbacks for the pay dialog. Owner gives access to the amount and pay-code
        /// inputs and to the completion callback.
        /// </summary>
        private sealed class PayDialogHandler
        {
            public User_Dialog Pay_Dialog;
            public PayCompletionHandler Owner;

            /// <summary>
            /// Sets only the dialog's IsColse flag.
            /// </summary>
            internal void MarkPayDialogClosed(object ee, EventArgs ei)
            {
                Pay_Dialog.IsColse = true;
            }

            /// <summary>
            /// IsColse is set false first, so an early return on empty input leaves it false. It is
            /// set true only after the pay task has been started.
            /// </summary>
            internal void OnPaySubmit(object ee, EventArgs ei)
            {
                Pay_Dialog.IsColse = false;
                // Both inputs are trimmed, so text made only of spaces counts as empty and stops
                // the payment with a short toast.
                if (Owner.Money_Edit.Text.Trim() == "" || Owner.PayCode_Edit.Text.Trim() == "")
                {
                    Toast.MakeText(Owner.Owner, LookupStrings.StringLookup.NG7y7jFGA9(18622), ToastLength.Short).Show();
                    return;
                }

                // The progress dialog is handed to the task through Wat_Dialog, and IsShowBtn is
                // false, so this method never closes it.
                User_ProgressBarDialog Wat_Dialog = new User_ProgressBarDialog(Owner.Owner, Resource.Style.MyDialog);
                Wat_Dialog.IsShowBtn = false;
                Wat_Dialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18644));
                Wat_Dialog.Show();

                WX_Pay_Task task = new WX_Pay_Task();
                // The completion handler is attached before Execute, so it is already in place
                // when the task raises Pay_CloseEvent.
                task.Pay_CloseEvent += new EventHandler(Owner.OnPayCompleted);
                task.Wat_Dialog = Wat_Dialog;
                task.context = Owner.Owner;
                task.Pay_BarCode = Owner.PayCode_Edit.Text.Trim();
                task.Pay_total = Owner.Money_Edit.Text.Trim();
                task.Execute();
                Pay_Dialog.IsColse = true;
            }
        }

        /// <summary>
        /// Receives the pay task's result, then decides whether to save the bill.
        /// </summary>
        private sealed class PayCompletionHandler
        {
            public EditText Money_Edit;
            public EditText PayCode_Edit;
            public Bill_FZ_Activity Owner;

            internal void OnPayCompleted(object Payobj, EventArgs pay_e)
            {
                try
                {
                    // The result is compared as text after ToString. A null sender throws, and the
                    // catch shows that message as a long toast.
                    string TempRes = Payobj.ToString();
                    if (TempRes == LookupStrings.StringLookup.NG7y7jFGA9(18660)) //付款成功-保存数据库
                    {
                        // A starts true and is passed by ref to IsSave_Bill_PayComplete along with
                        // the trimmed amount and the result. The save runs only if A is still true
                        // afterwards and the detail table has at least one row.
                        bool A = true;
                        XH_Bill.User_ChangeClass.IsSave_Bill_PayComplete(Owner, ref A, Owner.BillName, this.Money_Edit.Text.Trim(), TempRes, ref Owner.M_CtrlList, false);
                        if (A == true)
                        {
                            if (Owner.D_DataTable.Rows.Count > 0)
                            {
                                // Calls the activity's save handler directly with null sender and
                                // arguments.
                                Owner.OnSaveClicked(null, null);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Toast.MakeText(Owner, ex.Message, ToastLength.Long).Show();
                }
            }
        }

        /// <summary>
        /// Shared data for one editable field: the label text shown in the dialog title and the
        /// owning activity.
        /// </summary>
        private sealed class EditRowState
        {
            public string Lab_Text;
            public Bill_FZ_Activity Owner;
        }

        /// <summary>
        /// Binds one EditText to a click handler that opens an input dialog for it.
        /// </summary>
        private sealed class EditButtonHandler
        {
            public EditText btn_E;
            public EditRowState Parent;

            internal void OnEditButtonClick(object s1, EventArgs e1)
            {
                try
                {
                    // The new EditDialogHandler keeps a link back to this handler so that its OK
                    // button can reach btn_E and the activity.
                    EditDialogHandler handler = new EditDialogHandler();
                    handler.Parent = this;
                    #region 如果弹出菜单有打开的菜单则关闭
                    // Resetting rightOpened and contentX closes any open side menu before the
                    // dialog appears.
                    Parent.Owner.billContainer.rightOpened = false;   //用户权限菜单是否弹出
                    Parent.Owner.billContainer.contentX = 0; //关闭所有打开菜单
                    #endregion
                    handler.Edit_Dialog = new User_Dialog(Parent.Owner, Resource.Style.MyDialog);
                    // Sets up a type-1 input dialog. Button 1 calls the activity's
                    // ToggleSoftKeyboard and button 2 copies the input back.
                    handler.Edit_Dialog.SetDialogType(1, true, Android.Text.InputTypes.Null);
                    handler.Edit_Dialog.IsPassWordType = false;
                    // The title is the label text placed between two lookup strings.
                    handler.Edit_Dialog.SetTitle(LookupStrings.StringLookup.NG7y7jFGA9(18672) + Parent.Lab_Text + LookupStrings.StringLookup.NG7y7jFGA9(8540));
                    handler.Edit_Dialog.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), new EventHandler(Parent.Owner.ToggleSoftKeyboard));
                    handler.Edit_Dialog.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(2678), new EventHandler(handler.OnEditDialogOk));
                    handler.Edit_Dialog.SetCancelable(false);
                    handler.Edit_Dialog.Show();
                }
                catch { }
            }
        }

        /// <summary>
        /// OK handler of the field-edit dialog.
        /// </summary>
        private sealed class EditDialogHandler
        {
            public User_Dialog Edit_Dialog;
            public EditButtonHandler Parent;

            internal void OnEditDialogOk(object e, EventArgs i)
            {
                // The dialog text is copied even when it is empty, so OK can clear the field.
                Parent.btn_E.Text = Edit_Dialog.InputEdit.Text;
                try
                {
                    // The system service is requested by a lookup string, and the cast to
                    // InputMethodManager throws if that string names a different service; the
                    // catch then skips the keyboard toggle. Forced toggling switches the soft
                    // keyboard's current state.
                    InputMethodManager Ipt = (InputMethodManager)Parent.Parent.Owner.GetSystemService(LookupStrings.StringLookup.NG7y7jFGA9(4752));
                    Ipt.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                }
                catch { }
            }
        }

        /// <summary>
        /// Holds the three left-menu check lists and the activity whose selectDataSet receives
        /// their saved state.
        /// </summary>
        private sealed class MenuSaveHandler
        {
            public ListView Menu_Add_ListView1;
            public ListView Menu_Add_ListView2;
            public ListView Menu_Add_ListView3;
            public Bill_FZ_Activity Owner;

            /// <summary>
            /// Collects the checked items from all three lists into one three-column table and
            /// saves it as XML.
            /// </summary>
            internal void OnSaveMenuClick(object e, EventArgs i)
            {
                try
                {
                    DataTable Temp_DataTable = new DataTable();
                    Temp_DataTable.Columns.Add(LookupStrings.StringLookup.NG7y7jFGA9(3036), typeof(string));
                    Temp_DataTable.Columns.Add(LookupStrings.StringLookup.NG7y7jFGA9(3056), typeof(string));
                    Temp_DataTable.Columns.Add(LookupStrings.StringLookup.NG7y7jFGA9(3076), typeof(string));
                    Temp_DataTable.TableName = LookupStrings.StringLookup.NG7y7jFGA9(3090);

                    // Each checked item adds one row: its CheckText, a constant naming the list it
                    // came from, and its TagString. With one checked item in list 1 and one in
                    // list 2, the table gets two rows in that order.
                    List<ListCheckData> CheckList1 = ((ListCheckAdapter)Menu_Add_ListView1.Adapter).ListCheck;
                    for (int Count_Num = 0; Count_Num < CheckList1.Count; Count_Num++)
                    {
                        if (CheckList1[Count_Num].CheckedValue)
                        {
                            Temp_DataTable.Rows.Add(CheckList1[Count_Num].CheckText, LookupStrings.StringLookup.NG7y7jFGA9(1326), CheckList1[Count_Num].TagString);
                        }
                    }

                    List<ListCheckData> CheckList2 = ((ListCheckAdapter)Menu_Add_ListView2.Adapter).ListCheck;
                    for (int Count_Num = 0; Count_Num < CheckList2.Count; Count_Num++)
                    {
                        if (CheckList2[Count_Num].CheckedValue)
                        {
                            Temp_DataTable.Rows.Add(CheckList2[Count_Num].CheckText, LookupStrings.StringLookup.NG7y7jFGA9(3762), CheckList2[Count_Num].TagString);
                        }
                    }

                    List<ListCheckData> CheckList3 = ((ListCheckAdapter)Menu_Add_ListView3.Adapter).ListCheck;
                    for (int Count_Num = 0; Count_Num < CheckList3.Count; Count_Num++)
                    {
                        if (CheckList3[Count_Num].CheckedValue)
                        {
                            Temp_DataTable.Rows.Add(CheckList3[Count_Num].CheckText, LookupStrings.StringLookup.NG7y7jFGA9(4402), CheckList3[Count_Num].TagString);
                        }
                    }

                    // RemoveAt(0) needs at least one existing table; an empty set throws, and the
                    // catch skips the save. The new table is appended at the end, so it is first
                    // only when the set held a single table.
                    Owner.selectDataSet.Tables.RemoveAt(0);
                    Owner.selectDataSet.Tables.Add(Temp_DataTable);
                    // The whole set is written, not just the new table, and only after the
                    // replacement.
                    FunctionSet.SaveXML(Owner.selectDataSet, LookupStrings.StringLookup.NG7y7jFGA9(3002), "");
                    Toast.MakeText(Owner, LookupStrings.StringLookup.NG7y7jFGA9(18684), ToastLength.Short).Show();
                    // Closes the left menu and calls Left_Menu_Set once the save has completed.
                    Owner.billContainer.leftOpened = false;
                    Owner.billContainer.contentX = 0;
                    Owner.Left_Menu_Set();
                }
                catch { }
            }
        }

        /// <summary>
        /// Keeps the click arguments so one of its methods can later open the colour/size view for
        /// the tapped row.
        /// </summary>
        private sealed class ItemClickHandler
        {
            public AdapterView.ItemClickEventArgs ItemArgs;
            public Bill_FZ_Activity Owner;

            /// <summary>
            /// Use this one for the multi-line grid. ItemArgs.Position indexes that grid's adapter,
            /// and the item's SourceRow is passed on.
            /// </summary>
            internal void OnGridItemClick()
            {
                Owner.Goods_ListView_ItemClick_ShowColorSize(Owner, ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter)[ItemArgs.Position].SourceRow);
            }

            /// <summary>
            /// Use this one for the plain goods list. The position must index Goods_ListView's
            /// adapter, not the grid's.
            /// </summary>
            internal void OnListItemClick()
            {
                Owner.Goods_ListView_ItemClick_ShowColorSize(Owner, ((GridViewAdapter)Owner.Goods_ListView.Adapter)[ItemArgs.Position].SourceRow);
            }
        }

        private sealed partial class ColorSizeContext2
        {
            /// <summary>
            /// Working data for a colour/size step: the current colour and size tables, the chosen
            /// goods row, a stock ID and a Scope reference.
            /// </summary>
            public DataTable Curr_ColorTable;
            public DataTable Curr_SizeTable;
            public DataRow Gooods_SelectRow;
            public string StockID;
            public ActivityScope Scope;
        }
    }
}
