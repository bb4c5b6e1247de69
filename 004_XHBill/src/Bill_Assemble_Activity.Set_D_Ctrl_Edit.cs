using XH_Bill;
using Android.App;
using System.Data;
using FentaRix;
using static FentaRix.Struct_Class;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Android.OS;
#if MISSING_NAMESPACE // no such class in the project; nothing in this file uses it
using DialogHelper = FentaRix.DialogHelper;
#endif
using System;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {

        /**********库存明细*********/
        public virtual void StockNumber_OnClick(object sender, System.EventArgs e)
        {

        }


        /// <summary>
        /// 字段下拉框
        /// </summary>
        /// <param name="NewCtrl">新增字段框</param>
        /// <param name="N_Edit">编辑框</param>
        /// <param name="N_Lab">标签框</param>
        protected void Set_D_Ctrl_Edit(DataRow DRow,EditText N_Edit, TextView N_Lab,Button btn_enter, Button btn_select
            ,ref CtrlMessage NewCtrl)
        {
            // Only the first matching branch runs, so a row is set up as a text field, a dropdown,
            // or a select control, never more than one. Row values are compared without regard to
            // case, but the switch below compares NewCtrl.ColumnType exactly. Convert.ToBoolean on
            // IsReadOnly and IsCommit throws on DBNull, so every row must carry these columns with
            // a value.
            if (DRow["ColumnType"].ToString().ToUpper() == ColType.inputtext.ToUpper() || DRow["ColumnType"].ToString().ToUpper() == ColType.NumberPick.ToUpper())
            {
                N_Edit.SetSingleLine(true);
                if (Convert.ToBoolean(DRow["IsReadOnly"]))
                {
                    N_Edit.SetCursorVisible(false);
                    N_Edit.InputType = Android.Text.InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else
                {
                    // If TextType matches none of the types below, the keyboard type set in the
                    // layout is left as it is.
                    if (DRow["ColumnType"].ToString().ToUpper() == ColType.NumberPick.ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                    }
                    if (DRow["ColumnType"].ToString().ToUpper() == ColType.inputtext.ToUpper() && DRow["TextType"].ToString().ToUpper() == TextType.FloatType.ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                    }
                    if (DRow["ColumnType"].ToString().ToUpper() == ColType.inputtext.ToUpper() && DRow["TextType"].ToString().ToUpper() == TextType.SIntType.ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber;
                    }
                    if (DRow["ColumnType"].ToString().ToUpper() == ColType.inputtext.ToUpper() && DRow["TextType"].ToString().ToUpper() == TextType.DateType.ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassDatetime;
                    }
                }



                N_Edit.FocusChange += Edit_FocusChange;
                N_Edit.TextChanged += ComBox_TextChanged;


                // Every text field gets a key-up listener, because a view keeps only one key
                // listener. The quantity case below replaces this listener with
                // GoodsNumber_KeyUpEvent.
                if (NewCtrl.ColumnType == ColName.barcode)
                {

                    FentaRix.EditTextKeyListener EdKeyListener = new FentaRix.EditTextKeyListener();
                    EdKeyListener.KeyUpEvent += EditText_KeyUpEvent;
                    N_Edit.SetOnKeyListener(EdKeyListener);

                    // The enter button is wired only when IsCommit is false. Pressing it moves
                    // focus to the quantity field and forces the soft keyboard open.
                    if (Convert.ToBoolean(DRow["IsCommit"]) == false)
                    {
                        /****************************************增行回车判断***************************************/
                        if (btn_enter != null)
                        {
                            btn_enter.Click += (send, e) =>
                            {
                                EditText Number_Edit;
                                InputMethodManager inputMethodManager;
                                Get_Edits(Ctrl_GoodsNumber.CtrlName, out Number_Edit, out inputMethodManager);
                                // The quantity field is made focusable first, because RequestFocus
                                // does nothing on a view that cannot take focus in touch mode.
                                Number_Edit.Focusable = true;
                                Number_Edit.FocusableInTouchMode = true;
                                Number_Edit.RequestFocus();
                                inputMethodManager.ShowSoftInput(Number_Edit, ShowFlags.Forced);
                                inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
                            };
                            NewCtrl.Ctrl_Button_Enter = btn_enter;
                        }
                    }
                }
                else
                {
                    FentaRix.EditTextKeyListener EdKeyListener = new FentaRix.EditTextKeyListener();
                    EdKeyListener.KeyUpEvent += EditText_KeyUpEvent;
                    N_Edit.SetOnKeyListener(EdKeyListener);
                }


                // StockNumber_OnClick is an empty virtual here, so this click does nothing unless
                // a derived screen overrides it.
                if (NewCtrl.ColumnType == ColName.StockNumber)
                {
                    N_Edit.Click += StockNumber_OnClick;
                }

            }
            else if (DRow["ColumnType"].ToString().ToUpper() == ColType.ComboBox.ToUpper() || DRow["ColumnType"].ToString().ToUpper() == ColType.MultiCombox.ToUpper())
            {
                // The null input type and hidden cursor stop the keyboard from opening, so a tap
                // only reaches ComBox_OnClick.
                N_Edit.Hint = "请选择";
                N_Edit.SetCursorVisible(false);
                N_Edit.InputType = Android.Text.InputTypes.Null;
                N_Edit.Click += ComBox_OnClick;
                N_Edit.TextChanged += ComBox_TextChanged;
                N_Edit.FocusChange += SelectText_FocusChange;


                // A read-only dropdown keeps its click and text handlers. Only the flag and the
                // hint change.
                if (Convert.ToBoolean(DRow["IsReadOnly"]))
                {
                    NewCtrl.IsReadOnly = true;
                    N_Edit.Hint = "";
                }
            }
            else if (NewCtrl.CtrlType.ToUpper() == ColName.WareHouseSelectControl.ToUpper() || NewCtrl.CtrlType.ToUpper() == ColType.Computation.ToUpper() || NewCtrl.CtrlType.ToUpper() == ColType.ClassType.ToUpper())
            {
                if (Convert.ToBoolean(DRow["IsReadOnly"]))
                {
                    N_Edit.SetCursorVisible(false);
                    N_Edit.InputType = Android.Text.InputTypes.Null;

                    NewCtrl.IsReadOnly = true;
                }
                else
                {
                    if (DRow["ColumnType"].ToString().ToUpper() == ColType.ClassType.ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagAutoCorrect | Android.Text.InputTypes.TextVariationPersonName;
                    }
                }

                N_Edit.FocusChange += Edit_FocusChange;
                // Warehouse and salesman selectors get no ComBox_TextChanged. Only the warehouse
                // selector also gets the enter button.
                if (DRow["ColumnType"].ToString().ToUpper() != ColName.WareHouseSelectControl.ToUpper())
                {
                    if (DRow["ColumnType"].ToString().ToUpper() != ColName.SalesManSelectControl.ToUpper())
                    {
                        N_Edit.TextChanged += ComBox_TextChanged;
                    }
                }
                else
                {
                    /****************************************增行回车判断***************************************/
                    if (btn_enter != null)
                    {
                        btn_enter.Click += (send, e) =>
                        {
                            EditText Number_Edit;
                            InputMethodManager inputMethodManager;
                            Get_Edits(Ctrl_GoodsNumber.CtrlName, out Number_Edit, out inputMethodManager);
                            Number_Edit.Focusable = true;
                            Number_Edit.FocusableInTouchMode = true;
                            Number_Edit.RequestFocus();
                            inputMethodManager.ShowSoftInput(Number_Edit, ShowFlags.Forced);
                            inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
                        };
                        NewCtrl.Ctrl_Button_Enter = btn_enter;
                    }
                }



                // btn_select is used here without a null check, so every control in this branch
                // needs a select button.
                NewCtrl.Ctrl_Button = btn_select;
                // Is_U_Button chooses which click handler the select button gets. Exactly one of
                // the two is attached.
                if (!NewCtrl.Is_U_Button)
                {
                    btn_select.Click += Btn_SelectClick;
                }
                else
                {
                    btn_select.Click += Btn_Edit_SelectClick;
                }


                if (DRow["ColumnType"].ToString().ToUpper() == ColName.WareHouseSelectControl.ToUpper())
                {
                    Btn_WareHouse_Select = btn_select;
                    if (!NewCtrl.Is_U_Button)
                    {
                        // A warehouse field without Is_U_Button handles key-up through
                        // SelectText_KeyUpEvent.
                        FentaRix.EditTextKeyListener EdKeyListener = new FentaRix.EditTextKeyListener();
                        EdKeyListener.KeyUpEvent += SelectText_KeyUpEvent;
                        N_Edit.SetOnKeyListener(EdKeyListener);
                    }
                }

                if (DRow["ColumnType"].ToString().ToUpper() == ColType.ClassType.ToUpper())
                {
                    Btn_ClassType_Select = btn_select;
                    // When Is_Discount is false, the select button is disabled but the field
                    // itself is still set up.
                    if (!Is_Discount)
                    {
                        btn_select.Enabled = false;
                    }
                }
            }

            /***************************单据组合模块调用(增加模块)********************************/
            switch (NewCtrl.ColumnType)
            {
                // Column types with no case below go to BindSpecialControl, which does nothing
                // here. Derived screens override it to keep their own controls. Every case stores
                // the control in a field, so if two rows share a column type, the later row wins.
                default:
                    BindSpecialControl(false, NewCtrl.ColumnType, ref NewCtrl);
                    break;

                /*--------扩展自定义框---------*/
                //1.调价明细
                case ColName.D_AllocationPrice:
                    Ctrl_D_AllocationPrice = NewCtrl;
                    break;

                //2.原价
                case ColName.D_OriginalPrice:
                    Ctrl_D_OriginalPrice = NewCtrl;
                    break;

                //3.成本价
                case ColName.D_CostPrice:
                    Ctrl_D_CostPrice = NewCtrl;
                    break;

                //4.让价
                case ColName.D_DiscountPrice:
                    Ctrl_D_DiscountPrice = NewCtrl;
                    break;

                //5.大单位
                case ColName.D_LargeUnit:
                    Ctrl_D_LargeUnit = NewCtrl;
                    break;

                //6.大包装数量
                case ColName.D_LargeQty:
                    Ctrl_D_LargeQty = NewCtrl;
                    break;

                //7.中单位
                case ColName.D_MediumUnit:
                    Ctrl_D_MediumUnit = NewCtrl;
                    break;

                //8.中包装数量
                case ColName.D_MediumQty:
                    Ctrl_D_MediumQty = NewCtrl;
                    break;

                //9.赠品数量
                case ColName.D_GiftQty:
                    Ctrl_D_GiftQty = NewCtrl;
                    break;

                //10.税后金额
                case ColName.D_TaxPrice:
                    Ctrl_D_TaxPrice = NewCtrl;
                    break;


                /************弹出框控件***************/
                //条码
                case ColName.barcode:
                        Ctrl_D_BarCode = NewCtrl;
                    break;

                //商品名称
                case ColName.GoodsName:
                        Ctrl_D_GoodsName = NewCtrl;
                    break;

                //单位
                case ColName.UnitName:
                        Ctrl_D_UnitName = NewCtrl;
                    break;

                //包装数量
                case ColName.UnitRate:
                        Ctrl_D_UnitRate = NewCtrl;
                    break;

                //单价
                case ColName.Price:
                        // The price privilege is applied after the generic setup, so it makes the
                        // field read-only even when the row says it is editable.
                        Ctrl_D_Price = NewCtrl;
                        if (User_Privilege.IsPriceReadOnly)
                        {
                            (Ctrl_D_Price.CtrlName as EditText).SetCursorVisible(false);
                            (Ctrl_D_Price.CtrlName as EditText).InputType = Android.Text.InputTypes.Null;
                            Ctrl_D_Price.IsReadOnly = true;
                        }
                    break;
                //数量
                case ColName.GoodsNumber:
                    // Removing the handler before adding it keeps the label to one subscription if
                    // this method runs again for the same label.
                    N_Lab.Click -= GoodsNumber_LableOnClick;
                    N_Lab.Click += GoodsNumber_LableOnClick;
                    Ctrl_D_GoodsNumber = NewCtrl;

                    // The quantity privilege overrides the row's IsReadOnly in the same way as the
                    // price privilege.
                    if (User_Privilege.IsNumberReadOnly)
                    {
                        (Ctrl_D_GoodsNumber.CtrlName as EditText).SetCursorVisible(false);
                        (Ctrl_D_GoodsNumber.CtrlName as EditText).InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_GoodsNumber.IsReadOnly = true;
                    }

                    // This replaces the key listener set in the text branch, so quantity keys
                    // reach only GoodsNumber_KeyUpEvent. Any exception here is swallowed and
                    // leaves the field without this listener.
                    try
                    {
                        FentaRix.EditTextKeyListener EdKeyListener = new FentaRix.EditTextKeyListener();
                        EdKeyListener.KeyUpEvent += GoodsNumber_KeyUpEvent;
                        (Ctrl_D_GoodsNumber.CtrlName as EditText).SetOnKeyListener(EdKeyListener);
                    }
                    catch { }

                    break;

                //批号
                case ColName.GoodsBatchno:
                        Ctrl_D_BatchNo = NewCtrl;
                        break;

                //生产日期
                case ColName.ProductDate:
                        Ctrl_D_BatchNo_ProductDate = NewCtrl;
                        break;

                //有效期
                case ColName.ValidDate:
                        Ctrl_D_BatchNo_ValidDate = NewCtrl;
                        break;

                //是否赠品
                case ColName.IsGift:
                        Ctrl_D_IsGift = NewCtrl;
                        break;


                /********弹出框控件(隐藏 已经没有使用了 在基类内部使用)***************/
                case ColName.Discount: //折扣
                        Ctrl_D_Discount = NewCtrl;
                        break;

                case ColName.TaxRate: //税额
                        Ctrl_D_Tax = NewCtrl;
                        break;

                // Both the stock column and the salesman selector are stored in Ctrl_D_Stock. If
                // both are present, whichever row comes later is kept.
                case ColName.Stock: //仓库
                case ColName.SalesManSelectControl:
                    Ctrl_D_Stock = NewCtrl;
                        break;

                case ColName.StockArea: //出库仓位
                    Ctrl_D_Stock_Position = NewCtrl;
                        break;

                case ColName.OutInStock://入库仓

                    Ctrl_D_OutInStock = NewCtrl;

                        break;

                case ColName.OutInStockArea://入库仓位
                    Ctrl_D_OutInStock_Position = NewCtrl;
                        break;

                case ColName.StockNumber:
                    Ctrl_D_StockNumber = NewCtrl;
                        break;

                /*************隐藏***************/
                case ColName.Color:
                        Ctrl_D_Color = NewCtrl;
                        break;

                case ColName.Size:
                        Ctrl_D_Size = NewCtrl;
                        break;

                case ColName.Auxiliary:
                        Ctrl_D_Auxiliary = NewCtrl;
                        break;

                case ColName.Obj1:
                        Ctrl_D_Obj1 = NewCtrl;
                        break;

                case ColName.Obj2:
                        Ctrl_D_Obj2 = NewCtrl;
                        break;

                case ColName.Obj3:
                        Ctrl_D_Obj3 = NewCtrl;
                        break;

                case ColName.Obj4:
                        Ctrl_D_Obj4 = NewCtrl;
                        break;

                case ColName.Obj5:
                        Ctrl_D_Obj5 = NewCtrl;
                        break;
            }
        }



        /// <summary>
        /// 绑定特殊控件
        /// </summary>
        /// <param name="ColumnType"></param>
        /// <param name="Ctrl"></param>
        protected virtual void BindSpecialControl(bool IsMCtrl, string ColumnType, ref CtrlMessage Ctrl)
        {

        }
    }
}
