/*
 * Adds a goods line to the bill body in a serial-number-aware way: it validates, updates or
 * inserts the detail row, and attaches any serial numbers. Add_Goods_Enter_Click is the entry
 * point. With a typed serial it checks SN_Privilege.SN_Table for a duplicate and passes a one-row
 * table to AddGoodsList. For serial-managed goods without one, it opens a dialog whose list is
 * filled through AddSnItem. Otherwise it calls AddGoodsList with no serials. AddGoodsList reads
 * and then clears the shared SelectRow, so SelectRow must be set before any of these run.
 * GoodsSumValue and SumValue compute body totals afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;

using System.Data;

using Licensing.Core;

using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region 添加商品)

        /// <summary>
        /// 输序列号添加商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void Add_Goods_Enter_Click(object sender, EventArgs e)
        {
            // Every path below reads the goods ID from SelectRow, so nothing happens until a goods
            // row has been chosen.
            if (SelectRow == null)
            { return; }

            // Stays empty when the handler turns b_1 off, so the duplicate lookup below then
            // matches the serial against every goods item in SN_Table rather than only the
            // selected one.
            string SNSelectstr = "";
            // Defaults to true so serials are scoped per goods item; billHandler can clear it by
            // ref, and an exception from the handler leaves whatever value was set before it
            // threw.
            bool b_1 = true;
            try
            {
                // With no billHandler the per-goods scoping always applies.
                if (billHandler != null)
                {
                    billHandler.SN_isOneGoods_Handle(this, BillName, ref b_1);
                }
            }
            catch { }
            if (b_1)
            {
                // String-typed ID columns need a quoted literal for DataTable.Select, with single
                // quotes doubled: an ID A'1 becomes 'A''1'. Numeric columns are appended unquoted.
                if (D_DataTable.Columns[D_GoodsID_ColumnName].DataType.ToString().ToUpper() == "SYSTEM.STRING")
                {
                    SNSelectstr = ResourceStrings.ReadStoredString(4884) + D_GoodsID_ColumnName + "='" + SelectRow[D_GoodsID_ColumnName].ToString().Replace("'", "''") + "' ";
                }
                else
                {
                    SNSelectstr = ResourceStrings.ReadStoredString(4884) + D_GoodsID_ColumnName + "=" + SelectRow[D_GoodsID_ColumnName].ToString();
                }
            }

            // A serial already entered in the main form skips the dialog and becomes the only
            // serial for the new line.
            if (Select_SN_Value != "")      //有序列号
            {
                //如果原已有添加序列号
                if (SN_Privilege.SN_Table.Select(SN_Privilege.Sn_SerialNumberColumn + "='" + Select_SN_Value.Replace("'", "''") + "' " + SNSelectstr).Length > 0)
                {
                    // A duplicate serial stops the add; the confirm box clears and refocuses the
                    // serial input so the user can scan again. Any UI failure is swallowed and the
                    // method still returns.
                    try
                    {
                        RunOnUiThread(() =>
                        {
                            FentaRix.Global_Variables.FunctionSet.Message_Confirm_No_Exit(this, "序列号：" + Select_SN_Value + "已存在，请用物理机查看物理库存或其他单据是否重复占用", true, new EventHandler((s2, e2) =>
                            {
                                try
                                {
                                    Edit_SN_Add.Text = "";
                                    Edit_SN_Add.RequestFocus();
                                    InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                                    inputMethodManager.ShowSoftInput(this.Edit_SN_Add, ShowFlags.Forced);
                                    inputMethodManager.HideSoftInputFromWindow(this.Edit_SN_Add.WindowToken, HideSoftInputFlags.Forced);
                                    inputMethodManager.ShowSoftInput(this.Edit_SN_Add, ShowFlags.Forced);
                                    inputMethodManager.HideSoftInputFromWindow(this.Edit_SN_Add.WindowToken, HideSoftInputFlags.Forced);
                                }
                                catch
                                {
                                }
                            }));
                         });
                    }
                    catch
                    {
                    }
                    return;
                }
                // Builds a one-column table named after SN_Privilege.Sn_SerialNumberColumn, which
                // is the column AddGoodsList reads when it attaches serials to the row.
                DataTable D_Table = new DataTable();
                D_Table.Columns.Add(SN_Privilege.Sn_SerialNumberColumn, typeof(System.String));
                D_Table.Rows.Add(new object[] { Select_SN_Value });

                AddGoodsList(this, D_Table);
                return;
            }

            //输序列号是否选择可选且绑定表格
            if (SN_Privilege.SN_Type != 0)
            {
                // Left empty if SelectRow lacks the goods-ID column, so Get_Goods_IsSN gets an
                // empty ID instead of an exception.
                string v_1 = "";
                try
                {
                    v_1 = SelectRow[D_GoodsID_ColumnName].ToString();
                }
                catch
                {
                }
                // The dialog is used only when the goods item is serial-managed and a serial table
                // name is set; otherwise the line is added without serials.
                if (SN_ChangeClass.Get_Goods_IsSN(this, BillName, ref SelectRow, v_1) && SN_Privilege.SN_TableName != "")
                {
                    LinearLayout LinearLayout_Layout_1 = new LinearLayout(this);

                    // Inflated without attaching to the throwaway parent; the view is given to
                    // SN_Dialog later.
                    View view_1 = LayoutInflater.Inflate(Resource.Layout.Add_SN_List, LinearLayout_Layout_1, false);

                    LinearLayout LinearLayout_1 = view_1.FindViewById<LinearLayout>(Resource.Id.Add_SN_LinearLayout11);
                    LinearLayout LinearLayout_2 = view_1.FindViewById<LinearLayout>(Resource.Id.Add_SN_LinearLayout_In_1);
                    TableLayout TableLayout_1 = view_1.FindViewById<TableLayout>(Resource.Id.Add_SN_TableLayout_In_2);
                    TableLayout TableLayout_2 = view_1.FindViewById<TableLayout>(Resource.Id.Add_SN_TableLayout_Select);

                    Button Btn_SN_CreateAdd = view_1.FindViewById<Button>(Resource.Id.Add_SN_Button_In_Create);
                    Button Btn_SN_SelectAdd = view_1.FindViewById<Button>(Resource.Id.Add_SN_Button_Select);
                    Button Btn_Sn_BarCodeAdd = view_1.FindViewById<Button>(Resource.Id.Add_SN_Button_BarCodeAdd);

                    EditText Edit_Sn_In_Code = view_1.FindViewById<EditText>(Resource.Id.Add_SN_EditText_In_Code);
                    EditText Edit_Sn_In_CSS = view_1.FindViewById<EditText>(Resource.Id.Add_SN_EditText_In_CSS);
                    EditText Edit_Sn_In_Start = view_1.FindViewById<EditText>(Resource.Id.Add_SN_EditText_In_Start);
                    EditText Edit_Sn_In_End = view_1.FindViewById<EditText>(Resource.Id.Add_SN_EditText_In_End);
                    EditText Edit_Sn_Select_Txt = view_1.FindViewById<EditText>(Resource.Id.Add_SN_EditText_Select_Txt);
                    EditText Edit_Sn_BarCode = view_1.FindViewById<EditText>(Resource.Id.Add_SN_EditText_BarCode);
                    EditText Edit_Sn_No_Number = view_1.FindViewById<EditText>(Resource.Id.Add_SN_EditText_No_Number);
                    ListView LView_SN = view_1.FindViewById<ListView>(Resource.Id.Add_SN_ListView);

                    //序列号列表
                    List<ComBoxItemData> SN_ItemList = new List<ComBoxItemData>();
                    // The adapter wraps SN_ItemList. AddSnItem and the other helpers reach the
                    // list only through LView_SN.Adapter and cast it back to SN_ItemAdapter.
                    SN_ItemAdapter SN_Adapter = new SN_ItemAdapter(this, SN_ItemList);
                    LView_SN.Adapter = SN_Adapter;

                    //根据数量自动生成的SN添加起始框
                    Edit_Sn_In_Start.Text = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(null, ResourceStrings.ReadStoredString(11574), "");
                    // A blank stored start value is treated as 0.
                    if (Edit_Sn_In_Start.Text.Trim() == "")
                    {
                        Edit_Sn_In_Start.Text = "0";
                    }
                    try
                    {
                        // The start field shows the stored value plus one: a stored "41" shows
                        // "42". Non-numeric text is left as read because the conversion exception
                        // is swallowed.
                        Edit_Sn_In_Start.Text = (Convert.ToInt32(Edit_Sn_In_Start.Text) + 1).ToString();
                    }
                    catch
                    {
                    }
                    Edit_Sn_In_Code.Text = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(null, ResourceStrings.ReadStoredString(11592), "");
                    Edit_Sn_No_Number.Text = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(null, ResourceStrings.ReadStoredString(11610), "");
                    // Falls back to "CNumber" when nothing is stored.
                    if (Edit_Sn_No_Number.Text.Trim() == "")
                    {
                        Edit_Sn_No_Number.Text = "CNumber";
                    }

                    // Declared before the key listener so the lambda can close over it; it is
                    // assigned before the dialog is shown, so a key event sees the real dialog.
                    User_Dialog SN_Dialog = null;

                    //自动生成位数
                    string[] SN_CSS = new string[] { "1", "2", "3", "4", "5", "6" };
                    FentaRix.EditTextKeyListener KeyEvent_1 = new FentaRix.EditTextKeyListener();
                    KeyEvent_1.KeyUpEvent += new FentaRix.KeyEventHander((v_2, k_2) =>
                    {
                        // Acts only when ReadKeyCode maps the key to 1. Other keys pass through
                        // untouched.
                        if (ReadKeyCodeAction.ReadKeyCode((int)k_2.KeyCode) == 1)
                        {
                            // Pressing the key again on the serial just added, or on an empty box,
                            // closes the dialog. A scanner that repeats the same code therefore
                            // ends entry instead of adding a duplicate.
                            if (Edit_Sn_BarCode.Text == SN_Barcode || Edit_Sn_BarCode.Text.Trim() == "")
                            {
                                if (Edit_Sn_BarCode.Text == SN_Barcode)
                                {
                                    Edit_Sn_BarCode.Text = "";
                                }
                                // When the text equals SN_Barcode it is cleared first, so a
                                // reopened dialog does not start with the old serial.
                                User_Dialog.CloseDialog(SN_Dialog);
                            }
                            else
                            {
                                // Stored before adding, so the next key press on the same text is
                                // treated as the close request above.
                                SN_Barcode = Edit_Sn_BarCode.Text;
                                try
                                {
                                    RunOnUiThread(() =>
                                    {
                                        string ErrMsg_BarCode = "";
                                        // Errors build up in ErrMsg_BarCode; the box is cleared
                                        // only on success, so a rejected serial stays visible next
                                        // to the error message.
                                        AddSnItem(this, Edit_Sn_BarCode.Text, LView_SN, ref ErrMsg_BarCode);
                                        ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                                        if (ErrMsg_BarCode == "")
                                        {
                                            Edit_Sn_BarCode.Text = "";
                                        }
                                        else
                                        {
                                            FentaRix.Global_Variables.FunctionSet.Message_Error_NoException(this, BillName, ErrMsg_BarCode);
                                        }
                                    });
                                }
                                catch
                                {
                                }
                            }
                        }
                        // Returning false leaves the key event unconsumed, so normal EditText
                        // handling still runs.
                        return false;
                    });
                    Edit_Sn_BarCode.SetOnKeyListener(KeyEvent_1);

                    // The digit-count field accepts no typing and shows no cursor; its value
                    // changes only by tapping, which cycles through SN_CSS.
                    Edit_Sn_In_CSS.InputType = Android.Text.InputTypes.Null;
                    Edit_Sn_In_CSS.SetCursorVisible(false);
                    Edit_Sn_In_CSS.Text = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(null, ResourceStrings.ReadStoredString(11730), "");
                    if (Edit_Sn_In_CSS.Text.Trim() == "")
                    {
                        Edit_Sn_In_CSS.Text = "1";
                    }
                    Edit_Sn_In_CSS.Click += new EventHandler((s_2, e_2) =>
                    {
                        // FindIndex gives -1 for text not in SN_CSS, so the tap shows "1". Tapping
                        // on "6" gives index 6, which equals Length and wraps to 0, also showing
                        // "1".
                        int index = SN_CSS.ToList().FindIndex(a_2 => a_2 == Edit_Sn_In_CSS.Text);
                        try
                        {
                            index += 1;
                            if (index == SN_CSS.Length)
                            {
                                index = 0;
                            }
                        }
                        catch { }
                        Edit_Sn_In_CSS.Text = SN_CSS[index];
                    });

                    //输条码只允许物理库存出入库
                    if (SN_Privilege.Is_Out == 0)
                    {
                        // With Is_Out 0 the select table is hidden and the create and scan inputs
                        // stay visible.
                        TableLayout_2.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // For any other Is_Out the create inputs are hidden, leaving the select
                        // area.
                        LinearLayout_2.Visibility = ViewStates.Gone;
                        TableLayout_1.Visibility = ViewStates.Gone;

                        //添加按钮时框框清空
                        Btn_SN_SelectAdd.Click += new EventHandler((s_2, e_2) =>
                        {
                            Edit_Sn_BarCode.Text = "";
                        });
                    }
                    Btn_SN_CreateAdd.Click += new EventHandler((s_2, e_2) =>
                    {
                        // Generation from the start, end, code and digit-count fields is delegated
                        // to CreateManageAdd, which receives the same list and barcode box.
                        CreateManageAdd(LView_SN, Edit_Sn_BarCode, Edit_Sn_In_Start, Edit_Sn_In_End, Edit_Sn_In_Code, Edit_Sn_In_CSS);
                    });
                    //只输条码添加框显示字体
                    Edit_Sn_BarCode.SetSingleLine(true);
                    //只输条码模式，按钮添加
                    Btn_Sn_BarCodeAdd.Click += new EventHandler((s_2, e_2) =>
                    {
                        // Same add as the key listener, but without the repeat-to-close check.
                        // AddSnItem does not refresh the list, so the adapter is notified here.
                        string ErrMsg_BarCode = "";
                        AddSnItem(this, Edit_Sn_BarCode.Text, LView_SN, ref ErrMsg_BarCode);
                        ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                        if (ErrMsg_BarCode == "")
                        {
                            Edit_Sn_BarCode.Text = "";
                        }
                        else
                        {
                            FentaRix.Global_Variables.FunctionSet.Message_Error_NoException(this, BillName, ErrMsg_BarCode);
                        }
                    });

                    //条码框获取焦点，防止键盘比输入快等情况
                    Edit_Sn_BarCode.Focusable = true;
                    // Focus is given to the barcode box before the dialog opens so the first scan
                    // lands there.
                    Edit_Sn_BarCode.FocusableInTouchMode = true;
                    Edit_Sn_BarCode.RequestFocus();

                    // Assigned here, after all listeners have been wired, and the closures above
                    // read this value when they run.
                    SN_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    SN_Dialog.SetMessageView(view_1);
                    SN_Dialog.SetTitle("注意：添加完成点击\"完成\"退出！");
                    SN_Dialog.SetButton1("完成", new EventHandler((d, w) =>
                    {
                    }));
                    SN_Dialog.SetButton2("取消", new EventHandler((d, w) =>
                    {
                    }));
                    // Not cancelable, so the dialog closes only through its buttons or the
                    // repeat-scan key path.
                    SN_Dialog.SetCancelable(false);
                    SN_Dialog.Show();

                    // Returns without calling AddGoodsList; the row is added later, outside this
                    // method.
                    return;
                }
                else
                {
                    // Goods that are not serial-managed are added with no serial table.
                    AddGoodsList(this, null);
                    return;
                }
            }
            else
            {
                // With SN_Type 0 no serial check is made at all.
                AddGoodsList(this, null);
                return;
            }
        }

        /// <summary>
        /// Checks one serial against the selected goods and stock and adds it to the dialog list.
        /// The list is not refreshed here, so callers must call NotifyDataSetChanged. Each problem
        /// is appended to ErrMsg as a new line, so a run over many serials builds a multi-line
        /// message.
        /// </summary>
        private void AddSnItem(Context e, string Add_SN, ListView LView_SN, ref string ErrMsg)
        {
            try
            {
                string Stock_1 = "";
                // The detail-level stock control takes priority; the bill-level stock is used only
                // when no detail stock control exists.
                if (Ctrl_D_Stock != null)
                {
                    Stock_1 = Ctrl_D_Stock.ReturnID;
                }
                else if (Ctrl_Bill_Stock != null)
                {
                    Stock_1 = Ctrl_Bill_Stock.ReturnID;
                }
                string ErrMsg2 = "";
                // Is_Out is passed as a bool: 0 maps to false and every other value to true.
                if (SN_ChangeClass.Get_GoodsSN_IsAdd(e, BillName, SN_Privilege.Is_Out == 0 ? false : true, SelectRow[D_GoodsID_ColumnName].ToString(), Stock_1, Add_SN, SelectRow, D_CtrlList))
                {
                    SN_ItemAdapter SNList = (SN_ItemAdapter)LView_SN.Adapter;

                    //列表添加
                    bool b = false;
                    // Linear scan by exact text match; it stops at the first match.
                    for (int i = 0; i < SNList.ListItem.Count; i++)
                    {
                        if (Add_SN == SNList.ListItem[i].ItemText)
                        {
                            b = true;

                            // An entry whose TagObj1 is true was added in this dialog, so the
                            // repeat is reported as a duplicate. Other entries get a confirm box
                            // that clears the main serial input.
                            if (Convert.ToBoolean(SNList.ListItem[i].TagObj1))
                            {
                                ErrMsg += "\n物料序列号[" + Add_SN + "]重复";
                            }
                            else
                            {
                                try
                                {
                                    ((Activity)e).RunOnUiThread(() =>
                                    {
                                        FentaRix.Global_Variables.FunctionSet.Message_Confirm_No_Exit(e, "物料序列号：" + Add_SN + "已存在，请用物理机查看物理库存或其他单据是否重复占用", true, new EventHandler((s2, e2) =>
                                        {
                                            try
                                            {
                                                Edit_SN_Add.Text = "";
                                                Edit_SN_Add.RequestFocus();
                                                InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                                                inputMethodManager.ShowSoftInput(this.Edit_SN_Add, ShowFlags.Forced);
                                                inputMethodManager.HideSoftInputFromWindow(this.Edit_SN_Add.WindowToken, HideSoftInputFlags.Forced);
                                                inputMethodManager.ShowSoftInput(this.Edit_SN_Add, ShowFlags.Forced);
                                                inputMethodManager.HideSoftInputFromWindow(this.Edit_SN_Add.WindowToken, HideSoftInputFlags.Forced);
                                            }
                                            catch
                                            {
                                            }
                                        }));
                                    });
                                }
                                catch
                                {
                                }
                            }
                            break;
                        }
                    }
                    // New entries are tagged true so a later scan of the same text is recognised
                    // as a duplicate.
                    if (!b)
                    {
                        ComBoxItemData NewItem = new ComBoxItemData();
                        NewItem.ItemText = Add_SN;
                        NewItem.TagObj1 = true;
                        SNList.ListItem.Add(NewItem);
                    }
                }
                else
                {
                    //数量不够或已存在物料序列号的情形
                    if (SN_Privilege.Is_Out == 0)
                    {
                        // The fallback text differs by direction: with Is_Out 0 the serial is
                        // reported as already existing, otherwise as not found.
                        if (ErrMsg2 != "")
                        {
                            ErrMsg += "\n" + ErrMsg2;
                        }
                        else
                        {
                            ErrMsg += "\n物料序列号[" + Add_SN + "]" + "已存在";
                        }
                    }
                    else
                    {
                        if (ErrMsg2 != "")
                        {
                            ErrMsg += "\n" + ErrMsg2;
                        }
                        else
                        {
                            ErrMsg += "\n物料序列号[" + Add_SN + "]" + "哪里获取的，暂未找到该序列号";
                        }
                    }
                }
            }
            catch (System.Exception el)
            {
                // Exceptions are turned into message lines rather than thrown, so a bad serial
                // does not stop a batch in AddSnItems.
                ErrMsg += "\n" + el.Message;
            }
        }

        /// <summary>
        /// 添加以逗号分隔的多个序列号
        /// </summary>
        private void AddSnItems(Context e, string Add_SN, ListView LView_SN, ref string ErrMsg)
        {
            try
            {
                // Each comma-separated part goes through AddSnItem in order. Empty parts, for
                // example from a trailing comma, are passed on as empty serials.
                string[] SN_Array = Add_SN.Split(new char[] { ',' });
                for (int i = 0; i < SN_Array.Length; i++)
                {
                    AddSnItem(e, SN_Array[i], LView_SN, ref ErrMsg);
                }
            }
            catch (System.Exception el)
            {
                ErrMsg += "\n" + el.Message;
            }
            // A ref parameter cannot be captured in a lambda, so the accumulated text is copied
            // into a local before being posted to the UI thread.
            string Show_ErrMsg = ErrMsg;
            try
            {
                ((Activity)e).RunOnUiThread(() =>
                {
                    ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                    if (Show_ErrMsg != "")
                    {
                        FentaRix.Global_Variables.FunctionSet.Message_Error_NoException(e, BillName, Show_ErrMsg);
                    }
                });
            }
            catch { }
        }

        /// <summary>
        /// Adds one serial like AddSnItem, but shows its own messages instead of returning them.
        /// The list change is posted to the UI thread, and any progress indicator is hidden at the
        /// end.
        /// </summary>
        private void AddSnFromInput(Context e, string Add_SN, ListView LView_SN)
        {
            try
            {
                string stock = "";
                if (Ctrl_D_Stock != null)
                {
                    stock = Ctrl_D_Stock.ReturnID;
                }
                else if (Ctrl_Bill_Stock != null)
                {
                    stock = Ctrl_Bill_Stock.ReturnID;
                }

                // Same stock choice and Is_Out mapping as AddSnItem.
                if (SN_ChangeClass.Get_GoodsSN_IsAdd(e, BillName, SN_Privilege.Is_Out == 0 ? false : true, SelectRow[D_GoodsID_ColumnName].ToString(), stock, Add_SN, SelectRow, D_CtrlList))
                {
                    SN_ItemAdapter SNList = (SN_ItemAdapter)LView_SN.Adapter;

                    //列表添加
                    bool b = false;
                    for (int i = 0; i < SNList.ListItem.Count; i++)
                    {
                        if (Add_SN == SNList.ListItem[i].ItemText)
                        {
                            b = true;

                            if (Convert.ToBoolean(SNList.ListItem[i].TagObj1))
                            {
                                FunctionSet.MessgeError(e, null, "添加序列号[" + Add_SN + "]重复", "", "", true);
                            }
                            else
                            {
                                ((Activity)e).RunOnUiThread(() =>
                                {
                                });
                            }

                            break;
                        }
                    }
                    if (!b)
                    {
                        // The item is added to the list on the UI thread; this method does not
                        // refresh the adapter.
                        ComBoxItemData NewItem = new ComBoxItemData();
                        NewItem.ItemText = Add_SN;
                        NewItem.TagObj1 = true;
                        ((Activity)e).RunOnUiThread(() =>
                        {
                            SNList.ListItem.Add(NewItem);
                        });
                    }
                }
                else
                {
                    ((Activity)e).RunOnUiThread(() =>
                    {
                        // A failed check is always reported with the occupied-serial message,
                        // whatever the value of Is_Out.
                        FentaRix.Global_Variables.FunctionSet.Message_Confirm_No_Exit(this, "序列号：" + Add_SN + "已存在，请用物理机查看物理库存或其他单据是否重复占用", true, new EventHandler((s2, e2) =>
                        {
                            try
                            {
                                Edit_SN_Add.Text = "";
                                Edit_SN_Add.RequestFocus();
                                InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                                inputMethodManager.ShowSoftInput(this.Edit_SN_Add, ShowFlags.Forced);
                                inputMethodManager.HideSoftInputFromWindow(this.Edit_SN_Add.WindowToken, HideSoftInputFlags.Forced);
                                inputMethodManager.ShowSoftInput(this.Edit_SN_Add, ShowFlags.Forced);
                                inputMethodManager.HideSoftInputFromWindow(this.Edit_SN_Add.WindowToken, HideSoftInputFlags.Forced);
                            }
                            catch
                            {
                            }
                        }));
                    });
                }
            }
            catch (System.Exception el)
            {
                // Any exception is shown to the user here, and the progress hide below still runs.
                FentaRix.Global_Variables.FunctionSet.MessgeError(e, el, "", "序列号添加异常", BillName + "->序列号保存时异常验证!", true);
            }
            try
            {
                ((Activity)e).RunOnUiThread(HideProgressIfShown);
            }
            catch { }
        }

        /// <summary>
        /// 添加表身商品
        /// 返回是否阻止添加商品行
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_SN_Table">Add方法中选择的列表或输入条码框的单个条码的列表</param>
        /// <param name="Old_ChangeRow">原行，有值是替换或复制粘贴单行</param>
        /// <returns></returns>
        protected virtual string AddGoodsList(Context context, DataTable Add_SN_Table, DataRow Old_ChangeRow = null, int Old_Index = -1)
        {
            // Returns the validation text. An empty result means the line was added or updated, or
            // that there was nothing to do (SelectRow null) or that billHandler stopped the add.
            string Error_String = "";

            try
            {
                if (SelectRow == null)
                {
                    return Error_String;
                }

                // Mandatory body fields are checked first; in fast-barcode mode the failure is
                // only returned, with no dialog.
                if (!FentaRix.Global_Variables.FunctionSet.NotNull_Check(context, ref D_CtrlList, BillName, ref Error_String))
                {
                    if (!Is_FastBarcode)
                    {
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            FentaRix.Global_Variables.FunctionSet.Message_Error_NoException(context, BillName, "商品添加之前验证：" + Error_String);
                        });
                    }
                    return Error_String;
                }
                // When serials are supplied, the quantity control is set to the serial count
                // before validation, so two serials produce a quantity of 2.
                if (Add_SN_Table != null)
                {
                    try
                    {
                        if (Add_SN_Table.Rows.Count > 0)
                        {
                            //计算表身Qty添加序列号之后的总序列号Qty
                            if (Ctrl_D_GoodsNumber != null)
                                Ctrl_D_GoodsNumber.ShowText = Add_SN_Table.Rows.Count.ToString();
                        }
                    }
                    catch
                    {
                    }
                }
                try
                {
                    // The serial table passed here is also used by this check; a false result
                    // returns its message and, outside fast-barcode mode, shows it and then calls
                    // billHandler's callback.
                    if (!User_ChangeClass.Add_Goods_Before_Judge(context, BillName, Bill_TypeID, D_DataTable, SN_Privilege.SN_Table, Add_SN_Table, SelectRow, ref M_CtrlList, ref D_CtrlList, false, false, ref Error_String))
                    {
                        if (!Is_FastBarcode)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                FentaRix.Global_Variables.FunctionSet.Message_Error_NoException(context, BillName, "商品添加验证：" + Error_String, false, () =>
                                {
                                    if (billHandler != null)
                                    {
                                        billHandler.AddGoods_Verify_Callback(context);
                                    }
                                });
                            });
                        }
                        return Error_String;
                    }
                }
                catch (System.Exception el)
                {
                    Error_String = el.Message;
                    if (!Is_FastBarcode)
                    {
                        FunctionSet.MessgeError(context, el, "", "添加商品异常！", "", true);
                    }
                    return Error_String;
                }

                //添加单据之前的验证
                bool b = false;
                if (billHandler != null)
                {
                    bool Is_Continue = true;
                    // The handler can stop the add by setting Is_Continue to false; the method
                    // then returns "" and leaves SelectRow as it is.
                    billHandler.AddGoodsList_Before(context, ref Is_Continue);
                    if (!Is_Continue)
                    {
                        return "";
                    }
                }

                // An existing detail row returned by FindGoodsList is updated in place; otherwise
                // a new row is appended and b records that for AddGoodsList_Last.
                DataRow Detail = FindGoodsList();
                DataRow NewRow_1 = null;
                if (Detail == null)
                {
                    b = true;
                    NewRow_1 = GoodsList_Add(context, Old_Index);

                    //立即保存到Sqlite数据库中,修改单据除外
                    if (NewRow_1 != null)
                    {
                        // A non-empty M_Main_ID means an existing bill, so the change backup is
                        // used; new bills use the new-bill backup. Each backup runs only when its
                        // CommonVariable flag is on.
                        if (M_Main_ID != "")
                        {
                            if (CommonVariable.Temporary_Change_BackUp)
                            {
                                FunctionSet.Temporary_Sqlite_Change_Save(context, D_TableName_CE, Convert.ToInt32(NewRow_1[CommonVariable.PDA_RowNum]), NewRow_1, M_Main_ID, IsCheck_IsPDA);
                            }
                        }
                        else
                        {
                            if (CommonVariable.Temporary_NewBill_BackUp)
                            {
                                FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(NewRow_1[CommonVariable.PDA_RowNum]), NewRow_1, ResourceStrings.ReadStoredString(11868));
                            }
                        }
                    }

                    try
                    {
                        if (Old_ChangeRow != null)
                        {
                            //原行值覆盖到现行值后给现行值添加指定值
                            try
                            {
                                // For replace or copy, the fields named in UpperItemNames are
                                // copied from the old row one at a time; a missing column skips
                                // only that field.
                                for (int k = 0; k < UpperItemNames.Count; k++)
                                {
                                    try
                                    {
                                        NewRow_1[UpperItemNames[k].ToString()] = Old_ChangeRow[UpperItemNames[k].ToString()];
                                    }
                                    catch { }
                                }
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
                else
                {
                    // The row number is read before the update so the old backup entry can be
                    // deleted even if the update changes it.
                    int PDA_RowNum = Convert.ToInt32(Detail[CommonVariable.PDA_RowNum]);
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        NewRow_1 = GoodsList_Updata2(context, Detail);
                    }
                    else
                    {
                        NewRow_1 = GoodsList_Updata(context, Detail);
                    }

                    //修改到Sqlite数据库中
                    if (NewRow_1 != null)
                    {
                        if (M_Main_ID != "")
                        {
                            if (CommonVariable.Temporary_Change_BackUp)
                            {
                                // The old backup entry is deleted before the updated row is saved,
                                // so each row has one backup entry.
                                FunctionSet.Temporary_Sqlite_Change_Delete(context, D_TableName_CE, PDA_RowNum, "原单数据清除！");
                                FunctionSet.Temporary_Sqlite_Change_Save(context, D_TableName_CE, Convert.ToInt32(NewRow_1[CommonVariable.PDA_RowNum]), NewRow_1, M_Main_ID, IsCheck_IsPDA);
                            }
                        }
                        else
                        {
                            if (CommonVariable.Temporary_NewBill_BackUp)
                            {
                                FunctionSet.Temporary_Sqlite_New_Delete(context, D_TableName_CE, PDA_RowNum, ResourceStrings.ReadStoredString(11868));
                                FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(NewRow_1[CommonVariable.PDA_RowNum]), NewRow_1, ResourceStrings.ReadStoredString(11868));
                            }
                        }
                    }
                }

                //添加序列号表格
                if (Add_SN_Table != null && Add_SN_Table.Rows.Count > 0)
                {
                    // Same stock priority as the serial checks, so serials are attached against
                    // the stock they were checked against.
                    string Stock = "";
                    if (Ctrl_D_Stock != null)
                    {
                        Stock = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        Stock = Ctrl_Bill_Stock.ReturnID;
                    }
                    // Each serial is attached to NewRow_1 and added to SN_Privilege.SN_Table by
                    // ref, which the duplicate checks above then see.
                    for (int i = 0; i < Add_SN_Table.Rows.Count; i++)
                    {
                        SN_ChangeClass.GoodsSN_AddRow(context, BillName, Bill_TypeID, SN_Privilege.Is_Out == 0 ? false : true, ref SN_Privilege.SN_Table, ref NewRow_1, Stock, Add_SN_Table.Rows[i][SN_Privilege.Sn_SerialNumberColumn].ToString(), SN_Privilege.SN_TableName_CE, false);
                    }
                }

                //清除表身重录数据
                Clear_D_CtrlListText_Value(false, 0);

                ((Activity)context).RunOnUiThread(UpdateGoodsSummary);


                // In barcode-only mode each scanned code is recorded once in Add_BarCodeList;
                // barCodeText is cleared either way.
                if (Bill_SN_Activity.User_Privilege.IsBarCodeOnly && !Add_BarCodeList.Contains(barCodeText))
                {
                    Add_BarCodeList.Add(barCodeText);
                }
                barCodeText = "";

                if (SelectRow != null)
                {
                    // Clearing SelectRow means a repeated call does nothing until a new goods item
                    // is chosen.
                    SelectRow = null;
                }

                if (billHandler != null)
                {
                    // b is true when a new row was added and false when an existing row was
                    // updated.
                    billHandler.AddGoodsList_Last(context, b, NewRow_1);
                }
            }
            catch (System.Exception el)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(context, el, "", ResourceStrings.ReadStoredString(11914), BillName ?? "", true);
            }

            return Error_String;
        }



        /// <summary>
        /// 表注添加汇总
        /// </summary>
        protected virtual void SumValue()
        {
            // Totals are recalculated on the UI thread because they update views.
            RunOnUiThread(UpdateGoodsSummaryWithPrice);
        }
        /// <summary>
        /// 添加之后根据返回的表身数据表和表身相关标签名获取合计信息(只用于表体行合计，表头合计另算)
        /// </summary>
        /// <param name="ColumnName">数量列</param>
        /// <param name="LabText">显示标题字母</param>
        public string GoodsSumValue(string ColumnName, string LabText)
        {
            // An empty column name gives an empty label rather than a sum.
            if (ColumnName == "")
            {
                return "";
            }

            // Labels containing the amount word are hidden when the user may not see prices.
            if (Bill_SN_Activity.User_Privilege.IsNotShowPrice && LabText.Contains("金额"))
            {
                return "";
            }

            try
            {
                double SumDouble = 0;
                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                {
                    try
                    {
                        // Cells that cannot be converted, such as DBNull or non-numeric text, are
                        // skipped: values 1.5, 2 and a null give 3.5.
                        SumDouble += Convert.ToDouble(D_DataTable.Rows[i][ColumnName]);
                    }
                    catch { }
                }
                // The label text is followed directly by the sum's string passed through
                // Double_Round with 2; if anything in the block throws, the label followed by "0"
                // is returned.
                return LabText + (FentaRix.Global_Variables.FunctionSet.Double_Round(SumDouble.ToString(), 2)).ToString();
            }
            catch
            {
                return LabText + "0";
            }
        }
        #endregion
    }
}
