/*
 * Handles a tap on a bill field's select button. The button's Tag identifies a master or detail
 * control. In debug mode the control's selection settings are checked first. The shared
 * Struct_SelectData is then filled with SQL, column and checkbox settings, and a selection
 * activity is started for a result. Price and batch-number detail buttons instead open an in-place
 * multi-check dialog through Bind_SelectClick. Both paths share
 * CommonVariable.System_IsDialogState: a set flag is cleared and that click is dropped. An
 * optional billExtension can stop the click or supply its own intent.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Android.OS;
using Android.App;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Database;
using Android.Net.Wifi;
using Android.Provider;
using Android.Hardware;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content.PM;
using Android.Runtime;

using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// Entry point for every select button; the button's Tag chooses the control list and
        /// index, and the control's Ctrl_DataRow columns (SqlString, SendField, FiledCollects,
        /// VisibleFields, BillName and optional XH_ columns) drive the whole flow.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Btn_SelectClick(object sender, EventArgs e)//程序触发图片所在控件的方法（可设置显示窗口的格式（使用序号/筛选“区间”则采用显示数据库资料的界面））
        {
            if (sender == null)
            { return; }
            try
            {
                // The empty bill number check only runs when a bill number control exists; with no
                // such control the click proceeds.
                if (Ctrl_Bill_Number != null)//不为空
                {
                    if (Ctrl_Bill_Number.ShowText == "")//单号为空
                    {
                        FunctionSet.MessgeError(this, null, "请选择单据编号（可新增）！", "", "", true);
                        return;
                    }
                }
                bool IsM = false;
                // Cleared before any early return below, so a stale single-barcode value never
                // reaches the next selection.
                BarCodeReturnValue = null;//清空，方便后续传入单条码数据
                Button CurrButton = (Button)sender;

                InputMethodManager im = (InputMethodManager)GetSystemService(Context.InputMethodService);//影藏软键盘
                im.HideSoftInputFromWindow(CurrButton.WindowToken, HideSoftInputFlags.None);
                im.Dispose();
                // Tag encoding: a non-negative value is an index into M_CtrlList, while a detail
                // control is encoded as -(100 + index). For example Tag -103 gives Abs = 103,
                // minus 100 = 3, so D_CtrlList[3] is used. A Tag outside the Int16 range throws
                // and lands in the outer catch.
                int TempTag = Convert.ToInt16(CurrButton.Tag);
                CtrlMessage CurrCtrl;
                if (TempTag >= 0)
                {
                    IsM = true;
                    CurrCtrl = M_CtrlList[TempTag];
                }
                else
                {
                    TempTag = Math.Abs(TempTag) - 100;
                    CurrCtrl = D_CtrlList[TempTag];
                }
                // Controls not flagged as select buttons ignore the tap after the keyboard is
                // hidden.
                if (CurrCtrl.IsButtonSelete == false)
                { return; }

                if (billExtension != null)
                {
                    // SelectedItemIndex keeps the raw Tag, still negative for detail controls, not
                    // the decoded list index.
                    SelectedItemIndex = Convert.ToInt32(CurrButton.Tag);
                    if (billExtension.Btn_SelectClick_OnClick(this, CurrCtrl) == false)//自定义实现自定义的功能
                    { return; }//成功实现自定义的功能
                }
                // Price and batch-number buttons leave here before the dialog lock below;
                // Bind_SelectClick applies the same lock itself.
                if (Ctrl_D_Price != null && CurrCtrl.Equals(Ctrl_D_Price))//如果是子表的[单价]按钮则特殊处理
                {
                    SelectedItemIndex = Convert.ToInt32(CurrButton.Tag);
                    Bind_SelectClick(this, CurrCtrl, Price_ItemSelected);//绑定事件
                    return;
                }
                if (Ctrl_D_BatchNo != null && CurrCtrl.Equals(Ctrl_D_BatchNo))//如果是子表的[出单批次]按钮则特殊处理
                {
                    SelectedItemIndex = Convert.ToInt32(CurrButton.Tag);
                    Bind_SelectClick(this, CurrCtrl, BatchNo_ItemSelected);//绑定事件
                    return;
                }

                // Configuration check, skipped for CtrlType "always" or "kb" (case-insensitive).
                // VisibleFields must split into exactly two comma parts: "Code,Name" passes,
                // "Name" or "A,B,C" throws. The rethrow keeps the message and reaches the outer
                // catch, which shows it.
                if (Global_Variables.IsDebugState)//首选找XML文件来判断
                {
                    try
                    {
                        if (CurrCtrl.CtrlType.ToLower() != "always" && CurrCtrl.CtrlType.ToLower() != "kb")
                        { 
                            string SendField = CurrCtrl.Ctrl_DataRow["SendField"].ToString();
                            string FiledCollects = CurrCtrl.Ctrl_DataRow["FiledCollects"].ToString();
                            string VisibleFields = CurrCtrl.Ctrl_DataRow["VisibleFields"].ToString();
                            string CtrlBillName = CurrCtrl.Ctrl_DataRow["BillName"].ToString();
                            string CtrlXMLColumnName = CurrCtrl.Ctrl_DataRow["XH_CtrlXMLColumnName"].ToString();
                            if (string.IsNullOrWhiteSpace(CurrCtrl.Ctrl_DataRow["SqlString"].ToString()))
                            { throw new Exception("单据名称：" + CtrlBillName + "; " + Environment.NewLine + "所在单据文件配置列名：" + CtrlXMLColumnName + "; " + Environment.NewLine + "SqlString配置无效！请确认参数配置是否正确！"); }
                            if (string.IsNullOrWhiteSpace(SendField))
                            { throw new Exception("单据名称：" + CtrlBillName + "; " + Environment.NewLine + "所在单据文件配置列名：" + CtrlXMLColumnName + "; " + Environment.NewLine + "SendField配置无效！请确认参数配置是否正确！"); }
                            if (string.IsNullOrWhiteSpace(FiledCollects))
                            { throw new Exception("单据名称：" + CtrlBillName + "; " + Environment.NewLine + "所在单据文件配置列名：" + CtrlXMLColumnName + "; " + Environment.NewLine + "FiledCollects配置无效！请确认参数配置是否正确！"); }
                            if (string.IsNullOrWhiteSpace(VisibleFields))
                            { throw new Exception("单据名称：" + CtrlBillName + "; " + Environment.NewLine + "所在单据文件配置列名：" + CtrlXMLColumnName + "; " + Environment.NewLine + "VisibleFields配置无效！请确认参数配置是否正确！"); }
                            if (VisibleFields.Split(',').Length != 2)
                            { throw new Exception("单据名称：" + CtrlBillName + "; " + Environment.NewLine + "所在单据文件配置列名：" + CtrlXMLColumnName + "; " + Environment.NewLine + "VisibleFields配置值错误！" + Environment.NewLine + "@架构是1" + Environment.NewLine + "VisibleFields配置值﹕" + VisibleFields + "; "); }
                        }
                    }
                    catch (Exception ex) { throw new Exception(ex.Message, ex); }//抛出
                }
                // A second tap while the flag is set only resets the flag and returns, so a later
                // tap can open the window again.
                if (CommonVariable.System_IsDialogState)
                { CommonVariable.System_IsDialogState = false; return; }//快速点击是个坑，必须这样处理防止弹跳出多个页面bug
                CommonVariable.System_IsDialogState = true;//增加弹窗锁定方便后续代码屏蔽快速点击的情况
                #region 显示配置

                List<string> ShowColumnList = new List<string>();
                ShowColumnList = FunctionSet.Get_ShowColumnList(this, CurrCtrl.Ctrl_DataRow["SendField"].ToString(), false);
                Struct_SelectData.FilerList = CurrCtrl.Ctrl_DataRow["FiledCollects"].ToString();//必须提前赋值，否则保存队列编号不对（原因：队列查询功能使用到）

                Struct_SelectData.SqlString = CurrCtrl.Ctrl_DataRow["SqlString"].ToString();
                // The raw SqlString is passed through Bill_Select_Before_Judge, which also
                // receives both control lists and the current control by ref. CheckWhere then
                // inspects the final SQL, so the order of these three steps matters.
                Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, Struct_SelectData.SqlString, true, SelectRow);
                Struct_SelectData.IsSqlStringWhere = FentaRix.Global_Variables.Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);

                Struct_SelectData.ShowColumnList = ShowColumnList;
                Struct_SelectData.ShowColumnList2 = "";
                // A bill definition without an XH_ShowValueColumns column leaves ShowColumnList2
                // empty, which the goods branch below treats as "use SendField".
                try
                { Struct_SelectData.ShowColumnList2 = CurrCtrl.Ctrl_DataRow["XH_ShowValueColumns"].ToString(); }
                catch { }
                // The table behind the previous selection's row is disposed before a new selection
                // starts; failures are ignored.
                if (Struct_SelectData.Select_DataRow != null)
                { try { Struct_SelectData.Select_DataRow.Table.Dispose(); } catch { } }//先释放一下数据集
                Struct_SelectData.IsShowCheckBox = false;
                try
                { Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(CurrCtrl.Ctrl_DataRow["XH_ShowCheckBox"]);//当CtrlType = always，可触发
                }
                catch { /*防止没有该列，未自定义*/ }

                Struct_SelectData.IsSelect = false;

                // DefineIsSelect starts true; the extension may set it false and/or hand back its
                // own intent.
                bool DefineIsSelect = true;
                Intent intent = null;
                if (billExtension != null)
                {
                    billExtension.IsShowSelectFrm(this, ref CurrCtrl, ref intent, ref DefineIsSelect);
                }
                Bundle bundle = new Bundle();
                bundle.PutInt("CurrCtrlTag", Convert.ToInt16(CurrButton.Tag));
                bundle.PutString("CurrBillNo", CurrCtrl.Ctrl_DataRow["BillName"].ToString().Trim().Replace("%", "").Replace("'", ""));//选择界面需要知道是来自那个单据的点击
                bundle.PutString("CurrCtrlText", CurrCtrl.CtrlName.Text);//选择界面修改主表时需要用到
                try
                { bundle.PutString("CurrCtrlWhere", CurrCtrl.Ctrl_DataRow["FiledCollects"].ToString().Trim()); }//单据选择在线口子配置需要用到，必须是原生值，不是经过处理的值
                catch { /*防止上面列，未自定义*/ }
                try
                {
                    bundle.PutBoolean("IsM", IsM);//主表控件时专用
                    bundle.PutString("M_Other", CurrCtrl.Ctrl_DataRow["XH_Other"].ToString());//主表控件所用
                    bundle.PutString("D_ActivityName", Bill_XMLID);//单据的XML文件名称
                }
                catch { /*防止上面列，未自定义*/ }
                // The goods-name control uses the image picker only while DefineIsSelect is still
                // true; otherwise it falls through to the generic branch.
                if (CurrCtrl.Equals(Ctrl_D_GoodsName) && DefineIsSelect)//使用图片窗口
                {
                    intent = new Intent(this, typeof(Select_Image_Activity));
                    #region /***** 新体验-商品选择界面 *****/

                    string ActText = "";
                    string ActValue = "";
                    string CurrVisibleFields = "";
                    try
                    {
                        // The per-bill login setting "<BillName>GoodsIsMultiple" overrides the
                        // XH_ShowCheckBox value read above: "1" enables checkboxes, any other
                        // value disables them.
                        if (FunctionSet.ReadLoginSetValue(this, BillName + "GoodsIsMultiple", "").ToString() == "1")
                        { FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = true; }
                        else
                        { FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false; }
                    }
                    catch { }
                    bool ActIsTable = false;
                    try
                    {
                        string VisibleFields = FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2;//page变量（UnionSql早期版本方案，链路采集单据暂时使用）
                        //**************************************************************************************************************
                        //注意：最新版本单据选择和联合单据选择使用的是自定义设置列界面，相关值保存在“Struct_SelectData.ShowColumnList2”变量
                        //**************************************************************************************************************
                        if (VisibleFields == "")//主要用于在不使用联合单据选择（UnionSql方案）的情况下获取“页面显示的字段列”
                        {
                            // Entries are "Field/Column" pairs separated by '&', ',' or '|', all
                            // normalised to '|'. Each pair whose column differs (case-insensitive)
                            // from the second part of VisibleFields is added as "Field=Column".
                            // For example, "GoodsNo/No,GoodsName/Name" with VisibleFields "x,Name"
                            // yields "GoodsNo=No". An entry without '/' ends the loop through the
                            // catch, keeping the entries built so far.
                            VisibleFields = CurrCtrl.Ctrl_DataRow["SendField"].ToString().Replace('&', '|').Replace(',', '|');
                        }
                        VisibleFields = VisibleFields.Replace('&', '|').Replace(',', '|');
                        foreach (var TempValue in VisibleFields.Split('|'))
                        {
                            string[] TempValueList = TempValue.Split('/');
                            if (TempValueList[1].ToUpper() != CurrCtrl.Ctrl_DataRow["VisibleFields"].ToString().Split(',')[1].ToUpper())
                            {
                                if (CurrVisibleFields == "")
                                { CurrVisibleFields = TempValueList[0] + "=" + TempValueList[1]; }
                                else
                                { CurrVisibleFields = CurrVisibleFields + "|" + TempValueList[0] + "=" + TempValueList[1]; }
                            }
                        }
                    }
                    catch { }
                    ActIsTable = false;
                    try
                    {
                        // ActIsTable, ActText, ActValue and CurrVisibleFields may all be rewritten
                        // here by ref. If it throws, the values computed above are kept.
                        User_ChangeClass.SelectGoods_Image_Format(this, BillName, ref ActIsTable, ref ActText, ref ActValue, ref CurrVisibleFields, false);//非常重要
                    }
                    catch { }
                    #endregion

                    bundle.PutString("ActivityName", BillName);//通道选择界面更新时需要用到
                    bundle.PutString("ActText", ActText);
                    bundle.PutString("ActValue", ActValue);
                    bundle.PutString("CurrVisibleFields", CurrVisibleFields);
                    bundle.PutBoolean("ActIsTable", ActIsTable);
                    bundle.PutString("DefinedImageStrWhere", PriceColumnName);
                    bundle.PutString("DefinedWhere", ColorColumnName);
                    bundle.PutString("DefinedWhereValue", SizeColumnName);

                }
                else
                {
                    // When DefineIsSelect is true, any extension intent is replaced by
                    // Select_Activity. When it is false, the extension's intent is used, falling
                    // back to Select_Activity only if it is null.
                    if (DefineIsSelect)//使用单据选择窗口
                    { intent = new Intent(this, typeof(Select_Activity)); }
                    if (intent == null)//自定义没有赋值
                    { intent = new Intent(this, typeof(Select_Activity)); }
                }
                // All paths share request code 0, so the result handler must tell callers apart
                // from the returned data.
                intent.PutExtras(bundle);
                StartActivityForResult(intent, 0);//"Select_Activity"是～～.SelectActivity这个类的标识，每次都要设置不同的值，否则都会自动匹配到第一个作为反馈的页面
                #endregion
            }
            catch (Exception E)
            {
                // Any failure, including the debug configuration errors above, is reported here
                // with the bill name (empty if null).
                FunctionSet.MessgeError(this, E, "", "选择按钮执行过程触发错误", BillName ?? "", true);
            }
        }
        /// <summary>
        /// Shows CurrCtrl.ComBox_Items in a checkbox list dialog. The passed Event handles item
        /// taps and does the real work for price or batch selection. The dialog lock is the same
        /// flag Btn_SelectClick uses.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Bind_SelectClick(Context context, CtrlMessage CurrCtrl, EventHandler<AdapterView.ItemClickEventArgs> Event)
        {
            if (Global_Variables.CommonVariable.System_IsDialogState)
            {
                Global_Variables.CommonVariable.System_IsDialogState = false;
                return;//快速点击是个坑，必须这样处理防止弹跳出多个页面bug
            }
            Global_Variables.CommonVariable.System_IsDialogState = true;//增加弹窗锁定方便后续代码屏蔽快速点击的情况
            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList.SetTitle("选择：" + CurrCtrl.Ctrl_DataRow["BillName"].ToString().Trim().Replace("%", "").Replace("'", "") + "（多选）");
            ShowList.SetListView_CheckBox(CurrCtrl.ComBox_Items, Event, true, true, false);
            // The confirm button has an empty handler; selections take effect through the item
            // handler.
            ShowList.SetButton1("确定", (s, v) => { });
            // Read-only controls get no "add" button, so they can only pick from the existing
            // items.
            if (!CurrCtrl.IsReadOnly)
            {
                // The add button opens Select_Activity in multiple mode. It reuses
                // SelectedItemIndex, set by the caller to the raw button Tag, as CurrCtrlTag.
                // D_ActivityName here is this class's type name, not Bill_XMLID as in
                // Btn_SelectClick.
                ShowList.SetButton2("添加", (s, v) =>
                {
                    Intent intent_s;
                    intent_s = new Intent(context, typeof(Select_Activity));
                    Bundle bundle = new Bundle();
                    bundle.PutInt("CurrCtrlTag", SelectedItemIndex);
                    bundle.PutString("CurrBillNo", CurrCtrl.Ctrl_DataRow["BillName"].ToString().Trim().Replace("%", "").Replace("'", ""));
                    bundle.PutString("CurrCtrlText", CurrCtrl.CtrlName.Text);//选择界面修改主表时需要用到
                    bundle.PutString("CurrCtrlWhere", CurrCtrl.Ctrl_DataRow["FiledCollects"].ToString().Trim());
                    bundle.PutBoolean("IsM", false);
                    bundle.PutString("M_Other", CurrCtrl.Ctrl_DataRow["XH_Other"].ToString());
                    bundle.PutString("D_ActivityName", this.GetType().Name);
                    bundle.PutBoolean("IsMultiple", true);
                    intent_s.PutExtras(bundle);
                    StartActivityForResult(intent_s, 0);//"Select_Activity"是～～.SelectActivity这个类的标识，每次都要设置不同的值，否则都会自动匹配到第一个作为反馈的页面

                });
            }
            // The lock flag is not reset when the dialog closes; the next tap clears it and is
            // dropped.
            ShowList.Show();

        }
    }
}
