/*
 * Handles goods lookup and goods entry on the bill-check screen. SelectText_KeyUpEvent runs when
 * Enter is pressed, or when it is called with a null key event, on a header or detail EditText. It
 * finds that control's CtrlMessage from the view's Tag and builds an extra SQL filter from the
 * typed text. It loads the shared Struct_SelectData with the query settings and starts
 * Select_Activity for a result. AddGoodsList_Run adds or updates a goods row, depending on whether
 * a new GoodsRow and a matching Old_GoodsRow were passed, and checks the entered quantity against
 * the source-bill quantity first. Some paths finish inside the OK handler of a non-cancelable
 * dialog, so the method can return before the row is written. Both members share activity state
 * such as SelectRow, Current_BarCode, Add_BarCodeList and the totals label GoodsNumTextView.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using System.Collections.Generic;
using Mono.Data.Sqlite; 

using Android.App;
using Android.Content; 
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Text;
using Android.Database;
using Android.Runtime;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Hardware;
using Android.Text.Style;
using Android.Text.Method;
using Android.Content.PM; 

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;



namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        #region====================输入框按下回车事件=========================
        /// <summary>
        ///  输入框按下回车事件
        /// </summary>
        /// <param name="v"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool SelectText_KeyUpEvent(View v, KeyEvent e)
        { 
            // Any exception in the handler is reported through FunctionSet.MessgeError with the
            // bill name and ends in a false return.
            try
            {
                // A null event counts as Enter, so other code can call this handler directly with
                // a null event to start a search.
                Keycode KeyCode = e == null ? Keycode.Enter : e.KeyCode;
                if (KeyCode == Keycode.Enter)
                { 
                    bool IsM_Ctrl = false;//标记被点击控件是否是表头控件
                    // Clears any barcode result left over from the previous lookup before a new
                    // search starts.
                    BarCodeReturnValue = null;
                    EditText MyText = (EditText)v; //当前TextView控件名称
                    // Convert.ToInt16 requires the Tag to be a numeric string within short range;
                    // any other Tag throws into the outer catch.
                    int Index = Convert.ToInt16(MyText.Tag); //当前控件Tag值 （用来判断是数据库表头还是自定义表头）
                    // ComBox_CtrlIndex keeps the raw Tag value, so for a detail control it holds
                    // the negative number, not the mapped list index.
                    this.ComBox_CtrlIndex = Index;
                    CtrlMessage Ctrl;
                    // A Tag of zero or more is a direct index into the header list M_CtrlList.
                    if (Index >= 0)
                    { //当前点击是数据表头
                        IsM_Ctrl = true;
                        Ctrl = M_CtrlList[Index];
                    }
                    else
                    {
                        IsM_Ctrl = false;
                        // A negative Tag maps to a detail index. For example, Tag -103 gives Abs
                        // 103, minus 100, which is D_CtrlList[3], and -100 gives index 0. Tags
                        // from -1 to -99 give a negative index and throw.
                        Index = Math.Abs(Index) - 100;
                        Ctrl = D_CtrlList[Index];
                    }
                    // Whitespace-only input skips the whole lookup, but the method still returns
                    // true at the end because Enter was handled.
                    if (MyText.Text.Trim() != "")
                    {   //如果条码 输入框没有值、则不再往下执行
                        //屏蔽手机自带键盘
                        InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                        // Hides the soft keyboard for this field before the selection screen
                        // opens, then releases the manager wrapper.
                        imm.HideSoftInputFromWindow(MyText.WindowToken, 0);
                        imm.Dispose();
                        /*************************CtrlGo段*************************/
                        //-----------------Ctrl_Go链表
                        string CtrlGo1 = Ctrl.Ctrl_DataRow["D_Column"].ToString().Split(',')[1];


                        //-----------------Ctrl_Sql链表
                        string linShi = Ctrl.Ctrl_DataRow["Ctrl_Sql"].ToString();
                        // Ctrl_Sql holds comma-separated column names. Each non-empty name is
                        // compared with the typed text when help codes are enabled. The second
                        // comma item of D_Column (CtrlGo1) is the barcode column, and a D_Column
                        // with no comma throws.
                        string[] CtrlSql1 = linShi.Split(new Char[] { ',' });
                        string SqlStr = "";
                        // Endss is added after each Or term and after the barcode term. On a PDA
                        // it is empty, so those terms end at the closing quote of the value.
                        string Endss = "'";
                        if (CommonVariable.System_IsPDA == true)
                        {
                            Endss = "";
                        }
                        // Single quotes are doubled so the typed text can sit inside the SQL
                        // string literals built below.
                        string FindText = MyText.Text.Trim().Replace("'", "''");
                        /***************************处理帮助码信息***************/
                        if (Convert.ToBoolean(Ctrl.Ctrl_DataRow["IsHelp_Str"]) == true && linShi.CompareTo("") != 0)
                        {
                            // The loop runs only when IsHelp_Str is true and Ctrl_Sql is not
                            // empty. Empty entries between commas are skipped.
                            for (int i = 0; i < CtrlSql1.Length; i++)
                            {
                                if (CtrlSql1[i] != "")
                                {
                                    // The first column starts the filter. On a PDA this is a plain
                                    // equality term; otherwise FunctionSet.HelpCode_FindStr builds
                                    // the term for that column and text.
                                    if (i == 0)
                                    {

                                        if (CommonVariable.System_IsPDA == true)
                                        {
                                            // Example on a PDA with Ctrl_Sql "Code,Name" and text
                                            // AB: this gives " And Code='AB'", and the next pass
                                            // adds " Or Name='AB'".
                                            SqlStr = " And " + CtrlSql1[i] + "='" + FindText + "'";
                                        }
                                        else
                                        {
                                            SqlStr = FunctionSet.HelpCode_FindStr(CtrlSql1[i], FindText);
                                        }
                                    }
                                    else
                                    {
                                        // Each later column is ORed onto the filter, matching the
                                        // same text exactly.
                                        SqlStr = SqlStr + " Or " + CtrlSql1[i] + "='" + FindText + "'" + Endss;
                                    }
                                }
                            }
                        }

                        // When the control is bound to a barcode, the CtrlGo1 column is also
                        // matched against the text.
                        if (Convert.ToBoolean(Ctrl.Ctrl_DataRow["CtrlGo_IsCode"]) == true)
                        { //如果绑定的为条码
                            if (SqlStr == "")
                            {


                                // If no help-code filter was built, the barcode match alone
                                // becomes the filter.
                                SqlStr = " And " + CtrlGo1 + "='" + FindText + "' " + Endss + "";
                            }
                            else
                            {
                                // If a help-code filter exists, it is wrapped in parentheses
                                // together with the barcode match, joined by Or.
                                SqlStr = " And (" + SqlStr + " Or " + CtrlGo1 + "='" + FindText + "' " + Endss + ")";
                            }
                        }
                        // A read-only control returns false after the keyboard is hidden and the
                        // filter is built, so no selection screen opens.
                        if (Ctrl.IsReadOnly == true)
                        {  //如果控件为只读、则不能通过点击按钮查询
                            return false; //跳出这个方法
                        }

                        //创建查询结果(只检索转到控件)
                        List<string> Show_ColumnList = new List<string>();
                        // Turns the control's Show_ColumnName setting into the list of columns the
                        // result grid displays.
                        Show_ColumnList = FunctionSet.Get_ShowColumnList(this, Ctrl.Ctrl_DataRow["Show_ColumnName"].ToString(), false);
                        // Struct_SelectData is shared selection state, and each field is
                        // overwritten on every lookup.
                        Struct_SelectData.FilerList = Ctrl.Ctrl_DataRow["Filter_Value"].ToString();
                        // This raw Ctrl_Sql value is replaced on the next line by whatever
                        // Bill_Select_Before_Judge returns.
                        Struct_SelectData.SqlString = Ctrl.Ctrl_DataRow["Ctrl_Sql"].ToString();
                        // Bill_Select_Before_Judge gets the raw control SQL and the current
                        // SelectRow. It takes both control lists and Ctrl by ref, so it may change
                        // them before the query text is fixed.
                        Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref  D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["Ctrl_Sql"].ToString(), false, SelectRow);
                        // OtherFiler holds the help-code and barcode filter built above, separate
                        // from the base query.
                        Struct_SelectData.OtherFiler = SqlStr;

                        Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
                        Struct_SelectData.ShowColumnList = Show_ColumnList;
                        // Disposes the table behind the previous selection row. A failure here is
                        // ignored so the new lookup can still proceed.
                        if (Struct_SelectData.Select_DataRow != null)
                        {
                            try
                            {
                                Struct_SelectData.Select_DataRow.Table.Dispose();
                            }
                            catch { }
                        }

                        // Both flags are reset before the optional settings below are read, so a
                        // missing setting leaves them false.
                        Struct_SelectData.IsShowCheckBox = false;
                        Struct_SelectData.IsSelect = false;

                        // Reset first so that, if the Single_ColumnName column is missing, the
                        // swallowed exception leaves the value empty rather than stale.
                        Struct_SelectData.ShowColumnList2 = "";//重新设置为空  
                        try
                        {
                            // Optional per-control setting; a missing column is ignored.
                            Struct_SelectData.ShowColumnList2 = Ctrl.Ctrl_DataRow["Single_ColumnName"].ToString();
                        }
                        catch { }
                        try
                        {
                            // Optional per-control setting; if the column is missing or does not
                            // convert, IsShowCheckBox stays false.
                            Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(Ctrl.Ctrl_DataRow["Select_IsCheckBox"]);
                        }
                        catch { }
                            /***********************查询单据*******************************/
                        Intent intent = new Intent(this, typeof(Select_Activity));
                        // The bundle carries the raw Tag rather than the mapped list index, so the
                        // result can be matched back to this field.
                        Bundle bundle = new Bundle();
                        bundle.PutInt("Tag", Convert.ToInt16(MyText.Tag));
                        // Strips both the full-width and the ASCII bracket forms of the same
                        // suffix from the control name shown on the selection screen.
                        bundle.PutString("Ctrl_Name", Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString().Trim().Replace("（有新品牌）", "").Replace("(有新品牌)", ""));
                        // Ctrl.CtrlName must be an EditText or the cast throws into the outer
                        // catch; its current text travels as OldValue.
                        bundle.PutString("OldValue", ((EditText)Ctrl.CtrlName).Text);
                        // The extra IsShowCheckBox is always true, whatever
                        // Struct_SelectData.IsShowCheckBox was set to above.
                        bundle.PutBoolean("IsShowCheckBox", true);
                        try
                        {
                            // Optional; a missing CtrlName column is ignored.
                            bundle.PutString("CtrlName", Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim()); 
                        }
                        catch { }
                        try
                        {
                            // These three values share one try. If D_Column is missing, IsM_Ctrl
                            // is already stored but ColumnName and BillXmlId are not.
                            bundle.PutBoolean("IsM_Ctrl", IsM_Ctrl);
                            bundle.PutString("ColumnName", Ctrl.Ctrl_DataRow["D_Column"].ToString()); 
                            bundle.PutString("BillXmlId", Bill_XMLID);
                        }
                        catch { } 
                        intent.PutExtras(bundle);
                        // Starts the selection screen with request code 0.
                        StartActivityForResult(intent, 0);
                    }
                    // True means Enter was handled, whether or not a search was started.
                    return true;
                }
                // Any key other than Enter is not handled here.
                return false;
            }
            catch (Exception exp)
            {
                // The error text carries the bill name so the failing bill can be identified.
                FunctionSet.MessgeError(this, exp, "", "选择查询错误!", "BillName=" + BillName, true);
                return false;
            }        
        }
        #endregion

        #region==========Sure点击调用==================
        /// <summary>
        /// Sure点击调用
        /// </summary>
        /// <param name="context">Bill_Check_Activity对象 this</param>
        /// <param name="IsReSetD_LayOut">判断是否需要重新设置从表布局参数true 需要 false 不需要</param> 
        /// <param name="IsClearGoodsCtrl">是否清除从表内容、扫描频道控件的条码是不是一直清除</param>
        /// <param name="Error_String">错误记录信息</param>
        /// <param name="GoodsRow">要添加或更新的行 （只做更新用）</param>
        /// <param name="Old_GoodsRow">与要添加或更新的行相同的货品行 （这个表用于判断是否有相同行）</param>
        /// <param name="IsAdds">记录每次只能添加一行还是可以多行添加true多行 false 单行</param>
        /// <param name="IsShowPrompt">是否显示超值提示  true是提示 false 不提示</param>
        public void AddGoodsList_Run(Context context, bool IsReSetD_LayOut, bool IsClearGoodsCtrl, ref string Error_String, DataRow GoodsRow, DataRow Old_GoodsRow, bool IsAdds,bool IsShowPrompt)
        {
            // Is_Add stays true only on paths that fall through to the shared tail at the end. Any
            // branch that clears it either finishes its own work, or leaves it to a dialog
            // handler, or rejects the goods.
            bool Is_Add = true; //记录方法中是否含有添加操作
            // A null GoodsRow means add mode. IsAdds is forced to true so AddGoodsList_Last is
            // told an add happened.
            if (GoodsRow == null)
            {
                IsAdds = true;
                // No matching row exists either, so the goods are not in the current list.
                if (Old_GoodsRow == null)
                {
                    // In fast-barcode mode the goods are rejected through Error_String alone, with
                    // no dialog.
                    if (this.Is_FastBarcode == true)
                    {
                        Is_Add = false;
                        Error_String = "Sorry款号,不存在于列表中";
                        return;
                    }
                    else
                    {
                        Is_Add = false;
                        bool IsAdd = true;
                        // The check reports through ref IsAdd whether goods missing from the
                        // source may be added. It reads the goods ID from SelectRow, so SelectRow
                        // must be set at this point.
                        User_ChangeClass.CheckBill_GoodsNotSource_IsTrue(context, BillName, Source_BillName, SelectRow[D_GoodsID_ColumnName].ToString(), this.D_CtrlList, D_DataTable, D_DataTable_Source, null, null, IsChange, ref IsAdd);

                        if (IsAdd == true)
                        {
                            // The progress dialog opened here has to be closed on every exit path
                            // that follows.
                            this.RunOnUiThread(() => { FunctionSet.ShowProcessDialog(context, "处理中"); });
                            // While IsChangeGoodsRowIng is true, the progress dialog is closed and
                            // nothing is added. Is_Add is already false, so the tail is skipped.
                            if (IsChangeGoodsRowIng == true)
                            {
                                this.RunOnUiThread(() => { FunctionSet.CloseProcessDialog(context); });
                            }
                            else
                            {
                                User_Dialog user_d = new User_Dialog(context, Resource.Style.MyDialog);

                                user_d.SetMessage("款号不存在,是否继续");

                                // Cancel adds nothing: it disposes the dialog and closes the
                                // progress dialog.
                                user_d.SetButton2("取消", (object sender, EventArgs e) =>
                                {
                                    user_d.Dispose();
                                    this.RunOnUiThread(() => { FunctionSet.CloseProcessDialog(context); });
                                });
                                user_d.SetButton1("确定", (object sender, EventArgs e) =>
                                {
                                    // Old_GoodsRow is null on this path.
                                    GoodsList_Add(context, Old_GoodsRow); //请空控件、请空原来行、记录Old_Row行记录
                                    //清空表体状态控件
                                    if (IsClearGoodsCtrl == true)
                                    {
                                        // Values are cleared first, then the on-screen controls.
                                        Clear_D_CtrlListText_Value(false, 0); //清空从表控件值
                                        Clear_D_CtrlListText_UI(false, 0);//清空从表控件值
                                    }
                                    // Both branches update the totals on the UI thread in the same
                                    // way; only the non-fast-barcode branch swallows errors.
                                    if (this.Is_FastBarcode == false)
                                    {
                                        try
                                        {
                                            //显示合计
                                            this.RunOnUiThread(() =>
                                            {
                                                // The totals text is the row count followed by the
                                                // quantity sum and the bill money sum. For example,
                                                // 3 rows with sums 12 and 360 show as 3(12,360).
                                                GoodsNumTextView.Text = this.D_DataTable.Rows.Count + "(" + GoodsSumValue(D_Qty_ColumnName, "H_L") + "," + GoodsSumValue(M_SqlRow["Bill_AllMoneyCtrl"].ToString(), "H2_H")+")";
                                                FunctionSet.CloseProcessDialog(context);
                                            });
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        //显示合计
                                        this.RunOnUiThread(() =>
                                        {
                                            GoodsNumTextView.Text = this.D_DataTable.Rows.Count + "(" + GoodsSumValue(D_Qty_ColumnName, "H_L") + "," + GoodsSumValue(M_SqlRow["Bill_AllMoneyCtrl"].ToString(), "H2_H") + ")";
                                            FunctionSet.CloseProcessDialog(context);
                                        }); 
                                    }

                                    // Focus goes back to the barcode box so the next scan can be
                                    // entered straight away.
                                    EText_Barcode.RequestFocus(); //光标到条码处 
                                    // With IsBarCodeOnly set, the barcode just handled is
                                    // remembered in Add_BarCodeList, and each barcode is stored
                                    // once.
                                    if (User_Privilege.IsBarCodeOnly == true && !Add_BarCodeList.Contains(Current_BarCode))
                                    {
                                        Add_BarCodeList.Add(Current_BarCode);
                                    }
                                    // Current_BarCode is reset so the next call does not record
                                    // the same barcode again.
                                    Current_BarCode = "";
                                    user_d.Dispose();
                                    // The detail layout is rebuilt only when the caller asks for
                                    // it.
                                    if (IsReSetD_LayOut == true)
                                    {
                                        //重新布局从表
                                        ResetD_LayOut();
                                    }
                                    if (IsClearGoodsCtrl == true)
                                    {
                                        if (SelectRow != null)
                                        {
                                            // Dropping the selected row means the next entry
                                            // starts without a selection.
                                            SelectRow = null; //附空值
                                        }
                                    }
                                });
                                // The dialog cannot be cancelled, so one of the two buttons always
                                // runs and closes the progress dialog.
                                user_d.SetCancelable(false);
                                user_d.Show();
                                return;
                            }
                        }
                        else
                        {
                            // The not-in-source check refused the goods; the caller reads the
                            // reason from Error_String.
                            Error_String = "单据新品牌不自动添加";
                            if (IsClearGoodsCtrl == true)
                            {
                                Clear_D_CtrlListText_Value(false, 0); //清空从表控件值
                                Clear_D_CtrlListText_UI(false, 0);//清空从表控件
                            }
                            // The progress dialog is closed only outside fast-barcode mode.
                            if (this.Is_FastBarcode == false)
                            {
                                try
                                {
                                    this.RunOnUiThread(() =>
                                    {
                                        FunctionSet.CloseProcessDialog(context);
                                    });
                                }
                                catch
                                {

                                }
                            }
                            // Current_BarCode is reset even though nothing was added.
                            Current_BarCode = "";
                            // Updates the totals label directly, not through RunOnUiThread.
                            GoodsNumTextView.Text = this.D_DataTable.Rows.Count + "(" + GoodsSumValue(D_Qty_ColumnName, "H_L") + "," + GoodsSumValue(M_SqlRow["Bill_AllMoneyCtrl"].ToString(), "H2_H") + ")";
                        }
                    }
                }
                else
                {

                    // Existing-row add path. The quantity column, Source_D_Qty and the quantity
                    // control text must all convert to decimal, or the call throws.
                    decimal Old_GoodsNumber = Convert.ToDecimal(Old_GoodsRow[D_Qty_ColumnName]); //表已经存在的行值
                    decimal Source_GoodsNumber = Convert.ToDecimal(Old_GoodsRow["Source_D_Qty"]);//表源单行值
                    decimal New_GoodsNumber = Convert.ToDecimal(Ctrl_D_GoodsNumber.ShowText); //从表控件添加的值
                    if (Source_GoodsNumber < Old_GoodsNumber + New_GoodsNumber && IsShowPrompt == true)
                    {
                        bool Is_ShowDialog = true;
                        try
                        {
                            // The optional event handler can set Is_ShowDialog to false to
                            // suppress the prompt. If the handler throws, the error is ignored and
                            // Is_ShowDialog stays true.
                            if (Bill_Check_Event != null)
                            {
                                Bill_Check_Event.Greater_Than_Source_Qty_IsTips(this, BillName, Source_BillName, SelectRow, Convert.ToDouble(Old_GoodsNumber + New_GoodsNumber), Convert.ToDouble(Source_GoodsNumber), ref  Is_ShowDialog);
                            }
                        }
                        catch { }
                        // In fast-barcode mode an over-source quantity that still needs a prompt
                        // is rejected with an error message and no dialog.
                        if (Is_FastBarcode == true && Is_ShowDialog == true)
                        {
                            Is_Add = false;
                            Error_String = "货品数量超出源单数量";
                            return;
                        }
                        else
                        {
                            this.RunOnUiThread(() =>
                            {
                                FunctionSet.ShowProcessDialog(context, "处理中");
                            });
                            Is_Add = false;
                            bool IsAdd = true;
                            // The in-source check can refuse the goods through IsAdd. It can also
                            // change IsClearGoodsCtrl by ref, and the clears below follow the new
                            // value.
                            User_ChangeClass.CheckBill_Goods_InSource_IsTrue(context, BillName, Source_BillName, SelectRow[D_GoodsID_ColumnName].ToString(), this.D_CtrlList, D_DataTable, D_DataTable_Source, null, null, IsChange, ref  IsAdd, ref IsClearGoodsCtrl);
                            // Refused: only the detail controls are cleared, and nothing is added.
                            if (IsAdd == false)
                            {
                                //清空表体状态控件
                                if (IsClearGoodsCtrl == true)
                                {
                                    Clear_D_CtrlListText_Value(false, 0); //清空从表控件值
                                    Clear_D_CtrlListText_UI(false, 0);//清空从表控件
                                }
                            }
                            else
                            {
                                // With a prompt the user confirms first; without one the same
                                // steps run at once in the else branch.
                                if (Is_ShowDialog == true)
                                {
                                    User_Dialog user_d = new User_Dialog(context, Resource.Style.MyDialog);
                                    user_d.SetTitle(global::Android.Resource.String.DialogAlertTitle);
                                    user_d.SetMessage("超过了源单数量,是否继续");
                                    user_d.SetButton2("取消", (object sender, EventArgs e) =>
                                    {
                                        user_d.Dispose();
                                        this.RunOnUiThread(() =>
                                        {
                                            FunctionSet.CloseProcessDialog(context);
                                        });
                                    });
                                    user_d.SetButton1("确定", (object sender, EventArgs e) =>
                                    {
                                        // Old_GoodsRow is passed so GoodsList_Add can work against
                                        // the matching row that already exists.
                                        GoodsList_Add(context, Old_GoodsRow); //请空控件、请空原来行、记录Old_Row行记录
                                        //清空表体状态控件
                                        if (IsClearGoodsCtrl == true)
                                        {
                                            Clear_D_CtrlListText_Value(false, 0); //清空从表控件值
                                            Clear_D_CtrlListText_UI(false, 0);//清空从表控件值
                                        }

                                        //显示合计
                                        GoodsNumTextView.Text = this.D_DataTable.Rows.Count + "(" + GoodsSumValue(D_Qty_ColumnName, "H_L") + "," + GoodsSumValue(M_SqlRow["Bill_AllMoneyCtrl"].ToString(), "H2_H") + ")";
                                        // After the add, focus and barcode bookkeeping match the
                                        // not-in-list confirmation path.
                                        EText_Barcode.RequestFocus(); //光标到条码处 
                                        if (User_Privilege.IsBarCodeOnly == true && !Add_BarCodeList.Contains(Current_BarCode))
                                        {
                                            Add_BarCodeList.Add(Current_BarCode);
                                        }
                                        Current_BarCode = "";
                                        user_d.Dispose();
                                        if (IsReSetD_LayOut == true)
                                        {
                                            //重新布局从表
                                            ResetD_LayOut();
                                        }
                                        if (IsClearGoodsCtrl == true)
                                        {
                                            if (SelectRow != null)
                                            {
                                                SelectRow = null; //附空值
                                            }
                                        }
                                        // On this path the optional event hook gets true, meaning
                                        // an add.
                                        if (Bill_Check_Event != null)
                                        {
                                            Bill_Check_Event.AddGoodsList_Last(context, true);
                                        }

                                    });
                                    user_d.SetCancelable(false);
                                    user_d.Show();
                                    return;
                                }
                                else
                                {
                                    // No prompt needed: the row is added at once, with the same
                                    // steps the dialog's OK handler runs.
                                    GoodsList_Add(context, Old_GoodsRow); //请空控件、请空原来行、记录Old_Row行记录
                                    //清空表体状态控件
                                    if (IsClearGoodsCtrl == true)
                                    {
                                        Clear_D_CtrlListText_Value(false, 0); //清空从表控件值
                                        Clear_D_CtrlListText_UI(false, 0);//清空从表控件值
                                    }
                                    //显示合计
                                    GoodsNumTextView.Text = this.D_DataTable.Rows.Count + "(" + GoodsSumValue(D_Qty_ColumnName, "H_L") + "," + GoodsSumValue(M_SqlRow["Bill_AllMoneyCtrl"].ToString(), "H2_H") + ")";
                                    EText_Barcode.RequestFocus(); //光标到条码处
                                    if (User_Privilege.IsBarCodeOnly == true && !Add_BarCodeList.Contains(Current_BarCode))
                                    {
                                        Add_BarCodeList.Add(Current_BarCode);
                                    }
                                    Current_BarCode = "";

                                    if (IsReSetD_LayOut == true)
                                    {
                                        //重新布局从表
                                        ResetD_LayOut();
                                    }
                                    if (IsClearGoodsCtrl == true)
                                    {
                                        if (SelectRow != null)
                                        {
                                            SelectRow = null; //附空值
                                        }
                                    }
                                    // The event hook gets true for the add, and the method then
                                    // returns without reaching the shared tail.
                                    if (Bill_Check_Event != null)
                                    {
                                        Bill_Check_Event.AddGoodsList_Last(context, true);
                                    }
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The quantity is within the source amount, or prompts are off. The row is
                        // added and the method falls through to the shared tail.
                        GoodsList_Add(context, Old_GoodsRow); //请空控件、请空原来行、记录Old_Row行记录
                    }
                }
            }
            else
            {
                // Update mode: GoodsRow replaces a matching row that already exists.
                if (Old_GoodsRow != null)
                { //行已经存在、则替换并
                    decimal Old_GoodsNumber = Convert.ToDecimal(Old_GoodsRow[D_Qty_ColumnName]); //表已经存在的行值
                    decimal Source_GoodsNumber = Convert.ToDecimal(Old_GoodsRow["Source_D_Qty"]);//表源单行值
                    decimal My_GoodsNumber = Convert.ToDecimal(GoodsRow[D_Qty_ColumnName]);//要添加的行
                    decimal New_GoodsNumber = Convert.ToDecimal(Ctrl_D_GoodsNumber.ShowText); //从表控件添加的值
                    // Update mode has no IsShowPrompt test, so the over-source check always
                    // applies. Like add mode, it compares the existing quantity plus the control
                    // value.
                    if (Source_GoodsNumber < Old_GoodsNumber + New_GoodsNumber)
                    {
                        bool Is_ShowDialog = true;
                        try
                        {
                            if (Bill_Check_Event != null)
                            {
                                // The event handler gets the combined quantity and the source
                                // quantity as doubles, and can turn the prompt off.
                                Bill_Check_Event.Greater_Than_Source_Qty_IsTips(this, BillName, Source_BillName, SelectRow, Convert.ToDouble(Old_GoodsNumber + New_GoodsNumber), Convert.ToDouble(Source_GoodsNumber), ref  Is_ShowDialog);
                            }
                        }
                        catch { }
                        // In fast-barcode mode an over-source update is rejected through
                        // Error_String, with no dialog.
                        if (Is_FastBarcode == true && Is_ShowDialog == true)
                        {
                            Is_Add = false;
                            Error_String = "货品数量超出源单数量";
                            return;
                        }
                        else
                        {
                            this.RunOnUiThread(() =>
                            {
                                FunctionSet.ShowProcessDialog(context, "处理中");
                            });
                            Is_Add = false;
                            bool IsAdd = true;
                            // Same veto check as in add mode. It may also change whether the
                            // detail controls are cleared.
                            User_ChangeClass.CheckBill_Goods_InSource_IsTrue(context, BillName, Source_BillName, SelectRow[D_GoodsID_ColumnName].ToString(), this.D_CtrlList, D_DataTable, D_DataTable_Source, null, null, IsChange, ref  IsAdd, ref IsClearGoodsCtrl);
                            if (IsAdd == false)
                            {
                                //清空表体状态控件
                                if (IsClearGoodsCtrl == true)
                                {
                                    Clear_D_CtrlListText_Value(false, 0); //清空从表控件值
                                    Clear_D_CtrlListText_UI(false, 0);//清空从表控件值
                                }
                            }
                            else
                            {
                                // With a prompt the update waits for the user's OK; otherwise it
                                // runs at once.
                                if (Is_ShowDialog == true)
                                {
                                    User_Dialog user_d = new User_Dialog(context, Resource.Style.MyDialog);
                                    user_d.SetTitle(global::Android.Resource.String.DialogAlertTitle);
                                    user_d.SetMessage("超过了源单数量,是否继续");
                                    user_d.SetButton2("取消", (object sender, EventArgs e) =>
                                    {
                                        user_d.Dispose();
                                        this.RunOnUiThread(() =>
                                        {
                                            FunctionSet.CloseProcessDialog(context);
                                        });
                                    });
                                    // The OK handler writes the row and then does the same cleanup
                                    // as the add path.
                                    user_d.SetButton1("确定", (object sender, EventArgs e) =>
                                    {
                                        //判断网格导航状态 
                                        if (Is_DataGridView == true)
                                        {
                                            this.GoodsList_Updata2(context, GoodsRow, Old_GoodsRow);//修改GridView相应行 
                                        }
                                        else
                                        {
                                            this.GoodsList_Updata(context, GoodsRow, Old_GoodsRow); //修改Listview相应行 
                                        }
                                        //清空表体状态控件
                                        if (IsClearGoodsCtrl == true)
                                        {
                                            Clear_D_CtrlListText_Value(false, 0); //清空从表控件值
                                            Clear_D_CtrlListText_UI(false, 0);//清空从表控件值
                                        }

                                        //显示合计
                                        GoodsNumTextView.Text = GoodsNumTextView.Text = this.D_DataTable.Rows.Count + "(" + GoodsSumValue(D_Qty_ColumnName, "H_L") + "," + GoodsSumValue(M_SqlRow["Bill_AllMoneyCtrl"].ToString(), "H2_H") + ")";
                                        EText_Barcode.RequestFocus(); //光标到条码处 
                                        if (User_Privilege.IsBarCodeOnly == true && !Add_BarCodeList.Contains(Current_BarCode))
                                        {
                                            Add_BarCodeList.Add(Current_BarCode);
                                        }
                                        Current_BarCode = "";
                                        user_d.Dispose();
                                        if (IsReSetD_LayOut == true)
                                        {
                                            //重新布局从表
                                            ResetD_LayOut();
                                        }
                                        if (IsClearGoodsCtrl == true)
                                        {
                                            if (SelectRow != null)
                                            {
                                                SelectRow = null; //附空值
                                            }
                                        }
                                        if (Bill_Check_Event != null)
                                        {
                                            // On this path the event hook gets false, meaning an
                                            // update.
                                            Bill_Check_Event.AddGoodsList_Last(context, false);
                                        }

                                    });
                                    user_d.SetCancelable(false);
                                    user_d.Show();
                                    return;
                                }
                                else
                                {
                                    //判断网格导航状态 
                                    if (Is_DataGridView == true)
                                    {
                                        // Immediate update with no prompt, followed by the same
                                        // cleanup and a false event call.
                                        this.GoodsList_Updata2(context, GoodsRow, Old_GoodsRow);//修改GridView相应行 
                                    }
                                    else
                                    {
                                        this.GoodsList_Updata(context, GoodsRow, Old_GoodsRow); //修改Listview相应行 
                                    }
                                    //清空表体状态控件
                                    if (IsClearGoodsCtrl == true)
                                    {
                                        Clear_D_CtrlListText_Value(false, 0); //清空从表控件值
                                        Clear_D_CtrlListText_UI(false, 0);//清空从表控件值
                                    }
                                    //显示合计
                                    GoodsNumTextView.Text = this.D_DataTable.Rows.Count + "(" + GoodsSumValue(D_Qty_ColumnName, "H_L") + "," + GoodsSumValue(M_SqlRow["Bill_AllMoneyCtrl"].ToString(), "H2_H") + ")";
                                    EText_Barcode.RequestFocus(); //光标到条码处 
                                    if (User_Privilege.IsBarCodeOnly == true && !Add_BarCodeList.Contains(Current_BarCode))
                                    {
                                        Add_BarCodeList.Add(Current_BarCode);
                                    }
                                    Current_BarCode = "";
                                    if (IsReSetD_LayOut == true)
                                    {
                                        //重新布局从表
                                        ResetD_LayOut();
                                    }
                                    if (IsClearGoodsCtrl == true)
                                    {
                                        if (SelectRow != null)
                                        {
                                            SelectRow = null; //附空值
                                        }
                                    }
                                    if (Bill_Check_Event != null)
                                    {
                                        // The update is done; false tells the optional event hook
                                        // this was an update.
                                        Bill_Check_Event.AddGoodsList_Last(context, false);
                                    }
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        //判断网格导航状态 
                        if (Is_DataGridView == true)
                        {
                            // Within the source quantity: the row is updated, then the shared tail
                            // finishes the work.
                            this.GoodsList_Updata2(context, GoodsRow, Old_GoodsRow);//修改GridView相应行 
                        }
                        else
                        {
                            this.GoodsList_Updata(context, GoodsRow, Old_GoodsRow); //修改Listview相应行 
                        }
                    }
                }
                else
                {
                    //判断网格导航状态 
                    if (Is_DataGridView == true)
                    {
                        // No existing row matched: the update runs with a null Old_GoodsRow, then
                        // the shared tail finishes.
                        this.GoodsList_Updata2(context, GoodsRow, Old_GoodsRow);//修改GridView相应行 
                    }
                    else
                    {
                        this.GoodsList_Updata(context, GoodsRow, Old_GoodsRow); //修改Listview相应行 
                    } 
                }
            }
            if (Is_Add == true)
            {
                //清空表体状态控件
                if (IsClearGoodsCtrl == true)
                {
                    // This path clears only the control values; Clear_D_CtrlListText_UI is not
                    // called here.
                    Clear_D_CtrlListText_Value(false, 0); //清空从表控件值
                    if (SelectRow != null)
                    {
                        SelectRow = null; //附空值
                    }
                }
                //----------每次下推完菜叫到UI线程执行,优化从表显示-2017/7/13 begin-------------------------------
                ((Activity)context).RunOnUiThread(() =>
                {
                    // While IsChangeGoodsRowIng is true, the progress dialog is closed and the
                    // totals are not refreshed.
                    if (IsChangeGoodsRowIng == true)
                    {//正在换款
                        FunctionSet.CloseProcessDialog(context);
                    }
                    else
                    {//显示合计
                        GoodsNumTextView.Text = this.D_DataTable.Rows.Count + "(" + GoodsSumValue(D_Qty_ColumnName, "H_L") + "," + GoodsSumValue(M_SqlRow["Bill_AllMoneyCtrl"].ToString(), "H2_H") + ")";
                    }
                    // Focus goes back to the barcode box after every direct add or update.
                    EText_Barcode.RequestFocus(); //光标到条码处 
                    if (IsReSetD_LayOut == true)
                    {
                        //重新布局从表
                        ResetD_LayOut();
                    }
                    //----------每次下推完菜叫到UI线程执行,优化从表显示-2017/7/13 end-------------------------------
                });
                //记录本次条码，在下次不再搜索该条码
                if (User_Privilege.IsBarCodeOnly == true && Current_BarCode != "" && !Add_BarCodeList.Contains(Current_BarCode))
                {
                    // Here an empty barcode is never stored, because of the check on
                    // Current_BarCode above.
                    Add_BarCodeList.Add(Current_BarCode);
                }
                // Cleared after the UI work is posted, so the next scan starts empty.
                Current_BarCode = "";
                if (Bill_Check_Event != null)
                {
                    Bill_Check_Event.AddGoodsList_Last(context, IsAdds);
                }
            }
        }
        #endregion
    }
}
