/*
 * Handles the magnifier button on a bill check screen: it finds the header or detail control the
 * button belongs to from the button's Tag, lets Bill_Check_Event veto or adjust the selection, and
 * then either shows an in-place list dialog or launches a picker activity. Price and batch number
 * controls get the dialog from Bind_SelectClick. Every other control first fills the shared
 * Global_Variables.Struct_SelectData, then gets a Bundle of parameters and opens
 * Select_Image_Activity or Select_Activity through StartActivityForResult with request code 0. A
 * non-negative Tag indexes M_CtrlList, and a negative Tag, offset by 100, indexes D_CtrlList.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using Android.Database;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using System.Timers;


namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        #region Btn_SelectClick   选择按钮（放大镜图标单击）
        /// <summary>
        /// 选择按钮（放大镜图标单击）
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        public void Btn_SelectClick(object sender, EventArgs e)
        {
            // A null sender returns without any message; the cast below also assumes the sender is
            // a Button.
            if (sender == null) return;
            try
            {
                // Clears BarCodeReturnValue before each new selection starts.
                BarCodeReturnValue = null;
                // IsEditable is set to true only for header controls, and it is later sent to the
                // picker as "ScanJoin".
                Boolean IsEditable = false;
                Button Btn_Scan = (Button)sender;
                #region 隐藏软键盘
                // Hides the soft keyboard using the clicked button's window token, then disposes
                // the manager straight away.
                InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(Btn_Scan.WindowToken, 0);
                inputMethodManager.Dispose();
                #endregion
                // Convert.ToInt16 turns a null Tag into 0, which selects header control 0. A Tag
                // outside the Int16 range throws, and the outer catch reports it.
                Int32 CtrlIndex = Convert.ToInt16(Btn_Scan.Tag);
                CtrlMessage CurrCtrl;
                if (CtrlIndex >= 0)
                {
                    #region 包体
                    IsEditable = true;
                    CurrCtrl = M_CtrlList[CtrlIndex];
                    #endregion
                }
                else
                {
                    #region 明细
                    // Detail tags are stored as negative numbers offset by 100. For example, Tag
                    // -103 gives Math.Abs(-103) - 100 = 3, which selects D_CtrlList[3].
                    CtrlIndex = Math.Abs(CtrlIndex) - 100;
                    CurrCtrl = D_CtrlList[CtrlIndex];
                    // A detail selection needs a non-empty bill number first. If Ctrl_Bill_Number
                    // is null, this check is skipped.
                    if (Ctrl_Bill_Number != null && Ctrl_Bill_Number.ShowText == "")
                    {
                        FunctionSet.MessgeError(this, null,"单据编码不能为空", "", "", true);
                        return;
                    }
                    #endregion
                }
                //是否有选择按钮
                if (!CurrCtrl.IsButtonSelete) return;
                // The event hook can cancel the click by returning false. ComBox_CtrlIndex is set
                // to the raw signed Tag before the call, so the hook can read it.
                if (Bill_Check_Event != null)
                {
                    ComBox_CtrlIndex = Convert.ToInt32(Btn_Scan.Tag);
                    if (!Bill_Check_Event.Btn_SelectClick_OnClick(this, CurrCtrl))
                    { return; }
                }
                #region 判断是否是单价、批号

                // Price and batch number controls choose from their own ComBox_Items in a dialog.
                // They return before the debug checks and before Struct_SelectData is touched.
                if (Ctrl_D_Price != null && CurrCtrl.Equals(Ctrl_D_Price))
                {
                    #region 单价
                    ComBox_CtrlIndex = Convert.ToInt32(Btn_Scan.Tag);
                    Bind_SelectClick(this, CurrCtrl, new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(Price_ItemSelected));
                    return;
                    #endregion
                }
                if (Ctrl_D_BatchNo != null && CurrCtrl.Equals(Ctrl_D_BatchNo))
                {
                    #region 批号
                    ComBox_CtrlIndex = Convert.ToInt32(Btn_Scan.Tag);
                    Bind_SelectClick(this, CurrCtrl, new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(BatchNo_ItemSelected));
                    return;
                    #endregion

                }

                #endregion

                #region 判断是否存在SQL语句事件标识
                // Config validation runs only in debug state and skips combo and textbox control
                // types, comparing case-insensitively. A missing field throws a message that names
                // ColList and ControlID.
                if (Global_Variables.IsDebugState)
                {
                    try
                    {
                        if (CurrCtrl.CtrlType.ToLower() != Global_Variables.DefaultConfig_Class.ComBox_TextType.ToLower() &&
                            CurrCtrl.CtrlType.ToLower() != Global_Variables.DefaultConfig_Class.TextBox_TextType.ToLower())
                        {
                            String Sql =CurrCtrl.Ctrl_DataRow["Sql"].ToString();
                            String FilerList=CurrCtrl.Ctrl_DataRow["FilerList"].ToString();
                            String IsShowCols=CurrCtrl.Ctrl_DataRow["IsShowCols"].ToString();
                            String ColList=CurrCtrl.Ctrl_DataRow["ColList"].ToString();
                            String ControlID=CurrCtrl.Ctrl_DataRow["ControlID"].ToString();
                            if (String.IsNullOrWhiteSpace(CurrCtrl.Ctrl_DataRow["CalculateRate"].ToString()))
                            { 
                                throw new Exception("控件：" + ColList + "对应返回值：" + Environment.NewLine +
                                                    "--" + ControlID + "对应返回值：" + Environment.NewLine +
                                                    "未配置:CalculateRate Int定义公式所影响的控件" + Environment.NewLine +
                                                    "请仔细检查配置文件!");
                            }
                            if (String.IsNullOrWhiteSpace(Sql))
                            { 
                                throw new Exception("控件：" + ColList + "对应返回值：" + Environment.NewLine +
                                                    "--" + ControlID + "对应返回值：" + Environment.NewLine +
                                                    "未配置:Sql String查询语句Title:来自么列" + Environment.NewLine +
                                                    "请仔细检查配置文件!");
                            }
                            if (String.IsNullOrWhiteSpace(FilerList))
                            { 
                                throw new Exception("控件：" + ColList + "对应返回值：" + Environment.NewLine +
                                                    "--" + ControlID + "对应返回值：" + Environment.NewLine +
                                                    "未配置:FilerList String过滤字段 Title:过滤条件" + Environment.NewLine +
                                                    "请仔细检查配置文件!");
                            }
                            if (String.IsNullOrWhiteSpace(IsShowCols))
                            { 
                                throw new Exception("控件：" + ColList + "对应返回值：" + Environment.NewLine +
                                                    "--" + ControlID + "对应返回值：" + Environment.NewLine +
                                                    "未配置:IsShowCols String显示的字段以逗号分割，字段要带别名 Title:显示项" + Environment.NewLine +
                                                    "请仔细检查配置文件!");
                            }
                            // IsShowCols must hold exactly two comma-separated entries. For
                            // example, "a,b" passes, while "a" or "a,b,c" throws.
                            if (IsShowCols.Split(',').Length != 2)
                            {
                                throw new Exception("控件：" + ColList + "对应返回值：" + Environment.NewLine +
                                                  "--" + ControlID + "对应返回值：" + Environment.NewLine +
                                                  "配置返回项，必须返回两列：其中一列是返回值列，另一列是显示到选择框窗体列" + Environment.NewLine +
                                                  "请仔细检查配置文件!" + Environment.NewLine +
                                                  "配置项如下：" + IsShowCols + "对应返回值：");
                            }
                        }


                    }
                    catch (Exception catchErr)
                    {
                        // Rethrows with the same message, so the outer catch shows it in the error
                        // dialog.
                        throw new Exception(catchErr.Message, catchErr);
                    }
                }

                #endregion

                #region 初始化变量数据
                    List<String> ShowColumnList = new List<String>();
                    // The list of display columns is derived from the control's Sql by
                    // FunctionSet.Get_ShowColumnList.
                    ShowColumnList = FunctionSet.Get_ShowColumnList(this, CurrCtrl.Ctrl_DataRow["Sql"].ToString(), false);
                    Global_Variables.Struct_SelectData.FilerList =CurrCtrl.Ctrl_DataRow["FilerList"].ToString();
                    Global_Variables.Struct_SelectData.SqlString = CurrCtrl.Ctrl_DataRow["Sql"].ToString();
                    // The SQL is passed through Bill_Select_Before_Judge, and its return value
                    // replaces the raw Sql stored one line above.
                    Global_Variables.Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, Global_Variables.Struct_SelectData.SqlString, true, SelectRow);
                    #region 判断是否有WHERE
                    // The WHERE check runs on the final SQL, after the hook may have rewritten it.
                    Global_Variables.Struct_SelectData.IsSqlStringWhere = Global_Variables.Struct_SelectData.CheckWhere(Global_Variables.Struct_SelectData.SqlString);
                    #endregion
                    Global_Variables.Struct_SelectData.ShowColumnList = ShowColumnList;
                // Disposes the table behind the previous selection's row and ignores any failure.
                // Select_DataRow itself is not cleared here.
                if (Global_Variables.Struct_SelectData.Select_DataRow!=null)
                {
                    try { Global_Variables.Struct_SelectData.Select_DataRow.Table.Dispose(); }
                    catch { }
                }
                    // Both flags are reset before the optional columns are read, so a missing
                    // column leaves them false.
                    Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                    Global_Variables.Struct_SelectData.IsSelect = false;
                    #region 显示类型
                    Global_Variables.Struct_SelectData.ShowColumnList2 = "";
                    // If the IsShowCols column is missing, ShowColumnList2 stays empty.
                    try
                    {
                        Global_Variables.Struct_SelectData.ShowColumnList2 = CurrCtrl.Ctrl_DataRow["IsShowCols"].ToString();
                    }
                    catch { }
                    #endregion
                    #region 是否多选
                    // If IsMultiSelect is missing or cannot be converted to a Boolean, the
                    // checkbox stays off.
                    try
                    {
                        Global_Variables.Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(CurrCtrl.Ctrl_DataRow["IsMultiSelect"]);
                    }
                    catch { }
                    #endregion
                #endregion
                // The hook receives IsSelectFrm and intent by ref, so it can supply its own Intent
                // or turn off the default picker.
                Boolean IsSelectFrm = true;
                Intent intent = null;
                if (Bill_Check_Event != null)
                {
                    Bill_Check_Event.IsShowSelectFrm(this, ref CurrCtrl, ref intent, ref IsSelectFrm);
                }
                Bundle bundle = new Bundle();
                // Passes the raw signed Tag rather than the resolved list index, so header and
                // detail stay distinguishable when the result comes back.
                bundle.PutInt("CtrlIndex", Convert.ToInt16(Btn_Scan.Tag));//Index
                // Trims ColList and removes "AS" and "As" from it. For example, "Name As 名称"
                // becomes "Name  名称".
                bundle.PutString("CdName", CurrCtrl.Ctrl_DataRow["ColList"].ToString().Trim().Replace("AS", "").Replace("As", ""));//传递返回参数
                bundle.PutString("SearchString", "");//传递搜索条件
                #region 传留域

                // IsScan is optional; if the column is missing, the key is simply not added.
                try
                {
                    bundle.PutString("IsScan", CurrCtrl.Ctrl_DataRow["IsScan"].ToString().Trim());
                }
                catch { }
                #endregion
                #region 条形码关联
                // If ControlID is missing, "ScanJoin" has already been added, but ControlID and
                // Bill_XMLID are left out.
                try
                {
                    bundle.PutBoolean("ScanJoin", IsEditable); 

                    bundle.PutString("ControlID", CurrCtrl.Ctrl_DataRow["ControlID"].ToString());
                    bundle.PutString("Bill_XMLID", Bill_XMLID);
                }
                catch { }
                #endregion
                // The single & evaluates both operands. The goods name control opens the image
                // picker only while IsSelectFrm is still true.
                if ( ((CurrCtrl.Equals(Ctrl_D_GoodsName)) &  IsSelectFrm))
                {
                    #region 条码扫描，包含物料图片
                    // Replaces any Intent the hook supplied.
                    intent = new Intent(this, typeof(Select_Image_Activity));
                    #region 图片地址
                    String ImageColumn = "";
                    String GoodsCode_ColName = "";
                    String GoodsName_ColName = "";
                    Boolean msy = false;
                    try
                    {
                        String[] ImageColList;
                        // Entries may be separated by '&', ',' or '|', and each entry has the form
                        // "expr/alias". When ShowColumnList2 is empty, the row's IsShowCols is
                        // used instead.
                        String ShowCols = Global_Variables.Struct_SelectData.ShowColumnList2;
                        if (ShowCols == "")
                            ShowCols = CurrCtrl.Ctrl_DataRow["IsShowCols"].ToString().Replace('&', '|').Replace(',', '|');

                        ShowCols = ShowCols.Replace('&', '|').Replace(',', '|');
                        ImageColList = ShowCols.Split('|');
                        foreach (String ColName in ImageColList)
                        {

                            String[] Col_Tmp = ColName.Split('/');
                            // Keeps the entries whose alias, compared case-insensitively, differs
                            // from the second field of ColList. For example, with ColList
                            // "a.Code,Code" and ShowCols "a.Code/Code,a.Name/Name", the result is
                            // "a.Name As Name". An entry without '/' leaves the loop through the
                            // empty catch, keeping the text built so far.
                            if (Col_Tmp[1].ToUpper() != CurrCtrl.Ctrl_DataRow["ColList"].ToString().Split(',')[1].ToUpper())
                            {
                                if (GoodsName_ColName == "")
                                {
                                    GoodsName_ColName = Col_Tmp[0] + " As " + Col_Tmp[1];
                                }
                                else
                                {
                                    GoodsName_ColName = GoodsName_ColName + "," + Col_Tmp[0] + " As " + Col_Tmp[1];
                                }
                            }

                        }
                    }
                    catch
                    { }
                    try
                    {
                        // The hook can overwrite the image column, the code and name column lists,
                        // and the same-name flag by ref. If it throws, the values computed above
                        // stay.
                        User_ChangeClass.SelectGoods_Image_Format(this, BillName,ref msy, ref ImageColumn, ref GoodsCode_ColName, ref GoodsName_ColName, false);
                    }
                    catch { }
                    // The "ImageField" key carries BillName rather than a column name.
                    bundle.PutString("ImageField", BillName);//图片字段
                   
                    bundle.PutString("ShowColumn", ImageColumn);//显示Grid字段
                    bundle.PutString("ShowColumn2", GoodsCode_ColName);//显示Grid字段
                    bundle.PutString("ShowColumn3", GoodsName_ColName);//显示Grid字段
                    bundle.PutBoolean("GoodsSameName", msy);//
                    #endregion
                    #region 传递折算信息

                    // Passes the unit conversion column and unit fields to the image picker.
                    bundle.PutString("URateColumnName", URate_ColumnName);
                    bundle.PutString("URateUnitID", URate_UnitID);
                    bundle.PutString("URateUnitName", URate_UnitName);
                    #endregion
                    #endregion
                }
                else
                {
                    // Other controls open Select_Activity when IsSelectFrm is true. Otherwise the
                    // hook's Intent is used, and Select_Activity is the fallback when the hook
                    // gave none.
                    if (IsSelectFrm)
                        intent = new Intent(this, typeof(Select_Activity));

                    if (intent == null)
                    {
                        intent = new Intent(this, typeof(Select_Activity));
                    }

                }
                // The same bundle is attached to whichever Intent was chosen, and the result
                // returns with request code 0.
                intent.PutExtras(bundle);
                StartActivityForResult(intent, 0);
            }
            catch (Exception catchErr)
            {
                // Any exception, including the debug configuration errors, is shown as a "选择按钮异常"
                // error tagged with the bill name.
                FunctionSet.MessgeError(this, catchErr,"", "选择按钮异常", "单据：" + BillName, true);
            }
        }
        #endregion

        #region Bind_SelectClick   绑定选择框值
        /// <summary>
        /// Shows CurrCtrl.ComBox_Items in a dialog titled from ColList, with the "AS" and "As" text
        /// removed. Item clicks go to the given handler.
        /// </summary>
        public void Bind_SelectClick(Context context, CtrlMessage CurrCtrl, EventHandler<Android.Widget.AdapterView.ItemClickEventArgs> Event)
        {
            // CommonVariable.System_IsDialogState acts as a toggle. A call while it is set only
            // clears it and returns, so a second tap does not open another dialog.
            if (CommonVariable.System_IsDialogState) { CommonVariable.System_IsDialogState = false; return; }
            CommonVariable.System_IsDialogState = true;
            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList.SetTitle("请选择" + CurrCtrl.Ctrl_DataRow["ColList"].ToString().Trim().Replace("AS", "").Replace("As", "") + "");//setTitle 标题
            ShowList.SetListView_CheckBox(CurrCtrl.ComBox_Items, Event, true, true, false);
            // Cancel clears the flag so the next tap can open the dialog again.
            ShowList.SetButton1("取消", delegate(object sender, EventArgs e)
            {
                CommonVariable.System_IsDialogState = false;
            });
            // The "恢复原状" button appears only for controls that are not read-only, and its handler
            // does nothing here.
            if (!CurrCtrl.IsReadOnly)
            {
                ShowList.SetButton2("恢复原状", (sender, e) =>
                {
                });
            }
            ShowList.Show();
        }

        #endregion
    }
}
