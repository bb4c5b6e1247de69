using System;
using System.Data;
using Android.Content;

namespace XH_Bill_SN
{
    /// <summary>
    /// Optional hooks that the SN bill screen calls on its handler (Bill_SN_Activity.SaveAndGoodsList/.SaveBillOrder/.PrintAndSaveCancel/.AddGoodsList.cs). A handler that
    /// does not provide them leaves the screen's own behaviour unchanged, so each default does nothing.
    /// </summary>
    public partial interface IBill_SN_Activity
    {
        /// <summary>After the bill was saved on the device: the handler may update the server copy.</summary>
        void Save_Bill_Android_After_IsUpdate(Context context, string BillName, string Bill_XMLID, string M_Main_ID,
            string D_GoodsID_ColumnName, DataTable M_DataTable, DataTable D_DataTable, bool IsCheck)
        {
        }

        /// <summary>After the user cancelled a save.</summary>
        void SaveCancel_AfterRunEvnet(Context context)
        {
        }

        /// <summary>After a cancelled save failed.</summary>
        void SaveCancel_ExceptionRunEvnet(Context context, Exception ex)
        {
        }

        /// <summary>Before the SN table of a line is checked; the handler may change the SN settings or clear ISRun to skip the check.</summary>
        void Change_GoodsSN_IsOut(Context context, string BillName, ref FentaRix.SN_Class SN_Privilege, int Goods_Index, ref bool ISRun)
        {
        }

        /// <summary>After the goods-add check failed and its message was closed.</summary>
        void AddGoods_Verify_Callback(Context context)
        {
        }
    }
}
