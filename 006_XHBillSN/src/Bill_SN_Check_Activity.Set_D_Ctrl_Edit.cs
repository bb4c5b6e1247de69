/*
 * Sets up the edit controls of a bill's detail rows on an Android form, and opens their pick
 * lists. Set_D_Ctrl_Edit reads a configuration row (TipsType, IsReadOnly, ReferenceAction)
 * together with the control's CtrlType and ColumnType. It sets the input mode and read-only state,
 * then subscribes focus, text, key and click handlers. Last, it stores the CtrlMessage in a
 * per-column field so other handlers in the activity can reach that control, and passes column
 * types it does not recognise to the overridable BindSpecialControl. Btn_Edit_SelectClick is one
 * of the select-button handlers it attaches: it finds the control from the button's Tag, runs that
 * control's configured query and lists the results in a dialog, while GoodsNumber_KeyUpEvent acts
 * on Enter in the goods-number box, either from the keyboard or from a synthetic key event sent by
 * the enter button.
 */
using System;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Database;

using System.Data;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;

using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region >>>>>>>>>>>>>>>>>>明细表单据编辑Ctrl>>>>>>>>>>>

        /// <summary>
        /// 设置编辑Ctrl
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Set_D_Ctrl_Edit(DataRow DRow, EditText N_Edit, TextView N_Lab, 
            Button btn_enter, Button btn_select, ref CtrlMessage NewCtrl)
        {
            #region >>>编辑提示

            // Every TipsType test upper-cases both sides, so the match ignores case; "textbox",
            // "TextBox" and "TEXTBOX" all take this branch. The three branches are exclusive, and
            // a row that matches none of them gets no input setup, only the column switch further
            // down.
            if (DRow["TipsType"].ToString().ToUpper() == "TextBox".ToUpper() ||
                DRow["TipsType"].ToString().ToUpper() == "COMBOBOX_TEXT".ToUpper())
            {
                // Single-line mode stops the Enter key from adding a newline, so Enter can reach
                // the key listener attached below as a confirm key.
                N_Edit.SetSingleLine(true);
                // Convert.ToBoolean throws if IsReadOnly is DBNull or a string other than
                // "True"/"False", so the configuration row must hold a real boolean here.
                if (Convert.ToBoolean(DRow["IsReadOnly"]))
                {
                    N_Edit.SetCursorVisible(false);
                    // InputType Null together with a hidden cursor keeps the soft keyboard from
                    // opening, so the field shows its value but cannot be typed into.
                    // NewCtrl.IsReadOnly records the same state for handlers that look at the
                    // CtrlMessage rather than the view.
                    N_Edit.InputType = Android.Text.InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else
                {
                    if (DRow["TipsType"].ToString().ToUpper() == "COMBOBOX_TEXT".ToUpper())
                    {
                        // COMBOBOX_TEXT fields accept signed decimal numbers, so "-3.5" can be
                        // typed but letters cannot.
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagSigned | Android.Text.InputTypes.NumberFlagDecimal;
                    }

                    if (DRow["TipsType"].ToString().ToUpper() == "TextBox".ToUpper() &&
                        DRow["ReferenceAction"].ToString().ToUpper() == "Decimal".ToUpper())
                    {
                        // TextBox fields whose ReferenceAction is Decimal get the same
                        // signed-decimal keypad as COMBOBOX_TEXT.
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagSigned | Android.Text.InputTypes.NumberFlagDecimal;
                    }

                    if (DRow["TipsType"].ToString().ToUpper() == "TextBox".ToUpper() &&
                        DRow["ReferenceAction"].ToString().ToUpper() == "Int".ToUpper())
                    {
                        // Int fields use plain ClassNumber with no sign or decimal flag, so only
                        // unsigned whole numbers such as "12" can be entered.
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber;
                    }

                    if (DRow["TipsType"].ToString().ToUpper() == "Combobox_Database".ToUpper())
                    {
                        N_Edit.InputType = Android.Text.InputTypes.ClassDatetime;
                    }
                }

                #region >>>编辑触发事件
                // Editable text boxes get Edit_FocusChange and ComBox_TextChanged. Both handlers
                // are attached even when the field was made read-only above.
                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                N_Edit.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);

                if (NewCtrl.ColumnType == "D_GoodsNumber")
                {
                    // A View holds a single OnKeyListener, so each SetOnKeyListener replaces the
                    // one set before. For D_GoodsNumber, the column switch below later swaps this
                    // EditText_KeyUpEvent listener for GoodsNumber_KeyUpEvent.
                    EditTextKeyListener key = new EditTextKeyListener();
                    key.KeyUpEvent += new KeyEventHander(EditText_KeyUpEvent);
                    N_Edit.SetOnKeyListener(key);

                    if (btn_enter != null)
                    {
                        // The enter button builds a KeyEvent with action Up and key Enter, so a
                        // tap on the button follows the same path in GoodsNumber_KeyUpEvent as
                        // pressing Enter in the box.
                        btn_enter.Click += delegate
                        {
                            EditText _N_Edit = N_Edit;

                            GoodsNumber_KeyUpEvent(_N_Edit, new Android.Views.KeyEvent(Android.Views.KeyEventActions.Up, Android.Views.Keycode.Enter));
                        };
                        // The enter button is kept on the CtrlMessage so other code can reach it
                        // through the control record.
                        NewCtrl.Ctrl_Button_Enter = btn_enter;
                    }
                }
                else
                {
                    EditTextKeyListener key = new EditTextKeyListener();
                    key.KeyUpEvent += new KeyEventHander(EditText_KeyUpEvent);
                    N_Edit.SetOnKeyListener(key);
                }

                if (NewCtrl.ColumnType == "D_StockNumber")
                {
                    // Warehouse-number fields also react to a tap, through StockNumber_OnClick.
                    N_Edit.Click += new EventHandler(StockNumber_OnClick);
                }
                #endregion

            }
            #endregion

            #region >>>下拉框类型

            else if (DRow["TipsType"].ToString().ToUpper() == "ComBoBox".ToUpper() ||
                DRow["TipsType"].ToString().ToUpper() == "Combobox_Database".ToUpper())
            {
                // Drop-down fields are tap targets, not typing fields: the hint invites a tap, and
                // the hidden cursor plus Null input type keep the keyboard closed, so the value
                // comes from ComBox_OnClick.
                N_Edit.Hint = "（点击选择）";
                N_Edit.SetCursorVisible(false);
                N_Edit.InputType = Android.Text.InputTypes.Null;
                N_Edit.Click += new EventHandler(ComBox_OnClick);

                #region >>>编辑触发事件
                // Drop-downs use SelectText_FocusChange, not Edit_FocusChange, for focus changes.
                N_Edit.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(SelectText_FocusChange);
                #endregion

                // For read-only drop-downs the hint is cleared and IsReadOnly is set, but the
                // click handler stays attached, so the IsReadOnly flag is the only thing that
                // marks the control as locked.
                if (Convert.ToBoolean(DRow["IsReadOnly"]))
                {
                    NewCtrl.IsReadOnly = true;
                    N_Edit.Hint = "";
                }
            }
            #endregion

            #region >>>文本，下拉编辑类型的输入框

            else if (NewCtrl.CtrlType.ToUpper() == CS_One_Ctrl.CustomTextBox.ToUpper() ||
                NewCtrl.CtrlType.ToUpper() == CS_One_Ctrl.CustomComBoBox_Edit.ToUpper() ||
                NewCtrl.CtrlType.ToUpper() == CS_One_Ctrl.CustomEditText.ToUpper())
            {
                // This branch checks the CtrlMessage's CtrlType against the CS_One_Ctrl constants,
                // not TipsType, and is reached only when TipsType matched none of the four names
                // above.
                if (Convert.ToBoolean(DRow["IsReadOnly"]))
                {
                    N_Edit.SetCursorVisible(false);
                    N_Edit.InputType = Android.Text.InputTypes.Null;
                    NewCtrl.IsReadOnly = true;
                }
                else if (DRow["TipsType"].ToString().ToUpper() == "CustomEditText".ToUpper())
                {
                    // CustomEditText rows get an unsigned decimal keypad ("2.5" is allowed, "-2.5"
                    // is not), unless IsReadOnly has already locked the field.
                    N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                }

                #region >>>编辑触发事件
                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                // CustomTextBox fields do not get ComBox_TextChanged. Instead their enter button
                // sends a synthetic Up/Enter event to SelectText_KeyUpEvent, in the same way the
                // goods-number button does.
                if (DRow["TipsType"].ToString().ToUpper() != CS_One_Ctrl.CustomTextBox.ToUpper())
                {
                    N_Edit.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                }
                else
                {
                    if (btn_enter != null)
                    {
                        btn_enter.Click += delegate
                        {
                            EditText _N_Edit = N_Edit;

                            SelectText_KeyUpEvent(_N_Edit, new Android.Views.KeyEvent(Android.Views.KeyEventActions.Up, Android.Views.Keycode.Enter));
                        };
                        NewCtrl.Ctrl_Button_Enter = btn_enter;
                    }
                }
                #endregion

                // btn_select is used with no null check in this branch, so callers must pass a
                // real select button for these control types.
                NewCtrl.Ctrl_Button = btn_select;
                // Is_U_Button chooses the select handler: Btn_Edit_SelectClick (below) when set,
                // Btn_SelectClick otherwise.
                if (!NewCtrl.Is_U_Button)
                {
                    btn_select.Click += new EventHandler(Btn_SelectClick);
                }
                else
                {
                    btn_select.Click += new EventHandler(Btn_Edit_SelectClick);
                }

                /// <summary>
                /// >>>记录单据中随机添加的控件参数
                /// </summary>
                if (DRow["TipsType"].ToString().ToUpper() == CS_One_Ctrl.CustomTextBox.ToUpper())
                {
                    // The select button of a CustomTextBox is also kept in detailActionButton.
                    // Keyboard Enter goes through SelectText_KeyUpEvent only when Is_U_Button is
                    // false.
                    detailActionButton = btn_select;

                    if (!NewCtrl.Is_U_Button)
                    {
                        #region >>>键盘触发事件
                        EditTextKeyListener key = new EditTextKeyListener();
                        key.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
                        N_Edit.SetOnKeyListener(key);
                        #endregion
                    }
                }
                if (DRow["TipsType"].ToString().ToUpper() == CS_One_Ctrl.CustomEditText.ToUpper())
                {
                    // The CustomEditText select button is kept in confirmButton, and it is
                    // disabled for users without the IsPriceSelect privilege.
                    confirmButton = btn_select;

                    if (!User_Privilege.IsPriceSelect)
                    {
                        btn_select.Enabled = false;
                    }
                }
            }
            #endregion

            #region >>>实体窗体中包含的字段处理

            // This switch runs for every row, whatever TipsType branch ran above. It stores the
            // CtrlMessage in a field named for its column so other handlers can reach that control
            // directly; if two rows share a ColumnType, the later row overwrites the earlier one.
            switch (NewCtrl.ColumnType)
            {
                #region >>>编码

                case "D_BarCode":
                    {
                        // The barcode control is kept for direct access.
                        Ctrl_D_BarCode = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>商品名称

                case "D_GoodsName":
                    {
                        // The goods-name control is kept for direct access.
                        Ctrl_D_GoodsName = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>单价

                case "D_Price":
                    {
                        Ctrl_D_Price = NewCtrl;

                        // The user privilege IsPriceReadOnly locks the price box even when the
                        // configuration row leaves it editable. This assumes CtrlName holds an
                        // EditText, otherwise the cast throws.
                        if (User_Privilege.IsPriceReadOnly)
                        {
                            ((EditText)Ctrl_D_Price.CtrlName).SetCursorVisible(false);
                            ((EditText)Ctrl_D_Price.CtrlName).InputType = Android.Text.InputTypes.Null;
                            Ctrl_D_Price.IsReadOnly = true;
                        }

                        break;
                    }
                #endregion

                #region >>>单位

                case "D_UnitName":
                    {
                        // The unit-name control is kept for direct access.
                        Ctrl_D_UnitName = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>单位换算

                case "D_UnitRate":
                    {
                        // The unit-rate control is kept for direct access.
                        Ctrl_D_UnitRate = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>折扣

                case "D_Discount":
                    {
                        // The discount control is kept for direct access.
                        Ctrl_D_Discount = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>税率

                case "D_Tax":
                    {
                        // The tax-rate control is kept for direct access.
                        Ctrl_D_Tax = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>货号

                case "D_GoodsNumber":
                    {
                        // Removing the handler before adding it means that, if this runs again for
                        // the same label, GoodsNumber_LableOnClick is still subscribed only once;
                        // delegate equality matches on target and method.
                        N_Lab.Click -= new EventHandler(GoodsNumber_LableOnClick);
                        N_Lab.Click += new EventHandler(GoodsNumber_LableOnClick);

                        Ctrl_D_GoodsNumber = NewCtrl;

                        // Like the price lock, IsNumberReadOnly locks the goods-number box
                        // whatever the configuration row says.
                        if (User_Privilege.IsNumberReadOnly)
                        {
                            ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);
                            ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.Null;
                            Ctrl_D_GoodsNumber.IsReadOnly = true;
                        }

                        // This listener replaces any one set earlier for this box, so Enter
                        // reaches GoodsNumber_KeyUpEvent. A failure here, such as CtrlName not
                        // being an EditText, is swallowed, and the box keeps its earlier listener.
                        try
                        {
                            EditTextKeyListener key = new EditTextKeyListener();
                            key.KeyUpEvent += new KeyEventHander(GoodsNumber_KeyUpEvent);

                            ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetOnKeyListener(key);
                        }
                        catch { }

                        break;
                    }
                #endregion

                #region >>>批号

                case "D_BatchNo":
                    {
                        // The batch-number control is kept for direct access.
                        Ctrl_D_BatchNo = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>生产日期

                case "D_BatchNo_ProductDate":
                    {
                        // The production-date control is kept for direct access.
                        Ctrl_D_BatchNo_ProductDate = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>有效期

                case "D_BatchNo_ValidDate":
                    {
                        // The expiry-date control is kept for direct access.
                        Ctrl_D_BatchNo_ValidDate = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>赠送

                case "D_IsGift":
                    {
                        // The gift-flag control is kept for direct access.
                        Ctrl_D_IsGift = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>库号

                case "D_Stock":
                    {
                        // The stock control is kept for direct access.
                        Ctrl_D_Stock = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>库位

                case "D_Stock_Position":
                    {
                        // The stock-position control is kept for direct access.
                        Ctrl_D_Stock_Position = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>出入库

                case "D_OutInStock":
                    {
                        // The out/in-stock control is kept for direct access.
                        Ctrl_D_OutInStock = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>出入库储位

                case "D_OutInStock_Position":
                    {
                        // The out/in-stock position control is kept for direct access.
                        Ctrl_D_OutInStock_Position = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>调出仓

                case "D_StockNumber":
                    {
                        // The warehouse-number control is kept for direct access; its tap handler
                        // was attached in the text-box branch.
                        Ctrl_D_StockNumber = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>颜色

                case "D_Color":
                    {
                        // The colour control is kept for direct access.
                        Ctrl_D_Color = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>尺码

                case "D_Size":
                    {
                        // The size control is kept for direct access.
                        Ctrl_D_Size = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>辅助属性

                case "D_Auxiliary":
                    {
                        // The auxiliary-attribute control is kept for direct access.
                        Ctrl_D_Auxiliary = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>自定义1

                case "D_Obj1":
                    {
                        // Custom field 1 is kept for direct access.
                        Ctrl_D_Obj1 = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>自定义2

                case "D_Obj2":
                    {
                        // Custom field 2 is kept for direct access.
                        Ctrl_D_Obj2 = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>自定义3

                case "D_Obj3":
                    {
                        // Custom field 3 is kept for direct access.
                        Ctrl_D_Obj3 = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>自定义4

                case "D_Obj4":
                    {
                        // Custom field 4 is kept for direct access.
                        Ctrl_D_Obj4 = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>自定义5

                case "D_Obj5":
                    {
                        // Custom field 5 is kept for direct access.
                        Ctrl_D_Obj5 = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>调拨价

                case "D_AllocationPrice":
                    {
                        // The allocation-price control is kept for direct access.
                        Ctrl_D_AllocationPrice = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>大单位

                case "D_LargeUnit":
                    {
                        // The large-unit control is kept for direct access.
                        Ctrl_D_LargeUnit = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>大单位数量

                case "D_LargeQty":
                    {
                        // The large-unit quantity control is kept for direct access.
                        Ctrl_D_LargeQty = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>中单位

                case "D_MediumUnit":
                    {
                        // The medium-unit control is kept for direct access.
                        Ctrl_D_MediumUnit = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>中单位数量

                case "D_MediumQty":
                    {
                        // The medium-unit quantity control is kept for direct access.
                        Ctrl_D_MediumQty = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>折后单价

                case "D_DiscountPrice":
                    {
                        // The discounted-price control is kept for direct access.
                        Ctrl_D_DiscountPrice = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>原单价

                case "D_OriginalPrice":
                    {
                        // The original-price control is kept for direct access.
                        Ctrl_D_OriginalPrice = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>成本单价

                case "D_CostPrice":
                    {
                        // The cost-price control is kept for direct access.
                        Ctrl_D_CostPrice = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>赠品价

                case "D_GiftQty":
                    {
                        // The gift-quantity control is kept for direct access.
                        Ctrl_D_GiftQty = NewCtrl;

                        break;
                    }
                #endregion

                #region >>>含税单价

                case "D_TaxPrice":
                    {
                        // The tax-inclusive price control is kept for direct access.
                        Ctrl_D_TaxPrice = NewCtrl;

                        break;
                    }
                #endregion

                default:
                    {
                        #region >>>特殊字段控件创建方式

                        // Column types with no case above go to BindSpecialControl. The false
                        // argument is passed as IsMCtrl, and the control is passed by ref so an
                        // override can replace or change it. The base version here does nothing,
                        // so such controls keep only the setup done above.
                        BindSpecialControl(false, NewCtrl.ColumnType,ref NewCtrl);

                        #endregion
                        break;
                    }
            }
            #endregion
        }
        /// <summary>
        /// 特殊字段控件创建方式
        /// </summary>
        /// <param name="IsMCtrl"></param>
        /// <param name="ColumnType"></param>
        /// <param name="Ctrl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void BindSpecialControl(bool IsMCtrl,string ColumnType,ref CtrlMessage Ctrl)
        {

        }

        /// <summary>
        /// 选择下拉列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Btn_Edit_SelectClick(object sender, EventArgs e)
        {
            // A null sender cannot supply the Tag that identifies the control, so the handler does
            // nothing.
            if (sender == null)
            {
                return;
            }

            try
            {
                #region
                Button btn = ((Button)sender);

                //隐藏软键盘
                InputMethodManager m = (InputMethodManager)GetSystemService(InputMethodService);
                // The soft keyboard is closed through the button's window token before the dialog
                // opens, and the InputMethodManager wrapper is disposed straight after.
                m.HideSoftInputFromWindow(btn.WindowToken, 0);
                m.Dispose();

                #region >>>得到控件信息
                // The Tag encodes both the list and the position: a value of 0 or more indexes
                // M_CtrlList, and a negative value indexes D_CtrlList at |Tag| - 100, so a Tag of
                // -103 gives D_CtrlList[3]. SelectedRowIndex is assigned before this decoding and
                // so keeps the raw signed value, such as -103.
                int Index = Convert.ToInt16(btn.Tag);
                SelectedRowIndex = Index;

                //控件信息
                CtrlMessage ctrl;

                if (Index >= 0)
                {
                    ctrl = M_CtrlList[Index];
                }
                else
                {
                    Index = Math.Abs(Index) - 100;
                    ctrl = D_CtrlList[Index];
                }
                #endregion

                #region >>>构建SQL，查询语句
                // The query text comes from the control's ComBoBox_SQL column, passed through
                // Bill_Select_Before_Judge together with the bill name, type and current row. The
                // control lists and the control are passed by ref, so that call may change them.
                string SQL = User_ChangeClass.Bill_Select_Before_Judge(null, BillName,
                    Bill_TypeID, ref M_CtrlList, ref D_CtrlList,
                    ref ctrl, ctrl.Ctrl_DataRow["ComBoBox_SQL"].ToString(), false, SelectRow);

                try
                {
                    ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SQL, null);

                    // The list always has one more slot than there are rows, and that last slot
                    // holds an empty string; with zero rows it is just [""], so the user can still
                    // pick a blank value.
                    ctrl.ComBox_Items = new string[1];
                    if (ctrl.ComBoxDataTable.Rows.Count > 0)
                    {
                        ctrl.ComBox_Items = new string[ctrl.ComBoxDataTable.Rows.Count + 1];
                    }

                    for (int i = 0; i < ctrl.ComBoxDataTable.Rows.Count; i++)
                    {
                        // The displayed text is the field named second in the comma-separated
                        // ComBoBox_SQL_View_FieldName, so "GoodsID,GoodsName" shows the GoodsName
                        // column. A list with fewer than two names throws here.
                        ctrl.ComBox_Items[i] = ctrl.ComBoxDataTable.Rows[i][ctrl.Ctrl_DataRow["ComBoBox_SQL_View_FieldName"].ToString().Split(',')[1]].ToString();
                    }
                    // Query and fill failures are swallowed by the empty catch that follows, and
                    // the dialog below still opens with whatever ComBox_Items holds at that point.
                    ctrl.ComBox_Items[ctrl.ComBoxDataTable.Rows.Count] = "";
                }
                catch { }
                #endregion

                #region
                User_Dialog User_D = new User_Dialog(this, Resource.Style.MyDialog);

                // The title is the control's Ctrl_Explain label with full-width and ASCII colons
                // removed, then "-请选择" added, so "数量：" becomes "数量-请选择".
                User_D.SetTitle("" + ctrl.Ctrl_DataRow["Ctrl_Explain"].ToString().Trim().Replace("：", "").Replace(":", "") + "-请选择");
                User_D.SetTitleSize(25);

                // The choice made in the dialog goes back through ComBox_ItemSelected, which does
                // the rest of the work once the user picks an item.
                User_D.SetListView_CheckBox(ctrl.ComBox_Items, this.ComBox_ItemSelected, false, false, true);

                User_D.Show();

                #endregion
                #endregion
            }
            catch (Exception error)
            {
                // Any other failure, such as a bad Tag or an index outside the list, is shown
                // through MessgeError with the bill name and handler name for context.
                FunctionSet.MessgeError(this, error, "", "", "" + BillName + "(Btn_Edit_Select_List)", true);
            }


        }

        /// <summary>
        /// 货号输入框回车事件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GoodsNumber_KeyUpEvent(View v, Android.Views.KeyEvent e)
        {
            try
            {
                Keycode KeyCode;
                // A null event counts as Enter, so code with no key event can still trigger the
                // add-goods action.
                if (e == null)
                {
                    KeyCode = Keycode.Enter;
                }
                else
                {
                    KeyCode = e.KeyCode;
                }

                // Adding goods on Enter needs both the Enter key and a login setting, keyed by the
                // bill name plus a fixed suffix, equal to "是". For any other key, or any other
                // setting value, the method returns false.
                if (KeyCode == Keycode.Enter &&
                    FunctionSet.ReadLoginSetValue(this, BillName + "添加货号（企业版使用）", "") == "是")
                {

                    #region >>>功能实现
                    Add_Goods_Enter_Click(null, null);
                    #endregion

                    // Returning true tells the caller that Enter was handled here.
                    return true;
                }
            }
            catch { }

            // An exception anywhere above, including one from Add_Goods_Enter_Click, is swallowed
            // and ends in this false result.
            return false;
        }
        #endregion
    }
}
