using System;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FentaRix;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Xamarin.Android.JavaBadgeView;
#endif
using Android.Graphics;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// Handles a side-menu tap: checks the bill row and the button's mode against the device
        /// type, then routes by mode to a tool screen, bill entry or a report. The attribute keeps
        /// the JIT from inlining it, so it runs as its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Left_Btn_Click(object sender, EventArgs e)
        {
            // Every exception in this handler is swallowed, so a failing step leaves the screen as
            // it was with no message. Each case below also has its own catch.
            try
            {
                // sender must be a Button; any other sender throws here into the outer catch.
                Button btn = (Button)sender;

                DataRow Row = FentaRix.Global_Variables.FunctionSet.Open_Bill(btn.Text.Trim());

                // A null row skips this check. A found row stops here when its 电话 column is empty,
                // and a DBNull value also counts as empty because DBNull.ToString() returns an
                // empty string.
                if (Row != null && Row["电话"].ToString() == "")
                {
                    Toast.MakeText(this, "单据大类生成时需指定处理方式", ToastLength.Short).Show();
                    return;
                }

                //取得处理方式
                string DataTag = btn.Tag.ToString();
                // Tag must read mode,category; for example "程序,数据" gives tag1 "程序" and tag2 "数据".
                // Parts after the second are ignored. A tag with no comma throws on [1] and a null
                // tag throws on ToString, both ending the tap silently.
                string tag1 = DataTag.Split(',')[0].ToString();
                string tag2 = DataTag.Split(',')[1].ToString();

                // Category 数据 passes on every device. On a PDA only 程序 is refused; on other
                // devices only 特殊 is refused, and any other category passes.
                if (tag2 != "数据")
                {
                    if (CommonVariable.System_IsPDA == true)
                    {
                        if (tag2 == "程序")
                        {
                            Toast.MakeText(this, "手机无程序，请使用数据处理", ToastLength.Short).Show();
                            return;
                        }
                    }
                    else if (tag2 == "特殊")
                    {
                        Toast.MakeText(this, "电脑无特殊功能", ToastLength.Short).Show();
                        return;
                    }
                }

                // tag1 picks the route: 程序 opens a tool chosen by button text, 特殊 starts bill
                // entry, 报表 opens a report. Any other value does nothing.
                if (tag1 == "程序")
                {
                    // Case labels must equal the trimmed button text exactly; the same text also
                    // picked the row in Open_Bill above.
                    switch (btn.Text.Trim())
                    {
                        case "输单界面":
                            try
                            {
                                // The no-reference prompt only shows when D_DataTable has no rows;
                                // any rows lead to the error message instead. A null D_DataTable
                                // throws into the catch below and nothing is shown.
                                if (D_DataTable.Rows.Count == 0)
                                {
                                    User_Dialog ud = new User_Dialog(this, Resource.Style.MyDialog);
                                    ud.SetTitle("单据" + BillName + "暂无出货单号,是否直接输单?");
                                    ud.SetMessage("系统提示");
                                    ud.SetButton1("无引用录单", Button1_Click);
                                    ud.SetButton2("返回", Button2_Click);
                                    ud.Show();
                                }
                                else
                                {
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "查无资料,请重试");
                                }
                            }
                            catch { }
                            break;
                        case "商品资料":
                            try
                            {
                                // Opened only through IMain; when IMain is null this button does
                                // nothing.
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    FentaRix.Global_Variables.IMain.GoTo_GoodsMessage(this, bundle);
                                }
                            }
                            catch { }
                            break;
                        case "打印地点":
                            try
                            {
                                // The cases below share this shape. IMain's GoTo_ method reports
                                // whether it opened the screen, and false falls back to starting
                                // the local activity with the same bundle. With no IMain the local
                                // activity starts directly.
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_PrintFrm(this, bundle);
                                    if (!open)
                                    {
                                        Intent intent = new Intent(this, typeof(PrintFrm));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(PrintFrm));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "打印格式":
                            try
                            {
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_PrintFormat(this, bundle);
                                    if (!open)
                                    {
                                        Intent intent = new Intent(this, typeof(PrintFormat));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(PrintFormat));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "打印报结":
                            try
                            {
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_DefaultFrm(this, bundle);
                                    if (!open)
                                    {
                                        Intent intent = new Intent(this, typeof(DefaultFrm));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(DefaultFrm));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "数据传输":
                            try
                            {
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    bundle.PutString("类型", "数据");
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_Data_Down(this, bundle);
                                    if (!open)
                                    {
                                        // The fallback builds a new bundle with the same 类型 value
                                        // instead of reusing the one handed to GoTo_Data_Down.
                                        Bundle bundle2 = new Bundle();
                                        bundle2.PutString("类型", "数据");
                                        Intent intent = new Intent(this, typeof(DataDown));
                                        intent.PutExtras(bundle2);
                                        StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    bundle.PutString("类型", "数据");
                                    Intent intent = new Intent(this, typeof(DataDown));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "照片获取":
                            try
                            {
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_OpenImage(this, bundle);
                                    if (!open)
                                    {
                                        Intent intent = new Intent(this, typeof(OpenImage_Activity));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(OpenImage_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "中心单据":
                            try
                            {
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_Bill_UpLoad_Center(this, bundle);
                                    if (!open)
                                    {
                                        Intent intent = new Intent(this, typeof(Bill_UpLoad_Center_Activity));
                                        intent.PutExtras(bundle);
                                        // The second argument of StartActivity is the activity
                                        // options bundle; the screen's extras come from PutExtras.
                                        // Both receive the same empty bundle here.
                                        StartActivity(intent, bundle);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(Bill_UpLoad_Center_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent, bundle);
                                }
                            }
                            catch { }
                            break;
                        case "蓝牙设置":
                            try
                            {
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_BlueTooth(this, bundle);
                                    if (!open)
                                    {
                                        Intent intent = new Intent(this, typeof(BlueToothActivity));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(BlueToothActivity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "条码控制":
                            try
                            {
                                // No fallback here; when IMain is null this button does nothing.
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    FentaRix.Global_Variables.IMain.GoTo_SetBarCode(this, bundle);
                                }
                            }
                            catch
                            {
                            }
                            break;
                        case "价签采集":
                            try
                            {
                                // The local fallback runs only when IMain exists and declines;
                                // with IMain null nothing opens.
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_CollectPriceTag(this, bundle);
                                    if (!open)
                                    {
                                        Intent intent = new Intent(this, typeof(CollectPriceTag));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent);
                                    }
                                }
                            }
                            catch { }
                            break;
                        case "GPS设置":
                            try
                            {
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_GPS(this, bundle);
                                    if (!open)
                                    {
                                        Intent intent = new Intent(this, typeof(GPS_Activity));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent, bundle);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(GPS_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent, bundle);
                                }
                            }
                            catch { }
                            break;
                        case "条码规则":
                            try
                            {
                                if (FentaRix.Global_Variables.IMain != null)
                                {
                                    Bundle bundle2 = new Bundle();
                                    bool open = FentaRix.Global_Variables.IMain.GoTo_BarCodeRule(this, bundle2);
                                    if (!open)
                                    {
                                        // The fallback gets a new empty bundle, not bundle2 that
                                        // was passed to GoTo_BarCodeRule.
                                        Bundle bundle = new Bundle();
                                        Intent intent = new Intent(this, typeof(BarCodeRuleActivity));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent, bundle);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(BarCodeRuleActivity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent, bundle);
                                }
                            }
                            catch { }
                            break;
                        // Any other 程序 button only gets a notice. The message depends on the
                        // device type, and both dialog buttons just close it.
                        default:
                            try
                            {
                                User_Dialog ud2 = new User_Dialog(this, Resource.Style.MyDialog);
                                ud2.SetTitle(Android.Resource.String.DialogAlertTitle);
                                if (CommonVariable.System_IsPDA == true)
                                {
                                    ud2.SetMessage("功能" + btn.Text.Trim() + "暂未开放");
                                }
                                else
                                {
                                    ud2.SetMessage("该功能电脑系统暂无");
                                }
                                ud2.SetButton2("取消", delegate { });
                                ud2.SetButton1("确定", delegate { });
                                ud2.Show();
                            }
                            catch { }
                            // Nothing follows the switch, so this ends the handler just as break
                            // would.
                            return;

                    }

                }
                else if (tag1 == "特殊")
                {
                    // This route needs IMain even though the call goes through User_ChangeClass;
                    // with IMain null the tap does nothing.
                    if (FentaRix.Global_Variables.IMain != null)
                    {
                        //把当前单据的类型存入bundle中，供生单界面使用
                        Bundle bundle = new Bundle();
                        bundle.PutString("单据大类", btn.Text.Trim());
                        // 处理 is always true on this route, and 单据大类 carries the trimmed button
                        // text.
                        bundle.PutBoolean("处理", true);
                        bundle.PutString("引用", "");
                        User_ChangeClass.GoTo_AddMessage(this, bundle, btn.Text.Trim());
                    }
                }
                else if (tag1 == "报表")
                {
                    // The button text goes inside single quotes in this filter, so a quote in the
                    // text makes Select throw, and a text with no matching menu row makes [0]
                    // throw. Either way the outer catch ends the tap with nothing shown.
                    string formName = CommonVariable.DataSet_XML_Message.Tables["菜单数据"]
                        .Select("应用" + "='" + btn.Text.Trim() + "'")[0]["窗体名"].ToString();
                    Bundle bundle2 =new Bundle();
                    bundle2.PutString("报表名称", btn.Text.Trim());
                    bundle2.PutString("窗体名", formName);
                    User_ChangeClass.GoTo_Report_Data(this, bundle2, btn.Text.Trim());
                }
            }
            catch { }
        }
    }
}
