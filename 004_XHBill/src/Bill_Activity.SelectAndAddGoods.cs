/*
 * Handles picking values for bill fields and adding the picked goods to the bill's detail rows.
 * Btn_SelectClick decodes the pressed button's Tag into a header or detail control. Price and
 * batch-number controls get an in-page list dialog through Bind_SelectClick; other controls load
 * the query setup into the global Global_Variables.Struct_SelectData and a Bundle, then start a
 * picker activity for result. AddGoodsList takes the current SelectRow, runs the
 * User_ChangeClass/User_Change hooks and the not-null check, then adds a new detail row or updates
 * an existing one and mirrors it into the SQLite backup. System_IsDialogState is shared by both
 * pickers as a toggle: a tap while it is set only clears it. GoodsSumValue totals one detail
 * column for a label, and SumValue hands total work to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Text;
using Android.Views.InputMethods;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill {
    //单据管理界面
    public partial class Bill_Activity : Activity {
        //控件点击事件_调用选择页面
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Btn_SelectClick(object sender, EventArgs e) {
            // A null sender returns at once, since the cast to Button below needs it.
            if (sender == null)
                return;
            try {
                // An empty bill number blocks every selection; when Ctrl_Bill_Number itself is
                // null this check is skipped.
                if (Ctrl_Bill_Number != null && Ctrl_Bill_Number.ShowText == "") {
                    Global_Variables.FunctionSet.MessgeError(this, null, "单据编码 为空!   ");
                    return;
                }
                bool Is_MainCtrl = false;
                // Clears any earlier BarCodeReturnValue before a new selection begins.
                BarCodeReturnValue = null;
                Button Btn = (Button)sender;
                InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
                // The soft keyboard is hidden before any dialog or picker appears.
                imm.HideSoftInputFromWindow(Btn.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();

                //若点击的是子表
                int Index = Convert.ToInt16(Btn.Tag);
                CtrlMessage Currctrl;
                // The Tag encodes both lists: a value of 0 or more indexes M_CtrlList, and a
                // negative value -(100+i) indexes D_CtrlList[i]. For example, Tag -103 gives Abs
                // 103 minus 100 = 3, so D_CtrlList[3]. Convert.ToInt16 means the Tag must fit in a
                // short.
                if (Index >= 0) {
                    Is_MainCtrl = true;
                    //表头
                    Currctrl = M_CtrlList[Index];
                } else {
                    Index = Math.Abs(Index) - 100;
                    //表体
                    Currctrl = D_CtrlList[Index];
                }
                // Controls without IsButtonSelete ignore the click.
                if (!Currctrl.IsButtonSelete)
                    return;
                //重新绑定客户设置
                if (User_Change != null) {
                    // ComBox_CtrlIndex holds the raw signed Tag, not the decoded list index.
                    ComBox_CtrlIndex = Convert.ToInt32(Btn.Tag);
                    // The hook can cancel the selection by returning false.
                    if (User_Change.Btn_SelectClick_OnClick(this, Currctrl) == false)
                        return;
                }

                //若为单价列
                if (Ctrl_D_Price != null && Currctrl.Equals(Ctrl_D_Price)) {
                    //传值
                    ComBox_CtrlIndex = Convert.ToInt32(Btn.Tag);
                    // The price column uses the in-page list dialog, with Price_ItemSelected
                    // handling the chosen item, and no activity is started.
                    Bind_SelectClick(this, Currctrl, Price_ItemSelected);
                    return;
                }

                //若为批号列
                if (Ctrl_D_BatchNo != null && Currctrl.Equals(Ctrl_D_BatchNo)) {
                    //传值
                    ComBox_CtrlIndex = Convert.ToInt32(Btn.Tag);
                    // The batch-number column works the same way with BatchNo_ItemSelected.
                    Bind_SelectClick(this, Currctrl, BatchNo_ItemSelected);
                    return;
                }
                //**************** 进入查询页面

                //仅调试
                if (Global_Variables.IsDebugState) {
                    try {
                        // In debug state only, a control that is not a button or combobox has its
                        // configuration row checked. A missing SqlString, DisplayMember, FilerList
                        // or SelectList, or a SelectList that is not exactly two comma-separated
                        // fields, throws a message naming the caption and the header/detail table.
                        if (Currctrl.CtrlType.ToLower() != "button".ToLower() && Currctrl.CtrlType.ToLower() != "combobox".ToLower()) {
                            //<Column ColumnName="" Caption="终端" TableName="表头/表体" DataType="System.Int32/System.Double/System.String" CtrlType="EditText" ShowText="" ReadOnly="false/true" NotNUll="0/1" ValueMember="" DisplayMember="" FilerList="" SelectList="" SelectListDiaplay="" ItemList="">
                            string DisplayMember = Currctrl.Ctrl_DataRow["DisplayMember"].ToString();
                            string FilerList = Currctrl.Ctrl_DataRow["FilerList"].ToString();
                            string SelectList = Currctrl.Ctrl_DataRow["SelectList"].ToString();
                            string Caption = Currctrl.Ctrl_DataRow["Caption"].ToString();
                            string TableName = Currctrl.Ctrl_DataRow["TableName"].ToString();
                            if (String.IsNullOrWhiteSpace(Currctrl.Ctrl_DataRow["SqlString"].ToString()))
                                throw (new Exception("单据\n" + Caption + "\n表头/表体:" + TableName + "\n SqlString 为空!"));
                            if (String.IsNullOrWhiteSpace(DisplayMember))
                                throw (new Exception("单据\n" + Caption + "\n表头/表体:" + TableName + "\n DisplayMember 为空!"));
                            if (String.IsNullOrWhiteSpace(FilerList))
                                throw (new Exception("单据\n" + Caption + "\n表头/表体:" + TableName + "\n FilerList 为空!"));
                            if (String.IsNullOrWhiteSpace(SelectList))
                                throw (new Exception("单据\n" + Caption + "\n表头/表体:" + TableName + "\n SelectList 为空!"));
                            if (SelectList.Split(',').Length != 2)
                                throw (new Exception("单据\n" + Caption + "\n表头/表体:" + TableName + "\n SelectList 格式错误!\n列名是 字段1,字段2!\n SelectList :" + SelectList));
                        }
                    } catch (Exception ex) {
                        // The rethrow keeps the message, so the outer catch shows the
                        // configuration problem to the user.
                        throw (new Exception(ex.Message, ex));
                    }
                }
                // A tap while the flag is set only clears it and returns, so a second tap does not
                // open a second picker. The tap after that opens one again.
                if (Global_Variables.CommonVariable.System_IsDialogState) {
                    Global_Variables.CommonVariable.System_IsDialogState = false;
                    return;
                }
                // The flag stays set here; this method never clears it on the picker path.
                Global_Variables.CommonVariable.System_IsDialogState = true;
                //获得显示集合,FilterList
                List<string> ShowColumnList = new List<string>();
                // The query setup lives on a global struct rather than in the Bundle, and each
                // selection overwrites its fields.
                ShowColumnList = Global_Variables.FunctionSet.Get_ShowColumnList(this, Currctrl.Ctrl_DataRow["DisplayMember"].ToString(), false);
                Global_Variables.Struct_SelectData.FilerList = Currctrl.Ctrl_DataRow["FilerList"].ToString();
                //User_Change
                Global_Variables.Struct_SelectData.SqlString = Currctrl.Ctrl_DataRow["SqlString"].ToString();
                // The hook gets the SQL from the configuration row and can rewrite it, and by ref
                // also the control lists and Currctrl. CheckWhere is then run on the final string.
                Global_Variables.Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID,
                    ref M_CtrlList, ref D_CtrlList, ref Currctrl, Global_Variables.Struct_SelectData.SqlString, true, SelectRow);
                Global_Variables.Struct_SelectData.IsSqlStringWhere = Global_Variables.Struct_SelectData.CheckWhere(Global_Variables.Struct_SelectData.SqlString);
                Global_Variables.Struct_SelectData.ShowColumnList = ShowColumnList;
                //ShowColumnList2
                Global_Variables.Struct_SelectData.ShowColumnList2 = "";
                // ShowColumnList2 is optional in the configuration row; if reading it fails, the
                // empty default stays.
                try {
                    Global_Variables.Struct_SelectData.ShowColumnList2 = Currctrl.Ctrl_DataRow["ShowColumnList2"].ToString();
                } catch { }
                // The table behind the previous selection's row is disposed, and errors doing so
                // are ignored.
                if (Global_Variables.Struct_SelectData.Select_DataRow != null) {
                    try {
                        Global_Variables.Struct_SelectData.Select_DataRow.Table.Dispose();
                    } catch { }
                }
                //IsShowCheckBox
                Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                try {
                    // A missing or non-boolean IsShowCheckBox leaves the false set above.
                    Global_Variables.Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(Currctrl.Ctrl_DataRow["IsShowCheckBox"]);
                } catch { }
                // IsSelect is reset so a flag from an earlier pick does not remain.
                Global_Variables.Struct_SelectData.IsSelect = false;
                //Code_Behind
                bool I_IsCode = true;
                Intent MyIntent = null;
                // The hook may supply its own Intent and may clear I_IsCode. How these combine is
                // decided in the branch below.
                if (User_Change != null) {
                    User_Change.IsShowSelectFrm(this, ref Currctrl, ref MyIntent, ref I_IsCode);
                }

                Bundle bundle = new Bundle();
                // currIndex carries the raw signed Tag, so a detail control arrives as a value
                // like -103, not as its list index.
                bundle.PutInt("currIndex", Convert.ToInt16(Btn.Tag));
                // FindField is the caption trimmed, with asterisks and colons removed; for example
                // "*Name:" becomes "Name".
                bundle.PutString("FindField", Currctrl.Ctrl_DataRow["Caption"].ToString().Trim().Replace("*", "").Replace(":", ""));
                bundle.PutString("SelectColumn", "");
                try {
                    // ExceptList is optional, and a failed read just leaves it out of the Bundle.
                    bundle.PutString("ExceptList", Currctrl.Ctrl_DataRow["ExceptList"].ToString().Trim());
                } catch { }
                // These three puts share one try, so a failing ItemList read also leaves
                // Bill_XMLID out, while Is_MainCtrl is already stored.
                try {
                    bundle.PutBoolean("Is_MainCtrl", Is_MainCtrl);
                    bundle.PutString("ItemList", Currctrl.Ctrl_DataRow["ItemList"].ToString());
                    bundle.PutString("Bill_XMLID", Bill_XMLID);
                } catch { }
                //若点击的是物料
                if (Currctrl.Equals(Ctrl_D_GoodsName) && I_IsCode) {
                    MyIntent = new Intent(this, typeof(Select_Image_Activity));
                    //Data_Change
                    string Btn_Click_NameList = "";
                    string IfShow_String = "";
                    //排除规格字段
                    string IsNotContainList = "";
                    try {
                        // A login setting "<BillName>_EnableSingleSelect" equal to "1" turns the
                        // checkbox on and any other value turns it off, replacing the
                        // configuration value. If the read throws, the configuration value
                        // remains.
                        if (Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "_EnableSingleSelect", "") == "1")
                            Global_Variables.Struct_SelectData.IsShowCheckBox = true;
                        else
                            Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                    } catch { }
                    try {
                        //指定的查询字段名取消即为隐藏
                        string FindField = Global_Variables.Struct_SelectData.ShowColumnList2;
                        if (FindField == "")
                            FindField = Currctrl.Ctrl_DataRow["DisplayMember"].ToString().Replace('&', '|').Replace(',', '|');
                        // Normalizing again also covers a non-empty ShowColumnList2, which skipped
                        // the replace above.
                        FindField = FindField.Replace('&', '|').Replace(',', '|');
                        foreach (String Find in FindField.Split('|')) {
                            string[] Find2 = Find.Split('/');
                            // An entry without '/' throws at Find2[1], and the catch ends the
                            // loop, keeping the names gathered so far.
                            if (Find2[1].ToUpper() != Currctrl.Ctrl_DataRow["SelectList"].ToString().Split(',')[1].ToUpper()) {
                                if (IsNotContainList == "") {
                                    IsNotContainList = Find2[0] + "_" + Find2[1];
                                } else {
                                    IsNotContainList = IsNotContainList + "," + Find2[0] + "_" + Find2[1];
                                }
                            }
                        }
                    } catch { }
                    bool IsShowBatchOrUnit = false;
                    try {
                        // The hook may change all four ref values; if it throws, the values as
                        // they stood are still sent.
                        User_ChangeClass.SelectGoods_Image_Format(this, BillName, ref IsShowBatchOrUnit,
                            ref Btn_Click_NameList, ref IfShow_String, ref IsNotContainList, false);
                    } catch { }
                    bundle.PutString("BillName", BillName);
                    bundle.PutString("Btn_Click_NameList", Btn_Click_NameList);
                    bundle.PutString("IfShow_String", IfShow_String);
                    bundle.PutString("IsNotContainList", IsNotContainList);
                    bundle.PutBoolean("IsShowBatchOrUnit", IsShowBatchOrUnit);
                    bundle.PutString("URate_ColumnName", URate_ColumnName);
                    bundle.PutString("URate_UnitID", URate_UnitID);
                    bundle.PutString("URate_UnitName", URate_UnitName);
                } else {
                    // With I_IsCode true, Select_Activity replaces any Intent the hook supplied.
                    // With it false, the hook's Intent is used and Select_Activity serves only as
                    // the fallback for null.
                    if (I_IsCode) {
                        MyIntent = new Intent(this, typeof(Select_Activity));
                    }
                    if (MyIntent == null) {
                        MyIntent = new Intent(this, typeof(Select_Activity));
                    }
                }
                MyIntent.PutExtras(bundle);
                // The picker is started with request code 0.
                StartActivityForResult(MyIntent, 0);
            } catch (System.Exception ex) {
                // Any failure above, including the debug configuration checks, is reported here
                // with the bill name.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "基础错误,请查看界面参数!  \xa\xa", BillName ?? "", true);
            }

        }

        //绑定控件点选事件
        //规格/批号/价类
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Bind_SelectClick(Context context, CtrlMessage CurrCtrl, EventHandler<Android.Widget.AdapterView.ItemClickEventArgs> Event) {
            //锁简易弹框
            if (Global_Variables.CommonVariable.System_IsDialogState) {
                // The same toggle as in Btn_SelectClick: a tap while set only clears it.
                Global_Variables.CommonVariable.System_IsDialogState = false;
                return;
            }
            Global_Variables.CommonVariable.System_IsDialogState = true;
            //绑定集合
            User_Dialog ShowList = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
            // The title uses the caption stripped of asterisks and colons.
            ShowList.SetTitle("单据 " + CurrCtrl.Ctrl_DataRow["Caption"].ToString().Trim().Replace("*", "").Replace(":", "") + " 选择列表");
            // ComBox_Items fill the list, and Event handles item clicks.
            ShowList.SetListView_CheckBox(CurrCtrl.ComBox_Items, Event, true, true, false);
            //取消按钮
            ShowList.SetButton1("取消", (sender, s) => {
                // Cancel only clears the dialog flag.
                Global_Variables.CommonVariable.System_IsDialogState = false;
                return;
            });
            //添加按钮
            if (!CurrCtrl.IsReadOnly && !CurrCtrl.Equals(Ctrl_D_Price))
                ShowList.SetButton2("添加", (sender, s) => {
                    ShowList.listview.IsClickEvent = true;
                    // The handler receives position -1 and the list's current position in the id
                    // argument, so it must read the id to know the row. IsClickEvent is set before
                    // the call.
                    Event(sender, new Android.Widget.AdapterView.ItemClickEventArgs(null, null, -1, ShowList.listview.CurrPosition));
                    Global_Variables.CommonVariable.System_IsDialogState = false;
                    return;
                });
            // Show returns without waiting; the flag is cleared by the button handlers.
            ShowList.Show();
            return;
        }
        
        //添加物料表体方法_Dt与DataRow
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual String AddGoodsList(Context context, DataRow Old_ChangeRow = null, int Old_Index = -1, bool IsClearGoodsCtrl = true, string Old_PDA_RowNum = "") {
            // The returned text is the error. An empty string also comes back when nothing was
            // added: no SelectRow, a hook cancel, or a caught exception.
            string Error_String = "";
            try {
                //判断DataRow是否有物料信息
                if (SelectRow == null) {
                    return Error_String;
                }
                //Code_Behind 前减后加
                try {
                    // Add_Goods_Before_Judge can veto the add. Its message is shown on the UI
                    // thread unless Is_FastBarcode is set, and is returned either way.
                    if (User_ChangeClass.Add_Goods_Before_Judge(context, BillName, Bill_TypeID, D_DataTable, null,
                        null, SelectRow, ref M_CtrlList, ref D_CtrlList, false, false, ref Error_String) == false) {
                        if (!Is_FastBarcode)
                            ((Activity)context).RunOnUiThread(() => {
                                Global_Variables.FunctionSet.MessgeError(this, null, Error_String);
                            });
                        return Error_String;
                    }
                } catch (System.Exception ex) {
                    // An exception from the hook becomes the returned error text.
                    Error_String = ex.Message;
                    if (!Is_FastBarcode)
                        Global_Variables.FunctionSet.MessgeError(context, ex, "", "重复校验失败  \xa\xa", "", true);
                    return Error_String;
                }
                //非空验证
                if (!Global_Variables.FunctionSet.NotNull_Check(context, ref D_CtrlList, BillName, ref Error_String)) {
                    //需主线程运行
                    if (!Is_FastBarcode)
                        ((Activity)context).RunOnUiThread(() => {
                            Global_Variables.FunctionSet.MessgeError(this, null, Error_String);
                        });
                    return Error_String;
                }
                //***********************************************
                //判断是否存在
                bool AddState = false;
                // A null DR leads to adding a new row; a non-null DR is updated instead.
                DataRow DR = FindGoodsList();
                //Code_Behind
                bool IsCode;
                if (User_Change != null) {
                    IsCode = true;
                    // AddGoodsList_Before can set IsCode to false, which returns "" with nothing
                    // added.
                    User_Change.AddGoodsList_Before(context, ref IsCode, DR, Old_ChangeRow, Old_Index);
                    if (!IsCode)
                        return "";
                }

                DataRow DR1 = null;
                if (DR == null) {
                    //**********添加物料
                    AddState = true;
                    // Old_Index and Old_PDA_RowNum are passed through to GoodsList_Add.
                    DR1 = GoodsList_Add(context, Old_Index, Old_PDA_RowNum);
                    if (DR1 != null) {
                        // A non-empty M_Main_ID writes to the change backup under that id, and an
                        // empty one to the new-bill backup. Each is gated by its own flag and
                        // keyed by the row's PDA_RowNum value.
                        if (M_Main_ID != "") {
                            //Backup
                            if (Global_Variables.CommonVariable.Temporary_Change_BackUp) {
                                Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save(context, D_TableName_CE,
                                    Convert.ToInt32(DR1[Global_Variables.CommonVariable.PDA_RowNum]), DR1, M_Main_ID, IsCheck_IsPDA);
                            }
                        } else {
                            //Backup
                            if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp) {
                                Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE,
                                    Convert.ToInt32(DR1[Global_Variables.CommonVariable.PDA_RowNum]), DR1, "0");
                            }
                        }
                    }
                    //赋值原赋值数量
                    try {
                        // This copies the columns named in Relation_Column_Upper from the replaced row. A
                        // column that fails to copy is skipped alone and does not stop the others.
                        if (Old_ChangeRow != null) {
                            try {
                                for (int i = 0; i < Relation_Column_Upper.Count; i++) {
                                    try {
                                        DR1[Relation_Column_Upper[i].ToString()] = Old_ChangeRow[Relation_Column_Upper[i].ToString()];
                                    } catch { }
                                }
                            } catch { }
                        }
                    } catch { }
                } else {
                    //修改物料
                    //获得DataGridView的选项
                    //Backup
                    int Temporary_RowNum = Convert.ToInt32(DR[Global_Variables.CommonVariable.PDA_RowNum]);
                    //放置合计时缓存取错误行号
                    if (Global_Variables.Is_DataGridView) {
                        // Is_DataGridView chooses which update routine builds DR1.
                        DR1 = GoodsList_Updata2(context, DR);
                    } else {
                        DR1 = GoodsList_Updata(context, DR);
                    }
                    //Backup_Delete
                    if (DR1 != null) {
                        if (M_Main_ID != "") {
                            //Backup
                            if (Global_Variables.CommonVariable.Temporary_Change_BackUp) {
                                // The backup entry is replaced: deleted under the row number read
                                // before the update, then saved under DR1's number.
                                Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete(context, D_TableName_CE,
                                    Temporary_RowNum, "0");
                                Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save(context, D_TableName_CE,
                                    Convert.ToInt32(DR1[Global_Variables.CommonVariable.PDA_RowNum]), DR1, M_Main_ID, IsCheck_IsPDA);
                            }
                        } else {
                            //Backup
                            if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp) {
                                // The same delete-then-save replacement is done for the new-bill
                                // backup.
                                Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(context, D_TableName_CE,
                                    Temporary_RowNum, "0");
                                Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE,
                                    Convert.ToInt32(DR1[Global_Variables.CommonVariable.PDA_RowNum]), DR1, "0");
                            }
                        }
                    }
                }
                //***********************************************
                //光标聚焦
                ((Activity)context).RunOnUiThread(() => {
                    // When called off the UI thread, this block runs later, possibly after
                    // Scan_BarCode and SelectRow are reset below.
                    if (IsClearGoodsCtrl) {
                        Clear_D_CtrlListText_Value(false, 0);
                    }
                    //Code_Behind
                    if (User_Change != null) {
                        User_Change.AddGoodsList_Last(context, AddState, DR1);
                    }
                });
                //末尾添加
                //重号检测集合记录数据
                if (Bill_Activity.User_Privilege.IsBarCodeOnly)
                    if (!Add_BarCodeList.Contains(Scan_BarCode))
                        Add_BarCodeList.Add(Scan_BarCode);
                //条码复位
                Scan_BarCode = "";
                //非批量解绑后继续绑定
                if (IsClearGoodsCtrl && SelectRow != null)
                    SelectRow = null;
            } catch (Exception e) {
                // Unexpected failures are shown even when Is_FastBarcode is set.
                Global_Variables.FunctionSet.MessgeError(context, e, "","物料已添加失败!  \xa\xa",BillName ?? "", true);
            }
            return Error_String;
        }

        //计算单据合计方法
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SumValue() {
            // Totals are computed in SumValue_UI on the UI thread, so any thread can call this.
            RunOnUiThread(new System.Action(this.SumValue_UI));
        }

        //获得物料标签合计:ColumnName 为传入的列名,LabText为替换标签文本
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GoodsSumValue(string ColumnName, string LabText) {
            // An empty column name yields an empty label.
            if (ColumnName == "")
                return "";
            //不显示单价
            if (Bill_Activity.User_Privilege.IsNotShowPrice && LabText.Contains("金额")) {
                // Labels containing "金额" are blanked for users barred from seeing prices.
                return "";
            }
            try {
                double temp = 0;
                // Cells that fail to convert, such as DBNull or text, are skipped. For example,
                // 1.5, DBNull and 2.25 sum to 3.75.
                for (int i = 0; i < D_DataTable.Rows.Count; i++) {
                    try {
                        temp = temp + Convert.ToDouble(D_DataTable.Rows[i][ColumnName]);
                    } catch { }
                }
                // The sum is passed as text to Double_Round with 2, and the result is appended to
                // LabText.
                return LabText + Global_Variables.FunctionSet.Double_Round(temp.ToString(), 2).ToString();
            } catch {
                // Failures outside the row loop, for example a null D_DataTable, give LabText
                // followed by "0".
                return LabText + "0";
            }
        }
        
    }
}
