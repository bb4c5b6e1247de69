using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Annotation;
using FentaRix;
using static FentaRix.Global_Variables;
#if MISSING_NAMESPACE // no such class in the project; nothing in this file uses it
using static FentaRix.Loading_Class;
#endif
using static FentaRix.User_Dialog;
#if MISSING_NAMESPACE // no such class in the project; nothing in this file uses it
using static FentaRix.Set_TableLayoutClass;
#endif
using Android.Runtime;
using Android.Views.InputMethods;
using System.Threading;
#if MISSING_NAMESPACE // no such class in the project; nothing in this file uses it
using static FentaRix.Net_Client_Class;
#endif
using Android.Net;
using Android.Bluetooth;
using Android.Graphics;
#if MISSING_NAMESPACE // no such class in the project; nothing in this file uses it
using static FentaRix.MyWebSocket_Class;
#endif

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {

        #region 加载完成后，立即打印订单

        /// <summary>
        /// Runs inside the loading dialog's callback. It reads the bill's header and lines for
        /// PrintID and passes both tables to the Bluetooth bill printer. On a PDA it reads only
        /// local SQLite; otherwise it reads SQL Server and falls back to SQLite when either query
        /// returns null.
        /// </summary>
        private void PrintOrder_2(string PrintID)
        {
            Context context = this;
            UShowDialog = new User_Dialog(context).ShowDialog_Loading(
                ref Dialog_Bill, "正在准备打印内容", new EventHandler<EventArgs>((object e, EventArgs i) =>
                {
                    DataTable Master_Table = new DataTable();
                    DataTable D_Table = new DataTable();

                    if (CommonVariable.System_IsPDA)
                    {
                        string Master = M_SqlRow["SqliteName"].ToString();
                        if (string.IsNullOrWhiteSpace(Master))
                        {
                            Master = "Sm_Bluetooth_Print_" + M_TableName_CE;
                        }

                        string Detail = D_SqlRow["SqliteName"].ToString();
                        if (string.IsNullOrWhiteSpace(Detail))
                        {
                            Detail = "Sm_Bluetooth_Print_" + D_TableName_CE;
                        }
                        // Each table name falls back to "Sm_Bluetooth_Print_" plus the table's CE
                        // name when the SqliteName column is blank. The detail query filters on
                        // the detail's master-ID column but formats PrintID with the master ID
                        // column type, so the two key columns must share a type.
                        string Master_SelectStr = "select *  from  " + Master + " where " + M_ID_ColumnName + "=" +
                                                  FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                        string Detail_SelectStr = "select *  from  " + Detail + " where " + D_M_ID_ColumnName + "=" +
                                                  FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        Master_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Print, Master_SelectStr);
                        D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Print, Detail_SelectStr);
                    }
                    else
                    {
                        string Master_SelectStr = "select *  from  " + M_SqlRow["SqlServerName"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                        string Detail_SelectStr = "select *  from  " + D_SqlRow["SqlServerName"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                        // The hook may rewrite either query through its ref parameters, so it must
                        // run after the default strings are built and before they are executed.
                        User_ChangeClass.Bluetooth_Bill_Print_SelectSqlStr(this, BillName, ref Master_SelectStr, ref Detail_SelectStr, PrintID);

                        Master_Table = FunctionSet.SqlServer_ExecuteFill(context, null, Master_SelectStr);
                        D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, Detail_SelectStr);

                        // A null from either SQL Server fill moves both reads to the local print
                        // tables. Master and detail then always come from the same source.
                        if (Master_Table == null || D_Table == null)
                        {
                            string Master = M_SqlRow["SqliteName"].ToString();
                            if (string.IsNullOrWhiteSpace(Master))
                            {
                                Master = "Sm_Bluetooth_Print_" + M_TableName_CE;
                            }
                            string Detail = D_SqlRow["SqliteName"].ToString();
                            if (string.IsNullOrWhiteSpace(Detail))
                            {
                                Detail = "Sm_Bluetooth_Print_" + D_TableName_CE;
                            }
                            Master_SelectStr = "select *  from  " + Master + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                            Detail_SelectStr = "select *  from  " + Detail + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                            Master_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Print, Master_SelectStr);
                            D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Print, Detail_SelectStr);
                        }
                        else if (Master_Table.Rows.Count > 0 && D_Table.Rows.Count == 0)
                        {
                            string Detail = D_SqlRow["OtherSqlServerName"].ToString();
                            if (Detail != "")
                            {
                                Detail_SelectStr = "select *  from  " + Detail + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, Detail_SelectStr);
                            }
                        }
                    }
                    // Printing is reached on every path, including empty tables, so the printer
                    // routine has to handle zero rows itself.
                    FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, Master_Table, D_Table, D_GoodsID_ColumnName);
                }));
        }
        #endregion

        #region 复制界面
        /// <summary>
        /// When IsCopy is true, the bill's warehouse data is loaded and printed under PrintID. When
        /// it is false, the stored master and detail rows are first re-keyed from PrintID to
        /// New_MasterID and then printed under the new number. The loading dialog's callback only
        /// dismisses the dialog; the work runs on the calling thread.
        /// </summary>
        private void Copy_Bill(bool IsCopy, string PrintID)
        {
            Context context = this;
            UShowDialog = new User_Dialog(context).ShowDialog_Loading(
                ref Dialog_Bill, "正在复制", new EventHandler<EventArgs>((object e, EventArgs i) =>
                {
                    try
                    {
                        UShowDialog.Dismiss();
                    }
                    catch { }
                }));

            try
            {
                DataTable dt = new DataTable();
                if (CommonVariable.System_IsPDA)
                {
                    // Auto_UpdateBill is posted to the UI thread and is not awaited, so the data
                    // read below may start before it finishes.
                    RunOnUiThread(() =>
                    {
                        Auto_Bill_Class.Auto_UpdateBill(context, true);
                    });

                    FunctionSet.Get_LowerWareHouse_Data(context, ConnectionType.User,
                        M_TableName_CE + "|" + M_TableName_CN + "|" + PrintID,
                        ref dt, false);
                    // The master row is re-keyed before the detail rows. If the second update
                    // fails, the empty catch leaves the header under the new ID and the lines
                    // under the old one.
                    if (!IsCopy)
                    {
                        try
                        {
                            string Master = M_SqlRow["SqliteName"].ToString();
                            if (string.IsNullOrWhiteSpace(Master))
                            {
                                Master = "Sm_Lower_" + M_TableName_CE;
                            }

                            string Detail = D_SqlRow["SqliteName"].ToString();
                            if (string.IsNullOrWhiteSpace(Detail))
                            {
                                Detail = "Sm_Lower_" + D_TableName_CE;
                            }
                            // Single quotes in New_MasterID are doubled so the value stays one SQL
                            // literal; a null ID becomes ''. The where clause formats PrintID by
                            // M_ID_ColumnType, for example 'A1' for a text key.
                            string UpSql = "update  " + Master + " set " + M_ID_ColumnName + "='" +
                             (New_MasterID ?? "").Replace("'", "''") + "' where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                            FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.User, UpSql);

                            UpSql = "update  " + Detail + " set " + D_M_ID_ColumnName + "='" +
                                  (New_MasterID ?? "").Replace("'", "''") + "' where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                            FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.User, UpSql);
                        }
                        catch { }
                    }
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        Auto_Bill_Class.Auto_UpdateBill(context, true);
                    });

                    FunctionSet.Get_LowerWareHouse_Data(context, ConnectionType.Application,
                        M_TableName_CE + "|" + M_TableName_CN + "|" + PrintID,
                        ref dt, false);
                    // Same re-keying as the PDA branch, but against the SQL Server tables and
                    // without a local fallback name.
                    if (!IsCopy)
                    {
                        try
                        {
                            string UpSql = "update " + M_SqlRow["SqlServerName"].ToString() + " set " + M_ID_ColumnName + "='" +
                                   (New_MasterID ?? "").Replace("'", "''") + "' where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";

                            FunctionSet.SqlServer_ExecuteNonQuery(context, null, UpSql);

                            UpSql = "update " + D_SqlRow["SqlServerName"] + " set " + D_M_ID_ColumnName + "='" +
                                  (New_MasterID ?? "").Replace("'", "''") + "' where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                            FunctionSet.SqlServer_ExecuteNonQuery(context, null, UpSql);
                        }
                        catch { }
                    }
                }
                // After re-keying, the print has to use the new number, because no stored rows are
                // left under PrintID.
                if (!IsCopy)
                {
                    PrintID = this.New_MasterID;
                }
                FunctionSet.Bluetooth_Print_WareHouse(context, PrintID, Control_Title.GetType_Explain(ref M_TableName_CE), M_Show_Table, M_Edit_Table,
                    BillName, Bill_XMLID, dt, UnitPriceStr);
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        UShowDialog.Dismiss();
                    }
                    catch { }
                    FunctionSet.MessgeError(context, ex, "" + ex.Message, "", BillName ?? "", true);
                    Enter_NewOrderBill();
                });
            }
        }
        #endregion

        #region EText自由按钮手写清空
        /// <summary>
        /// Tapping the field wipes both the shown text and the bound value. ShowText and ReturnID
        /// must be cleared together, or a stale ID would be saved behind an empty box.
        /// </summary>
        public void Ctrl_CleanValue(EditText N_Edit, FentaRix.Struct_Class.CtrlMessage NewCtrl)
        {
            N_Edit.Click += (object e, EventArgs s) =>
            {
                try
                {
                    N_Edit.Text = "";
                    NewCtrl.ShowText = "";
                    NewCtrl.ReturnID = "";
                }
                catch
                {
                }
            };
        }
        #endregion

        #region 清除单号,地点文本内容
        /// <summary>
        /// This overload also hooks the bill-number row background to the number field's focus.
        /// Each call adds new handlers, so calling it twice doubles every Click and FocusChange
        /// handler.
        /// </summary>
        public void Ctrl_CleanValue(EditText N_Edit1, FentaRix.Struct_Class.CtrlMessage NewCtrl_1, EditText N_Edit2, FentaRix.Struct_Class.CtrlMessage NewCtrl_2)
        {
            EditText N_Edit_Number = EText_Number;
            TableRow tableRow_Number = tableRow_Edit_Number;

            N_Edit_Number.FocusChange += (tabsender, e) =>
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
            };

            N_Edit1.Click += (object e, EventArgs s) =>
            {
                try
                {
                    N_Edit1.Text = "";
                    NewCtrl_1.ShowText = "";
                    NewCtrl_1.ReturnID = "";
                }
                catch
                {
                }
            };

            N_Edit2.Click += (object e, EventArgs s) =>
            {
                try
                {
                    N_Edit2.Text = "";
                    NewCtrl_2.ShowText = "";
                    NewCtrl_2.ReturnID = "";
                }
                catch
                {
                }
            };
        }
        #endregion

        #region 数量控件点击事件
        /// <summary>
        /// Two Click handlers are attached, and they run in the order added: the quantity key-up
        /// logic first, then the text selection.
        /// </summary>
        public void Focus_GoodsNumber()
        {
            EditText N_Edit = (EditText)Ctrl_D_GoodsNumber.CtrlName;
            N_Edit.Click += (object e, EventArgs i) =>
            {
                GoodsNumber_KeyUpEvent(N_Edit, null);
            };
            N_Edit.Click += (object e, EventArgs i) =>
            {
                SelectText_KeyUpEvent(N_Edit, null);
            };
        }
        #endregion

        #region 条码扫描
        /// <summary>
        /// Handles Enter from the barcode box, or any key while IsMouseSelect is set. Before goods
        /// lookup it reconciles the stock location or stocktake number bound to the barcode with
        /// the one set in the floating header.
        /// </summary>
        public void BarCodeInpute_KeyEvent(object sender, Android.Views.View.KeyEventArgs e)
        {
            Context context = this;

            if (e.KeyCode == Keycode.Enter || IsMouseSelect)
            {
                string Fast_ErrorStr = "";

                #region 弹小框提示
                ProgressDialog Dialog_GoodsName = new ProgressDialog(context);

                UShowDialog = new User_Dialog(this).ShowDialog_Loading(
                        ref Dialog_GoodsName, "", new EventHandler<EventArgs>((object e1, EventArgs e2) =>
                        {
                            try
                            {
                                UShowDialog.Dismiss();
                            }
                            catch { }
                        }));

                UShowDialog.Show();
                Focus_Clean();
                // Blocks the calling thread for half a second after showing the small dialog and
                // clearing focus. Because this is a key handler, that thread is the UI thread.
                Thread.Sleep(500);
                #endregion

                // The sender's text is captured once, so the dialog callbacks below use the
                // scanned value even if the box changes later.
                string Select_GoodsNumber = ((TextView)sender).Text;

                #region 仓库匹配
                if (Ctrl_Bill_Stock != null)
                {
                    string Goods_SelectMessage_Str = "";
                    try
                    {
                        Goods_SelectMessage_Str = Goods_SelectMessage(context, true, EText_Barcode.Text.Trim(), "", "F");
                        List<FentaRix.Struct_Class.CtrlMessage> Ctrl_MessageList = new List<FentaRix.Struct_Class.CtrlMessage>
                        {
                            {Ctrl_Bill_Stock }
                        };
                        // The location column is added as a second entry only when the header
                        // stock has a KW column. After the hook runs, entry 1 replaces entry 0
                        // whenever it exists.
                        if (Ctrl_Bill_Stock.KW_ColumnName != "")
                        {
                            Ctrl_MessageList.Add(
                                    new FentaRix.Struct_Class.CtrlMessage()
                                    {
                                        ReturnID = Ctrl_D_Stock.KW_ID == Goods_SelectMessage_Str ? "" : Ctrl_D_Stock.KW_ID,
                                        ShowText = Ctrl_D_Stock.KW_ID == Goods_SelectMessage_Str ? "" : Ctrl_D_Stock.KW_ID,
                                        ColumnName = Ctrl_Bill_Stock.KW_ColumnName,
                                        UnitID = Ctrl_Bill_Stock.UnitID
                                    }
                                );
                        }

                        User_ChangeClass.Bill_MessageSet(this, BillName, ref Ctrl_MessageList);

                        Ctrl_Bill_Stock = Ctrl_MessageList[0];
                        if (Ctrl_MessageList.Count > 1)
                        {
                            Ctrl_Bill_Stock = Ctrl_MessageList[1];
                        }
                    }
                    catch { }

                    // A conflict dialog appears only when the barcode returned a non-empty
                    // location that differs from the current line location; otherwise the header
                    // stock is copied onto the line.
                    if (Ctrl_D_Stock.KW_ID != Goods_SelectMessage_Str && Goods_SelectMessage_Str != "")
                    {
                        FentaRix.Struct_Class.CtrlMessage CurrCtrl = Ctrl_Bill_Stock;

                        User_Dialog ShowList = null;
                        ShowList = new User_Dialog(this).ShowDialog_Show(BillName
                            , false
                            , ref ShowList
                            , new string[] { Ctrl_Bill_Stock.KW_ColumnName, Ctrl_Bill_Stock.KW_Explain, Ctrl_Bill_Stock.KW_ID, Ctrl_Bill_Stock.KW_ColumnName }
                            , new string[] { "", Ctrl_D_Stock.KW_Explain, Goods_SelectMessage_Str, Ctrl_D_Stock.KW_ColumnName }
                            , new string[] { CurrCtrl.ColumnName, CurrCtrl.ShowText, CurrCtrl.ReturnID, CurrCtrl.ColumnName }
                            , new string[] { FentaRix.Color_ColorImage_Class.Colors.HeightBrightGreen, FentaRix.Color_ColorImage_Class.Colors.HeightBrightGreen, FentaRix.Color_ColorImage_Class.Colors.HeightBrightGreen, FentaRix.Color_ColorImage_Class.Colors.NormalWhite }
                            , new bool[] { false, true, true, true }
                            , new string[] { "", Ctrl_D_Stock.KW_ID == Goods_SelectMessage_Str ? "" : Ctrl_D_Stock.KW_ID, Ctrl_D_Stock.KW_ID == Goods_SelectMessage_Str ? "" : Ctrl_D_Stock.KW_ID, "" }
                            , new bool[] { false, false, false, false }, 2

                            , "使用提示", "系统发现条码绑定的仓库与悬浮表头设置的仓库不一致,请选择操作", null, null, "没问题", "取消"
                            , new EventHandler<User_Dialog.ButtonClickEventArgs>((object obj1, User_Dialog.ButtonClickEventArgs e1) =>
                            {
                                #region 仓库匹配
                                string Goods_SelectMessage_Str_1 = Goods_SelectMessage(context, false, "", "", Select_GoodsNumber, null);
                                List<FentaRix.Struct_Class.CtrlMessage> Ctrl_MessageList_1 = new List<FentaRix.Struct_Class.CtrlMessage>
                                {
                                    {Ctrl_Bill_Stock }
                                };
                                if (Ctrl_Bill_Stock.KW_ColumnName != "")
                                {
                                    Ctrl_MessageList_1.Add(
                                            new FentaRix.Struct_Class.CtrlMessage()
                                            {
                                                ReturnID = Goods_SelectMessage_Str_1,
                                                ShowText = Goods_SelectMessage_Str_1,
                                                ColumnName = Ctrl_Bill_Stock.KW_ColumnName,
                                                UnitID = Ctrl_Bill_Stock.UnitID
                                            }
                                        );
                                }

                                User_ChangeClass.Bill_MessageSet(this, BillName, ref Ctrl_MessageList_1);

                                Ctrl_Bill_Stock = Ctrl_MessageList_1[0];
                                if (Ctrl_MessageList_1.Count > 1)
                                {
                                    Ctrl_Bill_Stock = Ctrl_MessageList_1[1];
                                }
                                // "没问题" copies the header stock onto the line and closes the
                                // dialog only when the re-queried location is non-empty and
                                // differs from the line's; otherwise the dialog stays open.
                                if (Goods_SelectMessage_Str_1 != Ctrl_D_Stock.KW_ID && Goods_SelectMessage_Str_1 != "")
                                {
                                    Ctrl_D_Stock.KW_Explain = Ctrl_Bill_Stock.KW_Explain;
                                    Ctrl_D_Stock.KW_ID = Ctrl_Bill_Stock.KW_ID;
                                    Ctrl_D_Stock.KW_ColumnName = Ctrl_Bill_Stock.KW_ColumnName;
                                    Ctrl_D_Stock.KW_ColumnValue = Ctrl_Bill_Stock.KW_ID;
                                    Ctrl_D_Stock.UnitID = Ctrl_Bill_Stock.UnitID;
                                    Ctrl_D_Stock.SelectDataRow = Ctrl_Bill_Stock.SelectDataRow;
                                    ShowList.UShowDialog.Dismiss();
                                }
                                #endregion
                            }),
                         new EventHandler<User_Dialog.ButtonClickEventArgs>((object obj1, User_Dialog.ButtonClickEventArgs e1) =>
                         {
                             // Cancel blanks both the captured control and the header stock. They
                             // may be the same object, since CurrCtrl was taken from
                             // Ctrl_Bill_Stock.
                             CurrCtrl.ColumnName = "";
                             CurrCtrl.ReturnID = "";
                             CurrCtrl.ShowText = "";
                             Ctrl_Bill_Stock.ColumnName = "";
                             Ctrl_Bill_Stock.ReturnID = "";
                             Ctrl_Bill_Stock.ShowText = "";
                             ShowList.UShowDialog.Dismiss();
                         }));

                        // These assignments run right after the dialog is created, not after a
                        // button press, so the header shows the line's current location while the
                        // user decides.
                        CurrCtrl.ColumnName = Ctrl_D_Stock.KW_ColumnName;
                        CurrCtrl.ReturnID = Ctrl_D_Stock.KW_ID;
                        CurrCtrl.ShowText = Ctrl_D_Stock.KW_Explain;
                        Ctrl_Bill_Stock.ColumnName = Ctrl_D_Stock.KW_ColumnName;
                        Ctrl_Bill_Stock.ReturnID = Ctrl_D_Stock.KW_ID;
                        Ctrl_Bill_Stock.ShowText = Ctrl_D_Stock.KW_Explain;
                    }
                    else
                    {
                        Ctrl_D_Stock.KW_Explain = Ctrl_Bill_Stock.KW_Explain;
                        Ctrl_D_Stock.KW_ID = Ctrl_Bill_Stock.KW_ID;
                        Ctrl_D_Stock.KW_ColumnName = Ctrl_Bill_Stock.KW_ColumnName;
                        Ctrl_D_Stock.KW_ColumnValue = Ctrl_Bill_Stock.KW_ID;
                        Ctrl_D_Stock.UnitID = Ctrl_Bill_Stock.UnitID;
                        Ctrl_D_Stock.SelectDataRow = Ctrl_Bill_Stock.SelectDataRow;
                    }
                }

                // Stocktake-number handling mirrors the stock block. It copies onto Ctrl_D_Stock
                // with no null check, so Ctrl_D_Stock must exist whenever a stocktake number is
                // set.
                if (Ctrl_Bill_PD_Number != null)
                {
                    string Goods_SelectMessage_Str = "";
                    try
                    {
                        Goods_SelectMessage_Str = Goods_SelectMessage(context, true, EText_Barcode.Text.Trim(), "", "F");
                        List<FentaRix.Struct_Class.CtrlMessage> Ctrl_MessageList = new List<FentaRix.Struct_Class.CtrlMessage>()
                        {
                            {Ctrl_Bill_PD_Number }
                        };
                        User_ChangeClass.Bill_MessageSet(this, BillName, ref Ctrl_MessageList);

                        // A null or empty stocktake KW_ID leaves the line location unchanged.
                        if (Ctrl_Bill_PD_Number.KW_ID != "" && Ctrl_Bill_PD_Number.KW_ID != null)
                        {
                            Ctrl_D_Stock.KW_Explain = Ctrl_Bill_PD_Number.KW_Explain;
                            Ctrl_D_Stock.KW_ID = Ctrl_Bill_PD_Number.KW_ID;
                            Ctrl_D_Stock.KW_ColumnName = Ctrl_Bill_PD_Number.KW_ColumnName;
                            Ctrl_D_Stock.KW_ColumnValue = Ctrl_Bill_PD_Number.KW_ID;
                            Ctrl_D_Stock.UnitID = Ctrl_Bill_PD_Number.UnitID;
                            Ctrl_D_Stock.SelectDataRow = Ctrl_Bill_PD_Number.SelectDataRow;
                        }
                    }
                    catch { }

                    if (Ctrl_D_Stock.KW_ID != Goods_SelectMessage_Str && Goods_SelectMessage_Str != "")
                    {
                        FentaRix.Struct_Class.CtrlMessage CurrCtrl = Ctrl_Bill_PD_Number;

                        User_Dialog ShowList = null;
                        ShowList = new User_Dialog(this).ShowDialog_Show(BillName
                            , false
                            , ref ShowList
                            , new string[] { Ctrl_Bill_PD_Number.KW_ColumnName, Ctrl_Bill_PD_Number.KW_Explain, Ctrl_Bill_PD_Number.KW_ID, Ctrl_Bill_PD_Number.KW_ColumnName }
                            , new string[] { "", Ctrl_D_Stock.KW_Explain, Goods_SelectMessage_Str, Ctrl_D_Stock.KW_ColumnName }
                            , new string[] { CurrCtrl.ColumnName, CurrCtrl.ShowText, CurrCtrl.ReturnID, CurrCtrl.ColumnName }
                            , new string[] { FentaRix.Color_ColorImage_Class.Colors.HeightBrightGreen, FentaRix.Color_ColorImage_Class.Colors.HeightBrightGreen, FentaRix.Color_ColorImage_Class.Colors.HeightBrightGreen, FentaRix.Color_ColorImage_Class.Colors.NormalWhite }
                            , new bool[] { false, true, true, true }
                            , new string[] { "", Ctrl_D_Stock.KW_ID, Ctrl_D_Stock.KW_ID, "" }
                            , new bool[] { false, false, false, false }, 2

                            , "使用提示", "系统发现条码绑定的盘点单号与悬浮表头设置的盘点单号不一致,请选择操作", null, null, "没问题", "取消"
                            , new EventHandler<User_Dialog.ButtonClickEventArgs>((object obj1, User_Dialog.ButtonClickEventArgs e1) =>
                            {
                                #region 盘点单号匹配
                                string Goods_SelectMessage_Str_1 = Goods_SelectMessage(context, false, "", "", Select_GoodsNumber, null);
                                List<FentaRix.Struct_Class.CtrlMessage> Ctrl_MessageList_1 = new List<FentaRix.Struct_Class.CtrlMessage>
                                {
                                    {Ctrl_Bill_PD_Number }
                                };
                                User_ChangeClass.Bill_MessageSet(this, BillName, ref Ctrl_MessageList_1);

                                Ctrl_Bill_PD_Number = Ctrl_MessageList_1[0];
                                if (Goods_SelectMessage_Str_1 != Ctrl_D_Stock.KW_ID && Goods_SelectMessage_Str_1 != "")
                                {
                                    Ctrl_D_Stock.KW_Explain = Ctrl_Bill_PD_Number.KW_Explain;
                                    Ctrl_D_Stock.KW_ID = Ctrl_Bill_PD_Number.KW_ID;
                                    Ctrl_D_Stock.KW_ColumnName = Ctrl_Bill_PD_Number.KW_ColumnName;
                                    Ctrl_D_Stock.KW_ColumnValue = Ctrl_Bill_PD_Number.KW_ID;
                                    Ctrl_D_Stock.UnitID = Ctrl_Bill_PD_Number.UnitID;
                                    Ctrl_D_Stock.SelectDataRow = Ctrl_Bill_PD_Number.SelectDataRow;
                                    ShowList.UShowDialog.Dismiss();
                                }
                                #endregion
                            }),
                         new EventHandler<User_Dialog.ButtonClickEventArgs>((object obj1, User_Dialog.ButtonClickEventArgs e1) =>
                         {
                             CurrCtrl.ColumnName = "";
                             CurrCtrl.ReturnID = "";
                             CurrCtrl.ShowText = "";
                             // Cancel here clears Ctrl_Bill_Stock rather than only the stocktake
                             // control. That object can be null when only a stocktake number is
                             // configured, so it is cleared only when present.
                             if (Ctrl_Bill_Stock != null)
                             {
                                 Ctrl_Bill_Stock.ColumnName = "";
                                 Ctrl_Bill_Stock.ReturnID = "";
                                 Ctrl_Bill_Stock.ShowText = "";
                             }
                             ShowList.UShowDialog.Dismiss();
                         }));

                        CurrCtrl.ColumnName = Ctrl_D_Stock.KW_ColumnName;
                        CurrCtrl.ReturnID = Ctrl_D_Stock.KW_ID;
                        CurrCtrl.ShowText = Ctrl_D_Stock.KW_Explain;
                        if (Ctrl_Bill_Stock != null)
                        {
                            Ctrl_Bill_Stock.ColumnName = Ctrl_D_Stock.KW_ColumnName;
                            Ctrl_Bill_Stock.ReturnID = Ctrl_D_Stock.KW_ID;
                            Ctrl_Bill_Stock.ShowText = Ctrl_D_Stock.KW_Explain;
                        }
                    }
                    else
                    {
                        Ctrl_D_Stock.KW_Explain = Ctrl_Bill_PD_Number.KW_Explain;
                        Ctrl_D_Stock.KW_ID = Ctrl_Bill_PD_Number.KW_ID;
                        Ctrl_D_Stock.KW_ColumnName = Ctrl_Bill_PD_Number.KW_ColumnName;
                        Ctrl_D_Stock.KW_ColumnValue = Ctrl_Bill_PD_Number.KW_ID;
                        Ctrl_D_Stock.UnitID = Ctrl_Bill_PD_Number.UnitID;
                        Ctrl_D_Stock.SelectDataRow = Ctrl_Bill_PD_Number.SelectDataRow;
                    }
                }
                #endregion

                // Errors from goods lookup dispose the shared goods DataSet and close the dialog.
                // The message is suppressed in fast-barcode mode and for the "no goods data or
                // server check failed" text, so repeated scans are not interrupted.
                try
                {
                    BarCode_SelectGoodsCheck(context, true, Select_GoodsNumber);
                }
                catch (Exception ex)
                {
                    try
                    {
                        Goods_Select_DataSet.Dispose();
                        if (UShowDialog != null)
                        {
                            UShowDialog.Dismiss();
                        }
                        Fast_ErrorStr = ex.Message;
                        if (!Is_FastBarcode && ex.Message != "货品信息表暂无数据，或去服务器校验失败,请检查")
                        {
                            FunctionSet.MessgeError(context, ex, "", "条码输入有误！！！", BillName ?? "", true);
                        }
                    }
                    catch (Exception ex1)
                    {
                        FunctionSet.MessgeError(context, ex1, "", "条码处理错误！！！", BillName ?? "", false);
                    }
                }
            }
        }
        #endregion

        #region 一码多品选择
        /// <summary>
        /// Called with the goods rows that match a barcode. No rows means an error sound and
        /// vibration, and outside fast mode the box is cleared so the next scan replaces it. One
        /// row, or a multi-row match without the pick-list privilege, goes straight to the check
        /// with the current SelectRow. More than one row with the privilege shows a pick list.
        /// </summary>
        public void BarCode_SelectGoods(DataTable BarCode_Table, DataRow Bill_Select_DataRow, bool IsSelectBarCode, string Select_GoodsNumber)
        {
            Context context = this;
            string Fast_ErrorStr = "";
            try
            {
                if (BarCode_Table == null || BarCode_Table.Rows.Count == 0)
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            FunctionSet.Play_Error_Sound(context, "");
                            FunctionSet.Start_Vibration(context);
                            if (!Is_FastBarcode)
                            {
                                EText_Barcode.Text = "";
                                EText_Barcode.SetSelectAllOnFocus(true);
                            }
                        }
                        catch (Exception e)
                        {
                            FunctionSet.MessgeError(context, e, "", "", "", false);
                        }
                    });
                    // Returns without dismissing the loading dialog; it stays up on an empty
                    // result.
                    return;
                }

                RunOnUiThread(() =>
                {
                    try
                    {
                        UShowDialog.Dismiss();
                    }
                    catch { }

                    // Only users with IsBarCodes_Select get the list. Without it, SelectRow is not
                    // set from BarCode_Table here, so the check runs on whatever SelectRow already
                    // holds.
                    if (User_Privilege.IsBarCodes_Select && BarCode_Table.Rows.Count > 1)
                    {
                        List<GridViewType> GridList = new List<GridViewType>();
                        for (int Row_Index = 0; Row_Index < BarCode_Table.Rows.Count; Row_Index++)
                        {
                            GridViewType GridItem = new GridViewType();
                            GridItem.SourceRow = BarCode_Table.Rows[Row_Index];
                            GridList.Add(GridItem);
                        }
                        List<string> ShowColumnList = FunctionSet.Get_ShowColumnList(context, Ctrl_D_GoodsName.Ctrl_DataRow[""].ToString(), false);
                        GridViewAdapter Grid_Adapter = new GridViewAdapter((Activity)context, "", "", GridList, ShowColumnList, false, false, false);

                        AlertDialog.Builder Select_Builder = new AlertDialog.Builder(context);
                        Select_Builder.SetTitle("");
                        Select_Builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        Select_Builder.SetAdapter(Grid_Adapter, new EventHandler<DialogClickEventArgs>((object obj1, DialogClickEventArgs e1) =>
                        {
                            try
                            {
                                // e1.Which is the tapped position, and it matches the row index
                                // because GridList was built in table order.
                                SelectRow = BarCode_Table.Rows[e1.Which];
                                try
                                {
                                    // The chosen row takes its unit id, column and unit name from
                                    // the bill's selected row, so the unit picked earlier survives
                                    // the choice. Missing columns are ignored.
                                    if (Bill_Select_DataRow != null)
                                    {
                                        SelectRow[URate_UnitID] = Bill_Select_DataRow[URate_UnitID];
                                        SelectRow[URate_ColumnName] = Bill_Select_DataRow[URate_ColumnName];
                                        SelectRow[URate_UnitName] = Bill_Select_DataRow[URate_UnitName];
                                    }
                                }
                                catch { }

                                BarCode_SelectGoodsCheck(context, IsSelectBarCode, Select_GoodsNumber);
                            }
                            catch (Exception ex)
                            {
                                Goods_Select_DataSet.Dispose();
                                if (UShowDialog != null)
                                {
                                    UShowDialog.Dismiss();
                                }
                                Fast_ErrorStr = ex.Message;
                                if (!Is_FastBarcode && ex.Message != "货品信息表暂无数据，或去服务器校验失败,请检查")
                                {
                                    FunctionSet.MessgeError(context, ex, "", "条码输入有误！！！", BillName ?? "", true);
                                }
                            }
                        }));
                        Select_Builder.SetNegativeButton("", new EventHandler<DialogClickEventArgs>((object obj1, DialogClickEventArgs e1) => { }));
                        // The list cannot be dismissed with Back, so the user must pick a row or
                        // press the negative button, which does nothing more.
                        Select_Builder.SetCancelable(false);
                        Select_Builder.Show();
                        return;
                    }

                    try
                    {
                        BarCode_SelectGoodsCheck(context, IsSelectBarCode, Select_GoodsNumber);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            Goods_Select_DataSet.Dispose();
                            if (UShowDialog != null)
                            {
                                UShowDialog.Dismiss();
                            }
                            Fast_ErrorStr = ex.Message;
                            if (!Is_FastBarcode && ex.Message != "货品信息表暂无数据，或去服务器校验失败,请检查")
                            {
                                FunctionSet.MessgeError(context, ex, "", "条码输入有误！！！", BillName ?? "", true);
                            }
                        }
                        catch (Exception ex1)
                        {
                            FunctionSet.MessgeError(context, ex1, "", "条码处理错误！！！", BillName ?? "", false);
                        }
                    }
                });
            }
            catch (Exception ee)
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        FunctionSet.Play_Error_Sound(context, "");
                        FunctionSet.Start_Vibration(context);
                    }
                    catch { }
                });

                RunOnUiThread(() =>
                {
                    try
                    {
                        Goods_Select_DataSet.Dispose();
                        if (UShowDialog != null)
                        {
                            UShowDialog.Dismiss();
                        }
                        if (!Is_FastBarcode && ee.Message != "货品信息表暂无数据，或去服务器校验失败,请检查")
                        {
                            FunctionSet.MessgeError(context, ee, "", "条码输入有误！！！", BillName ?? "", true);
                        }
                    }
                    catch (Exception e)
                    {
                        FunctionSet.MessgeError(context, e, "", "", BillName ?? "", false);
                    }
                });
            }
        }

        /// <summary>
        /// Chooses the counterparty and stock context for the goods check. Client is preferred over
        /// supplier. The line stock is preferred over the header stock, and a stocktake number
        /// overrides both. If the hook returns false, completion is invoked directly with the scan
        /// flag and number.
        /// </summary>
        private void BarCode_SelectGoodsCheck(Context context, bool IsSelectBarCode, string Select_GoodsNumber)
        {
            FentaRix.Struct_Class.CtrlMessage Ctrl_Client = null;
            if (Ctrl_Bill_Client != null)
            {
                Ctrl_Client = Ctrl_Bill_Client;
            }
            else if (Ctrl_Bill_Supplier != null)
            {
                Ctrl_Client = Ctrl_Bill_Supplier;
            }

            FentaRix.Struct_Class.CtrlMessage Ctrl_Stock = null;
            if (Ctrl_D_Stock != null)
            {
                Ctrl_Stock = Ctrl_D_Stock;
            }
            else if (Ctrl_Bill_Stock != null)
            {
                Ctrl_Stock = Ctrl_Bill_Stock;
            }
            if (Ctrl_Bill_PD_Number != null)
            {
                Ctrl_Stock = Ctrl_Bill_PD_Number;
            }

            if (!User_ChangeClass.SelectGoodsCheck(context, BillName, "", true, Is_FastBarcode, IsSelectBarCode, ref SelectRow, D_DataTable, null, Ctrl_Client, Ctrl_Stock, Select_GoodsNumber
                , new CompleteHandlers(Goods_SelectMessageComplete), new CancelHandlers(Goods_SelectMessageCancel)))
            {
                Goods_SelectMessageComplete(new object[] { IsSelectBarCode, Select_GoodsNumber });
            }
        }
        #endregion
    }
}
