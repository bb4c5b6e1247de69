/*
 * Declares customization points for bill handling: creation, control changes, adding, updating and
 * deleting detail rows, saving and navigation. Its ref parameters let an implementation change the
 * caller's values, and its bool results report back to the caller. The members follow
 * IBill_Activity with a few differences. OnCreate_Before also receives two tab titles by ref, and
 * both save hooks get a third DataTable. SelectBill_Server and Create_DataTable_after exist only
 * here.
 */
namespace XH_Bill
{
    using Android.Content;
    using Android.OS;
    using Android.Widget;
    using Mono.Data.Sqlite;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using FentaRix;
    using CtrlMessage = FentaRix.Struct_Class.CtrlMessage;

    public interface IBill2_Activity
    {
        /// <summary>
        /// Right_Layout is passed by ref, so an implementation may add views to it or substitute a
        /// different layout.
        /// </summary>
        void IsAdd_Right_SetInge_View(Context context, ref LinearLayout Right_Layout);

        void Save_SetIng_Last(Context context, string Bill_Name);

        void Bill_TemporaryDel_Last(Context context, string Bill_Name, bool IsNew);

        void Bill_TemporaryFill_Last(Context context, string Bill_Name, bool IsNew);

        /// <summary>
        /// Only the changed control is passed, by ref, with no context or bill name, so an
        /// implementation must work from the CtrlMessage alone.
        /// </summary>
        void Bill_StockChange_Last(ref CtrlMessage _Ctrl);

        /// <summary>
        /// 打开单据Bill 初 始 化 后
        /// </summary>
        /// <param name="Tab_Name1">第一个标签名称</param>
        /// <param name="Tab_Name2">第二个标签名称</param>
        void OnCreate_Before(Context context, string BillName, ref string Tab_Name1, ref string Tab_Name2);

        /// <summary>
        /// LabName and Ctrl_Btn are ref, so an implementation can set the button text and supply or
        /// replace the button object placed in MLayout.
        /// </summary>
        void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn);

        void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl);

        /// <summary>
        /// Same arguments as ComBox_Change plus IsChangeState by ref, which the implementation can
        /// set and the caller then reads.
        /// </summary>
        void ComBoxText_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref bool IsChangeState);

        void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow);

        void GoodsList_Add_FormulaList_before(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);

        void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);

        bool OpenBill_IsNew(string BillName);

        void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow);

        void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow);

        void Chnage_Bill_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, DataRow MRow);

        void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow);

        void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow);

        bool IsBill_Check_Jurisdiction(Context context, string BillName);

        void AddGoodsList_Last(Context context, bool IsAdd, DataRow D_NewRow);

        /// <summary>
        /// Old_ChangeRow and Old_Index default to null and -1, so a caller adding a fresh row can
        /// leave them out; IsRun is ref so the hook can halt the add.
        /// </summary>
        void AddGoodsList_Before(Context context, ref bool IsRun, DataRow Select_GoodsRow, DataRow Old_ChangeRow = null, int Old_Index = -1);

        /// <summary>
        /// When this returns false, ErrorStr is the channel for the failure text back to the
        /// caller.
        /// </summary>
        bool Select_BarCode_Before(Context context, bool IsBarCode, string _Value, ref string ErrorStr);

        void GoodsNumber_Lable_OnClick(Context context);

        bool Btn_SelectClick_OnClick(Context context, CtrlMessage CurrCtrl);

        void BatchNo_Select_After(Context context, ref CtrlMessage CurrCtrl, int Select_Index);

        void Change_Fill_D_Ctrl_After(Context context, ref DataRow ChangeRow);

        /// <summary>
        /// comm is by ref, so further statements can be run on the same SQLite command after the
        /// local save; _DTable2 travels alongside the master and detail tables.
        /// </summary>
        void Save_NewOrder_After(Context context, ref SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _DTable2);

        void GoToCurrsor(Context context, ref bool IsDef);

        bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1);

        /// <summary>
        /// Same shape as Save_NewOrder_After, but with a SqlClient SqlCommand instead of the SQLite
        /// command.
        /// </summary>
        void Save_ChangeOnline_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _DTable2);

        void SelectBill_Server(Context context, string BillName);

        /// <summary>
        /// DTable1 and DTable2 are ref, so an implementation can add columns to them or replace
        /// them outright.
        /// </summary>
        void Create_DataTable_after(Context context, string BillName, ref DataTable DTable1, ref DataTable DTable2);

        void Del_GoodsRow_Last(Context context, string BillName, DataRow DelRow);

        /// <summary>
        /// Replacing _intent or setting IsDef to false changes or cancels what the caller opens.
        /// </summary>
        void IsShowSelectFrm(Context context, ref CtrlMessage _Ctrl, ref Intent _intent, ref bool IsDef);
    }
}
