using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill_SN
{
    /// <summary>
    /// Fields, handlers and steps of the SN bill screen that its halves call by name: edit fields, flags and column
    /// names; the steps of the header-field builder, the serial dialog, the goods editor and the quantity box; the
    /// bill copy after a save and the rights the PC privilege refresh passes on. Each does what the sibling copy
    /// (004 Bill_Activity, 005 Bill_FZ_Activity) does at the same place, or what the code's names and comments say.
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {
        // ---- Fields and the string accessor. The edit fields of the general bill layout that SaveComplete clears
        // (.SaveComplete.cs) and the serial box Edit_SN_Add (.AddGoodsList.cs) are not in the SN layout; nothing looks them up, so they
        // stay null and those steps end in their own try/catch ----
        protected EditText Edit_SN_Add;
        protected AutoCompleteTextView M_Goods_ID_AutoCompleteTextView;
        protected EditText M_ID_EditText;
        protected EditText M_Bill_Remarks_EditText;
        protected EditText D_GoodsID_EditText;
        protected EditText D_SN_MaterialEditText;
        protected EditText D_Remarks_EditText;

        /// <summary>The serial last taken from the serial box, so the same scan is not added twice (.AddGoodsList.cs).</summary>
        protected string SN_Barcode = "";

        /// <summary>ControlName of the detail field that gets the focus back after a line is reset ("" = none).</summary>
        protected string BackControls = "";

        /// <summary>Obj5 of a quantity/price control that marks whole-number input.</summary>
        protected const string ValueMode_Int = "Int";

        /// <summary>Column of the header SQL row (M_SqlRow) that names the bill's amount column (read by the nested helpers too).</summary>
        protected const string M_Amount_ColumnName = "M_Amount_Column";

        /// <summary>The SN table name that means the serials are kept in the bill's own body table.</summary>
        protected string BillBodyTableName = "";

        /// <summary>Local table of the bill's temporary settings rows.</summary>
        protected string XHD_BillTemporaryTable_Name = "XHD_BillTemporaryTable";

        /// <summary>Progress bar of the save (stays null when the layout has none; the save steps catch that).</summary>
        protected ProgressBar UProgressBar;

        /// <summary>A string resource in the current language (the layout strings of the screen).</summary>
        internal string GetLang(int ResId)
        {
            return GetString(ResId);
        }

        // The fields of the scope object that PostToUiThread (.ComBox_ItemSelected.cs) fills before RefreshScanState (.SalesRecordHandlers.cs) runs.
        private sealed partial class ActivityScope
        {
            public Bill_SN_Activity Owner;
            public Android.Content.Context context;
        }

        // ---- Steps of the header-field builder (.Fill_Ctrl_M.cs), a copy of 004 Bill_Activity.Fill_Ctrl_M.cs: each does what the code at
        // the same place there does, or what the comment at the call says ----
        /// <summary>The delete button of a header field takes its row off the header layout (004
        /// Bill_Activity.Fill_Ctrl_M.cs: the row's views are removed and the row detached).</summary>
        private void Function_Array_Remove(ViewGroup Layout, ref TableRow Row)
        {
            Row.RemoveAllViews();
            if (Row.Parent != null)
            {
                ((ViewGroup)Row.Parent).RemoveView(Row);
            }
            else
            {
                Layout.RemoveView(Row);
            }
        }

        /// <summary>"It offers the delete button only while the field is empty" (.Fill_Ctrl_M.cs): the
        /// caller checks the text; the button shows while the field has the focus.</summary>
        private void ShowDeleteButton(object sender, View.FocusChangeEventArgs e, ref Button N_btn_del)
        {
            N_btn_del.Visibility = e.HasFocus ? ViewStates.Visible : ViewStates.Gone;
        }

        // ---- The goods editor, the serial dialog, the quantity box and the sales records ----
        /// <summary>
        /// The serial-number façade as the goods editor (.SaveAndGoodsList.cs) reaches it ("not set
        /// SN_ChangeClass"); a member of the class's own type, so the static calls
        /// SN_ChangeClass.X elsewhere keep binding to the class.
        /// </summary>
        protected SN_ChangeClass SN_ChangeClass = new SN_ChangeClass();

        /// <summary>Set when the goods editor (.SaveAndGoodsList.cs) changed a line of the bill.</summary>
        public bool IsNewBill_InfoChange = false;

        /// <summary>Rights the PC privilege refresh (.SaveComplete.cs) passes on: 单据翻页 and 欠款收款 (off unless granted).</summary>
        protected bool IsBillUpDown = false;
        protected bool IsBillOweCollection = false;

        #region 表头按钮（.Fill_Ctrl_M.cs）
        /// <summary>The Enter button of a header pick field runs the given click handler for it.</summary>
        private void Function_LeftKeyUp(EventHandler Handler, object sender, EventArgs e)
        {
            if (Handler != null)
            {
                Handler(sender, e);
            }
        }

        /// <summary>The Enter button confirms the field: the soft keyboard is hidden, as the
        /// plain header builder's Enter button does (004 Bill_Activity.Fill_Ctrl_M.cs).</summary>
        private void Button_OnClick(object sender, EventArgs e)
        {
            if (Window.PeekDecorView() != null)
            {
                ((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(Window.PeekDecorView().WindowToken, HideSoftInputFlags.None);
            }
        }
        #endregion

        /// <summary>"The scan button replays an Enter key-up through the PDA key monitor" (.Set_D_Ctrl_Edit.cs):
        /// the goods-number field's key listener (HandleEnterKey).</summary>
        private bool KeyMonitor_KeyUpEvent(View v, KeyEvent e)
        {
            return HandleEnterKey(v, e);
        }

        #region 序列号对话框（.SaveAndGoodsList.cs, .AddGoodsList.cs）
        /// <summary>The line's quantity was set to its SN count: the grid and totals are redrawn.</summary>
        private void Refreh_ListViewNumber(int Goods_Index, int Number)
        {
            if (NewAdapter != null)
            {
                NewAdapter.NotifyDataSetChanged();
            }
            SumValue();
        }

        /// <summary>
        /// "生成": serial numbers from the start to the end number, each the code followed by the
        /// number padded to the chosen digit count (1..6), are added to the dialog's list through
        /// the same checks as a typed list (AddSnItems).
        /// </summary>
        private void CreateManageAdd(ListView LView_SN, EditText Edit_Sn_BarCode, EditText Edit_Sn_In_Start, EditText Edit_Sn_In_End, EditText Edit_Sn_In_Code, EditText Edit_Sn_In_CSS)
        {
            long StartNo, EndNo;
            int Digits;
            if (!long.TryParse(Edit_Sn_In_Start.Text.Trim(), out StartNo) || !long.TryParse(Edit_Sn_In_End.Text.Trim(), out EndNo) || StartNo > EndNo)
            {
                FunctionSet.MessgeError(this, null, "请输入正确的起始号和结束号!", "", "", true);
                return;
            }
            if (!int.TryParse(Edit_Sn_In_CSS.Text.Trim(), out Digits))
            {
                Digits = 1;
            }
            List<string> SN_List = new List<string>();
            for (long No = StartNo; No <= EndNo; No++)
            {
                SN_List.Add(Edit_Sn_In_Code.Text.Trim() + No.ToString().PadLeft(Digits, '0'));
            }
            string ErrMsg = "";
            AddSnItems(this, string.Join(",", SN_List), LView_SN, ref ErrMsg);
            Edit_Sn_BarCode.Text = "";
        }
        #endregion

        #region 长按修改明细（.SaveAndGoodsList.cs）
        /// <summary>Cancel of the goods editor: the detail fields are cleared and no line is being edited.</summary>
        private void ResetMac()
        {
            Clear_D_CtrlListText_Value();
            Clear_D_CtrlListText_UI();
            IsChangeGoodsRowIng = false;
        }

        /// <summary>The goods lookup button that the editor hid ("不显示商品选择按钮") shows again.</summary>
        private void ShowMac()
        {
            if (lookupButton != null)
            {
                lookupButton.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>The back-control (BackControls) of the editor must have a value.</summary>
        private bool ValidateBackControl(ref List<CtrlMessage> CtrlList, ref DataTable Table, ref CtrlMessage BackCtrl)
        {
            if (BackCtrl.CtrlValue == null || BackCtrl.CtrlValue.ToString().Trim() == "")
            {
                FunctionSet.MessgeError(this, null, "[" + BackCtrl.Controlname + "]不能为空!", "", "", true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// "更新表格": the edited detail values go into the bill line of the edited goods (the
        /// first line with SelectRow's goods ID, as 004 Bill_Activity.SaveAndGoodsList.cs finds Row_Exists), and
        /// the grid and totals are redrawn.
        /// </summary>
        private bool UpdateGoodsRow(ref string errorMsg)
        {
            DataRow GoodsRow = null;
            foreach (DataRow Row in D_DataTable.Rows)
            {
                if (SelectRow != null && Row[D_GoodsID_ColumnName].ToString() == SelectRow[D_GoodsID_ColumnName].ToString())
                {
                    GoodsRow = Row;
                    break;
                }
            }
            if (GoodsRow == null)
            {
                errorMsg = "没有找到要修改的明细行!";
                return false;
            }
            for (int i = 0; i < D_CtrlList.Count; i++)
            {
                string ColName = D_CtrlList[i].Ctrl_DataRow["Col_Name"].ToString();
                if (ColName != "" && D_DataTable.Columns.Contains(ColName) && D_CtrlList[i].CtrlValue != null)
                {
                    GoodsRow[ColName] = D_CtrlList[i].CtrlValue;
                }
            }
            if (NewAdapter != null)
            {
                NewAdapter.NotifyDataSetChanged();
            }
            SumValue();
            IsChangeGoodsRowIng = false;
            return true;
        }
        #endregion

        #region 右侧菜单数量框（.ImportAndRightMenu.cs）
        /// <summary>Puts the cursor of the box at the given position (within its text).</summary>
        private void Set_CursorPos(EditText Edit, int Position)
        {
            Edit.SetSelection(Math.Min(Math.Max(Position, 0), Edit.Text.Length));
        }

        /// <summary>
        /// "Input goes through Set_Soft_Keyboard when the box is clicked" (.ImportAndRightMenu.cs): the app's number
        /// keypad opens and its number is written into the box. Type 2 allows a sign.
        /// </summary>
        private void Set_Soft_Keyboard(EditText Edit, int Type, bool IsDouble)
        {
            User_Number_Keyboard_Dialog NumberDialog = new User_Number_Keyboard_Dialog(this, Resource.Style.MyDialog);
            NumberDialog.IsNeg = Type == 2;
            NumberDialog.IsDouble = IsDouble;
            NumberDialog.EditNumber = Edit.Text;
            NumberDialog.SetEnterEvent((s, e) =>
            {
                Edit.Text = NumberDialog.EditNumber;
            });
            NumberDialog.Show();
        }

        /// <summary>Whether the quantity may be typed with decimals: the login setting of that name ("1" = yes).</summary>
        private bool Get_SqlSystem8(Context context)
        {
            return FunctionSet.ReadLoginSetValue(context, "SqlSystem8", "").ToString() == "1";
        }
        #endregion

        /// <summary>The sales-record thread's error (.DataTableAndLifecycle.cs), shown with the step's name.</summary>
        private void ErrorMessageBox(string Step, Exception ex, object Tag)
        {
            FunctionSet.MessgeError(this, ex, "", Step, BillName, true);
        }

        // ---- The bill copy after the local save (.SaveBillOrder.cs) and the rights of the print/new-bill step (.SaveComplete.cs) ----
        /// <summary>
        /// "保存后复制单据" (.SaveBillOrder.cs, after StartNewOrder when the wait dialog's IsBillCopy is set): the
        /// new bill keeps the saved bill's lines (Enter_NewOrderBill leaves D_DataTable as it is);
        /// the grid and totals show them under the new bill.
        /// </summary>
        private void Bill_Copy()
        {
            IsNewBill_InfoChange = D_DataTable.Rows.Count > 0;
            if (NewAdapter != null)
            {
                NewAdapter.NotifyDataSetChanged();
            }
            SumValue();
        }

        protected partial class User_Privilege
        {
            /// <summary>Rights the PC privilege refresh (.SaveComplete.cs) passes on: bill paging and collecting debts.</summary>
            public static bool IsBillUpDown = false;
            public static bool IsBillOweCollection = false;

            public static void UserPrivilege(bool _IsBillUpDown, bool _IsBillOweCollection)
            {
                IsBillUpDown = _IsBillUpDown;
                IsBillOweCollection = _IsBillOweCollection;
            }

            /// <summary>Bills may be paged and debts collected only while new bills may be entered.</summary>
            public static void SetUserPrivilege()
            {
                IsBillUpDown = IsBillUpDown && IsBill_AddNew;
                IsBillOweCollection = IsBillOweCollection && IsBill_AddNew;
            }
        }
    }
}
