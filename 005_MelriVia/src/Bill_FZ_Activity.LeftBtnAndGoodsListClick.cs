/*
 * Handles two kinds of taps in the bill screen: buttons in the left menu and rows of the goods
 * list. A menu tap first looks up the bill named by the button caption and stops if that bill is
 * under maintenance. It then splits the button Tag into a type and a class and rejects buttons
 * meant for the other kind of device. Finally it dispatches on the type: "Handheld" opens a tool
 * screen chosen by caption, "PDA" opens an entry form, and "DataShow" opens a report. A list-row
 * tap toggles the shared CommonVariable.System_IsDialogState flag, shows a progress dialog that
 * can clear IsThreadGO, and runs an ItemClickHandler on a background task.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Data;
using System.Threading.Tasks;
using FentaRix;
using XH_Bill;
using static FentaRix.Global_Variables;
namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// 菜单按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Left_Btn_Click(object sender, EventArgs e)
        {
            // The whole handler sits inside an empty catch. Any failure ends the tap silently with
            // no message. Such failures include a sender that is not a Button, a null Tag, a Tag
            // without a comma, or a report caption with no ReportList row.
            try
            {
                Button D_Button = (Button)sender;
                // The bill is looked up by the trimmed button caption. When the lookup returns
                // null, the maintenance check is skipped and the tap goes on.
                DataRow ComFile=FunctionSet.Open_Bill(D_Button.Text.Trim());

                if(ComFile!=null)
                {
                    // A matching bill whose File_IsUp column holds an empty string is treated as
                    // under maintenance. The toast is shown and nothing else in the handler runs.
                    if(ComFile["File_IsUp"].ToString()=="")
                    {
                        Toast.MakeText(this, "数据正在维护中，请稍后...", ToastLength.Short).Show();
                        return;
                    }
                }

                // The Tag must have the form "type,class". For example, "PDA,Handheld" gives
                // TagType "PDA" and TagClass "Handheld". Reading index 1 throws when the Tag has
                // no comma, and the outer catch swallows that.
                string TagValue = D_Button.Tag.ToString();
                string TagType = TagValue.Split(',')[0].ToString();
                string TagClass = TagValue.Split(',')[1].ToString();

                // Class "Portable" skips the device check. Otherwise a PDA (System_IsPDA true)
                // rejects class "Handheld", and a handheld rejects class "PDA". Any other class
                // value passes on both devices.
                if (TagClass != "Portable")//判广泛是否是所有单据
                {
                    if (CommonVariable.System_IsPDA)//是否是PDA
                    {
                        if (TagClass == "Handheld")//是否是手持机按钮
                        {
                            Toast.MakeText(this, "PDA中不能启用手持机中的功能菜单", ToastLength.Short).Show();
                            return;
                        }
                    }
                    else
                    {
                        if (TagClass == "PDA")//是否是PDA按钮
                        {
                            Toast.MakeText(this, "手持机中不能启用PDA中的功能菜单" , ToastLength.Short).Show();
                            return;
                        }
                    }
                }

                // Only the types "Handheld", "PDA" and "DataShow" lead to an action. Any other
                // TagType ends the tap without effect.
                if (TagType== "Handheld")
                {
                    switch (D_Button.Text.Trim())
                    {
                     // Viewing bills is allowed only while D_DataTable has no rows. If it has
                     // rows, the user gets a bill-state error instead. Otherwise a dialog lets the
                     // user choose the unfinished-bill list (OpenOrderEditList) or the
                     // completed-bill list (OpenCompleteBillList).
                     case "单据查看":
                        try
                        {
                            if (D_DataTable.Rows.Count > 0)
                                FunctionSet.MessgeError(this, null, "错误的单据状态!", "", "", true);
                            else
                            {
                                User_Dialog D_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                                D_Dialog.SetTitle("单据[" + BillName + "]");
                                D_Dialog.SetMessage("请选择要查看的单据");
                                D_Dialog.SetButton1("未完成单据", new EventHandler(OpenOrderEditList));
                                D_Dialog.SetButton2("已完成单据", new EventHandler(OpenCompleteBillList));
                                D_Dialog.Show();
                            }
                        }
                        catch { }
                            break;

                        // Goods information opens only through IMain, and the result of
                        // GoTo_GoodsMessage is ignored. When IMain is null, this caption does
                        // nothing and has no fallback.
                        case "商品资料":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        IMain.GoTo_GoodsMessage(this, DBundle);
                                    }
                                }
                                catch { }
                                break;
                            }
                        // The tool screens below follow one pattern. IMain.GoTo_... is offered the
                        // screen first, and a false return means the default activity is started
                        // here with the same empty bundle. When IMain is null, the default
                        // activity is started directly.
                        case "打印管理":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                         if (!IMain.GoTo_PrintFrm(this, DBundle))
                                        {
                                            Intent D_Intent = new Intent(this, typeof(PrintFrm));
                                            D_Intent.PutExtras(DBundle);
                                            StartActivity(D_Intent);
                                        }
                                    }
                                    else
                                    {
                                        Bundle DBundle = new Bundle();
                                        Intent D_Intent = new Intent(this, typeof(FentaRix.PrintFrm));
                                        D_Intent.PutExtras(DBundle);
                                        StartActivity(D_Intent);
                                    }
                                }
                                catch { }
                                break;
                            }
                        // The label-format screen falls back to FentaRix.PrintFormat on both
                        // paths: when IMain refuses and when IMain is null.
                        case "标签纸管理":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        if (!IMain.GoTo_PrintFormat(this, DBundle))
                                        {
                                            Intent D_Intent = new Intent(this, typeof(FentaRix.PrintFormat));
                                            D_Intent.PutExtras(DBundle);
                                            StartActivity(D_Intent);
                                        }
                                    }
                                    else
                                    {
                                        Bundle DBundle = new Bundle();
                                        Intent D_Intent = new Intent(this, typeof(FentaRix.PrintFormat));
                                        D_Intent.PutExtras(DBundle);
                                        StartActivity(D_Intent);
                                    }
                                }
                                catch { }
                                break;
                            }
                        // Bill settings use the same fallback pattern with DefaultFrm.
                        case "单据设置":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        if (!IMain.GoTo_DefaultFrm(this, DBundle))
                                        {
                                            Intent D_Intent = new Intent(this, typeof(DefaultFrm));
                                            D_Intent.PutExtras(DBundle);
                                            StartActivity(D_Intent);
                                        }
                                    }
                                    else
                                    {
                                        Bundle DBundle = new Bundle();
                                        Intent D_Intent = new Intent(this, typeof(DefaultFrm));
                                        D_Intent.PutExtras(DBundle);
                                        StartActivity(D_Intent);
                                    }
                                }
                                catch { }
                                break;
                            }
                        // DownType "全部" is sent to IMain and also to the fallback DataDown
                        // activity. The fallback builds a fresh bundle with the same key, so
                        // changes IMain makes to DBundle do not carry over.
                        case "资料下载":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        DBundle.PutString("DownType", "全部");
                                        if (!IMain.GoTo_Data_Down(this, DBundle))
                                        {
                                            Bundle DBundle_S = new Bundle();
                                            DBundle_S.PutString("DownType", "全部");
                                            Intent D_Intent = new Intent(this, typeof(DataDown));
                                            D_Intent.PutExtras(DBundle_S);
                                            StartActivity(D_Intent);
                                        }
                                    }
                                    else
                                    {
                                        Bundle DBundle = new Bundle();
                                        DBundle.PutString("DownType", "全部");
                                        Intent D_Intent = new Intent(this, typeof(DataDown));
                                        D_Intent.PutExtras(DBundle);
                                        StartActivity(D_Intent);
                                    }
                                }
                                catch { }
                                break;
                            }
                        // Image upload and viewing follows the same pattern with
                        // OpenImage_Activity.
                        case "图片上传查看":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        if (!IMain.GoTo_OpenImage(this, DBundle))
                                        {
                                            Intent D_Intent = new Intent(this, typeof(OpenImage_Activity));
                                            D_Intent.PutExtras(DBundle);
                                            StartActivity(D_Intent);
                                        }
                                    }
                                    else
                                    {
                                        Bundle DBundle = new Bundle();
                                        Intent D_Intent = new Intent(this, typeof(OpenImage_Activity));
                                        D_Intent.PutExtras(DBundle);
                                        StartActivity(D_Intent);
                                    }
                                }
                                catch { }
                                break;
                            }
                        // The upload center is started with StartActivity(intent, bundle). That
                        // overload passes the bundle as activity options as well as through
                        // PutExtras.
                        case "数据上传中心":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        if (!IMain.GoTo_Bill_UpLoad_Center(this, DBundle))
                                        {
                                            Intent D_Intent = new Intent(this, typeof(Bill_FZ_UpLoad_Center_Activity));
                                            D_Intent.PutExtras(DBundle);
                                            StartActivity(D_Intent, DBundle);
                                        }
                                    }
                                    else
                                    {
                                        Bundle DBundle = new Bundle();
                                        Intent D_Intent = new Intent(this, typeof(Bill_FZ_UpLoad_Center_Activity));
                                        D_Intent.PutExtras(DBundle);
                                        StartActivity(D_Intent, DBundle);
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            }
                        // Bluetooth management follows the same IMain-first pattern with
                        // BlueToothActivity.
                        case "蓝牙管理":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        if (!IMain.GoTo_BlueTooth(this, DBundle))
                                        {
                                            Intent D_Intent = new Intent(this, typeof(BlueToothActivity));
                                            D_Intent.PutExtras(DBundle);
                                            StartActivity(D_Intent);
                                        }
                                    }
                                    else
                                    {
                                        Bundle DBundle = new Bundle();
                                        Intent D_Intent = new Intent(this, typeof(BlueToothActivity));
                                        D_Intent.PutExtras(DBundle);
                                        StartActivity(D_Intent);
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            }
                        // Barcode management, like goods information, has no fallback activity. It
                        // does nothing when IMain is null, and the result of GoTo_SetBarCode is
                        // not checked.
                        case "条码管理":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        IMain.GoTo_SetBarCode(this, DBundle);
                                    }
                                }
                                catch { }
                                break;
                            }
                        // CollectPriceTag is started only when IMain exists and returns false.
                        // When IMain is null, nothing opens.
                        case "采集价签":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        if (!IMain.GoTo_CollectPriceTag(this, DBundle))
                                        {
                                            Intent D_Intent = new Intent(this, typeof(CollectPriceTag));
                                            D_Intent.PutExtras(DBundle);
                                            StartActivity(D_Intent);
                                        }
                                    }
                                }
                                catch { }
                                break;
                            }
                        // GPS management follows the IMain-first pattern. Both paths pass the
                        // bundle as extras and as start options.
                        case "GPS管理":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        if (!IMain.GoTo_GPS(this, DBundle))
                                        {
                                            Intent D_Intent = new Intent(this, typeof(GPS_Activity));
                                            D_Intent.PutExtras(DBundle);
                                            StartActivity(D_Intent,DBundle);
                                        }
                                    }
                                    else
                                    {
                                        Bundle DBundle = new Bundle();
                                        Intent D_Intent = new Intent(this, typeof(GPS_Activity));
                                        D_Intent.PutExtras(DBundle);
                                        StartActivity(D_Intent, DBundle);
                                    }
                                }
                                catch { }
                                break;
                            }
                        // The fallback hands BarCodeRuleActivity a new empty DBundle_S rather than
                        // the DBundle given to IMain. Anything IMain placed in DBundle therefore
                        // does not reach that activity.
                        case "编码规则":
                            {
                                try
                                {
                                    if (IMain != null)
                                    {
                                        Bundle DBundle = new Bundle();
                                        if (!IMain.GoTo_BarCodeRule(this, DBundle))
                                        {
                                            Bundle DBundle_S = new Bundle();
                                            Intent D_Intent = new Intent(this, typeof(BarCodeRuleActivity));
                                            D_Intent.PutExtras(DBundle_S);
                                            StartActivity(D_Intent, DBundle_S);
                                        }
                                    }
                                    else
                                    {
                                        Bundle DBundle = new Bundle();
                                        Intent D_Intent = new Intent(this, typeof(BarCodeRuleActivity));
                                        D_Intent.PutExtras(DBundle);
                                        StartActivity(D_Intent, DBundle);
                                    }
                                }
                                catch { }
                                break;
                            }
                        // The help prompt text depends on System_IsPDA. The second button builds
                        // the help view from the "Help" XML section, and any failure there is
                        // swallowed.
                        case "Help":
                            {
                                try
                                {
                                    User_Dialog D_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                                    D_Dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                                    if (CommonVariable.System_IsPDA)
                                        D_Dialog.SetMessage("该功能提供的是帮助浏览功能，在PDA中使用时上下不依次序，您可以在第二个信息框中滑动查看帮助信息！");
                                    else
                                        D_Dialog.SetMessage("该功能提供的是帮助浏览功能！您可以在第二个信息框中滑动查看帮助信息！");
                                    D_Dialog.SetButton2("查看帮助", (s1, e1) =>
                                    {
                                        try
                                        {
                                            User_RightsHelp D_U_RightsHelp = new User_RightsHelp(this);
                                            D_U_RightsHelp.User_Help(XmlToDataSete.Help_RightsHelp_XML(this, "Help"));
                                            D_U_RightsHelp.Show();
                                        }
                                        catch { }
                                    });
                                    D_Dialog.SetButton1(GetString(Android.Resource.String.Cancel), (s1, e1) =>
                                    {
                                        // Cancel clears the shared dialog flag. Without this, the
                                        // next goods-list tap would be spent only on resetting the
                                        // flag, because the list handler returns when the flag is
                                        // true.
                                        CommonVariable.System_IsDialogState = false;
                                        return;
                                    });
                                    D_Dialog.Show();
                                }
                                catch { }
                                break;
                            }
                    }
                }
                else if(TagType == "PDA")
                {
                    // A PDA-type button passes its caption as BillName, IsPortable true and an
                    // empty DataUrl to User_ChangeClass.GoTo_AddMessage. This happens only when
                    // IMain is non-null, even though IMain is not used in the call.
                    if (IMain != null)
                    {
                        Bundle DBundle = new Bundle();
                        DBundle.PutString("BillName", D_Button.Text.Trim());
                        DBundle.PutBoolean("IsPortable", true);
                        DBundle.PutString("DataUrl", "");
                        XH_Bill.User_ChangeClass.GoTo_AddMessage(this, DBundle, D_Button.Text.Trim());
                    }
                }
                else if(TagType == "DataShow")
                {
                    // The report data source is read from the ReportList row whose Button_Name
                    // matches the caption. Single quotes are doubled for DataTable.Select, so a
                    // caption A'B becomes the filter 'A''B'. Indexing [0] throws when no row
                    // matches, and the outer catch swallows that.
                    string DataSourceTable = CommonVariable.DataSet_XML_Message.Tables["ReportList"].Select("Button_Name='" + D_Button.Text.Trim().Replace("'", "''") + "'")[0]["Button_DataSource"].ToString();
                    Bundle DBundle = new Bundle();
                    DBundle.PutString("BillName", D_Button.Text.Trim());
                    DBundle.PutString("Button_DataSource", DataSourceTable);
                    XH_Bill.User_ChangeClass.GoTo_Report_Data(this, DBundle, D_Button.Text.Trim());
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 列表点击
        /// </summary>
        /// <param name="send"></param>
        /// <param name="e"></param>
        protected virtual void Goods_ListView_ItemClick(object send, AdapterView.ItemClickEventArgs e)
        {
            // The handler object gets the activity and the click arguments before any checks. The
            // background task then has everything it needs without touching the event again.
            ItemClickHandler D_Click = new ItemClickHandler();
            D_Click.Owner = this;
            D_Click.ItemArgs = e;
            try
            {
                // System_IsDialogState works as a toggle shared with the dialogs. Starting from
                // false, the first tap sets it true and starts loading. The second tap only resets
                // it to false and returns. The third tap loads again.
                if (CommonVariable.System_IsDialogState)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }
                else
                    CommonVariable.System_IsDialogState = true;
                //加载提示
                UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                // IsThreadGO is set true before the dialog appears. The Cancel button only sets it
                // false, so stopping the work is left to code that reads this flag.
                IsThreadGO = true;
                UShowDialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                UShowDialog.SetMessage("请稍后...");
                UShowDialog.SetButton(GetString(Android.Resource.String.Cancel),
                     (s, even) =>
                     {
                        IsThreadGO = false;
                     });
                // Making the dialog non-cancelable stops the back key and outside touches from
                // closing it. That leaves Cancel or code as the only ways to dismiss it.
                UShowDialog.SetCancelable(false);
                UShowDialog.Show();

                //主体路线
                if(Is_DataGridView)
                {
                    // Is_DataGridView chooses the grid or the list handler. StartNew runs the
                    // handler on a pool thread and this method returns at once. Exceptions thrown
                    // inside the task therefore never reach the catch below, and any UI work in
                    // the handler must be sent back to the UI thread.
                    Task.Factory.StartNew(new Action(D_Click.OnGridItemClick));
                }
                else
                {
                    Task.Factory.StartNew(new Action(D_Click.OnListItemClick));
                }
            }
            catch(Exception e1) {
                // This catch covers only the flag toggle and the dialog setup. BillName falls back
                // to an empty string when it is null.
                FunctionSet.MessgeError(this, e1, "", "错误!", BillName ?? "", true);
            }
        }
    }
}
