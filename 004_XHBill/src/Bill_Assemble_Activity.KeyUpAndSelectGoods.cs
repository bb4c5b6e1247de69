/*
 * Handles Enter on a bill-entry screen's text boxes. A lookup box builds a filter clause from its
 * control's configuration row and opens Select_Activity for a result. A quantity box may add the
 * current goods row. Any other box is matched to its control entry and passed to an overridable
 * hook. A barcode box is checked and then starts a background goods lookup. Selector settings
 * travel both in the shared Struct_SelectData and in the Intent bundle, and background lookups
 * show a progress dialog tied to the shared IsThreadGO flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.Threading.Tasks;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Database.Sqlite;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Views.Animations;
using Android.Provider;
using Android.Runtime;
using Android.Graphics;
using Android.Net;
using Android.Net.Wifi;
using Android.Media;
using Android.Content.PM;
using Java.Text;
using Java.Sql;
using Java.Util;
using Java.IO;
using Android.Bluetooth;
using Java.Math;
using Java.Nio;
using Java.Nio.Channels;
using Android.Hardware;
using Android.Hardware.Usb;
using Android.Locations;
using Android.Text;
using Android.Util;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;


namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /* ==============================================================================
        * 功能描述：单据管理
        * ==============================================================================*/

        #region 基本控件事件

        //打开选择窗体
        public Boolean SelectText_KeyUpEvent(Android.Views.View v, Android.Views.KeyEvent e)
        {
            try
            {
                // A null KeyEvent counts as Enter, so code can call this handler directly to force
                // the action; any other key returns false and leaves default handling alone.
                if ((e == null ? Android.Views.Keycode.Enter : e.KeyCode) == Android.Views.Keycode.Enter)
                {
                    bool IsM = false;
                    BarCodeReturnValue = null;  //清空数据
                    EditText v1 = (EditText)v;
                    // The tag encodes which list the control is in: zero or more is an index into
                    // M_CtrlList, a negative value is a detail control stored as -(100+index).
                    // Convert.ToInt16 throws outside short range, which the outer catch reports.
                    int Ctrl_CtrlIndex = Convert.ToInt16(v1.Tag);
                    ComBox_CtrlIndex = Ctrl_CtrlIndex;  //记录当前焦点控件序号

                    //判断控件类型
                    CtrlMessage Select_CtrlStruct;  //确定所使用的控件（判断使用主表还是明细表控件）
                    if (Ctrl_CtrlIndex >= 0)
                    {
                        IsM = true;
                        Select_CtrlStruct = M_CtrlList[Ctrl_CtrlIndex];
                    }
                    else 
                    {
                        // Example: tag -103 gives Abs = 103, minus 100 = 3, so D_CtrlList[3] is
                        // used.
                        Ctrl_CtrlIndex = Math.Abs(Ctrl_CtrlIndex) - 100;
                        Select_CtrlStruct = D_CtrlList[Ctrl_CtrlIndex];
                    }
                    // An empty box skips the selector, yet still falls through to return true, so
                    // the key is consumed.
                    if (v1.Text.Trim() != "")
                    {
                        //正常弹出选择窗体
                        InputMethodManager immLast = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                        immLast.HideSoftInputFromWindow(v1.WindowToken, 0);
                        immLast.Dispose();

                        //写入过滤条件
                        String OtherFiler = Select_CtrlStruct.Ctrl_DataRow["记录帮助码"].ToString().Split(',')[1].ToString();
                        String Grid_ShowColumnName = Select_CtrlStruct.Ctrl_DataRow["选择窗口附加过滤条件"].ToString();
                        string[] Filer_Grid_ShowColumnName = Grid_ShowColumnName.Split(',');
                        String Filer_ID = "";
                        // Outside PDA mode every LIKE term built below has " where 1=1 " appended;
                        // in PDA mode nothing is appended.
                        String sql = " where 1=1 ";
                        if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)    //PDA模式
                        {
                            sql = "";
                        }
                        // Index 0 of the extra-filter list builds the opening term (PDA mode: an
                        // and-LIKE clause; otherwise whatever HelpCode_FindStr returns), and each
                        // later non-empty entry appends an or-LIKE term on the typed text.
                        if (Convert.ToBoolean(Select_CtrlStruct.Ctrl_DataRow["是否按帮助码查询"]) && Grid_ShowColumnName != "") //帮助码  
                        {
                            for (int j = 0; j < Filer_Grid_ShowColumnName.Length; j++)
                            {
                                if (Filer_Grid_ShowColumnName[j] != "")
                                {
                                    if (j == 0)
                                    {
                                        if (FentaRix.Global_Variables.CommonVariable.System_IsPDA) //PDA模式
                                        {
                                            // Single quotes in the typed text are doubled so it
                                            // stays inside the SQL string literal; the same is
                                            // done for every LIKE term below.
                                            Filer_ID = " and 【" + Filer_Grid_ShowColumnName[j] + "】 LIKE '%" + v1.Text.Trim().Replace("'", "''") + "%' ";
                                        }
                                        else 
                                        {
                                            Filer_ID = FentaRix.Global_Variables.FunctionSet.HelpCode_FindStr(Filer_Grid_ShowColumnName[j], v1.Text.Trim());
                                        }
                                    }
                                    else
                                    {
                                        Filer_ID = Filer_ID + " or 【" + Filer_Grid_ShowColumnName[j] + "】" + " LIKE '%" + v1.Text.Trim().Replace("'", "''") + "%'" + sql; ;
                                    }
                                }

                            }
                        }
                        // Full-match mode adds OtherFiler as a column to search: alone as an
                        // and-clause if no filter exists yet, otherwise the existing filter and
                        // the new term are wrapped in parentheses as alternatives.
                        if (Convert.ToBoolean(Select_CtrlStruct.Ctrl_DataRow["是否要全匹配查询"]))  //全匹配查询
                        {
                            if (Filer_ID == "")
                            {
                                Filer_ID = " and 【" + OtherFiler + "】 LIKE '%" + v1.Text.Trim().Replace("'", "''") + "%'" + sql;
                            }
                            else
                            {
                                Filer_ID = " ((" + Filer_ID + " ) or 【" + OtherFiler + "】 LIKE '%" + v1.Text.Trim().Replace("'", "''") + "%'" + sql + " )";
                            }

                        }
                        // Read-only controls return false only after the filter is built, so the
                        // selector is not opened and the key is not consumed.
                        if (Select_CtrlStruct.IsReadOnly)   //控件是否只读 true：只读
                        {
                            return false;
                        }
                        Intent intent = new Intent(this, typeof(Select_Activity));
                        Bundle bundle = new Bundle();
                        // The raw tag is passed, not the adjusted index, so the result handler can
                        // decode main or detail the same way as above.
                        bundle.PutInt("CtrlTag", Convert.ToInt16(v1.Tag));

                        //写入可以选择显示的列名列表
                        List<string> ShowColumnList = new List<string>();
                        ShowColumnList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, Select_CtrlStruct.Ctrl_DataRow["选择窗口显示的中文列名"].ToString(), false);
                        Struct_SelectData.FilerList = Select_CtrlStruct.Ctrl_DataRow["指定帮助显示的列名"].ToString();
                        Struct_SelectData.SqlString = Select_CtrlStruct.Ctrl_DataRow["SQL"].ToString();
                        // The first assignment is overwritten: the final SQL comes from
                        // Bill_Select_Before_Judge, which gets the raw SQL and the control lists
                        // by ref and may change them.
                        Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Select_CtrlStruct, Select_CtrlStruct.Ctrl_DataRow["SQL"].ToString(),false, SelectRow);
                        Struct_SelectData.OtherFiler = Filer_ID;
                        // Computed on the SQL after the hook above, so it reflects the final
                        // statement.
                        Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
                        Struct_SelectData.ShowColumnList = ShowColumnList;
                        Struct_SelectData.ShowColumnList2 = "";
                        // Optional column: if it is absent the exception is swallowed and
                        // ShowColumnList2 stays "".
                        try
                        {
                            Struct_SelectData.ShowColumnList2 = Select_CtrlStruct.Ctrl_DataRow["选择窗口显示的其他英文列名"].ToString();
                        }
                        catch
                        {
                        }

                        //释放选择返回值（DataRow）的资源
                        if (Struct_SelectData.Select_DataRow != null)
                        {
                            // Disposes the table behind the previous selection's DataRow before a
                            // new selection starts; any failure is ignored.
                            try
                            {
                                Struct_SelectData.Select_DataRow.Table.Dispose();
                            }
                            catch
                            {
                            }
                        }

                        // Defaults to false, and stays false if the column is missing or its value
                        // is not convertible.
                        Struct_SelectData.IsShowCheckBox = false;
                        try
                        {
                            Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(Select_CtrlStruct.Ctrl_DataRow["是否开启多次选择模式"]);
                        }
                        catch
                        {
                        }
                        // Reset here so the code handling the selector's result can tell whether
                        // this launch produced a valid row.
                        Struct_SelectData.IsSelect = false;//初始状态为没有选择有效返回值
                        // Square brackets are stripped from the table name before it is passed on.
                        bundle.PutString("TableName", Select_CtrlStruct.Ctrl_DataRow["选择表名"].ToString().Trim().Replace("[", "").Replace("]", ""));
                        bundle.PutString("FiledValue", ((EditText)Select_CtrlStruct.CtrlName).Text);
                        bundle.PutBoolean("IsBill", true);
                        try
                        {
                            bundle.PutString("OrderBy", Select_CtrlStruct.Ctrl_DataRow["排序字段"].ToString().Trim());
                        }
                        catch
                        {
                        }
                        // These three puts share one try: if the field-name column is missing, IsM
                        // is already in the bundle but Bill_XMLID is skipped.
                        try
                        {
                            bundle.PutBoolean("IsM", IsM);
                            bundle.PutString("FieldName", Select_CtrlStruct.Ctrl_DataRow["字段名"].ToString());
                            bundle.PutString("Bill_XMLID", Bill_XMLID);
                        }
                        catch
                        {
                        }
                        intent.PutExtras(bundle);
                        // All selector launches from this handler use request code 0.
                        StartActivityForResult(intent, 0);
                    }

                    // True consumes Enter whether or not the selector was opened.
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any failure while preparing the selector is reported with the bill name and the
                // key is left unconsumed.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "","", BillName + " --打开选择器失败.", true);
                return false;
            }
        }

        //输入数量后按回车键 点击添加或者转换
        public Boolean GoodsNumber_KeyUpEvent(Android.Views.View v, Android.Views.KeyEvent e)
        {
            try
            {
                if ((e == null ? Android.Views.Keycode.Enter : e.KeyCode) == Android.Views.Keycode.Enter)
                {
                    // Adds only when no row change is in progress and this bill's stored login
                    // setting equals "点击添加"; AddGoodsList gets null, -1 and true.
                    if (IsChangeGoodsRowIng == false && FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "输入数量后按回车事件", "").ToString() == "点击添加")
                    {
                        AddGoodsList(this, null, -1, true);
                    }
                    // Enter is consumed even when no row is added; an exception falls through to
                    // return false.
                    return true;    //截断点击事件
                }
            }
            catch
            {
            }
            return false;
        }

        //关联下一文本框
        private Boolean EditText_KeyUpEvent(Android.Views.View v, Android.Views.KeyEvent e)
        {
            try
            {
                if ((e == null ? Android.Views.Keycode.Enter : e.KeyCode) == Android.Views.Keycode.Enter)
                {
                    bool IsM = false;
                    CtrlMessage Ctrl_CurrentStruct = null;  //当前控件
                    //获取控件
                    foreach (CtrlMessage M_Ctrl in M_CtrlList)
                    {
                        // Matching is by view reference against each entry's CtrlName; the main
                        // list is searched first and the detail list only when no main entry
                        // matched.
                        if (M_Ctrl.CtrlName == v)
                        {
                            Ctrl_CurrentStruct = M_Ctrl;
                            IsM = true;
                            break;
                        }
                    }
                    if (!IsM)
                    {
                        foreach (CtrlMessage D_Ctrl in D_CtrlList)
                        {
                            if (D_Ctrl.CtrlName == v)
                            {
                                Ctrl_CurrentStruct = D_Ctrl;
                                IsM = false;
                                break;
                            }
                        }
                    }
                    // With no match, a null control and IsM false are passed; the base hook
                    // returns false, so Enter is not consumed unless a subclass overrides it.
                    return EditText_EnterEvent(this,v, e,Ctrl_CurrentStruct, IsM);

                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 文本编辑框Enter事件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="v"></param>
        /// <param name="e"></param>
        /// <param name="CurrentCtrl"></param>
        /// <param name="IsM"></param>
        /// <returns></returns>
        public virtual bool EditText_EnterEvent(Android.Content.Context context, Android.Views.View v, Android.Views.KeyEvent e, CtrlMessage CurrentCtrl, bool IsM)
        {

            // Base behaviour does nothing and leaves the key unhandled; subclasses override this
            // to act on Enter.
            return false;
        }
        #endregion

        #region 数据处理事件

        /// <summary>
        /// 扫描条码后自动查找商品信息
        /// </summary>
        /// <param name="context"></param>
        public void Select_BarCode(Android.Content.Context context)
        {
            try
            {
                // Fast barcode mode skips the dialog and leaves IsThreadGO as it was.
                if (!Is_FastBarcode)
                {
                    //弹出进度条对话框
                    UShowDialog = new User_ProgressBarDialog(context, FentaRix.Resource.Style.MyDialog);
                    IsThreadGO = true;
                    UShowDialog.SetTitle("提示");
                    UShowDialog.SetMessage("正在读取中,请稍候...");
                    // The cancel button dismisses the dialog and clears IsThreadGO, the shared
                    // flag set to true just above.
                    UShowDialog.SetButton("取消软件运行", (s, ev) =>
                    {
                        UShowDialog.Dismiss();//进度条消失
                        IsThreadGO = false;
                    });
                    UShowDialog.SetCancelable(false);
                    UShowDialog.Show();
                }
                // Selecting the text lets the next scan replace the old barcode instead of
                // appending to it.
                EText_Barcode.SelectAll();
                // Goods_SelectBarCode_Func(context) runs here on the calling thread and returns
                // the delegate the task executes; the task is not awaited, so its exceptions are
                // not caught by this try.
                Task.Factory.StartNew<string>(Goods_SelectBarCode_Func(context));    //开启线程
            }
            catch
            {
            }
        }

        /// <summary>
        /// 根据商品ID找到相对应的行
        /// </summary>
        /// <param name="context"></param>
        /// <param name="GoodsID"></param>
        /// <param name="Select_GoodsNumber"></param>
        /// <param name="GoodsName"></param>
        public void Select_GoodsID(Android.Content.Context context, string GoodsID = "", string GoodsName = "", string Select_GoodsNumber = "1", DataRow Bill_Select_DataRow = null)
        {
            try
            {
                // Both checks guard against a null Ctrl_D_GoodsName; empty arguments leave the
                // control's current ID and text unchanged.
                if (GoodsID != "" && Ctrl_D_GoodsName != null)
                {
                    Ctrl_D_GoodsName.ReturnID = GoodsID;
                }
                if (GoodsName != "" && Ctrl_D_GoodsName != null)
                {
                    Ctrl_D_GoodsName.ShowText = GoodsName;
                }

                //弹出进度条对话框
                UShowDialog = new User_ProgressBarDialog(context, FentaRix.Resource.Style.MyDialog);
                IsThreadGO = true;
                UShowDialog.SetTitle("提示");
                UShowDialog.SetMessage("正在读取中,请稍候...");
                UShowDialog.SetButton("取消软件运行", (s, ev) =>
                {

                    UShowDialog.Dismiss();//进度条消失
                    IsThreadGO = false;
                });
                UShowDialog.SetCancelable(false);
                UShowDialog.Show();

                // The quantity is a string that defaults to "1"; it and the optional DataRow go to
                // Goods_SelectRow_Func, whose delegate the task runs.
                Task.Factory.StartNew<string>(Goods_SelectRow_Func(context, Select_GoodsNumber, Bill_Select_DataRow));    //开启线程
            }
            catch
            {
            }
        }

        //扫描条码后按回车键查找商品
        public Boolean BarCode_KeyUpEvent(Android.Views.View v, Android.Views.KeyEvent e)
        {
            try
            {
                if ((e == null ? Android.Views.Keycode.Enter : e.KeyCode) == Android.Views.Keycode.Enter)
                {
                    // Scanning is refused until a bill number exists, but only when the
                    // bill-number control is present.
                    if (Ctrl_Bill_Number != null && Ctrl_Bill_Number.ShowText == "")
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, (Exception)null, "请先生成单号", "", "", true);
                        EText_Barcode.SetSelectAllOnFocus(true);
                        return true;
                    }
                    // Clears the previous scan's result, selected row and detail control values
                    // and UI before a new lookup.
                    BarCodeReturnValue = null;  //清空数据
                    SelectRow = null;
                    Clear_D_CtrlListText_Value(false, 1);
                    Clear_D_CtrlListText_UI(false, 1);
                    if (EText_Barcode.Text.Trim() != "")
                    {
                        Scan_BarCode = EText_Barcode.Text.Trim();
                        //条码是否唯一
                        if (User_Privilege.IsBarCodeOnly && Add_BarCodeList.Contains(Scan_BarCode))
                        {
                            FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, "条码重复");
                            FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, (Exception)null, "该条码已经录入", "", "", true);
                            EText_Barcode.SetSelectAllOnFocus(true);
                            return true;
                        }
                        InputMethodManager immLast = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                        immLast.HideSoftInputFromWindow(EText_Barcode.WindowToken, 0);
                        immLast.Dispose();
                        // With a User_Change hook, the lookup runs only if Select_BarCode_Before
                        // returns true; a refusal with an empty ErrorMessage shows nothing.
                        if (User_Change != null)
                        {
                            string ErrorMessage = "";
                            // The hook receives the untrimmed box text, while Scan_BarCode holds
                            // the trimmed value.
                            if (User_Change.Select_BarCode_Before(this, true, EText_Barcode.Text, ref ErrorMessage))
                            {
                                Select_BarCode(this);
                            }
                            else if (ErrorMessage != "")
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, (Exception)null, ErrorMessage, "", "", true);
                            }
                        }
                        else
                        {
                            Select_BarCode(this);
                        }
                    }
                    // Enter is consumed even when the box is empty or the hook refused the lookup.
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // BillName is null-coalesced so the error message can still be built.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "扫描条码出错", BillName ?? "", true);
                return false;
            }
        }
        #endregion
    }
}
