using System;
using System.Data;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;
using System.Runtime.CompilerServices;
using Android.Text;

namespace XH_Bill
{
    /// <summary>
    /// 单据管理
    /// </summary>
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Activity.cs
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Activity : Activity
    {
        #region--录入界面控件.....
#if REPEATED_MEMBER // declared in Bill_Activity.cs
        protected CtrlMessage Ctrl_D_AllocationPrice;
        protected CtrlMessage Ctrl_D_OriginalPrice;
        protected CtrlMessage Ctrl_D_CostPrice;
        protected CtrlMessage Ctrl_D_DiscountPrice;


        protected CtrlMessage Ctrl_D_LargeUnit;
        protected CtrlMessage Ctrl_D_LargeQty;

        protected CtrlMessage Ctrl_D_MediumUnit;
        protected CtrlMessage Ctrl_D_MediumQty;

        protected CtrlMessage Ctrl_D_GiftQty;
        protected CtrlMessage Ctrl_D_TaxPrice;

        protected CtrlMessage Ctrl_D_BarCode;
        protected CtrlMessage Ctrl_D_GoodsName;
        protected CtrlMessage Ctrl_D_UnitName;
        protected CtrlMessage Ctrl_D_UnitRate;
        protected CtrlMessage Ctrl_D_Price;
        protected CtrlMessage Ctrl_D_GoodsNumber;

        protected CtrlMessage Ctrl_D_BatchNo;
        protected CtrlMessage Ctrl_D_BatchNo_ProductDate;
        protected CtrlMessage Ctrl_D_BatchNo_ValidDate;

        protected CtrlMessage Ctrl_D_StockNumber;
        protected CtrlMessage Ctrl_D_Discount;
        protected CtrlMessage Ctrl_D_IsGift;
        protected CtrlMessage Ctrl_D_Tax;
        protected CtrlMessage Ctrl_D_Stock;
        protected CtrlMessage Ctrl_D_Stock_Position;
        protected CtrlMessage Ctrl_D_OutInStock;
        protected CtrlMessage Ctrl_D_OutInStock_Position;

        protected CtrlMessage Ctrl_D_Color;
        protected CtrlMessage Ctrl_D_Size;
        protected CtrlMessage Ctrl_D_Auxiliary;
        protected CtrlMessage Ctrl_D_Obj1;
        protected CtrlMessage Ctrl_D_Obj2;
        protected CtrlMessage Ctrl_D_Obj3;
        protected CtrlMessage Ctrl_D_Obj4;
        protected CtrlMessage Ctrl_D_Obj5;
#endif
        #endregion

        #region--设置录入界面控件--
        private Button Btn_PriSelect;
        private Button Btn_StockSelect;

        /// <summary>
        /// 设置录入界面控件
        /// </summary>
        /// <param name="DRow">插入行数据模板</param>
        /// <param name="N_Edit">控件EditText</param>
        /// <param name="N_Lab">控件Lable</param>
        /// <param name="btn_enter">回车控件</param>
        /// <param name="btn_select">选择控件</param>
        /// <param name="NewCtrl">控件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Set_D_Ctrl_Edit(DataRow DRow, EditText N_Edit, TextView N_Lab,
            Button btn_enter, Button btn_select, ref CtrlMessage NewCtrl)
        {
            #region--编辑框绑定采集扫描枪---
            // The goods-number field gets its own key listener further down, so it skips the
            // generic Enter-key listener here. SetOnKeyListener keeps only one listener, so the
            // later call would replace this one anyway.
            if (NewCtrl.ColumnType != XH_Library.ColumnDateType.GoodsNumber)
            {
                //编辑框绑定实体机回车键事件
                EditTextKeyListener LConFirm_Key = new EditTextKeyListener();
                LConFirm_Key.KeyUpEvent += new KeyEventHander(LConFirm_KeyUp);
                N_Edit.SetOnKeyListener(LConFirm_Key);
            }
            #endregion

            // The Close_Over value is upper-cased before every comparison, so the column settings
            // may use any letter case for the control kind.
            if (DRow[Field_Class.Close_Over].ToString().ToUpper() == "TEXTBOX" || DRow[Field_Class.Close_Over].ToString().ToUpper() == "MULTITEXTBOX")
            {
                //设置编辑框为单行
                N_Edit.SetSingleLine(true);

                //初始化编辑框内容
                if (Convert.ToBoolean(DRow["ColumnReadOnly"]))
                {
                    // A read-only field hides the cursor and uses InputTypes.Null so that no soft
                    // keyboard opens. IsReadOnly records the state for the rest of the screen.
                    N_Edit.SetCursorVisible(false);
                    N_Edit.InputType = InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else
                {
                    //设置数值编辑框只能输入数字
                    if (DRow[Field_Class.Close_Over].ToString().ToUpper() == "MULTITEXTBOX")
                    {
                        N_Edit.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;//数字文本框(带符号小数)
                    }
                    // Numeric text boxes accept signed decimals and integer text boxes accept
                    // digits only. Any other ColumnType keeps the default text keyboard.
                    if (DRow[Field_Class.Close_Over].ToString().ToUpper() == "TEXTBOX" && DRow[Field_Class.ColumnType].ToString().ToUpper() == "NUMERIC")
                    {
                        N_Edit.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;//数字文本框(带符号小数)
                    }
                    if (DRow[Field_Class.Close_Over].ToString().ToUpper() == "TEXTBOX" && DRow[Field_Class.ColumnType].ToString().ToUpper() == "INTEGER")
                    {
                        N_Edit.InputType = InputTypes.ClassNumber; //数字文本框(整数)
                    }
                    // This test sits inside the TEXTBOX/MULTITEXTBOX branch, so Close_Over can
                    // never be "DATETIME" here and this assignment never runs. DATETIME fields are
                    // handled by the picker branch below.
                    if (DRow[Field_Class.Close_Over].ToString().ToUpper() == "DATETIME")
                    {
                        N_Edit.InputType = InputTypes.ClassDatetime; //日期文本框
                    }
                }

                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);

                N_Edit.TextChanged += new EventHandler<TextChangedEventArgs>(ComBox_TextChanged);

                //商品编码框绑定回车按钮
                if (NewCtrl.ColumnType == XH_Library.ColumnDateType.GoodsNumber && btn_enter != null)
                {
                    btn_enter.Click += new EventHandler(btnParam_Enter_Click);
                    NewCtrl.Ctrl_Button_Enter = btn_enter;
                }

                //设置库存编号点击事件
                if (NewCtrl.ColumnType == Field_Class.StockNumber)
                {
                    N_Edit.Click += new EventHandler(StockNumber_OnClick);
                }
            }
            else if (DRow[Field_Class.Close_Over].ToString().ToUpper() == "COMBOBOX"
                || DRow[Field_Class.Close_Over].ToString().ToUpper() == "DATETIME")
            {
                //设置不显示光标
                N_Edit.Hint = "请选择";
                N_Edit.SetCursorVisible(false);
                N_Edit.InputType = InputTypes.Null;

                //编辑框添加鼠标单击处理
                N_Edit.Click += new EventHandler(ComBox_OnClick);

                //下拉框添加文本变化事件（选择控件）
                N_Edit.TextChanged += new EventHandler<TextChangedEventArgs>(ComBox_TextChanged);

                //下拉框添加获取和丢失焦点（选择控件）
                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(SelectText_FocusChange);

                if (Convert.ToBoolean(DRow["ColumnReadOnly"]))
                {
                    NewCtrl.IsReadOnly = true;
                    // An empty hint stops a read-only picker from inviting the user to choose.
                    N_Edit.Hint = "";
                }
            }
            else if (NewCtrl.CtrlType.ToUpper() == "STOCK"
                || NewCtrl.CtrlType.ToUpper() == "SELECTBOX"
                || NewCtrl.CtrlType.ToUpper() == "PRICE")
            {
                if (Convert.ToBoolean(DRow["ColumnReadOnly"]))
                {
                    N_Edit.SetCursorVisible(false);
                    N_Edit.InputType = InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else if (DRow[Field_Class.Close_Over].ToString().ToUpper() == "PRICE")
                {
                    // Price input allows decimals but no sign, so negative prices cannot be typed
                    // from the keyboard.
                    N_Edit.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;//数字文本框(小数)
                }

                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);

                // Stock fields get the Enter button and no text-change handler. Every other
                // selector field gets the text-change handler.
                if (DRow[Field_Class.Close_Over].ToString().ToUpper() != "STOCK")
                {
                    N_Edit.TextChanged += new EventHandler<TextChangedEventArgs>(ComBox_TextChanged);
                }
                else if (btn_enter != null)
                {
                    btn_enter.Click += new EventHandler(btnParam_Enter_Click);
                    NewCtrl.Ctrl_Button_Enter = btn_enter;
                }

                #region--控件绑定选择器按钮--
                // btn_select is used without a null check in this branch, so a selector-type row
                // must always supply a select button.
                NewCtrl.Ctrl_Button = btn_select;
                // Is_U_Button chooses which click handler the select button gets. For stock fields
                // it also decides whether the picker key listener is attached.
                if (!NewCtrl.Is_U_Button)
                {
                    btn_select.Click += new EventHandler(Btn_SelectClick);
                }
                else
                {
                    btn_select.Click += Btn_Edit_SelectClick;
                }
                #endregion

                #region--设置单价和库位选择器--
                if (DRow[Field_Class.Close_Over].ToString().ToUpper() == "STOCK")
                {
                    //设置库位选择器
                    Btn_StockSelect = btn_select;

                    if (!NewCtrl.Is_U_Button)
                    {
                        EditTextKeyListener SelectText_Key = new EditTextKeyListener();
                        SelectText_Key.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
                        // This replaces the generic Enter-key listener set at the top of the
                        // method, because SetOnKeyListener holds a single listener.
                        N_Edit.SetOnKeyListener(SelectText_Key);
                    }
                }
                if (DRow[Field_Class.Close_Over].ToString().ToUpper() == "PRICE")
                {
                    //设置价格选择器
                    Btn_PriSelect = btn_select;

                    //选择框按钮为不可用
                    if (!User_Privilege.IsPriceSelect)
                    {
                        btn_select.Enabled = false;
                    }
                }
                #endregion
            }

            // Each known column type stores its CtrlMessage in the matching Ctrl_D_ field, so a
            // later call with the same column type replaces the earlier reference. Unknown types
            // go to BindSpecialControl.
            switch (NewCtrl.ColumnType)
            {
                case Field_Class.BarCode:
                    Ctrl_D_BarCode = NewCtrl;
                    break;
                case Field_Class.GoodsName:
                    Ctrl_D_GoodsName = NewCtrl;
                    break;
                case XH_Library.ColumnDateType.Price:
                    Ctrl_D_Price = NewCtrl;
                    // The privilege check runs after the generic setup above, so it overrides an
                    // editable price column. The cast assumes CtrlName is an EditText.
                    if (User_Privilege.IsPriceReadOnly)
                    {
                        ((EditText)Ctrl_D_Price.CtrlName).SetCursorVisible(false);
                        ((EditText)Ctrl_D_Price.CtrlName).InputType = InputTypes.Null;
                        Ctrl_D_Price.IsReadOnly = true;
                    }
                    break;
                case XH_Library.ColumnDateType.UnitName:
                    Ctrl_D_UnitName = NewCtrl;
                    break;
                case XH_Library.ColumnDateType.UnitRate:
                    Ctrl_D_UnitRate = NewCtrl;
                    break;

                case XH_Library.ColumnDateType.Discount:
                    Ctrl_D_Discount = NewCtrl;
                    break;
                case XH_Library.ColumnDateType.Tax:
                    Ctrl_D_Tax = NewCtrl;
                    break;

                case XH_Library.ColumnDateType.GoodsNumber:
                    // The handler is removed before it is added so that repeated setup of the same
                    // label leaves exactly one click subscription and one dialog per tap.
                    N_Lab.Click -= GoodsNumber_LableOnClick;
                    N_Lab.Click += GoodsNumber_LableOnClick;
                    Ctrl_D_GoodsNumber = NewCtrl;

                    // The number privilege makes the quantity field read-only after the Close_Over
                    // settings have been applied, overriding them.
                    if (User_Privilege.IsNumberReadOnly)
                    {
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.Null;
                        Ctrl_D_GoodsNumber.IsReadOnly = true;
                    }
                    // Any exception from the cast or listener setup is swallowed, so a
                    // goods-number field that is not an EditText still gets its reference stored
                    // and the setup of the row goes on.
                    try
                    {
                        //商品编码框绑定实体机回车键事件
                        EditTextKeyListener GoodsNumber_Key = new EditTextKeyListener();
                        GoodsNumber_Key.KeyUpEvent += new KeyEventHander(GoodsNumber_KeyUpEvent);
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetOnKeyListener(GoodsNumber_Key);
                    }
                    catch
                    { }
                    break;
                case XH_Library.ColumnDateType.BatchNo:
                    Ctrl_D_BatchNo = NewCtrl;
                    break;
                case XH_Library.ColumnDateType.BatchNo_ProductDate:
                    Ctrl_D_BatchNo_ProductDate = NewCtrl;
                    break;
                case XH_Library.ColumnDateType.BatchNo_ValidDate:
                    Ctrl_D_BatchNo_ValidDate = NewCtrl;
                    break;
                case XH_Library.ColumnDateType.IsGift:
                    Ctrl_D_IsGift = NewCtrl;
                    break;

                case "Stock":
                    Ctrl_D_Stock = NewCtrl;
                    break;
                case "Stock_Position":
                    Ctrl_D_Stock_Position = NewCtrl;
                    break;

                case "OutInStock":
                    Ctrl_D_OutInStock = NewCtrl;
                    break;
                case "OutInStock_Position":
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
                case "Obj1":
                    Ctrl_D_Obj1 = NewCtrl;
                    break;
                case "Obj2":
                    Ctrl_D_Obj2 = NewCtrl;
                    break;
                case "Obj3":
                    Ctrl_D_Obj3 = NewCtrl;
                    break;
                case "Obj4":
                    Ctrl_D_Obj4 = NewCtrl;
                    break;
                case "Obj5":
                    Ctrl_D_Obj5 = NewCtrl;
                    break;

                case "AllocationPrice":
                    Ctrl_D_AllocationPrice = NewCtrl;
                    break;
                case "DiscountPrice":
                    Ctrl_D_DiscountPrice = NewCtrl;
                    break;
                case "OriginalPrice":
                    Ctrl_D_OriginalPrice = NewCtrl;
                    break;
                case "CostPrice":
                    Ctrl_D_CostPrice = NewCtrl;
                    break;

                case "LargeUnit":
                    Ctrl_D_LargeUnit = NewCtrl;
                    break;
                case "LargeQty":
                    Ctrl_D_LargeQty = NewCtrl;
                    break;
                case "MediumUnit":
                    Ctrl_D_MediumUnit = NewCtrl;
                    break;
                case "MediumQty":
                    Ctrl_D_MediumQty = NewCtrl;
                    break;
                case "GiftQty":
                    Ctrl_D_GiftQty = NewCtrl;
                    break;
                case "TaxPrice":
                    Ctrl_D_TaxPrice = NewCtrl;
                    break;

                default:
                    // Column types with no field of their own are passed to the overridable hook.
                    // The false argument marks the call as coming from line setup.
                    BindSpecialControl(false, NewCtrl.ColumnType, ref NewCtrl);
                    break;
            }
        }
        #endregion


        /// <summary>
        /// 绑定更改特殊控件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void BindSpecialControl(bool IsMCtrl, string ColumnType, ref CtrlMessage Ctrl)
        { }
    }
}
