/*
 * Runs the goods-detail dialog, bill loading and reset for a bill-checking screen. Long-pressing a
 * goods row opens a modal dialog of detail controls filled from that row. Its confirm button looks
 * the goods record up and refills the detail controls, while the other two buttons clear or simply
 * close. ShowPendingPrompt runs a count query on the MES SQLite connection, and a positive count
 * offers to load the bill through LoadBillData2 or leave the activity. LoadBillData2 fills the
 * main, detail, source and size tables, trims and retypes columns, fills the header, then binds
 * the detail rows to grid views or list adapters. CommonVariable.System_IsDialogState is shared
 * between the long press and its dialog buttons to keep a second dialog from opening.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Android.Graphics;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

using XH_Bill;

using System.Runtime.CompilerServices;

using Mono.Data.Sqlite;


namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        #region     控件事件
        //2、商品资料ListView的点击事件---长按
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Goods_ListView_LongItemClick(object send, Android.Widget.AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // A long press while the flag is set is ignored. The flag is set here and cleared
                // only by the three dialog buttons below, so a second press cannot stack another
                // dialog on top.
                if (CommonVariable.System_IsDialogState == true) return;
                CommonVariable.System_IsDialogState = true;

                //1、隐藏键盘
                try
                {
                    // Keyboard hiding has its own empty catch, so a failure here never stops the
                    // dialog from being built.
                    InputMethodManager IMM;
                    IMM = (InputMethodManager)GetSystemService(LookupStrings.StringLookup.GetString(4752));
                    IMM.HideSoftInputFromWindow(Window.DecorView.WindowToken, 0);
                    IMM.Dispose();
                }
                catch { }


                //2、样式
                LinearLayout LinearLayout1 = new LinearLayout(this);
                // The vertical layout receives the detail controls from Fill_Ctrl_D and is wrapped
                // in a ScrollView, so a long list of fields can scroll inside the dialog.
                LinearLayout1.Orientation = Orientation.Vertical;

                //控件定义....
                Fill_Ctrl_D(ref LinearLayout1, true);
                //滚动条
                ScrollView ScrollView1 = new ScrollView(this);
                ScrollView1.AddView(LinearLayout1);


                //颜色、尺码
                if (SizeColor_Class.FZ_Type == 1)
                {
                    //不显示 【颜色】
                    if (Ctrl_D_Color != null)
                    {
                        // With FZ_Type 1 the colour field stays visible but cannot be typed in:
                        // its cursor is hidden, its input type is Null and its helper buttons are
                        // hidden. The size field's table, three parents up, is hidden.
                        Ctrl_D_Color.CtrlName.SetCursorVisible(false);
                        Ctrl_D_Color.CtrlName.InputType = Android.Text.InputTypes.Null;
                        Ctrl_D_Color.IsReadOnly = false;
                        if (Ctrl_D_Color.Ctrl_Button != null)
                        {
                            Ctrl_D_Color.Ctrl_Button.Visibility = ViewStates.Gone;
                        }
                        if (Ctrl_D_Color.Ctrl_Button_Del != null)
                        {
                            Ctrl_D_Color.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                        }
                        if (Ctrl_D_Color.Ctrl_Button_Enter != null)
                        {
                            Ctrl_D_Color.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                        }
                    }
                    //不显示 【尺码】
                    if (Ctrl_D_Size != null)
                    {
                        ((TableLayout)Ctrl_D_Size.CtrlName.Parent.Parent.Parent).Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    //【尺码】、【全码】不显示 【颜色】
                    try
                    {
                        // When the colour and size controls carry a matching pair of Obj5 values
                        // (in either order), the whole container four parents above the colour
                        // field is hidden. Otherwise the colour and size tables are hidden one by
                        // one. A null Ctrl_D_Color or a parent of another type throws in this
                        // condition, and the empty catch leaves the layout as built.
                        if ((String)Ctrl_D_Color.Obj5 == LookupStrings.StringLookup.GetString(1326) && Ctrl_D_Size.Obj5 == LookupStrings.StringLookup.GetString(3762)
                         || (String)Ctrl_D_Color.Obj5 == LookupStrings.StringLookup.GetString(3762) && (String)Ctrl_D_Size.Obj5 == LookupStrings.StringLookup.GetString(1326))
                        {
                            ((LinearLayout)(Ctrl_D_Color.CtrlName.Parent.Parent.Parent).Parent).Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            if (Ctrl_D_Color != null)
                            {
                                ((TableLayout)(Ctrl_D_Color.CtrlName.Parent.Parent.Parent)).Visibility = ViewStates.Gone;
                            }

                            //不显示 【尺码】
                            if (Ctrl_D_Size != null)
                            {
                                ((TableLayout)(Ctrl_D_Size.CtrlName.Parent.Parent.Parent)).Visibility = ViewStates.Gone;
                            }
                        }
                    }
                    catch
                    {
                    }
                }


                // The label width is widened by four text sizes before conversion and then used as
                // the left padding for the quantity and price inputs. For example, with
                // SetLabel_Width 100 and text size 20, the value passed to GetAndroid_Width is
                // 180.
                int w_LabelWidth = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);


                //数量 --> 不可编辑
                if (Ctrl_D_GoodsNumber != null)
                {
                    // Quantity is made read-only here whatever the privileges say, because the
                    // dialog is for viewing and confirming an existing row, not for editing its
                    // amount.
                    Ctrl_D_GoodsNumber.CtrlName.SetCursorVisible(false);
                    Ctrl_D_GoodsNumber.CtrlName.InputType = Android.Text.InputTypes.Null;
                    Ctrl_D_GoodsNumber.IsReadOnly = true;
                }
                if (actionButton != null)
                {
                    // The floating action button is hidden while this dialog is being prepared.
                    actionButton.Visibility = ViewStates.Gone;
                }
                // Only the cursor is hidden on the goods name, and its input type is left as it
                // was.
                Ctrl_D_GoodsName.CtrlName.SetCursorVisible(false);
                if (User_Privilege.IsNumberReadOnly == true && Ctrl_D_GoodsNumber != null)
                {
                    Ctrl_D_GoodsNumber.CtrlName.SetCursorVisible(false);
                    Ctrl_D_GoodsNumber.CtrlName.InputType = Android.Text.InputTypes.Null;
                    Ctrl_D_GoodsNumber.IsReadOnly = true;
                }

                //设置间距
                if (Ctrl_D_GoodsNumber != null)
                {
                    if ((String)Ctrl_D_GoodsNumber.Obj5 == LookupStrings.StringLookup.GetString(3762))
                    {
                        // Fields whose Obj5 matches this lookup value get 40 less left padding.
                        // With w_LabelWidth 300 the left padding is 265, against 305 for other
                        // fields.
                        Ctrl_D_GoodsNumber.CtrlName.SetPadding(w_LabelWidth - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        Ctrl_D_GoodsNumber.CtrlName.SetPadding(w_LabelWidth + 5, 0, 5, 0);
                    }
                }
                if (Ctrl_D_Price != null)
                {
                    if ((String)Ctrl_D_Price.Obj5 == LookupStrings.StringLookup.GetString(3762))
                    {
                        Ctrl_D_Price.CtrlName.SetPadding(w_LabelWidth - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        Ctrl_D_Price.CtrlName.SetPadding(w_LabelWidth + 5, 0, 5, 0);
                    }
                }

                // Price becomes read-only only for users whose privilege marks it so.
                if (User_Privilege.IsPriceReadOnly == true && Ctrl_D_Price != null)
                {
                    Ctrl_D_Price.CtrlName.SetCursorVisible(false);
                    Ctrl_D_Price.CtrlName.InputType = Android.Text.InputTypes.Null;
                    Ctrl_D_Price.IsReadOnly = true;
                }

                User_Dialog ad = new User_Dialog(this, Resource.Style.MyDialog);
                ad.SetTitle(LookupStrings.StringLookup.GetString(4780));
                ad.SetMessageView(ScrollView1);
                // Button3 clears both the detail values and their UI in mode (true, 2) before
                // closing and releasing the dialog flag.
                ad.SetButton3(LookupStrings.StringLookup.GetString(4792), (s, arg) =>
                {
                    Clear_D_CtrlListText_Value(true, 2);
                    Clear_D_CtrlListText_UI(true, 2);
                    ad.Dispose();
                    CommonVariable.System_IsDialogState = false;
                });
                ad.SetButton1(LookupStrings.StringLookup.GetString(1010), (s, arg) =>
                {
                    DataTable Privilege_DataTable = new DataTable();
                    // The goods record is looked up by the GoodsID of the long-pressed row in
                    // D_DataTable (e.Position indexes that table). Its first returned row becomes
                    // SelectRow.
                    Privilege_DataTable = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList,
                            CommonVariable.System_IsPDA, false,
                            D_GoodsID_ColumnName, LookupStrings.StringLookup.GetString(4808), D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString(), LookupStrings.StringLookup.GetString(4824), ref BarCodeReturnValue);
                    SelectRow = null;
                    if (Privilege_DataTable != null && Privilege_DataTable.Rows.Count > 0)
                    {
                        SelectRow = Privilege_DataTable.Rows[0];
                    }

                    if (SelectRow == null)
                    {
                        // When the lookup returns null or no rows, an error is shown and the
                        // handler returns without disposing the dialog or clearing the flag, so
                        // the dialog stays open.
                        FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.GetString(4830), "", "", true);
                        return;
                    }
                    // IsChange marks that an existing detail row is being edited. The detail
                    // controls are then refilled from the pressed row.
                    this.IsChange = true;
                    FillDetailControls(D_DataTable.Rows[e.Position]);

                    //调用：根据 选中记录的款号，来改变 当前款式的输入框的编辑状态
                    if (checkHandler != null)
                    {
                        // The check handler uses the looked-up goods row and the detail row to set
                        // which detail inputs stay editable.
                        checkHandler.Change_GoosDetail_CtrlIsEdit(this, BillName, ref D_CtrlList, SelectRow, D_DataTable.Rows[e.Position]);
                    }
                    ad.Dispose();
                    CommonVariable.System_IsDialogState = false;

                }); //在款号列表控件单击续单，弹出款式框（view2）中的【确定】按钮事件
                // Button2 closes the dialog without touching the detail controls.
                ad.SetButton2(LookupStrings.StringLookup.GetString(4800), (s, arg) =>
                {
                    ad.Dispose();
                    CommonVariable.System_IsDialogState = false;
                });
                // The dialog is not cancelable, so it can only be closed through one of the three
                // buttons, each of which resets the dialog flag on its way out.
                ad.SetCancelable(false);
                ad.Show();


                //11、窗口总大小（在dialog.Show(); 之后才可以）
                ScrollView1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                // LayoutParameters are only available once Show has attached the ScrollView, which
                // is why the size is set after Show. The width fills the dialog and the height is
                // 600 converted by GetAndroid_Height.
                ScrollView1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);


                //13、清空各单据拆分出来的Ctrl控件文本框,并填充
                Clear_D_CtrlListText_Value(true);
                // The detail inputs are cleared and then filled from the pressed row after the
                // dialog is shown, so the dialog opens holding that row's values.
                Clear_D_CtrlListText_UI(true);
                FillDetailControls(D_DataTable.Rows[e.Position]);
            }
            catch (Exception ex)
            {
                // Any exception while building the dialog is reported with the bill name appended.
                FunctionSet.MessgeError(this, ex, "", "单击指定的款式记录时（续单时），在预览控件弹出层发生了异常。", LookupStrings.StringLookup.GetString(14184) + BillName, true);
            }
        }

        //5（外部函数）、查询非检验状态下的单据，是否重复单据  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowPendingPrompt()
        {
            try
            {
                // The scalar query is built around M_TableName_CE. Its result is read as a count,
                // and a null or zero result shows nothing.
                Object w_Value_Change = FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.MES,
                                        LookupStrings.StringLookup.GetString(1420) + M_TableName_CE + LookupStrings.StringLookup.GetString(15640), false);

                // A result that is not numeric makes Convert.ToInt32 throw, and the catch below
                // reports it.
                if (w_Value_Change != null && Convert.ToInt32(w_Value_Change) > 0)
                {
                    //此单据已被录入系统，需要检验吗？
                    User_Dialog ad1 = new User_Dialog(this, Resource.Style.MyDialog);
                    ad1.SetTitle(LookupStrings.StringLookup.GetString(15678));
                    ad1.SetMessage(LookupStrings.StringLookup.GetString(15698));
                    ad1.SetButton2(LookupStrings.StringLookup.GetString(1572), (s1, e1) =>
                    {
                        // Declining disposes the prompt and finishes the activity.
                        ad1.Dispose(); Finish();
                    });
                    ad1.SetButton1(LookupStrings.StringLookup.GetString(1578), (s1, e1) =>
                    {
                        // Accepting loads the bill data before disposing the prompt.
                        LoadBillData2();
                        ad1.Dispose();
                    });
                    // The prompt cannot be dismissed without choosing one of the two answers.
                    ad1.SetCancelable(false);
                    ad1.Show();
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "查询可续单单据发生异常。", LookupStrings.StringLookup.GetString(14184) + BillName, true);
            }
        }

        //6（外部函数）、获取单据内容
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadBillData2()
        {
            try
            {
                // The main table is loaded first because its first row supplies M_Main_ID. An
                // empty result makes Rows[0] throw, and the outer catch then stops the rest of the
                // loading.
                M_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MES,
                                        LookupStrings.StringLookup.GetString(14394) + M_TableName_CE + LookupStrings.StringLookup.GetString(15640),
                                        true);

                M_Main_ID = M_DataTable.Rows[0][LookupStrings.StringLookup.GetString(2408)].ToString();
                try
                {
                    // The ID column is removed once its value has been read. The empty catch
                    // ignores a table that lacks that column.
                    M_DataTable.Columns.Remove(LookupStrings.StringLookup.GetString(2408));
                }
                catch { }
                // The detail and source queries both end with CommonVariable.PDA_RowNum appended
                // to the SQL text.
                D_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MES,
                                        LookupStrings.StringLookup.GetString(14394) + D_TableName_CE + LookupStrings.StringLookup.GetString(15754) + CommonVariable.PDA_RowNum,
                                        true);
                D_DataTable_Source = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MES,
                                        LookupStrings.StringLookup.GetString(14394) + D_TableName_CE + LookupStrings.StringLookup.GetString(15806) + CommonVariable.PDA_RowNum,
                                        true);
                // The size table and its source copy come from the same size table,
                // SizeTableName_CE, with different query tails.
                SizeColor_Privilege.GoodsSize_Table = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MES,
                                        LookupStrings.StringLookup.GetString(14394) + SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.GetString(15866),
                                        true);
                SizeColor_DataTable_Source = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MES,
                                        LookupStrings.StringLookup.GetString(14394) + SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.GetString(15900),
                                        true);

                // The ID column is stripped from each of the four tables separately, so a missing
                // column in one table does not stop removal from the others.
                try
                {
                    D_DataTable.Columns.Remove(LookupStrings.StringLookup.GetString(2408));
                }
                catch { }
                try
                {
                    D_DataTable_Source.Columns.Remove(LookupStrings.StringLookup.GetString(2408));
                }
                catch { }

                try
                {
                    SizeColor_Privilege.GoodsSize_Table.Columns.Remove(LookupStrings.StringLookup.GetString(2408));
                }
                catch
                {
                }
                try
                {
                    SizeColor_DataTable_Source.Columns.Remove(LookupStrings.StringLookup.GetString(2408));
                }
                catch
                {
                }

                try
                {
                    // Both extra size columns are removed inside one try, so if the first is
                    // missing the second is left in place.
                    SizeColor_Privilege.GoodsSize_Table.Columns.Remove(LookupStrings.StringLookup.GetString(15942));
                    SizeColor_Privilege.GoodsSize_Table.Columns.Remove(LookupStrings.StringLookup.GetString(15074));
                }
                catch { }
                try
                {
                    SizeColor_DataTable_Source.Columns.Remove(LookupStrings.StringLookup.GetString(15942));
                    SizeColor_DataTable_Source.Columns.Remove(LookupStrings.StringLookup.GetString(15074));
                }
                catch { }


                // This changes a detail column to Int32 in four steps: add a temporary Int32
                // column, copy each converted value into it, drop the original, and rename the
                // temporary column to the original name. A row holding "12" ends up as 12, while a
                // value that fails conversion is left as DBNull. A failure in any step, such as
                // the temporary column already existing, skips the rest of the change.
                try
                {
                    D_DataTable.Columns.Add(LookupStrings.StringLookup.GetString(15976), typeof(Int32));
                    D_DataTable_Source.Columns.Add(LookupStrings.StringLookup.GetString(15976), typeof(Int32));
                    for (Int32 i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        try { D_DataTable.Rows[i][LookupStrings.StringLookup.GetString(15976)] = Convert.ToInt32(D_DataTable.Rows[i][LookupStrings.StringLookup.GetString(15942)]); }
                        catch { }
                    }
                    D_DataTable.Columns.Remove(LookupStrings.StringLookup.GetString(15942));
                    D_DataTable.Columns[LookupStrings.StringLookup.GetString(15976)].ColumnName = LookupStrings.StringLookup.GetString(15942);
                    for (Int32 i = 0; i < D_DataTable_Source.Rows.Count; i++)
                    {
                        try { D_DataTable_Source.Rows[i][LookupStrings.StringLookup.GetString(15976)] = Convert.ToInt32(D_DataTable_Source.Rows[i][LookupStrings.StringLookup.GetString(15942)]); }
                        catch { }
                    }
                    D_DataTable_Source.Columns.Remove(LookupStrings.StringLookup.GetString(15942));
                    D_DataTable_Source.Columns[LookupStrings.StringLookup.GetString(15976)].ColumnName = LookupStrings.StringLookup.GetString(15942);
                }
                catch { }

                //17、先显示主表，再显示明细（有些自定义将“明细ID”的值，赋值给主表某字段）
                FillControls(M_DataTable.Rows[0]);

                //18、设置新开单单号与开单日期
                if (M_Main_ID == "")
                {
                    // An empty M_Main_ID means a new bill. It gets a generated number, written to
                    // Ctrl_Bill_Number or, when that control is null, to the first control in
                    // M_CtrlList. It also gets today's date in the lookup format and the opener's
                    // name as creator.
                    if (Ctrl_Bill_Number != null)
                    {
                        ((EditText)Ctrl_Bill_Number.CtrlName).Text = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE);
                        Ctrl_Bill_Number.ShowText = ((EditText)Ctrl_Bill_Number.CtrlName).Text;
                        ((EditText)Ctrl_Bill_Number.CtrlName).Selected = true;
                    }
                    else
                    {
                        CtrlMessage _Bill_Number = M_CtrlList[0];
                        ((EditText)_Bill_Number.CtrlName).Text = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE);
                        _Bill_Number.ShowText = ((EditText)_Bill_Number.CtrlName).Text;
                        ((EditText)_Bill_Number.CtrlName).Selected = true;
                    }
                    if (Ctrl_Bill_DateTime != null)
                    {
                        Ctrl_Bill_DateTime.ShowText = System.DateTime.Today.ToString(LookupStrings.StringLookup.GetString(5924));
                        ((EditText)Ctrl_Bill_DateTime.CtrlName).Text = System.DateTime.Today.ToString(LookupStrings.StringLookup.GetString(5924));
                    }
                    if (Ctrl_Bill_Creater != null)
                    {
                        Ctrl_Bill_Creater.ShowText = CommonVariable.OpenName;
                        ((EditText)Ctrl_Bill_Creater.CtrlName).Text = CommonVariable.OpenName;
                    }
                }
                else
                {
                    // A non-empty ID marks an existing bill, and both the new-bill and PDA-check
                    // flags are turned off.
                    this.IsNewBill = false;
                    IsCheck_IsPDA = false;
                }

                //22 明细表数据填充
                if (CommonVariable.Is_DataGridView == true)
                {
                    //加载详细
                    GridView1.Set_SourceDataTable(this.D_DataTable, false);
                    // In grid mode the detail table and the source table are bound to two separate
                    // grids.
                    GridView1_Old.Set_SourceDataTable(this.D_DataTable_Source, false);

                    // The summary reads as the row count followed by three sums, each separated by
                    // the same lookup string. The second sum's column name comes from M_SqlRow.
                    GoodsNumTextView.Text = D_DataTable.Rows.Count + LookupStrings.StringLookup.GetString(2514) + GoodsSumValue(D_Qty_ColumnName, LookupStrings.StringLookup.GetString(16014)) + LookupStrings.StringLookup.GetString(2514) + GoodsSumValue(M_SqlRow[LookupStrings.StringLookup.GetString(552)].ToString(), LookupStrings.StringLookup.GetString(16024)) + LookupStrings.StringLookup.GetString(2514) + GoodsSumValue(LookupStrings.StringLookup.GetString(15074), LookupStrings.StringLookup.GetString(16034));
                }
                else
                {
                    //1、绑定ListView 、详细
                    this.NewAdapter.GoodsList.Clear();
                    // In list mode both the adapter list and the ListView are emptied before one
                    // unchecked GridViewType per detail row is added, so a reload does not
                    // duplicate rows.
                    GoodsListView.Clear();
                    for (Int32 i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        GridViewType tempTextRow = new GridViewType();
                        tempTextRow.SourceRow = D_DataTable.Rows[i];
                        tempTextRow.CheckedValue = false;

                        this.NewAdapter.AddItem(tempTextRow);
                    }
                    // NotifyDataSetChanged is called once after all rows are added, so the list
                    // redraws a single time.
                    this.NewAdapter.NotifyDataSetChanged();//刷新Adapter，填充数据。
                    GoodsNumTextView.Text = D_DataTable.Rows.Count + LookupStrings.StringLookup.GetString(2514) + GoodsSumValue(D_Qty_ColumnName, LookupStrings.StringLookup.GetString(16014)) + LookupStrings.StringLookup.GetString(2514) + GoodsSumValue(M_SqlRow[LookupStrings.StringLookup.GetString(552)].ToString(), LookupStrings.StringLookup.GetString(16024)) + LookupStrings.StringLookup.GetString(2514) + GoodsSumValue(LookupStrings.StringLookup.GetString(15074), LookupStrings.StringLookup.GetString(16034));

                    // The source table feeds its own adapter and ListView in the same way, but no
                    // summary line is written for it.
                    this.NewAdapter_Source.GoodsList.Clear();
                    GoodsListView_Source.Clear();
                    for (Int32 i = 0; i < D_DataTable_Source.Rows.Count; i++)
                    {
                        GridViewType tempTextRow = new GridViewType();
                        tempTextRow.SourceRow = D_DataTable_Source.Rows[i];
                        tempTextRow.CheckedValue = false;

                        this.NewAdapter_Source.AddItem(tempTextRow);
                    }
                    this.NewAdapter_Source.NotifyDataSetChanged();//刷新Adapter，填充数据。
                }

                //23、调用产品类公式
                if (checkHandler != null)
                {
                    // The check handler's closing hook runs last, after the header, details and
                    // summary are all in place.
                    checkHandler.Bill_TemporaryFill_Last(this, BillName, false);
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "系统查询单据（颜色、尺码）资料时发生异常。", LookupStrings.StringLookup.GetString(14184) + BillName, true);
            }
        }

        //8（外部函数）、快捷菜单：清空资料
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetBill()
        {
            try
            {
                //隐藏键盘
                try
                {
                    InputMethodManager IMM;
                    // The keyboard is hidden first, and its failure is ignored as in the
                    // long-press handler.
                    IMM = (InputMethodManager)GetSystemService(LookupStrings.StringLookup.GetString(4752));
                    IMM.HideSoftInputFromWindow(Window.DecorView.WindowToken, 0);
                    IMM.Dispose();
                }
                catch { }
                // IsChange is set back to false so the next entry is treated as a new row rather
                // than an edit of the row opened by the long press.
                this.IsChange = false;
                Clear_D_CtrlListText_Value(false);
                Clear_D_CtrlListText_UI(false);
                //重新加载款式详细
                try
                {
                    // The detail container is emptied and D_CtrlList cleared before Fill_Ctrl_D
                    // rebuilds the controls into the same container.
                    detailContainer.RemoveAllViews();
                }
                catch { }
                D_CtrlList.Clear();
                Fill_Ctrl_D(ref detailContainer, false);
                // The barcode checkbox is unchecked and any goods row kept from the last lookup is
                // dropped.
                Check_Barcode.Checked = false;
                if (SelectRow != null)
                {
                    SelectRow = null;
                }
            }
            catch (Exception e)
            {
                // A failure during the reset is reported with the bill name appended.
                FunctionSet.MessgeError(this, e, "", "系统清空输入资料发生异常。", LookupStrings.StringLookup.GetString(14184) + BillName, true);
            }
        }
        #endregion
    }
}
