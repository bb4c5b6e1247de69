/*
 * Declares hook methods as one interface. Their parameters are the Android context, the bill name,
 * control lists, data rows, and SQLite or SQL Server commands, which an implementer can act on.
 * The member set closely matches IBill_SN_Activity, with a few differences: Chnage_Bill_SelecAfter
 * takes an IsNewCheck flag, the goods-update hooks take a Source_GoodsRow, Goto_SourceBill is
 * added, and AddGoodsList_Last takes no new row. No behaviour or call order is defined here. Each
 * ref parameter lets an implementation replace the value the caller sees afterwards.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Collections.Generic;
using System.Data;
using static FentaRix.Struct_Class;
using Mono.Data.Sqlite;
using System.Data.SqlClient;
using Android.Content.Res;
using XH_Bill;

namespace XH_Bill_SN
{
    public interface IBill_SN_Check_Activity
    {
        /// <summary>
        /// IsTrue is passed by ref, so whatever an implementation assigns becomes the caller's
        /// result.
        /// </summary>
        void SN_isOneGoods_Handle(Context context, string BillName, ref bool IsTrue);
        /// <summary>
        /// _Barcode is passed by ref, so an implementation may rewrite the scanned value before the
        /// caller uses it.
        /// </summary>
        void SN_Barcode_Handle(Context context, string BillName, ref string _Barcode);
        void Save_SetIng_Last(Context context, string Bill_Name);
        void Bill_TemporaryDel_Last(Context context, string Bill_Name, bool IsNew);
        void Bill_TemporaryFill_Last(Context context, string Bill_Name, bool IsNew);
        void Bill_StockChange_Last(ref CtrlMessage _Ctrl);
        void OnCreate_Before(Context context, string BillName);
        void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn);
        void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl);
        /// <summary>
        /// Compared with ComBox_Change above, this hook adds a by-ref IsChangeState flag that the
        /// implementation can set for the caller.
        /// </summary>
        void ComBoxText_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref bool IsChangeState);
        void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow);
        void GoodsList_Add_FormulaList_before(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);
        void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);
        void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow);
        /// <summary>
        /// IsNewCheck is the extra argument this interface adds to the IBill_SN_Activity version of
        /// this hook.
        /// </summary>
        void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow, bool IsNewCheck);
        void Chnage_Bill_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, DataRow MRow);
        /// <summary>
        /// Source_GoodsRow is passed by ref alongside the update and add rows, so an implementation
        /// can read or replace that row as well.
        /// </summary>
        void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow, ref DataRow Source_GoodsRow);
        void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow, ref DataRow Source_GoodsRow);
        bool Goto_SourceBill(Context context, string BillName, ref Bundle bundle1);
        bool IsBill_Check_Jurisdiction(Context context, string BillName);
        void AddGoodsList_Last(Context context, bool IsAdd);
        void AddGoodsList_Before(Context context, ref bool IsRun);
        bool Select_BarCode_Before(Context context, bool IsBarCode, string _Value, ref string ErrorStr);
        bool Btn_SelectClick_OnClick(Context context, CtrlMessage CurrCtrl);
        void GoodsNumber_Lable_OnClick(Context context);
        void BatchNo_Select_After(Context context, ref CtrlMessage CurrCtrl, int Select_Index);
        void Change_Fill_D_Ctrl_After(Context context, ref DataRow ChangeRow);
        void GoToCurrsor(Context context, ref bool IsDef);
        bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1);
        /// <summary>
        /// The local save hook receives a Mono SqliteCommand by ref, and the online hook below
        /// receives a SqlCommand. Both also get the master ID and the three tables.
        /// </summary>
        void Save_NewOrder_After(Context context, ref SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _STable);
        void Save_ChangeOnline_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _STable);
        void Del_GoodsRow_Last(Context context, string BillName, DataRow DelRow);
        /// <summary>
        /// _intent and IsDef are both by ref, so an implementation may swap the Intent and set the
        /// flag the caller reads afterwards.
        /// </summary>
        void IsShowSelectFrm(Context context,ref CtrlMessage _Ctrl,ref Intent _intent,ref bool IsDef);
        void IsAdd_Right_SetInge_View(Context context, ref LinearLayout Right_Layout);
        void IsShow_Detail_Image(Context context, string BillName, ref bool IsShowImage);
        void Detail_Image_Select(Context context, string BillName, string GoodsID, DataRow GoodsRow, ref Bitmap _Bitmap);
    }
}
