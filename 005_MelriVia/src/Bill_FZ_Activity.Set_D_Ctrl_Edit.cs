/*
 * Sets up one detail-line input control on the bill screen from a settings DataRow. The row's
 * ControlType picks one of three branches: text or number boxes, multi-line or date fields that
 * open on tap, and combo, select or image-select fields with a side button. Each branch sets
 * keyboard type and read-only state and attaches handlers defined elsewhere in the partial class.
 * A switch on ColumnType then stores the CtrlMessage in the matching Ctrl_D_* field, and columns
 * it does not list go to the virtual BindSpecialControl. Handlers are added with +=, so calling
 * this twice for the same views attaches most of them twice; only the label click handler is
 * removed first.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using System.Data;
using Android.Provider;
using Android.Media;
using Android.Util;
using System.Runtime.CompilerServices;

using FentaRix;
using Android.Graphics;
using Android.Database;
using static FentaRix.Struct_Class;


namespace MelriVia
{
    /// <summary>
    /// 单据管理
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {

        #region 控件

        /// <summary>
        /// 重设
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Set_D_Ctrl_Edit(System.Data.DataRow DRow, EditText N_Edit, TextView N_Lab, Button btn_enter, Button btn_select, ref CtrlMessage NewCtrl)
        {
            // Type names are compared by upper-casing both sides, so "textbox" in the settings row
            // still matches TextBox. This branch takes plain text boxes and number boxes.
            if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.TextBox.ToUpper() || DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.NumberBox.ToUpper())
            {
                N_Edit.SetSingleLine();
                // IsReadOnly is read with Convert.ToBoolean, so the column needs a value
                // convertible to bool; a DBNull here throws rather than counting as false.
                if (Convert.ToBoolean(DRow[D_CtrlSetting.IsReadOnly]))
                {

                    // A read-only box hides its cursor and gets InputTypes.Null, so no keyboard
                    // opens for typing. The flag on NewCtrl lets other code see the state.
                    N_Edit.SetCursorVisible(false);
                    N_Edit.InputType = Android.Text.InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else
                {

                    if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.NumberBox.ToUpper())
                    {
                       
                        // Number boxes get the numeric keyboard with the decimal flag, so values
                        // like 12.5 can be typed.
                        N_Edit.InputType = Android.Text.InputTypes.NumberFlagDecimal | Android.Text.InputTypes.ClassNumber;
                    }

                    // A text box whose Attribute equals AttrValue also gets a decimal keyboard.
                    // One whose Attribute equals AttrInt gets ClassNumber without the decimal
                    // flag, so only whole numbers can be typed.
                    if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.TextBox.ToUpper() && DRow[D_CtrlSetting.Attribute].ToString().ToUpper() == D_CtrlSetting.AttrValue.ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.NumberFlagDecimal | Android.Text.InputTypes.ClassNumber;
                    }
                    if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.TextBox.ToUpper() && DRow[D_CtrlSetting.Attribute].ToString().ToUpper() == D_CtrlSetting.AttrInt.ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber;
                    }
                    if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.Date.ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassDatetime;
                    }



                }
                // Focus and text-change handlers are attached whether or not the box is read-only.
                N_Edit.FocusChange += Edit_FocusChange;
                N_Edit.TextChanged += ComBox_TextChanged;
                if (NewCtrl.ColumnType == D_CtrlSetting.GoodsNumber)       //货号
                {
                    // Goods-number boxes send key-up to DispatchEnterKey. The switch below
                    // replaces this listener with GoodsNumber_KeyUpEvent, because an Android view
                    // keeps only one key listener.
                    EditTextKeyListener el_BarCode = new EditTextKeyListener();
                    el_BarCode.KeyUpEvent += new KeyEventHander(DispatchEnterKey);
                    N_Edit.SetOnKeyListener(el_BarCode);

                    if (btn_enter != null)
                    {
                        btn_enter.Click += (s, e) =>
                        {
                            // The enter button reuses the Enter-key path, passing the edit box as
                            // sender and no key event.
                            DispatchEnterKey(N_Edit, null);
                        };
                        NewCtrl.Ctrl_Button_Enter = btn_enter;
                    }
                }
                else
                {
                    // All other text and number columns also route key-up to DispatchEnterKey, but
                    // they get no enter button.
                    EditTextKeyListener el_Else = new EditTextKeyListener();
                    el_Else.KeyUpEvent += new KeyEventHander(DispatchEnterKey);
                    N_Edit.SetOnKeyListener(el_Else);
                }

                //服装专用
                if (NewCtrl.ColumnType == D_CtrlSetting.StockNumber)
                {
                    // Tapping the stock-number box runs StockNumber_OnClick in addition to the
                    // handlers above.
                    N_Edit.Click += StockNumber_OnClick;
                }

            }
            else if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.MultiText.ToUpper() || DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.Date.ToUpper())
            {
                // Multi-line and date fields are never typed into directly. InputTypes.Null blocks
                // the keyboard, and a tap goes to ComBox_OnClick. Their focus handler is
                // SelectText_FocusChange instead of Edit_FocusChange.
                N_Edit.Hint = "多行文本";
                N_Edit.SetCursorVisible(false);
                N_Edit.InputType = Android.Text.InputTypes.Null;
                N_Edit.Click += ComBox_OnClick;
                N_Edit.TextChanged += ComBox_TextChanged;
                N_Edit.FocusChange += SelectText_FocusChange;
                // Read-only here only sets the flag and clears the hint; the click handler
                // attached above stays on the box.
                if (Convert.ToBoolean(DRow[D_CtrlSetting.IsReadOnly]))
                {
                    NewCtrl.IsReadOnly = true;
                    N_Edit.Hint = "";
                }
            }
            else if (NewCtrl.CtrlType.ToUpper() == D_CtrlSetting.ComboBox.ToUpper() || NewCtrl.CtrlType.ToUpper() == D_CtrlSetting.SelectText.ToUpper() || NewCtrl.CtrlType.ToUpper() == D_CtrlSetting.ImageSelect.ToUpper())
            {

                // This branch is chosen from NewCtrl.CtrlType, not from the row, while the checks
                // inside it read the row's ControlType. Read-only takes priority, so a read-only
                // image-select field never gets the numeric keyboard.
                if (Convert.ToBoolean(DRow[D_CtrlSetting.IsReadOnly]))
                {

                    N_Edit.SetCursorVisible(false);
                    N_Edit.InputType = Android.Text.InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.ImageSelect.ToUpper())
                {
                    // An editable image-select field accepts decimal numbers.
                    N_Edit.InputType = Android.Text.InputTypes.NumberFlagDecimal | Android.Text.InputTypes.ClassNumber;
                }

                N_Edit.FocusChange += Edit_FocusChange;

                // Select and image-select fields react to text changes. A combo box does not; it
                // gets the optional enter button, which sends the text through DispatchEnterKey.
                if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() != D_CtrlSetting.ComboBox.ToUpper()) N_Edit.TextChanged += ComBox_TextChanged;
                else if (btn_enter != null)
                {
                    btn_enter.Click += (s, e) =>
                        {
                            DispatchEnterKey(N_Edit, null);
                        };
                    NewCtrl.Ctrl_Button_Enter = btn_enter;
                }

                // The select button is stored on NewCtrl. Is_U_Button decides whether a click
                // opens the normal picker (Btn_SelectClick) or the edit picker
                // (Btn_Edit_SelectClick).
                NewCtrl.Ctrl_Button = btn_select;
                if (NewCtrl.Is_U_Button == false)
                {
                    btn_select.Click += Btn_SelectClick;
                }
                else
                {
                    btn_select.Click += Btn_Edit_SelectClick;
                }
                if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.ComboBox.ToUpper())
                {
                    // goodsAddButton holds the button of the most recent combo box set up. With
                    // several combo columns, the last one wins.
                    goodsAddButton = btn_select;
                    if(NewCtrl.Is_U_Button == false)
                    {
                        // Key-up on a combo box goes to SelectText_KeyUpEvent only when it uses
                        // the normal picker.
                        EditTextKeyListener listener = new EditTextKeyListener();
                        listener.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
                        N_Edit.SetOnKeyListener(listener); 
                    }
                }
                if (DRow[D_CtrlSetting.ControlType].ToString().ToUpper() == D_CtrlSetting.ImageSelect.ToUpper())
                {
                    // extraButton holds the image-select button. It is disabled when the user
                    // lacks the IsPriceSelect privilege, and never re-enabled here.
                    extraButton = btn_select;
                    if (User_Privilege.IsPriceSelect == false)
                    {
                        btn_select.Enabled = false;
                    }
                }
            }

            #region 揭示核心控件
            // This switch maps the standard column type to the field that calculation and lookup
            // code reads. A later call with the same column type overwrites the earlier field
            // value.
            switch (NewCtrl.ColumnType)
            {
                case D_CtrlSetting.BarCode:        //条码
                    Ctrl_D_BarCode = NewCtrl;
                    break;
                case D_CtrlSetting.GoodsName:      //商品名称
                    Ctrl_D_GoodsName = NewCtrl;
                    break;
                case D_CtrlSetting.Price:          //单价
                    Ctrl_D_Price = NewCtrl;
                    // The price privilege makes the price box read-only even when its settings row
                    // says it is editable. The cast assumes CtrlName is an EditText.
                    if (User_Privilege.IsPriceReadOnly == true)
                    {
                        (Ctrl_D_Price.CtrlName as EditText).SetCursorVisible(false);
                        (Ctrl_D_Price.CtrlName as EditText).InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_Price.IsReadOnly = true;
                    }
                    break;
                case D_CtrlSetting.UnitName:       //当前计量单位
                    Ctrl_D_UnitName = NewCtrl;
                    break;
                case D_CtrlSetting.UnitRate:       //当前计量换算率
                    Ctrl_D_UnitRate = NewCtrl;
                    break;
                case D_CtrlSetting.Discount:       //折扣
                    Ctrl_D_Discount = NewCtrl;
                    break;
                case D_CtrlSetting.Tax:            //税率
                    Ctrl_D_Tax = NewCtrl;
                    break;
                case D_CtrlSetting.GoodsNumber:    //货号  并绑定查看商品信息事件
                    // Removing before adding keeps the goods-info label handler attached once,
                    // even if the same label passes through here again.
                    N_Lab.Click -= GoodsNumber_LableOnClick;
                    N_Lab.Click += GoodsNumber_LableOnClick;
                    Ctrl_D_GoodsNumber = NewCtrl;
                    // The goods-number privilege locks the box the same way the price privilege
                    // does, regardless of the settings row.
                    if (User_Privilege.IsNumberReadOnly == true)
                    {
                        (Ctrl_D_GoodsNumber.CtrlName as EditText).SetCursorVisible(false);
                        (Ctrl_D_GoodsNumber.CtrlName as EditText).InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_GoodsNumber.IsReadOnly = true;
                    }
                    // If CtrlName is not an EditText, the as-cast gives null and the exception is
                    // swallowed. The box then keeps the DispatchEnterKey listener set above.
                    try
                    {
                        EditTextKeyListener el_GoodsNumber = new EditTextKeyListener();
                        el_GoodsNumber.KeyUpEvent += new KeyEventHander(GoodsNumber_KeyUpEvent);
                        (Ctrl_D_GoodsNumber.CtrlName as EditText).SetOnKeyListener(el_GoodsNumber);
                    }
                    catch { }
                    break;
                case D_CtrlSetting.BatchNo:       //批号  
                    Ctrl_D_BatchNo = NewCtrl;
                    break;
                case D_CtrlSetting.BatchNo_ProductDate:
                    Ctrl_D_BatchNo_ProductDate = NewCtrl;
                    break;
                case D_CtrlSetting.BatchNo_ValidDate:
                    Ctrl_D_BatchNo_ValidDate = NewCtrl;
                    break;
                case D_CtrlSetting.IsGift:           //赠品标识
                    Ctrl_D_IsGift = NewCtrl;
                    break;

                // Stock and StockName share one field, and so do OutInStock and OutInStockName.
                // Whichever of a pair is set up last is kept.
                case D_CtrlSetting.Stock:          //仓库
                case D_CtrlSetting.StockName:
                    Ctrl_D_Stock = NewCtrl;
                    break;
                case D_CtrlSetting.Stock_Position:             //库位
                    Ctrl_D_Stock_Position = NewCtrl;
                    break;
                case D_CtrlSetting.OutInStock:                 //调入仓
                case D_CtrlSetting.OutInStockName:
                    Ctrl_D_OutInStock = NewCtrl;
                    break;
                case D_CtrlSetting.OutInStock_Position:        //调入库位
                    Ctrl_D_OutInStock_Position = NewCtrl;
                    break;
                case D_CtrlSetting.StockNumber:                 //库存数量
                    Ctrl_D_StockNumber = NewCtrl;
                    break;
                case D_CtrlSetting.Goods_Color:           //颜色
                    Ctrl_D_Color = NewCtrl;
                    break;
                case D_CtrlSetting.Goods_Size:           //尺码
                    Ctrl_D_Size = NewCtrl;
                    break;
                case D_CtrlSetting.Auxiliary:      //辅助资料
                    Ctrl_D_Auxiliary = NewCtrl;
                    break;
                case D_CtrlSetting.Obj1:           //商品对象1
                    Ctrl_D_Obj1 = NewCtrl;
                    break;
                case D_CtrlSetting.Obj2:           //商品对象2
                    Ctrl_D_Obj2 = NewCtrl;
                    break;
                case D_CtrlSetting.Obj3:           //商品对象3
                    Ctrl_D_Obj3 = NewCtrl;
                    break;
                case D_CtrlSetting.Obj4:           //商品对象4
                    Ctrl_D_Obj4 = NewCtrl;
                    break;
                case D_CtrlSetting.Obj5:           //商品对象5
                    Ctrl_D_Obj5 = NewCtrl;
                    break;
                case D_CtrlSetting.AllocationPrice:    //调拨价
                    Ctrl_D_AllocationPrice = NewCtrl;
                    break;
                case D_CtrlSetting.LargeUnit:     //大单位
                    Ctrl_D_LargeUnit = NewCtrl;
                    break;
                case D_CtrlSetting.LargeQty:      //大单位数量
                    Ctrl_D_LargeQty = NewCtrl;
                    break;
                case D_CtrlSetting.MediumUnit:    //中单位
                    Ctrl_D_MediumUnit = NewCtrl;
                    break;
                case D_CtrlSetting.MediumQty:    //中单位数量
                    Ctrl_D_MediumQty = NewCtrl;
                    break;
                case D_CtrlSetting.DiscountPrice:    //折扣价
                    Ctrl_D_DiscountPrice = NewCtrl;
                    break;
                case D_CtrlSetting.OriginalPrice:    //原价
                    Ctrl_D_OriginalPrice = NewCtrl;
                    break;
                case D_CtrlSetting.CostPrice:    //成本价
                    Ctrl_D_CostPrice = NewCtrl;
                    break;
                case D_CtrlSetting.GiftQty:    //赠送数量
                    Ctrl_D_GiftQty = NewCtrl;
                    break;
                case D_CtrlSetting.TaxPrice:    //税后单价
                    Ctrl_D_TaxPrice = NewCtrl;
                    break;
                default:
                    // Unlisted columns go to BindSpecialControl with false, marking a detail-line
                    // control rather than a main-table one. The base version does nothing, so
                    // these controls are stored nowhere unless a subclass overrides it.
                    BindSpecialControl(false, NewCtrl.ColumnType, ref NewCtrl);
                    break;
            }
            #endregion
        }
        /// <summary>
        /// 给核心分录控件赋值（子类实现）
        /// </summary>
        /// <param name="IsMCtrl">true主表false分录</param>
        /// <param name="ColumnType">标准字段名</param>
        /// <param name="Ctrl">赋值的控件（Out）</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void BindSpecialControl(bool IsMCtrl, string ColumnType, ref CtrlMessage Ctrl)
        { 
        }
        #endregion


       
    }
}
