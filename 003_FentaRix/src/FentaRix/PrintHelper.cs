using System;
using System.Data;
using System.Text;
using Android.Content;

namespace FentaRix
{
    /// <summary>藍牙打印: the connection check and the price-tag print used by the print entry points.</summary>
    public static class PrintHelper
    {
        /// <summary>
        /// True when the shared Bluetooth service is connected. Otherwise the print error is shown
        /// (IsShowMessage) and the last device is connected again (IsReconnect).
        /// </summary>
        public static bool Check_BlueTooth_IsConnect(Context context, bool IsShowMessage, bool IsReconnect, string BillName)
        {
            BluetoothChatService service = Global_Variables.CommonVariable.BlueTooth_chatService;
            if (service != null && service.IsConnectState)
            {
                return true;
            }
            if (IsReconnect && service != null && service.CurrDevice != null)
            {
                service.Connect(service.CurrDevice);
            }
            if (IsShowMessage)
            {
                Global_Variables.FunctionSet.MessgeError(context, null, context.GetString(Resource.String.BlueToothPrtErrorTitle), context.GetString(Resource.String.BlueToothPrtErrorEvent), BillName, false);
            }
            return false;
        }

        /// <summary>
        /// One price tag: the app's own printer hook first (ISystemClass.Price_Tag_Print_Other),
        /// then, unless the hook took over, the built-in label print.
        /// </summary>
        public static bool PrintPriceTag(Context context, BluetoothChat printer, DataRow Goods_DataRow, string BarCode_Value, string GoodsCode_Value, DataTable GoodsMessageTable, DataTable PriceTable, DataTable StockTable, string Goods_LabColumn, string Goods_ValueColumn, string Price_LabColumn, string Price_ValueColumn, string Stock_LabColumn, string Stock_ValueColumn)
        {
            bool printed = false;
            try
            {
                bool isDefPrint = true;
                if (Global_Variables.ISystemClass != null)
                {
                    printed = Global_Variables.ISystemClass.Price_Tag_Print_Other(context, ref isDefPrint, Goods_DataRow, BarCode_Value, GoodsCode_Value, GoodsMessageTable, PriceTable, StockTable, Goods_LabColumn, Goods_ValueColumn, Price_LabColumn, Price_ValueColumn, Stock_LabColumn, Stock_ValueColumn);
                }
                if (isDefPrint && printer != null)
                {
                    printed = printer.Price_Tag_Print(BarCode_Value, GoodsCode_Value, GoodsMessageTable, PriceTable, StockTable, Goods_LabColumn, Goods_ValueColumn, Price_LabColumn, Price_ValueColumn, Stock_LabColumn, Stock_ValueColumn);
                }
            }
            catch
            {
                printed = false;
            }
            if (!printed)
            {
                Global_Variables.FunctionSet.MessgeError(context, null, context.GetString(Resource.String.BlueToothPrtErrorTitle), context.GetString(Resource.String.BlueToothPrtErrorEvent), "", false);
            }
            return printed;
        }
    }

    /// <summary>系統函數 of the socket print: its messages and the bill text.</summary>
    public static class Lib_System
    {
        public static void MessgeError(Context context, Exception ex, string ErrorStr, string _Title, bool IsShow)
        {
            Global_Variables.FunctionSet.MessgeError(context, ex, ErrorStr, _Title, "", IsShow);
        }

        /// <summary>
        /// The bill as printer text: the bill name, each head field as "column: value" from the
        /// first head row, then one line per detail row with its values separated by spaces
        /// (with the column names first when IsShowTitle). Lines end with CR LF. "" when there is
        /// no head row.
        /// </summary>
        public static string GetBillData(Context context, string BillName, DataTable M_Table, DataTable D_Table, bool IsShowTitle)
        {
            if (M_Table == null || M_Table.Rows.Count == 0)
            {
                return "";
            }
            StringBuilder text = new StringBuilder();
            text.Append(BillName).Append("\r\n");
            foreach (DataColumn column in M_Table.Columns)
            {
                text.Append(column.ColumnName).Append(": ").Append(Convert.ToString(M_Table.Rows[0][column])).Append("\r\n");
            }
            if (D_Table != null)
            {
                text.Append("\r\n");
                if (IsShowTitle)
                {
                    string[] names = new string[D_Table.Columns.Count];
                    for (int i = 0; i < names.Length; i++)
                    {
                        names[i] = D_Table.Columns[i].ColumnName;
                    }
                    text.Append(string.Join(" ", names)).Append("\r\n");
                }
                foreach (DataRow row in D_Table.Rows)
                {
                    string[] values = new string[D_Table.Columns.Count];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = Convert.ToString(row[i]);
                    }
                    text.Append(string.Join(" ", values)).Append("\r\n");
                }
            }
            text.Append("\r\n\r\n\r\n");
            return text.ToString();
        }
    }

    /// <summary>標籤打印資料 of the socket print.</summary>
    public static class BillHelper
    {
        /// <summary>The bill text (Lib_System.GetBillData) in the library's text encoding (GB2312).</summary>
        public static byte[] GetPrintLabelData(Context context, string BillName, DataTable M_Table, DataTable D_Table, string PrintNum, string Other)
        {
            return Encoding.GetEncoding(GM_Setup.M_Encoding).GetBytes(Lib_System.GetBillData(context, BillName, M_Table, D_Table, true));
        }
    }
}
