using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of Bill_Assemble_Activity under the names its files use for them. Where Bill_Assemble_Activity.cs
    // declares the same view under a plain name (same layout id, same use), the name refers to that field (a
    // ref-returning property, so that ref arguments and assignments reach it) or forwards to the step that does the
    // same; the others are the screen's state, the handlers of its header rows, dialogs and right menu, and its save,
    // print and backup steps.
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 单据扩展接口 (the hook object kept in Edit_Bill2, set in OnCreate when the subclass implements IBill2_Activity)
        /// </summary>
        private IBill2_Activity User_Change { get { return Edit_Bill2; } }

        /// <summary>侧滑容器 (Resource.Id.BillContainer)</summary>
        private ref BillContainer Slide_Container => ref Bill_Container;
        /// <summary>右 设置菜单 (Resource.Id.Bill_Right_Set)</summary>
        private ref LinearLayout Right_Set_Layout => ref Right_Menu_Layout;
        /// <summary>单据标题 (Resource.Id.BillCheck_Title_TextView)</summary>
        private ref TextView Bill_Title => ref Title_TextView;
        /// <summary>选择商品 分组按钮 (Resource.Id.BillCheck_D_Btn)</summary>
        private ref ImageButton Btn_Group => ref btnBarcode;

        /// <summary>序列号 controls of the detail (null unless the bill's layout has serial-number fields)</summary>
        protected Struct_Class.CtrlMessage Ctrl_D_SeriesNo, Ctrl_D_SeriesNo_ProductDate, Ctrl_D_SeriesNo_ValidDate;
        /// <summary>页签名称 (OnCreate_Before may rename the two tabs)</summary>
        private string Tab_Two_Text = "";
        private string Tab_Three_Text = "";
        /// <summary>左侧菜单 (XML menu)</summary>
        private DataSet Left_Menu_DataSet;
        /// <summary>当前扫描的条码</summary>
        private string Scan_BarCode = "";
        /// <summary>条码查询字段 and the scan-mode flags of the settings menu</summary>
        private string Scan_ColumnName = "";
        private bool Is_Scan_Column = false;
        private bool Is_BarCode_Rule = false;
        /// <summary>价格计算进行中 (stops the recursive call)</summary>
        private bool IsEditGoodsRow = false;
        /// <summary>下拉文本变化 hook flag (ComBoxText_Change)</summary>
        private bool IsChangeState = false;
        /// <summary>单头/单身 "IgInsertOnly" settings</summary>
        protected bool M_IsIdentity = false;
        protected bool D_IsIdentity = false;
        /// <summary>保存进行中</summary>
        private bool IsSaveCancelRun = false;
        /// <summary>单身/单头 关联字段 lists and the upper-cased detail columns from them</summary>
        private string Relation_Column_List = "";
        private string Relation_Column_List_M = "";
        private List<string> Relation_Column_Upper = new List<string>();
        /// <summary>单据状态字段 (M_SqlRow "UId_Columns")</summary>
        private string Bill_State_Column = "";
        /// <summary>账存库存 label</summary>
        private TextView Lab_StockNum;
        /// <summary>单身 下拉/文本按钮 选择按钮 (set while building the detail controls)</summary>
        private Button Btn_WareHouse_Select;
        private Button Btn_ClassType_Select;
        /// <summary>单身控件区 (moved between the two detail tabs): the layout OnCreate finds as layout_2 (Bill_Check_Tabs_LayOut1)</summary>
        private ref LinearLayout Main_Panel_D => ref layout_2;
        /// <summary>Reference view whose margins are subtracted from the control widths</summary>
        private View Margin_Ref_View;
        /// <summary>圆整方式 value shown in the settings</summary>
        private string TheRound2_TypeValue = "";


        /// <summary>显示等待框 (等待：正在处理单据数据……) while the saved bill is checked and printed.</summary>
        private void Show_progressDialog()
        {
            UShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog, GetString(FentaRix.Resource.String.Function_Wait), GetString(FentaRix.Resource.String.System_Message_10));
            UShowDialog.IsShowBtn = false;
            UShowDialog.Show();
        }

        /// <summary>关闭等待框 (Dismiss_UShowDialog_Safe)</summary>
        private void Close_progressDialog()
        {
            Dismiss_UShowDialog_Safe();
        }

        private void CloseLoadDialog()
        {
            Dismiss_UShowDialog_Safe();
        }


        /// <summary>查询功能取消功能: cancelling the goods query drops the selected row and the loaded tables
        /// (as the colour/size bill screen does).</summary>
        private void Goods_SelectMessageCancel(params object[] sender)
        {
            try
            {
                this.SelectRow = null;
                if (Goods_Select_DataSet != null)
                {
                    Goods_Select_DataSet.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "XH_Function_Class", this.BillName ?? "", true);
            }
        }

        /// <summary>标题栏 左/右 buttons: open or close the left / right menu (BillMenu_IsOpened / RightBillMenu_IsOpened).</summary>
        private void BillCheck_BtnLeft_Onclick(object sender, System.EventArgs e)
        {
            BillMenu_IsOpened(sender, e);
        }

        private void BillCheck_BtnRight_Onclick(object sender, System.EventArgs e)
        {
            RightBillMenu_IsOpened(sender, e);
        }


        /// <summary>轨迹条码 check box (Check_Barcode_Track).</summary>
        private void Check_Barcode_Click(object sender, System.EventArgs e)
        {
            Check_Barcode_Track(sender, e);
        }

        /// <summary>查询单据 button: opens the bill query (Imagebtn_BillSelect_Click, BillSelect_Activity).</summary>
        private void Bill_Btn_Select_Click(object sender, System.EventArgs e)
        {
            Imagebtn_BillSelect_Click(sender, e);
        }

        /// <summary>新单 button (btn_Main_Bill_Add_Click).</summary>
        private void Bill_Btn_New_Click(object sender, System.EventArgs e)
        {
            btn_Main_Bill_Add_Click(sender, e);
        }

        /// <summary>
        /// Hidden-string accessor by key ("Sys_…", Bill_Assemble_Activity.SaveAndGoodsList.cs): the key names an entry of
        /// the app's hidden string table, which is not in the project; it reads the marker of that key.
        /// </summary>
        private static string GetStringByXID(string xid) => HiddenStrings.HiddenStringTable.Get(xid);

        /// <summary>单据扩展接口 as Bill_Assemble_Activity.Save_Bill.cs names it (Edit_Bill2, the IBill2_Activity hook).</summary>
        private IBill2_Activity ClassActivity { get { return Edit_Bill2; } }

        /// <summary>
        /// Loads a detail line into the entry fields for editing (Bill_Assemble_Activity.SaveAndGoodsList.cs, after the
        /// line's goods were looked up into SelectRow): the step Fill_D_Ctrl (Bill_Assemble_Activity.Fill_D_Ctrl.cs)
        /// does, which fills each detail field from the line and nothing else calls.
        /// </summary>
        private void ChangeDetailToEdit_Fill(DataRow row)
        {
            Fill_D_Ctrl(row);
        }

        // Quantity-total row and multi-entry barcode state of Fill_Ctrl_D (Bill_Assemble_Activity.Fill_Ctrl_D.cs).
        /// <summary>数量统计 row: its text box and its two buttons.</summary>
        protected EditText N_Edit_Number;
        protected Button btn_Number, Btn_Number_Select;
        /// <summary>多条录入 (per-bill login setting "1") and the single/multi entry hints read from CtrlDMaxHint.</summary>
        private bool _isCanMul = false;
        private string _CtrlDMinHint = "", _CtrlDMaxHint = "";
        /// <summary>Text put before the multi-entry hint of the barcode box.</summary>
        private string CtrlHintText = "";
        /// <summary>Line under the barcode box that shows the multi-entry hint (no view of the layout is bound to it).</summary>
        private TextView tvMultiInputHint;

        /// <summary>
        /// Columns of a detail settings row that the goods match of Bill_Assemble_Activity.GoodsList_Updata2.cs reads by
        /// .Name: the detail column the field fills, the "find goods by this field" flag and the tolerance.
        /// No other file names these columns; each name is its own.
        /// </summary>
        private static class d_columnname { public const string Name = "d_columnname"; }
        private static class d_findgoodsbool { public const string Name = "d_findgoodsbool"; }
        private static class m_surplus { public const string Name = "m_surplus"; }
        private static class h_formula { public const string Name = "h_formula"; }
        private static class h_name { public const string Name = "h_name"; }

        /// <summary>
        /// One detail field being built by Fill_Ctrl_D (Bill_Assemble_Activity.Fill_Ctrl_D.cs): the holder of its
        /// CtrlMessage, as Bill_Activity's nested CtrlList_D is for the same method there.
        /// </summary>
        protected class NewControl
        {
            public CtrlMessage NewCtrl;
        }

        /// <summary>
        /// Handlers of the pick-list dialog that a text field opens (Bill_Assemble_Activity.ComBox_OnClick.cs): the
        /// dialog's button and its list. As in the serial-number copy of the same dialog
        /// (006 Bill_SN_Activity.ComBox_OnClick.cs), picking a row puts its text into the field and closes the
        /// dialog; the button changes nothing on screen. The field and the dialog are handed over when
        /// the dialog is built.
        /// </summary>
        private class MyOnClick
        {
            public CtrlMessage Ctrl;
            public User_Dialog Dialog;

            public void all_OnClick(object sender, EventArgs e)
            {
            }

            public void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    ComboxItemAdapter adapter = ((ListView)sender).Adapter as ComboxItemAdapter;
                    if (adapter == null || Ctrl == null)
                        return;
                    ((EditText)Ctrl.CtrlName).Text = adapter.ListItem[e.Position].ItemText;
                    if (Dialog != null)
                        Dialog.Dismiss();
                }
                catch
                {
                }
            }
        }

        /// <summary>Shows the loaded header row in the header fields (Bill_Assemble_Activity.FieldsAndTemporarySave.cs): DefaultToEditText,
        /// the screen's bridge from a data row to the fields, which nothing else calls.</summary>
        private void Fill_M_Ctrl(DataRow row)
        {
            DefaultToEditText(row);
        }

        /// <summary>The first button of the quantity-total row (Bill_Assemble_Activity.Fill_Ctrl_D.cs). The bill screen's copy of
        /// the same row (Bill_Activity.Fill_Ctrl_D.cs, 完成核对 / 选择产品) gives both its buttons empty handlers; the total
        /// itself is read-only (InputTypes.Null), so there is nothing for a tap to change.</summary>
        private void btn_Number_Click(object sender, EventArgs e)
        {
        }

        /// <summary>The second button of the quantity-total row: as the first.</summary>
        private void Btn_Number_Select_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Buttons of the date dialog that ComBox_OnClick (Bill_Assemble_Activity.ComBox_OnClick.cs) opens for a date field: 确认
        /// writes the picked date into the field, "<<" clears it, 取消 leaves it. The field is the one that was tapped
        /// (it has the focus); the picker is the dialog's. Dates are written as this screen writes its date defaults
        /// (XH_Date.DateFormatString.YMD). The dialog closes itself after the button.
        /// </summary>
        private void DatePickerOnClick(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
            EditText field = CurrentFocus as EditText;
            Button button = sender as Button;
            if (field == null || button == null)
                return;
            if (button.Text == "<<")
            {
                field.Text = "";
            }
            else if (button.Text == "确认")
            {
                DatePicker picker = FindInDialog<DatePicker>(button.RootView);
                if (picker != null)
                    field.Text = picker.DateTime.ToString(XH_Date.DateFormatString.YMD);
            }
        }

        /// <summary>
        /// Buttons of the time dialog (Bill_Assemble_Activity.ComBox_OnClick.cs): 确认 writes the picked time into the tapped field,
        /// 缺省 (default) writes the current time, as a new time field gets it (DateTime.Now when empty). Hours and
        /// minutes as 24-hour "HH:mm", the picker's own view.
        /// </summary>
        private void TimePickerOnClick(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
            EditText field = CurrentFocus as EditText;
            Button button = sender as Button;
            if (field == null || button == null)
                return;
            if (button.Text == "缺省")
            {
                field.Text = DateTime.Now.ToString("HH:mm");
            }
            else if (button.Text == "确认")
            {
                TimePicker picker = FindInDialog<TimePicker>(button.RootView);
                if (picker != null)
                    field.Text = ((int)picker.CurrentHour).ToString("00") + ":" + ((int)picker.CurrentMinute).ToString("00");
            }
        }

        /// <summary>The first view of the given kind under a dialog's root view.</summary>
        private static T FindInDialog<T>(View view) where T : View
        {
            if (view is T found)
                return found;
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    T inner = FindInDialog<T>(group.GetChildAt(i));
                    if (inner != null)
                        return inner;
                }
            }
            return null;
        }

        /// <summary>单据扩展接口 as the halves .Fill_D_Ctrl/.LongDelAndPCSave/.HandlerBuilders/.Show_RefreshCtrl/.ControlAssemble name it (Edit_Bill2, the IBill2_Activity hook).</summary>
        private IBill2_Activity IBase { get { return Edit_Bill2; } }
        private IBill2_Activity UserClass { get { return Edit_Bill2; } }
        private IBill2_Activity Cursor_Handler { get { return Edit_Bill2; } }
        private IBill2_Activity CursorJump { get { return Edit_Bill2; } }
        private IBill2_Activity Bill_FillExtend { get { return Edit_Bill2; } }

        /// <summary>表头 layout that Fill_Ctrl_M fills (Resource.Id.BillCheck_M_Layout, kept in layout_1).</summary>
        private LinearLayout LnrLay_Body { get { return layout_1; } }

        /// <summary>数量 control of the detail (Ctrl_D_GoodsNumber) as .Set_D_Ctrl_Edit names it.</summary>
        private CtrlMessage Ctrl_GoodsNumber { get { return Ctrl_D_GoodsNumber; } }

        /// <summary>Second detail table (票号 tab, D_DataTable2): the first detail table's name with "_2", as .SelectClickAndAddGoods builds it.</summary>
        protected string D_TableName2_CE { get { return D_TableName_CE + "_2"; } }

        /// <summary>Upload flags of the save (.Save_Bill): the header and detail identity flags (IgInsertOnly, read in .Get_Colums),
        /// passed where Bill_Check_Activity passes M_Identity and D_Identity.</summary>
        private bool IsAllUpdate { get { return M_IsIdentity; } }
        private bool IsDetailsMust { get { return D_IsIdentity; } }

        /// <summary>Set while a bill is being uploaded (.Save_Bill clears it when the upload is handed over).</summary>
        private bool IsUpDataIng = false;

        /// <summary>折扣 may be chosen (.Set_D_Ctrl_Edit): the 类别 select button is enabled only then.</summary>
        private bool Is_Discount = true;

        /// <summary>Progress labels of the local save (.Save_Bill): "n/total" of the first and second detail table. The save
        /// screen has no such labels; they stay unattached views until a layout gives them a place.</summary>
        private TextView _Detailed1_Title_lable, _Detailed2_Title_lable;
        private TextView Detailed1_Title_lable { get { return _Detailed1_Title_lable ?? (_Detailed1_Title_lable = new TextView(this)); } }
        private TextView Detailed2_Title_lable { get { return _Detailed2_Title_lable ?? (_Detailed2_Title_lable = new TextView(this)); } }

        /// <summary>已录数量 label of the scanned goods (.HandlerBuilders). Null: the Assemble layout has none, so .HandlerBuilders skips it.</summary>
        private TextView Text_Goods_Qty = null;

        /// <summary>The row the SelectText_chick/del/HideKeyboard handlers (.LongDelAndPCSave) act on: the focused header field.</summary>
        private EditText N_Edit { get { return (ComBox_CtrlIndex >= 0 && ComBox_CtrlIndex < M_CtrlList.Count) ? M_CtrlList[ComBox_CtrlIndex].CtrlName as EditText : null; } }
        private CtrlMessage NewCtrl { get { return (ComBox_CtrlIndex >= 0 && ComBox_CtrlIndex < M_CtrlList.Count) ? M_CtrlList[ComBox_CtrlIndex] : null; } }
        private TextView N_Lab { get { return N_Edit; } }

        /// <summary>删除 button of a header row (.Fill_Ctrl_M): clears that field; its Tag is the index in M_CtrlList.</summary>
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

        /// <summary>回车 button of a 标题栏 header row (.Fill_Ctrl_M): the same as Enter in its field.</summary>
        private void Btn_EnterClick(object sender, EventArgs e)
        {
            try
            {
                SelectText_KeyUpEvent(M_CtrlList[Convert.ToInt16(((View)sender).Tag)].CtrlName, null);
            }
            catch { }
        }

        /// <summary>Focus on a header field (.Fill_Ctrl_M): it becomes the current control (ComBox_CtrlIndex).</summary>
        private void mEdit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                ComBox_CtrlIndex = Convert.ToInt16(((View)sender).Tag);
            }
        }

        /// <summary>Tap on a header label (.Fill_Ctrl_M): puts the focus into that row's field.</summary>
        private void Btn_labelClick(object sender, EventArgs e)
        {
            try
            {
                M_CtrlList[Convert.ToInt16(((View)sender).Tag)].CtrlName.RequestFocus();
            }
            catch { }
        }

        /// <summary>自动数量 (.SaveAndGoodsList): after a line is shown again, the focus goes to the detail control at Index.</summary>
        private void SetCtrlListFocus(int Index)
        {
            if (Index >= 0 && Index < D_CtrlList.Count && D_CtrlList[Index].CtrlName != null)
            {
                D_CtrlList[Index].CtrlName.RequestFocus();
            }
        }

        /// <summary>Shows the header controls' values again (.SaveAndGoodsList); ColumnType "" means all of them.</summary>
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

        /// <summary>Shows the loaded header row in the header fields (Bill_Assemble_Activity.OnActivityResult.cs), as Fill_M_Ctrl does.</summary>
        private void DataRowToClass(DataRow row)
        {
            DefaultToEditText(row);
        }

        private void FillForm_ViewData(DataRow row)
        {
            DefaultToEditText(row);
        }

        /// <summary>The edit box of a control and the input method manager (.Set_D_Ctrl_Edit), to move the focus there and open the
        /// soft keyboard.</summary>
        private void Get_Edits(TextView Ctrl, out EditText Edit, out Android.Views.InputMethods.InputMethodManager inputMethodManager)
        {
            Edit = (EditText)Ctrl;
            inputMethodManager = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
        }

        /// <summary>Shows the filled detail controls' values (ControlAssemble, outside quick scan) on the UI thread.</summary>
        private void FormData(Context context)
        {
            ((Activity)context).RunOnUiThread(() => Refresh_Ctrl_M(ref D_CtrlList, ""));
        }

        /// <summary>After a line was added (.GoodsList_Add): both detail grids and the totals are shown again.</summary>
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

        /// <summary>电脑端保存 (.LongDelAndPCSave PC_Save_Thread): the bill goes to the server by Save_Change_Online, which writes the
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

        /// <summary>取消 of a prompt (.LeftBtnAndGoodsItemClick): the dialog closes itself; nothing else is done.</summary>
        private void Button_OnClick(object sender, EventArgs e)
        {
        }

        /// <summary>"是否设置单据信息?" confirmed (.LeftBtnAndGoodsItemClick): opens the right-hand settings menu of the bill.</summary>
        private void UserDialogOnClick(object sender, EventArgs e)
        {
            Slide_Container.AnimatedRightOpened = true;
        }

        /// <summary>确认 of the device-mode notice (.LeftBtnAndGoodsItemClick, PDA模式提示 / 普通模式提示): the notice only informs; the dialog closes.</summary>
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

        /// <summary>The three buttons of the right menu (.Right_Menu_Set), "Button_1" under 现货-调出/调入, "Button_2" under the B-disk pair
        /// and "Button_3" under A/B盘-单据过账: placeholders of the menu whose action the project gives nowhere; a tap
        /// does nothing.</summary>
        private void Button_Adisk_Click(object sender, EventArgs e)
        {
        }

        private void Button_Bdisk_Click(object sender, EventArgs e)
        {
        }

        private void Button_Disk_Click(object sender, EventArgs e)
        {
        }

        /// <summary>判断系统是否启动系统参数 (OnCreate, .cs, just before the grids are set up from D_SqlRow): the bill's
        /// settings are read and its header and detail controls built (Get_Colums, which nothing else calls).</summary>
        private void backSys()
        {
            Get_Colums();
        }

        /// <summary>收集数据（单据） 本机 (.ClickHandlers UpdateLocally_Click, on a worker task): one pass of the automatic bill generation
        /// from the scan records on this phone, then the wait dialog that the click showed is closed.</summary>
        private void Get_DateList_ToCollectBill_Locally(Context context)
        {
            try
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
            catch (Exception ex)
            {
                RunOnUiThread(() => Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true));
            }
            RunOnUiThread(Dismiss_UShowDialog);
        }

        /// <summary>正在处理单据数据 (.ClickHandlers labView_Sorting_Debug_Click, on a worker task): the detail lines are ordered by goods, so
        /// that lines of one goods stand together, and shown again; then the wait dialog is closed.</summary>
        private void Order_Sorting_List_Group(Context context)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (D_DataTable != null && D_DataTable.Columns.Contains(D_GoodsID_ColumnName ?? ""))
                    {
                        D_DataTable.DefaultView.Sort = D_GoodsID_ColumnName;
                        GridView1.Set_SourceDataTable(D_DataTable.DefaultView.ToTable(), false);
                    }
                }
                catch (Exception ex)
                {
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true);
                }
                Dismiss_UShowDialog();
            });
        }
    }
}
