/*
 * Loads a bill-check screen's header row and detail rows from SQLite and shows them in a grid or
 * in two list adapters, then, for a new bill, fills in the bill number, date and creator. The
 * header's PRESET2 value replaces M_Main_ID before the detail query runs, and each detail table's
 * ROWNUM column is rebuilt as Int32. After a save, Bill_DataCommit_Fill clears the change flags,
 * hides the keyboard and rebuilds the detail controls. GoToSource_Click opens the source-selection
 * activity, and GroupClick2 toggles the detail panel. All of them share state through the fields
 * of the partial class.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;

#region XH_Bill

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        private void Fill_Main_DataTable()
        {
            try
            {
                //  1.载入各表数据
                M_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Selrenor_Android, "SELECT * FROM " + M_TableName_CE + " WHERE " + M_ID_ColumnName + " = " + M_Main_ID, true);
                // M_Main_ID is overwritten here with the header's PRESET2 value, and the detail
                // query below is built from that new value, so this line must run first. If the
                // header query returns no rows, Rows[0] throws and the outer catch reports the
                // error.
                M_Main_ID = M_DataTable.Rows[0]["PRESET2"].ToString();
                M_DataTable.Columns.Remove("PRESET2");
                // PDA_RowNum is appended as one more condition in the WHERE clause of the detail
                // query.
                D_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Selrenor_Android, "SELECT * FROM " + D_TableName_CE + " WHERE  " + D_M_ID_ColumnName + " = " + M_Main_ID + " AND " + Global_Variables.CommonVariable.PDA_RowNum, true);
                // Source rows are the detail rows of every bill whose type column equals
                // Bill_TypeID. They are found through nested IN subqueries on the detail and
                // header tables and then filtered by PDA_RowNum.
                D_DataTable_Source = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Selrenor_Android, "SELECT * FROM " + D_TableName_CE + " WHERE " + D_ID_ColumnName + " in (SELECT " + D_ID_ColumnName + " from " + D_TableName + " WHERE " + D_M_ID_ColumnName + " in ( SELECT " + M_ID_ColumnName + " FROM " + M_TableName + " WHERE " + Bill_TypeColumnName + " = '" + Bill_TypeID + "'))" + "  AND " + Global_Variables.CommonVariable.PDA_RowNum, true);

                //主
                try
                {
                    // A loaded column's type cannot simply be changed, so a temporary Int32 column
                    // is added, filled from ROWNUM, and then renamed to ROWNUM after the original
                    // is removed. This makes a value of 10 sort after 2 instead of before it. If
                    // this Add throws, the empty catch skips the whole conversion and ROWNUM keeps
                    // its loaded type.
                    D_DataTable.Columns.Add("PRESET2", Type.GetType("System.Int32"));
                    D_DataTable_Source.Columns.Add("PRESET2", Type.GetType("System.Int32"));

                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        // A ROWNUM that cannot be converted leaves that row's new column as
                        // DBNull, and the loop goes on.
                        try
                        {
                            D_DataTable.Rows[i]["PRESET2"] = Convert.ToInt32(D_DataTable.Rows[i]["ROWNUM"]);
                        }
                        catch
                        {

                        }
                    }
                    // The original column must be removed before the rename, because two columns
                    // cannot share the name ROWNUM.
                    D_DataTable.Columns.Remove("ROWNUM");
                    D_DataTable.Columns["PRESET2"].ColumnName = "ROWNUM";


                    for (int j = 0; j < D_DataTable_Source.Rows.Count; j++)
                    {
                        try
                        {
                            D_DataTable_Source.Rows[j]["PRESET2"] = Convert.ToInt32(D_DataTable_Source.Rows[j]["ROWNUM"]);
                        }
                        catch
                        {

                        }
                    }
                    D_DataTable_Source.Columns.Remove("ROWNUM");
                    D_DataTable_Source.Columns["PRESET2"].ColumnName = "ROWNUM";
                }
                catch
                {

                }


                //  2.启用主表镜像
                About_MainMirror(M_DataTable.Rows[0]);

                //   3.新单时处理
                if (M_Main_ID == "") //新单
                {
                    //	1.单号控件值
                    if (Ctrl_Bill_Number != null)
                    {
                        // A generated order number goes into both the visible text and ShowText,
                        // so the displayed value and the stored value start out the same.
                        Ctrl_Bill_Number.CtrlName.Text = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null, null, null, false, null, null, null, null, null);
                        Ctrl_Bill_Number.ShowText = Ctrl_Bill_Number.CtrlName.Text;
                        Ctrl_Bill_Number.CtrlName.Selected = true;
                    }
                    else
                    {
                        // With no dedicated bill-number control, the first header control is used.
                        // This assumes the bill number is the first header control.
                        CtrlMessage Ctrl_BillNo = M_CtrlList[0]; //目前只支持单号作为一表头第一个控件的情况
                        Ctrl_BillNo.CtrlName.Text = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null, null, null, false, null, null, null, null, null);
                        Ctrl_BillNo.ShowText = Ctrl_BillNo.CtrlName.Text;
                        Ctrl_BillNo.CtrlName.Selected = true;
                    }

                    //  2.制单日期
                    if (Ctrl_Bill_DateTime != null)
                    {
                        // The "D" format is the current culture's long date pattern, with no time
                        // part.
                        Ctrl_Bill_DateTime.ShowText = DateTime.Today.ToString("D");
                        Ctrl_Bill_DateTime.CtrlName.Text = DateTime.Today.ToString("D");
                    }
                    //  3.制单人
                    if (Ctrl_Bill_Creater != null)
                    {
                        Ctrl_Bill_Creater.ShowText = Global_Variables.CommonVariable.OpenName;
                        Ctrl_Bill_Creater.CtrlName.Text = Global_Variables.CommonVariable.OpenName;
                    }
                }
                else//老单
                {
                    // For a bill that already exists, these flags are cleared so that new-bill
                    // handling is skipped later.
                    IsNewBill = false;
                    IsCheck_IsPDA = false;
                }

                //4.网格/列表显示数据
                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                    GridView1_Old.Set_SourceDataTable(D_DataTable_Source, false, "", 0, 0, 0, "", "");
                    // The summary reads as row count / sum of the detail quantity column / sum of
                    // the header column named by PDA_ExplainColumn. For example, 3 rows with
                    // quantities 2, 5 and 1 give "3/8/…".
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "/" + GoodsSumValue(D_Qty_ColumnName, "D") + "/" + GoodsSumValue(M_SqlRow[FentaRix.Global_Variables.CommonVariable.PDA_ExplainColumn].ToString(), "M");
                }
                else
                {
                    // Both the adapter list and the view are cleared before refilling, so a second
                    // call does not duplicate rows. Each row is wrapped as an unchecked
                    // GridViewType that points at its DataRow.
                    NewAdapter.GoodsList.Clear();
                    GoodsListView.Clear();
                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        GridViewType Listinfo = new GridViewType();
                        Listinfo.SourceRow = D_DataTable.Rows[i];
                        Listinfo.CheckedValue = false;
                        NewAdapter.AddItem(Listinfo);
                    }
                    NewAdapter.NotifyDataSetChanged();
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "/" + GoodsSumValue(D_Qty_ColumnName, "D") + "/" + GoodsSumValue(M_SqlRow[FentaRix.Global_Variables.CommonVariable.PDA_ExplainColumn].ToString(), "M");
                    NewAdapter_Source.GoodsList.Clear();
                    GoodsListView_Source.Clear();
                    for (int j = 0; j < D_DataTable_Source.Rows.Count; j++)
                    {
                        GridViewType Listinfo = new GridViewType();
                        Listinfo.SourceRow = D_DataTable_Source.Rows[j];
                        Listinfo.CheckedValue = false;
                        NewAdapter_Source.AddItem(Listinfo);
                    }
                    NewAdapter_Source.NotifyDataSetChanged();
                }
                //4.验单自动默认验全破处理
                Update_UnCheckGridData();


                // The event hook runs last, after the data, display and unchecked-row handling are
                // all in place.
                if (Bill_Check_Event != null)
                {
                    Bill_Check_Event.Bill_TemporaryFill_Last(this, BillName, false);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above, such as a missing header row, is reported
                // together with the bill name instead of propagating.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "数据填充时发生错误", "订单:" + BillName, true);
            }
        }


        /// <summary>
        /// 整单数据保存后，重新载入改单据的所有数据
        /// </summary>
        private void Bill_DataCommit_Fill()
        {
            try
            {
                // Both flags are reset so that the freshly reloaded bill counts as unchanged and
                // detail-row switching is allowed again.
                IsChange = false;
                IsChangeGoodsRowIng = false;//切换商品行钥匙恢复

                //退出软键盘
                try
                {
                    // Failing to hide the soft keyboard is ignored, so the reload still goes on.
                    Android.Views.InputMethods.InputMethodManager IMM = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                    IMM.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                    IMM.Dispose();
                }
                catch
                {

                }

                //5.2整单
                Clear_D_CtrlListText_Value(false, 0);
                // Values and UI are cleared first, then the views are removed and D_CtrlList is
                // emptied before Fill_Ctrl_D rebuilds them. Without that clearing, the rebuild
                // would add controls next to the old ones.
                Clear_D_CtrlListText_UI(false, 0);

                try
                {
                    D_Layout.RemoveAllViews();
                }
                catch
                { }
                D_CtrlList.Clear();
                Fill_Ctrl_D(ref D_Layout, false);//无特殊
                if (SelectRow != null)
                {
                    // The selection is dropped so that no detail row stays selected after the
                    // reload.
                    SelectRow = null;
                }
            }
            catch (System.Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "整单保存后重新填充数据发生错误", "订单:" + BillName, true);
            }
        }


        private void GoToSource_Click(object sender, EventArgs e)
        {
            try
            {
                // Without add-new privilege, an error message is shown and no activity is started.
                if (!User_Privilege.IsBill_AddNew)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "您没有该权限！");
                    return;
                }

                Intent intent = new Intent(this, typeof(Check_SelectFrm_Activity));
                Bundle bundle = new Bundle();
                bundle.PutString("BillName", BillName);
                bundle.PutString("Bill_XMLID", Bill_XMLID);
                bundle.PutString("Bill_TypeColumnName", Bill_TypeColumnName);
                bundle.PutString("M_TableName", M_TableName);
                bundle.PutString("D_TableName", D_TableName);
                bundle.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
                bundle.PutString("M_ID_ColumnName", M_ID_ColumnName);
                bundle.PutString("M_ID_ColumnType", M_ID_ColumnType);
                bundle.PutString("M_BillNo_ColumnName", M_BillNo_ColumnName);
                bundle.PutString("D_ID_ColumnName", D_ID_ColumnName);
                bool IsBill = true;
                if (Bill_Check_Event != null)
                {
                    try
                    {
                        // The hook can change the bundle by ref and return false to cancel
                        // navigation. If it throws, the exception is swallowed and IsBill stays
                        // true, so navigation still happens.
                        IsBill = Bill_Check_Event.Goto_SourceBill(this, BillName, ref bundle);
                    }
                    catch
                    {
                    }
                }

                if (IsBill)
                {
                    intent.PutExtras(bundle);
                    // The result comes back to OnActivityResult with request code 2, which the
                    // handler must match.
                    StartActivityForResult(intent, 2);
                }

            }
            catch (System.Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "进入往原单引用失败", BillName ?? "", true);
            }
        }




        //---调整Group


        public void GroupClick2(object sender, EventArgs e)
        {

            // When GroupState2 is true, the detail panel is collapsed, barcode mode is checked,
            // and the goods view grows to a scaled height of 545. When it is false, the panel is
            // shown and the goods view shrinks to 450.
            if (GroupState2)
            {
                Check_Barcode.Checked = true;
                D_Btn_Group.SetImageResource(FentaRix.Resource.Drawable.Group1);
                D_Layout.Visibility = ViewStates.Gone;

                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(545);
                }
                else
                {
                    Goods_ListView.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(545);
                }
            }
            else
            {
                Check_Barcode.Checked = false;
                D_Btn_Group.SetImageResource(FentaRix.Resource.Drawable.Group2);
                D_Layout.Visibility = ViewStates.Visible;
                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(450);
                }
                else
                {
                    Goods_ListView.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(450);
                }

            }
            // The flag is flipped after the layout change, so each click alternates between the
            // two states.
            GroupState2 = !GroupState2;
        }
    }

    #endregion
}
