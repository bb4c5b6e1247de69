/*
 * Builds the activity's settings dialog and its SN entry dialog. Seting saves each checkbox under
 * a key made of BillName plus a fixed suffix and updates the barcode field's hint and label. It
 * also offers bar printing, PC printing through a printer list, and handlers for bill check and a
 * detail view. SetSN validates each scanned serial against the goods row's G_MaterialsIDs and
 * through SN_Veib lookups, appends it to the matching row of the passed table, and raises the
 * activity's scan counter. Both methods share activity fields such as BillName, M_Main_ID and
 * Btn_Quit, and report errors through FunctionSet.MessgeError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data.SqlClient;

using Android.Graphics;
using Android.Media;

using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;


namespace XH_Bill_SN
{
    /// <summary>
    /// 引用验单
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// 设置扫描模式
        /// </summary>
        private void Seting(object sender, EventArgs e)
        {
            // Any failure while building the dialog, including a view id missing from the inflated
            // layout, ends in the catch below with a menu error message.
            try
            {
                // 创建菜单对话框
                View GoodsSetingView = LayoutInflater.Inflate(Resource.Layout.User_Dialog_Barcode_Clear, null);
                // The dialog wraps the inflated view, so every control below is looked up in
                // GoodsSetingView, not in the activity layout. The dialog only appears when Show
                // is called at the end, after all handlers are attached.
                User_Dialog Dialog_Seting = new User_Dialog(this, GoodsSetingView);

                //控件代码事件
                CheckBox Check_BarCode = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_BarCode);      // 扫描商品/货号
                CheckBox Check_B1 = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_B1);                // 标签1-清零
                CheckBox Check_B2 = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_B2);                // 标签2-清零
                CheckBox Check_P1 = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_P1);                // 托外标签1-清零
                CheckBox Check_P2 = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_P2);                // 托外标签2-清零
                CheckBox Check_E1 = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_E1);                // 赠品标签1-清零
                CheckBox Check_E2 = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_E2);                // 赠品标签2-清零

                CheckBox Check_BarCode_GoodsCode = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_BarCode_GoodsCode);        // 扫描商品货号
                CheckBox Check_GoodsNumber_Enter = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_GoodsNumber_Enter);        // 允许按Enter键
                CheckBox Check_AccurateCheck = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_AccurateCheck);        // 精确验货
                CheckBox Check_SN = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_SN);                              // SN
                CheckBox Seting_FastBarCode = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Seting_FastBarCode);          // 启用快速扫描框
                CheckBox Check_Only_GoodsNumber = GoodsSetingView.FindViewById<CheckBox>(Resource.Id.Check_Only_GoodsNumber);  // 只显示商品货号

                // autoFillSerial follows this box on every toggle, so it changes even if the
                // dialog is closed without pressing save. The persisted Seting_BarCode value is
                // written separately in the save handler.
                Check_BarCode.CheckedChange += (s1, e1) =>
                {
                    autoFillSerial = Check_BarCode.Checked;
                };
                // B1 and B2 form a pair in which at most one may be checked: checking one clears
                // the other. Clearing the partner raises its own CheckedChange, but the partner is
                // now unchecked, so that handler does nothing and the two never loop. Unchecking a
                // box leaves its partner unchanged, so both may end unchecked.
                Check_B1.CheckedChange += (s1, e1) =>
                {
                    if (Check_B1.Checked)
                        Check_B2.Checked = false;
                };
                Check_B2.CheckedChange += (s1, e1) =>
                {
                    if (Check_B2.Checked)
                        Check_B1.Checked = false;
                };

                // Same one-of-two rule for the P1/P2 pair.
                Check_P1.CheckedChange += (s1, e1) =>
                {
                    if (Check_P1.Checked)
                        Check_P2.Checked = false;
                };
                Check_P2.CheckedChange += (s1, e1) =>
                {
                    if (Check_P2.Checked)
                        Check_P1.Checked = false;
                };
                // Same one-of-two rule for the E1/E2 pair.
                Check_E1.CheckedChange += (s1, e1) =>
                {
                    if (Check_E1.Checked)
                        Check_E2.Checked = false;
                };
                Check_E2.CheckedChange += (s1, e1) =>
                {
                    if (Check_E2.Checked)
                        Check_E1.Checked = false;
                };

                // Saving writes every checkbox as the literal string "true" or "false" under
                // BillName plus a suffix, so each bill keeps its own settings; for example, B1 is
                // stored under BillName + "Button1". Any exception inside this handler is
                // swallowed without a message.
                Dialog_Seting.SetButton1("保存", (s1, e1) =>
                {
                    try
                    {
                        //保存窗口扫描设置
                        FunctionSet.SaveLoginSetValue(this, BillName + "Button1", (Check_B1.Checked ? "true" : "false"));
                        FunctionSet.SaveLoginSetValue(this, BillName + "Button2", (Check_B2.Checked ? "true" : "false"));
                        FunctionSet.SaveLoginSetValue(this, BillName + "Button3", (Check_P1.Checked ? "true" : "false"));
                        FunctionSet.SaveLoginSetValue(this, BillName + "Button4", (Check_P2.Checked ? "true" : "false"));
                        FunctionSet.SaveLoginSetValue(this, BillName + "Button5", (Check_E1.Checked ? "true" : "false"));
                        FunctionSet.SaveLoginSetValue(this, BillName + "Button6", (Check_E2.Checked ? "true" : "false"));
                        FunctionSet.SaveLoginSetValue(this, BillName + "Seting_BarCode", (Check_BarCode.Checked ? "true" : "false"));
                        FunctionSet.SaveLoginSetValue(this, BillName + "Seting_GoodsCodeScan", (Check_BarCode_GoodsCode.Checked ? "true" : "false"));     //扫描条码为商品货号
                        FunctionSet.SaveLoginSetValue(this, BillName + "Seting_GoodsNumberEnter", (Check_GoodsNumber_Enter.Checked ? "true" : "false"));     //允许按Enter键
                        FunctionSet.SaveLoginSetValue(this, BillName + "AccurateCheck", (Check_AccurateCheck.Checked ? "true" : "false"));     //精确验货
                        FunctionSet.SaveLoginSetValue(this, BillName + "SetingSN", (Check_SN.Checked ? "true" : "false"));     //SN模式


                        FunctionSet.SaveLoginSetValue(this, BillName + "Seting_FastBarCode", (Seting_FastBarCode.Checked ? "true" : "false"));     //启用快速扫描框
                        // Only this last write passes the extra true and "" arguments to
                        // SaveLoginSetValue; the earlier writes use the shorter call.
                        FunctionSet.SaveLoginSetValue(this, BillName + "Seting_Only_GoodsNumber", (Check_Only_GoodsNumber.Checked ? "true" : "false"), true, "");     //只显示商品货号

                        ///-------------------共用
                        isInitialized = Check_BarCode_GoodsCode.Checked;
                        // The shared save runs in its own try. A failure there therefore still
                        // lets the hint and label below be updated.
                        try
                        {
                            if (billCheckHandler != null)
                                billCheckHandler.Save_SetIng_Last(this, BillName);
                        }
                        catch
                        { }

                        //-----------------本界面
                        if (isInitialized)
                        {
                            // The hint and label follow a fixed priority. Goods-code scanning
                            // (isInitialized, taken from Check_BarCode_GoodsCode) wins over SN
                            // mode, and plain product barcodes are the fallback. With both boxes
                            // checked, the hint names LastFilterText, not SN.
                            EText_Barcode.Hint = "请扫条形码 - " + LastFilterText;
                            labelView1.Text = LastFilterText + "条码";
                        }
                        else if (Check_SN.Checked)
                        {
                            EText_Barcode.Hint = "请扫SN序列号!";
                            labelView1.Text = "SN序列号";
                        }
                        else
                        {
                            EText_Barcode.Hint = "请扫商品条码！";
                            labelView1.Text = "商品条码";
                        }
                    }
                    catch
                    { }
                });
                //打印
                Dialog_Seting.SetButton2("条形打印", (s1, e1) =>
                {
                    try
                    {
                        // An empty M_Main_ID means the bill has no saved id to read for printing.
                        // The print privilege is checked only after that.
                        if (M_Main_ID == "")
                        {
                            FunctionSet.MessgeError(this, null, "请先保存单号！", "", "", true);
                            return;
                        }
                        if (!User_Privilege.IsPrint)
                        {
                            FunctionSet.MessgeError(this, null, "员工没有打印权限！", "", "", true);
                            return;
                        }

                        // Both empty tables are replaced by the fill results in whichever branch
                        // runs below.
                        DataTable M_DT = new DataTable();
                        DataTable D_DT = new DataTable();

                        // On a PDA the bill is read from the local Sqlite store's _CE tables,
                        // otherwise from SQL Server's tables.
                        if (CommonVariable.System_IsPDA)
                        {
                            // Each query selects the PrintFields text stored in M_SqlRow or
                            // D_SqlRow from alias a. The master table is filtered by its id column
                            // and the detail table by its column that refers to the master id.
                            // Both filters use the same M_Main_ID, formatted by SetSqliteValue for
                            // M_ID_ColumnType.
                            string SortMain = "select a." + M_SqlRow["PrintFields"].ToString() +
                                        " From " + M_TableName_CE + " a WHERE a." + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            string SortMain1 = "select a." + D_SqlRow["PrintFields"].ToString() +
                                        " From " + D_TableName_CE + " a WHERE a." + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                            M_DT = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Is_NULL, SortMain);
                            D_DT = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Is_NULL, SortMain1);
                        }
                        else
                        {
                            // Same two queries against the server tables, filled through
                            // SqlServer_ExecuteFill; the id is still formatted with
                            // SetSqliteValue.
                            string SortMain = "select a." + M_SqlRow["PrintFields"].ToString() +
                                    " From " + M_TableName + " a WHERE a." + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            string SortMain1 = "select a." + D_SqlRow["PrintFields"].ToString() +
                                    " From " + D_TableName + " a WHERE a." + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            M_DT = FunctionSet.SqlServer_ExecuteFill(this, null, SortMain);
                            D_DT = FunctionSet.SqlServer_ExecuteFill(this, null, SortMain1);
                        }

                        // The master and detail tables go to Bluetooth_Bill_Print together with
                        // D_GoodsID_ColumnName. The dialog is dismissed only when printing returns
                        // without throwing; otherwise the catch shows the error and the settings
                        // dialog stays.
                        FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, M_DT, D_DT, D_GoodsID_ColumnName, "");
                        Dialog_Seting.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "蓝牙打印出错！", BillName + "Print()", true);
                    }
                });
                //蓝牙
                Dialog_Seting.SetButton3("蓝牙打印", (s1, e1) =>
                {
                    try
                    {
                        // This button sends the bill to PC printing, and its checks run in order:
                        // PDA mode first, then a saved id with IsCheck_IsPDA false, then the print
                        // privilege. The first failing check shows its message and stops.
                        if (CommonVariable.System_IsPDA)
                        {
                            FunctionSet.MessgeError(this, null, "手机外接PDA时,不能使用蓝牙打印功能!", "", "", true);
                            return;
                        }
                        if (M_Main_ID == "" || IsCheck_IsPDA)
                        {
                            FunctionSet.MessgeError(this, null, "请先保存单号！", "", "", true);
                            return;
                        }
                        if (!User_Privilege.IsPrint)//检查打印权限
                        {
                            FunctionSet.MessgeError(this, null, "员工没有打印权限！", "", "", true);
                            return;
                        }

                        // SeedID is the formatted bill id. It is passed as the key value for both
                        // the master id column and the detail column that refers to it.
                        string SeedID = FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        string PC_Number_List = "";

                        //处理打印机选择显示方式
                        bool[] Is_Flg = FunctionSet.Get_Printer_Select();

                        //在listView里面保存的是什么数据,这些数据里哪些项目被选择了.以及被选择的项目内容
                        User_Dialog ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
                        ShowList_P.SetTitle("请选择打印机");

                        // Get_Printer_Select supplies the initial checked state for each entry of
                        // CommonVariable.PrintNumberList, index by index. The callback reads the
                        // final choices from ListItemChecked.
                        ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, Is_Flg, (sender2, e2) =>
                        {
                            try
                            {
                                // Checked entries are joined with commas in list order; for
                                // example, with PrintNumberList [P1, P2, P3] and checks [true,
                                // false, true], PC_Number_List becomes "P1,P3".
                                for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
                                {
                                    if (ShowList_P.ListItemChecked[i])
                                    {
                                        if (PC_Number_List == "")
                                            PC_Number_List = CommonVariable.PrintNumberList[i];
                                        else
                                            PC_Number_List = PC_Number_List + "," + CommonVariable.PrintNumberList[i];
                                    }
                                }

                                //给打印参数赋值
                                if (PC_Number_List != "")
                                {
                                    // When nothing is checked, Bill_Print_SN is not touched and
                                    // keeps the value it held before.
                                    Struct_Print_Data.Bill_Print_SN = PC_Number_List;  //多电脑打印
                                }

                                string BillNo_Value = "";
                                try
                                {
                                    // The bill number is read from the first row of M_DataTable.
                                    // It stays empty if no column name is set. It also stays empty
                                    // if the lookup throws, for example on a table with no rows,
                                    // because that error is swallowed.
                                    if (M_BillNo_ColumnName != "")
                                        BillNo_Value = M_DataTable.Rows[0][M_BillNo_ColumnName].ToString();
                                }
                                catch
                                { }

                                //添加后就可以仓库门户网站直接打印, 以后做完全自动打印使用
                                bool Is_Print = true;
                                // Andriod_To_PC_Print_IsDef gets the same arguments and may clear
                                // Is_Print through the ref parameter. Only when Is_Print stays
                                // true does FunctionSet.Andriod_To_PC_Print send the job.
                                User_ChangeClass.Andriod_To_PC_Print_IsDef(this,
                                       BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, BillNo_Value, ref Is_Print);

                                if (Is_Print)
                                    FunctionSet.Andriod_To_PC_Print(this,
                                                   BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, BillNo_Value);

                                // The settings dialog is closed inside the printer-list callback.
                                // If the callback throws, the empty catch leaves it open.
                                Dialog_Seting.Dismiss();
                            }
                            catch
                            { }
                        });

                        // Both list buttons have empty handlers; the printing work happens only in
                        // the multiselect callback above.
                        ShowList_P.SetButton1("确定", (s4, e4) =>
                        {
                        });
                        ShowList_P.SetButton2("取消", (s5, e5) =>
                        {
                        });
                        ShowList_P.Show();
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "蓝牙打印出错！", BillName + "Print()", true);
                    }
                });

                // 审核
                EventHandler IsCheck = (s1, e1) =>
                {
                    try
                    {
                        // The check handler tests, in order, the bill-check privilege, PDA mode
                        // and a saved id. Each failure shows a message and returns before
                        // Bill_Check is called.
                        if (!User_Privilege.IsBill_Check)
                        {
                            FunctionSet.MessgeError(this, null, "员工没有审核权限！", "", "", true);
                            return;
                        }
                        if (CommonVariable.System_IsPDA)
                        {
                            FunctionSet.MessgeError(this, null, "手机外接PDA时,不能在当前界面进行审核!", "", "", true);
                            return;
                        }
                        if (M_Main_ID == "" || IsCheck_IsPDA)
                        {
                            FunctionSet.MessgeError(this, null, "请先保存单号！", "", "", true);
                            return;
                        }
                        string ErrorInfo = "";
                        // Bill_Check receives the master and detail table names, Bill_TypeID and
                        // the bill id, with false as its seventh argument. ErrorInfo is passed by
                        // ref for the call to fill. The dialog is dismissed once the call returns
                        // without throwing.
                        User_ChangeClass.Bill_Check(this,
                               BillName, M_TableName, D_TableName, Bill_TypeID, M_Main_ID, false, ref ErrorInfo);
                        Dialog_Seting.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "审核出错！", BillName ?? "", true);
                    }
                };

                // 参考
                EventHandler BasicView = (s1, e1) =>
                {
                    // Opens OrderEdit_GridShowActivity with two extras: the GoodsCode entry of
                    // D_SqlRow under Send_Bill_ContractCode, and BillName plus "-明细" under
                    // Send_Bill_Name.
                    var intent1 = new Intent(this, typeof(OrderEdit_GridShowActivity));
                    Bundle CmBundle = new Bundle();
                    CmBundle.PutString("Send_Bill_ContractCode", D_SqlRow["GoodsCode"].ToString());
                    CmBundle.PutString("Send_Bill_Name", BillName + "-明细");
                    intent1.PutExtras(CmBundle);
                    // Request code 11 is the value this activity's result callback receives when
                    // the started activity finishes.
                    StartActivityForResult(intent1, 11);

                    Dialog_Seting.Dismiss();
                };

                // All handlers are attached before the dialog is shown.
                Dialog_Seting.Show();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "v菜单出错！", "Menu_ActionClick()", true);
            }
        }


        /// <summary>
        /// SN输入框
        /// </summary>
        /// <param name="AccurateCheck"></param>
        /// <param name="Sn_SouceList"></param>
        /// <param name="SNSelectstr"></param>
        void SetSN(string AccurateCheck, List<string> Sn_SouceList, string SNSelectstr, DataRow GoodsRow, DataTable _Bill_Goods_SN_DataTable)
        {
            // SNSelectstr is read as a comma-separated list of SNs: the scan handler uses it to
            // skip SNs already present, and the refresh button rebuilds the list view from it. For
            // a scan to be stored, GoodsRow must carry GoodsID and GoodsCode.
            // _Bill_Goods_SN_DataTable must have GoodsCode, NumberCodes and CodeNumber columns.
            try
            {
                //新版本 采购出库验货使用
                // 创建菜单对话框
                View SN_DialogView = LayoutInflater.Inflate(Resource.Layout.Bill_SN_CheckSN, null);
                User_Dialog Dialog_SN_Input = new User_Dialog(this, SN_DialogView, 0.9, 0.9);

                Dialog_SN_Input.SetTitle("SN-" + this.BillName);

                Button Btn_Sn_BarCodeAdd = SN_DialogView.FindViewById<Button>(Resource.Id.Btn_Sn_BarCodeAdd);
                EditText Edit_Sn_BarCode = SN_DialogView.FindViewById<EditText>(Resource.Id.Edit_Sn_BarCode);

                // Enter is routed to the add button's click handler. Returning true marks the key
                // as handled; every other key returns false, so the EditText processes it
                // normally.
                Edit_Sn_BarCode.SetOnKeyListener(new KeyEnterHandler((ss, ee) =>
                {
                    //注:系统条码枪一般会自动的从输入框中添加回车键，所以一般我们扫描完成是自动触发了回车事件
                    //Android里可以根据这个回车事件来实现条形码枪或者外设按enter键自动执行类似于登录功能一样的自动触发某个按键
                    if (ee.KeyCode == Keycode.Enter)
                    {
                        Btn_Sn_BarCodeAdd.CallOnClick();
                        return true;
                    }
                    return false;
                }));

                //SN列表
                View SN_ListView = SN_DialogView.FindViewById<LinearLayout>(Resource.Id.LLayout_SN);
                ListView LView_SN = SN_ListView.FindViewById<ListView>(Resource.Id.LView_SN);
                //SN列表适配器,数据对象
                SN_ItemAdapter Sn_Item = null;
                // SourecRow, SouceList and Sn_Item are locals captured by the handlers below.
                // Because the refresh button reassigns Sn_Item, later scans add to whichever
                // adapter it last created.
                DataRow SourecRow = null;
                List<string> SouceList = null;

                //点击时检查并保存扫描的SN
                Btn_Sn_BarCodeAdd.Click += (s_Sn, e_Sn) =>
                {
                    try
                    {
                        // A goods row without a G_MaterialsIDs column cannot be matched, so it
                        // falls to the else branch that reports a sequence mismatch.
                        if (GoodsRow.Table.Columns.Contains("G_MaterialsIDs"))
                        {
                            // The scanned text is searched with a comma on each side, so it
                            // matches only a whole entry of the comma-separated G_MaterialsIDs,
                            // not part of a longer one. Later code checks only whether the result
                            // is -1.
                            int SelectIndexOf = GoodsRow["G_MaterialsIDs"].ToString().IndexOf("," + Edit_Sn_BarCode.Text + ",");

                            if (SelectIndexOf == -1)
                            {
                                // When the list does not end with a comma, its last entry is
                                // found by adding one. An empty G_MaterialsIDs throws
                                // here, and the outer catch then clears the input.
                                string SelectIndexOf2 = GoodsRow["G_MaterialsIDs"].ToString()[(GoodsRow["G_MaterialsIDs"].ToString().Length - 1)].ToString();
                                // Example: with G_MaterialsIDs "A,B,C" and scan "C", ",C," is not
                                // found in the original. The last character is "C", so the search
                                // is repeated in "A,B,C," and finds it at index 3.
                                if (SelectIndexOf2 != ",")
                                {
                                    SelectIndexOf = (GoodsRow["G_MaterialsIDs"].ToString() + ",").IndexOf("," + Edit_Sn_BarCode.Text + ",");
                                }
                            }
                            // The first entry has no leading comma, so it is checked separately.
                            // With "A,B,C" and scan "A", "A,B,C,".IndexOf("A,") is 0, and
                            // SelectIndexOf becomes 0.
                            if ((GoodsRow["G_MaterialsIDs"].ToString() + ",").IndexOf(Edit_Sn_BarCode.Text + ",") == 0)
                            {
                                SelectIndexOf = 0;
                            }

                            // AddID is the online user's ExpandOne value and is stored on every
                            // SN_Veib record built below.
                            int AddID = CommonVariable.OnLineUserInfo.ExpandOne;


                            // SNAudit is evaluated once, before the mismatch branch. In that
                            // branch it decides whether a mismatched scan is only rejected or also
                            // recorded as an error.
                            bool SNaudit = FunctionSet.SNAudit(Edit_Sn_BarCode.Text);
                            // A scan not found in G_MaterialsIDs is rejected. The SN_Veib record
                            // gets state 0, the bill id, bill type, goods id and user before
                            // SNAudit picks the path.
                            if (SelectIndexOf == -1)//检查扫描货号是否对应正确货号
                            {
                                SN_Veib SNModification = new SN_Veib();
                                SNModification.BillID = this.M_Main_ID;
                                SNModification.BillStyle = this.Bill_Type;
                                SNModification.SNMessgs = Edit_Sn_BarCode.Text;
                                SNModification.SNStateType = 0;//状态码为0为能用状态
                                SNModification.GoodsID = GoodsRow["GoodsID"].ToString();
                                SNModification.AddID = AddID.ToString();

                                // When SNAudit returns true, the scan is rejected with a message
                                // and a sound, and nothing is written through SN_Veib.
                                if (SNaudit)
                                {
                                    FunctionSet.MessgeError(this, null, "扫描出来的SN不正确！", "", "Btn_Sn_BarCodeAdd", true);
                                    try
                                    {
                                        SoundPool SoundPoolClass = new SoundPool(100, Stream.Music, 5);//声音类型

                                        int soundid = SoundPoolClass.Load(this, Resource.Raw.error_agreement, 3);

                                        SoundPoolClass.Play(1, 1, 1, 1, -1, 1);
                                    }
                                    catch
                                    { }
                                    Edit_Sn_BarCode.Text = "";//消除扫描条码框
                                    Edit_Sn_BarCode.RequestFocus();//聚焦于扫描条码框
                                    return;
                                }
                                // Otherwise the scan is stored with SNError "1" through SNAdd.
                                // SNAdd's returned id is put into SNError_DetailsNumber, so
                                // SNErrorAdd must run after SNAdd, as it does below.
                                SNModification.SNError = "1";//1为系统检查码错误
                                int BarCodeErrorID = SNModification.SNAdd();
                                FunctionSet.MessgeError(this, null, "扫描出来的SN不正确！", "", "Btn_Sn_BarCodeAdd", true);
                                try
                                {
                                    SoundPool SoundPoolClass = new SoundPool(100, Stream.Music, 5);//声音类型

                                    int soundid = SoundPoolClass.Load(this, Resource.Raw.error_agreement, 3);

                                    SoundPoolClass.Play(1, 1, 1, 1, -1, 1);
                                }
                                catch
                                { }
                                Edit_Sn_BarCode.Text = "";//消除扫描条码框
                                Edit_Sn_BarCode.RequestFocus();//聚焦于扫描条码框
                                SNModification.SNError_DetailsNumber = BarCodeErrorID.ToString();
                                SNModification.SNErrorAdd();//加入至SN错误记录表SN-ErrorStats_SQL
                                return;
                            }
                            // From here on, the scan matched the goods row. This message shows
                            // before the duplicate and database checks, which may still reject the
                            // SN.
                            FunctionSet.MessgeError(this, null, "扫描成功", "", "Btn_Sn_BarCodeAdd", true);
                            // The scan counts as new only if neither "," + SN nor SN + "," appears
                            // in SNSelectstr. When one of them appears, the handler ends after the
                            // success message above.
                            if (SNSelectstr.IndexOf("," + Edit_Sn_BarCode.Text) == -1 && SNSelectstr.IndexOf(Edit_Sn_BarCode.Text.ToString() + ",") == -1)
                            {//检查扫描货号是否已存在

                                try
                                {
                                    // The first lookup uses state 7 with the SN, goods id and
                                    // user. A ValueByIDSearch result of 2 rejects the SN with a
                                    // message that it is not defined as normal for sale; any other
                                    // result continues.
                                    SN_Veib SNV = new SN_Veib();
                                    SNV.SNMessgs = Edit_Sn_BarCode.Text.ToString();
                                    SNV.GoodsID = GoodsRow["GoodsID"].ToString();
                                    SNV.SNStateType = 7;
                                    SNV.AddID = AddID.ToString();
                                    int x = SNV.ValueByIDSearch();
                                    if (x == 2)
                                    {
                                        FunctionSet.MessgeError(this, null, "该SN未被定义为正常且正常销售!", "", "Btn_Sn_BarCodeAdd", true);
                                        try
                                        {
                                            SoundPool SoundPoolClass = new SoundPool(100, Stream.Music, 5);//声音类型

                                            int soundid = SoundPoolClass.Load(this, Resource.Raw.error_agreement, 3);

                                            SoundPoolClass.Play(1, 1, 1, 1, -1, 1);
                                        }
                                        catch
                                        { }
                                        Edit_Sn_BarCode.Text = "";//消除扫描条码框
                                        Edit_Sn_BarCode.RequestFocus();//聚焦于扫描条码框
                                        return;
                                    }

                                    // The state for the next lookups depends on the bill: 0 for
                                    // 交货通知单 and 车间领料单, and 3 for every other bill. 交货通知单 is
                                    // switched to 3 again below, so that bill uses 0 for
                                    // SetInfoByBillNo and 3 for the final search.
                                    if (this.BillName == "交货通知单" || this.BillName == "车间领料单")//不同单据有不同的状态码,另外非交货通知单与车间领料单单据都在SN_Veib表里添加数据
                                    {
                                        SNV.SNStateType = 0;
                                    }
                                    else
                                    {
                                        SNV.SNStateType = 3;
                                    }

                                    SNV.BillStyle = this.Bill_Type;
                                    SNV.BillID = this.M_Main_ID;
                                    int OutRecords = 0;
                                    // SetInfoByBillNo reports a count through OutRecords. A
                                    // positive count only shows a warning that the SN is in other
                                    // bills, and the scan continues.
                                    SNV.SetInfoByBillNo(out OutRecords);
                                    if (OutRecords > 0)
                                    {
                                        FunctionSet.MessgeError(this, null, "SN有存在其他单据中!", "", "", true);
                                    }

                                    // The user, goods id and SN are assigned again just before the
                                    // next search, so that search runs with these values after the
                                    // earlier lookups.
                                    SNV.AddID = AddID.ToString();
                                    SNV.GoodsID = GoodsRow["GoodsID"].ToString();//查看是否有数据
                                    SNV.SNMessgs = Edit_Sn_BarCode.Text.ToString();

                                    if (this.BillName == "交货通知单")
                                    {
                                        SNV.SNStateType = 3;
                                    }

                                    // A result of 0 from this search rejects the scan as not yet
                                    // saved. Any other value lets the SN be added to this goods
                                    // row.
                                    if (SNV.SNStateTypeAndSNMessgsAndGoodsIDSearch() == 0)
                                    {
                                        FunctionSet.MessgeError(this, null, "SN还未被保存!", "", "", true);
                                        Edit_Sn_BarCode.Text = "";
                                        Edit_Sn_BarCode.RequestFocus();
                                        return;
                                    }
                                    else
                                    {
                                        FunctionSet.MessgeError(this, null, "保存成功", "", "Btn_Sn_BarCodeAdd", true);
                                        //根据扫描SN,查找M_MaterialsIDs,返回商品数量信息
                                        string GoodsSelect = "";
                                        // GoodsSelect comes from G_MaterialsCodes when the row has
                                        // that column, otherwise from GoodsCode, and is split on
                                        // commas. The chosen entry is later parsed as a number and
                                        // must be above zero for the scan to be accepted.
                                        if (GoodsRow.Table.Columns.Contains("G_MaterialsCodes"))
                                        {
                                            GoodsSelect = GoodsRow["G_MaterialsCodes"].ToString();
                                        }
                                        else
                                        {
                                            GoodsSelect = GoodsRow["GoodsCode"].ToString();
                                        }

                                        string[] GoodsSerlect = GoodsSelect.Split(',');
                                        //在获得选择扫描的货物码的相应序列号要输入到该货号之后的下一个货号.
                                        if (!FunctionSet.NullToStringReturnBool(GoodsRow["GoodsCode"].ToString()).Equals(SNV.Get_GoodsCodefromSNMessgs()))
                                        {
                                            FunctionSet.MessgeError(this, null, "该SN的商品货物码与本商品不一致！", "", "", true);
                                            Edit_Sn_BarCode.Text = "";
                                            Edit_Sn_BarCode.RequestFocus();
                                            return;
                                        }

                                        int XBCGoodsSetlect;//修改的货号
                                        int GoodsValue;

                                        //取得商品数量信息
                                        if (GoodsSerlect.Count() != 1)
                                        {
                                            // With several entries, the index becomes the first
                                            // table row whose GoodsCode equals this row's
                                            // GoodsCode. If the table runs out of rows before a
                                            // match, the scan is rejected as a set scan error.
                                            for (XBCGoodsSetlect = 0; XBCGoodsSetlect < GoodsSerlect.Count(); XBCGoodsSetlect++)
                                            {
                                                if (_Bill_Goods_SN_DataTable.Rows.Count > XBCGoodsSetlect)
                                                {
                                                    if (_Bill_Goods_SN_DataTable.Rows[XBCGoodsSetlect]["GoodsCode"].ToString().Equals(GoodsRow["GoodsCode"].ToString()))
                                                    {
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    FunctionSet.MessgeError(this, null, "商品套组扫描异常！", "", "", true);
                                                    Edit_Sn_BarCode.Text = "";
                                                    Edit_Sn_BarCode.RequestFocus();
                                                    return;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A single entry always maps to row 0 of the table.
                                            XBCGoodsSetlect = 0;
                                        }

                                        double Set1;
                                        Set1 = Convert.ToDouble(GoodsSerlect[XBCGoodsSetlect]);

                                        // Convert.ToInt32 rounds to the nearest integer, with
                                        // halves going to the even value, so "2.5" gives 2 and
                                        // "0.4" gives 0, which is rejected below.
                                        GoodsValue = Convert.ToInt32(Set1);
                                        if (GoodsValue > 0)//如果扫描需大于0
                                        {
                                            SourecRow = GoodsRow;
                                            SouceList = Sn_SouceList;
                                            LView_SN.Adapter = Sn_Item;

                                            // NumberCodes collects this row's SNs as a
                                            // comma-separated string. A DBNull value is replaced
                                            // by the SN; otherwise the trimmed old text gets ","
                                            // and the SN appended, so "S1" becomes "S1,S2".
                                            if (_Bill_Goods_SN_DataTable.Rows[XBCGoodsSetlect]["NumberCodes"] is DBNull)
                                            {
                                                _Bill_Goods_SN_DataTable.Rows[XBCGoodsSetlect]["NumberCodes"] = Edit_Sn_BarCode.Text;
                                            }
                                            else
                                            {
                                                _Bill_Goods_SN_DataTable.Rows[XBCGoodsSetlect]["NumberCodes"] = _Bill_Goods_SN_DataTable.Rows[XBCGoodsSetlect]["NumberCodes"].ToString().Trim() + "," + Edit_Sn_BarCode.Text;
                                            }
                                            // CodeNumber is set to the parsed entry minus one; for
                                            // example, an entry of 3 stores 2. The entry itself is
                                            // read from GoodsRow and is not changed here.
                                            _Bill_Goods_SN_DataTable.Rows[XBCGoodsSetlect]["CodeNumber"] = Convert.ToInt32(Set1) - 1;
                                            Sn_Item.Add(Edit_Sn_BarCode.Text.ToString());
                                            FunctionSet.MessgeError(this, null, "扫描成功", "", "Btn_Sn_BarCodeAdd", true);
                                            // The scan counter text passes through
                                            // NullToStringReturnZore, is increased by one and
                                            // written back before the comparison below.
                                            this.TextView_ScanRecord.Text = (Convert.ToInt32(FunctionSet.NullToStringReturnZore(TextView_ScanRecord.Text)) + 1).ToString();
                                            Edit_Sn_BarCode.Text = "";
                                            //判断必扫描对比量，如果不相同则报错
                                            // When the scanned count reaches the required count,
                                            // the dialog is closed through Btn_Quit.
                                            if (FunctionSet.NullToStringReturnZore(this.TextView_ScanRecord.Text) == FunctionSet.NullToStringReturnZore(this.TextView_Bill_BarCode.Text))
                                            {
                                                //判断扫描个数是否与必扫描数量一致
                                                Btn_Quit.CallOnClick();
                                            }
                                            // Focus returns to the input so the next scan goes
                                            // straight into it.
                                            Edit_Sn_BarCode.RequestFocus();
                                        }
                                        else
                                        {
                                            // An entry that rounds to zero or less rejects the SN
                                            // and leaves the table row unchanged.
                                            FunctionSet.MessgeError(this, null, "该SN超过每次扫描数量！", "", "Btn_Sn_BarCodeAdd", true);
                                            Edit_Sn_BarCode.Text = "";//消除扫描条码框
                                            Edit_Sn_BarCode.RequestFocus();//聚焦于扫描条码框
                                            return;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any exception in the lookups or table updates clears the
                                    // input and shows the error, so a failed scan leaves no text
                                    // behind for the next Enter.
                                    Edit_Sn_BarCode.Text = "";
                                    Edit_Sn_BarCode.RequestFocus();

                                    FunctionSet.MessgeError(this, ex, "", "Btn_Sn_BarCodeAdd_Click()", "SN");
                                }
                            }
                        }
                        else
                        {
                            // Reached only when the goods row's table has no G_MaterialsIDs
                            // column.
                            FunctionSet.MessgeError(this, null, "商品序列不相符！", "", "", true);
                            Edit_Sn_BarCode.Text = "";
                            Edit_Sn_BarCode.RequestFocus();
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors outside the inner try end here with the input cleared. One
                        // example is a GoodsRow without a GoodsID column in the mismatch branch.
                        Edit_Sn_BarCode.Text = "";
                        Edit_Sn_BarCode.RequestFocus();

                        FunctionSet.MessgeError(this, ex, "", "Btn_Sn_BarCodeAdd_Click()", "SN");
                    }
                };


                //-------------推出验货----------------strat
                Btn_Quit.Click += (s, e) =>
                {
                    // Btn_Quit belongs to the activity, not to this dialog's view, and += adds one
                    // more handler on each SetSN call. Each handler dismisses the dialog from the
                    // call that added it.
                    Dialog_SN_Input.Dismiss();
                };
                //-------------推出验货----------------end

                // 显示数据的表
                Sn_Item = new SN_ItemAdapter(this, new List<ComBoxItemData>());
                // The list starts empty. Scans add to it through Sn_Item.Add, and the refresh
                // button replaces it.
                LView_SN.Adapter = Sn_Item;

                //刷新
                Dialog_SN_Input.SetButton2("刷新", (s, e) =>
                {
                    // Refresh builds a new adapter and fills it only from SNSelectstr. After a
                    // refresh the list shows just the SNs that string holds.
                    Sn_Item = new SN_ItemAdapter(this, new List<ComBoxItemData>());
                    LView_SN.Adapter = Sn_Item;

                    // 先分析SNSelectstr 字符集
                    String[] SnArray = SNSelectstr.Split(',');

                    // Empty pieces from a leading, trailing or doubled comma are skipped; for
                    // example, ",S1,,S2" adds S1 and S2.
                    foreach (string SnX in SnArray)
                    {
                        try
                        {
                            if (SnX != "")
                                Sn_Item.Add(SnX);
                        }
                        catch { }
                    }
                });

                //比较的列表不做处理。弹出不再处理.
                Dialog_SN_Input.Show();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "SetSN()", "SN");
            }
        }


    }
}
