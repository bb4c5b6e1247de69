using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of Bill_Assemble_Activity that its halves call under names no file declares (helper p004h).
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>单据扩展接口 as the halves .23/.29/.30/.31/MyClass2 name it (Edit_Bill2, the IBill2_Activity hook).</summary>
        private IBill2_Activity IBase { get { return Edit_Bill2; } }
        private IBill2_Activity UserClass { get { return Edit_Bill2; } }
        private IBill2_Activity Cursor_Handler { get { return Edit_Bill2; } }
        private IBill2_Activity CursorJump { get { return Edit_Bill2; } }
        private IBill2_Activity Bill_FillExtend { get { return Edit_Bill2; } }

        /// <summary>表头 layout that Fill_Ctrl_M fills (Resource.Id.BillCheck_M_Layout, kept in layout_1).</summary>
        private LinearLayout LnrLay_Body { get { return layout_1; } }

        /// <summary>数量 control of the detail (Ctrl_D_GoodsNumber) as .12 names it.</summary>
        private CtrlMessage Ctrl_GoodsNumber { get { return Ctrl_D_GoodsNumber; } }

        /// <summary>Second detail table (票号 tab, D_DataTable2): the first detail table's name with "_2", as .14 builds it.</summary>
        protected string D_TableName2_CE { get { return D_TableName_CE + "_2"; } }

        /// <summary>Upload flags of the save (.10): the header and detail identity flags (IgInsertOnly, read in .8),
        /// passed where Bill_Check_Activity passes M_Identity and D_Identity.</summary>
        private bool IsAllUpdate { get { return G0GGf2xjEU; } }
        private bool IsDetailsMust { get { return woFGMOoal8; } }

        /// <summary>Set while a bill is being uploaded (.10 clears it when the upload is handed over).</summary>
        private bool IsUpDataIng = false;

        /// <summary>折扣 may be chosen (.12): the 类别 select button is enabled only then.</summary>
        private bool Is_Discount = true;

        /// <summary>Progress labels of the local save (.10): "n/total" of the first and second detail table. The save
        /// screen has no such labels; they stay unattached views until a layout gives them a place.</summary>
        private TextView _Detailed1_Title_lable, _Detailed2_Title_lable;
        private TextView Detailed1_Title_lable { get { return _Detailed1_Title_lable ?? (_Detailed1_Title_lable = new TextView(this)); } }
        private TextView Detailed2_Title_lable { get { return _Detailed2_Title_lable ?? (_Detailed2_Title_lable = new TextView(this)); } }

        /// <summary>已录数量 label of the scanned goods (.30). Null: the Assemble layout has none, so .30 skips it.</summary>
        private TextView Text_Goods_Qty = null;

        /// <summary>The row the SelectText_chick/del/HideKeyboard handlers (.29) act on: the focused header field.</summary>
        private EditText N_Edit { get { return (ComBox_CtrlIndex >= 0 && ComBox_CtrlIndex < M_CtrlList.Count) ? M_CtrlList[ComBox_CtrlIndex].CtrlName as EditText : null; } }
        private CtrlMessage NewCtrl { get { return (ComBox_CtrlIndex >= 0 && ComBox_CtrlIndex < M_CtrlList.Count) ? M_CtrlList[ComBox_CtrlIndex] : null; } }
        private TextView N_Lab { get { return N_Edit; } }

        /// <summary>删除 button of a header row (.9): clears that field; its Tag is the index in M_CtrlList.</summary>
        private void Btn_DelCtrlClick(object sender, EventArgs e)
        {
            try
            {
                CtrlMessage ctrl = M_CtrlList[Convert.ToInt16(((View)sender).Tag)];
                ctrl.CtrlName.Text = "";
                ctrl.ShowText = "";
                ctrl.ReturnID = "";
            }
            catch { }
        }

        /// <summary>回车 button of a 标题栏 header row (.9): the same as Enter in its field.</summary>
        private void Btn_EnterClick(object sender, EventArgs e)
        {
            try
            {
                SelectText_KeyUpEvent(M_CtrlList[Convert.ToInt16(((View)sender).Tag)].CtrlName, null);
            }
            catch { }
        }

        /// <summary>Focus on a header field (.9): it becomes the current control (ComBox_CtrlIndex).</summary>
        private void mEdit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                ComBox_CtrlIndex = Convert.ToInt16(((View)sender).Tag);
            }
        }

        /// <summary>Tap on a header label (.9): puts the focus into that row's field.</summary>
        private void Btn_labelClick(object sender, EventArgs e)
        {
            try
            {
                M_CtrlList[Convert.ToInt16(((View)sender).Tag)].CtrlName.RequestFocus();
            }
            catch { }
        }

        /// <summary>自动数量 (.6): after a line is shown again, the focus goes to the detail control at Index.</summary>
        private void SetCtrlListFocus(int Index)
        {
            if (Index >= 0 && Index < D_CtrlList.Count && D_CtrlList[Index].CtrlName != null)
            {
                D_CtrlList[Index].CtrlName.RequestFocus();
            }
        }

        /// <summary>Shows the header controls' values again (.6); ColumnType "" means all of them.</summary>
        private void Refresh_Ctrl_M(ref List<CtrlMessage> CtrlList, string ColumnType)
        {
            foreach (CtrlMessage ctrl in CtrlList)
            {
                if ((ColumnType == "" || ctrl.ColumnType == ColumnType) && ctrl.CtrlName != null)
                {
                    ctrl.CtrlName.Text = ctrl.ShowText;
                }
            }
        }

        /// <summary>The detail grid's column list changed (.cs): kept in the setup row the grid's columns are read from.</summary>
        private void GridView1_Columns_Changged(object sender, EventArgs e)
        {
            try
            {
                string ShowColumnString = GridView1.Def_Set_String;
                if (ShowColumnString == "")
                {
                    return;
                }
                D_SqlRow["ExtensionDisplay_NoneUserTable"] = ShowColumnString;
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName, true);
            }
        }

        /// <summary>Row tap on the grids (.cs). As in Bill_Check_Activity, the first grid's tap is handled by
        /// Goods_ListView_ItemClick, added after it; the second grid's rows are edited by long tap only.</summary>
        private void GridView1_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        private void GridView2_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>Mssql服务器无法连接 (.cs): the screen cannot work, so it closes.</summary>
        private void Dialog_Error_Ok(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>Shows the loaded header row in the header fields (LandeRio halves), as tcvQRsjkEj does.</summary>
        private void DataRowToClass(DataRow row)
        {
            DefaultToEditText(row);
        }

        private void FillForm_ViewData(DataRow row)
        {
            DefaultToEditText(row);
        }

        /// <summary>The edit box of a control and the input method manager (.12), to move the focus there and open the
        /// soft keyboard.</summary>
        private void Get_Edits(TextView Ctrl, out EditText Edit, out Android.Views.InputMethods.InputMethodManager inputMethodManager)
        {
            Edit = (EditText)Ctrl;
            inputMethodManager = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
        }

        /// <summary>Shows the filled detail controls' values (MyClass2, outside quick scan) on the UI thread.</summary>
        private void FormData(Context context)
        {
            ((Activity)context).RunOnUiThread(() => Refresh_Ctrl_M(ref D_CtrlList, ""));
        }

        /// <summary>After a line was added (.15): both detail grids and the totals are shown again.</summary>
        private void _w_UpDataTv_Connet()
        {
            try
            {
                GridView1.Set_SourceDataTable(D_DataTable, false, "");
                if (D_DataTable2 != null)
                {
                    GridView2.Set_SourceDataTable(D_DataTable2, false, "");
                }
                SumValue();
            }
            catch { }
        }

        /// <summary>电脑端保存 (.29 PC_Save_Thread): the bill goes to the server by Save_Change_Online, which writes the
        /// screen's header and detail tables (the ones PC_Save_Thread is given).</summary>
        private void PC_Save_Thread_Action(DataTable DTable, DataTable DTable2, bool Is_BillNo, string NewNO)
        {
            Save_Change_Online(this);
        }

        /// <summary>蓝牙打印 of a saved bill (Extend, after the confirm): the bill's header and lines read from the local
        /// tables with the screen's queries, as Show_Bluetooth_Print_Dialog does on a PDA, then printed.</summary>
        private void Bluetooth_Print_Bill(Context context, string PrintID)
        {
            try
            {
                string M_SQL = M_SqlRow["SqlString"].ToString();
                string D_Sql = D_SqlRow["SqlString"].ToString();
                if (string.IsNullOrWhiteSpace(M_SQL)) M_SQL = "Select * From " + M_TableName_CE + " Where ";
                if (string.IsNullOrWhiteSpace(D_Sql)) D_Sql = "Select * From " + D_TableName_CE + " Where ";
                DataTable MDt = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Production, M_SQL + M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType), false, "", 60, false, true);
                DataTable DDt = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Production, D_Sql + D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType), false, "", 60, false, true);
                Global_Variables.FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, MDt, DDt, D_GoodsID_ColumnName, "");
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(context, ex, "", "", BillName ?? "", true);
            }
        }

        /// <summary>取消 of a prompt (.5): the dialog closes itself; nothing else is done.</summary>
        private void Button_OnClick(object sender, EventArgs e)
        {
        }

        /// <summary>"是否设置单据信息?" confirmed (.5): opens the right-hand settings menu of the bill.</summary>
        private void UserDialogOnClick(object sender, EventArgs e)
        {
            cyUGPZVuWH.AnimatedRightOpened = true;
        }

        /// <summary>确认 of the device-mode notice (.5, PDA模式提示 / 普通模式提示): the notice only informs; the dialog closes.</summary>
        private void DeviceMode_OnClick(object sender, EventArgs e)
        {
        }

        /// <summary>"新建单据异常退出，是否恢复" (.cs): 取消 leaves the backup where it is; 恢复 shows its lines again.</summary>
        private void Dialog_Open_Recovery_Cancel(object sender, EventArgs e)
        {
        }

        private void Dialog_Open_Recovery_Set(object sender, EventArgs e)
        {
            Restore_BackUp_Rows("select * from [" + D_TableName_CE + "] where IsModify=0 and TranType=36", null);
        }

        /// <summary>"打开单据异常退出，是否恢复" (.cs): as above for the backup of a changed bill of this device.</summary>
        private void Dialog_Open_Change_Cancel(object sender, EventArgs e)
        {
        }

        private void Dialog_Open_Change_Set(object sender, EventArgs e)
        {
            Restore_BackUp_Rows("select * from [" + D_TableName_CE + "] where IsModify=1 and TranType=36",
                Global_Variables.CommonVariable.System_IsPDA ? "-9" : Global_Variables.Struct_Devices_Message.Devices_SqlID);
        }

        /// <summary>The backup lines (local bill store) go into the detail table and grid; EmpID, when given, keeps only
        /// the rows of that owner (f_EmpID), the same rows the start-up count saw.</summary>
        private void Restore_BackUp_Rows(string SelectSql, string EmpID)
        {
            try
            {
                DataTable BackUp = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Android_User_Bill, SelectSql, true, "", 60, false, true);
                if (BackUp == null)
                {
                    return;
                }
                foreach (DataRow row in BackUp.Rows)
                {
                    if (EmpID != null && BackUp.Columns.Contains("f_EmpID") && row["f_EmpID"].ToString() != EmpID)
                    {
                        continue;
                    }
                    DataRow NewRow = D_DataTable.NewRow();
                    foreach (DataColumn dc in BackUp.Columns)
                    {
                        if (D_DataTable.Columns.Contains(dc.ColumnName))
                        {
                            NewRow[dc.ColumnName] = row[dc];
                        }
                    }
                    D_DataTable.Rows.Add(NewRow);
                }
                GridView1.Set_SourceDataTable(D_DataTable, false, "");
                SumValue();
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "导入临时表时，出错", true);
            }
        }
    }
}
