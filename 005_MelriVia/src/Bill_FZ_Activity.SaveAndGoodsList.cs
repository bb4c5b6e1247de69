/*
 * Handles the detail-row and save workflow of the bill screen. A long press on a goods row opens a
 * dialog that rebuilds the detail controls, adjusts their visibility and editability, and loads
 * that row's goods data; its buttons edit, insert or delete the row. Saving validates the bill,
 * writes control values into the master table, then passes ShowSaveConfirm and ClearAfterSave as
 * callbacks to Save_Bill_Before_Judge. ShowSaveConfirm then saves either locally or to the server.
 * The shared System_IsDialogState flag is checked before each dialog: if it is already set, it is
 * cleared and no dialog opens.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Android.Annotation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Print;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Speech;
using Android.Graphics;
using Android.Media;
using Android.Text;
using static FentaRix.Global_Variables;
using XH_Bill;

namespace MelriVia
{
    //单据管理
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// Opens a modal dialog for editing the long-pressed detail row; e.Position is used by
        /// every button handler and by the goods lookup to address the same row of D_DataTable.
        /// </summary>
        protected virtual void Goods_ListView_LongItemClick(object send, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // If another dialog has already set the flag, this press only clears it and
                // returns; otherwise the flag is set before the dialog is built.
                if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                {
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false; return;
                }
                FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                //隐藏软键盘
                Android.Views.InputMethods.InputMethodManager inputMethod = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                // The keyboard is hidden using the barcode field's window token, which assumes
                // Ctrl_D_BarCode exists; an exception here falls through to the outer catch and no
                // dialog opens.
                inputMethod.HideSoftInputFromWindow(((EditText)Ctrl_D_BarCode.CtrlName).WindowToken, 0);
                inputMethod.Dispose();

                // A fresh vertical layout is filled by Fill_Ctrl_D with its second argument true
                // and wrapped in a ScrollView so that long control lists can scroll inside the
                // dialog.
                LinearLayout ll = new LinearLayout(this);
                ll.Orientation = Orientation.Vertical;
                Fill_Ctrl_D(ref ll, true);
                ScrollView sv = new ScrollView(this);
                sv.AddView(ll);

                // With FZ_Type 1 the colour field keeps its value, but typing is blocked (no
                // cursor, null input type) and its pop-up, delete and enter buttons are hidden.
                if (SizeColor_Class.FZ_Type == 1)
                {//服装颜色，尺码传统模式可以修改
                    if (Ctrl_D_Color != null)
                    {
                        ((EditText)Ctrl_D_Color.CtrlName).SetCursorVisible(false);
                        ((EditText)Ctrl_D_Color.CtrlName).InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_Color.IsReadOnly = false;
                        //20150312把颜色的弹出按钮关闭
                        if (Ctrl_D_Color.Ctrl_Button != null)
                            Ctrl_D_Color.Ctrl_Button.Visibility = ViewStates.Gone;
                        if (Ctrl_D_Color.Ctrl_Button_Del != null)
                            Ctrl_D_Color.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                        if (Ctrl_D_Color.Ctrl_Button_Enter != null)
                            Ctrl_D_Color.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    }
                    // The size row is hidden by hiding the TableLayout three parents above its
                    // EditText, so this depends on that exact nesting.
                    if (Ctrl_D_Size != null)
                    {
                        ((TableLayout)((EditText)Ctrl_D_Size.CtrlName).Parent.Parent.Parent).Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    try
                    {//不隐藏颜色，但是是统一，则隐藏掉颜色尺码控件
                        // When colour and size hold the paired uniform values, the whole block
                        // four parents up is hidden; otherwise each control's table is hidden on
                        // its own. Any exception, for example from an unexpected parent type, is
                        // swallowed and leaves the layout as built.
                        if ((string)Ctrl_D_Color.Obj5 == "统一" && (string)Ctrl_D_Size.Obj5 == "统码" || (string)Ctrl_D_Color.Obj5 == "统码" && (string)Ctrl_D_Size.Obj5 == "统一")
                        {
                            ((LinearLayout)((EditText)Ctrl_D_Color.CtrlName).Parent.Parent.Parent.Parent).Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            if (Ctrl_D_Color != null)
                                ((TableLayout)((EditText)Ctrl_D_Color.CtrlName).Parent.Parent.Parent).Visibility = ViewStates.Gone;
                            if (Ctrl_D_Size != null)
                                ((TableLayout)((EditText)Ctrl_D_Size.CtrlName).Parent.Parent.Parent).Visibility = ViewStates.Gone;
                        }
                    }
                    catch { }
                }

                // The left indent equals the label width plus four text sizes, scaled by
                // GetAndroid_Width; the number and price paddings below use it.
                int SetLabelAndScrollView_Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                // In this dialog the goods number is made read-only whether or not the user has
                // the read-only-number privilege.
                if (Ctrl_D_GoodsNumber != null)
                {
                    ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);//把光标隐藏
                    ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.Null;
                    Ctrl_D_GoodsNumber.IsReadOnly = true;
                }
                if (goodsAddButton != null)
                    goodsAddButton.Visibility = ViewStates.Gone;
                ((EditText)Ctrl_D_GoodsName.CtrlName).SetCursorVisible(false);//把光标隐藏
                //是否数量只读
                if (User_Privilege.IsNumberReadOnly)
                {
                    if (Ctrl_D_GoodsNumber != null)
                    {
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);//把光标隐藏
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_GoodsNumber.IsReadOnly = true;
                    }
                }

                if (Ctrl_D_GoodsNumber != null)
                {
                    // With alignment "右" the left padding is width − 35, otherwise width + 5; for
                    // example, a width of 300 gives 265 or 305, with 5 on the right in both cases.
                    if ((string)Ctrl_D_GoodsNumber.Obj5 == "右")
                    {
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetPadding(SetLabelAndScrollView_Width - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetPadding(SetLabelAndScrollView_Width + 5, 0, 5, 0);
                    }
                }

                if (Ctrl_D_Price != null)
                {
                    if ((string)Ctrl_D_Price.Obj5 == "右")
                    {
                        ((EditText)Ctrl_D_Price.CtrlName).SetPadding(SetLabelAndScrollView_Width - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        ((EditText)Ctrl_D_Price.CtrlName).SetPadding(SetLabelAndScrollView_Width + 5, 0, 5, 0);
                    }
                }
                // Price is locked only when the user's privilege says so, unlike the goods number
                // above.
                if (User_Privilege.IsPriceReadOnly)
                {
                    if (Ctrl_D_Price != null)
                    {
                        ((EditText)Ctrl_D_Price.CtrlName).SetCursorVisible(false);//把光标隐藏
                        ((EditText)Ctrl_D_Price.CtrlName).InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_Price.IsReadOnly = true;
                    }
                }

                FentaRix.User_Dialog Ib = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                Ib.SetTitle("修改单据商品");
                Ib.SetMessageView(sv);
                // "更多" passes the long-pressed position to ChangeAndInsertDetail; failures are
                // reported with the bill name instead of closing the screen.
                Ib.SetButton3("更多", (se, ie) =>
                {
                    try
                    {
                        ChangeAndInsertDetail(e.Position);
                    }
                    catch (Exception ex)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "修改附表行-“更多”按钮出现异常", true);
                    }
                });
                // Confirming the edited values is handled by ConfirmDetailEdit.
                Ib.SetButton1("确 认", new EventHandler(ConfirmDetailEdit));
                Ib.SetButton2("删 行", (s1, i1) =>
                {//删除当前行
                    try
                    {
                        // Stops the delete when the table is empty, so the row lookup below would
                        // not index an empty table.
                        if (D_DataTable.Rows.Count == 0)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "附表暂时没有数据，不能删除", "", "", true);
                            return;
                        }

                        //删除附表的数据
                        DataTable dt = FentaRix.Global_Variables.FunctionSet.ExecuteSql(this,
                            "delete from " + D_TableName + " where " + D_ID_ColumnName + "=" + D_DataTable.Rows[e.Position][D_ID_ColumnName].ToString(), null);
                        // The row is removed on the database by its ID column; a null result from
                        // ExecuteSql is treated as failure, and in that case the local table and
                        // the list are left unchanged.
                        if (dt == null)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "执行删除附表该行失败！", "", "", true);
                            return;
                        }

                        //刷新附表数据
                        Fill_Adapter_DataTable(D_DataTable.Rows[e.Position], "Single", true);
                        // The goods count text is updated after Fill_Adapter_DataTable has
                        // processed the deleted row in "Single" mode, and then the detail controls
                        // are cleared in mode 2.
                        UpdateGoodsCountText();
                        Clear_D_CtrlListText_UI(true, 2);
                        Clear_D_CtrlListText_Value(true, 2);
                    }
                    catch (Exception ex)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "删除附表行-“删 行”按钮出现异常", true);
                    }
                });
                Ib.SetCancelable(false); //设置按返回键不关闭dialog     
                Ib.Show();
                // A width of -1 is MatchParent, so the scroll view fills the dialog's width, while
                // its height is fixed at 600 units scaled by GetAndroid_Height.
                sv.LayoutParameters.Width = -1;
                sv.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(600);


                // The dialog's controls are emptied in mode 2 before they are refilled from the
                // selected row, so values from an earlier row cannot remain.
                Clear_D_CtrlListText_Value(true, 2);
                Clear_D_CtrlListText_UI(true, 2);

                //B6. 根据扫描到的码，得到该货号或者条码商品的信息
                DataTable dt1 = new DataTable();
                // The goods are looked up by the row's goods ID rather than by a scanned code;
                // only the first returned row is kept in SelectRow.
                dt1 = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false,
                     D_GoodsID_ColumnName, BillData_Column, D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString(), "", ref BarCodeReturnValue, "", null);

                SelectRow = null;

                if (dt1 != null && dt1.Rows.Count > 0)
                {
                    SelectRow = dt1.Rows[0];
                }

                //B8. 若不存在该货号或条码的商品
                if (SelectRow == null)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "该条码或者货号不是商品，请重新输入或查询商品管理", "", "", true);
                }
                else
                {
                    // Read-only mode is set before FillDetailControls copies the stored row's
                    // values into the controls.
                    IsReadOnlyMode = true;
                    FillDetailControls(D_DataTable.Rows[e.Position]);

                    // The optional extension gets the goods row and the detail row and may change
                    // which detail controls are editable.
                    if (billExtension != null)
                        billExtension.Change_GoosDetail_CtrlIsEdit(this, BillName, ref D_CtrlList, SelectRow, D_DataTable.Rows[e.Position]);
                }
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "单击附表-修改商品明细消息 出现异常", true);
            }


        }
        /// <summary>
        /// Saves the bill after these checks in order: the detail table is not empty, required
        /// master fields are filled, the two stock locations differ, and the overridable pre-save
        /// hook allows it.
        /// </summary>
        void OnSaveClicked(object e, EventArgs i)
        {
            try
            {
                //2.检测附表数据与基本控件是否存在
                if (D_DataTable.Rows.Count == 0)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "附表没有数据，无法保存,请先添加商品", "", "", true);
                    return;
                }

                string ErrorLabel = "";
                // NotNull_Check writes the message for the failing field into ErrorLabel, and that
                // message is shown as it is.
                if (!FentaRix.Global_Variables.FunctionSet.NotNull_Check(this, ref M_CtrlList, BillName, ref ErrorLabel))
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, ErrorLabel, "", "", true);
                    return;
                }

                // The stock and counterpart stock are compared by their displayed text; the check
                // applies only when both controls exist.
                if (Ctrl_Bill_Stock != null && Ctrl_Bill_InOutStock != null && Ctrl_Bill_InOutStock.ShowText == Ctrl_Bill_Stock.ShowText)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "单据往来仓位不能与单据仓位相同,请重新选择", "", "", true);
                    return;
                }

                // SaveBeforeCheckControl can set IsRun to false to cancel the save without any
                // message from this method.
                bool IsRun = true;
                //保存前检查
                SaveBeforeCheckControl(this, ref IsRun);

                if (IsRun)
                {
                    // The local flag is the inverse of the field: it is false when the bill is a
                    // new one or when IsCheck_IsPDA is set, and true otherwise. The local flag is
                    // passed to both calls below.
                    bool IsNewBill = true;
                    if (this.IsNewBill || IsCheck_IsPDA)
                        IsNewBill = false;

                    // Copies the master control values into M_DataTable; a false result ends the
                    // save here.
                    if (!FentaRix.Global_Variables.FunctionSet.Update_MTable_RowsValue(this, IsNewBill, BillName, ref M_CtrlList, ref M_DataTable, ref D_DataTable, ref M_CtrlRows, ""))
                        return;

                    try
                    {
                        Boolean Is_Save = false;
                        // Save_Bill_Before_Judge receives ShowSaveConfirm and ClearAfterSave as
                        // callbacks. A true result shows the confirmation right away, and a false
                        // result with Is_Save set clears the form here, in the same way as
                        // ClearAfterSave.
                        if (XH_Bill.User_ChangeClass.Save_Bill_Before_Judge(this, BillName, Bill_TypeID, ref M_DataTable, ref D_DataTable, ref SizeColor_Privilege.GoodsSize_Table,
                          null, null, IsNewBill, false,
                          new FentaRix.CompleteHandler(ShowSaveConfirm), new FentaRix.CompleteHandler(ClearAfterSave), ref Is_Save))
                        {
                            ShowSaveConfirm();
                        }
                        else if (Is_Save)
                        {
                            try
                            {
                                //4.3清除数据
                                Clear_M_CtrlListText(false);
                                Clear_D_CtrlListText_UI(false, 0);
                                Clear_D_CtrlListText_Value(false, 0);
                                Clear_D_Message();
                            }
                            catch { }
                        }
                    }
                    catch (Exception ex)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "保存前检查出现异常", BillName + "", true);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "附表行-“确认”按钮出现异常", true);
            }
        }
        /// <summary>
        /// Clears the master controls, the detail controls (UI and values, mode 0) and the detail
        /// message; errors are ignored so that a clearing failure does not interrupt the save flow
        /// that called it.
        /// </summary>
        void ClearAfterSave()
        {
            try
            {
                //4.3清除数据
                Clear_M_CtrlListText(false);
                Clear_D_CtrlListText_UI(false, 0);
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_Message();
            }
            catch { }
        }
        /// <summary>
        /// Empty by default, so the save goes ahead; a subclass can override it to run its own
        /// checks and set IsRun to false.
        /// </summary>
        protected virtual void SaveBeforeCheckControl(Android.Content.Context context, ref bool IsRun)
        {
        }

        #region/*------------------保存后检查更新------------------------*/
        /// <summary>
        /// Chooses between the local save path, used for a new bill or when IsCheck_IsPDA is set,
        /// and the server save path; any exception is swallowed silently.
        /// </summary>
        void ShowSaveConfirm()
        {
            try
            {
                #region//(PDA检验本地自建单据)
                if (IsNewBill || IsCheck_IsPDA)
                {
                    #region/*---试用版本判断----*/
                    try
                    {
                        // Blocks saving once a trial build reaches its bill limit; for example,
                        // with ALLNumber 50 and CurrentNumber 50 the save is refused. Errors while
                        // checking are ignored and the save continues.
                        if (FentaRix.Global_Variables.Struct_TrialVersion.IsTrial && FentaRix.Global_Variables.Struct_TrialVersion.CurrentNumber >= FentaRix.Global_Variables.Struct_TrialVersion.ALLNumber)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "单据达到最大数：" + FentaRix.Global_Variables.Struct_TrialVersion.ALLNumber.ToString() + "，试用版本不能再继续保存下去了", "", "", true);
                            return;
                        }
                    }
                    catch { }
                    #endregion
                    if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                    {
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false; return;
                    }
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                    FentaRix.User_Dialog Ib = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    Ib.SetMessage("是否需要把单据保存到主表？以后可以从“单据选择”界面打开单据进行编辑、提交");//由于只是内单据保存操作，因此不需要线程处理
                    // For the local path, cancel goes to SaveBeforeCheckAfter_Save and confirm
                    // goes to StopAutoUpdateAndShowDialog.
                    Ib.SetButton2("取 消", new EventHandler(SaveBeforeCheckAfter_Save));
                    Ib.SetButton1("确 认", (se, ie) =>
                    {
                        StopAutoUpdateAndShowDialog(se, ie);
                    });
                    Ib.Show();
                }//(服务器直接保存单据)
                else
                {
                    #region/*----单据的状态为不能修改，那么不能使用修改----*/
                    // The state check runs only when extra master columns are configured. The
                    // master row is read again from the server by M_Main_ID, because the local
                    // copy's state does not change.
                    if (MasterExtraColumns != "")
                    {
                        DataRow dr = M_DataTable.Rows[0];
                        //PDA主表中的状态，是不会变化的多以采取从服务器重新获取新的状态值
                        DataTable dt = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this,
                            "select * from " + M_TableName + " where " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), null
                            , true, false);
                        // If the server query returns nothing, the local first master row is
                        // checked instead.
                        if (dt != null && dt.Rows.Count > 0)
                            dr = dt.Rows[0];
                        if (!XH_Bill.User_ChangeClass.Check_Bill_State(this, dr, BillName, MasterExtraColumns))
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "单据已经被操作不能再保存了", "", "", true);
                            return;
                        }
                    }
                    #endregion
                    //服务器保存模式下，需要修改了单据保存的权限，是否允许修改此单
                    if (!IsCheck_IsPDA)
                    {
                        // Without the bill-change privilege, the server save is refused before any
                        // dialog is shown.
                        if (User_Privilege.IsBill_Change == false)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "对不起，您没有权限修改或保存该单！", "", "", true);
                            return;
                        }

                        if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false; return;
                        }
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                        FentaRix.User_Dialog Ib = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                        Ib.SetMessage("是否需要保存该单至服务器？");//由于是服务器单据更新操作，因此需要线程处理
                        Ib.SetButton2("取 消", new EventHandler(SaveBeforeCheck_After_Save));
                        Ib.SetButton1("确 认", (se, ie) =>
                        {
                            // Confirming hands the server save to ShowProgressAndRunJob; cancel
                            // goes to SaveBeforeCheck_After_Save.
                            ShowProgressAndRunJob(se, ie);
                        });
                        Ib.Show();
                    }
                }
                #endregion
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Starts the bill selection activity and passes it the table, column and type metadata it
        /// needs to list and open bills of this kind.
        /// </summary>
        void OpenBillSelect(object e, EventArgs i)
        {
            try
            {
                Intent MainIntent = new Intent(this, typeof(BillSelect_FZ_Activity));
                // 把所要传递的数据放在bundle中。
                Bundle bundle = new Bundle();
                bundle.PutString("BillName", BillName);
                bundle.PutString("Bill_XMLID", Bill_XMLID);
                bundle.PutString("Bill_TypeColumnName", Bill_TypeColumnName);
                bundle.PutString("Bill_TypeID", Bill_TypeID);
                bundle.PutString("Bill_TypeID_Type", Bill_TypeID_Type);
                bundle.PutString("M_TableName", M_TableName);
                bundle.PutString("M_TableName_CE", M_TableName_CE);
                bundle.PutString("D_TableName", D_TableName);
                bundle.PutString("D_TableName_CE", D_TableName_CE);
                bundle.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
                bundle.PutString("M_ID_ColumnName", M_ID_ColumnName);
                bundle.PutString("M_ID_ColumnType", M_ID_ColumnType);
                bundle.PutString("M_BillNo_ColumnName", M_BillNo_ColumnName);
                bundle.PutString("D_ID_ColumnName", D_ID_ColumnName);
                bundle.PutString("M_Insert_ColumnList", M_Insert_ColumnList);
                bundle.PutString("D_Insert_ColumnList", D_Insert_ColumnList);
                bundle.PutBoolean("M_Identity", MasterEnabled);
                bundle.PutBoolean("D_Identity", DetailEnabled);
                bundle.PutString("BillData_Column", BillData_Column);
                // The current bill number is read from D_SqlRow, using the bill-number column name
                // defined on User_StockReport_Class.
                bundle.PutString("Select_BillNumber", D_SqlRow[User_StockReport_Class.BillNo_ColumName_].ToString());
                bundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);
                bool IsRun = true;
                if (billExtension != null)
                {
                    try
                    {
                        // The extension may change the bundle and may return false to cancel the
                        // navigation; if it throws, navigation still goes ahead.
                        IsRun = billExtension.Goto_SelectBill(this, BillName, ref bundle);
                    }
                    catch
                    {
                        IsRun = true;
                    }
                }
                if (IsRun)
                {
                    MainIntent.PutExtras(bundle);
                    // Request code 1 marks the result that comes back from the selection screen.
                    StartActivityForResult(MainIntent, 1);
                }
            }
            catch (Exception e1)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, e1, "", "", BillName + "单击附表-修改商品明细消息 出现异常", true);
            }
        }

        //清空所有控件
        void ResetDetailArea()
        {
            try
            {
                // Leaves read-only mode first, so the rebuilt controls start out editable.
                IsReadOnlyMode = false;
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);
                try
                {
                    detailLayout.RemoveAllViews();
                }
                catch { }
                // The control list is emptied after the views are removed and before Fill_Ctrl_D
                // rebuilds detailLayout, so it keeps no references to the discarded controls.
                D_CtrlList.Clear();
                Fill_Ctrl_D(ref detailLayout, false);
                // Barcode checking is switched off, and the goods selected earlier is cleared
                // along with the controls.
                Check_Barcode.Checked = false;
                if (SelectRow != null)
                    SelectRow = null;
            }
            catch (Exception o)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, o, "", "", BillName + "单击“清空”菜单 出现异常", true);
            }
        }

        //新增单据
        void OnNewOrderClicked(object e, EventArgs i)
        {
            try
            {
                // When not running as a PDA, the SQL Server connection is reset before a new bill
                // starts.
                if (!CommonVariable.System_IsPDA)
                    FunctionSet.ReSet_SqlServer_Connection();

                // If detail rows exist, the user must confirm dropping the current bill; otherwise
                // the new bill is entered directly.
                if (D_DataTable != null && D_DataTable.Rows.Count > 0)
                {
                    if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                    {
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false; return;
                    }
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                    FentaRix.User_Dialog Ib = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    Ib.SetMessage("是否放弃正在开发单据,需要开单吗？");
                    // Confirming calls OnNewOrderRequested, and cancelling goes to
                    // NewPosition_CancelClick.
                    Ib.SetButton1("确 认", delegate { OnNewOrderRequested(); });
                    Ib.SetButton2("取 消", new EventHandler(NewPosition_CancelClick));
                    Ib.Show();
                }
                else
                {
                    // With no detail rows there is nothing to lose, so Enter_NewOrderBill runs
                    // without asking.
                    Enter_NewOrderBill();
                }
            }
            catch (Exception o)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, o, "", "", BillName + "单击“新增单据”菜单 出现异常", true);
            }
        }
    }
}
