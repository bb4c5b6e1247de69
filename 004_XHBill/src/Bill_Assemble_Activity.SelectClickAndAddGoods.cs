using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
#if MISSING_NAMESPACE // no such class in the project; nothing in this file uses it
using EnumP2P = FentaRix.Struct_Class.EnumP2P;
#endif
#if MISSING_NAMESPACE // no such class in the project; nothing in this file uses it
using 条码枚举 = FentaRix.Struct_Class.EnumBarCode;
#endif
#if MISSING_NAMESPACE // no such class in the project; nothing in this file uses it
using Parameter = FentaRix.Struct_Class.Struct_SelectData.SelectData_Parameter;
#endif

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        //单据公共事件
        #region === 单据公共事件 ===
        //***********************
        //*****双击Text控件*****
        //***********************
        #region public void Btn_SelectClick(object sender, EventArgs e)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Btn_SelectClick(object sender, EventArgs e)
        {
            if (sender == null) return;
            try
            {
                //单号为空 返回
                if (Ctrl_Bill_Number != null)
                    if (Ctrl_Bill_Number.ShowText == "")
                    {
                        FunctionSet.MessgeError(this, null, GetString(Resource.String.Bill_Assemble_Activity100));
                        return;
                    }

                bool IsMain = false;
                // Clears any earlier scan result so a value from a previous barcode is not applied
                // to this selection.
                BarCodeReturnValue = null;
                Button Btn = (Button)sender;
                // Hides the soft keyboard before the picker opens so it does not cover the list.
                InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
                imm.HideSoftInputFromWindow(Btn.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();

                // Convert.ToInt16 throws for tags outside the Int16 range, and the outer catch
                // reports it; tags must stay within -32768..32767.
                int CurrCtrl_Index = Convert.ToInt16(Btn.Tag);
                FentaRix.Struct_Class.CtrlMessage CurrCtrl;
                //主表
                if (CurrCtrl_Index >= 0)
                {
                    IsMain = true;
                    CurrCtrl = M_CtrlList[CurrCtrl_Index];
                }
                //明细表
                else
                {
                    // A negative tag marks a detail-table control: tag -100 maps to D_CtrlList[0]
                    // and tag -103 to D_CtrlList[3], so detail tags must be -100 or lower in value
                    // and main tags 0 or higher.
                    CurrCtrl_Index = Math.Abs(CurrCtrl_Index) - 100;
                    CurrCtrl = D_CtrlList[CurrCtrl_Index];
                }

                if (CurrCtrl.IsButtonSelete == false) return;

                //Btn,Ctrl双击事件接口
                if (User_Change != null)
                {
                    ComBox_CtrlIndex = Convert.ToInt32(Btn.Tag);
                    if (User_Change.Btn_SelectClick_OnClick(this, CurrCtrl) == false) return;
                }

                //如果Btn为价格Comb绑定Bind_SelectClick
                if (Ctrl_D_Price != null)
                    if (CurrCtrl.Equals(Ctrl_D_Price))
                    {
                        ComBox_CtrlIndex = Convert.ToInt32(Btn.Tag);
                        Bind_SelectClick(this, CurrCtrl, Price_ItemSelected);
                        return;
                    }

                //如果Btn为批号Comb绑定Bind_SelectClick
                if (Ctrl_D_BatchNo != null)
                {
                    if (CurrCtrl.Equals(Ctrl_D_BatchNo))
                    {
                        ComBox_CtrlIndex = Convert.ToInt32(Btn.Tag);
                        Bind_SelectClick(this, CurrCtrl, BatchNo_ItemSelected);
                        return;
                    }
                }

                // These checks run only in debug state and turn missing picker settings into a
                // descriptive exception; in release a missing setting surfaces later as an empty
                // or failing picker.
                if (FentaRix.Global_Variables.IsDebugState)
                {
                    try
                    {
                        // Combo boxes and list views take their items from ComBox_Items rather
                        // than a select query, so they are not checked.
                        if (CurrCtrl.CtrlType.ToLower() != "combobox"
                    && CurrCtrl.CtrlType.ToLower() != "listview")
                        {
                            string Select_TableName = CurrCtrl.Ctrl_DataRow["Select_TableName"].ToString();
                            string Select_TableColumnNamesList = CurrCtrl.Ctrl_DataRow["Select_TableColumnNamesList"].ToString();
                            string Filter_Table_ColumnNamesList = CurrCtrl.Ctrl_DataRow["Filter_Table_ColumnNamesList"].ToString();
                            string Filter_ColumnInfoNamesList = CurrCtrl.Ctrl_DataRow["Filter_ColumnInfoNamesList"].ToString();
                            string Filter_InfoList = CurrCtrl.Ctrl_DataRow["Filter_InfoList"].ToString();

                            if (string.IsNullOrWhiteSpace(CurrCtrl.Ctrl_DataRow["SelectString"].ToString()))
                            {
                                throw new Exception("模块/单据:[" + BillName + "]" + Environment.NewLine +
                                                    "功能:[" + Filter_Table_ColumnNamesList + "]" + Environment.NewLine +
                                                    "选择变量:SelectString为空,请在服务器检查!");
                            }
                            if (string.IsNullOrWhiteSpace(Select_TableName))
                            {
                                throw new Exception("模块/单据:[" + BillName + "]" + Environment.NewLine +
                                                    "功能:[" + Filter_Table_ColumnNamesList + "]" + Environment.NewLine +
                                                    "选择变量:Select_TableName为空,请在服务器检查!");
                            }
                            if (string.IsNullOrWhiteSpace(Filter_Table_ColumnNamesList))
                            {
                                throw new Exception("模块/单据:[" + BillName + "]" + Environment.NewLine +
                                                    "功能:[" + Filter_Table_ColumnNamesList + "]" + Environment.NewLine +
                                                    "选择变量:Filter_Table_ColumnNamesList为空,请在服务器检查!");
                            }
                            if (string.IsNullOrWhiteSpace(Filter_ColumnInfoNamesList))
                            {
                                throw new Exception("模块/单据:[" + BillName + "]" + Environment.NewLine +
                                                    "功能:[" + Filter_Table_ColumnNamesList + "]" + Environment.NewLine +
                                                    "选择变量:Filter_ColumnInfoNamesList为空,请在服务器检查!");
                            }
                            if (string.IsNullOrWhiteSpace(Select_TableColumnNamesList))
                            {
                                throw new Exception("模块/单据:[" + BillName + "]" + Environment.NewLine +
                                                    "功能:[" + Filter_Table_ColumnNamesList + "]" + Environment.NewLine +
                                                    "选择变量:Select_TableColumnNamesList为空,请在服务器检查!");
                            }
                            // Filter_InfoList must hold exactly two comma-separated parts, because
                            // the goods picker later reads index 1 of this split.
                            if (Filter_InfoList.Split(',').Length != 2)
                            {
                                throw new Exception("模块/单据:[" + BillName + "]" + Environment.NewLine +
                                                    "功能:[" + Filter_Table_ColumnNamesList + "]" + Environment.NewLine +
                                                    "选择变量:Filter_InfoList传入参数错误,请在服务器检查!" + Environment.NewLine +
                                                    "格式:Table_ColumnName,ColumnNameList" + Environment.NewLine +
                                                    "收到:" + Filter_InfoList + "");
                            }
                        }

                    }
                    catch (Exception er)
                    {
                        throw new Exception(er.Message, er);
                    }

                }

                //选择中退出
                if (Global_Variables.CommonVariable.System_IsDialogState)
                {
                    Global_Variables.CommonVariable.System_IsDialogState = false;
                    return;
                }

                // The flag is set before the intent is built; if anything below throws, the flag
                // stays true and the next tap only clears it without opening a picker.
                Global_Variables.CommonVariable.System_IsDialogState = true;

                List<string> ShowColumnList = new List<string>();
                ShowColumnList = FunctionSet.Get_ShowColumnList(this, CurrCtrl.Ctrl_DataRow["Select_TableName"].ToString(), false);

                //初始化共享变量
                Global_Variables.Struct_SelectData.FilerList = CurrCtrl.Ctrl_DataRow["Filter_InfoList"].ToString();
                Global_Variables.Struct_SelectData.SqlString = CurrCtrl.Ctrl_DataRow["SelectString"].ToString();
                // The configured query can be rewritten by the per-bill hook before use;
                // IsSqlStringWhere is computed afterwards so it reflects the final query text.
                Global_Variables.Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this,
                                                                                                          this.BillName,
                                                                                                          Bill_TypeID,
                                                                                                          ref M_CtrlList,
                                                                                                          ref D_CtrlList,
                                                                                                          ref CurrCtrl,
                                                                                                          Global_Variables.Struct_SelectData.SqlString,
                                                                                                          true,SelectRow);
                Global_Variables.Struct_SelectData.IsSqlStringWhere = Global_Variables.Struct_SelectData.CheckWhere(
                    Global_Variables.Struct_SelectData.SqlString);
                Global_Variables.Struct_SelectData.ShowColumnList = ShowColumnList;
                Global_Variables.Struct_SelectData.ShowColumnList2 = "";
                try
                {
                    Global_Variables.Struct_SelectData.ShowColumnList2 =
                        (CurrCtrl.Ctrl_DataRow["ShowColumnList"]).ToString();
                }
                catch
                {
                }

                // Frees the table behind the previous selection before a new one is made; failures
                // are ignored because that table may already be disposed.
                if (Global_Variables.Struct_SelectData.Select_DataRow != null)
                {
                    try
                    {
                        Global_Variables.Struct_SelectData.Select_DataRow.Table.Dispose();
                    }
                    catch
                    {
                    }
                }

                // Defaults to no check boxes when the setting is absent or not a boolean.
                Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                try
                {
                    Global_Variables.Struct_SelectData.IsShowCheckBox =
                        Convert.ToBoolean(CurrCtrl.Ctrl_DataRow["IsShowCheckBox"]);
                }
                catch
                {
                }
                Global_Variables.Struct_SelectData.IsSelect = false;

                //实例化Intent (Select_Activity)
                bool Is_SelectOK = true;
                Intent CurrentIntent = null;

                // The extension hook may supply its own intent and clear Is_SelectOK to stop the
                // default activity from replacing it.
                if (User_Change != null)
                {
                    User_Change.IsShowSelectFrm(this,ref CurrCtrl, ref CurrentIntent, ref Is_SelectOK);
                }

                Bundle bundle = new Bundle();
                bundle.PutInt("Ctrl_Index", Convert.ToInt16(Btn.Tag));
                // Both "GOTO" markers are stripped from the table name; "[GOTO]" is removed first,
                // so no "[]" is left behind.
                bundle.PutString("Select_TableName", CurrCtrl.Ctrl_DataRow["Select_TableName"].ToString().Trim().Replace("[GOTO]", "").Replace("GOTO", ""));
                bundle.PutString("Select_Title", ((EditText)CurrCtrl.CtrlName).Text);
                try
                {
                    bundle.PutString("Select_ColumnnNames", CurrCtrl.Ctrl_DataRow["Select_TableColumnNamesList"].ToString().Trim());
                }
                catch
                {
                }
                //判断是否已实例化(已在GoodsName中实例化)
                try
                {
                    bundle.PutBoolean("Is_Main", IsMain);
                    bundle.PutString("Ctrl_DataType", CurrCtrl.Ctrl_DataRow["DataType"].ToString());
                    bundle.PutString("XMLID", Bill_XMLID);
                }
                catch
                {
                }
                //选择单据界面传入值
                if ((CurrCtrl.Equals(Ctrl_D_GoodsName)) & Is_SelectOK)
                {
                    CurrentIntent = new Intent(this, typeof(Select_Image_Activity));
                    string Cardboard_Ratio = "", SH_Ratio = "", UnitList = "";
                    try
                    {
                        // A per-bill login setting overrides the check-box option for the goods
                        // picker; only the exact value "是" enables it.
                        if (FunctionSet.ReadLoginSetValue(this, this.BillName + "_Select_IsShowCheckBox", "").ToString() == "是")
                        {
                            Global_Variables.Struct_SelectData.IsShowCheckBox = true;
                        }
                        else
                        {
                            Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                        }
                    }
                    catch
                    {
                    }

                    //设置双单位差异计量列表
                    try
                    {
                        string ShowList = Global_Variables.Struct_SelectData.ShowColumnList2;
                        if (ShowList == "")
                            ShowList = CurrCtrl.Ctrl_DataRow["Select_TableColumnNamesList"].ToString()
                                .Replace('&', '|')
                                .Replace(',', '|');
                        // Both '&' and ',' are accepted as separators in the configured list and
                        // normalised to '|' before splitting.
                        ShowList = ShowList.Replace('&', '|').Replace(',', '|');
                        foreach (string ShowValue in ShowList.Split('|'))
                        {
                            string[] ShowValueList = ShowValue.Split('/');
                            // Each entry must have the form Name/Column; an entry without '/'
                            // throws on index 1 and the empty catch stops building UnitList there,
                            // keeping only the units gathered so far.
                            if (ShowValueList[1].ToUpper() !=
                                CurrCtrl.Ctrl_DataRow["Filter_InfoList"].ToString().Split(',')[1].ToUpper())
                            {
                                if (UnitList == "")
                                    UnitList = ShowValueList[0] + ";" + ShowValueList[1];
                                else
                                    UnitList = UnitList + "|" + ShowValueList[0] + ";" + ShowValueList[1];
                            }
                        }
                    }
                    catch
                    {
                    }
                    bool IsBarCodeOnly = false;
                    try
                    {
                        User_ChangeClass.SelectGoods_Image_Format(
                            this, this.BillName,
                            ref IsBarCodeOnly,
                            ref SH_Ratio, 
                            ref Cardboard_Ratio, 
                            ref UnitList, 
                            false);
                    }
                    catch { }


                    bundle.PutString("ActivityName", this.BillName);
                    // The Cardboard_Ratio key receives SH_Ratio and the SH_Ratio key receives
                    // Cardboard_Ratio; the receiving activity reads these keys, so the pairing
                    // must be kept consistent with it when either side changes.
                    bundle.PutString("Cardboard_Ratio", SH_Ratio);
                    bundle.PutString("SH_Ratio", Cardboard_Ratio);
                    bundle.PutString("UnitList", UnitList);
                    bundle.PutBoolean("IsBarCodeOnly", IsBarCodeOnly);
                    bundle.PutString("URate_ColumnName", URate_ColumnName);
                    bundle.PutString("URate_UnitID", URate_UnitID);
                    bundle.PutString("URate_UnitName", URate_UnitName);
                }
                else
                {
                    if (Is_SelectOK)
                        CurrentIntent = new Intent(this, typeof(Select_Activity));
                    // Guarantees an intent exists even when the hook cleared Is_SelectOK without
                    // supplying one.
                    if (CurrentIntent == null)
                        CurrentIntent = new Intent(this, typeof(Select_Activity));
                }
                CurrentIntent.PutExtras(bundle);
                // Request code 0 is used for every picker; the result handler tells controls apart
                // by the Ctrl_Index in the bundle.
                StartActivityForResult(CurrentIntent, 0);
            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(this, er, "", GetString(Resource.String.Bill_Assemble_Activity110), this.BillName);
            }
        }
        #endregion

        //***********************
        //***双击Comb绑定Dialog***
        //***********************
        #region public void Bind_SelectClick(Context context, Struct_Class.CtrlMessage CurrCtrl, EventHandler<AdapterView.ItemClickEventArgs> Event)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Bind_SelectClick(Context context, FentaRix.Struct_Class.CtrlMessage CurrCtrl, EventHandler<AdapterView.ItemClickEventArgs> Event)
        {
            //选择中退出
            if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
            {
                FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                return;
            }

            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;

            User_Dialog ShowList = new User_Dialog(this,
                                                    FentaRix.Resource.Style.MyDialog);
            ShowList.SetTitle(GetString(Resource.String.Bill_Assemble_Activity120) +CurrCtrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("[GOTO]", "").Replace("GOTO", "") +GetString(Resource.String.Bill_Assemble_Activity130));
            ShowList.SetListView_CheckBox(CurrCtrl.ComBox_Items, Event,
                                          true, true, false);

            ShowList.SetButton1(GetString(Resource.String.Bill_Assemble_Activity140), (C1, E1) =>
                                                               {
                                                               });
            // Read-only controls get no refresh button, so their item list cannot be reloaded from
            // the dialog.
            if (CurrCtrl.IsReadOnly == false)
            {
                ShowList.SetButton2(GetString(Resource.String.Bill_Comm_RefreshData), (C1, E1) =>
                    {
                        FentaRix.Controls.ComboBox Com1 = (FentaRix.Controls.ComboBox)CurrCtrl.CtrlName;

                        CurrCtrl.ComBox_Items = new string[0];
                        System.Data.DataTable ChangeDataTable=User_ChangeClass.Get_Ctrl_DataTable(Convert.ToInt32(Com1.Tag),
                                                                           Com1.Text,
                                                                           ref M_CtrlList, 
                                                                           ref D_CtrlList,
                                                                           this,
                                                                           null,
                                                                           SelectRow);

                        CurrCtrl.ComBox_Items = Cls_Data.GetList_DataTable(this,
                                                             ref ChangeDataTable);

                        Com1.Items = CurrCtrl.ComBox_Items;
                        Com1.ListView_CheckBox = true;
                        try
                        {
                            Com1.ComboBoxAdapter.NotifyDataSetChanged();
                        }
                        catch
                        {
                        }
                        // After reloading, the first item is selected and the item handler is
                        // invoked with position 0, so the bound value follows the new list; an
                        // empty result would leave index 0 pointing past the list.
                        Com1.SelectedIndex = 0;
                        Event(ShowList.GetListView(), new AdapterView.ItemClickEventArgs(null, null, 0));
                        ShowList.SetListView_CheckBox(CurrCtrl.ComBox_Items, Event,true, true, false);
                        ShowList.SetListView_Row(0, true, true);
                    });
            }
            ShowList.Show();
        }
        #endregion

        //***********************
        //******添加明细数据*****
        //***********************
        #region protected virtual string AddGoodsList(Context context, DataRow Old_ChangeRow = null, int Old_Index = -1, bool IsClearGoodsCtrl = true)
        /// <summary>
        /// 增加明细数据
        /// </summary>
        /// <param name="context">上下信息</param>
        /// <param name="Old_ChangeRow">旧数据行(默认为空)</param>
        /// <param name="Old_Index">旧数据行索引值(默认-1)</param>
        /// <param name="IsClearGoodsCtrl">是否清空明细控件(默认true)</param>
        /// <returns>返回增加是否完成信息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual string AddGoodsList(Context context, DataRow Old_ChangeRow = null, int Old_Index = -1, bool IsClearGoodsCtrl = true)
        {
            string Error_String = ""; //错误信息存储

            try
            {

                #region 前置判断 - 查询扫码错误一律不添加
                // No selected goods row means nothing to add; an empty string is returned so
                // callers see no error.
                if (SelectRow == null)
                {
                    return Error_String;
                }
                #endregion

                #region 判断列表必填信息
                // A failed required-field check returns its message without adding a line; the
                // message is not shown here.
                if (FunctionSet.NotNull_Check(context, ref D_CtrlList, BillName, ref Error_String) == false)
                {
                    if (this.Is_FastBarcode == false)
                    {
                        ((Activity)context).RunOnUiThread(() =>
                                                           {
                                                           });
                    }

                    return Error_String;
                }
                #endregion

                #region 处理单据中数据为后续功能服务
                try
                {
                    if (User_ChangeClass.Add_Goods_Before_Judge(context,
                                                this.BillName,
                                                Bill_TypeID,
                                                D_DataTable, D_DataTable2,
                                                null,
                                                SelectRow,
                                                ref M_CtrlList, ref D_CtrlList,
                                                false, false,
                                                ref Error_String) == false)
                    {
                        if (this.Is_FastBarcode == false)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                                                               {
                                                               });
                        }

                        return Error_String;
                    }
                }
                catch (Exception er)
                {
                    Error_String = er.Message;
                    if (this.Is_FastBarcode == false)
                    {
                        FunctionSet.MessgeError(context, er, "", GetString(Resource.String.Bill_Assemble_Activity150), "");
                    }
                    return Error_String;
                }
                #endregion
                bool IsJump = false;
                // A matching existing line is updated in place instead of adding a duplicate.
                DataRow rowGoodsList = FindGoodsList();


                //多单据类型调用 - 增加后期处理
                if (User_Change != null)
                {
                    bool IsOK = true;
                    User_Change.AddGoodsList_Before(context, ref IsOK, rowGoodsList, Old_ChangeRow, Old_Index);
                    // A hook veto returns an empty string, so the caller treats it as no error.
                    if (IsOK == false)
                        return "";
                }

                DataRow rowChange = null;
                //可以增加列表中数据行则增加
                if (rowGoodsList == null)
                {
                    IsJump = true;
                    rowChange = GoodsList_Add(context, Old_Index);
                    if (rowChange != null)
                    {
                        string CurrentTableName = D_TableName_CE;
                        // When the first tab is not selected, the backup goes to the second detail
                        // table, named with the "_2" suffix.
                        if (tabhost.TabWidget.GetChildAt(1).Selected == false)
                        {
                            CurrentTableName = D_TableName_CE + "_2";
                        }

                        // A non-empty M_Main_ID means an existing bill is being edited, so the
                        // change backup is used; otherwise the new-bill backup is used.
                        if (M_Main_ID != "")
                        {
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                                FunctionSet.Temporary_Sqlite_Change_Save(context, CurrentTableName, Convert.ToInt32(rowChange[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), rowChange, M_Main_ID, IsCheck_IsPDA);
                        }
                        else
                        {
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                                FunctionSet.Temporary_Sqlite_New_Save(context, CurrentTableName, Convert.ToInt32(rowChange[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), rowChange, FentaRix.Global_Variables.CommonVariable.Service_Bill);
                        }
                    }

                    #region 修改模式下将原始信息重新载入
                    if (Old_ChangeRow != null)
                    {
                        try
                        {
                            // In edit mode the listed columns are copied back from the original
                            // row; columns missing from either row are skipped one by one.
                            for (int i = 0; i < Relation_Column_Upper.Count; i++)
                            {
                                try
                                {
                                    rowChange[Relation_Column_Upper[i].ToString()] = Old_ChangeRow[Relation_Column_Upper[i].ToString()];
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                }
                else//不可以增加列表中数据行则更新
                {
                    // The row number is read before the update, because the update may change it
                    // and the old backup record must be deleted under its old number.
                    int RowNum = Convert.ToInt32(rowGoodsList[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]);

                    rowChange = GoodsList_Updata2(context, rowGoodsList);
                    if (rowChange != null)
                    {
                        string CurrentTableName = D_TableName_CE;
                        if (tabhost.TabWidget.GetChildAt(1).Selected == false)
                        {
                            CurrentTableName = D_TableName_CE + "_2";
                        }

                        if (M_Main_ID != "")
                        {
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                            {
                                // The old backup record is deleted before the updated row is
                                // saved, so the local database holds one record per line.
                                FunctionSet.Temporary_Sqlite_Change_Delete(context, CurrentTableName, RowNum, GetString(Resource.String.Bill_Assemble_Activity160));
                                FunctionSet.Temporary_Sqlite_Change_Save(context, CurrentTableName, Convert.ToInt32(rowChange[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), rowChange, M_Main_ID, IsCheck_IsPDA);
                            }
                        }
                        else
                        {
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                            {
                                FunctionSet.Temporary_Sqlite_New_Delete(context, CurrentTableName, RowNum, FentaRix.Global_Variables.CommonVariable.Service_Bill);
                                FunctionSet.Temporary_Sqlite_New_Save(context, CurrentTableName, Convert.ToInt32(rowChange[FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), rowChange, FentaRix.Global_Variables.CommonVariable.Service_Bill);
                            }
                        }
                    }
                }
                if (IsClearGoodsCtrl)
                {
                    Clear_D_CtrlListText_Value(false, 0);
                }

                ((Activity)context).RunOnUiThread(() =>
                                                   {
                                                       SumValue();
                                                   });

                if (User_Privilege.IsBarCodeOnly)
                {
                    // Each scanned code is recorded once, for barcode-only users.
                    if (Add_BarCodeList.Contains(Scan_BarCode) == false)
                        Add_BarCodeList.Add(Scan_BarCode);
                }
                Scan_BarCode = "";
                // SelectRow is kept when the goods controls are not cleared, so the same selection
                // can be added again.
                if (IsClearGoodsCtrl)
                {
                    if (SelectRow != null)
                    {
                        SelectRow = null;
                    }
                }

                //多单据类型调用 - 增加后期处理
                if (User_Change != null)
                    User_Change.AddGoodsList_Last(context, IsJump, rowChange);

            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(context, er, "", GetString(Resource.String.Bill_Assemble_Activity170), this.BillName);
            }
            return Error_String;
        }
        #endregion

        //***********************
        //******数据合计显示*****
        //***********************
        #region protected virtual void SumValue()
        /// <summary>
        /// 数据合计显示
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SumValue()
        {
            RunOnUiThread(() =>
                          {
                          });
        }
        #endregion

        //***********************
        //***计算列加与文本Text***
        //***********************
        #region string GoodsSumValue(string ColumnName, string LabText)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GoodsSumValue(string ColumnName, string LabText)
        {
            // An empty column name gives an empty label rather than a total.
            if (ColumnName == "") return "";

            if (User_Privilege.IsNotShowPrice)
            {
                // With prices hidden, any label containing the price caption yields nothing, so
                // price totals are never shown.
                if (LabText.Contains(GetString(Resource.String.Bill_Assemble_Activity180)))
                {
                    return "";
                }
            }

            try
            {
                double Sum = 0;

                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                {
                    try
                    {
                        // Cells that cannot be converted, such as DBNull or text, are skipped
                        // instead of failing the whole sum.
                        Sum += Convert.ToDouble(D_DataTable.Rows[i][ColumnName]);
                    }
                    catch
                    {
                    }
                }

                // The total is rounded to two places, e.g. values 1.005 and 2.1 give a label
                // followed by about 3.1.
                return LabText + FunctionSet.Double_Round(Sum.ToString(), 2).ToString();
            }
            catch
            {
                return LabText + "0";
            }
        }
        #endregion

        #endregion === 单据公共事件 ===
    }
}
