using System;
using System.Data;


using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Database;
using Android.Graphics;
using Android.Media;

using FentaRix;
using static FentaRix.Struct_Class;

using Android.Runtime;

namespace MelriVia
{
#if REPEATED_MEMBER // the [Activity] attribute is kept on the class's main file
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_FZ_Check_Activity : Android.App.Activity
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Set_D_Ctrl_Edit(DataRow DRow, EditText N_Edit, TextView N_Lab, Button btn_enter, Button btn_select, ref CtrlMessage NewCtrl)
        {
            if (DRow["ControlType"].ToString().ToUpper() == "EDIT".ToUpper() || DRow["ControlType"].ToString().ToUpper() == "EDIT_FLOAT".ToUpper())//如果是输入框
            {
                N_Edit.SetSingleLine(true);

                // Convert.ToBoolean throws on DBNull, so IsReadOnly must always hold a value.
                if (Convert.ToBoolean(DRow["IsReadOnly"]))//只读状态
                {
                    N_Edit.SetCursorVisible(false);
                    // A null input type opens no soft keyboard; together with the hidden cursor,
                    // the text cannot be typed.
                    N_Edit.InputType = Android.Text.InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else
                {
                    if (DRow["ControlType"].ToString().ToUpper() == "EDIT_FLOAT".ToUpper())//编辑框类型为浮点型
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber | InputTypes.NumberFlagDecimal |
                                        InputTypes.NumberFlagSigned;
                    }

                    if (DRow["ControlType"].ToString().ToUpper() == "EDIT".ToUpper() && DRow["ColumnType"].ToString().ToUpper() == "Number".ToUpper())//编辑框且类型为数字
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
                    }

                    if (DRow["ControlType"].ToString().ToUpper() == "EDIT".ToUpper() && DRow["ColumnType"].ToString().ToUpper() == "Text".ToUpper())//编辑框且类型为文本
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassText;
                    }
                }
                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                N_Edit.TextChanged += new EventHandler<TextChangedEventArgs>(ComBox_TextChanged);

                //绑定事件
                if (NewCtrl.ColumnType == "SI_GoodsNumber")
                {
                    EditTextKeyListener KeyListener = new EditTextKeyListener();
                    KeyListener.KeyUpEvent += new KeyEventHander(HandleEditTextEnter);
                    N_Edit.SetOnKeyListener(KeyListener);

                    if (btn_enter != null)
                    {
                        // The Enter button sends a made-up Enter key-down straight to the number
                        // handler and skips the key listener.
                        btn_enter.Click += delegate
                        {
                            KeyEvent k = new KeyEvent(KeyEventActions.Down, Keycode.Enter);
                            GoodsNumber_KeyUpEvent(N_Edit, k);
                        };
                        NewCtrl.Ctrl_Button_Enter = btn_enter;
                    }
                }
                else
                {
                    EditTextKeyListener KeyListener = new EditTextKeyListener();
                    KeyListener.KeyUpEvent += new KeyEventHander(HandleEditTextEnter);
                    N_Edit.SetOnKeyListener(KeyListener);
                }
                if (NewCtrl.ColumnType == "StockNumber")
                {
                    N_Edit.Click += new EventHandler(StockNumber_OnClick);
                }
            }
            else if (DRow["ControlType"].ToString().ToUpper() == "COMBOX".ToUpper() ||
                     DRow["ControlType"].ToString().ToUpper() == "NUMBOX".ToUpper())//如果是下拉选择框或编辑下拉框
            {
                N_Edit.Hint = "点击下拉框选择";
                N_Edit.SetCursorVisible(false);
                N_Edit.InputType = Android.Text.InputTypes.Null;
                N_Edit.Click += new EventHandler(ComBox_OnClick);
                N_Edit.TextChanged += new EventHandler<TextChangedEventArgs>(ComBox_TextChanged);
                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(SelectText_FocusChange);

                // A read-only combo box keeps its click handler; the hint is only replaced, and
                // IsReadOnly is left for the handlers to check.
                if (Convert.ToBoolean(DRow["IsReadOnly"]))//只读状态
                {
                    NewCtrl.IsReadOnly = true;
                    N_Edit.Hint = "无编辑权限";
                }
            }
            else if (NewCtrl.CtrlType.ToUpper() == "BarCode".ToUpper() || NewCtrl.CtrlType.ToUpper() == "Qty".ToUpper() ||
                     NewCtrl.CtrlType.ToUpper() == "UnitRate".ToUpper())//如果是指定列的输入框
            {
                if (Convert.ToBoolean(DRow["IsReadOnly"]))//只读状态
                {
                    N_Edit.SetCursorVisible(false);
                    N_Edit.InputType = Android.Text.InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else
                {
                    // The inner checks read ControlType from the row, so a control needs both
                    // CtrlType and ControlType set to UnitRate to get decimal input.
                    if (DRow["ControlType"].ToString().ToUpper() == "UnitRate".ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                    }
                }

                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                // Barcode fields get no text-changed handler; their lookup runs on Enter through
                // SelectText_KeyUpEvent.
                if (DRow["ControlType"].ToString().ToUpper() != "BarCode".ToUpper())
                {
                    N_Edit.TextChanged += new EventHandler<TextChangedEventArgs>(ComBox_TextChanged);
                }
                else
                {
                    if (btn_enter != null)
                    {
                        btn_enter.Click += delegate
                        {
                            Android.Views.KeyEvent k = new Android.Views.KeyEvent(KeyEventActions.Down, Keycode.Enter);
                            SelectText_KeyUpEvent(N_Edit, k);
                        };
                        NewCtrl.Ctrl_Button_Enter = btn_enter;
                    }
                }

                // btn_select must be supplied for barcode, quantity and unit-rate controls,
                // because it is used here without a null check.
                NewCtrl.Ctrl_Button = btn_select;

                if (NewCtrl.Is_U_Button == false)
                {
                    btn_select.Click += new EventHandler(Btn_SelectClick);
                }
                else
                {
                    btn_select.Click += new EventHandler(Btn_Edit_SelectClick);
                }

                if (DRow["ControlType"].ToString().ToUpper() == "BarCode".ToUpper())
                {
                    // The barcode select button is kept in actionButton for use elsewhere on the
                    // screen.
                    actionButton = btn_select;
                    // With a U button, no key listener is set, so Enter on the barcode field does
                    // not start a lookup.
                    if (NewCtrl.Is_U_Button == false)
                    {
                        EditTextKeyListener KeyListener = new EditTextKeyListener();
                        KeyListener.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
                        N_Edit.SetOnKeyListener(KeyListener);
                    }
                }

                if (DRow["ControlType"].ToString().ToUpper() == "UnitRate".ToUpper())
                {
                    // Without the price-select privilege, the unit-rate select button stays
                    // disabled.
                    nextButton = btn_select;
                    if (User_Privilege.IsPriceSelect == false)
                    {
                        btn_select.Enabled = false;
                    }
                }
            }

            // This runs after the per-type setup for every control type, so the privilege checks
            // below override the configured IsReadOnly and input type.
            switch (NewCtrl.ColumnType)
            {
                case "SI_GoodsID"://商品条码
                    Ctrl_D_BarCode = NewCtrl;
                    break;
                case "GoodsName"://商品名称
                    Ctrl_D_GoodsName = NewCtrl;
                    break;
                case "SI_Price":
                    Ctrl_D_Price = NewCtrl;
                    // The cast assumes the price control is an EditText.
                    if (User_Privilege.IsPriceReadOnly)//只读状态
                    {
                        ((EditText)Ctrl_D_Price.CtrlName).SetCursorVisible(false);
                        ((EditText)Ctrl_D_Price.CtrlName).InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_Price.IsReadOnly = true;
                    }
                    break;
                case "UM_UnitID"://单位名称
                    Ctrl_D_UnitName = NewCtrl;
                    break;
                case "SI_UnitRate":
                    Ctrl_D_UnitRate = NewCtrl;
                    break;
                case "SI_DiscountRate":
                    Ctrl_D_Discount = NewCtrl;
                    break;
                case "SI_SaleTaxRate":
                    Ctrl_D_Tax = NewCtrl;
                    break;
                case "SI_GoodsNumber":
                    // Removing before adding keeps exactly one label click handler even if this
                    // setup runs again for the same label, because delegates to the same method on
                    // the same object compare equal.
                    N_Lab.Click -= new EventHandler(GoodsNumber_LableOnClick);
                    N_Lab.Click += new EventHandler(GoodsNumber_LableOnClick);

                    Ctrl_D_GoodsNumber = NewCtrl;
                    if (User_Privilege.IsNumberReadOnly)//只读状态
                    {
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_GoodsNumber.IsReadOnly = true;
                    }
                    // If CtrlName is not an EditText, the cast throws, the error is ignored, and
                    // the listener set earlier stays in place.
                    try
                    {
                        // Android keeps only one key listener per view, so this replaces the
                        // HandleEditTextEnter listener set above; number fields end up handled by
                        // GoodsNumber_KeyUpEvent.
                        EditTextKeyListener KeyListener = new EditTextKeyListener();
                        KeyListener.KeyUpEvent += new KeyEventHander(GoodsNumber_KeyUpEvent);
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetOnKeyListener(KeyListener);
                    }
                    catch { }
                    break;
                case "SI_BatchNo":
                    Ctrl_D_BatchNo = NewCtrl;
                    break;
                case "ProductDate":
                    Ctrl_D_BatchNo_ProductDate = NewCtrl;
                    break;
                case "ValidDate":
                    Ctrl_D_BatchNo_ValidDate = NewCtrl;
                    break;

                case "SI_IsGift":
                    Ctrl_D_IsGift = NewCtrl;
                    break;
                case "SI_StockID":
                    Ctrl_D_Stock = NewCtrl;
                    break;
                case "OutInStock_Position":
                    Ctrl_D_Stock_Position = NewCtrl;
                    break;
                case "BB_OutInStockID":
                    Ctrl_D_OutInStock = NewCtrl;
                    break;
                case "BB_OutInStockPosition":
                    Ctrl_D_OutInStock_Position = NewCtrl;
                    break;
                case "StockNumber":
                    Ctrl_D_StockNumber = NewCtrl;
                    break;
                case "Color":
                    Ctrl_D_Color = NewCtrl;
                    break;
                case "Size":
                    Ctrl_D_Size = NewCtrl;
                    break;
                case "Auxiliary":
                    Ctrl_D_Auxiliary = NewCtrl;
                    break;
                case "SI_Obj1":
                    Ctrl_D_Obj1 = NewCtrl;
                    break;
                case "SI_Obj2":
                    Ctrl_D_Obj2 = NewCtrl;
                    break;
                case "SI_Obj3":
                    Ctrl_D_Obj3 = NewCtrl;
                    break;
                case "SI_Obj4":
                    Ctrl_D_Obj4 = NewCtrl;
                    break;
                case "SI_Obj5":
                    Ctrl_D_Obj5 = NewCtrl;
                    break;
                case "SI_AllocationPrice"://调拨价
                    Ctrl_D_AllocationPrice = NewCtrl;
                    break;
                case "UM_LargeUnit"://大包装
                    Ctrl_D_LargeUnit = NewCtrl;
                    break;
                case "LargeQty"://大包装
                    Ctrl_D_LargeQty = NewCtrl;
                    break;
                case "UM_MediumUnit"://中包装
                    Ctrl_D_MediumUnit = NewCtrl;
                    break;
                case "MediumQty"://中包装
                    Ctrl_D_MediumQty = NewCtrl;
                    break;
                case "SI_DiscountPrice":
                    Ctrl_D_DiscountPrice = NewCtrl;
                    break;
                case "SI_OriginalPrice":
                    Ctrl_D_OriginalPrice = NewCtrl;
                    break;
                case "SI_CostPrice":
                    Ctrl_D_CostPrice = NewCtrl;
                    break;
                case "SI_GiftQty":
                    Ctrl_D_GiftQty = NewCtrl;
                    break;
                case "SI_TaxPrice":
                    Ctrl_D_TaxPrice = NewCtrl;
                    break;
                default:
                    // Column types not listed here are passed to BindSpecialControl.
                    BindSpecialControl(false, NewCtrl.ColumnType, ref NewCtrl);
                    break;
            }
        }
    }
}
