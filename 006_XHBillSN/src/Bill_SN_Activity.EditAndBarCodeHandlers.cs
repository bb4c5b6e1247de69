/*
 * Gives the Bill_SN_Activity screen its print, clear-field, focus-style and barcode handlers as
 * small classes whose fields hold the state each handler needs. Bluetooth printing loads the
 * master row and detail rows for one bill id and hands both tables to
 * FunctionSet.Bluetooth_Bill_Print. On a PDA the rows come from local SQLite. Otherwise they come
 * from SQL Server, with a local SQLite reload when either result is null. PC printing joins the
 * checked printer numbers into a comma list and stores it in Struct_Print_Data.Bill_Print_SN.
 * User_ChangeClass.Andriod_To_PC_Print_IsDef then decides whether FunctionSet.Andriod_To_PC_Print
 * runs. The other classes reset edit fields, restyle a row on focus, forward key events to the
 * activity, or run goods lookups.
 */
using System;
using System.Data;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region 单据打印事件

        /// <summary>
        /// 蓝牙打印单据
        /// </summary>
        private sealed partial class BillPrintHandler
        {
            internal void OnPrintClick(object sender, EventArgs e)
            {
                // Both tables start empty rather than null. On a non-PDA device with an empty
                // SeedID neither branch below runs, so these empty tables go to the printer
                // unchanged.
                DataTable dtm = new DataTable();
                DataTable dtd = new DataTable();
                // On a PDA the bill is read from the local SQLite database, using the "表名称" (table
                // name) column of the master and detail configuration rows.
                if (CommonVariable.System_IsPDA)
                {
                    string M_Name = Host.M_SqlRow["表名称"].ToString();
                    string D_Name = Host.D_SqlRow["表名称"].ToString();
                    // A blank configured name is replaced by a text that names M_TableName_CE and
                    // asks the user to contact support. That text then sits in the FROM clause of
                    // the query built below.
                    if (string.IsNullOrWhiteSpace(M_Name))
                    {
                        M_Name = "表" + Host.M_TableName_CE + "为空,请联系客服人员.";
                    }
                    if (string.IsNullOrWhiteSpace(D_Name))
                    {
                        D_Name = "表" + Host.D_TableName_CE + "为空,请联系客服人员.";
                    }

                    // The master query selects the bill by its own id column. The detail query at
                    // 45 filters by the foreign key D_M_ID_ColumnName but formats SeedID with
                    // M_ID_ColumnType, because both columns hold the same bill id.
                    string SqlString_m = @"select * from " + M_Name + @" where
                            " + Host.M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(SeedID, Host.M_ID_ColumnType);

                    string SqlString_d = @"select * from " + D_Name + @" where
                            " + Host.D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(SeedID, Host.M_ID_ColumnType);

                    dtm = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Local, SqlString_m, false, "", 60, false, true);
                    dtd = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Local, SqlString_d, false, "", 60, false, true);
                }
                else if (SeedID != "")
                {
                    // Off a PDA, the table names come from the "F_IsOnline" column of the
                    // configuration rows, and the queries run against SQL Server.
                    string SqlString_m = @"select * from " + Host.M_SqlRow["F_IsOnline"].ToString() + @" where
                            " + Host.M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(SeedID, Host.M_ID_ColumnType);
                    string SqlString_d = @"select * from " + Host.D_SqlRow["F_IsOnline"].ToString() + @" where
                            " + Host.D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(SeedID, Host.M_ID_ColumnType);

                    dtm = FunctionSet.SqlServer_ExecuteFill(context, null, SqlString_m, false, "", 60, false);
                    dtd = FunctionSet.SqlServer_ExecuteFill(context, null, SqlString_d, false, "", 60, false);

                    // If either server result is null, both tables are reloaded from local SQLite.
                    // The master and detail rows then always come from the same source. The
                    // blank-name substitution works as in the PDA branch.
                    if (dtm == null || dtd == null)
                    {
                        string Tablem = Host.M_SqlRow["表名称"].ToString();
                        string Tabled = Host.D_SqlRow["表名称"].ToString();
                        if (string.IsNullOrWhiteSpace(Tablem))
                        {
                            Tablem = "表" + Host.M_TableName_CE + "为空,请联系客服人员.";
                        }
                        if (string.IsNullOrWhiteSpace(Tabled))
                        {
                            Tabled = "表" + Host.D_TableName_CE + "为空,请联系客服人员.";
                        }
                        SqlString_m = @"select * from " + Tablem + @" where
                            " + Host.M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(SeedID, Host.M_ID_ColumnType);
                        SqlString_d = @"select * from " + Tabled + @" where
                            " + Host.D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(SeedID, Host.M_ID_ColumnType);

                        dtm = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Local, SqlString_m, false, "", 60, false, true);
                        dtd = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Local, SqlString_d, false, "", 60, false, true);
                    }
                }

                // The last argument is the host's PC_Print_BtnText. PrintConfirmDialog.PrintBill
                // passes "" in its place.
                FunctionSet.Bluetooth_Bill_Print(context, Host.BillName, Host.Bill_XMLID, dtm, dtd, Host.D_GoodsID_ColumnName, Host.PC_Print_BtnText);
            }
        }

        /// <summary>
        /// 选择要使用的打印机编号后打印
        /// </summary>
        private sealed class PrintNumberSelector
        {
            /// <summary>
            /// One flag per entry of CommonVariable.PrintNumberList, matched by index.
            /// </summary>
            public bool[] ListSelect;
            /// <summary>
            /// Should start as "". The first checked number is then stored without a leading comma,
            /// and later ones are appended after a comma.
            /// </summary>
            public string PC_Number_List;
            public BillPrintHandler PrintContext;

            internal void PrintSelected(object sender, EventArgs e)
            {
                try
                {
                    // Example: flags {true, false, true} with PrintNumberList {"1", "2", "3"}
                    // yield "1,3".
                    for (int i = 0; i < ListSelect.Length; i++)
                    {
                        if (ListSelect[i])
                        {
                            if (PC_Number_List == "")
                            {
                                // The ?? "" keeps a null first entry from leaving the list null. A
                                // later null entry concatenates as empty and adds only a comma.
                                PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            }
                            else
                            {
                                PC_Number_List = PC_Number_List + "," + CommonVariable.PrintNumberList[i];
                            }
                        }
                    }

                    // When nothing is checked, Bill_Print_SN keeps whatever value it held before.
                    if (PC_Number_List != "")
                        Struct_Print_Data.Bill_Print_SN = PC_Number_List;

                    // The bill id and the NewOrder flag are taken from the BillPrintHandler that
                    // this selector was given.
                    Bill_SN_Activity host = PrintContext.Host;
                    bool b_print = true;
                    // b_print starts true and is passed by ref. Andriod_To_PC_Print_IsDef can set
                    // it false, and the default PC print on the next line is then skipped.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(host, host.BillName, host.M_ID_ColumnName, PrintContext.SeedID, host.D_M_ID_ColumnName, PrintContext.SeedID, host.Bill_XMLID, PrintContext.NewOrder, ref b_print);

                    if (b_print) FunctionSet.Andriod_To_PC_Print(host, host.BillName, host.M_ID_ColumnName, PrintContext.SeedID, host.D_M_ID_ColumnName, PrintContext.SeedID, host.Bill_XMLID, PrintContext.NewOrder, false);
                }
                catch { }
            }
        }

        /// <summary>
        /// 列表选择打印机编号后打印
        /// </summary>
        private sealed class ListPrintSelector
        {
            public User_Dialog ShowList_P;
            public PrintNumberSelector NumberSelector;

            /// <summary>
            /// Does the same joining as PrintSelected, with two differences. It reads the flags
            /// from the dialog's ListItemChecked, whose indices must match PrintNumberList. It
            /// appends into NumberSelector.PC_Number_List, so the joined list stays on that
            /// selector object.
            /// </summary>
            internal void OnConfirm(object sender, EventArgs e)
            {
                try
                {
                    for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
                    {
                        if (ShowList_P.ListItemChecked[i])
                        {
                            if (NumberSelector.PC_Number_List == "")
                            {
                                NumberSelector.PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            }
                            else
                            {
                                NumberSelector.PC_Number_List = NumberSelector.PC_Number_List + "," + CommonVariable.PrintNumberList[i];
                            }
                        }
                    }

                    if (NumberSelector.PC_Number_List != "")
                        Struct_Print_Data.Bill_Print_SN = NumberSelector.PC_Number_List;

                    BillPrintHandler print = NumberSelector.PrintContext;
                    Bill_SN_Activity host = print.Host;
                    bool b_print = true;
                    // b_print works as in PrintSelected: the call may clear it to suppress the
                    // FunctionSet print.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(host, host.BillName, host.M_ID_ColumnName, print.SeedID, host.D_M_ID_ColumnName, print.SeedID, host.Bill_XMLID, print.NewOrder, ref b_print);

                    if (b_print) FunctionSet.Andriod_To_PC_Print(host, host.BillName, host.M_ID_ColumnName, print.SeedID, host.D_M_ID_ColumnName, print.SeedID, host.Bill_XMLID, print.NewOrder, false);
                }
                catch { }
            }
        }

        /// <summary>
        /// 打印确认框
        /// </summary>
        private sealed class PrintConfirmDialog
        {
            public Context context;
            public string PrintID;
            public Bill_SN_Activity ActivityRef;
            public EventHandler PrintHandler;

            /// <summary>
            /// Button1 uses a handler cached in the static ButtonHandlers.ClickEvent24 and created
            /// on first use. Button2 uses PrintHandler, which is built from PrintBill once and kept
            /// on this instance, so repeated calls reuse the same delegate.
            /// </summary>
            internal void ShowDialog()
            {
                User_Dialog dialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
                dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                dialog.SetMessage(ResourceStrings.ReadStoredString(19426));
                dialog.SetButton1(ResourceStrings.ReadStoredString(410), ButtonHandlers.ClickEvent24 ?? (ButtonHandlers.ClickEvent24 = new EventHandler(ButtonHandlers.Instance.OnAction22)));
                dialog.SetButton2(ResourceStrings.ReadStoredString(1466), PrintHandler ?? (PrintHandler = new EventHandler(PrintBill)));
                dialog.Show();
            }

            /// <summary>
            /// Loads the bill by PrintID the same way OnPrintClick loads it by SeedID. The non-PDA
            /// branch here runs without an empty-id check, and the final print call passes "" as
            /// its last argument.
            /// </summary>
            internal void PrintBill(object sender, EventArgs e)
            {
                DataTable dtm = new DataTable();
                DataTable dtd = new DataTable();
                if (CommonVariable.System_IsPDA)
                {
                    string M_Name = ActivityRef.M_SqlRow["表名称"].ToString();
                    string D_Name = ActivityRef.D_SqlRow["表名称"].ToString();
                    if (string.IsNullOrWhiteSpace(M_Name))
                    {
                        M_Name = "表" + ActivityRef.M_TableName_CE + "为空,请联系客服人员.";
                    }
                    if (string.IsNullOrWhiteSpace(D_Name))
                    {
                        D_Name = "表" + ActivityRef.D_TableName_CE + "为空,请联系客服人员.";
                    }

                    string SqlString_m = @"select * from " + M_Name + @" where
                            " + ActivityRef.M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, ActivityRef.M_ID_ColumnType);

                    string SqlString_d = @"select * from " + D_Name + @" where
                            " + ActivityRef.D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, ActivityRef.M_ID_ColumnType);

                    dtm = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Local, SqlString_m, false, "", 60, false, true);
                    dtd = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Local, SqlString_d, false, "", 60, false, true);
                }
                else
                {
                    // Same SQL Server query as in OnPrintClick, using the "F_IsOnline" table
                    // names.
                    string SqlString_m = @"select * from " + ActivityRef.M_SqlRow["F_IsOnline"].ToString() + @" where
                            " + ActivityRef.M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, ActivityRef.M_ID_ColumnType);
                    string SqlString_d = @"select * from " + ActivityRef.D_SqlRow["F_IsOnline"].ToString() + @" where
                            " + ActivityRef.D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, ActivityRef.M_ID_ColumnType);

                    dtm = FunctionSet.SqlServer_ExecuteFill(context, null, SqlString_m, false, "", 60, false);
                    dtd = FunctionSet.SqlServer_ExecuteFill(context, null, SqlString_d, false, "", 60, false);

                    // A null result from either server query triggers the local SQLite reload of
                    // both tables.
                    if (dtm == null || dtd == null)
                    {
                        string Tablem = ActivityRef.M_SqlRow["表名称"].ToString();
                        string Tabled = ActivityRef.D_SqlRow["表名称"].ToString();
                        if (string.IsNullOrWhiteSpace(Tablem))
                        {
                            Tablem = "表" + ActivityRef.M_TableName_CE + "为空,请联系客服人员.";
                        }
                        if (string.IsNullOrWhiteSpace(Tabled))
                        {
                            Tabled = "表" + ActivityRef.D_TableName_CE + "为空,请联系客服人员.";
                        }
                        SqlString_m = @"select * from " + Tablem + @" where
                            " + ActivityRef.M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, ActivityRef.M_ID_ColumnType);
                        SqlString_d = @"select * from " + Tabled + @" where
                            " + ActivityRef.D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, ActivityRef.M_ID_ColumnType);

                        dtm = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Local, SqlString_m, false, "", 60, false, true);
                        dtd = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Local, SqlString_d, false, "", 60, false, true);
                    }
                }

                FunctionSet.Bluetooth_Bill_Print(context, ActivityRef.BillName, ActivityRef.Bill_XMLID, dtm, dtd, ActivityRef.D_GoodsID_ColumnName, "");
            }
        }

        #endregion

        #region 返回事件

        /// <summary>
        /// 新建单据
        /// </summary>
        private sealed class AutoBillUpdater
        {
            public Context context;
            public Bill_SN_Activity AutoUpdateOwner;

            /// <summary>
            /// Both methods make the same call, Auto_UpdateBill with true as the second argument,
            /// using the stored context.
            /// </summary>
            internal void RunAutoUpdate()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }

            internal void RunAutoUpdateAlt()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
        }

        /// <summary>
        /// 打印报错
        /// </summary>
        private sealed class ErrorReporter
        {
            public Exception Error;
            public AutoBillUpdater ErrorContext;

            /// <summary>
            /// Dismiss is wrapped in its own try, so a null or already closed UShowDialog cannot
            /// stop the error message or the switch to a new bill.
            /// </summary>
            internal void ShowError()
            {
                try
                {
                    ErrorContext.AutoUpdateOwner.UShowDialog.Dismiss();
                }
                catch { }
                // The shown text prefixes the exception message with a note that printing may have
                // failed. BillName ?? "" passes an empty name when the bill has none.
                FunctionSet.MessgeError(ErrorContext.context, Error, "打印处理中可能发生了错误," + Error.Message, "打印错误", ErrorContext.AutoUpdateOwner.BillName ?? "", true);
                // After the error is reported, the activity moves on to a new bill, whatever state
                // the print left.
                ErrorContext.AutoUpdateOwner.Enter_NewOrderBill();
            }
        }

        #endregion

        #region 特殊事件

        /// <summary>
        /// 清空文本
        /// </summary>
        private sealed class SingleEditHolder
        {
            public EditText N_Edit;
            public ControlHolder ControlHolder;

            /// <summary>
            /// Clearing ShowText and ReturnID with the box keeps the control's stored selection in
            /// step with the empty text. Without it, a cleared box could still carry the old
            /// returned id.
            /// </summary>
            internal void ClearField(object sender, EventArgs e)
            {
                try
                {
                    N_Edit.Text = "";
                    ControlHolder.NewCtrl.ShowText = "";
                    ControlHolder.NewCtrl.ReturnID = "";
                }
                catch { }
            }
        }

        /// <summary>
        /// Holds one CtrlMessage in a field, so SingleEditHolder assigns its members through
        /// ControlHolder.NewCtrl in place.
        /// </summary>
        private sealed class ControlHolder
        {
            public Struct_Class.CtrlMessage NewCtrl;
        }

        /// <summary>
        /// 清空两个文本
        /// </summary>
        private sealed class DoubleEditHolder
        {
            public EditText N_Edit1;
            public Struct_Class.CtrlMessage NewCtrl_1;
            public EditText N_Edit2;
            public Struct_Class.CtrlMessage NewCtrl_2;

            /// <summary>
            /// Resets only the first pair. ClearSecondField resets the second pair the same way, so
            /// each clear button affects one field.
            /// </summary>
            internal void ClearFirstField(object sender, EventArgs e)
            {
                try
                {
                    N_Edit1.Text = "";
                    NewCtrl_1.ShowText = "";
                    NewCtrl_1.ReturnID = "";
                }
                catch { }
            }

            internal void ClearSecondField(object sender, EventArgs e)
            {
                try
                {
                    N_Edit2.Text = "";
                    NewCtrl_2.ShowText = "";
                    NewCtrl_2.ReturnID = "";
                }
                catch { }
            }
        }

        /// <summary>
        /// 数量框获得焦点时改变背景
        /// </summary>
        private sealed class NumberFocusStyler
        {
            public EditText N_Edit_Number;
            public TableRow tableRow_Number;

            /// <summary>
            /// Reads N_Edit_Number.IsFocused rather than the event args, so the row background
            /// follows that box's own focus state whichever view raised the event.
            /// </summary>
            internal void UpdateFocusBackground(object tabsender, View.FocusChangeEventArgs e)
            {
                try
                {
                    if (N_Edit_Number.IsFocused)
                    {
                        tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                    }
                    else
                    {
                        tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                    }
                }
                catch { }
            }
        }

        private sealed class EditHandlers
        {
            public EditText N_Edit;
            public Bill_SN_Activity ActivityRef;

            /// <summary>
            /// Forwards to the activity's handler with the stored EditText as sender and null event
            /// args. Both forwarding methods work this way.
            /// </summary>
            internal void OnGoodsNumberKeyUp(object sender, EventArgs e)
            {
                ActivityRef.GoodsNumber_KeyUpEvent(N_Edit, null);
            }

            internal void OnSelectTextKeyUp(object sender, EventArgs e)
            {
                ActivityRef.SelectText_KeyUpEvent(N_Edit, null);
            }
        }

        #endregion

        #region 特殊方法

        /// <summary>
        /// 按条码查询商品
        /// </summary>
        private sealed class BarCodeScanTask
        {
            public Context context;
            public Bill_SN_Activity BillActivity;

            /// <summary>
            /// Passes true with the trimmed barcode text. SelectGoodsByName below passes false and
            /// an empty string instead. The string result of Goods_SelectMessage is returned
            /// unchanged.
            /// </summary>
            internal string SelectGoodsByBarcode()
            {
                return BillActivity.Goods_SelectMessage(context, true, BillActivity.EText_Barcode.Text.Trim(), "", ResourceStrings.ReadStoredString(1338), null);
            }
        }

        /// <summary>
        /// 查询商品
        /// </summary>
        private sealed class GoodsMessageProvider
        {
            public Context context;
            public Bill_SN_Activity BillActivityRef;

            internal string SelectGoodsByName()
            {
                return BillActivityRef.Goods_SelectMessage(context, false, "", "", ResourceStrings.ReadStoredString(1338), null);
            }
        }

        /// <summary>
        /// 检查相关BarCode条码
        /// </summary>
        private sealed partial class BarCodeSelectContext
        {
            public string BarCode_String;
            public DataTable BarCode_Table;
            public ActivityState ScanState;
            public EventHandler<DialogClickEventArgs> BarcodeDialogHandler;

            /// <summary>
            /// Signals a failed barcode with a sound, a vibration and an error message that embeds
            /// BarCode_String. It then empties the barcode box and sets select-all-on-focus, so the
            /// next entry replaces any text rather than appending to it.
            /// </summary>
            internal void ShowBarcodeError()
            {
                FunctionSet.Play_Error_Sound(ScanState.Activity, ResourceStrings.ReadStoredString(10586));
                FunctionSet.Start_Vibration(ScanState.Activity);
                FunctionSet.MessgeError(ScanState.Activity, null, "该仓库不存在条码为[" + BarCode_String + ResourceStrings.ReadStoredString(10758), "", "", true);
                ScanState.Activity.EText_Barcode.Text = "";
                ScanState.Activity.EText_Barcode.SetSelectAllOnFocus(true);
            }
        }

        #endregion
    }
}
