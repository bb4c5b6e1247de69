using System;
using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Text;
using Android.Runtime;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Java.Lang;
using System.Data;
using System.Data.SqlClient;
using FentaRix;
using static FentaRix.Global_Variables;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Threading;

namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Activity.cs
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Activity : Activity
    {



        int i_IsDef = -1;

        string PC_Number_List;


        //自动打印
        System.Timers.Timer Automatic_Print_timer;

        /// <summary>
        /// Wires up the reprint button, which renders printView to a bitmap and saves it as
        /// "Label". On Com_ID "2790" it also hides the soft keyboard from both barcode fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void View_Load(View view)
        {

            {
                #region "手机服务器端打印标签方式2"
                View BtnReprint = view.FindViewById(Resource.Id.Reprint);
                BtnReprint.Visibility = ViewStates.Visible;

                BtnReprint.Click += delegate
                {
                    // When CheckBill_SubmitOrAudit returns true, the user must confirm before
                    // labels are printed. Otherwise the label is produced straight away.
                    if (CheckBill_SubmitOrAudit())
                    {
                        User_Dialog UDialog = new User_Dialog(context, Resource.Style.MyDialog);
                        UDialog.SetTitle(Android.Resource.String.Dialog_Alert);
                        UDialog.SetMessage("还未提交或审核,确认要打印标签?");
                        UDialog.SetButton1(Android.Resource.String.Ok, (s, e) =>
                        {


                            // The view is rendered with the arguments 400 and 10000, and the
                            // result is saved under the tag "Label". The branch below uses the
                            // same arguments, so change both together.
                            Android.Graphics.Bitmap Print_bitmap = FunctionSet.PrintView_To_Bitmap(printView, 400, 10000);
                            PrintView_Save_Bitmap(Print_bitmap, "Label");


                        });

                        UDialog.SetButton2(Android.Resource.String.Cancel, (s, e) =>
                        {

                        });
                        UDialog.Show();
                    }
                    else
                    {

                        Android.Graphics.Bitmap Print_bitmap = FunctionSet.PrintView_To_Bitmap(printView, 400, 10000);
                        PrintView_Save_Bitmap(Print_bitmap, "Label");


                    }
                };

                #endregion


            }

            // Trim guards against padding in Com_ID. Only this exact ID gets the keyboard hidden
            // from M_BarCodeText and D_BarCodeText.
            if (CommonVariable.Com_ID.Trim() == "2790")
            {
                imm.HideSoftInputFromWindow(M_BarCodeText.WindowToken, 0);
                imm.HideSoftInputFromWindow(D_BarCodeText.WindowToken, 0);
            }

        }



        /// <summary>
        /// Reacts to field change notifications. For transfer documents, leaving the
        /// receiving-store field re-fires the sending-store click so the document refreshes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DataChange(string P, object O, EventArgs args)
        {

            //是否是调入
            if (BillName == "调拨单")
            {
                if (P == "InWarehouseText_Leave")
                {
                    // The part of Current_VerID before the first '.' is read as a number, so
                    // "5.2.1" gives 5. A non-numeric version string throws here. Both branches run
                    // the same refresh.
                    if (Convert.ToDecimal(CommonVariable.Current_VerID.Split('.')[0]) >= 5 && CommonVariable.Current_VerID != "5.1.0")
                    {
                        // The refresh fires only when both stores are filled. If either is blank,
                        // nothing happens.
                        if (InWarehouseText.Text.Trim() != "" && OutWarehouseText.Text.Trim() != "")
                        {
                            OutWarehouseText.Click(new CancelEventArgs());
                        }

                    }
                    else
                    {
                        if (InWarehouseText.Text.Trim() != "" && OutWarehouseText.Text.Trim() != "")
                        {
                            OutWarehouseText.Click(new CancelEventArgs());
                        }
                    }

                }
            }



        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Print(object sender, EventArgs e)
        {
            Print();
        }
#if REPEATED_MEMBER // declared in Bill_Activity.cs
        bool IsCheck_IsPDA;
#endif

        /// <summary>
        /// Prints the current bill, passing Select_SeedID both as the record key and as NewOrder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Socket_IsPDA(object sender, EventArgs e)
        {
            Socket_Print(this, BillName, Select_SeedID, Select_SeedID);
        }
        /// <summary>
        /// Prints one bill by its key. If the "IsPDA" user setting is exactly "TRUE", header and
        /// detail rows go straight to the handheld printer. Otherwise the bill is sent to PCs
        /// chosen from the printer list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Socket_Print(Context context, string BillName, string SeedID, string NewOrder)
        {


            if (FunctionSet.ReadFileTxt(this, "UserSet", "IsPDA", "") == "TRUE")
            {
                try
                {
                    DataTable Print_M = new System.Data.DataTable();
                    DataTable Print_D = new System.Data.DataTable();

                    // On a PDA system, or when IsCheck_IsPDA is set, the bill is read from the
                    // local Sqlite store using the M_Field/D_Field columns. Otherwise it is read
                    // from SQL Server using the M_SQLRow/D_SQLRow columns. Both queries use a
                    // 60-second timeout.
                    if (CommonVariable.System_IsPDA || IsCheck_IsPDA)
                    {
                        string sqlHd = "SELECT " + M_SqlRow["M_Field"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                        // The detail rows are filtered by their header-link column. The value is
                        // formatted with the header key's type (M_ID_ColumnType), so header and
                        // detail match on the same key.
                        string sqlDtl = "SELECT " + D_SqlRow["D_Field"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                        Print_M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Inside, sqlHd, false, "", 60, false, true);
                        Print_D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Inside, sqlDtl, false, "", 60, false, true);
                    }
                    else
                    {

                        string sqlHd = "SELECT " + M_SqlRow["M_SQLRow"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                        string sqlDtl = "SELECT " + D_SqlRow["D_SQLRow"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                        Print_M = FunctionSet.SqlServer_ExecuteFill(context, null, sqlHd, true, "", 60, false);
                        Print_D = FunctionSet.SqlServer_ExecuteFill(context, null, sqlDtl, true, "", 60, false);
                    }

                    FunctionSet.Socket_Print(context, BillName, Print_M, Print_D, BillName);
                }
                catch (System.Exception ex)
                {
                    // Any failure while reading or sending is reported to the user here, and the
                    // rest of the method is skipped.
                    FunctionSet.MessgeError(context, ex, "", "", BillName + "直接传送PDA打印异常.", true);
                }

            }
            else 
            {

                bool[] ListSelect = FunctionSet.Get_Printer_Select();
                // This local variable hides the class field of the same name. The selection built
                // here does not touch the field that Print() uses.
                string PC_Number_List = "";

                bool IsCheck = false;
                DataRow dr;
                try
                {
                    // Any failure reading the S_Sheet settings is swallowed, and the bill is
                    // treated as a normal (non-combined) print. This comparison is case-sensitive.
                    dr = FunctionSet.Open_Bill("S_Sheet");
                    if (dr != null) { if (dr["SH_Company"].ToString() == "TRUE") { IsCheck = true; } }
                }
                catch { }


                if (IsCheck == true)
                {
                    User_Dialog UDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    UDialog.SetTitle("打印方式");
                    UDialog.SetMessage("这是复合式打印请作出选择");
                    UDialog.SetButton1("方式一", (s, e) =>
                    {

                    });

                    UDialog.SetButton2("方式二", (s, e) =>
                    {
                        try
                        {
                            for (int i = 0; i < ListSelect.Length; i++)
                            {
                                if (ListSelect[i])
                                {
                                    // Selected printer names are joined with "・". For example, if
                                    // items 0 and 2 are checked with names "A" and "C", the result
                                    // is "A・C". A null first name becomes "".
                                    if (PC_Number_List == "") { PC_Number_List = CommonVariable.PrintNumberList[i] ?? ""; }
                                    else { PC_Number_List = PC_Number_List + "・" + CommonVariable.PrintNumberList[i]; }
                                }
                            }

                            // With no printer selected, Bill_Print_SN keeps whatever value it had
                            // before.
                            if (PC_Number_List != "")
                            {
                                Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                            }

                            bool IsDef = true;
                            // The customised hook may clear IsDef. When it does, the default PC
                            // print below is skipped.
                            User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                            if (IsDef) { FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false); }
                        }
                        catch { }
                    });

                    UDialog.Show();

                    // Returning here stops the plain printer list from opening as well as the
                    // choice dialog.
                    return;
                }



                ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
                ShowList_P.SetTitle(Resource.String.printer);
                ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, ListSelect, (s1, e1) =>
                {
                    try
                    {
                        for (int i1 = 0; i1 < ShowList_P.ListItemChecked.Length; i1++)
                        {
                            if (ShowList_P.ListItemChecked[i1])
                            {
                                if (PC_Number_List == "") { PC_Number_List = CommonVariable.PrintNumberList[i1] ?? ""; }
                                else { PC_Number_List = PC_Number_List + "・" + CommonVariable.PrintNumberList[i1]; }
                            }
                        }

                        if (PC_Number_List != "")
                        {
                            Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                        }

                        bool IsDef = true;
                        User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                        if (IsDef) { FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false); }
                    }
                    catch { }
                });
                ShowList_P.SetButton1(Resource.String.chooseall, Listchooseall_OnClick);
                ShowList_P.SetButton2(Resource.String.cancel, Listcancel_OnClick);
                ShowList_P.Show();

            }

        }

        /// <summary>
        /// Same routing as Socket_Print, but for the current bill (Select_SeedID). It uses a
        /// 15-second timeout and prints to the handheld through Bluetooth_Bill_Print.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Print()
        {

            if (FunctionSet.ReadFileTxt(context, "UserSet", "IsPDA", "") == "TRUE")
            {
                DataTable Print_M = new System.Data.DataTable();
                DataTable Print_D = new System.Data.DataTable();

                if (CommonVariable.System_IsPDA || IsCheck_IsPDA)
                {
                    string sqlHd = "SELECT " + M_SqlRow["M_Field"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(Select_SeedID, M_ID_ColumnType) + "";
                    string sqlDtl = "SELECT " + D_SqlRow["D_Field"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(Select_SeedID, M_ID_ColumnType) + "";
                    Print_M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Inside, sqlHd, false, "", 15, false, true);
                    Print_D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Inside, sqlDtl, false, "", 15, false, true);
                }
                else
                {
                    // With no bill selected, nothing is queried. Empty tables are passed to the
                    // Bluetooth print instead.
                    if (Select_SeedID != "")
                    {
                        string sqlHd = "SELECT " + M_SqlRow["M_SQLRow"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(Select_SeedID, M_ID_ColumnType) + "";
                        string sqlDtl = "SELECT " + D_SqlRow["D_SQLRow"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(Select_SeedID, M_ID_ColumnType) + "";
                        Print_M = FunctionSet.SqlServer_ExecuteFill(context, null, sqlHd, false, "", 15, false);
                        Print_D = FunctionSet.SqlServer_ExecuteFill(context, null, sqlDtl, false, "", 15, false);
                        // If either SQL Server read returns null, both tables are reloaded from
                        // the local Sqlite store. Blank M_Field/D_Field values fall back to
                        // selecting every column of the local table, and the key is always quoted.
                        if (Print_M == null | Print_D == null)
                        {
                            string tempa = M_SqlRow["M_Field"].ToString();
                            string tempb = D_SqlRow["D_Field"].ToString();
                            if (string.IsNullOrWhiteSpace(tempa))
                            {
                                tempa = "a.* FROM " + M_TableName_CE + " a";
                            }

                            if (string.IsNullOrWhiteSpace(tempb))
                            {
                                tempb = "a.* FROM " + D_TableName_CE + " a";
                            }

                            sqlHd = "SELECT " + tempa + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(Select_SeedID, ((SetValueType.Qutotes))) + "";
                            sqlDtl = "SELECT " + tempb + " WHERE " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(Select_SeedID, ((SetValueType.Qutotes))) + "";
                            Print_M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Inside, sqlHd, false, "", 15, false, true);
                            Print_D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Inside, sqlDtl, false, "", 15, false, true);
                        }

                    }

                }



                FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, Print_M, Print_D, D_GoodsID_ColumnName, PC_Print_BtnText);
            }
            else
            {

                bool[] ListSelect = FunctionSet.Get_Printer_Select();
                // The shared field is cleared at the start of each print. The callbacks below then
                // append to it, so the selection starts fresh every time.
                PC_Number_List = "";

                bool IsCheck = false;
                DataRow dr;
                try
                {
                    dr = FunctionSet.Open_Bill("S_Sheet");
                    // Unlike Socket_Print, this check ignores case, so "true" also selects the
                    // combined-print choice.
                    if (dr != null) { if (dr["SH_Company"].ToString().ToUpper() == "TRUE") { IsCheck = true; } }
                }
                catch { }


                if (IsCheck == true)
                {
                    User_Dialog UDialog = new User_Dialog(context, Resource.Style.MyDialog);
                    UDialog.SetTitle("打印方式");
                    UDialog.SetMessage("这是复合式打印请作出选择");
                    UDialog.SetButton1("方式一", (s, e) =>
                    {
                        try
                        {
                            // Option one uses the saved printer selection without showing a list.
                            // Option two lets the user pick the printers first.
                            for (int i = 0; i < ListSelect.Length; i++)
                            {
                                if (ListSelect[i])
                                {
                                    if (PC_Number_List == "") { PC_Number_List = CommonVariable.PrintNumberList[i] ?? ""; }
                                    else { PC_Number_List = PC_Number_List + "・" + CommonVariable.PrintNumberList[i]; }
                                }
                            }
                            if (PC_Number_List != "")
                            {
                                Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                            }
                        }
                        catch { }

                        // Option one sends the print even if building the printer list failed. The
                        // try block covers only that step.
                        bool IsDef = true;
                        User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, Select_SeedID, D_M_ID_ColumnName, Select_SeedID, Bill_XMLID, Select_SeedID, ref IsDef);
                        if (IsDef) { FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, Select_SeedID, D_M_ID_ColumnName, Select_SeedID, Bill_XMLID, Select_SeedID); }

                    });

                    UDialog.SetButton2("方式二", (s, e) =>
                    {
                        ShowList_P = new User_Dialog(context, Resource.Style.MyDialog);
                        ShowList_P.SetTitle(Resource.String.printer);
                        ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, ListSelect, (s1, e1) =>
                        {
                            try
                            {
                                for (int i1 = 0; i1 < ShowList_P.ListItemChecked.Length; i1++)
                                {
                                    if (ShowList_P.ListItemChecked[i1])
                                    {
                                        if (PC_Number_List == "") { PC_Number_List = CommonVariable.PrintNumberList[i1] ?? ""; }
                                        else { PC_Number_List = PC_Number_List + "・" + CommonVariable.PrintNumberList[i1]; }
                                    }
                                }

                                if (PC_Number_List != "")
                                {
                                    Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                                }

                                bool IsDef = true;
                                User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, Select_SeedID, D_M_ID_ColumnName, Select_SeedID, Bill_XMLID, Select_SeedID, ref IsDef);
                                if (IsDef) { FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, Select_SeedID, D_M_ID_ColumnName, Select_SeedID, Bill_XMLID, Select_SeedID); }

                            }
                            catch { }
                        });
                        ShowList_P.SetButton1(Resource.String.chooseall, Listchooseall_OnClick);
                        ShowList_P.SetButton2(Resource.String.cancel, Listcancel_OnClick);
                        ShowList_P.Show();
                    });

                    UDialog.Show();

                    return;
                }



                // Non-combined setups go straight to the multi-select printer list, starting from
                // the saved selection. "Choose all" and "cancel" are handled by the shared list
                // handlers.
                ShowList_P = new User_Dialog(context, Resource.Style.MyDialog);
                ShowList_P.SetTitle(Resource.String.printer);
                ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, ListSelect, (s1, e1) =>
                {
                    try
                    {
                        for (int i1 = 0; i1 < ShowList_P.ListItemChecked.Length; i1++)
                        {
                            if (ShowList_P.ListItemChecked[i1])
                            {
                                if (PC_Number_List == "") { PC_Number_List = CommonVariable.PrintNumberList[i1] ?? ""; }
                                else { PC_Number_List = PC_Number_List + "・" + CommonVariable.PrintNumberList[i1]; }
                            }
                        }

                        if (PC_Number_List != "")
                        {
                            Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                        }

                        bool IsDef = true;
                        User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, Select_SeedID, D_M_ID_ColumnName, Select_SeedID, Bill_XMLID, Select_SeedID, ref IsDef);
                        if (IsDef) { FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, Select_SeedID, D_M_ID_ColumnName, Select_SeedID, Bill_XMLID, Select_SeedID); }

                    }
                    catch { }
                });
                ShowList_P.SetButton1(Resource.String.chooseall, Listchooseall_OnClick);
                ShowList_P.SetButton2(Resource.String.cancel, Listcancel_OnClick);
                ShowList_P.Show();

            }

        }
    }


}
