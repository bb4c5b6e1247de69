using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Http;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using System.Data;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Android.Graphics;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Com.Readystatesoftware.Viewbadger;
#endif
using FentaRix;
using System.Net.Sockets;
using Android.Content.PM;

namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Activity.cs
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Activity : Activity
    {
        #region 生成M表自定义控件列表

        /// <summary>
        /// Builds one header control per configured field, in btfields_new order, and remembers the
        /// key controls by their FromConn value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Fill_Ctrl_M()
        {
             try
            {
                // Rebuilt from scratch on each call. The panel and M_CtrlList are cleared together
                // so that tags and list positions both start at zero.
                Main_Panel_M.RemoveAllViews();
                M_CtrlList.Clear();

                // Label width and minimum row height grow by four times the system text size
                // before FunctionSet converts them for the device.
                int Header_Width = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                int H0 = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 4);

                int m_i = 0;
                DataRow[] DR_Views = null;
                //btfields_new=用户自定义字段顺序控制，根据btfields顺序进行控制
                DR_Views = CommonVariable.DataSet_XML_Message.Tables[Tables.Table_View].Select("PrgID='" + Bill_XMLID + "'", "btfields_new");
                int[] Orders;
                int[] Orders_Sort;

                Orders_Sort = new int[DR_Views.Length];
                Orders = new int[DR_Views.Length];
                for (int j = 0; j < DR_Views.Length; j++)
                {
                    // Convert.ToInt32 throws on a DBNull or non-numeric btfields_new or Sequence.
                    // The catch at the end then reports bad cached data, and the build stops part
                    // way.
                    Orders_Sort[j] = Convert.ToInt32(DR_Views[j][ViewFormField.btfields_new]);
                    Orders[j] = Convert.ToInt32(DR_Views[j][ViewFormField.Sequence]);
                }

                // Bubble sort on btfields_new that carries the matching Sequence with each swap.
                // It swaps only on a strict greater-than, so rows with equal btfields_new keep the
                // order Select returned. For example, keys 3,1,3 with sequences 10,11,12 become
                // 1,3,3 with 11,10,12.
                for (int i = 0; i < Orders_Sort.Length - 1; i++)
                {
                    for (int j = 0; j < Orders_Sort.Length - 1 - i; j++)
                    {
                        if (Orders_Sort[j] > Orders_Sort[j + 1])
                        {
                             int temp = Orders_Sort[j];
                            Orders_Sort[j] = Orders_Sort[j + 1];
                            Orders_Sort[j + 1] = temp;
                            temp = Orders[j];
                            Orders[j] = Orders[j + 1];
                            Orders[j + 1] = temp;
                        }
                    }
                }

                // Same rows again, this time selected in Sys_Order order and then sorted by
                // btfields_new below, so ties between equal btfields_new values fall in Sys_Order
                // order.
                DR_Views = CommonVariable.DataSet_XML_Message.Tables[Tables.Table_View].Select("PrgID='" + Bill_XMLID + "'", "Sys_Order");
                int[] Orders1 = new int[DR_Views.Length];
                int[] Orders_Sort1 = new int[DR_Views.Length];
                for (int j = 0; j < DR_Views.Length; j++)
                {
                    Orders_Sort1[j] = Convert.ToInt32(DR_Views[j][ViewFormField.btfields_new]);
                    Orders1[j] = Convert.ToInt32(DR_Views[j][ViewFormField.Sequence]);
                }
                for (int i = 0; i < Orders_Sort1.Length - 1; i++)
                {
                    for (int j = 0; j < Orders_Sort1.Length - 1 - i; j++)
                    {
                        if (Orders_Sort1[j] > Orders_Sort1[j + 1])
                        {
                            int temp = Orders_Sort1[j];
                            Orders_Sort1[j] = Orders_Sort1[j + 1];
                            Orders_Sort1[j + 1] = temp;
                            temp = Orders1[j];
                            Orders1[j] = Orders1[j + 1];
                            Orders1[j + 1] = temp;
                        }
                    }
                }

                //Orders=用Orders_Sort排序的Orders
                int[] MergeArray = new int[Orders1.Length];
                // Controls are built in Orders1 order (btfields_new, ties in Sys_Order order), one
                // per entry that finds a row, so each field is built once.
                Orders1.CopyTo(MergeArray, 0);

                for (int i = 0; i < MergeArray.Length; i++)
                {
                    int k_Rows = -1;
                    // Only the first row in M_CtrlRows with this Sequence is used. An unmatched
                    // Sequence leaves k_Rows at -1 and builds nothing.
                    for (int j = 0; j < M_CtrlRows.Length; j++)
                    {
                        if (Convert.ToInt32(M_CtrlRows[j][ViewFormField.Sequence]) == MergeArray[i])
                        {
                            k_Rows = j;
                            break;
                        }
                    }

                    // An empty Show value means the field is not built, and m_i stays unchanged.
                    if (k_Rows != -1 && M_CtrlRows[k_Rows][ViewFormField.Show].ToString().Trim() != "")
                    {
                        CtrlMessage NewCtrl = new CtrlMessage();

                        // SAVE is built as a TEXT field flagged Is_U_Button. That flag skips the
                        // key listener and sends the select button to Btn_Edit_SelectClick instead
                        // of Btn_SelectClick.
                        if (M_CtrlRows[k_Rows][ViewFormField.Show].ToString().ToUpper() == "SAVE")
                        {
                            NewCtrl.CtrlType = "TEXT";
                            NewCtrl.Is_U_Button = true;
                        }
                        else
                        {
                            NewCtrl.CtrlType = M_CtrlRows[k_Rows][ViewFormField.Show].ToString();
                        }
                        NewCtrl.Ctrl_DataRow = M_CtrlRows[k_Rows];
                        NewCtrl.DataType = M_CtrlRows[k_Rows][ViewFormField.DataType].ToString();
                        NewCtrl.ColumnType = M_CtrlRows[k_Rows][ViewFormField.FromConn].ToString();
                        NewCtrl.ShowText = "";
                        NewCtrl.ReturnID = "";
                        M_CtrlList.Add(NewCtrl);

                        View v = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);

                        TableRow tableRow1 = (TableRow)v.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                        TextView N_Lab = (TextView)v.FindViewById(Resource.Id.Ctrl_Layout_Text);
                        EditText N_Edit = (EditText)v.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                        Button N_btn_del = (Button)v.FindViewById(Resource.Id.Ctrl_Layout_Del);
                        Button N_btn_Enter = (Button)v.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                        Button N_btn_Select = (Button)v.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                        N_btn_Enter.Visibility = (Android.Views.ViewStates.Gone);
                        N_btn_Select.Visibility = (Android.Views.ViewStates.Gone);
                        N_btn_del.Visibility = (Android.Views.ViewStates.Gone);

                        N_Edit.SetHintTextColor(HintTextColor);

                        N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        // Left padding is the label width set below plus 5, so typed text starts
                        // after the label.
                        N_Edit.SetPadding(Header_Width+5, 0, 43, 0);
                        N_Edit.SetSingleLine(false);// SetLines: EditText's internal maxLines cannot be less than position 1 : 1
                        N_Edit.SetMinHeight(H0);

                        N_Lab.LayoutParameters.Width = Header_Width;
                        N_Lab.Text = M_CtrlRows[k_Rows][ViewFormField.Configure].ToString();

                        N_Lab.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        N_btn_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        N_btn_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                        // Rows with IsM false are still listed in M_CtrlList and get the handlers
                        // below. Their view is never added to the panel, and they get no
                        // Edit_M_KeyUpEvent listener.
                        if (Convert.ToBoolean(M_CtrlRows[k_Rows]["IsM"]))
                        {
                            Main_Panel_M.AddView(v);
                            EditTextKeyListener MKeyListener = new EditTextKeyListener();
                            MKeyListener.KeyUpEvent += new KeyEventHander(Edit_M_KeyUpEvent);
                            N_Edit.SetOnKeyListener(MKeyListener);
                        }

                        // m_i counts only rows that produced a control, so each tag equals the
                        // control's index in M_CtrlList as built. Removing an entry through the
                        // delete button shifts the entries after it, while the tags stay as set
                        // here.
                        N_Edit.Tag = m_i;
                        N_btn_Enter.Tag = m_i;
                        N_btn_Select.Tag = m_i;
                        NewCtrl.CtrlName = N_Edit;

                        int w1 = ((ViewGroup.MarginLayoutParams)xLayout_LeftWarp.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)xLayout_LeftWarp.LayoutParameters).RightMargin;
                        int N_btn_Enter_Width = ((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).RightMargin + N_btn_Enter.LayoutParameters.Width;
                        int N_btn_Select_Width = ((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).RightMargin + N_btn_Select.LayoutParameters.Width;
                        // The edit spans the screen width less the left and right margins of
                        // xLayout_LeftWarp.
                        N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - w1;

                        // The delete button starts hidden. On click it detaches the row and drops
                        // this control from M_CtrlList.
                        N_btn_del.Click += (o, e) =>
                        {
                            tableRow1.RemoveAllViews();
                            if (tableRow1.Parent != null)
                            {
                                ((ViewGroup)tableRow1.Parent).RemoveView(tableRow1);
                            }
                            M_CtrlList.Remove(NewCtrl);
                        };

                        if (M_CtrlRows[k_Rows][ViewFormField.Show].ToString().ToUpper() == "COMBOX")
                        {
                             // Read-only combo fields get no cursor and no keyboard. Editable ones
                             // switch to a single-line keyboard: whole numbers for INI (integer),
                             // with a decimal point for FLO (float).
                             if (Convert.ToBoolean(M_CtrlRows[k_Rows]["IsReadOnly"]))
                            {
                                N_Edit.SetCursorVisible(false);
                                N_Edit.InputType = (Android.Text.InputTypes.Null);
                                NewCtrl.IsReadOnly = true;
                            }
                            else
                            {
                                if (M_CtrlRows[k_Rows][ViewFormField.DataType].ToString().ToUpper() == "INI")
                                {
                                    N_Edit.SetSingleLine(true);
                                    N_Edit.InputType = (Android.Text.InputTypes.ClassNumber);
                                }
                                if (M_CtrlRows[k_Rows][ViewFormField.DataType].ToString().ToUpper() == "FLO")
                                {
                                    N_Edit.SetSingleLine(true);
                                    N_Edit.InputType = (Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal);
                                }
                            }

                            N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                            N_Edit.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                        }
                        else if (M_CtrlRows[k_Rows][ViewFormField.Show].ToString().ToUpper() == "SAPPROVE" ||
                                                        M_CtrlRows[k_Rows][ViewFormField.Show].ToString().ToUpper() == "SELECT")
                        {
                            // The hint drops the <em> tags and all spaces from the label text.
                            N_Edit.Hint = "点击选择" + M_CtrlRows[k_Rows][ViewFormField.Configure].ToString().Replace("<em>", "").Replace("</em>", "").Replace(" ", "");
                            N_Edit.SetCursorVisible(false);
                            N_Edit.InputType = (Android.Text.InputTypes.Null);

                            N_Edit.Click += new EventHandler(ComBox_OnClick);
                            N_Edit.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                            N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(SelectText_FocusChange);

                            // Read-only select fields keep their click handler; only the
                            // IsReadOnly flag and the hint change here.
                            if (Convert.ToBoolean(M_CtrlRows[k_Rows]["IsReadOnly"]))
                            {
                                NewCtrl.IsReadOnly = true;
                                N_Edit.Hint = "不能编辑";
                            }
                        }
                        else
                        {
                            if (NewCtrl.CtrlType.ToUpper() == "TEXT")
                            {
                                if (Convert.ToBoolean(M_CtrlRows[k_Rows]["IsReadOnly"]))
                                {
                                    N_Edit.SetCursorVisible(false);
                                    N_Edit.InputType = (Android.Text.InputTypes.Null);
                                    NewCtrl.IsReadOnly = true;
                                }

                                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                                if (!NewCtrl.Is_U_Button)
                                {
                                    // Android keeps one key listener per view, so on an IsM row
                                    // this replaces the Edit_M_KeyUpEvent listener set earlier.
                                    EditTextKeyListener KeyListener = new EditTextKeyListener();
                                    KeyListener.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
                                    N_Edit.SetOnKeyListener(KeyListener);
                                }
                                N_btn_Enter.Click += (o, e) =>
                                {
                                    v_Focus_Level3 = 0;
                                    ResetLabelFocus();
                                    NewCtrl.Ctrl_Button_Enter.Visibility = (Android.Views.ViewStates.Visible);
                                    // PeekDecorView returns null until the window has a decor
                                    // view, so the keyboard is hidden only when one exists.
                                    if (Window.PeekDecorView() != null)
                                    {
                                        ((InputMethodManager)EditDesc.Context.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(Window.PeekDecorView().WindowToken, HideSoftInputFlags.None);
                                    }
                                    DataRow[] DR1 = new DataRow[] { NewCtrl.Ctrl_DataRow };
                                    // Advanced fields always pass the raw text through
                                    // Advanced_txt and query without a filter.
                                    if (Convert.ToBoolean(DR1[0][ViewFormField.Advanced]) == true)
                                    {
                                        Advanced_txt = N_Edit.Text.Trim();
                                        LoadListRecord(BillName + DR1[0][ViewFormField.Edit].ToString().Trim() + "查询", false, 1);
                                    }
                                    else
                                    {
                                        // The limit counts bytes of Encoding.Default, not
                                        // characters. Under a UTF-8 default, 17 Chinese characters
                                        // are 51 bytes and take the Advanced_txt path. Shorter
                                        // text goes into a like filter on [状态信息], with single
                                        // quotes doubled so it stays one string literal.
                                        if (System.Text.Encoding.Default.GetByteCount(N_Edit.Text.Trim()) <= 50)
                                        {
                                            LoadListRecord(BillName + DR1[0][ViewFormField.Edit].ToString().Trim() + "查询([状态信息] like '%" + N_Edit.Text.Trim().Replace("'", "''")
                                               + "%')", false, 1);
                                        }
                                        else
                                        {
                                            Advanced_txt = N_Edit.Text.Trim();
                                            LoadListRecord(BillName + DR1[0][ViewFormField.Edit].ToString().Trim() + "查询", false, 1);
                                        }
                                    }
                                };
                                // The Enter click handler above reads NewCtrl.Ctrl_Button_Enter
                                // only when clicked, so assigning it here, after the handler is
                                // attached, is enough. Without this line the handler would hit a
                                // null button.
                                NewCtrl.Ctrl_Button_Enter = N_btn_Enter;

                                if (!NewCtrl.Is_U_Button)
                                {
                                    N_btn_Select.Click += new EventHandler(Btn_SelectClick);
                                }
                                else
                                {
                                    N_btn_Select.Click += new EventHandler(Btn_Edit_SelectClick);
                                }
                            }
                        }
                        // Attached to every field type after the type-specific handlers, so it
                        // runs after Edit_FocusChange or SelectText_FocusChange.
                        N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>((o, e) =>
                        {
                            if (e.HasFocus == true)
                            {
                                try
                                {
                                    CommonVariable.Current_Focus_Control = (Android.Widget.EditText)o;
                                    FormVScroll.RequestChildFocus(tableRow1, CommonVariable.Current_Focus_Control);
                                    tableRowB = tableRow1;
                                    Current_Scrpllview_Height = CommonVariable.Android_ScreenHeight - tableRow1.Top - tableRow1.Height;

                                    // xx is how far the row's bottom lies below the visible part
                                    // of the scroll view. For example, parent bottom 200, row
                                    // bottom 900, ScrollY 0 and height 1000 give 100, so it
                                    // scrolls down 100. If xx is not positive, the row is checked
                                    // against the root view height instead.
                                    int xx = ((View)Main_Panel_M.Parent).Bottom + tableRow1.Bottom - (FormVScroll.ScrollY + FormVScroll.Height);
                                    if (xx > 0)
                                    {
                                        FormVScroll.ScrollY += xx;
                                    }
                                    else
                                    {
                                        xx = ((View)Main_Panel_M.Parent).Bottom + tableRow1.Bottom - FormVScroll.RootView.Height;
                                        if (xx > 0)
                                        {
                                            FormVScroll.ScrollY += xx;
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                        });
                        // Remembers the key header controls by FromConn. If several rows share one
                        // value, the last one built is kept.
                        switch (NewCtrl.ColumnType)
                        {
                            case "SBM":
                                //是 单据编号
                                Ctrl_Bill_Number = NewCtrl;
                                try
                                {
                                    // Only an editable bill number gets the picker: typing is
                                    // disabled and a click lists the CtrlDataTable rows. A
                                    // read-only bill number keeps plain text behaviour.
                                    if (Convert.ToBoolean(Ctrl_Bill_Number.Ctrl_DataRow["IsReadOnly"]) == false)
                                    {
                                        ((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(false);
                                        ((EditText)Ctrl_Bill_Number.CtrlName).InputType = (Android.Text.InputTypes.Null);
                                        ((EditText)Ctrl_Bill_Number.CtrlName).Click += (o, e) =>
                                        {
                                            String ReBillGuid = "";
                                            DataView View = Ctrl_Bill_Number.CtrlDataTable.DefaultView;
                                            // RowFilter is cleared on the table's shared
                                            // DefaultView, so any filter set elsewhere is dropped
                                            // and the list shows every row.
                                            View.RowFilter = string.Empty;
                                            if (Ctrl_Bill_Number.CtrlDataTable.Rows.Count <= 0)
                                            {
                                                //没有数据时，增加一个默认行
                                                int Row_NewID_Temp = 0;
                                                if (View.Count > 0)
                                                {
                                                    Row_NewID_Temp = int.Parse(View[View.Count - 1]["NewID"].ToString()) + 1;
                                                }
                                                // When the table is empty, one placeholder row is
                                                // added so the list is never empty. The value order
                                                // must match CtrlDataTable's column order.
                                                Ctrl_Bill_Number.CtrlDataTable.Rows.Add(new object[] { 0, Row_NewID_Temp, "POST_CREATE", "--新增一条记录--",
                                                                "---------", "---------", "---------", ReBillGuid,
                                                                new Guid().ToString(), "Normal" });
                                            }

                                            // The sort stays on the shared DefaultView, so the 新增
                                            // handler below indexes rows in NewOrder order.
                                            View.Sort = "NewOrder";
                                            Adapter_ComboBox CostomDialog_Adapter = new Adapter_ComboBox(BillContext, View);
                                            Adapter_ComboBox.View_Hold.Combox_RowFilter = Ctrl_Bill_Number.Ctrl_DataRow[ViewFormField.Edit].ToString() + ": 与单据编号";
                                            Android.App.AlertDialog.Builder Custom_Builder = new
                                            Android.App.AlertDialog.Builder(BillContext);
                                            Custom_Builder.SetTitle(Ctrl_Bill_Number.Ctrl_DataRow[ViewFormField.Configure].ToString().Replace("<em>", "").Replace("</em>", ""));
                                            // Back and outside taps do not close the dialog.
                                            Custom_Builder.SetCancelable(false);
                                            Custom_Builder.SetAdapter(CostomDialog_Adapter, (EventHandler<DialogClickEventArgs>)null);

                                            Custom_Builder.SetNegativeButton("新增", delegate
                                            {
                                                DataView Views = Ctrl_Bill_Number.CtrlDataTable.DefaultView;
                                                Views.RowFilter = string.Empty;
                                                if (Ctrl_Bill_Number.CtrlDataTable.Rows.Count <= 0)
                                                {
                                                    //没有数据时，增加一个默认行
                                                    int Row_NewID_Temp = 0;
                                                    if (Views.Count > 0)
                                                    {
                                                        Row_NewID_Temp = int.Parse(Views[Views.Count - 1]["NewID"].ToString()) + 1;
                                                    }
                                                    Ctrl_Bill_Number.CtrlDataTable.Rows.Add(new object[] { 0, Row_NewID_Temp, "POST_CREATE", "--新增一条记录--",
                                                                "---------", "---------", "---------", ReBillGuid,
                                                                new Guid().ToString(), "Normal" });
                                                }
                                                // Marks the second row in NewOrder order as a new
                                                // record. With one row or fewer, nothing is marked.
                                                if (Views.Count > 1)
                                                {
                                                    Views[1]["Mode_M"] = "POST_CREATE";
                                                }
                                                // ApplyBill runs before FormRefresh, and only when
                                                // the menu mode asks for it.
                                                if (Menu_Table_Mode.InvokeApply)
                                                {
                                                    EventHandler eventHandler = ApplyBill;
                                                    eventHandler.Invoke(this, null);
                                                }
                                                FormRefresh("");
                                            });
                                            Custom_Builder.Show();
                                        };

                                    }
                                }
                                catch { }
                                break;
                            case "QSK":
                                Ctrl_Bill_Supplier = NewCtrl;
                                break;
                            case "KHK":
                                Ctrl_Bill_Client = NewCtrl;
                                break;
                            case "RQ":
                                Ctrl_Bill_DateTime = NewCtrl;
                                break;
                            case "RYK":
                                Ctrl_Bill_Emp = NewCtrl;
                                break;
                            case "BMK":
                                Ctrl_Bill_Dept = NewCtrl;
                                break;
                            case "CJRK":
                                Ctrl_Bill_Creater = NewCtrl;
                                break;
                            case "CKK":
                                Ctrl_Bill_Stock = NewCtrl;
                                break;
                            case "CKK_FROM":
                                Ctrl_Bill_InOutStock = NewCtrl;
                                break;
                            case "SL":
                                Ctrl_Bill_Discount = NewCtrl;
                                break;
                            case "MBHK":
                                Ctrl_Bill_PricePlan = NewCtrl;
                                break;
                            case "C1K":
                                Ctrl_Bill_Obj1 = NewCtrl;
                                break;
                            case "C2K":
                                Ctrl_Bill_Obj2 = NewCtrl;
                                break;
                            case "C3K":
                                Ctrl_Bill_Obj3 = NewCtrl;
                                break;
                            case "C4K":
                                Ctrl_Bill_Obj4 = NewCtrl;
                                break;
                            case "C5K":
                                Ctrl_Bill_Obj5 = NewCtrl;
                                break;
                            case "C6K":
                                Ctrl_Bill_Obj6 = NewCtrl;
                                break;
                            case "C7K":
                                Ctrl_Bill_Obj7 = NewCtrl;
                                break;
                            case "C8K":
                                Ctrl_Bill_Obj8 = NewCtrl;
                                break;
                            case "C9K":
                                Ctrl_Bill_Obj9 = NewCtrl;
                                break;
                            case "C10K":
                                Ctrl_Bill_Obj10 = NewCtrl;
                                break;
                            case "JSFSK":
                                Ctrl_Bill_Settlement = NewCtrl;
                                break;
                            case "JSLXK":
                                Ctrl_Bill_BillType = NewCtrl;
                                break;
                            case "FPK":
                                Ctrl_Bill_Invoice = NewCtrl;
                                break;
                            case "BZK":
                                Ctrl_Bill_Currency = NewCtrl;
                                break;
                            case "SKZHK":
                                Ctrl_Bill_GetPayAccount = NewCtrl;
                                break;
                            case "YFK":
                                Ctrl_Bill_GetPayMoney = NewCtrl;
                                break;
                            case "XSFSK":
                                Ctrl_Bill_SaleWay = NewCtrl;
                                break;
                            case "XJZK":
                                Ctrl_Bill_DiscountSub = NewCtrl;
                                break;
                            case "HXYEK":
                                Ctrl_Bill_Verification = NewCtrl;
                                break;
                            case "YHQK":
                                Ctrl_Bill_FavMenoy = NewCtrl;
                                break;
                            case "VIPKH":
                                Ctrl_Bill_VIPCard = NewCtrl;
                                break;
                            case "KMK":
                                Ctrl_Bill_Subject = NewCtrl;
                                break;
                            case "SBM_FROM":
                                try
                                {
                                    Ctrl_Bill_PD_Number = NewCtrl;
                                }
                                catch { }
                                break;
                            case "BZ":
                                Ctrl_Android_Remark = NewCtrl;
                                break;
                            default:
                                // Passed by ref, so BindSpecialControl may replace NewCtrl. The
                                // handlers above capture the variable, not the object, so they
                                // would then act on the replacement, while M_CtrlList keeps the
                                // object added earlier.
                                BindSpecialControl(true, NewCtrl.ColumnType, ref NewCtrl);
                                break;
                        }

                        // Tapping a label shows the row's configuration as
                        // FromConn.FromField,LocalField:SelectAPP,Show.Parms.Tags.PrevApp:DefaultApp,IsEdit.
                        N_Lab.Click += (o, e) =>
                        {
                            StringBuilder a = new StringBuilder();
                            a.Append(NewCtrl.Ctrl_DataRow["FromConn"]).Append(".").Append(NewCtrl.Ctrl_DataRow["FromField"]).Append(",").Append(NewCtrl.Ctrl_DataRow["LocalField"]).Append(":").Append(NewCtrl.Ctrl_DataRow["SelectAPP"]).Append(",").Append(NewCtrl.Ctrl_DataRow["Show"]).Append(".").Append(NewCtrl.Ctrl_DataRow["Parms"]).Append(".").Append(NewCtrl.Ctrl_DataRow["Tags"]).Append(".").Append(NewCtrl.Ctrl_DataRow["PrevApp"]).Append(":").Append(NewCtrl.Ctrl_DataRow["DefaultApp"]).Append(",").Append(NewCtrl.Ctrl_DataRow["IsEdit"]);

                            Android.App.AlertDialog.Builder Customs_Dialog = new
                                Android.App.AlertDialog.Builder(BillContext);
                            Customs_Dialog.SetIcon(Resource.Drawable.Select);
                            Customs_Dialog.SetCancelable(false);
                            Customs_Dialog.SetTitle("输入备注");
                            Customs_Dialog.SetMessage(a.ToString());
                            Customs_Dialog.SetNegativeButton("关闭", delegate { });
                            Customs_Dialog.Show();
                        };
                        m_i++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building is reported as bad cached front-end data. Controls
                // built before the failure stay on the panel.
                FunctionSet.MessgeError(this, ex, "", "", BillName + "：前端缓存数据不正确！", true);
            }
        }


        #endregion  
    }
}
