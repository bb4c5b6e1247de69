using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using static FentaRix.FDataEncrypt;

namespace XH_Bill
{
    /// <summary>
    /// 验货引用
    /// </summary>
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Check_Activity.cs
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 页面跳转
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                CommonVariable.System_IsDialogState = false;
                if (requestCode == 0)
                {
                    if (!Struct_SelectData.IsSelect) { return; }
                    int selectIndex = data.GetIntExtra("selectIndex", -1);
                    if (selectIndex == -1) { return; }
                    //选择页面回传
                    CtrlMessage ctrl;
                    List<CtrlMessage> ctrlMessageList;
                    bool SelectBill = true;
                    if (selectIndex >= 0)
                    {
                        ctrl = M_CtrlList[selectIndex];
                        ctrlMessageList = M_CtrlList;
                    }
                    else
                    {
                        selectIndex = Math.Abs(selectIndex) - 100;
                        ctrl = D_CtrlList[selectIndex];
                        ctrlMessageList = D_CtrlList;
                        SelectBill = false;
                    }
                    if (!Struct_SelectData.IsShowCheckBox)
                    {
                        if (Struct_SelectData.Select_DataRow != null)
                        {
                            ctrl.Ctrl_SelectDataRow = Struct_SelectData.Select_DataRow;
                            #region 设置值
                            //判断DataRow存不存在对应查询列
                            if (FentaRix.Global_Variables.IsDebugState)
                            {
                                try
                                {
                                    string Ctrl_SourceColumn = ctrl.Ctrl_DataRow["Ctrl_SourceColumn"].ToString();
                                    string Ctrl_Name = ctrl.Ctrl_DataRow["Ctrl_Name"].ToString();
                                    string Ctrl_SheetColumn = ctrl.Ctrl_DataRow["Ctrl_SheetColumn"].ToString();

                                    if (!ctrl.Ctrl_SelectDataRow.Table.Columns.Contains(Ctrl_SourceColumn.Split(',')[0].ToString()))
                                    {
                                        throw new Exception("存在赋值错误！" + System.Environment.NewLine + "值Name：" + Ctrl_Name + System.Environment.NewLine + "值Column：" + Ctrl_SheetColumn + System.Environment.NewLine + "错误数据查询列：" + Ctrl_SourceColumn.Split(',')[0].ToString());
                                    }
                                    if (!ctrl.Ctrl_SelectDataRow.Table.Columns.Contains(Ctrl_SourceColumn.Split(',')[1].ToString()))
                                    {
                                        throw new Exception("存在赋值错误！" + System.Environment.NewLine + "值Name：" + Ctrl_Name + System.Environment.NewLine + "值Column：" + Ctrl_SheetColumn + System.Environment.NewLine + "错误数据查询列：" + Ctrl_SourceColumn.Split(',')[1].ToString());
                                    }
                                }
                                catch (Exception ex)
                                {
                                    FunctionSet.MessgeError(this, ex, ex.Message, "", BillName + "数据转换错误！", true);
                                    throw new Exception(ex.Message, ex);
                                 }
                            }
                            try { ctrl.ReturnID = ctrl.Ctrl_SelectDataRow[ctrl.Ctrl_DataRow["Ctrl_SourceColumn"].ToString().Split(',')[0].ToString()].ToString(); }
                            catch
                            {
                                FunctionSet.MessgeError(this, null, "赋值ID查询列:【" + ctrl.Ctrl_DataRow["Ctrl_SourceColumn"].ToString().Split(',')[0].ToString() + "】未查询到！", "", "", true);
                            }
                            try { ctrl.ShowText = ctrl.Ctrl_SelectDataRow[ctrl.Ctrl_DataRow["Ctrl_SourceColumn"].ToString().Split(',')[1].ToString()].ToString(); }
                            catch
                            {
                                FunctionSet.MessgeError(this, null, "赋值ID查询列:【" + ctrl.Ctrl_DataRow["Ctrl_SourceColumn"].ToString().Split(',')[1].ToString() + "】未查询到！", "", "", true);
                            }
                            EditText EdText = (EditText)ctrl.CtrlName;
                            if (EdText.Text != ctrl.ShowText) { EdText.Text = ctrl.ShowText; }
                            try { Btn_Select_After(ref ctrl, SelectBill); }
                            catch (Exception ex) { 
                                throw new Exception("扫描触发回传事件存在异常！" + System.Environment.NewLine + ex.Message, ex);
                            }
                            try
                            {
                                if (ctrl.Equals(Ctrl_D_GoodsName))
                                {
                                    Clear_D_CtrlListText_Value(true, 2);
                                    Clear_D_CtrlListText_UI(true, 2);

                                    string gNumber = CommonVariable.System_IsCouldHeadControl.ToString();
                                    try {
                                        gNumber = Struct_SelectData.Select_DataRow["GoodsIsCanEdit"].ToString();
                                    } catch { }
                                    if (gNumber == null) {
                                        gNumber = "";
                                    }
                                    if (gNumber == "" || gNumber=="false" || gNumber == "False") {
                                        gNumber = CommonVariable.System_IsCouldHeadControl.ToString();
                                    }

                                    if (Generic_Ctrl_Event!=null) {
                                        string ms = "";
                                        if (Generic_Ctrl_Event.Select_BarCode_Before(this, false, ctrl.ReturnID, ref ms)) {
                                            EText_Barcode.SelectAll();
                                            new SelectGoods_Int_Task(this, true)
                                            {
                                                IsSelectBarCode = false,
                                                Select_BarCodeValue = "",
                                                Select_GoodsID = "",
                                                Select_GoodsNumber = gNumber
                                            }.Execute();
                                        }
                                        else
                                        {
                                            if (ms!="")
                                            {
                                                FunctionSet.MessgeError(this, null, ms);
                                            }
                                        }
                                    }
                                    else
                                    {
                                    EText_Barcode.SelectAll();
                                    new SelectGoods_Int_Task(this, true)
                                    {
                                        IsSelectBarCode = false,
                                        Select_BarCodeValue = "",
                                        Select_GoodsID = "",
                                        Select_GoodsNumber = gNumber
                                    }.Execute();
                                    }
                                }
                            }
                            catch { }
                            #endregion
                            if (!M_CtrlList.Contains(ctrl)) { return; }
                            //触发赋值
                            M_Ctrl_SetValue(ctrl, ref ctrlMessageList);
                        }
                    }
                    else
                    {
                        try
                        {
                            if (Struct_SelectData.SelectDataTable != null)
                            {
                                if (Struct_SelectData.SelectDataTable.Rows.Count > 0)
                                {
                                    #region 显示提示信息
                                    User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                    IsThreadGO = true;
                                    NewShowDialog.SetTitle("选择超过1行!");
                                    NewShowDialog.SetMessage("请选择单行进行引用，或者点击【确认】批量导入!");
                                    NewShowDialog.SetButton("确认批量复制", StopThread_Click);
                                    NewShowDialog.SetCancelable(false);
                                    NewShowDialog.Show();
                                    Task.Factory.StartNew(() => Select_DoubleGoods_Add(this, NewShowDialog));
                                    #endregion
                                }
                            }
                        }
                        catch { }
                    }
                }
                else if (requestCode == 1)
                {
                    try
                    {
                        #region 获取OrderNo
                        string OrderNo = "";
                        try { OrderNo = data.GetStringExtra("OrderNo"); }
                        catch { }
                        if (OrderNo == "") { return; }
                        #endregion
                        #region 清空数据
                        Clear_M_CtrlListText(true);
                        Clear_D_CtrlListText_Value(true, 0);
                        Clear_D_CtrlListText_UI(true, 0);
                        try
                        {
                            Source_BillName = data.GetStringExtra("BillName");
                        }
                        catch { }
                        #endregion
                        M_Main_ID = OrderNo;
                        IsCheck_IsPDA = data.GetBooleanExtra("IsPDA", false);
                        IsNewBill = false;
                        if (this.GroupState2)
                        {
                            GroupClick2(null, null);
                        }

                        if (CommonVariable.System_IsPDA)
                        {
                            this.Title = BillName + "-PDA模式-" + "(引用单据模式)";
                        }
                        else
                        {
                            this.Title = BillName + "-电脑模式-" + "(引用单据模式)";
                        }


                        Generic_Int_Task task_111 = new Generic_Int_Task(this, true, false);
                        bool TempPage_InTo = false;
                        task_111.Event_RunInBackground += delegate (object sender, EventArgs e) {
                            TempPage_InTo = IsShowDataFinishBeforeInto_OrIsNot;
                        };
                        task_111.Event_PostExecute_Event += delegate (object sender, EventArgs e) {
                            IsShowDataFinishBeforeInto_OrIsNot = TempPage_InTo;
                            #region 区单头单身数据                        
                            Bill_Check_Activity_Task();
                            #endregion
                            //固定引用的单据
                            try
                            {
                                if (BillCheckTypeList != null)
                                {
                                    if (BillCheckTypeList.Count > 0)
                                    {
                                        if (!BillCheckTypeList.Contains(Bill_TypeID)) { throw new Exception("引用的单据不属于规定物料[" + Source_BillName + "]，无法引用！"); }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                FunctionSet.MessgeError(this, ex, "", "验单引用判断错误", BillName + "引用错误!", true);
                            }
                        };
                        task_111.Execute();
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "新增单据变更类型错误！", "新变量错误", true);
                    }
                }
                else if (requestCode == 2)
                {
                    try
                    {
                        #region 获取OrderNo
                        string OrderNo = "";
                        try { OrderNo = data.GetStringExtra("OrderNo"); }
                        catch { }
                        if (OrderNo == "") { return; }
                        #endregion
                        #region 清空数据
                        Clear_M_CtrlListText(true);
                        Clear_D_CtrlListText_Value(false, 0);
                        Clear_D_CtrlListText_UI(false, 0);
                        try
                        {
                            Source_BillName = data.GetStringExtra("BillName");

                        }
                        catch { }
                        IsCheck_IsPDA = false;
                        IsNewBill = true;
                        if (CommonVariable.System_IsPDA)
                        {
                            this.Title = BillName + "-PDA模式-" + "(引用计划)";
                        }
                        else
                        {
                            this.Title = BillName + "-电脑模式-" + "(引用计划)";
                        }
                        if (this.GroupState2)
                        {
                            GroupClick2(null, null);
                        }
                        #endregion
                        #region 获取单据SQL
                        string HeadSelectSQL = data.GetStringExtra("HeadSelectSQL");
                        string BodySelectSQL = data.GetStringExtra("BodySelectSQL");
                        if (FentaRix.Global_Variables.IsDebugState)
                        {
                            if (string.IsNullOrWhiteSpace(HeadSelectSQL))
                            {
                                throw new Exception("未获取到计划单头");
                            }
                            if (string.IsNullOrWhiteSpace(BodySelectSQL))
                            {
                                throw new Exception("未获取到计划单身");
                            }
                        }
                        DataTable dt = FunctionSet.SqlServer_ExecuteFill(this, null, HeadSelectSQL);
                        DataTable dtd = FunctionSet.SqlServer_ExecuteFill(this, null, BodySelectSQL);
                        if (dt == null)
                        {
                            FunctionSet.MessgeError(this, null, "计划选择错误，请检查网络！");
                            return;
                        }
                        if (dtd == null)
                        {
                            FunctionSet.MessgeError(this, null, "计划选择错误，请检查网络！");
                            return;
                        }
                        if (dt.Rows.Count == 0)
                        {
                            FunctionSet.MessgeError(this, null, "计划选择错误，请检查网络！");
                            return;
                        }
                        if (dtd.Rows.Count == 0)
                        {
                            FunctionSet.MessgeError(this, null, "计划选择错误，请检查网络！");
                            return;
                        }
                        #endregion
                        //检查GUID列是否存在，存在需要改变字段类型
                        //M_GuidColumns  D_GuidColumns
                        #region 检查GUID列2018-08-28 写死的主单指定GUID列
                        if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                        {
                            if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                            {
                                string[] gl = M_GuidColumns.Split(new string[] { ";" }, StringSplitOptions.None);
                                DataTable dtn = dt.Clone();
                                bool gx = false;
                                foreach (string item in gl)
                                {
                                    if (dtn.Columns.Contains(item))
                                    {
                                        DataColumn dc = dtn.Columns[item];
                                        if (dc.DataType.Name.ToUpper() == "Guid".ToUpper())
                                        {
                                            gx = true;
                                            dc.DataType = typeof(string);
                                        }
                                    }
                                }
                                if (gx)
                                {
                                    //复制表
                                    foreach (DataRow item in dt.Rows)
                                    {
                                        dtn.Rows.Add(item.ItemArray);
                                    }
                                    dt = dtn;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                            {
                                string[] gl = D_GuidColumns.Split(new string[] { ";" }, StringSplitOptions.None);
                                DataTable dtn = dtd.Clone();
                                bool gx = false;
                                foreach (string item in gl)
                                {
                                    if (dtn.Columns.Contains(item))
                                    {
                                        DataColumn dc = dtn.Columns[item];
                                        if (dc.DataType.Name.ToUpper() == "Guid".ToUpper())
                                        {
                                            gx = true;
                                            dc.DataType = typeof(string);
                                        }
                                    }
                                }
                                if (gx)
                                {
                                    //复制表
                                    foreach (DataRow item in dtd.Rows)
                                    {
                                        dtn.Rows.Add(item.ItemArray);
                                    }
                                    dtd = dtn;
                                }
                            }
                        }
                        #endregion
                        #region 创建到表
                        DataRow[] ctrlShow_M = CommonVariable.DataSet_XML_Message.Tables["EntrustModule"].Select("Module_ID=" + Bill_XMLID + " and OrderType=" + OrderNo);
                        DataRow newDr = M_DataTable.NewRow();
                        for (int i = 0; i < ctrlShow_M.Length; i++)
                        {
                            if (ctrlShow_M[i]["Ctrl_SourceColumn"].ToString().Trim() != "")
                            {
                                try
                                {
                                    newDr[ctrlShow_M[i]["Ctrl_SheetColumn"].ToString().Trim()] = dt.Rows[0][ctrlShow_M[i]["Ctrl_SourceColumn"].ToString().Trim()];
                                }
                                catch { }
                            }
                        }
                        M_DataTable.Rows.Add(newDr);


                        DataRow[] ctrlShow_D = CommonVariable.DataSet_XML_Message.Tables["EntrustModuleBody"].Select("Module_ID=" + Bill_XMLID + " and OrderType=" + OrderNo);
                        for (int i = 0; i < dtd.Rows.Count; i++)
                        {
                            DataRow dr = D_DataTable_Source.NewRow();
                            for (int j = 0; j < ctrlShow_D.Length; j++)
                            {
                                if (ctrlShow_D[j]["Ctrl_SourceColumn"].ToString().Trim() != "")
                                {
                                    try
                                    {
                                        dr[ctrlShow_D[j]["Ctrl_SheetColumn"].ToString().Trim()] = dtd.Rows[i][ctrlShow_D[j]["Ctrl_SourceColumn"].ToString().Trim()];
                                    }
                                    catch { }
                                }
                            }
                            D_DataTable_Source.Rows.Add(dr);
                        }
                        #endregion

                        if (!D_DataTable_Source.Columns.Contains("Del_RowNum"))
                        {
                            D_DataTable_Source.Columns.Add("Del_RowNum", typeof(int));
                        }
                        if (!D_DataTable_Source.Columns.Contains("OldQty"))
                        {
                            D_DataTable_Source.Columns.Add("OldQty", typeof(double));
                        }
                        if (!D_DataTable_Source.Columns.Contains(CommonVariable.PDA_RowNum))
                        {
                            D_DataTable_Source.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                        }

                        for (int i = 0; i < D_DataTable_Source.Rows.Count; i++)
                        {
                            D_DataTable_Source.Rows[i]["OldQty"] = D_DataTable_Source.Rows[i][D_Qty_ColumnName];
                            D_DataTable_Source.Rows[i][D_Qty_ColumnName] = 0;
                            D_DataTable_Source.Rows[i]["Del_RowNum"] = i;
                            D_DataTable_Source.Rows[i][CommonVariable.PDA_RowNum] = i;
                        }

                        //20180612-验单引用不能复制数据
                        D_DataTable = D_DataTable_Source.Clone();

                        #region 将数据写到界面输入框
                        //强制触发一下单头H赋值
                        Btn_Select_After_Tag(M_DataTable.Rows[0]);

                        //更改新的单据号
                        if (Ctrl_Bill_Number != null)
                        {
                            ((EditText)Ctrl_Bill_Number.CtrlName).Text = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE);
                            Ctrl_Bill_Number.ShowText = ((EditText)Ctrl_Bill_Number.CtrlName).Text;
                            ((EditText)Ctrl_Bill_Number.CtrlName).Selected = true;
                        }
                        if (Ctrl_Bill_DateTime != null)
                        {
                            if (Ctrl_Bill_DateTime.Ctrl_DataRow["defValueMethod"].ToString().ToUpper() == "ServerTime".ToUpper())
                            {
                                Ctrl_Bill_DateTime.ShowText = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                                if (((EditText)Ctrl_Bill_DateTime.CtrlName).Text != DateTime.Today.ToString("yyyy-MM-dd"))
                                {
                                    ((EditText)Ctrl_Bill_DateTime.CtrlName).Text = DateTime.Today.ToString("yyyy-MM-dd");
                                }
                            }
                            else if (Ctrl_Bill_DateTime.Ctrl_DataRow["defValueMethod"].ToString().ToUpper() == "ServerDateTime".ToUpper())
                            {
                                Ctrl_Bill_DateTime.ShowText = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                if (((EditText)Ctrl_Bill_DateTime.CtrlName).Text != DateTime.Today.ToString("yyyy-MM-dd"))
                                {
                                    ((EditText)Ctrl_Bill_DateTime.CtrlName).Text = DateTime.Today.ToString("yyyy-MM-dd");
                                }
                            }
                            else//设置显示
                            {
                                Ctrl_Bill_DateTime.ShowText = DateTime.Today.ToString("yyyy-MM-dd");
                                if (((EditText)Ctrl_Bill_DateTime.CtrlName).Text != DateTime.Today.ToString("yyyy-MM-dd"))
                                {
                                    ((EditText)Ctrl_Bill_DateTime.CtrlName).Text = DateTime.Today.ToString("yyyy-MM-dd");
                                }
                            }
                        }
                        if (Ctrl_Bill_Creater != null)
                        {
                            Ctrl_Bill_Creater.ShowText = CommonVariable.OpenName;
                            if (((EditText)Ctrl_Bill_Creater.CtrlName).Text != Ctrl_Bill_Creater.ShowText)
                            {
                                ((EditText)Ctrl_Bill_Creater.CtrlName).Text = Ctrl_Bill_Creater.ShowText;
                            }
                        }

                        try
                        {
                            if (Ctrl_Bill_Number != null)
                            {
                                Ctrl_Bill_Number.ShowText = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE);
                                ((EditText)Ctrl_Bill_Number.CtrlName).Selected = true;
                                if (((EditText)Ctrl_Bill_Number.CtrlName).Text != Ctrl_Bill_Number.ShowText)
                                {
                                    ((EditText)Ctrl_Bill_Number.CtrlName).Text = Ctrl_Bill_Number.ShowText;
                                }
                            }
                        }
                        catch { }

                        #endregion

                        #region 加载列表
                        if (FentaRix.Global_Variables.Is_DataGridView)
                        {
                            GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                            GridView1_Old.Set_SourceDataTable(D_DataTable_Source, false, "", 0, 0, 0, "", "");
                        }
                        else
                        {
                            NewAdapter_Source.GoodsList.Clear();
                            GoodsListView_Source.Clear();
                            for (int i = 0; i < D_DataTable_Source.Rows.Count; i++)
                            {
                                GridViewType objGrid1 = new GridViewType();
                                objGrid1.SourceRow = D_DataTable_Source.Rows[i];
                                objGrid1.CheckedValue = false;
                                NewAdapter_Source.AddItem(objGrid1);
                            }
                            NewAdapter_Source.NotifyDataSetChanged();
                        }
                        Update_UnCheckGridData();
                        #endregion

                        //自定义单据链接填写界面控件前
                        if (Generic_Ctrl_Event != null)
                        {
                            try
                            {
                                Generic_Ctrl_Event.Chnage_Bill_SelecAfter(this, BillName, ref M_CtrlList, ref D_CtrlList, M_DataTable.Rows[0], IsNewBill);
                            }
                            catch (Exception ex) { 
                                throw new Exception("物料备注定制触发引用后事件存在错误！" + ex.Message, ex);
                            }
                        }

                        #region 临时功能备份
                        try {
                            if (CommonVariable.Temporary_Check_BackUp) {
                                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnXML, "delete from "+ M_TableName_CE);
                                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnXML, "delete from " + D_TableName_CE);
                                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnXML, "delete from " + D_TableName_CE +"_Source");
                                FunctionSet.Temporary_Sqlite_Check_Save_M(this, M_TableName_CE, M_DataTable.Rows[0], M_Main_ID);
                                FunctionSet.Temporary_Sqlite_Check_ALLSave(this, D_TableName_CE, D_DataTable_Source, "作废");
                            } 
                        }
                        catch { }
                        #endregion
                        #region 触发-新增后数据
                        try { User_ChangeClass.Bill_New_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, true); }
                        catch (Exception ex) {
                            throw new Exception("新增后触发准备新增数据错误！" + ex.Message, ex);
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "新增单据变更类型错误！", "新变量错误", true);
                    }
                }
                else if (requestCode == 11) {
                    try
                    {
                        string SQL = data.GetStringExtra("SQL");
                        if (SQL == "") { return; }
                        D_SqlRow.BeginEdit();
                        D_SqlRow["CheckColumSQL"] = SQL;
                        D_SqlRow.EndEdit();
                        DataRow dr = D_SqlRow.Table.NewRow();
                        for (int i = 0; i < D_SqlRow.Table.Columns.Count; i++)
                        {
                            dr[i] = D_SqlRow[i];
                        }
                        Encrypt(dr, IsNewSqlite_PWType);
                        FunctionSet.Sqlite_UpdateDataRow(this, FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML, dr, "EntrustModuleBody", "ID=" + Bill_XMLID);

                        #region 去除指定列
                        try
                        {
                            if (Ctrl_D_Price != null)
                            {
                                if (Convert.ToBoolean(Ctrl_D_Price.Ctrl_DataRow["FB_IsChange"]) == false)//不显示价格
                                {
                                    SQL = FunctionSet.Bill_IsNotShowPrice_Format(SQL, "F_Price");
                                    SQL = FunctionSet.Bill_IsNotShowPrice_Format(SQL, "F_Amount");
                                }
                            }
                        }
                        catch { }
                        #endregion

                        GoodsShowCSS = FunctionSet.Get_ShowColumnList(this, SQL);
                        NewAdapter.ShowColumnCSS = GoodsShowCSS;
                        NewAdapter.NotifyDataSetChanged();
                        FunctionSet.MessgeError(this, null, "修改成功，下次扫描生效!", "", "", true);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "Bill_CheckReturn错误！", "跳转错误", true);
            }

        }
    }
}
