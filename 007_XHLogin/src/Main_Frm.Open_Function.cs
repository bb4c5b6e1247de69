/*
 * Routes a menu function name to the screen or dialog that handles it, as one part of the main
 * activity. Most cases build a Bundle and first pass the request to Global_Variables.IMain through
 * a matching GoTo_ call. Only when that call returns false does the code start its own built-in
 * activity, with the same bundle or a fresh one. A few cases show a dialog instead: a payment
 * entry form, a module password prompt backed by the settings SQLite store, and yes/no
 * confirmations whose handlers are methods of this activity. Any name that matches no case goes to
 * the default branch, which treats it as a bill and hands it to IMain.GoTo_New. Most cases wrap
 * their work in an empty catch, so a failure ends the call without any message.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Renderscripts;
using Android.Runtime;
using Android.Text.Style;
using Android.Util;
using System;
using System.Data;
using System.Diagnostics;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using System.Data.SqlClient;
using Java.IO;
using Java.Util;
using Java.Lang;
using Math = System.Math;
using FentaRix;
namespace XH_Login
{
    /// <summary>
    /// 之前的主界面
    /// </summary>
    public partial class Main_Frm:Android.App.Activity
    {

        /// <summary>
        /// 打开单据或者模块
        /// </summary>
        /// <param name="FunctionName">模块名</param>
        /// <param name="GroupType">模块分组</param>
        public void Open_Function(string FunctionName, string GroupType)
        {
            // The match is on the exact, case-sensitive function name. Every case ends with break
            // except the payment case, which can return early.
            switch (FunctionName)
            {

                #region 不做任何提示
                // On a PDA this reports through MessgeError, passing a null argument, three empty
                // strings and true. On any other device the case does nothing.
                case "DeputeActivity"://码上使用
                    {
                        try
                        {
                            // Any exception from reading System_IsPDA or from MessgeError is
                            // swallowed by the empty catch below.
                            if(Global_Variables.CommonVariable.System_IsPDA)
                            {
                                Global_Variables.FunctionSet.MessgeError(this, null, "", "", "", true);
                            }
                        }
                        catch { }
                        break;
                    }
                    // Builds a payment form and checks that the three WxPayConfig values are set.
                    // It then shows the form in a dialog whose confirm button validates the input
                    // before closing.
                    case "PayActivity"://微信支付
                    {
                        try
                        {
                            // Both edit boxes are passed by ref. After Pay_SelectType returns,
                            // these variables hold whatever instances it left in them, and the
                            // confirm handler reads those instances.
                            EditText Money_Edit = new EditText(this);
                            EditText PayCode_Edit = new EditText(this);
                            LinearLayout View = FentaRix.WxPayApi.Pay_SelectType(this, false, "", ref Money_Edit, ref PayCode_Edit);
                            // If APPID, MCHID or KEY is an empty string, the user is told to fill
                            // them in under settings and the whole method returns. The dialog is
                            // never created, although the form view above has already been built.
                            if (FentaRix.WxPayConfig.APPID == "" || FentaRix.WxPayConfig.MCHID == "" || FentaRix.WxPayConfig.KEY == "")
                            {
                                Toast.MakeText(this, @"请在设置-支付设置菜单中设置:微信公众账号及微信支付密钥", ToastLength.Long).Show();
                                return;
                            }
                            // This dialog takes its style from the FentaRix resource class, while
                            // the other dialogs in this method use this project's
                            // Resource.Style.MyDialog.
                            var Pay_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                            Pay_Dialog.SetTitle("微信支付");
                            Pay_Dialog.SetTitleSize(25);
                            Pay_Dialog.SetMessageView(View);
                            // Button2 is the confirm action. It reads the two edit boxes captured
                            // by the lambda when it runs, not when it is attached.
                            Pay_Dialog.SetButton2("确定", (e, i) =>
                            {
                                // IsColse is cleared first so that an early return on bad input
                                // leaves it false. It is set to true only after both checks pass,
                                // just before Dismiss.
                                Pay_Dialog.IsColse = false;
                                double money = 0;
                                // The amount must parse as a double and be strictly positive.
                                // "12.5" passes; "0", "-3" and "abc" all show the amount message
                                // and return with the flag still false.
                                if (double.TryParse(Money_Edit.Text, out money) == false || money <= 0)
                                {
                                    Toast.MakeText(this, "请输入正确的金额", ToastLength.Short).Show();
                                    return;
                                }

                                // Only the length of the collection code is checked. Any
                                // 18-character text passes, while a 17- or 19-character code is
                                // refused with the code message.
                                if (PayCode_Edit.Text.Length != 18)
                                {
                                    Toast.MakeText(this, "请输入正确的收款码", ToastLength.Short).Show();
                                    return;
                                }
                                Pay_Dialog.IsColse = true;
                                Pay_Dialog.Dismiss();
                            });
                            // Cancel dismisses the dialog without reading either field.
                            Pay_Dialog.SetButton1("取消", (e, i) => {
                                Pay_Dialog.Dismiss();
                            });
                            Pay_Dialog.Show();
                            // The view's height is set after Show(), using the value
                            // GetAndroid_Height returns for 220. If LayoutParameters is still null
                            // at this point, the exception ends up in the empty catch.
                            View.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(220);
                        }
                        catch { }
                        break;
                    }
                // Loads the module password from the settings database, creating the table and its
                // row on first use. It then shows a password prompt whose buttons are wired to the
                // ModulePasswordState instance.
                case "ModulePassword"://模块密码
                    {
                        try
                        {
                            // passwordState carries the owning activity, the loaded password and
                            // the dialog, so VerifyModulePassword can compare the user's entry
                            // with the value read here.
                            ModulePasswordState passwordState = new ModulePasswordState();
                            passwordState.Owner = this;
                            try
                            {
                                // The default string is assigned before any database work. If any
                                // step in this inner try throws, modulePwd still holds a usable
                                // value.
                                passwordState.modulePwd = "MODULE_PASSWORD_PLACEHOLDER";
                                string sql = "CHECK_MODULE_PASSWORD_TABLE_SQL";
                                // The scalar from the table check is converted to Int16; zero
                                // means the table does not exist yet. A value that cannot convert
                                // throws, and the catch below restores the default.
                                if (Convert.ToInt16(Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Setting, sql, false, 60, false, true)) == 0)
                                {
                                    // The table is created only when the count was zero, so
                                    // repeated calls do not try to create it again.
                                    sql = "CREATE_MODULE_PASSWORD_TABLE_SQL";
                                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Setting, sql, false, 60, false, true);
                                }
                                // The row is checked the same way as the table, after the table is
                                // known to exist.
                                sql = "CHECK_MODULE_PASSWORD_ROW_SQL";
                                if (Convert.ToInt16(Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Setting, sql, false, 60, false, true)) == 0)
                                {
                                    // The insert statement places the current OpenID between two
                                    // fixed SQL fragments. SqlConvertSqlite takes the text by ref
                                    // and may rewrite it before it runs against SQLite.
                                    sql = "INSERT_MODULE_PASSWORD_ROW_SQL_START" + Global_Variables.CommonVariable.OpenID + "INSERT_MODULE_PASSWORD_ROW_SQL_END";
                                    PubFunction.SqlConvertSqlite(ref sql);
                                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Setting, sql, false, 60, false, true);
                                }
                                sql = "SELECT_MODULE_PASSWORD_SQL";
                                // Reads the stored password. A null scalar would make ToString
                                // throw, and the catch then sets the default.
                                passwordState.modulePwd = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Setting, sql, false, 60, false, true).ToString();
                                // An empty stored value also falls back to the default, so
                                // modulePwd is never null or empty once this block ends.
                                if (string.IsNullOrEmpty(passwordState.modulePwd))
                                {
                                    passwordState.modulePwd = "MODULE_PASSWORD_PLACEHOLDER";
                                }
                            }
                            catch
                            {
                                passwordState.modulePwd = "MODULE_PASSWORD_PLACEHOLDER";
                            }
                            // The dialog is stored on passwordState instead of a local variable,
                            // so the verify handler can reach it.
                            passwordState.Module_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                            passwordState.Module_Dialog.SetDialogType(1, true, InputTypes.Null);
                            passwordState.Module_Dialog.IsPassWordType = true;
                            passwordState.Module_Dialog.SetTitle("请输入模块密码");
                            // Button1 is an empty handler, so any closing on cancel is left to
                            // User_Dialog itself.
                            passwordState.Module_Dialog.SetButton1("取消", (e, i) => { return; });
                            // Button2 hands off to this activity's OpenChangePassword. Button3
                            // calls passwordState.VerifyModulePassword, which holds the loaded
                            // password.
                            passwordState.Module_Dialog.SetButton2("修改密码", OpenChangePassword);
                            passwordState.Module_Dialog.SetButton3("确定", passwordState.VerifyModulePassword);
                            // SetCancelable(false) is called before Show, so the prompt is meant
                            // to close only through its own buttons.
                            passwordState.Module_Dialog.SetCancelable(false);
                            passwordState.Module_Dialog.Show();
                        }
                        catch { }
                        break;
                    }
                   
                // Opens ChangeLoginPw directly, without asking IMain first and without any extras.
                case "ChargeSEdit"://修改登录密码
                    {
                        try
                        {
                            Intent intent = new Intent(this, typeof(XH_Bill.ChangeLoginPw));
                            StartActivity(intent);
                        }
                        catch { }
                        break;
                    }
                // IMain gets the first chance. If GoTo_VersionMessage returns false,
                // VersionMessageActivity opens with the same bundle, so any extras that call wrote
                // travel with the intent.
                case "VersionUp_Scan"://扫描版本升级
                    {
                        try
                        {
                            // When IMain is null the case does nothing, not even the fallback. The
                            // same holds for every IMain-guarded case below.
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_VersionMessage(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(XH_Bill.VersionMessageActivity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }

                // Same pattern: GoTo_OrderEdit_List first, then OrderEdit_ListActivity with the
                // shared bundle.
                case "OrderEditCount"://调订数量
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_OrderEdit_List(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(OrderEdit_ListActivity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // This case has no fallback activity. The result of GoTo_GoodsMessage is ignored,
                // so only IMain decides whether anything opens.
                case "SET_PDA_INFOR"://商品明细
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                Global_Variables.IMain.GoTo_GoodsMessage(this, bundle);
                            }
                        }
                        catch { }
                        break;
                    }
                // GoTo_PrintFrm first; on false, FentaRix.PrintFrm opens with the shared bundle.
                case "SET_PDA_PrintTIp"://打印授权
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_PrintFrm(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(FentaRix.PrintFrm));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // GoTo_PrintFormat first; on false, FentaRix.PrintFormat opens with the shared
                // bundle.
                case "PrintFormat"://打印自定义
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_PrintFormat(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(FentaRix.PrintFormat));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // The case label is a literal Chinese string, so the caller must pass exactly that
                // text. The fallback is DefaultFrm.
                case "成数比例设置":
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_DefaultFrm(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(XH_Bill.DefaultFrm));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }


                // The fallback intent carries a separate, empty bundle. DataDown therefore opens
                // with no PageButton extra here, unlike the two stock cases below that use the
                // same GoTo_Data_Down call.
                case "Form_Data_Down"://电脑数据
                    {

                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                            if (!Global_Variables.IMain.GoTo_Data_Down(this, bundle))
                            {
                                Bundle _bundle = new Bundle();
                                Intent intent = new Intent(this, typeof(XH_Bill.DataDown));
                                intent.PutExtras(_bundle);
                                StartActivity(intent);
                            }
                            }
                        }
                        catch { }
                        break;
                    }
                // This case skips IMain and has no try. DataDown opens even when IMain is null,
                // and an exception from StartActivity reaches the caller of Open_Function.
                case "VIPDown_SEdit"://零售
                    {
                        //消费卡个性设置

                        Bundle _bundle = new Bundle();
                        // Uses the same PageButton key as the stock cases, here with the value
                        // VIPDown_SEdit.
                        _bundle.PutString("PageButton", "VIPDown_SEdit");
                        Intent intent = new Intent(this, typeof(XH_Bill.DataDown));
                        intent.PutExtras(_bundle);
                        StartActivity(intent);
                        break;
                    }
                // GoTo_FTP_Down first; on false, FTP_Down_Activity opens with the shared bundle.
                case "Form_FTP_Down"://FTP
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_FTP_Down(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(XH_Bill.FTP_Down_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // Both the IMain call and the fallback receive PageButton set to Stock_Down, in
                // two separate bundles, so DataDown sees the same value whichever path runs.
                case "Form_Stock_Down":////库存
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundleUD = new Bundle();
                                bundleUD.PutString("PageButton", "Stock_Down");
                            if (!Global_Variables.IMain.GoTo_Data_Down(this, bundleUD))
                            {
                                Bundle bundle = new Bundle();
                                bundle.PutString("PageButton", "Stock_Down");
                                Intent intent = new Intent(this, typeof(XH_Bill.DataDown));
                                intent.PutExtras(bundle);
                                StartActivity(intent);
                            }
                            }
                        }
                        catch { }
                        break;
                    }
                // Same as the case above but with PageButton Stock_Query_Down. These cases share
                // GoTo_Data_Down and DataDown and differ only in that value.
                case "Stock_Query_Down"://库存
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundleUD = new Bundle();
                                bundleUD.PutString("PageButton", "Stock_Query_Down");
                            if (!Global_Variables.IMain.GoTo_Data_Down(this, bundleUD))
                            {
                                Bundle bundle = new Bundle();
                                bundle.PutString("PageButton", "Stock_Query_Down");
                                Intent intent = new Intent(this, typeof(XH_Bill.DataDown));
                                intent.PutExtras(bundle);
                                StartActivity(intent);
                            }
                            }
                        }
                        catch { }
                        break;
                    }
                // GoTo_TrialVersion first; on false, TrialVersion_Activity opens with the shared
                // bundle.
                case "Form_ButtonTest"://试用
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_TrialVersion(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(FentaRix.TrialVersion_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // GoTo_OpenImage first; on false, OpenImage_Activity opens with the shared bundle.
                case "Bill_Image":
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_OpenImage(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(FentaRix.OpenImage_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }

                // GoTo_ModuleSeting first; on false, ModuleSeting opens with the shared bundle.
                case "ModuleSetup"://模块设置
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_ModuleSeting(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(XH_Bill.ModuleSeting));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // The fallback picks one of three upload-centre activities. Is_ColorSize is
                // checked first, so when both flags are true the colour-size one opens; Is_OpenSN
                // matters only when Is_ColorSize is false.
                case "UpLoad_Center"://上传中心
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_Bill_UpLoad_Center(this, bundle))
                                {
                                    if (Global_Variables.Is_ColorSize)
                                    {
                                        Intent intent = new Intent(this, typeof(MelriVia.Bill_FZ_UpLoad_Center_Activity));
                                        intent.PutExtras(bundle);
                                        // StartActivity(intent, bundle) passes the bundle twice:
                                        // as extras on the intent and as the options argument of
                                        // the two-parameter overload.
                                        StartActivity(intent, bundle);
                                    }
                                    else if (Global_Variables.Is_OpenSN)
                                    {
                                        Intent intent = new Intent(this, typeof(XH_Bill_SN.Bill_SN_UpLoad_Center_Activity));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent, bundle);
                                    }
                                    else
                                    {
                                        Intent intent = new Intent(this, typeof(XH_Bill.Bill_UpLoad_Center_Activity));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent, bundle);
                                    }
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // bundle_UpLoad goes only to IMain. The fallback builds a fresh empty bundle, so
                // nothing GoTo_BlueTooth writes reaches BlueToothActivity.
                case "Form_Bluetooth"://蓝牙
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle_UpLoad = new Bundle();
                                if (!Global_Variables.IMain.GoTo_BlueTooth(this, bundle_UpLoad))
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(FentaRix.BlueToothActivity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // GoTo_SetBarCode first; on false, SetBarCodeActivity opens with the shared
                // bundle.
                case "SetBarCodeRule"://码规则
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_SetBarCode(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(XH_Message.SetBarCodeActivity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // GoTo_SetDiff first; on false, Diff_Activity opens with the shared bundle.
                case "SET_CHECK_DIFF"://差异查询
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_SetDiff(this, bundle))

                                {
                                    Intent intent = new Intent(this, typeof(XH_Bill.Diff_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // This case name maps to GoTo_CollectPriceTag and the CollectPriceTag activity.
                case "FinanceBounsDistribution":
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_CollectPriceTag(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(XH_Bill.CollectPriceTag));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // GoTo_OnLine_Inventory first; on false, OnLine_Inventory_Activity opens with the
                // shared bundle.
                case "StockCheck":////线上盘点
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_OnLine_Inventory(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(XH_Bill.OnLine_Inventory_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // GoTo_OffLine_Inventory first; on false, OffLine_Inventory_Activity opens with
                // the shared bundle.
                case "UnlineStockCheck"://线下盘点
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_OffLine_Inventory(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(XH_Bill.OffLine_Inventory_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // GoTo_Version_Update first; on false, VersionUp_Activity opens with the shared
                // bundle.
                case "SET_VERSION_UP"://版本升级
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_Version_Update(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(FentaRix.Version_Update.VersionUp_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // The fallback passes the bundle both as extras and as the StartActivity options
                // argument.
                case "LocationActivity"://gps信息
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle = new Bundle();
                                if (!Global_Variables.IMain.GoTo_GPS(this, bundle))
                                {
                                    Intent intent = new Intent(this, typeof(FentaRix.GPS_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent, bundle);
                                }
                            }
                        }
                        catch { }
                        break;
                    }
                // As in the Bluetooth case, IMain receives bundle_UpLoad, while
                // BarCodeRuleActivity gets a new empty bundle as both extras and options.
                case "SetCodeRule"://码打印规则
                    {
                        try
                        {
                            if (Global_Variables.IMain != null)
                            {
                                Bundle bundle_UpLoad = new Bundle();
                                if (!Global_Variables.IMain.GoTo_BarCodeRule(this, bundle_UpLoad))
                                {
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(BarCodeRuleActivity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent, bundle);
                                }
                            }
                        }
                        catch { }
                        break;
                    }

                #endregion
                // Cases from here ask for confirmation before acting. "是" runs ShowErrorLogUpload
                // and "否" is an empty handler. There is no try here, so an exception while
                // building the dialog reaches the caller.
                case "CheckVersion"://上传升级
                    {
                        User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        // The title is the platform's standard alert-title string resource, not
                        // project text.
                        dialog.SetTitle(global::Android.Resource.String.DialogAlertTitle);
                        dialog.SetMessage("确定要将系统上传至升级最新服务器吗？");
                        dialog.SetButton2("是", ShowErrorLogUpload);
                        dialog.SetButton1("否", (s, e) => { return; });
                        dialog.Show();
                        break;
                    }

                // Same shape as the case above, but confirming runs ShowWinceDbUpload.
                case "CheckVersionDown":
                    {
                        User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        dialog.SetTitle(global::Android.Resource.String.DialogAlertTitle);
                        dialog.SetMessage("确定要从升级最新服务器下载系统版本吗？");
                        dialog.SetButton2("是", ShowWinceDbUpload);
                        dialog.SetButton1("否", (s, e) => { return; });
                        dialog.Show();
                        break;
                    }

                // Only the message differs by device: a PDA is asked about its local database,
                // other devices about the database connection. Both paths run
                // CheckDatabaseConnection on confirm.
                case "CheckDataBase"://数据库检测
                    {
                        try
                        {
                            User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                            dialog.SetTitle(global::Android.Resource.String.DialogAlertTitle);
                            if (Global_Variables.CommonVariable.System_IsPDA)
                            {
                                dialog.SetMessage("确定要检测本机数据库吗？");
                            }
                            else
                            {
                                dialog.SetMessage("确定要检测数据库连接吗？");
                            }
                            dialog.SetButton2("确定", CheckDatabaseConnection);
                            dialog.SetButton1("取消", (s, e) => { return; });
                            dialog.Show();
                        }
                        catch { }
                        break;
                    }


                // Any name not matched above is treated as a bill and opened through
                // IMain.GoTo_New.
                default:
                    {
                        //单据
                        bool IsPopup = true;
                        // IsPopup stays true when Open_Bill finds no row, or when the row's 分组名称
                        // column has text. It becomes false only when a row exists and that column
                        // is empty; for example, a group name of "" gives false.
                        DataRow dr = Global_Variables.FunctionSet.Open_Bill(FunctionName);
                        if (dr != null)
                        {
                            // A DBNull value in this column also turns into "" through ToString,
                            // so a missing group name counts as empty and sets IsPopup to false.
                            if (dr["分组名称"].ToString() == "")
                            {
                                IsPopup = false;
                            }
                        }

                        // This branch has no try, so an exception from Open_Bill or GoTo_New
                        // reaches the caller. When IMain is null, nothing opens.
                        if (Global_Variables.IMain != null)
                        {
                            Global_Variables.IMain.GoTo_New(this, FunctionName, IsPopup);
                        }
                        break;
                    }
            }
        }

    }
}
