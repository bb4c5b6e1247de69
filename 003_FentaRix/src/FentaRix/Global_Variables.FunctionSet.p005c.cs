using System;
using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// FunctionSet members and the nested CommonStr texts that the FZ screens (005) call and that no
    /// file declared, written from their callers.
    /// </summary>
    public partial class Global_Variables
    {
        public partial class CommonVariable
        {
            /// <summary>
            /// Columns of a stored bill line that the FZ bill screen reads when a line is tapped
            /// (005 _______.axml.cs): its XML bill ID, its data (show-format) string, and the input
            /// flag of the goods-name control's settings row. Like the other CommonVariable column
            /// names, they come from the hidden string table.
            /// </summary>
            public static string Goods_ConditionWZName = HiddenStrings.HiddenStringTable.Get("Goods_ConditionWZName");
            public static string Goods_DataStrName = HiddenStrings.HiddenStringTable.Get("Goods_DataStrName");
            public static string Com_InputName = HiddenStrings.HiddenStringTable.Get("Com_InputName");
        }

        /// <summary>Fixed texts of the FZ number keypad (005 FZ_Class.cs).</summary>
        public static partial class CommonStr
        {
            /// <summary>The typed quantity is not a number.</summary>
            public static readonly string FloatTypeError = HiddenStrings.HiddenStringTable.Get("FloatTypeError");
        }

        public partial class FunctionSet
        {
            /// <summary>
            /// Sets a line control's value and shows it in its field (005 Bill_FZ_Activity.22.cs clears
            /// the price, batch and stock fields after an add with "").
            /// </summary>
            public static void SelectView(Context context, ref Struct_Class.CtrlMessage Ctrl, string Value)
            {
                if (Ctrl == null)
                {
                    return;
                }
                Ctrl.ShowText = Value;
                Ctrl.ReturnID = Value;
                if (Ctrl.CtrlName is TextView view)
                {
                    view.Text = Value;
                }
            }

            /// <summary>Look-ups in the local (PDA) tables.</summary>
            public static class SqliteTable
            {
                /// <summary>
                /// The rows of the local table TableName that match Filter (a DataTable.Select
                /// filter, the control's SelectSQL setting); no rows when nothing matches.
                /// </summary>
                public static DataRow[] Select_Rows(string Filter, string TableName)
                {
                    DataTable dt = Sqlite_ExecuteFill(null, ConnectionType.Default, "SELECT * FROM " + TableName, false);
                    if (dt == null)
                    {
                        return new DataRow[0];
                    }
                    return dt.Select(Filter);
                }
            }

            /// <summary>
            /// Puts Items in the list the adapter shows (ListItems), refreshes it and keeps the
            /// first line at Position (005 Bill_FZ_Check_Activity.22.cs after an add).
            /// </summary>
            public static void RefreshListView_Focus(List<GridViewType> Items, int Position, int Top, List<GridViewType> ListItems, GridViewAdapter Adapter)
            {
                if (ListItems != null && Items != null && !ReferenceEquals(Items, ListItems))
                {
                    ListItems.Clear();
                    ListItems.AddRange(Items);
                }
                if (Adapter != null)
                {
                    Adapter.NotifyDataSetChanged();
                }
            }

            /// <summary>
            /// Prints a receipt text on the connected Bluetooth printer, Count times: the title line,
            /// then the text (005 Bill_FZ_Check_Activity.3.cs, the WeChat pay receipt). Without a
            /// connected printer nothing is printed and, when IsShowError, the user is told.
            /// </summary>
            public static bool AppPrint(Context context, int Count, string Title, string Text, bool IsShowError, bool IsDebug)
            {
                try
                {
                    if (CommonVariable.BlueTooth_chatService == null)
                    {
                        throw new Exception("蓝牙打印机未连接！");
                    }
                    byte[] content = System.Text.Encoding.GetEncoding("GB18030").GetBytes(Title + "\n" + Text + "\n\n\n");
                    for (int i = 0; i < Count; i++)
                    {
                        CommonVariable.BlueTooth_chatService.Write(content);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    if (IsShowError)
                    {
                        MessgeError(context, ex, "", "打印失败", "", true);
                    }
                    return false;
                }
            }

            /// <summary>Tells the other screens to read their data again: a broadcast with Action as its action.</summary>
            public static void BroadcastRefreshData(Context context, string Action)
            {
                Intent intent = new Intent();
                intent.SetAction(Action);
                context.SendBroadcast(intent);
            }

            /// <summary>
            /// Sends the bill SeedID to the PC print service on the printers of PC_Number_List (005
            /// Bill_FZ_Check_Activity.36.cs) and answers the printer (IP:端口) of the request, "" when
            /// the service did not name one.
            /// </summary>
            public static string Bluetooth_P_ShowQR(Context context, string BillName, string XML_BillID, string SeedID, string PC_Number_List)
            {
                Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                Andriod_To_PC_Print(context, BillName, "", SeedID, "", SeedID, XML_BillID, "", true);
                return Printer_IP_Port_S;
            }

            /// <summary>
            /// A blank spacer of the given height (and width, when not 0) in the HTML-like markup that
            /// the FZ screens put between SpanScript_Start and SpanScript_End (005 Bill_FZ_Activity_1.cs:
            /// the line breaks of the stock list and of the wait message).
            /// </summary>
            public static string HTTP_Get_Height(int Height, int Width)
            {
                return "<div style=\"height:" + Height + "px" + (Width > 0 ? ";width:" + Width + "px" : "") + "\"></div>";
            }
            /// <summary>
            /// Reads Columns of Table where Where holds (005 _______.axml.cs, the header look-up of a
            /// stored bill) and answers the result as bytes (the table's XML with its schema), null
            /// when the read fails. Mode "Select" reads; Top below 1 reads every row.
            /// ConnString names the connection of the control's setting; the bill's connection is used.
            /// </summary>
            public static byte[] Select_ComboBox(string ConnString, string Table, string Columns, string Where, string Mode, int Top)
            {
                try
                {
                    string sql = "SELECT " + (Top > 0 ? "TOP " + Top + " " : "") + Columns + " FROM " + Table + (string.IsNullOrEmpty(Where) ? "" : " WHERE " + Where);
                    DataTable dt = ExecuteFill(null, sql, null, false, false);
                    if (dt == null)
                    {
                        return null;
                    }
                    if (string.IsNullOrEmpty(dt.TableName))
                    {
                        dt.TableName = "Table";
                    }
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        dt.WriteXml(stream, XmlWriteMode.WriteSchema);
                        return stream.ToArray();
                    }
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>The table that Select_ComboBox answered as bytes; null for bytes that hold none.</summary>
            public static object BytesToObject(byte[] Bytes)
            {
                try
                {
                    DataTable dt = new DataTable();
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream(Bytes))
                    {
                        dt.ReadXml(stream);
                    }
                    return dt;
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
