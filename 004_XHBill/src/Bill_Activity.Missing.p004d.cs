using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of Bill_Activity that its halves .10, .24, .25, .40 and 1.1 use under names no file declares (helper
    // p004d). Where the screen has the thing under its own name the member forwards to it; the rest are written from
    // their callers.
    public partial class Bill_Activity : Activity
    {
        #region Bill_Activity.10.cs (Fill_Ctrl_M)
        /// <summary>This screen, as the header's dialogs are built on it.</summary>
        private Context BillContext => this;

        /// <summary>The panel the header rows sit in (单头布局), whose margins the edit width leaves out.</summary>
        private LinearLayout xLayout_LeftWarp => Bill_M_Layout;

        /// <summary>The scroll view around the header panel, which is scrolled to keep the focused row in sight.</summary>
        private ScrollView FormVScroll => Bill_M_Layout?.Parent as ScrollView;

        /// <summary>The header row whose field has the focus.</summary>
        private TableRow tableRowB;

        /// <summary>The screen height left below the focused header row.</summary>
        private double Current_Scrpllview_Height;

        /// <summary>Focus level of the header's third-level (Enter button) fields; 0 when none has it.</summary>
        private int v_Focus_Level3;

        /// <summary>The field whose context gives the keyboard service (the barcode field).</summary>
        private EditText EditDesc => EText_Barcode;

        /// <summary>The text of an advanced field's query, kept for the query screen.</summary>
        private string Advanced_txt = "";

        /// <summary>Enter on a header field: 回车转换, as the detail fields' Enter (EditText_KeyUpEvent).</summary>
        private bool Edit_M_KeyUpEvent(View v, KeyEvent e)
        {
            return EditText_KeyUpEvent(v, e);
        }

        /// <summary>Clears the header labels' focus: no field has the focus level and the remembered focus is dropped.</summary>
        private void ResetLabelFocus()
        {
            v_Focus_Level3 = 0;
            CommonVariable.Current_Focus_Control = null;
        }

        /// <summary>
        /// 查询记录: the query named SelectName (the bill, the field and its filter) opens the bill query screen, as the
        /// menu's 单据查询 does (Goto_BillDetail); the choice comes back under RequestCode.
        /// </summary>
        private void LoadListRecord(string SelectName, bool IsAll, int RequestCode)
        {
            Goto_BillDetail(this, EventArgs.Empty);
        }

        /// <summary>The menu's table mode: whether 新增 on the bill-number list applies the bill before refreshing.</summary>
        private static class Menu_Table_Mode
        {
            public static bool InvokeApply = false;
        }

        /// <summary>Applies the bill: saves it, as the save button does.</summary>
        private void ApplyBill(object sender, EventArgs e)
        {
            Save_Click(sender, e);
        }

        /// <summary>Refreshes the form for a new record: a new bill (Enter_NewOrderBill).</summary>
        private void FormRefresh(string Mode)
        {
            Enter_NewOrderBill();
        }
        #endregion

        #region Bill_Activity.24.cs (OnActivityResult)
        /// <summary>The 关闭 button of the 写入原列名数据 dialog (header fields): stops the work (the dialog closes itself).</summary>
        private void CancelM(object sender, EventArgs e)
        {
            IsThreadGO = false;
        }

        /// <summary>The 关闭 button of the 写入原列名数据 dialog (detail fields), as CancelM.</summary>
        private void CancelMN(object sender, EventArgs e)
        {
            CancelM(sender, e);
        }

        /// <summary>Whether the work may go on (the 关闭 button has not stopped it).</summary>
        private bool MustNext()
        {
            return IsThreadGO;
        }

        /// <summary>
        /// 原列名赋值: writes the first picked row into the fields of CtrlList whose column the picked rows have (ReturnID
        /// and text), then closes the dialog.
        /// </summary>
        private void CtrlList_CheckList_ReturnID_Show(List<CtrlMessage> CtrlList, DataTable SelectTable, User_ProgressBarDialog ShowDialog, Context context)
        {
            try
            {
                if (SelectTable != null && SelectTable.Rows.Count > 0)
                {
                    DataRow Row = SelectTable.Rows[0];
                    foreach (CtrlMessage Ctrl in CtrlList)
                    {
                        if (!string.IsNullOrEmpty(Ctrl.ColumnName) && SelectTable.Columns.Contains(Ctrl.ColumnName))
                        {
                            Ctrl.ReturnID = Row[Ctrl.ColumnName].ToString();
                            Ctrl.ShowText = Ctrl.ReturnID;
                            if (Ctrl.CtrlName != null)
                            {
                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                            }
                        }
                    }
                }
            }
            finally
            {
                IsThreadGO = false;
                ShowDialog?.Dismiss();
            }
        }

        /// <summary>分组展开/收起: the group button (ImageBtn1_Click).</summary>
        private void GroupLeftRight_Event(object sender, EventArgs e)
        {
            ImageBtn1_Click(sender, e ?? EventArgs.Empty);
        }

        /// <summary>The header row of the bill being previewed (the first stored query's rows).</summary>
        private DataTable M_CtrlList_Data = new DataTable();

        /// <summary>
        /// Reads one stored query of the previewed bill (entries 1 and 2 of Save_TableSqlRow): entry 1 gives the header
        /// rows (M_CtrlList_Data), the other the detail rows (D_DataTable). Local store on a PDA, else the server.
        /// </summary>
        private void DrawViewThread(string SqlStr)
        {
            DataTable Rows = CommonVariable.System_IsPDA
                ? FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Normal, SqlStr)
                : FunctionSet.SqlServer_ExecuteFill(this, null, SqlStr);
            if (Rows == null)
            {
                return;
            }
            string[] Queries = D_SqlRow["Save_TableSqlRow"].ToString().Split(';');
            if (Queries.Length > 1 && Queries[1] == SqlStr)
            {
                M_CtrlList_Data = Rows;
            }
            else
            {
                D_DataTable = Rows;
            }
        }

        /// <summary>Whether the new field binding (M_CtrlListBind/D_CtrlListBind) is on.</summary>
        private bool IsNewUI = false;

        /// <summary>Binds a list of fields to their views: DataBind writes each field's text into its view.</summary>
        private class CtrlListBinding
        {
            public List<CtrlMessage> DataSource;

            public void DataBind()
            {
                if (DataSource == null)
                {
                    return;
                }
                foreach (CtrlMessage Ctrl in DataSource)
                {
                    if (Ctrl.CtrlName != null)
                    {
                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                    }
                }
            }
        }

        private readonly CtrlListBinding M_CtrlListBind = new CtrlListBinding();
        private readonly CtrlListBinding D_CtrlListBind = new CtrlListBinding();

        /// <summary>The detail container (明细容器) that holds the goods list.</summary>
        private LinearLayout MyView => Bill_DLayout;
        #endregion

        #region Bill_Activity.25.cs (ComBox_OnClick)
        /// <summary>单头布局</summary>
        private LinearLayout MasterLayout => Bill_M_Layout;

        /// <summary>单身布局</summary>
        private LinearLayout DetailLayout => Bill_D_Layout;
        #endregion

        #region Bill_Activity.40.cs
        /// <summary>The progress dialog of the print and copy steps.</summary>
        private ProgressDialog Dialog_Bill;

        /// <summary>The master table's Chinese name (M_TableName).</summary>
        private string M_TableName_CN => M_TableName;

        /// <summary>The new bill number the stored rows are re-keyed to when a bill is copied as a new one.</summary>
        public string New_MasterID;

        /// <summary>The header values shown (M_DataTable) and the lines being edited (D_DataTable), as printed.</summary>
        private DataTable M_Show_Table => M_DataTable;
        private DataTable M_Edit_Table => D_DataTable;

        /// <summary>The unit-price column of the lines.</summary>
        private string UnitPriceStr => D_Price_ColumnName;

        /// <summary>The bill-number field and its row.</summary>
        private EditText EText_Number => Ctrl_Bill_Number?.CtrlName as EditText;
        private TableRow tableRow_Edit_Number => EText_Number?.Parent as TableRow;

        /// <summary>Whether goods are picked by tapping (then any key on the barcode field looks them up).</summary>
        private bool IsMouseSelect = false;

        /// <summary>Takes the focus off the focused field.</summary>
        private void Focus_Clean()
        {
            CurrentFocus?.ClearFocus();
        }
        #endregion

        #region 1.1_Bill_Activity.cs
        /// <summary>还未提交或审核: whether the bill is not yet saved (a new bill).</summary>
        private bool CheckBill_SubmitOrAudit()
        {
            return IsNewBill;
        }

        /// <summary>The view printed as a label: the bill's main layout.</summary>
        private View printView => Bill_Main_Layout;

        /// <summary>Saves the printed view as Name.png in the app's data folder (LandeRio/Print).</summary>
        private void PrintView_Save_Bitmap(Bitmap Print_Bitmap, string Name)
        {
            string Folder = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "LandeRio", "Print");
            Directory.CreateDirectory(Folder);
            using (FileStream Stream = new FileStream(System.IO.Path.Combine(Folder, Name + ".png"), FileMode.Create))
            {
                Print_Bitmap.Compress(Bitmap.CompressFormat.Png, 100, Stream);
            }
        }

        /// <summary>The keyboard service.</summary>
        private InputMethodManager imm => (InputMethodManager)GetSystemService(InputMethodService);

        /// <summary>The barcode fields of the header and of the lines: the screen's one barcode field.</summary>
        private EditText M_BarCodeText => EText_Barcode;
        private EditText D_BarCodeText => EText_Barcode;

        /// <summary>全选 on the PC printer list: every printer is checked.</summary>
        private void Listchooseall_OnClick(object sender, EventArgs e)
        {
            if (ShowList_P?.ListItemChecked == null)
            {
                return;
            }
            for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
            {
                ShowList_P.ListItemChecked[i] = true;
            }
        }

        /// <summary>
        /// A header stock field of a transfer bill as DataChange uses it: its text, and Click, which runs the field's
        /// select button as a tap on it does (Btn_SelectClick).
        /// </summary>
        private class WarehouseText
        {
            private readonly Bill_Activity Owner;
            private readonly CtrlMessage Ctrl;

            public WarehouseText(Bill_Activity owner, CtrlMessage ctrl)
            {
                Owner = owner;
                Ctrl = ctrl;
            }

            public string Text => Ctrl?.CtrlName?.Text ?? "";

            public void Click(EventArgs e)
            {
                Owner.Btn_SelectClick(Ctrl?.Ctrl_Button, e);
            }
        }

        /// <summary>调入仓库 (Ctrl_Bill_InOutStock) and 调出仓库 (Ctrl_Bill_Stock) of a transfer bill.</summary>
        private WarehouseText InWarehouseText => new WarehouseText(this, Ctrl_Bill_InOutStock);
        private WarehouseText OutWarehouseText => new WarehouseText(this, Ctrl_Bill_Stock);

        /// <summary>取消 on the PC printer list: the dialog closes (as the sibling printer lists' buttons do).</summary>
        private void Listcancel_OnClick(object sender, EventArgs e)
        {
        }
        #endregion
    }

    /// <summary>
    /// The list of a header field's rows (Bill_Activity.10.cs, the bill-number choice): one line per row of the view,
    /// its values after the first three (id, order, mode) joined by spaces. View_Hold keeps the caption of the list.
    /// </summary>
    public class Adapter_ComboBox : BaseAdapter
    {
        public static class View_Hold
        {
            public static string Combox_RowFilter = "";
        }

        private readonly Context context;
        private readonly DataView Rows;

        public Adapter_ComboBox(Context context, DataView Rows)
        {
            this.context = context;
            this.Rows = Rows;
        }

        public override int Count => Rows?.Count ?? 0;

        public override Java.Lang.Object GetItem(int position) => new Java.Lang.String(RowText(position));

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView Text = convertView as TextView ?? new TextView(context);
            Text.Text = RowText(position);
            return Text;
        }

        private string RowText(int position)
        {
            object[] Values = Rows[position].Row.ItemArray;
            List<string> Parts = new List<string>();
            for (int i = Values.Length > 3 ? 3 : 0; i < Values.Length; i++)
            {
                Parts.Add(Convert.ToString(Values[i]));
            }
            return string.Join(" ", Parts);
        }
    }
}
