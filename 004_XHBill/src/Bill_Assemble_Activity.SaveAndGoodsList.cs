/*
 * Handles editing of goods detail rows, saving of the assembly bill and opening of bill selection
 * for Bill_Assemble_Activity. A long press on a row of either goods list opens a dialog built from
 * the detail controls, loads the pressed row into them, and on confirm writes the controls back
 * into the same row of D_DataTable or D_DataTable2. Saving runs from BaseLinkCheck_Click through
 * validation, the master-row update and a pre-save judge. The judge either leads to a direct call
 * of Save_Confirm or is handed Save_Confirm and Save_RunCancel as callbacks. The shared flags
 * CommonVariable.System_IsDialogState, IsChangeGoodsRowIng and IsEditGoodsRow carry state between
 * these handlers. Addrow_Click resets the inline entry area to an empty new row.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;
using System.Data;
using FentaRix;
using static FentaRix.Struct_Class;
using Android.Graphics;
using Android.Database;
using Android.Provider;
using Android.Net;
using Android.Database.Sqlite;
using Android.Views.InputMethods;
using Android.Locations;
using Android.Text;
using System.Runtime.CompilerServices;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// Opens the edit dialog for the row of D_DataTable at e.Position. Every step sits inside
        /// the outer try, so any exception becomes a single error message and no later step runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Goods_ListView_LongItemClick(object send, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                //运行
                if (CommonVariable.System_IsDialogState == true)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }
                CommonVariable.System_IsDialogState = true;

                //退出软键盘
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                // The keyboard is hidden by the barcode field's window token, so Ctrl_D_BarCode
                // must exist here; a null control throws, and the dialog is not built.
                imm.HideSoftInputFromWindow(((EditText)Ctrl_D_BarCode.CtrlName).WindowToken, 0);  //隐藏软键
                imm.Dispose();

                // IsChangeGoodsRowIng toggles the same way as the dialog flag. Addrow_Click sets
                // it to false, so after a new row is started this check lets the next long press
                // through.
                if (IsChangeGoodsRowIng)
                {
                    IsChangeGoodsRowIng = false;
                    return;
                }

                IsChangeGoodsRowIng = true;

                //获取商品明细行
                LinearLayout Boxline = new LinearLayout(this);
                Boxline.Orientation = Orientation.Vertical;
                // Fill_Ctrl_D gets a fresh vertical layout and true, so the detail controls are
                // built into the dialog body. Addrow_Click builds them into Main_Panel_D with
                // false instead.
                Fill_Ctrl_D(ref Boxline,true);

                ScrollView HsBox_Main = new ScrollView(this);
                HsBox_Main.AddView(Boxline);

                //干掉确定修改按钮
                if (Btn_WareHouse_Select != null)
                {
                    // Gone rather than Invisible, so the button takes no space in the layout.
                    Btn_WareHouse_Select.Visibility = ViewStates.Gone;
                }

                // The goods name never shows a cursor here. Quantity and price become non-editable
                // only when the user's privilege says so: their input type is cleared and the
                // wrapper is marked read-only.
                Ctrl_D_GoodsName.CtrlName.SetCursorVisible(false);
                if (User_Privilege.IsNumberReadOnly && Ctrl_D_GoodsNumber != null)
                {
                    Ctrl_D_GoodsNumber.CtrlName.SetCursorVisible(false);
                    Ctrl_D_GoodsNumber.CtrlName.InputType = InputTypes.Null;
                    Ctrl_D_GoodsNumber.IsReadOnly = true;
                }
                //数量符号
                int LeftPadding = FunctionSet.GetAndroid_Width(this.SetLabel_Width + CommonVariable.System_TextSize * 4);
                if (Ctrl_D_GoodsNumber != null)
                {
                    if ((string)Ctrl_D_GoodsNumber.Obj5 == GetStringByXID("Sys_Space10"))
                    {
                        Ctrl_D_GoodsNumber.CtrlName.SetPadding(LeftPadding - 40+5, 0, 5, 0);
                    }
                    else
                    {
                        Ctrl_D_GoodsNumber.CtrlName.SetPadding(LeftPadding+5, 0, 5, 0);
                    }
                }
                if (Ctrl_D_Price != null)
                {
                    if ((string)Ctrl_D_Price.Obj5 == GetStringByXID("Sys_Space10"))
                    {
                        Ctrl_D_Price.CtrlName.SetPadding(LeftPadding - 40+5, 0, 5, 0);
                    }
                    else
                    {
                        Ctrl_D_Price.CtrlName.SetPadding(LeftPadding+5, 0, 5, 0);
                    }
                }
                //单价只读
                if (User_Privilege.IsPriceReadOnly && Ctrl_D_Price != null)
                {
                    Ctrl_D_Price.CtrlName.SetCursorVisible(false);
                    Ctrl_D_Price.CtrlName.InputType = InputTypes.Null;
                    Ctrl_D_Price.IsReadOnly = true;
                }

                // The dialog has three buttons: search again, confirm and cancel. All three
                // capture e, so e.Position is read when a button is pressed, not when the dialog
                // opens.
                User_Dialog Add_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                Add_Dialog.SetTitle(GetStringByXID("Bill_AssembleUpdate"));
                Add_Dialog.SetMessageView(HsBox_Main);

                // The third button searches again by the goods ID in the pressed row. A row with
                // no match is reported and left unchanged. Before the search, the inline entry
                // area Main_Panel_D is emptied so only the dialog's controls stay in use.
                Add_Dialog.SetButton3(GetStringByXID("Bill_AssembleChangeSearch"), delegate
                {
                    try
                    {
                        Main_Panel_D.RemoveAllViews();

                        // The lookup uses the goods ID from the table row at e.Position and is the
                        // same Select_GoodsMessage call as the initial load further down.
                        // BarCodeReturnValue is passed by ref and may be changed by it.
                        DataTable Return_D_Table = new DataTable();
                        //扫描
                        Return_D_Table = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "", D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString(), GetStringByXID("Sys_Config60"), ref BarCodeReturnValue);
                        // SelectRow is cleared first, so a failed or empty lookup never keeps the
                        // previous goods row. Only the first returned row is used.
                        SelectRow = null;
                        if (Return_D_Table != null && Return_D_Table.Rows.Count > 0)
                        {
                            SelectRow = Return_D_Table.Rows[0];
                        }
                        if (SelectRow == null)
                        {
                            FunctionSet.MessgeError(this, null, GetStringByXID("Sys_Config61"), "", "", true);
                            return;
                        }

                        IsEditGoodsRow = true;
                        // IsEditGoodsRow is set to true before the row is loaded into the controls.
                        // Addrow_Click sets it back to false when starting a new row.
                        ChangeDetailToEdit_Fill(D_DataTable.Rows[e.Position]);

                        if (User_Change != null)
                        {
                            // Change_GoosDetail_CtrlIsEdit runs only when User_Change is set,
                            // after the controls hold the row's values. It gets both the looked-up
                            // goods row and the bill's own detail row.
                            User_Change.Change_GoosDetail_CtrlIsEdit(this,BillName,ref D_CtrlList,SelectRow, D_DataTable.Rows[e.Position]);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "", BillName + GetStringByXID("Bill_Error_Change_Message"), true);
                    }


                });

                // On confirm, the controls are written back into row e.Position, then the controls
                // are refilled from that row. The loop ends as soon as both steps succeed. A step
                // that returns false, or an exception, ends the single attempt without a retry.
                // Each exception is shown as an error.
                Add_Dialog.SetButton1(GetStringByXID("Sys_Confirm"), delegate
                {

                    for (int i = 0; i < 1; i++)
                    {
                        try
                        {
                            // Update_DRow_Value copies the control values into row e.Position of
                            // D_DataTable. Only when it returns true are the control values
                            // cleared and Update_D_CtrlList asked to load the controls again from
                            // that updated row.
                            if (FunctionSet.Update_DRow_Value(this, BillName, ref D_CtrlList, ref D_DataTable, e.Position))
                            {
                                Clear_D_CtrlListText_Value(true, 0);
                                if (FunctionSet.Update_D_CtrlList(this, BillName, ref D_CtrlList, ref D_DataTable, e.Position))
                                {
                                    Clear_D_CtrlListText_UI(true, 2);
                                    if (CommonVariable.System_IsAutomaticNumber)
                                    {
                                        // Focus moves with SetCtrlListFocus(2) only when automatic
                                        // numbering is on, and only after the UI has been cleared.
                                        SetCtrlListFocus(2);
                                    }

                                    // The master controls are refreshed last, once the detail row
                                    // already holds its new values.
                                    Refresh_Ctrl_M(ref M_CtrlList, "");
                                    break;
                                }

                            }
                        }
                        catch (System.Exception ex)
                        {
                            FunctionSet.MessgeError(this, ex, "", "", BillName + GetStringByXID("Bill_Error_Change_Message"), true);
                        }
                    }

                });

                // SetCancelable(false) is passed below. This button's handler is empty, so
                // choosing it changes no data.
                Add_Dialog.SetButton2(GetStringByXID("Sys_Cancel"), delegate
                {

                });
                Add_Dialog.SetCancelable(false);
                Add_Dialog.Show();

                // -1 is Android's match-parent width. The height is 600 converted by
                // GetAndroid_Height. These lines rely on HsBox_Main already having layout
                // parameters by this point, after Show.
                HsBox_Main.LayoutParameters.Width = -1;
                HsBox_Main.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);


                // Controls are cleared and then loaded while the dialog is already showing. A
                // failed lookup below therefore leaves the dialog open with cleared controls and
                // the table row untouched.
                Clear_D_CtrlListText_Value(true, 2);
                Clear_D_CtrlListText_UI(true, 2);

                //扫描
                DataTable IReturn_Goods_dtb = new DataTable();
                // This is the same goods lookup as the search button, keyed by the pressed row's
                // goods ID column.
                IReturn_Goods_dtb = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "", D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString(), GetStringByXID("Sys_Config60"), ref BarCodeReturnValue);
                SelectRow = null;
                if (IReturn_Goods_dtb != null && IReturn_Goods_dtb.Rows.Count > 0)
                {
                    SelectRow = IReturn_Goods_dtb.Rows[0];
                }
                if (SelectRow == null)
                {
                    FunctionSet.MessgeError(this, null, GetStringByXID("Sys_Config61"), "", "", true);
                    return;
                }


                // IsEditGoodsRow marks that the controls hold an existing row. It stays true until
                // Addrow_Click sets it back.
                IsEditGoodsRow = true;
                ChangeDetailToEdit_Fill(D_DataTable.Rows[e.Position]);

                if (User_Change != null)
                {
                    User_Change.Change_GoosDetail_CtrlIsEdit(this,BillName,ref D_CtrlList, SelectRow, D_DataTable.Rows[e.Position]);
                }

            }
            catch (System.Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + GetStringByXID("Bill_Error_Change_Message"), true);
            }
        }

        /// <summary>
        /// Follows the same flow as Goods_ListView_LongItemClick, but every read and write targets
        /// D_DataTable2, so e.Position must index that table. The detail controls, SelectRow and
        /// the flags are the same shared fields, so the controls hold one row from either list at a
        /// time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Goods_ListView2_LongItemClick(object send, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                //运行
                if (CommonVariable.System_IsDialogState == true)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }
                CommonVariable.System_IsDialogState = true;

                //退出软键盘
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(((EditText)Ctrl_D_BarCode.CtrlName).WindowToken, 0);  //隐藏软键
                imm.Dispose();

                if (IsChangeGoodsRowIng)
                {
                    IsChangeGoodsRowIng = false;
                    return;
                }

                IsChangeGoodsRowIng = true;

                //获取商品明细行
                LinearLayout Boxline = new LinearLayout(this);
                Boxline.Orientation = Orientation.Vertical;
                Fill_Ctrl_D(ref Boxline, true);

                ScrollView HsBox_Main = new ScrollView(this);
                HsBox_Main.AddView(Boxline);

                //干掉确定修改按钮
                if (Btn_WareHouse_Select != null)
                {
                    Btn_WareHouse_Select.Visibility = ViewStates.Gone;
                }

                Ctrl_D_GoodsName.CtrlName.SetCursorVisible(false);
                if (User_Privilege.IsNumberReadOnly && Ctrl_D_GoodsNumber != null)
                {
                    Ctrl_D_GoodsNumber.CtrlName.SetCursorVisible(false);
                    Ctrl_D_GoodsNumber.CtrlName.InputType = InputTypes.Null;
                    Ctrl_D_GoodsNumber.IsReadOnly = true;
                }
                //数量符号
                int LeftPadding = FunctionSet.GetAndroid_Width(this.SetLabel_Width + CommonVariable.System_TextSize * 4);
                if (Ctrl_D_GoodsNumber != null)
                {
                    if ((string)Ctrl_D_GoodsNumber.Obj5 == GetStringByXID("Sys_Space10"))
                    {
                        Ctrl_D_GoodsNumber.CtrlName.SetPadding(LeftPadding - 40+5, 0, 5, 0);
                    }
                    else
                    {
                        Ctrl_D_GoodsNumber.CtrlName.SetPadding(LeftPadding+5, 0, 5, 0);
                    }
                }
                if (Ctrl_D_Price != null)
                {
                    if ((string)Ctrl_D_Price.Obj5 == GetStringByXID("Sys_Space10"))
                    {
                        Ctrl_D_Price.CtrlName.SetPadding(LeftPadding - 40+5, 0, 5, 0);
                    }
                    else
                    {
                        Ctrl_D_Price.CtrlName.SetPadding(LeftPadding+5, 0, 5, 0);
                    }
                }
                //单价只读
                if (User_Privilege.IsPriceReadOnly && Ctrl_D_Price != null)
                {
                    Ctrl_D_Price.CtrlName.SetCursorVisible(false);
                    Ctrl_D_Price.CtrlName.InputType = InputTypes.Null;
                    Ctrl_D_Price.IsReadOnly = true;
                }


                User_Dialog Add_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                Add_Dialog.SetTitle(GetStringByXID("Bill_AssembleUpdate"));
                Add_Dialog.SetMessageView(HsBox_Main);

                Add_Dialog.SetButton3(GetStringByXID("Bill_AssembleChangeSearch"), delegate
                {
                    try
                    {
                        Main_Panel_D.RemoveAllViews();

                        DataTable Return_D_Table = new DataTable();
                        //扫描
                        Return_D_Table = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "", D_DataTable2.Rows[e.Position][D_GoodsID_ColumnName].ToString(), GetStringByXID("Sys_Config60"), ref BarCodeReturnValue);
                        SelectRow = null;
                        if (Return_D_Table != null && Return_D_Table.Rows.Count > 0)
                        {
                            SelectRow = Return_D_Table.Rows[0];
                        }
                        if (SelectRow == null)
                        {
                            FunctionSet.MessgeError(this, null, GetStringByXID("Sys_Config61"), "", "", true);
                            return;
                        }

                        IsEditGoodsRow = true;
                        ChangeDetailToEdit_Fill(D_DataTable2.Rows[e.Position]);

                        if (User_Change != null)
                        {
                            User_Change.Change_GoosDetail_CtrlIsEdit(this,BillName,ref D_CtrlList, SelectRow, D_DataTable2.Rows[e.Position]);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "", BillName + GetStringByXID("Bill_Error_Change_Message"), true);
                    }


                });

                Add_Dialog.SetButton1(GetStringByXID("Sys_Confirm"), delegate
                {

                    for (int i = 0; i < 1; i++)
                    {
                        try
                        {
                            // Writes back into D_DataTable2, the table this list reads from, at
                            // the captured e.Position.
                            if (FunctionSet.Update_DRow_Value(this, BillName, ref D_CtrlList, ref D_DataTable2, e.Position))
                            {
                                Clear_D_CtrlListText_Value(true, 0);
                                if (FunctionSet.Update_D_CtrlList(this, BillName, ref D_CtrlList, ref D_DataTable2, e.Position))
                                {
                                    Clear_D_CtrlListText_UI(true, 2);
                                    if (CommonVariable.System_IsAutomaticNumber)
                                    {
                                        SetCtrlListFocus(2);
                                    }

                                    Refresh_Ctrl_M(ref M_CtrlList, "");
                                    break;
                                }

                            }
                        }
                        catch (System.Exception ex)
                        {
                            FunctionSet.MessgeError(this, ex, "", "", BillName + GetStringByXID("Bill_Error_Change_Message"), true);
                        }
                    }

                });

                Add_Dialog.SetButton2(GetStringByXID("Sys_Cancel"), delegate
                {

                });
                Add_Dialog.SetCancelable(false);
                Add_Dialog.Show();

                HsBox_Main.LayoutParameters.Width = -1;
                HsBox_Main.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);


                Clear_D_CtrlListText_Value(true, 2);
                Clear_D_CtrlListText_UI(true, 2);

                //扫描
                DataTable IReturn_Goods_dtb = new DataTable();
                // The initial load also reads from D_DataTable2, matching the buttons above.
                IReturn_Goods_dtb = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "", D_DataTable2.Rows[e.Position][D_GoodsID_ColumnName].ToString(), GetStringByXID("Sys_Config60"), ref BarCodeReturnValue);
                SelectRow = null;
                if (IReturn_Goods_dtb != null && IReturn_Goods_dtb.Rows.Count > 0)
                {
                    SelectRow = IReturn_Goods_dtb.Rows[0];
                }
                if (SelectRow == null)
                {
                    FunctionSet.MessgeError(this, null, GetStringByXID("Sys_Config61"), "", "", true);
                    return;
                }


                IsEditGoodsRow = true;
                ChangeDetailToEdit_Fill(D_DataTable2.Rows[e.Position]);

                if (User_Change != null)
                {
                    User_Change.Change_GoosDetail_CtrlIsEdit(this,BillName,ref D_CtrlList, SelectRow, D_DataTable2.Rows[e.Position]);
                }

            }
            catch (System.Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + GetStringByXID("Bill_Error_Change_Message"), true);
            }

        }

        /// <summary>
        /// Validates the bill and hands it to the pre-save judge. The checks run in order, and the
        /// first failure shows its message and stops: no detail rows, then an empty required master
        /// field (message from NotNull_Check), then stock and in/out stock with the same shown
        /// text, then the SaveBeforeCheckControl hook.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BaseLinkCheck_Click(object e, System.EventArgs i)
        {
            try
            {

                if (D_DataTable.Rows.Count == 0)
                {
                    FunctionSet.MessgeError(this, null, GetStringByXID("Bill_AssembleSaveFail4"), "", "", true);//单据无明细单据不保存
                    return;
                }


                string GetMessage = "";

                if (!FunctionSet.NotNull_Check(this, ref M_CtrlList, BillName, ref GetMessage))
                {
                    FunctionSet.MessgeError(this, null, GetMessage, "", "", true);
                    return;
                }

                // This rule applies only when both controls exist. The comparison is on ShowText,
                // so two entries with equal display text count as the same.
                if (Ctrl_Bill_Stock != null && Ctrl_Bill_InOutStock != null && Ctrl_Bill_InOutStock.ShowText == Ctrl_Bill_Stock.ShowText)
                {
                    FunctionSet.MessgeError(this, null, GetStringByXID("Bill_AssembleSaveFail5"), "", "", true);
                    return;
                }


                bool IsRun = true;
                // SaveBeforeCheckControl can set IsRun to false to stop the save without a
                // message. The base version is empty, so IsRun stays true unless a derived class
                // overrides it.
                SaveBeforeCheckControl(this, ref IsRun);

                if (IsRun)
                {
                    //更新主表信息
                    bool IsCheck = true;
                    // IsCheck is false for a new bill or a PDA check and true when an existing
                    // bill is saved again. The same value goes to Update_MTable_RowsValue and
                    // Save_Bill_Before_Judge. A false from Update_MTable_RowsValue ends the save
                    // with no message here.
                    if (IsNewBill || IsCheck_IsPDA)
                    {
                        IsCheck = false;
                    }

                    if (!FunctionSet.Update_MTable_RowsValue(this, IsCheck, BillName, ref M_CtrlList, ref M_DataTable, ref D_DataTable, ref M_CtrlRows))
                    {
                        return;
                    }

                    //保存前执行行为判断



                    try
                    {
                        bool IsOverr = false;
                        // Save_Bill_Before_Judge receives Save_Confirm and Save_RunCancel as
                        // callbacks and also returns true or false. True calls Save_Confirm at
                        // once. False with IsOverr set clears the master controls, the detail
                        // controls and the detail message, the same steps as Save_RunCancel. False
                        // without IsOverr leaves everything as it is.
                        if (User_ChangeClass.Save_Bill_Before_Judge(this, BillName, Bill_TypeID, ref M_DataTable, ref D_DataTable, ref D_DataTable2, null, null, IsCheck, false, Save_Confirm, Save_RunCancel, ref IsOverr))
                        {
                            Save_Confirm();
                        }
                        else
                        {
                            if (IsOverr)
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
                        }
                    }
                    catch (System.Exception ex)
                    {

                        // Save_Confirm catches all of its own exceptions, so errors shown here
                        // come from the judge call or the steps before it in this try.
                        FunctionSet.MessgeError(this, ex, "", GetStringByXID("Bill_Error_Save_Message"), BillName + "", true);
                        return;
                    }
                }
            }
            catch (System.Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + GetStringByXID("Bill_Error_Save_Message"), true);
            }


        }

        /// <summary>
        /// Resets the form after a canceled save. An exception during clearing is swallowed, so a
        /// partial clear still returns normally.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Save_RunCancel()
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

        /// <summary>
        /// Override point for extra checks before saving. Setting IsRun to false stops
        /// BaseLinkCheck_Click before the master row is updated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SaveBeforeCheckControl(Context context, ref bool IsRun)
        {

        }

        /// <summary>
        /// Asks for confirmation before saving. A new bill or a PDA check goes through the trial
        /// limit and the confirmation dialog. An existing bill first checks, when Bill_State_Column
        /// is set, that the stored bill's state still allows a save, and then checks the change
        /// privilege. The whole method sits in a catch that shows nothing, so any exception ends it
        /// silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Save_Confirm()
        {
            try
            {
                if (IsNewBill || IsCheck_IsPDA)
                {
                    try
                    {
                        // The limit applies only when IsTrial is true. For example, with
                        // CurrentNumber 10 and ALLNumber 10 the save is refused, and the message
                        // includes 10. An exception in these checks is ignored and the method goes
                        // on.
                        if (Struct_TrialVersion.IsTrial == true)
                        {
                            if (Struct_TrialVersion.CurrentNumber >= Struct_TrialVersion.ALLNumber)
                            {
                                FunctionSet.MessgeError(this, null, GetStringByXID("Sys_Tip1") + Struct_TrialVersion.ALLNumber.ToString() + GetStringByXID("Sys_Tip2"), "", "", true);
                                return;
                            }
                        }
                    }
                    catch
                    {

                    }

                    //运行
                    if (CommonVariable.System_IsDialogState)
                    {
                        CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    CommonVariable.System_IsDialogState = true;
                    User_Dialog Add_Dialog1 = new User_Dialog(this, Resource.Style.MyDialog);
                    Add_Dialog1.SetMessage(GetStringByXID("Bill_AssembleSaveConfirm"));//你确定保存吗？

                    Add_Dialog1.SetButton2(GetStringByXID("Sys_Cancel1"), delegate
                    {

                    });

                    //保存
                    Add_Dialog1.SetButton1(GetStringByXID("Sys_Confirm"), delegate
                    {

                    });
                    Add_Dialog1.Show();
                }
                else
                {

                    //如果是回写功能要判断单据是否已经更改
                    if (Bill_State_Column != "")
                    {
                        // RowNow starts as the in-memory master row. It is replaced by the row
                        // read back from M_TableName for M_Main_ID, so the state check sees the
                        // stored version whenever the query returns a table. SetSqliteValue is
                        // given the ID and M_ID_ColumnType to build the value in the WHERE clause.
                        DataRow RowNow = M_DataTable.Rows[0];
                        DataTable IReturn = FunctionSet.ExecuteFill(this, "Select * From " + M_TableName + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), null, true, false);
                        if (IReturn != null)
                        {
                            RowNow = IReturn.Rows[0];
                        }

                        // A false from Check_Bill_State blocks the save with the state error.
                        if (User_ChangeClass.Check_Bill_State(this,RowNow, BillName, Bill_State_Column) == false)
                        {
                            FunctionSet.MessgeError(this, null, GetStringByXID("Bill_Error_Save_State"), "", "", true);
                            return;
                        }
                    }

                    //修改
                    if (IsCheck_IsPDA == false)
                    {
                        // Saving an existing bill again requires IsBill_Change. Without it the
                        // message is shown before the dialog flag is touched.
                        if (User_Privilege.IsBill_Change == false)
                        {
                            FunctionSet.MessgeError(this, null, GetStringByXID("Sys_Config54"), "", "", true);
                            return;
                        }


                        //运行
                        if (CommonVariable.System_IsDialogState == true)
                        {
                            CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        CommonVariable.System_IsDialogState = true;

                        User_Dialog Add_Dialog1 = new User_Dialog(this, Resource.Style.MyDialog);
                        Add_Dialog1.SetMessage(GetStringByXID("Bill_AssembleSaveConfirm1"));

                        Add_Dialog1.SetButton2(GetStringByXID("Sys_Cancel1"), delegate
                        {

                        });

                        //保存
                        Add_Dialog1.SetButton1(GetStringByXID("Sys_Confirm"), delegate
                        {

                        });
                        Add_Dialog1.Show();
                    }

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens BillSelect_Activity with request code 1. The bundle passes the bill name, type,
        /// table names, key and link column names and the insert column lists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Imagebtn_BillSelect_Click(object e, System.EventArgs i)
        {
            try
            {
                Intent local_intent_1 = new Intent(this, typeof(BillSelect_Activity));
                Bundle local_bundle_1 = new Bundle();

                local_bundle_1.PutString("BillName", BillName);
                //单据列表XmlID
                local_bundle_1.PutString("Bill_XMLID", Bill_XMLID);
                //单据列类型ID
                local_bundle_1.PutString("Bill_TypeColumnName", Bill_TypeColumnName);
                //单据类型
                local_bundle_1.PutString("Bill_TypeID", Bill_TypeID);
                //单据类型对应的银行账户类型
                local_bundle_1.PutString("Bill_TypeID_Type", Bill_TypeID_Type);
                ///表头表名
                local_bundle_1.PutString("Table_M", M_TableName);
                local_bundle_1.PutString("Table_M_CE", M_TableName_CE);
                //表身表名
                local_bundle_1.PutString("Table_D", D_TableName);
                local_bundle_1.PutString("Table_D_CE", D_TableName_CE);
                //表身母列名
                local_bundle_1.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
                //表头ID列名
                local_bundle_1.PutString("M_ID_ColumnName", M_ID_ColumnName);
                //ID列Sqlite类型
                local_bundle_1.PutString("M_ID_ColumnType", M_ID_ColumnType);
                //单据编号列名
                local_bundle_1.PutString("M_BillNo_ColumnName", M_BillNo_ColumnName);
                //明细ID列名
                local_bundle_1.PutString("D_ID_ColumnName", D_ID_ColumnName);

                local_bundle_1.PutString("M_Insert_ColumnList", M_Insert_ColumnList);
                local_bundle_1.PutString("D_Insert_ColumnList", D_Insert_ColumnList);

                // The keys IsManager and IsStockPrice carry M_IsIdentity and D_IsIdentity as they
                // stand.
                local_bundle_1.PutBoolean("IsManager", M_IsIdentity);
                local_bundle_1.PutBoolean("IsStockPrice", D_IsIdentity);


                //单据类型存放值
                local_bundle_1.PutString("BillData_Column", BillData_Column);


                //传入当前所选方式
                local_bundle_1.PutString("BillSelectTitle", D_SqlRow[GetStringByXID("Sys_Config162")].ToString());

                //回写列
                local_bundle_1.PutString("GoodsBing_ColumnName", D_GoodsID_ColumnName);

                bool IsCheck1 = true;
                if (User_Change != null)
                {
                    try
                    {
                        // Goto_SelectBill may change the bundle and may return false to stop the
                        // launch. If it throws, IsCheck1 stays true and the activity still starts.
                        IsCheck1 = User_Change.Goto_SelectBill(this, BillName, ref local_bundle_1);
                    }
                    catch
                    {

                    }

                }

                if (IsCheck1)
                {
                    local_intent_1.PutExtras(local_bundle_1);
                    // Request code 1 identifies this launch when Android returns its result to
                    // this activity.
                    StartActivityForResult(local_intent_1, 1);
                }

            }
            catch (System.Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + GetStringByXID("Bill_Error_BillSelect_Message"), true);
            }
        }

        /// <summary>
        /// Prepares the inline entry area for a new detail row. It resets both edit flags, hides
        /// the keyboard, clears control values and UI, drops and rebuilds the controls in
        /// Main_Panel_D, unticks the barcode check box and drops SelectRow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Addrow_Click()
        {
            try
            {
                IsEditGoodsRow = false;
                IsChangeGoodsRowIng = false;

                //退出软键盘
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                // The keyboard is hidden through whichever view has focus now, not through the
                // barcode field as in the long-press handlers.
                imm.HideSoftInputFromWindow(Window.DecorView.FindFocus().WindowToken, 0);  //隐藏软键
                imm.Dispose();

                //清空输入框
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);
                //清空输入框明细列表
                try
                {
                    // A failure here is ignored, so D_CtrlList is still cleared and rebuilt.
                    Main_Panel_D.RemoveAllViews();
                }
                catch
                {

                }
                // D_CtrlList is emptied before Fill_Ctrl_D runs with false, which places the new
                // controls in Main_Panel_D.
                D_CtrlList.Clear();
                //创建新的列表
                Fill_Ctrl_D(ref Main_Panel_D, false);
                Check_Barcode.Checked = false;
                if (SelectRow != null)
                {
                    SelectRow = null;
                }
               
            }
            catch (System.Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + GetStringByXID("Bill_RowError_Add_Message"), true);
            }
        }
    }
}
