/*
 * Routes taps on the left-hand menu buttons of the bill assembly screen to the matching action.
 * Left_Btn_Click first checks the bill's approval setting and the device scope encoded in the
 * button's Tag. It then branches on the bill kind from that Tag: NORMAL buttons are dispatched by
 * their caption, PDA buttons open an add form, and DESCARTES buttons open a report looked up by
 * name. Most NORMAL actions first hand the request to Global_Variables.IMain, and start a FentaRix
 * or local activity themselves when IMain is null or its GoTo method returns false.
 * Goods_ListView_ItemClick is an empty virtual handler for list item taps.
 */
using FentaRix;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Data;
using System;
using Android.Graphics;
using Android.Views.Animations;
using Android.Runtime;
using Android.Util;
using Android.Graphics.Drawables;


namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        #region 左侧单据类型Click
        /// <summary>
        /// Click handler shared by the left menu buttons. The sender must be a Button whose Text
        /// names the bill or menu entry and whose Tag holds "kind,scope", for example "NORMAL,ALL".
        /// Any exception, including a bad cast, a null Tag or a Tag without a comma, lands in the
        /// outer empty catch, so the tap silently does nothing.
        /// </summary>
        protected void Left_Btn_Click(object sender, EventArgs e)
        {
            try
            {
                Button menuButton = (Button)sender;
                // The bill row is looked up by the trimmed caption. A null row skips the approval
                // check below, and the click continues.
                DataRow drt = Global_Variables.FunctionSet.Open_Bill(menuButton.Text.Trim());
                if (drt != null)
                {
                    // An empty YNballot value blocks creating this bill type. A DBNull value also
                    // converts to "" through ToString, so it is blocked the same way.
                    if (drt["YNballot"].ToString() == "")
                    {
                        Toast.MakeText(this, "对不起，该单据类型未设置单据审批流程，无法新增单据!", ToastLength.Short).Show();
                        return;
                    }
                }
                // The Tag is split on commas: index 0 is the bill kind and index 1 is the device
                // scope. Any further comma-separated parts are ignored.
                string tagText = menuButton.Tag.ToString();
                string billKind = tagText.Split(',')[0];
                string deviceScope = tagText.Split(',')[1];
                // Scope rules: "ALL" allows every device. On a PDA, "NORMAL" is refused, and on a
                // normal device, "PDA" is refused. Any other scope value passes on both.
                if (deviceScope != "ALL")
                {
                    if (Global_Variables.CommonVariable.System_IsPDA)
                    {
                        if (deviceScope == "NORMAL")
                        {
                            Toast.MakeText(this, "对不起，此单据类型仅限于普通单据使用!", ToastLength.Short).Show();
                            return;
                        }
                    }
                    else if (deviceScope == "PDA")
                    {
                        Toast.MakeText(this, "对不起，此单据类型仅限于PDA单据使用!", ToastLength.Short).Show();
                        return;
                    }
                }

                // For NORMAL, the caption rather than the Tag selects the action, and a caption
                // with no matching case leaves the switch with no effect. Each case has its own
                // empty catch, so a failure in one action shows nothing and leaves this activity
                // open.
                if (billKind == "NORMAL")
                {
                    string menuText = menuButton.Text.Trim();
                    switch (menuText)
                    {
                        case "蓝牙":
                            try
                            {
                                // When D_DataTable has no rows, the user is offered to set up the
                                // bill named by BillName. Confirming goes to UserDialogOnClick and
                                // cancelling goes to Button_OnClick. When rows exist, an error
                                // message asking the user to choose a bill type is shown instead.
                                if (D_DataTable.Rows.Count == 0)
                                {
                                    FentaRix.User_Dialog wxDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                                    wxDialog.SetTitle("您还未设置" + BillName + "单据");
                                    wxDialog.SetMessage("是否设置单据信息?");
                                    wxDialog.SetButton1("确定", new EventHandler(UserDialogOnClick));
                                    wxDialog.SetButton2("取消", new EventHandler(Button_OnClick));
                                    wxDialog.Show();
                                }
                                else
                                {
                                    Global_Variables.FunctionSet.MessgeError(this, null, "对不起，请选择单据类型!", "", "", true);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        case "商品变价单":
                            try
                            {
                                // Unlike most cases, this one has no fallback: when IMain is null
                                // nothing happens, and the result of GoTo_GoodsMessage is not
                                // checked.
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    Global_Variables.IMain.GoTo_GoodsMessage(this, extras);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        case "模板":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    // Common pattern: IMain's GoTo method gets the first chance
                                    // with the bundle. Only when it returns false is
                                    // FentaRix.PrintFrm started here with that same bundle. When
                                    // IMain is null, the else branch starts the same activity
                                    // directly with an empty bundle.
                                    if (!Global_Variables.IMain.GoTo_PrintFrm(this, extras))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.PrintFrm));
                                        intent.PutExtras(extras);
                                        base.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle extras = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.PrintFrm));
                                    intent.PutExtras(extras);
                                    base.StartActivity(intent);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        case "具体商品":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    // Same delegation pattern, with FentaRix.PrintFormat as the
                                    // target when GoTo_PrintFormat returns false or IMain is null.
                                    if (!Global_Variables.IMain.GoTo_PrintFormat(this, extras))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.PrintFormat));
                                        intent.PutExtras(extras);
                                        base.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle extras = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.PrintFormat));
                                    intent.PutExtras(extras);
                                    base.StartActivity(intent);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        case "会员":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    // Same delegation pattern; the fallback target is DefaultFrm.
                                    if (!Global_Variables.IMain.GoTo_DefaultFrm(this, extras))
                                    {
                                        Intent intent = new Intent(this, typeof(DefaultFrm));
                                        intent.PutExtras(extras);
                                        base.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle extras = new Bundle();
                                    Intent intent = new Intent(this, typeof(DefaultFrm));
                                    intent.PutExtras(extras);
                                    base.StartActivity(intent);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        case "系统设置":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    // On every path, whether through IMain or started directly,
                                    // the DataDown screen gets the NOMAL_DOWNLOAD_INFORMATION
                                    // extra set to "服务器信息".
                                    extras.PutString("NOMAL_DOWNLOAD_INFORMATION", "服务器信息");
                                    if (!Global_Variables.IMain.GoTo_Data_Down(this, extras))
                                    {
                                        // The fallback builds a fresh bundle with the same single
                                        // entry instead of reusing extras. Any entries
                                        // GoTo_Data_Down may have added to extras are therefore
                                        // not forwarded to DataDown.
                                        Bundle extras2 = new Bundle();
                                        extras2.PutString("NOMAL_DOWNLOAD_INFORMATION", "服务器信息");
                                        Intent intent = new Intent(this, typeof(DataDown));
                                        intent.PutExtras(extras2);
                                        base.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle extras = new Bundle();
                                    extras.PutString("NOMAL_DOWNLOAD_INFORMATION", "服务器信息");
                                    Intent intent = new Intent(this, typeof(DataDown));
                                    intent.PutExtras(extras);
                                    base.StartActivity(intent);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        // Six captions share one action: delegation to GoTo_OpenImage, falling
                        // back to FentaRix.OpenImage_Activity.
                        case "采购进货单":
                        case "数据":
                        case "专用单据":
                        case "基础资料":
                        case "商品进销存查询":
                        case "报表":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_OpenImage(this, extras))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.OpenImage_Activity));
                                        intent.PutExtras(extras);
                                        base.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle extras = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.OpenImage_Activity));
                                    intent.PutExtras(extras);
                                    base.StartActivity(intent);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        case "上传":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    // Same pattern, targeting Bill_UpLoad_Center_Activity. Here
                                    // the bundle is attached as intent extras and also passed as
                                    // the second StartActivity argument, which Android treats as
                                    // the activity options bundle.
                                    if (!Global_Variables.IMain.GoTo_Bill_UpLoad_Center(this, extras))
                                    {
                                        Intent intent = new Intent(this, typeof(XH_Bill.Bill_UpLoad_Center_Activity));
                                        intent.PutExtras(extras);
                                        base.StartActivity(intent, extras);
                                    }
                                }
                                else
                                {
                                    Bundle extras = new Bundle();
                                    Intent intent = new Intent(this, typeof(XH_Bill.Bill_UpLoad_Center_Activity));
                                    intent.PutExtras(extras);
                                    base.StartActivity(intent, extras);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        // This caption delegates to GoTo_BlueTooth and falls back to
                        // FentaRix.BlueToothActivity when that returns false or IMain is null.
                        case "销售报价单":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_BlueTooth(this, extras))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.BlueToothActivity));
                                        intent.PutExtras(extras);
                                        base.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle extras = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.BlueToothActivity));
                                    intent.PutExtras(extras);
                                    base.StartActivity(intent);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        case "商品":
                            try
                            {
                                // No fallback and no result check: only IMain.GoTo_SetBarCode is
                                // tried, so nothing happens when IMain is null.
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    Global_Variables.IMain.GoTo_SetBarCode(this, extras);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        // These three captions open CollectPriceTag only when IMain exists and
                        // GoTo_CollectPriceTag returns false. There is no else branch, so nothing
                        // opens when IMain is null.
                        case "采购订货单":
                        case "会员充值":
                        case "销售出库单":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_CollectPriceTag(this, extras))
                                    {
                                        Intent intent = new Intent(this, typeof(CollectPriceTag));
                                        intent.PutExtras(extras);
                                        base.StartActivity(intent);
                                    }
                                }
                            }
                            catch
                            {
                            }
                            break;

                        // Five captions share delegation to GoTo_GPS with FentaRix.GPS_Activity as
                        // the fallback. As in the upload case, the bundle is passed both as extras
                        // and as start options.
                        case "采购退出单":
                        case "下载":
                        case "盘点单":
                        case "具体单据":
                        case "盘盈盘亏单":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_GPS(this, extras))
                                    {
                                        Intent intent = new Intent(this, typeof(FentaRix.GPS_Activity));
                                        intent.PutExtras(extras);
                                        base.StartActivity(intent, extras);
                                    }
                                }
                                else
                                {
                                    Bundle extras = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.GPS_Activity));
                                    intent.PutExtras(extras);
                                    base.StartActivity(intent, extras);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        // Delegates to GoTo_BarCodeRule. The fallback uses a fresh empty bundle
                        // (extras2), so anything the delegate left in extras is not forwarded to
                        // BarCodeRuleActivity.
                        case "商品图像":
                        case "默认资料":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle extras = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_BarCodeRule(this, extras))
                                    {
                                        Bundle extras2 = new Bundle();
                                        Intent intent = new Intent(this, typeof(FentaRix.BarCodeRuleActivity));
                                        intent.PutExtras(extras2);
                                        base.StartActivity(intent, extras2);
                                    }
                                }
                                else
                                {
                                    Bundle extras = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.BarCodeRuleActivity));
                                    intent.PutExtras(extras);
                                    base.StartActivity(intent, extras);
                                }
                            }
                            catch
                            {
                            }
                            break;

                        // Shows a confirmation whose message depends on System_IsPDA. The confirm
                        // button here is Button2, wired to DeviceMode_OnClick, while Button1 "返回"
                        // has a no-op handler. This is the reverse of the button order used in the
                        // "蓝牙" case.
                        case "数据备份":
                            try
                            {
                                FentaRix.User_Dialog modeDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                                // The title comes from the platform's standard alert-title string
                                // resource rather than from a literal.
                                modeDialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                                if (Global_Variables.CommonVariable.System_IsPDA)
                                {
                                    modeDialog.SetMessage("PDA模式提示");
                                }
                                else
                                {
                                    modeDialog.SetMessage("普通模式提示");
                                }
                                modeDialog.SetButton2("确认", new EventHandler(DeviceMode_OnClick));
                                modeDialog.SetButton1("返回", (s, args) => { });
                                modeDialog.Show();
                            }
                            catch
                            {
                            }
                            break;
                    }
                }
                else if (billKind == "PDA")
                {
                    // The IMain check only gates this branch; IMain itself is not called. The
                    // navigation goes to User_ChangeClass.GoTo_AddMessage with the caption as
                    // ClassWriteMess, IsAdd set to true and an empty Guid.
                    if (Global_Variables.IMain != null)
                    {
                        Bundle extras = new Bundle();
                        extras.PutString("ClassWriteMess", menuButton.Text.Trim());
                        extras.PutBoolean("IsAdd", true);
                        extras.PutString("Guid", "");
                        User_ChangeClass.GoTo_AddMessage(this, extras, menuButton.Text.Trim());
                    }
                }
                else if (billKind == "DESCARTES")
                {
                    // Finds the report's Guid by matching codeName to the caption in the
                    // system_ReportManage table of DataSet_XML_Message. Single quotes are doubled,
                    // so a caption like O'Neil becomes 'O''Neil' inside the filter. With no match,
                    // Select returns an empty array, [0] throws, and the outer catch swallows it
                    // so nothing opens. With several matches, the first row is used.
                    string guids = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["system_ReportManage"].Select("codeName='" + menuButton.Text.Trim().Replace("'", "''") + "'")[0]["Guid"].ToString();
                    Bundle report_Data = new Bundle();
                    // The report screen receives both the display name and the Guid found above,
                    // and the caption is passed again as the third argument of GoTo_Report_Data.
                    report_Data.PutString("ReportMange_Name", menuButton.Text.Trim());
                    report_Data.PutString("Guid", guids);
                    User_ChangeClass.GoTo_Report_Data(this, report_Data, menuButton.Text.Trim());
                }
            }
            catch { }
        }

        #endregion


        #region 库存变动记录等类型的List Click
        /// <summary>
        /// Empty virtual handler: list item taps do nothing here unless a derived class overrides
        /// it.
        /// </summary>
        protected virtual void Goods_ListView_ItemClick(object send, AdapterView.ItemClickEventArgs e)
        {
        }
        #endregion 
    }
}
