using System.Data;
using Android.Content;
using FentaRix;

namespace XH_Bill
{
    // Members of User_ChangeClass that Bill_Assemble_Activity's halves call and no file declares (helper p004h).
    public partial class User_ChangeClass
    {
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
        /// 自动选择商品调出序列号界面 (Bill_Assemble_Activity.31.cs), the serial-number counterpart of
        /// Bill_Selected_AutoShowBatch. The customer interface has no such member, so without a row or a handler the
        /// serial-number screen is not opened automatically.
        /// </summary>
        public static bool Bill_Selected_AutoShowSeries(string BillName, bool IsCheck, ref DataRow SelectRow, ref bool IsNoStockShow)
        {
            return false;
        }

        /// <summary>
        /// 更新数据表 (LandeRio/Bill_Assemble_Activity.2.cs): after the save hook handed back changed tables, the screen's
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
    }
}
