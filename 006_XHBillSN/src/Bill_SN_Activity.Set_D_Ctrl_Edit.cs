/*
 * Configures one detail-line input from its definition row, where the row's CtrlType picks one of
 * three setups: a typed edit box, a tap-to-pick combo or date field, or a text box paired with a
 * select button. Each setup sets the input type, the read-only state and the event handlers. The
 * caller supplies the created EditText, label and buttons, and the CtrlMessage passed by ref gets
 * the read-only flag and button references. A final switch on ColumnType stores that CtrlMessage
 * in a matching activity field so other handlers can reach it, and user privileges are applied at
 * that point.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System;
using FentaRix;
using System.Data;
using Mono.Data.Sqlite;
using Android.Webkit;
using static FentaRix.Struct_Class;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// Must run after the caller has filled NewCtrl's ColumnType, CtrlType and Is_U_Button,
        /// because the branches read them. Calling it again on the same widgets would add their
        /// handlers again; only the label click for D_GoodsNumber guards against that. DRow must
        /// hold CtrlType, IsReadOnly and CtrlAttribute, and CtrlName is read only in the
        /// Select_Text path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Set_D_Ctrl_Edit(DataRow DRow, EditText N_Edit, TextView N_Lab, Button btn_enter, Button btn_select,
          ref CtrlMessage NewCtrl)
        {
            // Each side is upper-cased, so the match ignores case. For example "edit_n" becomes
            // "EDIT_N" and takes this branch.
            if (DRow["CtrlType"].ToString().ToUpper() == "Edit".ToUpper() || DRow["CtrlType"].ToString().ToUpper() == "Edit_N".ToUpper()) //输入框
            {
                N_Edit.SetSingleLine(true);
                // Convert.ToBoolean needs a value it can convert, such as a bool or "True"; a
                // DBNull here throws instead of counting as false.
                if (Convert.ToBoolean(DRow["IsReadOnly"]) == true)
                {
                    N_Edit.SetCursorVisible(false);
                    // InputTypes.Null stops the soft keyboard from opening, and a hidden cursor
                    // makes the field look fixed. The flag on NewCtrl lets other code see the
                    // state.
                    N_Edit.InputType = Android.Text.InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else
                {
                    // Only one of these input-type checks can match, so their order does not
                    // matter. Edit_N and Edit with CtrlAttribute "decimal" both get a signed
                    // decimal number keyboard.
                    if (DRow["CtrlType"].ToString().ToUpper() == "Edit_N".ToUpper())
                        N_Edit.InputType = Android.Text.InputTypes.NumberFlagDecimal | Android.Text.InputTypes.NumberFlagSigned | Android.Text.InputTypes.ClassNumber;
                    if (DRow["CtrlType"].ToString().ToUpper() == "Edit".ToUpper() && DRow["CtrlAttribute"].ToString().ToUpper() == "decimal".ToUpper())
                        N_Edit.InputType = Android.Text.InputTypes.NumberFlagDecimal | Android.Text.InputTypes.NumberFlagSigned | Android.Text.InputTypes.ClassNumber;
                    // Edit with CtrlAttribute "int" gets plain digits, with no sign or decimal
                    // point. Any other attribute keeps the EditText's default input type.
                    if (DRow["CtrlType"].ToString().ToUpper() == "Edit".ToUpper() && DRow["CtrlAttribute"].ToString().ToUpper() == "int".ToUpper())
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber;
                    if (DRow["CtrlType"].ToString().ToUpper() == "Edit_D".ToUpper()) //日期
                        N_Edit.InputType = Android.Text.InputTypes.ClassDatetime;
                }
                // Focus and text-change handlers are added whether or not the field is read-only,
                // so they still fire on programmatic changes.
                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                N_Edit.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                if (NewCtrl.ColumnType == "D_GoodsNumber")
                {
                    // An Android view keeps a single OnKeyListener. This listener is replaced
                    // later in the ColumnType switch, where D_GoodsNumber gets
                    // GoodsNumber_KeyUpEvent instead.
                    EditTextKeyListener c1_EditKey = new EditTextKeyListener();
                    c1_EditKey.KeyUpEvent += new KeyEventHander(HandleEnterKey);
                    N_Edit.SetOnKeyListener(c1_EditKey);

                    //添加扫码
                    if (btn_enter != null)
                    {
                        // The lambda captures N_Edit, so each button acts on its own field's
                        // current text when it is clicked.
                        btn_enter.Click += delegate (object sender, EventArgs e)
                        {
                            // Text that is only line breaks or spaces counts as empty, so a blank
                            // scan does nothing.
                            if (N_Edit.Text.Replace("\r\n", "").Trim().Length == 0) return;
                            if (Global_Variables.CommonVariable.System_IsPDA)
                            {
                                // On a PDA the button imitates an Enter key release by calling the
                                // key monitor directly with a null sender.
                                KeyMonitor_KeyUpEvent(null, new KeyEventArgs(null, Keycode.Enter, KeyEvent.ActionUp, 0, null));
                            }
                        };
                        NewCtrl.Ctrl_Button_Enter = btn_enter;
                    }
                }
                else
                {
                    // Every other Edit field gets the same Enter handling, but no scan button.
                    EditTextKeyListener c1_EditKey = new EditTextKeyListener();
                    c1_EditKey.KeyUpEvent += new KeyEventHander(HandleEnterKey);
                    N_Edit.SetOnKeyListener(c1_EditKey);
                }

                if (NewCtrl.ColumnType == "StockNumber")//输入框的库存数量
                {
                    // StockNumber_OnClick has an empty body, so this click does nothing unless a
                    // derived class overrides it.
                    N_Edit.Click += StockNumber_OnClick;
                }
            }
            else if (DRow["CtrlType"].ToString().ToUpper() == "ComBox".ToUpper() || DRow["CtrlType"].ToString().ToUpper() == "Edit_D".ToUpper()) //下拉框
            {
                // Combo and date fields are picked by tapping, not typed. The hint asks the user
                // to tap, and the Null input type keeps the keyboard closed.
                N_Edit.Hint = "点击选择";
                N_Edit.SetCursorVisible(false);
                N_Edit.InputType = Android.Text.InputTypes.Null;
                N_Edit.Click += new EventHandler(ComBox_OnClick);
                N_Edit.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                // Uses SelectText_FocusChange instead of the Edit_FocusChange used by typed
                // fields.
                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(SelectText_FocusChange);
                // When read-only, only the flag and the hint change, while the click handler stays
                // attached. ComBox_OnClick is expected to check IsReadOnly.
                if (Convert.ToBoolean(DRow["IsReadOnly"]) == true)
                {
                    NewCtrl.IsReadOnly = true;
                    N_Edit.Hint = "";
                }
            }
            else if (NewCtrl.CtrlType.ToUpper() == "Select_Text".ToUpper() || NewCtrl.CtrlType.ToUpper() == "Select_Text_D".ToUpper() || NewCtrl.CtrlType.ToUpper() == "Select_Text_N".ToUpper())
            {
                if (Convert.ToBoolean(DRow["IsReadOnly"]) == true)
                {
                    N_Edit.SetCursorVisible(false);
                    N_Edit.InputType = Android.Text.InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else if (DRow["CtrlType"].ToString().ToUpper() == "Select_Text_N".ToUpper())
                {
                    // Select_Text_N allows decimals but not a minus sign, unlike Edit_N.
                    N_Edit.InputType = Android.Text.InputTypes.NumberFlagDecimal | Android.Text.InputTypes.ClassNumber;
                }

                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                // Select_Text_D and Select_Text_N get the text-change handler. Plain Select_Text
                // gets the scan button instead.
                if (DRow["CtrlType"].ToString().ToUpper() != "Select_Text".ToUpper())
                {
                    N_Edit.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                }
                else
                {
                    //添加扫码
                    if (btn_enter != null)
                    {
                        btn_enter.Click += delegate (object sender, EventArgs e)
                        {
                            if (N_Edit.Text.Replace("\r\n", "").Trim().Length == 0) return;

                            // Fires only on a PDA, and only when the row's CtrlName is
                            // D_GoodsNumber, even though the button is wired for any Select_Text.
                            if (Global_Variables.CommonVariable.System_IsPDA && DRow["CtrlType"].ToString().ToUpper() == "Select_Text".ToUpper() &&
                                DRow["CtrlName"].ToString().ToUpper() == "D_GoodsNumber".ToUpper())
                            {
                                SelectText_KeyUpEvent(null, new KeyEventArgs(null, Keycode.Enter, KeyEvent.ActionUp, 0, null));
                            }
                        };
                        NewCtrl.Ctrl_Button_Enter = btn_enter;
                    }
                }
                NewCtrl.Ctrl_Button = btn_select;
                // Is_U_Button decides which lookup runs when the select button is tapped.
                if (NewCtrl.Is_U_Button == false)
                {
                    btn_select.Click += new EventHandler(Btn_SelectClick);
                }
                else
                {
                    btn_select.Click += new EventHandler(Btn_Edit_SelectClick);
                }
                if (DRow["CtrlType"].ToString().ToUpper() == "Select_Text".ToUpper())
                {
                    // Keeps this button in a field for later use. If several rows are Select_Text,
                    // the last one wins.
                    lookupButton = btn_select;
                    // The Enter-key lookup is added only for standard buttons. With Is_U_Button
                    // set, the text box keeps its default key handling.
                    if (NewCtrl.Is_U_Button == false)
                    {
                        EditTextKeyListener c1_EditKey = new EditTextKeyListener();
                        c1_EditKey.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
                        N_Edit.SetOnKeyListener(c1_EditKey);
                    }
                }
                if (DRow["CtrlType"].ToString().ToUpper() == "Select_Text_N".ToUpper())
                {
                    priceSelectButton = btn_select;
                    // Without the price-select privilege the button stays visible but cannot be
                    // tapped.
                    if (User_Privilege.IsPriceSelect == false)
                    {
                        btn_select.Enabled = false;
                    }
                }
            }
            // The cases compare exactly, with case counting, unlike the upper-cased CtrlType tests
            // above. A ColumnType that matches none of them falls to default.
            switch (NewCtrl.ColumnType)
            {
                case "D_BarCode":
                    Ctrl_D_BarCode = NewCtrl;
                    break;
                case "D_GoodsName":
                    Ctrl_D_GoodsName = NewCtrl;
                    break;
                case "D_Price":
                    Ctrl_D_Price = NewCtrl;
                    // This runs after the CtrlType setup, so the privilege overrides any editable
                    // input type set earlier for the price field.
                    if (User_Privilege.IsPriceReadOnly == true)
                    {
                        Ctrl_D_Price.CtrlName.SetCursorVisible(false);
                        Ctrl_D_Price.CtrlName.InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_Price.IsReadOnly = true;
                    }
                    break;
                case "D_UnitName":
                    Ctrl_D_UnitName = NewCtrl;
                    break;
                case "D_UnitRate":
                    Ctrl_D_UnitRate = NewCtrl;
                    break;
                case "D_Discount":
                    Ctrl_D_Discount = NewCtrl;
                    break;

                case "D_Tax":
                    Ctrl_D_Tax = NewCtrl;
                    break;

                case "D_GoodsNumber":
                    // Removing the handler before adding it keeps a single subscription if the
                    // same label is set up twice.
                    N_Lab.Click -= GoodsNumber_LableOnClick;
                    N_Lab.Click += GoodsNumber_LableOnClick;
                    Ctrl_D_GoodsNumber = NewCtrl;
                    // As with price, a number privilege makes the quantity field read-only
                    // whatever its row said.
                    if (User_Privilege.IsNumberReadOnly == true)
                    {
                        Ctrl_D_GoodsNumber.CtrlName.SetCursorVisible(false);
                        Ctrl_D_GoodsNumber.CtrlName.InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_GoodsNumber.IsReadOnly = true;
                    }
                    // Replaces any OnKeyListener set above, such as the HandleEnterKey or
                    // SelectText_KeyUpEvent listener. Any exception while attaching it is
                    // swallowed, so setup of the remaining fields continues.
                    try
                    {
                        EditTextKeyListener c1_EditKey = new EditTextKeyListener();
                        c1_EditKey.KeyUpEvent += new KeyEventHander(GoodsNumber_KeyUpEvent);
                        Ctrl_D_GoodsNumber.CtrlName.SetOnKeyListener(c1_EditKey);
                    }
                    catch { }
                    break;

                case "D_BatchNo":
                    Ctrl_D_BatchNo = NewCtrl;
                    break;

                case "D_BatchNo_ProductDate":
                    Ctrl_D_BatchNo_ProductDate = NewCtrl;
                    break;

                case "D_BatchNo_ValidDate":
                    Ctrl_D_BatchNo_ValidDate = NewCtrl;
                    break;

                case "D_IsGift":
                    Ctrl_D_IsGift = NewCtrl;

                    break;

                case "D_Stock":
                    Ctrl_D_Stock = NewCtrl;
                    break;

                case "D_Stock_Position":
                    Ctrl_D_Stock_Position = NewCtrl;
                    break;

                case "D_OutInStock":
                    Ctrl_D_OutInStock = NewCtrl;
                    break;
                case "D_OutInStock_Position":
                    Ctrl_D_OutInStock_Position = NewCtrl;
                    break;

                case "StockNumber":
                    Ctrl_D_StockNumber = NewCtrl;
                    break;

                case "D_Color":
                    Ctrl_D_Color = NewCtrl;
                    break;

                case "D_Size":
                    Ctrl_D_Size = NewCtrl;
                    break;

                case "D_Auxiliary":
                    Ctrl_D_Auxiliary = NewCtrl;
                    break;

                case "D_Obj1":
                    Ctrl_D_Obj1 = NewCtrl;
                    break;

                case "D_Obj2":
                    Ctrl_D_Obj2 = NewCtrl;
                    break;

                case "D_Obj3":
                    Ctrl_D_Obj3 = NewCtrl;
                    break;

                case "D_Obj4":
                    Ctrl_D_Obj4 = NewCtrl;
                    break;

                case "D_Obj5":
                    Ctrl_D_Obj5 = NewCtrl;
                    break;

                case "D_AllocationPrice":
                    Ctrl_D_AllocationPrice = NewCtrl;

                    break;

                case "D_LargeUnit":
                    Ctrl_D_LargeUnit = NewCtrl;
                    break;

                case "D_LargeQty":
                    Ctrl_D_LargeQty = NewCtrl;
                    break;

                case "D_MediumUnit":
                    Ctrl_D_MediumUnit = NewCtrl;
                    break;

                case "D_MediumQty":
                    Ctrl_D_MediumQty = NewCtrl;
                    break;

                case "D_DiscountPrice":
                    Ctrl_D_DiscountPrice = NewCtrl;
                    break;

                case "D_OriginalPrice":
                    Ctrl_D_OriginalPrice = NewCtrl;

                    break;

                case "D_CostPrice":
                    Ctrl_D_CostPrice = NewCtrl;

                    break;

                case "D_GiftQty":
                    Ctrl_D_GiftQty = NewCtrl;
                    break;

                case "D_TaxPrice":
                    Ctrl_D_TaxPrice = NewCtrl;
                    break;

                default:
                    // Two further column names map onto each of the stock and out/in-stock fields.
                    // Any other column is handed to BindSpecialControl, which may update NewCtrl
                    // through ref.
                    if (NewCtrl.ColumnType == ResourceStrings.ReadStoredString(6300) || NewCtrl.ColumnType == ResourceStrings.ReadStoredString(9776))
                        Ctrl_D_Stock = NewCtrl;
                    else if (NewCtrl.ColumnType == ResourceStrings.ReadStoredString(7780) || NewCtrl.ColumnType == ResourceStrings.ReadStoredString(9798))
                        Ctrl_D_OutInStock = NewCtrl;
                    else
                        BindSpecialControl(false, NewCtrl.ColumnType, ref NewCtrl);
                    break;
            }
        }

        /// <summary>
        /// Virtual with an empty body, so it runs only through an override. It is wired only to
        /// StockNumber edit fields.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void StockNumber_OnClick(object sender, EventArgs e)
        {

        }
    }
}
