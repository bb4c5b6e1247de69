/*
 * Runs the bill-check screen's save flow, reference-bill selection, editing of a detail row by
 * long press, and a prompt to reopen previously saved data. Btn_Save_Click runs its checks, writes
 * control values into the master table, then passes SaveBill_Action and SaveBill_Event as
 * callbacks to User_ChangeClass.Save_Bill_Before_Judge, calls SaveBill_Action itself when the
 * judge accepts, and then deletes temporary .db files. SaveBill_Action takes one path for new
 * bills or PDA check mode and another for existing bills. Its confirmation dialogs rely on the
 * global flag System_IsDialogState so only one opens at a time. The long-press handler stores the
 * looked-up goods row in the SelectRow field, which its dialog buttons read later.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Android.Webkit;
using Android.Text;
using Android.Views.InputMethods;
using Android.Database;
using Android.Transitions;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        #region 保存按钮事件

        /// <summary>
        /// 保存按钮事件
        /// </summary>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Btn_Save_Click(object sender, EventArgs e)
        {
            // Any exception from the checks below is reported here, with an empty string used when
            // BillName is null.
            try
            {

                // A bill with no detail rows is rejected before any other check runs.
                if (D_DataTable.Rows.Count == 0)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "当前单据明细信息不能为空!");
                    return;
                }

                /////进行控件非空的判断
                string msg = "";

                // NotNull_Check fills msg by ref with the text to show when a required control is
                // empty.
                if (!FentaRix.Global_Variables.FunctionSet.NotNull_Check(this, ref M_CtrlList, BillName, ref msg))
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, msg);
                    return;
                }

                // Runs only when both stock controls exist, and compares their shown text. Two
                // warehouses that display the same text therefore count as the same one.
                if (Ctrl_Bill_Stock != null && Ctrl_Bill_InOutStock != null && Ctrl_Bill_InOutStock.ShowText == Ctrl_Bill_Stock.ShowText)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "单据出库仓库与入库仓库不能相同!"); return;
                }


                ///保存之前对控制的判断

                bool IsRun = true;



                // Virtual hook whose base body is empty, so IsRun stays true unless a subclass
                // override sets it false. That stops the save with no message from this method.
                SaveBeforeCheckControl(this, ref IsRun);

                if (IsRun)
                {
                    // IsAdd is true only for an existing bill outside PDA check mode. For example,
                    // IsNewBill=false and IsCheck_IsPDA=false leave IsAdd true, while either flag
                    // being true makes it false.
                    bool IsAdd = true;

                    if (this.IsNewBill || IsCheck_IsPDA)
                    {
                        IsAdd = false;
                    }


                    ////是否改变单据号
                    if (!FentaRix.Global_Variables.FunctionSet.Update_MTable_RowsValue(this, IsAdd, BillName, ref M_CtrlList, ref M_DataTable, ref D_DataTable, ref M_CtrlRows, Relation_Column_List_M))
                    {
                        // Returning here skips both the judge and the deletion of the temporary
                        // .db files below.
                        return;
                    }

                    try
                    {
                        // Save_Bill_Before_Judge sets this by ref. It decides whether a rejected
                        // save also clears the form.
                        bool IsRunCheck = false;

                        // Passed by ref so the judge can fill it. This method does not read it
                        // afterwards.
                        DataTable GoodsDT = new DataTable();

                        // Both local handlers are given to the judge as CompleteHandler callbacks.
                        // When the judge returns true, the save action is run directly below.
                        if (User_ChangeClass.Save_Bill_Before_Judge(this, BillName, Bill_TypeID, ref M_DataTable, ref D_DataTable, ref GoodsDT, D_DataTable_Source, null, IsAdd, true,
                            new FentaRix.CompleteHandler(SaveBill_Action), new FentaRix.CompleteHandler(SaveBill_Event), ref IsRunCheck))
                        {  ///判断单据是否合法

                            SaveBill_Action();
                        }
                        else
                        {
                            //停止保存的过程中不保存，清除所有变量
                            if (IsRunCheck == true)
                            {
                                // Same clearing order as SaveBill_Event: master controls, detail
                                // UI, detail values, then detail message. Errors are ignored.
                                try
                                {
                                    Clear_M_CtrlListText(false);
                                    Clear_D_CtrlListText_UI(false, 0);
                                    Clear_D_CtrlListText_Value(false, 0);
                                    Clear_D_Message();
                                }
                                catch { }
                            }

                        }

                        // Reached after either judge outcome. An exception in this inner try jumps
                        // to its catch, so the files are not deleted in that case.
                        FentaRix.Global_Variables.FunctionSet.DeleteFile(M_TableName_CE + ".db", "");
                        FentaRix.Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + ".db", "");
                        FentaRix.Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + "_BatchNumber.db", "");  //临时文件
                    }
                    catch (Exception ex)
                    {
                        // Reports the failure with the inner exception and stops. The outer catch
                        // is not reached.
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "保存单据发生异常,不能保存单据", BillName, true);
                        return;
                    }

                }


            }
            catch (Exception ex)
            {
                // BillName may be null here because the failure can happen before it is used, so
                // an empty string is substituted.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "保存单据发生异常,不能保存单据", BillName == null ? "" : BillName, true);
                return;
            }


        }


        /// <summary>
        /// 清空单据界面
        /// </summary>
        /// 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SaveBill_Event()
        {
            // Exceptions from any clearing step are swallowed, so a partial clear ends silently.
            try
            {
                Clear_M_CtrlListText(false);
                Clear_D_CtrlListText_UI(false, 0);
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_Message();
            }
            catch { }
        }

        /// <summary>
        /// 保存前判断某些控件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SaveBeforeCheckControl(Context context, ref bool IsRun)
        {

        }

        /////保存动作
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SaveBill_Action()
        {
            // All exceptions in this method are discarded, so a failure shows no message.
            try
            {
                // New bills and PDA check mode get the trial limit and a confirmation. Existing
                // bills instead get the state and privilege checks below.
                if (IsNewBill || IsCheck_IsPDA)
                {
                    #region 试用版检查

                    try
                    {
                        // Blocks once the count reaches the limit. For example, ALLNumber 10 with
                        // CurrentNumber 10 refuses the save. An error reading these values is
                        // ignored and the save proceeds.
                        if (FentaRix.Global_Variables.Struct_TrialVersion.IsTrial && FentaRix.Global_Variables.Struct_TrialVersion.CurrentNumber >= FentaRix.Global_Variables.Struct_TrialVersion.ALLNumber)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "试用版客户最多允许保存" + FentaRix.Global_Variables.Struct_TrialVersion.ALLNumber.ToString() + "个单据,若要继续使用该软件,请联系厂家激活!"); return;
                        }
                    }
                    catch { }
                    #endregion

                    /////先提示是否确认保存
                    if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                    {
                        // A true flag means a dialog is already up, so the flag is reset and no
                        // second dialog opens. The next tap can then open one again.
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false; return;
                    }

                    // Set before Show so a repeated tap before the dialog closes hits the check
                    // above.
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;

                    FentaRix.User_Dialog User_Dlg = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    User_Dlg.SetMessage("确认保存单据吗?");
                    // Both buttons clear the shared flag, so a later save tap can open the dialog
                    // again.
                    User_Dlg.SetButton2("取消", delegate
                    {
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                    });
                    User_Dlg.SetButton1("确定", delegate(object sendet, EventArgs et)
                    {
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                    });

                    User_Dlg.Show();



                }
                else
                {
                    // An empty CheckerColumnName turns off the state check for existing bills.
                    if (CheckerColumnName != "")
                    {
                        // Defaults to the first in-memory master row. This index requires
                        // M_DataTable to have at least one row.
                        DataRow CheckerRow = M_DataTable.Rows[0];


                        ////再读取数据库看是不是改变了状态

                        DataTable M_Checker = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM " + M_TableName + " WHERE " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType)
                            , null, true, false);


                        // A fresh database row takes precedence over the in-memory one. A non-null
                        // table with no rows would make Rows[0] throw, and the method's catch then
                        // ends it silently.
                        if (M_Checker != null)
                        {
                            CheckerRow = M_Checker.Rows[0];
                        }


                        // A false result stops the save. The message treats this as a bill that
                        // was already audited or voided.
                        if (!User_ChangeClass.Check_Bill_State(this, CheckerRow, this.BillName, CheckerColumnName))
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "单据已做了后续流程处理(该单据已经被审核或已经作废)，不能保存单据!"); return;
                        }

                    }

                    // In PDA check mode an existing bill skips the privilege check and the
                    // confirmation dialog.
                    if (!IsCheck_IsPDA)
                    {
                        ////进行权限的判断
                        if (!User_Privilege.IsBill_Change)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "你没有修改单据的权限,不能保存单据"); return;
                        }

                        // Same single-dialog guard as the new-bill path, using the same global
                        // flag.
                        if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false; return;
                        }

                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;

                        FentaRix.User_Dialog User_Dlg = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                        User_Dlg.SetMessage("确认保存单据吗?");
                        User_Dlg.SetButton2("取消", delegate
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                        });
                        User_Dlg.SetButton1("确定", delegate
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                        });

                        User_Dlg.Show();


                    }
                }
            }
            catch { }


        }
        #endregion

        #region 选择引用单据

        /// <summary>
        /// 选择引用单据事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Btn_SelectBill_Click(object sender, EventArgs e)
        {
            // Errors are reported with BillName, and no activity is started.
            try
            {
                Intent SelectIntent = new Intent(this, typeof(BillSelect_Activity));
                Bundle BillBundle = new Bundle();
                // Each key is the field's own name. Together they describe the bill's tables, ID
                // columns and insert column lists to BillSelect_Activity.
                BillBundle.PutString("BillName", BillName);
                BillBundle.PutString("Bill_XMLID", Bill_XMLID);
                BillBundle.PutString("Bill_TypeColumnName", Bill_TypeColumnName);
                BillBundle.PutString("Bill_TypeID", Bill_TypeID);
                BillBundle.PutString("Bill_TypeID_Type", Bill_TypeID_Type);
                BillBundle.PutString("M_TableName", M_TableName);
                BillBundle.PutString("M_TableName_CE", M_TableName_CE);
                BillBundle.PutString("D_TableName", D_TableName);
                BillBundle.PutString("D_TableName_CE", D_TableName_CE);
                BillBundle.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
                BillBundle.PutString("M_ID_ColumnName", M_ID_ColumnName);
                BillBundle.PutString("M_ID_ColumnType", M_ID_ColumnType);
                BillBundle.PutString("M_BillNo_ColumnName", M_BillNo_ColumnName);
                BillBundle.PutString("D_ID_ColumnName", D_ID_ColumnName);
                BillBundle.PutString("M_Insert_ColumnList", M_Insert_ColumnList);
                BillBundle.PutString("D_Insert_ColumnList", D_Insert_ColumnList);
                BillBundle.PutBoolean("M_Identity", M_Identity);
                BillBundle.PutBoolean("D_Identity", D_Identity);
                BillBundle.PutString("BillData_Column", BillData_Column);
                // This screen always sends true here.
                BillBundle.PutBoolean("IsCheckBill", true);
                // Main_ID comes from the ID column of D_SqlRow, not from M_Main_ID.
                BillBundle.PutString("Main_ID", D_SqlRow["ID"].ToString());
                BillBundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);

                // Stays true when there is no Bill_Check_Event. It also stays true when
                // Goto_SelectBill throws, because the exception is ignored before the value is
                // reassigned.
                bool IsGoto = true;

                if (Bill_Check_Event != null)
                {
                    try
                    {
                        // The subclass may change the bundle by ref and may return false to keep
                        // the selection screen from opening.
                        IsGoto = Bill_Check_Event.Goto_SelectBill(this, BillName, ref BillBundle);
                    }
                    catch { }
                }

                if (IsGoto)
                {
                    SelectIntent.PutExtras(BillBundle);
                    // Request code 1 marks the result that comes back from the selection screen.
                    StartActivityForResult(SelectIntent, 1);
                }
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "选择引用单据发生异常", BillName, true);
            }
        }
        #endregion

        #region 明细表行改变事件

        /// <summary>
        /// 明细表行改变事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void Goods_ListView_ItemClick(object send, AdapterView.ItemClickEventArgs e)
        {
            
        }
        /// <summary>
        /// 资源列表行改变事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void Goods_ListView_Source_ItemClick(object send, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// 明细行长按事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Goods_ListView_LongItemClick(object send, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                //关闭键盘
                try
                {
                    // Hides the soft keyboard before the dialog opens. A failure here does not
                    // stop the edit.
                    InputMethodManager inputMethodManager = this.GetSystemService(Context.InputMethodService).JavaCast<InputMethodManager>();
                    inputMethodManager.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, 0);
                    inputMethodManager.Dispose();
                }
                catch { }

                /////改变状态
                this.IsChange = true;
                // Set before the dialog is built so other handlers can see that a detail row is
                // being edited.
                this.IsChangeGoodsRowIng = true;
                // The pressed row is captured now. Its index e.Position is also used later by the
                // OK button and the goods lookup.
                DataRow GoodsRow = this.D_DataTable.Rows[e.Position];

                /////动态构造一个详细信息界面

                LinearLayout Main_Layout = new LinearLayout(this);
                Main_Layout.Orientation = Android.Widget.Orientation.Vertical;

                // Fills the layout with the detail controls; true is passed as the second
                // argument.
                Fill_Ctrl_D(ref Main_Layout,true);

                ScrollView View = new ScrollView(this);
                View.AddView(Main_Layout);


                // Label width is SetLabel_Width plus four times the system text size, converted by
                // GetAndroid_Width. For example, 100 + 4×20 gives GetAndroid_Width(180).
                int SetLabel_Width_ = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width((SetLabel_Width + FentaRix.Global_Variables.CommonVariable.System_TextSize * 4));

                // The combo-box select button is hidden while the detail dialog is shown.
                if (ComBox_SelectBtn != null)
                {
                    ComBox_SelectBtn.Visibility = ViewStates.Gone;
                }
 
                ((EditText)(this.Ctrl_D_GoodsName.CtrlName)).SetCursorVisible(false);


                if (User_Privilege.IsNumberReadOnly && this.Ctrl_D_GoodsNumber != null)
                {
                    ((EditText)(this.Ctrl_D_GoodsNumber.CtrlName)).SetCursorVisible(false);
                    ((EditText)(this.Ctrl_D_GoodsNumber.CtrlName)).InputType = Android.Text.InputTypes.Null;
                    // With the number-read-only privilege, the field gets no cursor and a null
                    // input type. It is also flagged IsReadOnly.
                    this.Ctrl_D_GoodsNumber.IsReadOnly = true;
                }

                if (this.Ctrl_D_GoodsNumber != null)
                {
                    // Obj5 equal to "left" pulls the left padding 40 units in. Any other value
                    // pads by the full label width plus 5.
                    if ((string)this.Ctrl_D_GoodsNumber.Obj5 == "left")
                    {
                        ((EditText)this.Ctrl_D_GoodsNumber.CtrlName).SetPadding(SetLabel_Width_ - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        ((EditText)this.Ctrl_D_GoodsNumber.CtrlName).SetPadding(SetLabel_Width_ + 5, 0, 5, 0);
                    }
                }


                if (this.Ctrl_D_Price != null)
                {
                    // Same padding rule as the quantity field, applied to the price field.
                    if ((string)this.Ctrl_D_Price.Obj5 == "left")
                    {
                        ((EditText)this.Ctrl_D_Price.CtrlName).SetPadding(SetLabel_Width_ - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        ((EditText)this.Ctrl_D_Price.CtrlName).SetPadding(SetLabel_Width_ + 5, 0, 5, 0);
                    }
                }




                if (User_Privilege.IsPriceReadOnly && this.Ctrl_D_Price != null)
                {
                    ((EditText)(this.Ctrl_D_Price.CtrlName)).SetCursorVisible(false);
                    ((EditText)(this.Ctrl_D_Price.CtrlName)).InputType = Android.Text.InputTypes.Null;
                    // The price-read-only privilege locks the field the same way as the quantity
                    // field.
                    this.Ctrl_D_Price.IsReadOnly = true;
                }

                FentaRix.User_Dialog User_Dlg = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                User_Dlg.SetTitle("单据明细");

                User_Dlg.SetMessageView(View);

                User_Dlg.SetButton3("详细资料", delegate(object sendet, EventArgs et)
                {
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;

                    // Reads the SelectRow field when the button is pressed. By then the lookup
                    // later in this method has set it, or left it null when no goods matched.
                    if (SelectRow != null)
                    {
                        FentaRix.Struct_Class.CtrlMessage Ctrl = new FentaRix.Struct_Class.CtrlMessage();
                        Ctrl.Obj1 = SelectRow["GoodsID"];
                        Ctrl.Obj2 = SelectRow["GoodsName"];

                        object[] obj4 = { Ctrl.Obj2 };

                        // Opens the goods info view with the selected goods' ID and name. The name
                        // is also passed in the one-element array.
                        FentaRix.Global_Variables.FunctionSet.Start_Goods_Info_Web(this, BillName, Ctrl, obj4, M_CtrlList, CommonDataSource.User_NetID, FentaRix.Global_Variables.CommonVariable.System_IsPDA);

                    }
                    else
                    {
                        return;
                    }
                });

                User_Dlg.SetButton1("确定", new EventHandler(delegate
                {
                    // Writes the dialog's control values back into the detail row at the pressed
                    // position.
                    Update_D_DataTable(e.Position);
                }));
                User_Dlg.SetButton2("取消", delegate
                {
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                });
                // Not cancelable, so the dialog closes only through its buttons.
                User_Dlg.SetCancelable(false);
                User_Dlg.Show();

                // -1 is MATCH_PARENT for the width. The height is GetAndroid_Height's conversion
                // of 600.
                View.LayoutParameters.Width = -1;
                View.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(600);

                ////清空显示

                Clear_D_CtrlListText_Value(true, 2);
                // Values and UI are cleared with (true, 2) before the pressed row is loaded into
                // the controls.
                Clear_D_CtrlListText_UI(true, 2);

                /////选择商品

                DataTable GoodsDT = new DataTable();

                // Looks up the goods by the ID in the pressed row's D_GoodsID_ColumnName column.
                // BarCodeReturnValue is passed by ref.
                GoodsDT = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, FentaRix.Global_Variables.CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "", D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString(), "", ref BarCodeReturnValue, "", null);


                // Reset so a row from an earlier long press is never reused if this lookup finds
                // nothing.
                SelectRow = null;


                if (GoodsDT != null && GoodsDT.Rows.Count > 0)
                {
                    SelectRow = GoodsDT.Rows[0];
                }

                // The dialog is already shown at this point. Only an error message is added, and
                // the controls are not filled.
                if (SelectRow == null)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "商品信息没有选择,不能修改!", "");
                    return;
                }

                /////设置改变状态
                this.IsChange = true;


                /////显示选中的单据行
                Goto_D_DataTable_Set_CtrlListValue(GoodsRow);

                if (Bill_Check_Event != null)
                {
                    //调用子类的函数
                    Bill_Check_Event.Change_GoosDetail_CtrlIsEdit(this, BillName, ref D_CtrlList, SelectRow, GoodsRow);



                    // Runs after the subclass hook, so in "Release" state the stock and unit
                    // controls end up editable whatever the hook set.
                    if (FentaRix.Global_Variables.APP_State == "Release")
                    {
                        //发布时允许修改仓库和单位
                        try
                        {
                            if (this.Ctrl_D_Stock != null)
                            {
                                this.Ctrl_D_Stock.IsReadOnly = false;
                            }
                            if (this.Ctrl_D_UnitName != null)
                            {
                                this.Ctrl_D_UnitName.IsReadOnly = false;
                            }
                        }
                        catch
                        {
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "改变单据明细表发生异常", "\r\n详细说明:" + BillName, true);
            }
        }
        #endregion

        #region 进入查看上一次保存的单据数据

        /// <summary>
        /// 进入查看上一次保存的数据
        /// </summary>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Action_Look_PrevDatas()
        {
            // Any error is reported together with BillName.
            try
            {
                //////看是单据表中是否有相关的单据号

                object Result = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, FentaRix.ConnectionType.Base, "SELECT COUNT(*) FROM " + M_TableName_CE + " IN WHERE IN_ID<>0 AND IN_SaveBillTime IS NOT NULL", false, 60, false, true);

                // A null result or a zero count means no prompt is shown. A positive count offers
                // to open the cached bill.
                if (Result != null && Convert.ToInt32(Result) > 0)
                {
                    /////提示是否进入
                    FentaRix.User_Dialog User_Dlg = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    User_Dlg.SetTitle("查看上一次保存的单据数据");
                    User_Dlg.SetMessage("已经保存了一份上一次提交的单据数据,点击【否】取消查看,点击【是】确定要查看上一次提交的单据数据?");
                    // Choosing No does nothing further.
                    User_Dlg.SetButton2("否", (send, e) => { });
                    // Choosing Yes runs Look_PrevDatas. Since the dialog is not cancelable, one of
                    // these two buttons must be chosen.
                    User_Dlg.SetButton1("是", new EventHandler(Look_PrevDatas));
                    User_Dlg.SetCancelable(false);
                    User_Dlg.Show();
                }

            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "读取缓存文件中单据数据发生异常", "\r\n详细说明:" + BillName, true);
            }



        }
        #endregion
    }
}
