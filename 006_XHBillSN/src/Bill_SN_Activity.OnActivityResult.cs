using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Data;
#region "类"
using System.Threading.Tasks;
using Licensing.Core;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
#endregion

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region "页面回传处理"

        /// <summary>
        /// 页面回传处理
        /// </summary>
        /// <param name="requestCode">子页面的唯一标识</param>
        /// <param name="resultCode">处理是否成功标识</param>
        /// <param name="data">子页面回传传值</param>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode,
            Android.Content.Intent data)
        {
            //用来判断下拉事件是否需要处理完成以后再获取选中的值按，
            //避免出现获取值是偏移量的情况
            //----在页面初始化的时候会自动创建窗体，会有一个默认值偏移量的问题存在
            Global_Variables.CommonVariable.System_IsDialogState = false;
            try
            {
                // Request code 0 is the picker screen; 1 is the bill list; 11 is the
                // column-setting screen. Any other code is ignored.
                if (requestCode == 0)
                {
                    #region "下拉窗体回传"
                    //用来判断取下拉页面返回值的时候有没有点击确定按钮
                    if (!Global_Variables.Struct_SelectData.IsSelect) return;
                    // The picker encodes which list the control belongs to in one integer: a value
                    // of zero or more is an index into M_CtrlList, and a negative value is -(100 +
                    // index) into D_CtrlList. For example, -103 gives Abs(-103) - 100 = 3, so
                    // D_CtrlList[3].
                    int n = data.GetIntExtra("List_Postion", -1);
                    CtrlMessage g_CtrlMessage = null;
                    List<CtrlMessage> g_CtrlMessageList = null;
                    //该变量用来判断是M_Main还是D_MainList
                    bool IsM_Main = true;
                    if (n >= 0)
                    {
                        g_CtrlMessage = M_CtrlList[n];
                        g_CtrlMessageList = M_CtrlList;
                    }
                    else
                    {
                        // This decoding must mirror the encoding in ComBox_TextChanged and
                        // wherever the picker is opened. If an extra is missing, the default -1
                        // decodes to -99 and the D_CtrlList indexer throws, which the outer catch
                        // reports.
                        n = System.Math.Abs(n) - 100;
                        g_CtrlMessage = D_CtrlList[n];
                        g_CtrlMessageList = D_CtrlList;
                        IsM_Main = false;
                    }
                    //判断下拉窗体是否单选
                    if (!Global_Variables.Struct_SelectData.IsShowCheckBox)
                    {
                        //下拉窗体单选处理
                        if (Global_Variables.Struct_SelectData.Select_DataRow != null)
                        {
                            // The chosen row is stored on the control before the debug check, so a
                            // failed check still leaves the selection recorded.
                            g_CtrlMessage.Ctrl_SelectDataRow = Global_Variables.Struct_SelectData.Select_DataRow;
                            #region "字段配置调试"

                            //检查字段的配置是否可用
                            if (Global_Variables.IsDebugState)
                            {
                                try
                                {
                                    // DropDown_ReturnID must hold at least two comma-separated
                                    // column names: the first is the value column and the second
                                    // is the display-text column. With fewer than two parts,
                                    // Split(',')[1] throws IndexOutOfRange, which lands in the
                                    // catch below.
                                    string JS_IDFiled = g_CtrlMessage.Ctrl_DataRow["DropDown_ReturnID"].ToString();
                                    string JS_CtrlName = g_CtrlMessage.Ctrl_DataRow["Control_Name"].ToString();
                                    string JS_DropDownName = g_CtrlMessage.Ctrl_DataRow["DropDown_Name"].ToString();
                                    //用来保存报错信息的，如果最后不为空的话说明有问题
                                    if (!g_CtrlMessage.Ctrl_SelectDataRow.Table.Columns
                                            .Contains(JS_IDFiled.Split(',')[0].ToString()))
                                    {
                                        throw new Exception("“" + JS_CtrlName + "”返回字段配置问题:" + System.Environment.NewLine +
                                                            "“" + JS_DropDownName + "”弹窗中没有" + System.Environment.NewLine +
                                                            "“" + JS_IDFiled.Split(',')[0].ToString() + "”字段");
                                    }
                                    if (!g_CtrlMessage.Ctrl_SelectDataRow.Table.Columns
                                            .Contains(JS_IDFiled.Split(',')[1].ToString()))
                                    {
                                        throw new Exception("“" + JS_CtrlName + "”返回字段配置问题:" + System.Environment.NewLine +
                                                            "“" + JS_DropDownName + "”弹窗中没有" + System.Environment.NewLine +
                                                            "“" + JS_IDFiled.Split(',')[1].ToString() + "”字段");
                                    }
                                }
                                catch (Exception ee)
                                {
                                    // In debug mode a missing column is shown to the user and then
                                    // rethrown, so the whole callback stops at the outer handler
                                    // before any value is set.
                                    FunctionSet.MessgeError(this, ee, ee.Message, "字段配置问题", this.BillName +
                                                                                          " - 回传页面处理报错", true);
                                    throw new Exception(ee.Message, ee);
                                }
                            }

                            #endregion
                            #region "下拉窗体显示和返回的值设置"
                            //设置值、显示的内容等
                            //设置值
                            try
                            {
                                // Outside debug mode, a missing value column only shows a message.
                                // ReturnID keeps its previous value and processing carries on.
                                g_CtrlMessage.ReturnID =
                                    g_CtrlMessage.Ctrl_SelectDataRow[g_CtrlMessage.Ctrl_DataRow["DropDown_ReturnID"].ToString().Split
                                        (',')[0].ToString()].ToString();
                            }
                            catch (Exception ww)
                            {
                                FunctionSet.MessgeError(this, null,
                                    "下拉数据源中找不到“" +
                                    g_CtrlMessage.Ctrl_DataRow["DropDown_ReturnID"].ToString().Split(',')[0].ToString() +
                                    "”字段" +
                                    System.Environment.NewLine +
                                    "需要根据当前的返回值去修改下拉基础数据中的返回值", "", "", true);
                                //修改的原因，如果返回值字段不一致，将导致弹出下拉窗体的时候，
                                //无法指定字段
                            }
                            //设置显示的文本内容
                            try
                            {
                                // The same applies to the display column: on failure ShowText
                                // keeps its old value, and that old text is written back to the
                                // control below.
                                g_CtrlMessage.ShowText =
                                    g_CtrlMessage.Ctrl_SelectDataRow[g_CtrlMessage.Ctrl_DataRow["DropDown_ReturnID"].ToString().Split
                                        (',')[1].ToString()].ToString();
                            }
                            catch (Exception ww)
                            {
                                FunctionSet.MessgeError(this, null,
                                    "下拉数据源中找不到“" +
                                    g_CtrlMessage.Ctrl_DataRow["DropDown_ReturnID"].ToString().Split(',')[1].ToString() +
                                    "”字段" +
                                    System.Environment.NewLine +
                                    "需要根据当前的返回值去修改下拉基础数据中的返回值", "", "", true);
                                //修改的原因，如果返回值字段不一致，将导致弹出下拉窗体的时候，
                                //无法指定字段
                            }
                            #endregion
                            //获取当前控件，并赋值
                            TextView myMyEditText = g_CtrlMessage.CtrlName;
                            // The text is compared before it is assigned, so that setting the same
                            // text does not raise TextChanged again and re-enter
                            // ComBox_TextChanged.
                            if (myMyEditText.Text != g_CtrlMessage.ShowText)
                            {
                                myMyEditText.Text = g_CtrlMessage.ShowText;
                            }
                            //这里添加控件的填写后事件
                            try
                            {
                                // Btn_Select_After may replace g_CtrlMessage through ref. Every
                                // later step, including the goods check and M_Ctrl_SetValue, uses
                                // whatever it returns.
                                Btn_Select_After(ref g_CtrlMessage, IsM_Main);
                            }
                            catch (Exception ww)
                            {
                                // Because this is rethrown, a failure in the after-select handler
                                // skips the goods lookup and M_Ctrl_SetValue for this selection.
                                throw new Exception("下拉回传后事件处理时报错：" + System.Environment.NewLine + ww.Message, ww);
                            }
                            //判断一下是否是D_MianList当中的物料控件
                            try
                            {
                                // Only the line goods control starts the background goods lookup;
                                // every other picker skips this block.
                                if (g_CtrlMessage.Equals(this.Ctrl_D_GoodsName))
                                {
                                    GoodsMessageContext goodsContext = new GoodsMessageContext();
                                    goodsContext.Activity = this;
                                    //先清除数据，再赋值页面
                                    Clear_D_CtrlListText_Value(true, 2);
                                    Clear_D_CtrlListText_UI(true, 2);
                                    //绑定D_MainGrid数据表
                                    goodsContext.GoodsNumber = ResourceStrings.ReadStoredString(1338);
                                    try
                                    {
                                        goodsContext.GoodsNumber =
                                            Global_Variables.Struct_SelectData.Select_DataRow["GoodsNumber"].ToString();
                                    }
                                    catch
                                    {
                                    }
                                    // A null, an empty string, or the "noGoodsNumberField" value
                                    // all fall back to the stored default. This means
                                    // GetGoodsMessage always receives a non-null GoodsNumber.
                                    if (goodsContext.GoodsNumber == null)
                                    {
                                        goodsContext.GoodsNumber = String.Empty;
                                    }
                                    // The empty string and the literal value both reset
                                    // GoodsNumber to the same stored default.
                                    if (goodsContext.GoodsNumber == String.Empty || goodsContext.GoodsNumber == "noGoodsNumberField")
                                    {
                                        goodsContext.GoodsNumber = ResourceStrings.ReadStoredString(1338);
                                    }
                                    //单据特殊逻辑的处理 - 根据物料选择返回后的后续处理
                                    #region "根据物料选择返回后的后续处理"
                                    if (billHandler != null)
                                    {
                                        // Select_BarCode_Before may fill FourMsg by ref. If it
                                        // returns false, the lookup is skipped, and a non-empty
                                        // message is shown to the user.
                                        string FourMsg = "";
                                        //如果定义条码扫描前的逻辑有问题的话，直接返回，不处理后续逻辑
                                        if (billHandler.Select_BarCode_Before(this, false,
                                            g_CtrlMessage.ReturnID, ref FourMsg))
                                        {
                                            //配置后台回传方法，处理页面
                                            UShowDialog = new User_ProgressBarDialog(this,
                                                Resource.Style.MyDialog);
                                            // IsThreadGO is set before the task starts, so the
                                            // cancel button handler and the worker share the flag
                                            // from the first moment.
                                            IsThreadGO = true;
                                            UShowDialog.SetTitle("请稍等");
                                            UShowDialog.SetMessage("正在获取数据……");
                                            UShowDialog.SetButton("取消", StopWorkerThreadOnEventG);
                                            UShowDialog.SetCancelable(false);
                                            // The dialog is not cancelable, so the only way to
                                            // dismiss it is the Cancel button, which is wired to
                                            // StopWorkerThreadOnEventG.
                                            UShowDialog.Show();
                                            // The lookup runs off the UI thread. Its string result
                                            // is not awaited here, and this method returns while
                                            // the dialog is still open.
                                            Task.Factory.StartNew<string>(goodsContext.GetGoodsMessage);
                                        }
                                        //如果 定义条码扫描前的逻辑有问题的话,弹出提示
                                        else if (FourMsg != "")
                                        {
                                            Global_Variables.FunctionSet.MessgeError(this, null, FourMsg,
                                                "", "", true);
                                        }
                                    }
                                    #endregion
                                    //单据特殊逻辑的处理 - 根据物料选择返回后的后续处理 - 结束
                                    else
                                    {
                                        //配置后台回传方法，处理页面
                                        UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                        // Without a bill handler, the text-based lookup runs
                                        // instead, with its own cancel handler H.
                                        IsThreadGO = true;
                                        UShowDialog.SetTitle("请稍等");
                                        UShowDialog.SetMessage("正在获取数据……");
                                        UShowDialog.SetButton("取消", StopWorkerThreadOnEventH);
                                        UShowDialog.SetCancelable(false);
                                        UShowDialog.Show();
                                        // This starts in the background just like the handler
                                        // branch, and nothing awaits it.
                                        Task.Factory.StartNew<string>(goodsContext.GetGoodsMessageText);
                                    }
                                }
                            }
                            catch
                            {
                            }
                            // Only header controls go through M_Ctrl_SetValue. Line controls end
                            // here, after the goods lookup has been started.
                            if (!M_CtrlList.Contains(g_CtrlMessage)) return;
                            M_Ctrl_SetValue(g_CtrlMessage, ref g_CtrlMessageList);
                            //这里开始处理后续的业务逻辑
                        }
                    }
                        //下拉窗体复选处理
                    else
                    {
                        try
                        {
                            // The multi-select path runs only when at least one row was ticked. A
                            // null table or an empty table does nothing.
                            if (Global_Variables.Struct_SelectData.SelectDataTable !=
                                null &&
                                Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 0)
                            {
                                //为复选页面回传值显示进度条
                                DoubleGoodsContext multiSelectContext = new DoubleGoodsContext();
                                multiSelectContext.Activity = this;
                                // This dialog belongs to the context rather than to UShowDialog,
                                // so the context can close its own dialog when SelectDoubleGoods
                                // ends.
                                multiSelectContext.NewShowDialog = new User_ProgressBarDialog(this,
                                    Resource.Style.MyDialog);
                                IsThreadGO = true;
                                multiSelectContext.NewShowDialog.SetTitle("请稍等");
                                multiSelectContext.NewShowDialog.SetMessage("正在处理数据……");
                                multiSelectContext.NewShowDialog.SetButton("取消", StopWorkerThreadOnEventI);
                                multiSelectContext.NewShowDialog.SetCancelable(false);
                                multiSelectContext.NewShowDialog.Show();
                                // SelectDoubleGoods runs in the background, and any error inside
                                // it is not caught by the try here.
                                Task.Factory.StartNew(new Action(multiSelectContext.SelectDoubleGoods));
                            }
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                }
                else if (requestCode == 1)
                {
                    #region "Bill_XML_List回传处理"
                    try
                    {
                        BillLoadState loadState = new BillLoadState();
                        loadState.Activity = this;
                        string G_MainID = "";
                        try
                        {
                            // If the extra is missing, GetStringExtra returns null, which is not
                            // equal to "". That null then goes on to be assigned to M_Main_ID.
                            G_MainID = data.GetStringExtra("ReadTableRowID");
                        }
                        catch
                        {
                        }
                        //这里处理加载数据表的信息
                        if (G_MainID == "")
                        {
                            return;
                        }
                        // The header and all line values and UI are cleared before the new ID is
                        // set, so nothing from the previous bill survives into the loaded one.
                        Clear_M_CtrlListText(true);
                        Clear_D_CtrlListText_Value(false, 0);
                        Clear_D_CtrlListText_UI(false, 0);
                        this.M_Main_ID = G_MainID;
                        //赋值PDA下推单标识
                        IsCheck_IsPDA = data.GetBooleanExtra("IsPDA", false);
                        // A bill picked from the list is an existing bill, so IsNewBill is cleared
                        // before the load begins.
                        this.IsNewBill = false;
                        //当主表列表是展开状态，选择主表数据之后，收缩，用户操作更加友好
                        if (this.GroupState2)
                        {
                            // Toggling collapses the expanded header group after a bill has been
                            // chosen.
                            ToggleGroupLayout(null, null);
                        }
                        // The title suffix depends on the global PDA mode, not on the IsPDA extra
                        // that was just read.
                        if (CommonVariable.System_IsPDA)
                        {
                            Title = this.BillName + "（PDA扫码行收货打印）";
                        }
                        else
                        {
                            Title = this.BillName + ResourceStrings.ReadStoredString(13428);
                        }
                        //根据表头表体主键在后台获取数据，渲染单据数据
#if REPEATED_MEMBER // the same load (header, lines and serials in the background, then the screen) is LoadBill in .Listers.cs
                        loadState._task = new Generic_Int_Task(this, true, false, "");
                        loadState._task.Event_RunInBackground += loadState.FillTables;
                        loadState._task.Event_PostExecute_Event += loadState.ApplyLoadedData;
                        loadState._task.Execute();
#else
                        LoadBill();
#endif
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "单据数据查询报错", this.BillName ?? "", true);
                    }
                    #endregion
                }
                else if (requestCode == 11)
                {
                    #region "设置显示字段回传处理"
                    //设置显示字段回传处理
                    try
                    {
                        // An empty string means no change. A missing extra gives null, which
                        // passes this check, and the code below then throws into the empty catch.
                        string CurrentStr = data.GetStringExtra("ColumnStr");
                        if (CurrentStr == "")
                        {
                            return;
                        }
                        // The new column list is written into the bill's config row in memory
                        // first. A copy of that row is then encrypted and saved, so D_SqlRow
                        // itself stays unencrypted.
                        D_SqlRow.BeginEdit();
                        D_SqlRow["ExceptConfig_Column"] = CurrentStr;
                        D_SqlRow.EndEdit();
                        // A fresh row is built column by column, so that FDataEncrypt.Encrypt
                        // modifies only the copy.
                        DataRow drnew = D_SqlRow.Table.NewRow();
                        for (int i = 0; i < D_SqlRow.Table.Columns.Count; i++)
                        {
                            drnew[i] = D_SqlRow[i];
                        }
                        FDataEncrypt.Encrypt(drnew, FDataEncrypt.IsNewSqlite_PWType, "");
                        //处理本地数据库中保存的数据
                        Global_Variables.FunctionSet.Sqlite_UpdateDataRow(
                            this, Global_Variables.DataBaseConnection.SqliteConnXML,
                            drnew, "systemBill_Sqlite", "WHERE系统配置 = '" + (this.Bill_XMLID ?? "").Replace("'", "''") + "'");
                        //处理显示价格和数量的问题
                        try
                        {
                            // When prices are hidden, the unit price and amount columns get
                            // width 0 in the column string. A missing or invalid
                            // IsNotShowPrice value is skipped by the empty catch.
                            if (Ctrl_D_Price != null &&
                                Convert.ToBoolean(
                                    Ctrl_D_Price.Ctrl_DataRow["IsNotShowPrice"]))
                            {
                                //保存禁用单价和金额显示配置
                                CurrentStr = FunctionSet.Bill_IsNotShowPrice_Format(
                                    CurrentStr, "单价");
                                CurrentStr = FunctionSet.Bill_IsNotShowPrice_Format(
                                    CurrentStr, "金额");
                            }
                        }
                        catch
                        {
                        }
                        // The saved string is built before the price formatting, so only the
                        // on-screen column layout includes the price adjustments.
                        GoodsShowCSS = Global_Variables.FunctionSet.Get_ShowColumnList(this, CurrentStr, false);
                        NewAdapter.ShowColumnCSS = GoodsShowCSS;
                        // Changing the adapter's column style has no visible effect until
                        // NotifyDataSetChanged redraws the rows.
                        NewAdapter.NotifyDataSetChanged();
                        Global_Variables.FunctionSet.MessgeError(this, null, "操作成功，行交互条件已经生效",
                            "", "", true);
                    }
                    catch
                    {
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception that no inner block handles, including the rethrows from debug
                // mode and from Btn_Select_After, ends up here.
                FunctionSet.MessgeError(this, ex, "", "回传报错", this.BillName ?? "", true);
            }
        }

        /// <summary>
        /// 从对象中获取数据渲染到页面上
        /// </summary>
        /// <param name="objRow"></param>
        private void LoadRowIntoControls(DataRow objRow)
        {
            // This copies one loaded row into every header control. For each control, the source
            // column is named by its NoTextBoxField setting, and controls whose column is missing
            // are skipped.
            try
            {
                if (objRow == null)
                {
                    return;
                }
                //循环处理所有需要赋值的内容
                for (int i = 0; i < M_CtrlList.Count; i++)
                {
                    //设置值
                    string CtrlType = M_CtrlList[i].CtrlType.ToString().Trim();
                    //当控键类型为日期格式的时候
                    if (CtrlType == "DateTime")
                    {
                        try
                        {
                            // If the column is missing, the date control is left unchanged, and
                            // the same holds for null or unparsable values, which fall into the
                            // empty catch.
                            if (objRow.Table.Columns.Contains(
                                M_CtrlList[i].Ctrl_DataRow["NoTextBoxField"]
                                    .ToString()))
                            {
                                object ObjDataTime =
                                    objRow[
                                        M_CtrlList[i].Ctrl_DataRow["NoTextBoxField"]
                                            .ToString()];
                                //增加年月日只包含年的特殊处理
                                if (objRow.Table.Columns[
                                        M_CtrlList[i].Ctrl_DataRow["NoTextBoxField"]
                                            .ToString()].DataType.Name.ToLower() ==
                                    "int32")
                                {
                                    // An Int32 date is read by its digit count. For example,
                                    // 20240315 gives 2024-03-15, 202403 gives 2024-03-01, and 2024
                                    // gives 2024-01-01. Any other length is passed to
                                    // Convert.ToDateTime unchanged and usually fails.
                                    if (ObjDataTime.ToString().Length == 8)
                                    {
                                        ObjDataTime = new DateTime(
                                            Convert.ToInt32(ObjDataTime.ToString().Substring
                                                (0, 4)),
                                            Convert.ToInt32(ObjDataTime.ToString().Substring
                                                (4, 2)),
                                            Convert.ToInt32(ObjDataTime.ToString().Substring
                                                (6, 2)));
                                    }
                                    else if (ObjDataTime.ToString().Length == 6)
                                    {
                                        ObjDataTime = new DateTime(
                                            Convert.ToInt32(ObjDataTime.ToString().Substring
                                                (0, 4)),
                                            Convert.ToInt32(ObjDataTime.ToString().Substring
                                                (4, 2)), 1);
                                    }
                                    else if (ObjDataTime.ToString().Length == 4)
                                    {
                                        ObjDataTime = new DateTime(
                                            Convert.ToInt32(ObjDataTime.ToString().ToString()), 1,
                                            1);
                                    }
                                }
                                // Dates are always shown with the time included, even when the
                                // source held only year, month and day.
                                M_CtrlList[i].ShowText =
                                    Convert.ToDateTime(ObjDataTime)
                                        .ToString("yyyy-MM-dd HH:mm:ss");
                                if (M_CtrlList[i].CtrlName.Text !=
                                    M_CtrlList[i].ShowText)
                                {
                                    M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    //当控件类型为CheckBox时候
                    else if (CtrlType == "CheckBox" || CtrlType == ResourceStrings.ReadStoredString(7528))
                    {
                        try
                        {
                            //容错处理
                            if (!objRow.Table.Columns.Contains(M_CtrlList[i]
                                .Ctrl_DataRow["NoTextBoxField"].ToString()))
                            {
                                continue;
                            }
                            // A checkbox-type control takes its value from NoTextBoxField and its
                            // display text from NoName_NoTextBoxField. If the second column is
                            // missing, the catch leaves ReturnID already set while the text stays
                            // the same.
                            M_CtrlList[i].ReturnID = objRow[M_CtrlList[i]
                                .Ctrl_DataRow["NoTextBoxField"].ToString()].ToString();
                            M_CtrlList[i].ShowText = objRow[M_CtrlList[i]
                                .Ctrl_DataRow["NoName_NoTextBoxField"].ToString()].ToString();
                            if (M_CtrlList[i].CtrlName.Text != M_CtrlList[i].ShowText)
                            {
                                M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            //容错处理
                            if (!objRow.Table.Columns.Contains(M_CtrlList[i]
                                .Ctrl_DataRow["NoTextBoxField"].ToString()))
                            {
                                continue;
                            }
                            // DataType.Name is the short type name, such as "Double", so in
                            // practice only the short names match. The full names are also
                            // accepted.
                            string Dec_String = objRow.Table.Columns[M_CtrlList[i]
                                .Ctrl_DataRow["NoTextBoxField"].ToString()].DataType.Name;
                            if (Dec_String == "System.Double" || Dec_String == "Double" ||
                                Dec_String == "Single" || Dec_String == "System.Single")
                            {
                                //转换为指定小数位的数据
                                M_CtrlList[i].ShowText =
                                    Global_Variables.FunctionSet.DecmailToString(
                                        objRow[
                                            M_CtrlList[i]
                                                .Ctrl_DataRow["NoTextBoxField"]
                                                .ToString()].ToString());
                                if (M_CtrlList[i].CtrlName.Text !=
                                    M_CtrlList[i].ShowText)
                                {
                                    M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                }
                            }
                            else
                            {
                                M_CtrlList[i].ShowText = objRow[
                                    M_CtrlList[i].Ctrl_DataRow["NoTextBoxField"].ToString()]
                                    .ToString();
                                if (M_CtrlList[i].CtrlName.Text !=
                                    M_CtrlList[i].ShowText)
                                {
                                    M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "赋值Ctrl报错", this.BillName ?? "", true);
            }
        }

        /// <summary>
        /// 公用处理控件输入字符改变事件，包括控键类型为ComBox和EditText
        /// </summary>
        /// <param name="sender">当前控件</param>
        /// <param name="e"></param>
        public void ComBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Tag must hold the same encoded index as the picker: zero or more for the header,
                // and -(100 + index) for a line. Convert.ToInt16 limits this to the short range.
                EditText g_TextView = ((EditText)sender);
                //获取当前控件下标
                int RequestCode = System.Convert.ToInt16(g_TextView.Tag);
                CtrlMessage g_CtrlMessage;
                if (RequestCode >= 0)
                {
                    //获取当前控件消息属性
                    g_CtrlMessage = M_CtrlList[RequestCode];
                }
                else
                {
                    RequestCode = System.Math.Abs(RequestCode) - 100;
                    g_CtrlMessage = D_CtrlList[RequestCode];
                }
                g_CtrlMessage.ShowText = g_TextView.Text;
                // isComboTextPending works as a one-shot gate. It is cleared before the handler
                // runs so that text the handler sets does not recurse back here. The handler can
                // re-arm it through ref.
                if (billHandler != null && isComboTextPending)
                {
                    isComboTextPending = false;
                    try
                    {
                        //当前是主表项目
                        if (M_CtrlList.Contains(g_CtrlMessage))
                        {
                            // The handler receives both lists by ref and may replace them as well
                            // as g_CtrlMessage.
                            billHandler.ComBoxText_Change(this, true,
                                ref g_CtrlMessage, ref M_CtrlList, ref D_CtrlList, ref isComboTextPending);
                        }
                        else
                        {
                            billHandler.ComBoxText_Change(this, false,
                                ref g_CtrlMessage, ref M_CtrlList, ref D_CtrlList, ref isComboTextPending);
                        }

                    }
                    catch (Exception w)
                    {
                        FunctionSet.MessgeError(this, w,
                            "单据特殊处理 - 业务逻辑中出现错误" + System.Environment.NewLine + w.Message,
                            "字段配置问题", this.BillName ?? "", true);
                        // If the handler throws, the placeholder cleanup below is skipped for this
                        // change, and the gate stays cleared.
                        return;
                    }
                }
                //用来处理筛选框显示值的问题，输入类型为日期和纯文本的情况是已经写了的
                try
                {
                    // Placeholder text "选择" on a control with InputType None counts as empty. Its
                    // value is cleared, and the control text is reset, which raises this event
                    // once more with empty text.
                    if ("选择".Equals(g_TextView.Text))
                    {
                        if ("None".Equals(g_TextView.InputType.ToString()))
                        {
                            g_CtrlMessage.ShowText = String.Empty;
                            if (g_TextView.Text != g_CtrlMessage.ShowText)
                            {
                                g_TextView.Text = g_CtrlMessage.ShowText;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
