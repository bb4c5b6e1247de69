/*
 * Routes the activity's left-side menu buttons to their screens, and runs the save-and-check
 * command for the current bill. Left_Btn_Click reads the clicked button's trimmed text and its
 * Tag, which holds a kind code and a platform code separated by a comma. It first stops on a
 * judged bill or a bill built for the other platform. Kind 0 then goes through Get_MenuText to a
 * fixed set of built-in screens, kind 1 to a user-defined bill entry and kind 2 to a report. For
 * most built-in screens Global_Variables.IMain gets the first chance to navigate, and a local
 * Intent is started when IMain is null or returns false. CheckAndSaveBill runs its checks and the
 * overridable SaveBeforeCheckControl hook, writes control values into the tables, and then passes
 * the bill to Save_Bill_Before_Judge with ConfirmBillCheck and ClearEntryAfterSave as callbacks.
 */
using System;
using System.Linq;
using System.Data;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;

using FentaRix;
using static FentaRix.Global_Variables;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// 左侧按钮点击事件,根据按钮标记打开对应的功能界面
        /// </summary>
        /// <param name="sender">触发该事件的对象</param>
        /// <param name="e">事件参数</param>
        protected void Left_Btn_Click(object sender, EventArgs e)
        {
            // Any exception in the handler lands in the empty catch at the end, and the click then
            // ends with no message. This covers a bad Tag, a failed cast and a missing report row.
            try
            {
                // The handler must only be attached to Button instances, because the direct cast
                // throws for any other sender.
                Button left_Button = (Button)sender;
                // The bill is looked up by the trimmed button text. A null row means no bill
                // record matched, and the judged check below is skipped.
                DataRow M_Row = FunctionSet.Open_Bill(left_Button.Text.Trim());
                // The null test short-circuits before the column is indexed. The value is compared
                // after ToString, so a DBNull in IsJudge also becomes "" and blocks opening.
                if ((M_Row != null) && (M_Row["IsJudge"].ToString() == ""))
                {
                    Toast.MakeText(this, "不能打开,该单据已经判单!", ToastLength.Short).Show();
                    return;
                }
                // The Tag must have the form "kind,platform". For example, "0,1" gives tag "0" and
                // langID "1". A Tag with no comma makes index [1] throw, and the outer catch
                // swallows it.
                string left_tag = left_Button.Tag.ToString();
                string tag = ((Java.Lang.Object)left_tag.Split(',')[0]).ToString();
                string langID = ((Java.Lang.Object)left_tag.Split(',')[1]).ToString();
                // The platform is only checked when the button's code differs from
                // CommonVariable.MeId. Any mismatching code other than "0" on a PDA, or "1"
                // elsewhere, still passes.
                if (langID != CommonVariable.MeId)
                {
                    // On a PDA only code "0" is refused. For example, MeId "1" with Tag "x,0"
                    // shows the PC-bill message and returns.
                    if (CommonVariable.System_IsPDA)
                    {
                        if (langID == "0")
                        {
                            Toast.MakeText(this, "不能打开PC版的单据!", ToastLength.Short).Show();
                            return;
                        }
                    }
                    else
                    {
                        // When not on a PDA only code "1" is refused, which mirrors the branch
                        // above.
                        if (langID == "1")
                        {
                            Toast.MakeText(this, "不能打开PDA版的单据!", ToastLength.Short).Show();
                            return;
                        }
                    }
                }
                // Kind "0" is a built-in function. Get_MenuText folds the alternate button labels
                // into one case label, so each screen needs only one case.
                if (tag == "0")
                {
                    switch (Get_MenuText(left_Button.Text.Trim()))
                    {
                        // A loss bill is only offered direct judging when its detail table has no
                        // rows.
                        case "报损单": //报损单
                            try
                            {
                                if (D_DataTable.Rows.Count == 0) //如果明细表为空则弹出是否要直接判单的窗体
                                {
                                    // The dialog title joins two stored strings around BillName.
                                    // The two buttons are handled by Button1_ClickEvent and
                                    // Button2_ClickEvent on this class.
                                    FentaRix.User_Dialog user_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                                    user_Dialog.SetTitle(ResourceStrings.ReadStoredString(4546) + BillName + ResourceStrings.ReadStoredString(4552));
                                    user_Dialog.SetMessage("当前单据的明细表中未获取到任何信息,您确定进行直接判单吗?");
                                    user_Dialog.SetButton1("确实要判单", Button1_ClickEvent); //为这个Dialog的Button1添加事件
                                    user_Dialog.SetButton2("我手滑了", Button2_ClickEvent); //为这个Dialog的Button2添加事件
                                    user_Dialog.Show(); //显示这个Dialog
                                }
                                else
                                {
                                    // When the detail table has rows, only the not-implemented
                                    // message is shown.
                                    FunctionSet.MessgeError(this, null, "暂时未实现此功能", "", "", true);
                                }
                            }
                            catch { }
                            break;
                        case "针对商品标签": //针对商品标签
                            try
                            {
                                // This screen has no local fallback. With a null IMain the click
                                // does nothing, and the result of GoTo_GoodsMessage is ignored.
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle b = new Bundle();
                                    Global_Variables.IMain.GoTo_GoodsMessage(this, b);
                                }
                            }
                            catch { }
                            break;
                        case "商品标签打印": //标签打印
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    // This is the shared pattern: IMain receives the bundle, and
                                    // only a false return means it did not navigate. PrintFrm is
                                    // then started here with that same bundle as extras.
                                    if (!Global_Variables.IMain.GoTo_PrintFrm(this, bundle))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.PrintFrm));
                                        intent.PutExtras(bundle);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    // With no IMain, the local screen always opens with an empty
                                    // bundle.
                                    Bundle b = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.PrintFrm));
                                    intent.PutExtras(b);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "打印格式": //打印格式
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle PrintBundle = new Bundle();
                                    // The pattern is the same as for printing: a false return from
                                    // GoTo_PrintFormat falls back to starting PrintFormat locally.
                                    if (!Global_Variables.IMain.GoTo_PrintFormat(this, PrintBundle))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.PrintFormat));
                                        intent.PutExtras(PrintBundle);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle b = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.PrintFormat));
                                    intent.PutExtras(b);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "基础设置": //基础设置
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Default_Bundle = new Bundle();
                                    // A false return from GoTo_DefaultFrm falls back to starting
                                    // DefaultFrm locally with the same bundle.
                                    if (!Global_Variables.IMain.GoTo_DefaultFrm(this, Default_Bundle))
                                    {
                                        Intent intent = new Intent(this, typeof(XH_Bill.DefaultFrm));
                                        intent.PutExtras(Default_Bundle);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle b = new Bundle();
                                    Intent intent = new Intent(this, typeof(XH_Bill.DefaultFrm));
                                    intent.PutExtras(b);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "出库标签码下载": //标签下载
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle b = new Bundle();

                                    // The DataDownload_BillName key is set before IMain is asked.
                                    b.PutString("DataDownload_BillName", "标签码下载");
                                    if (!Global_Variables.IMain.GoTo_Data_Down(this, b))
                                    {
                                        // The fallback builds a new bundle with the same
                                        // DataDownload_BillName value, so DataDown receives that
                                        // key on every path.
                                        Bundle bundle = new Bundle();
                                        bundle.PutString("DataDownload_BillName", "标签码下载");

                                        Intent intent = new Intent(this, typeof(XH_Bill.DataDown));
                                        intent.PutExtras(bundle);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle b = new Bundle();
                                    b.PutString("DataDownload_BillName", "标签码下载");
                                    Intent intent = new Intent(this, typeof(XH_Bill.DataDown));
                                    intent.PutExtras(b);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        // This case is also reached through the first label group in Get_MenuText.
                        // It opens OpenImage_Activity.
                        case "已经上传单据中心": //单据中心
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Bill_UpLoad_Bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_OpenImage(this, Bill_UpLoad_Bundle))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.OpenImage_Activity));
                                        intent.PutExtras(Bill_UpLoad_Bundle);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle b = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.OpenImage_Activity));
                                    intent.PutExtras(b);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "单据中心": //单据中心
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Bill_UpLoad_Bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_Bill_UpLoad_Center(this, Bill_UpLoad_Bundle))
                                    {
                                        Intent intent = new Intent(this, typeof(XH_Bill.Bill_UpLoad_Center_Activity));
                                        intent.PutExtras(Bill_UpLoad_Bundle);
                                        // This StartActivity overload takes the bundle as its
                                        // options argument, so the same bundle is passed both as
                                        // extras and as options.
                                        this.StartActivity(intent, Bill_UpLoad_Bundle);
                                    }
                                }
                                else
                                {
                                    Bundle b = new Bundle();
                                    Intent intent = new Intent(this, typeof(XH_Bill.Bill_UpLoad_Center_Activity));
                                    intent.PutExtras(b);
                                    // The empty bundle is likewise used as both extras and
                                    // options.
                                    this.StartActivity(intent, b);
                                }
                            }
                            catch { }
                            break;
                        case "蓝牙打印机": //蓝牙打印机
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle BlueTooth_Bundle = new Bundle();
                                    // A false return from GoTo_BlueTooth falls back to starting
                                    // BlueToothActivity locally.
                                    if (!Global_Variables.IMain.GoTo_BlueTooth(this, BlueTooth_Bundle))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.BlueToothActivity));
                                        intent.PutExtras(BlueTooth_Bundle);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle b = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.BlueToothActivity));
                                    intent.PutExtras(b);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "条码管理": //条码管理
                            try
                            {
                                // As with the goods label case, nothing happens without IMain, and
                                // the return value is not checked.
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle barCodeManager = new Bundle();
                                    Global_Variables.IMain.GoTo_SetBarCode(this, barCodeManager);
                                }
                            }
                            catch { }
                            break;
                        case "价签采集": //单标签采集
                            try
                            {
                                // There is no else branch here. The local CollectPriceTag screen
                                // opens only when IMain exists and returns false.
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle priceTags = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_CollectPriceTag(this, priceTags))
                                    {
                                        Intent intent = new Intent(this, typeof(XH_Bill.CollectPriceTag));
                                        intent.PutExtras(priceTags);
                                        this.StartActivity(intent);
                                    }
                                }
                            }
                            catch { }
                            break;
                        case "GPS信息": //GPS信息
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle GPS = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_GPS(this, GPS))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.GPS_Activity));
                                        intent.PutExtras(GPS);
                                        // As with the bill centre, the GPS bundle is passed both
                                        // as extras and as options.
                                        this.StartActivity(intent, GPS);
                                    }
                                }
                                else
                                {
                                    Bundle b = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.GPS_Activity));
                                    intent.PutExtras(b);
                                    this.StartActivity(intent, b);
                                }
                            }
                            catch { }
                            break;
                        case "条码规则": //条码规则
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle BarCodeRule_Bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_BarCodeRule(this, BarCodeRule_Bundle))
                                    {
                                        // The fallback uses a new empty bundle, so anything IMain
                                        // put into BarCodeRule_Bundle is not forwarded to
                                        // BarCodeRuleActivity.
                                        Bundle bundle = new Bundle();
                                        Intent intent = new Intent(this, typeof(FentaRix.BarCodeRuleActivity));
                                        intent.PutExtras(bundle);
                                        this.StartActivity(intent, bundle);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.BarCodeRuleActivity));
                                    intent.PutExtras(bundle);
                                    this.StartActivity(intent, bundle);
                                }
                            }
                            catch { }
                            break;
                        default:
                            // Among unmatched labels, only text equal to stored string 4534 opens
                            // the mode dialog. Any other text leaves the switch with no effect.
                            if (left_Button.Text.Trim() == ResourceStrings.ReadStoredString(4534))
                            {
                                try
                                {
                                    FentaRix.User_Dialog mode_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                                    mode_Dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                                    // The dialog message depends on the platform, and one of two
                                    // stored strings is chosen.
                                    if (CommonVariable.System_IsPDA)
                                    {
                                        mode_Dialog.SetMessage(ResourceStrings.ReadStoredString(4652));
                                    }
                                    else
                                    {
                                        mode_Dialog.SetMessage(ResourceStrings.ReadStoredString(4690));
                                    }
                                    // Button2 calls ToggleOfflineMode on this class. Button1's
                                    // handler is an empty lambda, so it runs no code of its own.
                                    mode_Dialog.SetButton2(ResourceStrings.ReadStoredString(1466), ToggleOfflineMode);
                                    mode_Dialog.SetButton1(ResourceStrings.ReadStoredString(410), (s, args) => { });
                                    mode_Dialog.Show();
                                }
                                catch { }
                            }
                            break;
                    }
                }
                else if (tag == "1") //获取用户自定义的单据的搜索控件的信息
                {
                    // Kind "1" needs a non-null IMain, but the navigation itself goes through
                    // User_ChangeClass.GoTo_AddMessage.
                    if (Global_Variables.IMain != null)
                    {
                        // The bundle carries the button text as Finish_Message, IsBlueTooth set to
                        // true and an empty Sender_Name.
                        Bundle bundle = new Bundle();
                        bundle.PutString("Finish_Message", left_Button.Text.Trim());
                        bundle.PutBoolean("IsBlueTooth", true);
                        bundle.PutString("Sender_Name", "");
                        XH_Bill.User_ChangeClass.GoTo_AddMessage(this, bundle, left_Button.Text.Trim());
                    }
                }
                else if (tag == "2") //查询报表
                {
                    // Kind "2" finds the report's code by name in the UserReport table. Single
                    // quotes are doubled so that the text is a valid literal in the Select filter;
                    // for example, a'b becomes 'a''b'. If no row matches, [0] throws and the outer
                    // catch ends the click.
                    string reportPath = CommonVariable.DataSet_XML_Message.Tables["UserReport"].Select("Report_Name" + "='" +
                        left_Button.Text.Trim().Replace("'", "''") +
                        "'")[0]["Report_Code"].ToString();
                    // The report's display name and code travel together to GoTo_Report_Data.
                    Bundle reportBundle = new Bundle();
                    reportBundle.PutString("Finish_Message", left_Button.Text.Trim());
                    reportBundle.PutString("Report_Code", reportPath);
                    XH_Bill.User_ChangeClass.GoTo_Report_Data(this, reportBundle, left_Button.Text.Trim());
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 将同一功能的其他按钮文字换算为对应的菜单文字
        /// </summary>
        /// <param name="text">按钮文字</param>
        /// <returns>菜单文字</returns>
        private static string Get_MenuText(string text)
        {
            // Labels are matched by exact, case-sensitive equality with stored strings, because
            // the caller has already trimmed the text. The groups are tested in order and the
            // first match wins. For example, text equal to stored string 4412 returns the price
            // tag label.
            if (text == ResourceStrings.ReadStoredString(4316) || text == ResourceStrings.ReadStoredString(4328) ||
                text == ResourceStrings.ReadStoredString(4340) || text == ResourceStrings.ReadStoredString(4352) ||
                text == ResourceStrings.ReadStoredString(4364) || text == ResourceStrings.ReadStoredString(3870))
            {
                // This group maps to the uploaded-bill centre case in Left_Btn_Click.
                return "已经上传单据中心";
            }
            if (text == ResourceStrings.ReadStoredString(4412) || text == ResourceStrings.ReadStoredString(4424) ||
                text == ResourceStrings.ReadStoredString(4436))
            {
                // Text in this group opens the price tag collection case.
                return "价签采集";
            }
            if (text == ResourceStrings.ReadStoredString(4448) || text == ResourceStrings.ReadStoredString(4462) ||
                text == ResourceStrings.ReadStoredString(4474) || text == ResourceStrings.ReadStoredString(4486) ||
                text == ResourceStrings.ReadStoredString(4498))
            {
                // Text in this group opens the GPS case.
                return "GPS信息";
            }
            if (text == ResourceStrings.ReadStoredString(4510) || text == ResourceStrings.ReadStoredString(4522))
            {
                // Text in this group opens the barcode rule case.
                return "条码规则";
            }
            // Unmatched text is returned unchanged, so the built-in labels reach their cases
            // directly and unknown text falls to default.
            return text;
        }
        /// <summary>
        /// 当点击菜单栏按钮的时候调用,一般设置为保存单据并进行入库操作
        /// </summary>
        /// <param name="sender">触发该事件的对象</param>
        /// <param name="e">事件参数</param>
        private void CheckAndSaveBill(object sender, EventArgs e)
        {
            // The checks run in a fixed order. Each failing check shows its message and returns
            // before any table is written.
            try
            {
                // An empty detail table blocks saving, because there is nothing scanned to store.
                if (D_DataTable.Rows.Count == 0)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "单据明细表信息获取有误,请先扫描条码!", "", "", true);
                    return;
                }
                string NotNullMessage = "";
                // NotNull_Check takes the control list and the message by reference. On failure
                // the message it fills is shown.
                if (!FentaRix.Global_Variables.FunctionSet.NotNull_Check(this, ref M_CtrlList, BillName, ref NotNullMessage))
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, NotNullMessage, "", "", true); //弹出报错窗体,并记录到日志中
                    return;
                }
                // Both controls must exist for this check. A null on either side skips it, and
                // equal ShowText values reject the save.
                if (Ctrl_Bill_InOutStock != null && Ctrl_Bill_Stock != null && Ctrl_Bill_InOutStock.ShowText == Ctrl_Bill_Stock.ShowText)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "仓库与其他往来单位名称不能相同,请重新选择!", "", "", true);
                    return;
                }
                // IsRun starts as true. An override of SaveBeforeCheckControl can set it to false
                // to cancel the save, and the base hook leaves it unchanged.
                bool IsRun = true;
                SaveBeforeCheckControl(this, ref IsRun);
                if (!IsRun)
                {
                    return;
                }
                // Is_NewSave stays true only when IsNewBill and IsCheck_IsPDA are both false.
                bool Is_NewSave = true;
                if (IsNewBill || IsCheck_IsPDA)
                {
                    Is_NewSave = false;
                }
                // Control values are written into the master and detail tables by reference. A
                // false result ends the method with no message here.
                if (FentaRix.Global_Variables.FunctionSet.Update_MTable_RowsValue(this, Is_NewSave, BillName, ref M_CtrlList,
                    ref M_DataTable, ref D_DataTable, ref M_CtrlRows, M_RelationColumnList))
                {
                    try
                    {
                        // Save_Bill_Before_Judge sets IsOracle by reference. It is only read when
                        // that call returns false.
                        bool IsOracle = false;
                        // ConfirmBillCheck and ClearEntryAfterSave are passed in as callbacks. A
                        // true result also makes this method call ConfirmBillCheck directly.
                        if (XH_Bill.User_ChangeClass.Save_Bill_Before_Judge(this, BillName, Bill_TypeID, ref M_DataTable,
                                                                            ref D_DataTable, ref SN_Privilege.SN_Table, D_DataTable_Source,
                                                                           SN_Privilege.SN_Table_Check, Is_NewSave, true, ConfirmBillCheck,
                                                                           ClearEntryAfterSave, ref IsOracle))
                        {
                            ConfirmBillCheck();
                        }
                        else
                        {
                            // A false result with IsOracle set clears the entry just as
                            // ClearEntryAfterSave does. A false result without it leaves the entry
                            // in place.
                            if (IsOracle)
                            {
                                // All four clear steps share one try, so an exception in one skips
                                // the steps after it.
                                try
                                {
                                    //清空弹出搜索下拉框的值
                                    Clear_M_CtrlListText(false);
                                    //清除之前获取的信息
                                    Clear_D_CtrlListText_UI(false, 0);
                                    //清除从表变量
                                    Clear_D_CtrlListText_Value(false, 0);
                                    //清除扫描信息
                                    Clear_D_Message();
                                }
                                catch { }
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        //报错处理
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, err, "", "保存并入库报错,自动保存",
                                                                            BillName + ",存储路径:" + CommonVariable.IOPath_Failed_Save,
                                                                            true);
                        // The log text names the failed-save path from
                        // CommonVariable.IOPath_Failed_Save. The return is the last statement
                        // reached anyway.
                        return;
                    }
                }
            }
            catch (Exception err)
            {
                // BillName ?? "" keeps the log text valid when no bill name was set before the
                // failure.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, err, "", "保存时验证前发生异常", BillName ?? "", true);
            }
        }
        /// <summary>
        /// 成功保存之后调用,进行因为单据保存而需要做的工作
        /// </summary>
        private void ClearEntryAfterSave()
        {
            // The steps run in order: master controls, detail UI, detail values, then scan
            // information. The first exception stops the rest and is swallowed.
            try
            {
                //清空弹出搜索下拉框的值
                Clear_M_CtrlListText(false);
                //清除之前获取的信息
                Clear_D_CtrlListText_UI(false, 0);
                //清除从表变量
                Clear_D_CtrlListText_Value(false, 0);
                //清除扫描信息
                Clear_D_Message();
            }
            catch { }
        }
        /// <summary>
        /// 在保存之前检测各控件时的某些限制条件
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="IsRun">如果IsRun为true,则运行保存代码,否则不运行</param>
        protected virtual void SaveBeforeCheckControl(Context context, ref bool IsRun)
        {

        }
    }
}
