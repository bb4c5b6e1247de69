/*
 * Handles the bill screen's detail-row editing, bill saving and the moves to another bill or
 * screen. A long press on a goods row builds a detail form inside a dialog and loads that row's
 * goods record into it. From there the user can save or delete the row; each change adds a refresh
 * entry to the shared list and is followed by ReLoad_D. Save_M_Sure validates the master fields,
 * runs the overridable SaveBeforeCheckControl hook and the save helpers, and passes success on to
 * SaveFinish. SaveFinish then offers either a new bill or a move to detail editing. The shared
 * System_IsDialogState flag gates these dialogs, and IsChangeGoodsRowIng guards the long-press
 * editor.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;


using Android.App;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Graphics;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Provider;
using Android.Database.Sqlite;
using Android.Views.InputMethods;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    /// <summary>
    /// 单据管理
    /// </summary>
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// Virtual, so a derived screen can replace it. e.Position indexes D_DataTable.Rows and
        /// picks the row that is shown, checked for deletion, saved or deleted.
        /// </summary>
        protected virtual void Goods_ListView_LongItemClick(Object send, AdapterView.ItemLongClickEventArgs e)
        {
            //详情：长按
            try
            {
                // A set System_IsDialogState means a dialog call is already pending. This press
                // only clears the flag and opens nothing, so the next press goes through.
                if (CommonVariable.System_IsDialogState == true)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }
                CommonVariable.System_IsDialogState = true;

                #region 隐藏输入法

                // The soft keyboard is hidden through the barcode field's window token before the
                // dialog is built.
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(((EditText)Ctrl_D_BarCode.CtrlName).WindowToken, 0);
                imm.Dispose();

                #endregion

                // IsChangeGoodsRowIng works as a toggle: a press while it is true resets it and
                // returns. It is set back to false by save, by both delete paths and by Update_D.
                if (IsChangeGoodsRowIng == false)
                {
                    IsChangeGoodsRowIng = true;
                }
                else
                {
                    IsChangeGoodsRowIng = false;
                    return;
                }

                // A fresh vertical layout is filled with detail controls and wrapped in a
                // ScrollView so a long form can scroll in the dialog. Update_D fills the main
                // panel with the same method but passes false.
                LinearLayout ListView_Goods_Add = new LinearLayout(this);
                ListView_Goods_Add.Orientation = Orientation.Vertical;
                Fill_Ctrl_D(ref ListView_Goods_Add, true);

                ScrollView ScrollView_Bill_Goods = new ScrollView(this);
                ScrollView_Bill_Goods.AddView(ListView_Goods_Add);

                if (GoodsAdd_Hide_View != null)
                {
                    GoodsAdd_Hide_View.Visibility = ViewStates.Gone;
                }
                ((EditText)Ctrl_D_GoodsName.CtrlName).SetCursorVisible(false);
                // Without the right to edit quantity, the field gets a null input type so no
                // keyboard opens, and the control wrapper is also flagged IsReadOnly.
                if (User_Privilege.IsNumberReadOnly == true && Ctrl_D_GoodsNumber != null)
                {
                    ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);
                    ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.Null;
                    Ctrl_D_GoodsNumber.IsReadOnly = true;
                }
                // The left padding leaves room for the label: the label width plus four text
                // sizes, converted by GetAndroid_Width. With IntToWidth 200, a control whose Obj5
                // is "3" gets 200 - 40 + 5 = 165 and any other control gets 205.
                var IntToWidth = FunctionSet.GetAndroid_Width(SetLabel_Width + (CommonVariable.System_TextSize * 4));
                if (Ctrl_D_GoodsNumber != null)
                {
                    if ((string)Ctrl_D_GoodsNumber.Obj5 == "3")
                    {
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetPadding(IntToWidth - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetPadding(IntToWidth + 5, 0, 5, 0);
                    }
                }
                if (Ctrl_D_Price != null)
                {
                    if ((string)Ctrl_D_Price.Obj5 == "3")
                    {
                        ((EditText)Ctrl_D_Price.CtrlName).SetPadding(IntToWidth - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        ((EditText)Ctrl_D_Price.CtrlName).SetPadding(IntToWidth + 5, 0, 5, 0);
                    }
                }
                // Same read-only treatment as quantity, driven by the price privilege.
                if (User_Privilege.IsPriceReadOnly == true && Ctrl_D_Price != null)
                {
                    ((EditText)Ctrl_D_Price.CtrlName).SetCursorVisible(false);
                    ((EditText)Ctrl_D_Price.CtrlName).InputType = Android.Text.InputTypes.Null;
                    Ctrl_D_Price.IsReadOnly = true;
                }
                User_Dialog MyDialog = new User_Dialog(this, Resource.Style.MyDialog);
                MyDialog.SetTitle("明细信息");
                MyDialog.SetMessageView(ScrollView_Bill_Goods);
                MyDialog.SetButton3("保存", delegate(Object send1, EventArgs e1)
                {
                    //保存
                    try
                    {
                        #region 保存

                        //添加详情
                        DataRow Row_Exists = null;
                        // Finds the first detail row whose goods ID column equals the goods ID in
                        // Obj1_2 of the goods name control. Row_Exists stays null when no row
                        // matches and is handed to Class_Bill_DetailAdd.
                        foreach (DataRow item in D_DataTable.Rows)
                        {
                            if (item[D_GoodsID_ColumnName].ToString() == Ctrl_D_GoodsName.Obj1_2.ToString())
                            {
                                Row_Exists = item;
                                break;
                            }
                        }

                        //检查是否要添加控件为空或零
                        if (User_ChangeClass.Class_Bill_CheckControlIsNotNULLOrZero(
                            this, BillName, Bill_TypeID,
                            ref D_DataTable, e.Position, ref D_CtrlList, User_Get_D_CtrlRows_ForGoodsID(Ctrl_D_GoodsName.Obj1_2.ToString())) == false)
                        {
                            // Returns with IsChangeGoodsRowIng still true, so nothing is saved and
                            // no flag is reset.
                            return;
                        }

                        // This delegate runs only when the button is pressed, so SelectRow is the
                        // goods row loaded further down after the dialog was shown.
                        User_ChangeClass.Class_Bill_DetailAdd(
                            this, M_DataTable, Row_Exists, SelectRow, BillName, D_DataTable, D_M_ID_ColumnName, M_ID_ColumnName, D_CtrlList);

                        #region 画面刷新

                        //加入待刷新列表
                        Ref_Public_Class CreateCopy = new Ref_Public_Class
                        {
                            ObjBill_Detail = BillName,
                        };
                        // Adds a refresh entry naming this bill to the static list that the whole
                        // app shares.
                        CommonVariable.Static_RefBillDetailSQLStringArr.Add(CreateCopy);

                        #endregion

                        // Errors while hiding the view are ignored so they cannot stop the save
                        // prompt and reload that follow.
                        try
                        {
                            if (GoodsAdd_Hide_View != null)
                            {
                                GoodsAdd_Hide_View.Visibility = ViewStates.Gone;
                            }
                        }
                        catch
                        {
                        }

                        #region 是否保存提示

                        try
                        {
                            // Failures in the post-save message are swallowed; the flag reset and
                            // ReLoad_D below still run.
                            User_ChangeClass.GoodsAddMessage(this, D_DataTable, Row_Exists, e.Position, D_GoodsID_ColumnName);
                        }
                        catch
                        {
                        }
                        IsChangeGoodsRowIng = false;
                        this.ReLoad_D();

                        #endregion

                        // Cleared after a successful save; Save_M_Sure rejects an empty bill only
                        // while this is true.
                        IsShowDetailMessage = false;

                        #endregion
                    }
                    catch (Exception Err)
                    {
                        FunctionSet.MessgeError(this, Err, "", "", BillName + "商品选定！", true);
                    }
                });
                MyDialog.SetButton1("取消", GoodsRow_Cancel_Click);
                // Deletion is offered unless Bill_ListView_LongClick_IsDelete sets the flag false
                // for this row. If that call throws, the flag stays true and the button is still
                // shown.
                var IsCanDelete = true;
                try
                {
                    User_ChangeClass.Bill_ListView_LongClick_IsDelete(this, BillName, D_DataTable.Rows[e.Position], ref IsCanDelete);
                }
                catch
                {
                }

                if (IsCanDelete == true)
                {
                    MyDialog.SetButton2("删除", delegate(Object send1, EventArgs e1)
                    {
                        //删除
                        try
                        {
                            #region 是否审核完毕

                            try
                            {
                                // Only when IsCheck_IsPDA is true, the master row is looked up by
                                // its ID before deleting, and a null result ends the delete with
                                // an error. Any exception in this check is ignored and the delete
                                // goes on.
                                if (IsCheck_IsPDA == true)
                                {
                                    DataTable ErrTable = FunctionSet.ExecuteFill(
                                        this,
                                        "SELECT 1 FROM " + M_TableName + " WHERE " + M_ID_ColumnName
                                        + "=" + FunctionSet.SetSqliteValue(DataReturnValue[M_ID_ColumnName], M_ID_ColumnType),
                                        null, true, false);

                                    if (ErrTable == null)
                                    {
                                        FunctionSet.MessgeError(this, null, "系统错误，当前单据不存在！", "", "", true);
                                        return;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            #endregion

                            #region 如果明细删光了是否删除主表

                            var IsCanDeleteM = true;
                            var IsDeleteAll = false;
                            try
                            {
                                // With at most one detail row left, this delete would empty the
                                // bill. Bill_Detail_Deleted_isDeleteM may set IsCanDeleteM; if the
                                // call returns false, the whole bill is cleared instead.
                                if (D_DataTable.Rows.Count <= 1)
                                {
                                    if (User_ChangeClass.Bill_Detail_Deleted_isDeleteM(this, BillName, ref IsCanDeleteM) == true)
                                    {
                                    }
                                    else
                                    {
                                        IsDeleteAll = true;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            #endregion

                            #region 是否删除

                            // In that case the master and detail fields are reset and
                            // Bill_DetailModify_Delete is not called. The row flag is reset, but
                            // no refresh entry is queued.
                            if (IsDeleteAll == true)
                            {
                                try
                                {
                                    Clear_M_CtrlListText(true);
                                    Clear_D_CtrlListText_UI(true, 0);
                                    Clear_D_CtrlListText_Value(true, 0);
                                    Clear_D_Message();
                                }
                                catch
                                {
                                }
                                IsChangeGoodsRowIng = false;
                                return;
                            }

                            #endregion

                            #region 删除明细表

                            // Removes the row at e.Position. IsCanDeleteM carries the answer from
                            // the empty-bill check, and stays true when that check was not run.
                            User_ChangeClass.Bill_DetailModify_Delete(
                                this, D_DataTable, M_DataTable, BillName, M_ID_ColumnName, D_M_ID_ColumnName, e.Position, M_CtrlList, ref IsCanDeleteM);

                            #region 画面刷新

                            //加入待刷新列表
                            Ref_Public_Class CreateCopy = new Ref_Public_Class
                            {
                                ObjBill_Detail = BillName,
                            };
                            CommonVariable.Static_RefBillDetailSQLStringArr.Add(CreateCopy);

                            #endregion

                            // The flag is reset before ReLoad_D, in the same order as the save
                            // path.
                            IsChangeGoodsRowIng = false;
                            ReLoad_D();

                            #endregion

                            try
                            {
                                if (GoodsAdd_Hide_View != null)
                                {
                                    GoodsAdd_Hide_View.Visibility = ViewStates.Gone;
                                }
                            }
                            catch
                            {
                            }
                        }
                        catch (Exception Err1)
                        {
                            FunctionSet.MessgeError(this, Err1, "", "", BillName + "删除失败！", true);
                        }
                    });
                }
                // Not cancelable, so a back press does not dismiss it and only its buttons close
                // it.
                MyDialog.SetCancelable(false);
                MyDialog.Show();
                // Width -1 is Android's match-parent value; the height is 600 converted by
                // GetAndroid_Height. Both are set after Show, on the LayoutParameters the
                // ScrollView holds by then.
                ScrollView_Bill_Goods.LayoutParameters.Width = -1;
                ScrollView_Bill_Goods.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);
                // Clears the dialog's detail values and then its UI before the pressed row is
                // loaded, passing mode 2 to both.
                Clear_D_CtrlListText_Value(true, 2); //当前明细信息
                Clear_D_CtrlListText_UI(true, 2);

                //按条码查询商品信息
                var Select_GoodsMessage = User_ChangeClass.Select_GoodsMessage(
                    this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName,
                    "select * from", D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString(), "and UserID = ",
                    ref BarCodeReturnValue, "", null);
                // The goods lookup uses the pressed row's goods ID. A null result becomes an empty
                // table, so the check below only has to test the row count.
                DataTable Table_Goods = new DataTable();
                if (Select_GoodsMessage != null)
                {
                    Table_Goods = Select_GoodsMessage;
                }
                // Reset first so that a goods row from an earlier press cannot survive a failed
                // lookup.
                SelectRow = null;
                if (Table_Goods != null && Table_Goods.Rows.Count > 0)
                {
                    SelectRow = Table_Goods.Rows[0];
                }
                if (SelectRow == null)
                {
                    // The dialog is already showing when this error returns, and no row is loaded
                    // into it.
                    FunctionSet.MessgeError(this, null, "商品信息错误！", "", "", true);
                    return;
                }
                IsExistingBill = true;

                // Fills the dialog controls from the pressed detail row.
                Show_GoodsRow_Detail(D_DataTable.Rows[e.Position]);

                if (User_Change != null)
                {
                    // The hook may change which detail controls are editable for this goods row.
                    // In the "数据修改" state, stock and unit are then made editable again either way.
                    User_Change.Change_GoosDetail_CtrlIsEdit(this, BillName, ref D_CtrlList, SelectRow, D_DataTable.Rows[e.Position]);
                    if (APP_State == "数据修改")
                    {
                        try
                        {
                            if (Ctrl_D_Stock != null)
                            {
                                Ctrl_D_Stock.IsReadOnly = false;
                            }
                            if (Ctrl_D_UnitName != null)
                            {
                                Ctrl_D_UnitName.IsReadOnly = false;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                FunctionSet.MessgeError(this, e1, "", "", BillName + "商品长按！", true);
            }
        }

        private void LegacyDrawableResources(Context context, int value)
        {
        }

        /// <summary>
        /// Click handler for the bill-save confirmation; each check below shows a message and
        /// returns without saving.
        /// </summary>
        private void Save_M_Sure(object send, EventArgs e)
        {
            //单据保存按钮：确定
            try
            {
                // An empty detail table blocks the save only while IsShowDetailMessage is true.
                if (IsShowDetailMessage == true && D_DataTable.Rows.Count == 0)
                {
                    FunctionSet.MessgeError(this, null, "当前单据无商品！", "", "", true);
                    return;
                }
                // 主表：检查是否都不为空
                String Err = "";
                if (FunctionSet.NotNull_Check(this, ref M_CtrlList, BillName, ref Err) == false)
                {
                    FunctionSet.MessgeError(this, null, Err, "", "", true);
                    return;
                }

                // The two stock controls must not show the same non-empty text; two identical
                // names stop the save.
                if (Ctrl_Bill_Stock != null && Ctrl_Bill_InOutStock != null)
                {
                    if (Ctrl_Bill_InOutStock.ShowText != "" && Ctrl_Bill_InOutStock.ShowText == Ctrl_Bill_Stock.ShowText)
                    {
                        FunctionSet.MessgeError(this, null, "出入库仓库不可相同！", "", "", true);
                        return;
                    }
                }

                #region 自定义是否保存

                // IsRun starts true. SaveBeforeCheckControl does nothing here, so only a derived
                // class can stop the save by setting it false.
                Boolean IsRun = true;
                SaveBeforeCheckControl(this, ref IsRun);

                if (IsRun == false)
                {
                    return;
                }

                #endregion

                // False for a new bill or when IsCheck_IsPDA is true, and true otherwise. The same
                // value goes to the master-row update and to the save check.
                Boolean IsOrderModify = true;
                if (IsNewBill == true || IsCheck_IsPDA == true)
                {
                    IsOrderModify = false;
                }

                // Copies the master control values into M_DataTable; a false result ends the save.
                if (FunctionSet.Update_MTable_RowsValue(this, IsOrderModify, BillName, ref M_CtrlList, ref M_DataTable, ref D_DataTable, ref M_CtrlRows, "") == false)
                    return;
                try
                {
                    var IsCanReturn = false;
                    DataTable Table = new DataTable();
                    // SaveFinish is passed as a callback and the delegate clears all fields. A
                    // true result calls SaveFinish here directly, while false with IsCanReturn set
                    // only clears the fields.
                    if (User_ChangeClass.Save_Bill_Before_Judge(this, BillName, Bill_TypeID, ref M_DataTable, ref D_DataTable, ref Table, null, null, IsOrderModify, false, SaveFinish, delegate
                    {
                        try
                        {
                            Clear_M_CtrlListText(false);
                            Clear_D_CtrlListText_UI(false, 0);
                            Clear_D_CtrlListText_Value(false, 0);
                            Clear_D_Message();
                        }
                        catch
                        {
                        }
                    }, ref IsCanReturn) == true)
                    {
                        SaveFinish();
                    }
                    else if (IsCanReturn == true)
                    {
                        try
                        {
                            Clear_M_CtrlListText(false);
                            Clear_D_CtrlListText_UI(false, 0);
                            Clear_D_CtrlListText_Value(false, 0);
                            Clear_D_Message();
                        }
                        catch
                        {
                        }
                    }
                    // These _Show files are deleted after every attempt that reaches this point,
                    // whether the save helper returned true or false.
                    FunctionSet.DeleteFile(M_TableName_CE + "_Show", "");
                    FunctionSet.DeleteFile(D_TableName_CE + "_Show", "");
                    FunctionSet.DeleteFile(D_TableName_CE + "_Show_Sum", "");
                }
                catch (Exception ERR)
                {
                    FunctionSet.MessgeError(this, ERR, "", "保存失败！", BillName ?? ""
                        , true);
                    return;
                }
            }
            catch (Exception E)
            {
                FunctionSet.MessgeError(this, E, "", "", BillName + "保存！", true);
            }
        }

        /// <summary>
        /// Follow-up after a save. New or PDA-check bills get the new-bill prompt, and other bills
        /// are checked for a state change before detail editing is offered. Exceptions are
        /// swallowed without a message.
        /// </summary>
        private void SaveFinish()
        {
            try
            {
                if (IsNewBill == true || IsCheck_IsPDA == true)
                {
                    try
                    {
                        // Trial limit: with ALLNumber 20, a CurrentNumber of 20 or more shows the
                        // limit message instead of the prompt. Errors in this check are ignored.
                        if (Struct_TrialVersion.IsTrial == true && Struct_TrialVersion.CurrentNumber >= Struct_TrialVersion.ALLNumber)
                        {
                            FunctionSet.MessgeError(this, null, "试用版最多只能做单据" + Struct_TrialVersion.ALLNumber.ToString() + "张,请联系销售人员购买正式版！", "", "", true);
                            return;
                        }
                    }
                    catch
                    {
                    }
                    // The same dialog-flag toggle as the long press: a call while the flag is set
                    // only clears it.
                    if (CommonVariable.System_IsDialogState == true)
                    {
                        CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    CommonVariable.System_IsDialogState = true;
                    User_Dialog MyDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    MyDialog.SetMessage("数据保存成功！\r\n是否继续录入一张新单？");
                    // Continue_NewBill_Click starts a new bill; the exit button's handler is
                    // empty.
                    MyDialog.SetButton2("继续录入", Continue_NewBill_Click);
                    MyDialog.SetButton1("退出", delegate(Object send1, EventArgs e1)
                    {
                    });
                    MyDialog.Show();
                }
                else
                {
                    // When Update_NextLine is set, the master row is re-read by M_Main_ID so
                    // Check_Bill_State sees the stored row. If the query returns null, the first
                    // in-memory master row is used.
                    if (Update_NextLine != "")
                    {
                        DataRow CheckRow = M_DataTable.Rows[0];
                        DataTable TempTable = FunctionSet.ExecuteFill(this,
                            "SELECT * FROM " + M_TableName + " WHERE " + M_ID_ColumnName + "="
                            + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), null, true, false);
                        if (TempTable != null)
                        {
                            CheckRow = TempTable.Rows[0];
                        }
                        // A false state check stops here with an error and no prompt.
                        if (User_ChangeClass.Check_Bill_State(this, CheckRow, BillName, Update_NextLine) == false)
                        {
                            FunctionSet.MessgeError(this, null, "当前单据已韍神八部改变，禁止修改！", "", "", true);
                            return;
                        }
                    }
                    if (IsCheck_IsPDA == false)
                    {
                        // Without the bill-change privilege the user only gets a reminder message.
                        if (User_Privilege.IsBill_Change == false)
                        {
                            FunctionSet.MessgeError(this, null, "数据保存成功，请及时添加明细！", "", "", true);
                            return;
                        }
                        if (CommonVariable.System_IsDialogState == true)
                        {
                            CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        CommonVariable.System_IsDialogState = true;
                        User_Dialog MyDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        MyDialog.SetMessage("是否及时修改单据明细，请立即选择是，会跳转到单据明细页！");
                        // Continue_Modify_Click handles the move to detail editing; the other
                        // button does nothing.
                        MyDialog.SetButton2("继续修改", Continue_Modify_Click);
                        MyDialog.SetButton1("返回首页", delegate(Object send1, EventArgs e1)
                        {
                        });
                        MyDialog.Show();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Empty by default; a derived screen overrides it to stop a save by setting IsRun false.
        /// </summary>
        protected virtual void SaveBeforeCheckControl(Context context, ref Boolean IsRun)
        {
        }

        /// <summary>
        /// Opens BillSelect_Activity with the bill's table, column and type settings in a bundle.
        /// </summary>
        private void Goto_BillDetail(object sender, EventArgs e)
        {
            try
            {
                Intent Intent = new Intent(this, typeof(BillSelect_Activity));
                Android.OS.Bundle mBundle = new Android.OS.Bundle();
                mBundle.PutString("BillName", BillName);
                mBundle.PutString("Bill_XMLID", Bill_XMLID);
                mBundle.PutString("Bill_TypeColumnName", Bill_TypeColumnName);
                mBundle.PutString("Bill_TypeID", Bill_TypeID);
                mBundle.PutString("Bill_TypeID_Type", Bill_TypeID_Type);
                mBundle.PutString("M_TableName", M_TableName);
                mBundle.PutString("M_TableName_CE", M_TableName_CE);
                mBundle.PutString("D_TableName", D_TableName);
                mBundle.PutString("D_TableName_CE", D_TableName_CE);
                mBundle.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
                mBundle.PutString("M_ID_ColumnName", M_ID_ColumnName);
                mBundle.PutString("M_ID_ColumnType", M_ID_ColumnType);
                mBundle.PutString("M_BillNo_ColumnName", M_BillNo_ColumnName);
                mBundle.PutString("D_ID_ColumnName", D_ID_ColumnName);
                mBundle.PutString("M_Insert_ColumnList", M_Insert_ColumnList);
                mBundle.PutString("D_Insert_ColumnList", D_Insert_ColumnList);
                // The IsUpdateMode key carries M_IsIdentity and the IsStatisticsTable key carries
                // D_IsIdentity.
                mBundle.PutBoolean("IsUpdateMode", M_IsIdentity);
                mBundle.PutBoolean("IsStatisticsTable", D_IsIdentity);
                mBundle.PutString("BillData_Column", BillData_Column);
                // M_Main_ID is the first column of D_SqlRow, converted to text.
                mBundle.PutString("M_Main_ID", D_SqlRow[0].ToString());
                mBundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);

                // The User_Change hook can edit the bundle or return false to cancel the move. If
                // it throws, IsCanGoto stays true and the activity still opens.
                Boolean IsCanGoto = true;
                if (User_Change != null)
                {
                    try
                    {
                        IsCanGoto = User_Change.Goto_SelectBill(this, BillName, ref mBundle);
                    }
                    catch
                    {
                    }
                }

                if (IsCanGoto == true)
                {
                    Intent.PutExtras(mBundle);
                    // Request code 1 tags the result that comes back to this activity.
                    StartActivityForResult(Intent, 1);
                }
            }
            catch (Exception E)
            {
                FunctionSet.MessgeError(this, E, "", "", BillName + "跳转！", true);
            }
        }

        /// <summary>
        /// Resets the detail editing state and rebuilds the main detail panel with new controls.
        /// </summary>
        private void Update_D()
        {
            try
            {
                IsExistingBill = false;
                IsChangeGoodsRowIng = false;
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);
                try
                {
                    // Errors while removing views are ignored, so the control list is still
                    // cleared and refilled.
                    Main_Panel_D.RemoveAllViews();
                }
                catch
                {
                }
                D_CtrlList.Clear();
                Fill_Ctrl_D(ref Main_Panel_D, false);
                if (SelectRow != null)
                {
                    SelectRow = null;
                }
            }
            catch (Exception e)
            {
                FunctionSet.MessgeError(this, e, "", "", BillName + "刷新明细界面！", true);
            }
        }

        /// <summary>
        /// Starts a new bill, resetting the SQL Server connection first when the device is not a
        /// PDA. With detail rows present the user must confirm through NewBill_NoSave_Click that
        /// the current bill is dropped unsaved; with none, Enter_NewOrderBill runs at once.
        /// </summary>
        private void OnBack(object e, EventArgs i)
        {
            try
            {
                if (CommonVariable.System_IsPDA == false)
                {
                    FunctionSet.ReSet_SqlServer_Connection();
                }
                if (D_DataTable != null && D_DataTable.Rows.Count > 0)
                {
                    // The same dialog-flag toggle: a call while the flag is set only clears it.
                    if (CommonVariable.System_IsDialogState == true)
                    {
                        CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    CommonVariable.System_IsDialogState = true;
                    User_Dialog MyDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    MyDialog.SetMessage("当前单据已存在明细信息，继续录入时不保存此单据，是否继续录入？");
                    MyDialog.SetButton1("取消", delegate(Object send1, EventArgs e1)
                    {
                    });
                    MyDialog.SetButton2("确定", NewBill_NoSave_Click);
                    MyDialog.Show();
                }
                else
                {
                    Enter_NewOrderBill();
                }
            }
            catch (Exception E)
            {
                FunctionSet.MessgeError(this, E, "", "", BillName + "继续录入！", true);
            }
        }
    }
}
