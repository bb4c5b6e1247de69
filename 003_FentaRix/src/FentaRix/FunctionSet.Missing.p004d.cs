using System;
using System.Data;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Mono.Data.Sqlite;

namespace FentaRix
{
    public partial class Global_Variables
    {
        /// <summary>
        /// Members of FunctionSet that 004's bill screens call and no file declares (helper p004d), each written from its
        /// callers: Bill_Activity.24.cs (stored bill settings row), Bill_Activity.40.cs (the bill's lower-warehouse rows and
        /// their Bluetooth print), 1.1_Bill_Activity.cs (a view as a bitmap) and Bill_Check_Activity.38.cs (printer list).
        /// </summary>
        public partial class FunctionSet
        {
            /// <summary>
            /// The row of _TableName whose SqliteID is ID, read through _SqliteConn (the settings store when null is given,
            /// as Sqlite_UpdateDataRow does); null when there is none. The value is a parameter.
            /// </summary>
            public static DataRow Sqlite_FindDataRow(Context context, SqliteConnection _SqliteConn, string _TableName, string ID)
            {
                if (_SqliteConn == null)
                {
                    _SqliteConn = Global_Variables.DataBaseConnection.SqliteConn;
                }
                if (_SqliteConn.State == ConnectionState.Closed)
                {
                    _SqliteConn.Open();
                }
                using (SqliteCommand Command = new SqliteCommand("select * from " + _TableName + " where SqliteID=@SqliteID", _SqliteConn))
                {
                    Command.Parameters.AddWithValue("@SqliteID", ID ?? "");
                    DataTable Table = new DataTable(_TableName);
                    using (SqliteDataAdapter Adapter = new SqliteDataAdapter(Command))
                    {
                        Adapter.Fill(Table);
                    }
                    return Table.Rows.Count > 0 ? Table.Rows[0] : null;
                }
            }

            /// <summary>
            /// 下级仓库数据: the rows of the bill kind's lower-warehouse table ("Sm_Lower_" + the table's CE name, as
            /// Bill_Activity.40.cs names it when it re-keys them) for the bill, given as "CE|CN|BillID". The rows whose
            /// columns hold BillID are kept when any do; Data is left as it was when the table can't be read.
            /// </summary>
            public static void Get_LowerWareHouse_Data(Context context, ConnectionType ConnType, string TableAndID, ref DataTable Data, bool IsShowError)
            {
                string[] Parts = (TableAndID ?? "").Split('|');
                string TableName_CE = Parts[0];
                string BillID = Parts.Length > 2 ? Parts[2] : "";
                DataTable Table = Sqlite_ExecuteFill(context, ConnType, "select * from Sm_Lower_" + TableName_CE, IsShowError);
                if (Table == null)
                {
                    return;
                }
                DataTable Bill_Rows = Table.Clone();
                foreach (DataRow Row in Table.Rows)
                {
                    foreach (object Value in Row.ItemArray)
                    {
                        if (BillID != "" && Convert.ToString(Value) == BillID)
                        {
                            Bill_Rows.ImportRow(Row);
                            break;
                        }
                    }
                }
                Data = Bill_Rows.Rows.Count > 0 ? Bill_Rows : Table;
            }

            /// <summary>
            /// 仓库单蓝牙打印: prints the bill's header (M_Show_Table) with the lower-warehouse rows as its lines on the
            /// Bluetooth printer, as Bluetooth_Bill_Print prints a bill.
            /// </summary>
            public static bool Bluetooth_Print_WareHouse(Context context, string PrintID, string Type_Explain, DataTable M_Show_Table, DataTable M_Edit_Table,
                string BillName, string XML_BillID, DataTable WareHouse_Table, string UnitPriceStr)
            {
                return Bluetooth_Bill_Print(context, BillName, XML_BillID, M_Show_Table, WareHouse_Table ?? M_Edit_Table, "");
            }

            /// <summary>
            /// The view drawn on a white bitmap Width pixels wide and as high as the view (at most MaxHeight; MaxHeight when
            /// the view has no height yet).
            /// </summary>
            public static Bitmap PrintView_To_Bitmap(View PrintView, int Width, int MaxHeight)
            {
                int Height = PrintView != null && PrintView.Height > 0 ? Math.Min(PrintView.Height, MaxHeight) : MaxHeight;
                Bitmap Print_Bitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
                Canvas Print_Canvas = new Canvas(Print_Bitmap);
                Print_Canvas.DrawColor(Color.White);
                PrintView?.Draw(Print_Canvas);
                return Print_Bitmap;
            }

            /// <summary>
            /// 打印机选择列表: a dialog listing the PC printers (CommonVariable.PrintNumberList) with the saved choice
            /// checked (Get_Printer_Select); the caller adds what its buttons do and shows it.
            /// </summary>
            public static User_Dialog Get_Print_ShowList(Context context)
            {
                User_Dialog ShowList = new User_Dialog(context, Resource.Style.MyDialog);
                ShowList.SetTitle("请选择要打印的打印机：");
                ShowList.SetListView_Multiselect(CommonVariable.PrintNumberList, Get_Printer_Select(), null);
                return ShowList;
            }
        }
    }
}
