using System.Collections.Generic;
using System.Data;
using Android.Content;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of User_ChangeClass that the bill screens (004, 005) call: customer hooks that the customer interface
    // (I_User_Change) has no member for, so each answers as the screen goes on without one; the SQL parameter and
    // column-bracket marks and the control-type and column-type names; and the drop-down refresh, barcode-rule error,
    // sounds and table update of the assembly bill.
    public partial class User_ChangeClass
    {
        /// <summary>
        /// 客户定制接口 (the handler kept in i_User_Change, set by the initialisation in User_ChangeClass.cs)
        /// </summary>
        private static I_User_Change User_Change { get { return i_User_Change; } }

        /// <summary>
        /// 图标 hook asked by GetImageIndex when no table gives an icon: the same customer handler (I_User_Change.GetImageIndex).
        /// </summary>
        private static I_User_Change ImageIndexProvider { get { return i_User_Change; } }

        /// <summary>
        /// SQL 参数前缀: FunctionSet.SetSqliteParameters names each parameter "@" + column, and the bill save steps
        /// look the parameters up again as Bracket + column.
        /// </summary>
        public const string Bracket = "@";
        /// <summary>列名方括号 (quoted column names such as [name]); removed to form the parameter name.</summary>
        public const string BracketLeft = "[";
        public const string BracketRight = "]";

        /// <summary>控件类型 of the default-settings screen (compared without regard to case).</summary>
        public const string System_ControlType_TEXTVIEW = "TEXTVIEW";
        public const string System_ControlType_DATETIME = "DATETIME";
        public const string System_ControlType_LIST = "LIST";

        /// <summary>
        /// 单据信息设置 hook: a customer handler may change the fields (the stock and its location) before the screen
        /// uses them. The customer interface (I_User_Change) has no such member, so the fields come back as passed.
        /// </summary>
        public static void Bill_MessageSet(Context context, string BillName, ref List<CtrlMessage> CtrlList)
        {
        }

        // Customer hooks of the bill screen (Bill_Activity.SaveAndGoodsList.cs, .Goods_SelectMessage.cs): neither I_User_Change nor the app's IUser_Change
        // has a matching member, so no hook is present and each answers as the bill screen goes on without one.
        /// <summary>检查是否要添加控件为空或零 before a goods row of the detail dialog is saved: true lets the save go on.</summary>
        public static bool Class_Bill_CheckControlIsNotNULLOrZero(Context context, string BillName, string Bill_TypeID,
            ref DataTable D_Table, int Position, ref List<CtrlMessage> D_CtrlList, DataRow[] GoodsRows)
        {
            return true;
        }

        /// <summary>添加详情: the customer's own handling of the saved detail row; without a hook the row stays as the screen left it.</summary>
        public static void Class_Bill_DetailAdd(Context context, DataTable M_Table, DataRow Row_Exists, DataRow SelectRow, string BillName,
            DataTable D_Table, string D_M_ID_ColumnName, string M_ID_ColumnName, List<CtrlMessage> D_CtrlList)
        {
        }

        /// <summary>是否保存提示 after a goods row was saved: an optional notice; without a hook none is shown.</summary>
        public static void GoodsAddMessage(Context context, DataTable D_Table, DataRow Row_Exists, int Position, string GoodsID_ColumnName)
        {
        }

        /// <summary>
        /// 如果明细删光了是否删除主表: asked when the last line is deleted. True lets the single line be deleted
        /// (IsCanDeleteM as passed); false would clear the whole form instead.
        /// </summary>
        public static bool Bill_Detail_Deleted_isDeleteM(Context context, string BillName, ref bool IsCanDeleteM)
        {
            return true;
        }

        /// <summary>删除明细表: the long-pressed line (Position) is taken out of the bill's lines.</summary>
        public static void Bill_DetailModify_Delete(Context context, DataTable D_Table, DataTable M_Table, string BillName,
            string M_ID_ColumnName, string D_M_ID_ColumnName, int Position, List<CtrlMessage> M_CtrlList, ref bool IsCanDeleteM)
        {
            if (D_Table != null && Position >= 0 && Position < D_Table.Rows.Count)
            {
                D_Table.Rows.RemoveAt(Position);
            }
        }

        /// <summary>执行点击一行商品 (Bill_Activity.Goods_SelectMessage.cs, after a goods pick): the customer's own step for the picked goods; none without a hook.</summary>
        public static void Bill_GoodsOnSelfClick(Context context, string BillName, string Bill_TypeID, DataRow SelectRow,
            ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, string OperateAction)
        {
        }

        /// <summary>
        /// 解锁控件 after a failed save (Bill_Check_Activity.CheckBill.cs). The customer interface (I_User_Change) and the
        /// app's IUser_Change have no such step, so the handler's own UnLockMaster is called when it has one.
        /// </summary>
        public static void UnLockMaster(Context context, string BillName, List<CtrlMessage> M_CtrlList, DataTable M_DataTable)
        {
            if (i_User_Change == null)
            {
                return;
            }
            System.Reflection.MethodInfo Hook = i_User_Change.GetType().GetMethod("UnLockMaster",
                new System.Type[] { typeof(Context), typeof(string), typeof(List<CtrlMessage>), typeof(DataTable) });
            if (Hook != null)
            {
                Hook.Invoke(i_User_Change, new object[] { context, BillName, M_CtrlList, M_DataTable });
            }
        }

        // The assembly bill's steps (Bill_Assemble_Activity).
        /// <summary>
        /// 刷新数据 of a drop-down (Bill_Assemble_Activity.SelectClickAndAddGoods, the list dialog's refresh button): the control's rows read
        /// again, as its first fill does (Bill_Assemble_Activity.M_Ctrl_SetValue): its query ("Requester"), as Bill_Select_Before_Judge
        /// gives it for the bill, run through ExecuteFill. CtrlIndex is the control's Tag: a header control's index, or
        /// -(100 + index) for a detail control.
        /// </summary>
        public static DataTable Get_Ctrl_DataTable(int CtrlIndex, string Text, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, Context context, string BillName, DataRow SelectRow)
        {
            CtrlMessage CurrCtrl = CtrlIndex >= 0 ? M_CtrlList[CtrlIndex] : D_CtrlList[-CtrlIndex - 100];
            string SelectSql = Bill_Select_Before_Judge(context, BillName, "", ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, CurrCtrl.Ctrl_DataRow["Requester"].ToString(), false, SelectRow);
            CurrCtrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(context, SelectSql, null, true);
            return CurrCtrl.ComBoxDataTable;
        }

        /// <summary>
        /// 条码规则出错 (Bill_Assemble_Activity_AccessoryMethod.cs, on the UI thread when a barcode rule cannot be applied): the
        /// error prompt, sound and vibration; the caller sets the message text itself.
        /// </summary>
        public static void ReadBarCodeRulesError(Context context, string BillName)
        {
            PDASound(context, 0);
        }

        /// <summary>错误提示音 on a tablet (not a PDA): the error sound through the application context.</summary>
        public static void PadSound()
        {
            Global_Variables.FunctionSet.ShowSound(Android.App.Application.Context, 0);
        }

        /// <summary>错误提示音 on a PDA: sound and vibration (SoundType 0 is the error prompt).</summary>
        public static void PDASound(Context context, int SoundType)
        {
            Global_Variables.FunctionSet.ShowSound(context, SoundType);
            Global_Variables.FunctionSet.Start_Vibration(context);
        }

        /// <summary>
        /// 自动选择商品调出序列号界面 (Bill_Assemble_Activity.Show_RefreshCtrl.cs), the serial-number counterpart of
        /// Bill_Selected_AutoShowBatch. The customer interface has no such member, so without a row or a handler the
        /// serial-number screen is not opened automatically.
        /// </summary>
        public static bool Bill_Selected_AutoShowSeries(string BillName, bool IsCheck, ref DataRow SelectRow, ref bool IsNoStockShow)
        {
            return false;
        }

        /// <summary>
        /// 更新数据表 (Bill_Assemble_Activity.FocusAndSaveOnline.cs): after the save hook handed back changed tables, the screen's
        /// table takes their rows, so the grids bound to it show them.
        /// </summary>
        public static void Change_UpdateDataTable(DataTable OldTable, DataTable NewTable)
        {
            if (OldTable == null || NewTable == null || ReferenceEquals(OldTable, NewTable))
            {
                return;
            }
            OldTable.Rows.Clear();
            foreach (DataRow row in NewTable.Rows)
            {
                OldTable.ImportRow(row);
            }
        }

        // The FZ screens' steps (005).
        /// <summary>
        /// ColumnType values of the line and header controls that the FZ check screen tells apart
        /// (005 Bill_FZ_Check_Activity.FindOldGoodsAndSetValue.cs): size, and the store, department, attribute and staff
        /// lists that are limited to the operator's permitted stores. The names are those the bill
        /// screens switch on (001 Bill_Activity.ComBox_Change: "仓库", "部门", "业务员").
        /// </summary>
        public const string SizeFlag = "尺码";
        public const string StoreFlag = "仓库";
        public const string DepartFlag = "部门";
        public const string AttributeFlag = "属性";
        public const string StaffFlag = "业务员";

        /// <summary>
        /// 客户定制：按销售记录设置控件颜色 (005 Bill_FZ_Activity.DataTableAndLifecycle.cs, after the client's sales record
        /// was read). The customer handler (I_User_Change) has no colour step, so the controls keep
        /// their colours.
        /// </summary>
        public static void SetColor(Context context, string BillName, string M_TableName, DataTable Sale_Table, string D_TableName,
            string M_ID_ColumnName, string D_ID_ColumnName, string D_M_ID_ColumnName, string M_ID_ColumnType)
        {
        }
    }
}
