/*
 * Handles the two kinds of taps on this bill-entry activity: left-side function buttons and rows
 * in the goods list. Left_Btn_Click first checks the bill named by the button through Open_Bill.
 * It then reads a two-part Tag on the button to decide whether the current device type may use it
 * and which handler family runs: built-in screens picked by button text, an add-message screen, or
 * a report whose SQL comes from the shared XML dataset. Most built-in screens are first offered to
 * Global_Variables.IMain and are opened locally only when IMain is null or returns false.
 * Goods_ListView_ItemClick opens the serial-number view only after checks on SN_Privilege,
 * Get_Goods_IsSN and the shared System_IsDialogState flag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;

using FentaRix;
using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// Routes a tap on one of the left-side buttons. The button's Text selects the action, and
        /// its Tag, written as "P1,P2", selects the handler family (P1) and the device restriction
        /// (P2). Any exception in the body ends in the outer catch and is dropped without a
        /// message. This includes a null Tag, a Tag with no comma, and a report name with no
        /// matching row.
        /// </summary>
        protected void Left_Btn_Click(object sender, EventArgs e)
        {
            try
            {
                Button Btn = (Button)sender;

                // Open_Bill runs for every button, including 查询, before any other check. A
                // non-null row whose UserName is an empty string stops the click with the
                // occupied-by-another-terminal toast. A null row lets the click continue.
                DataRow _Row = Global_Variables.FunctionSet.Open_Bill(Btn.Text.Trim());
                if (_Row != null)
                {
                    if (_Row["UserName"].ToString() == "")
                    {
                        Toast.MakeText(this, "单据被其他终端占用，请选择其它单据！", ToastLength.Short).Show();
                        return;
                    }
                }

                // Compared untrimmed, unlike the trimmed text passed to Open_Bill and to the
                // switch below, so 查询 with surrounding spaces falls through to the Tag handling.
                // This branch always returns, so the Tag is never read for this button, and dialog
                // errors are swallowed by the inner catch.
                if (Btn.Text == "查询")
                {
                    try
                    {
                        User_Dialog Builder = new User_Dialog(this, Resource.Style.MyDialog);
                        Builder.SetTitle(Android.Resource.String.DialogAlertTitle);
                        Builder.SetMessage("查询其它单据？");

                        // Confirming calls ResetSqlServerConnection, and cancel only closes the
                        // dialog. Button2 carries the confirm action and Button1 the empty cancel
                        // handler; the version-switch dialog below uses the same pairing.
                        Builder.SetButton2("确定", ButtonHandlers.Instance.ResetSqlServerConnection);
                        Builder.SetButton1("取消", (S, E) => { return; });
                        Builder.Show();
                    }
                    catch
                    {
                                
                    }
                    return;
                }

                //  右边按钮的权限检查
                String Split_RightColumn = Btn.Tag.ToString();
                // Splitting on ',' gives P1 at index 0 and P2 at index 1, so a Tag of "PC上可用,不限制"
                // yields P1 = "PC上可用" and P2 = "不限制". Parts after the second are ignored, and a
                // Tag without a comma throws at index 1.
                String Split_RightColumn_P1 = Split_RightColumn.Split(new Char[] { ',' })[0].ToString();
                String Split_RightColumn_P2 = Split_RightColumn.Split(new Char[] { ',' })[1].ToString();
                // P2 can only block a tap. "PC上可用" is refused when System_IsPDA is true, and
                // "仅在PAD上使用" is refused when it is false. "不限制" and any other value let every
                // device through. For example, P2 = "PC上可用" on a PDA shows the computer-only toast
                // and returns.
                if(Split_RightColumn_P2 != "不限制")
                {
                    if (Global_Variables.CommonVariable.System_IsPDA)
                    {
                        if(Split_RightColumn_P2 == "PC上可用")
                        {
                            Toast.MakeText(this, "该按钮只能在电脑端操作！", ToastLength.Short).Show();
                            return;
                        }
                    }
                    else
                    {
                        if (Split_RightColumn_P2 == "仅在PAD上使用")
                        {
                            Toast.MakeText(this, "该按钮只能在手持端操作！", ToastLength.Short).Show();
                            return;
                        }
                    }
                }

                //  右边按钮的事件响应   
                if (Split_RightColumn_P1 == "PC上可用") 
                {
                    // P1 = "PC上可用" picks built-in actions by trimmed button text. Text with no
                    // matching case does nothing, and the return after the switch keeps these
                    // buttons out of the P1 branches below. P1 is compared with the same strings
                    // as P2, but here it only decides which handler family runs.
                    switch (Btn.Text.Trim())
                    {
                        case "采集订货":
                            try
                            {
                                // A new collection can start only when the current bill table has
                                // no rows; otherwise the user is told to save first. The dialog
                                // offers either picking an existing bill (OpenBillListClick) or
                                // creating a new order (OpenOrderEditClick).
                                if (D_DataTable.Rows.Count == 0)
                                {
                                    User_Dialog Build = new User_Dialog(this, Resource.Style.MyDialog);

                                    Build.SetTitle("【" + BillName + "】采集");
                                    Build.SetMessage("是否新建要采集的订单？");

                                    Build.SetButton1("选择单据", OpenBillListClick);
                                    Build.SetButton2("新建订单", OpenOrderEditClick);
                                    Build.Show();
                                }
                                else
                                {
                                    Global_Variables.FunctionSet.MessgeError(this, null, "请先保存当前单据！", "", "", true);
                                }
                            }
                            catch { }
                            break;
                        case "商品列表":
                            try
                            {
                                // The goods list is reachable only through IMain. With IMain null
                                // nothing happens, and the result of GoTo_GoodsMessage is not
                                // checked.
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    Global_Variables.IMain.GoTo_GoodsMessage(this, Object);
                                }
                            }
                            catch { }
                            break;
                        case "退库单":
                            try
                            {
                                // This is the pattern for most screen cases below. IMain's GoTo_
                                // method is offered the screen first. The local activity (here
                                // PrintFrm) is started with the same bundle only when that method
                                // returns false or when IMain is null.
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_PrintFrm(this, Object))
                                    {
                                        Intent intent = new Intent(this, typeof(PrintFrm));
                                        intent.PutExtras(Object);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle Object = new Bundle();
                                    Intent intent = new Intent(this, typeof(PrintFrm));
                                    intent.PutExtras(Object);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "打印格式":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_PrintFormat(this, Object))
                                    {
                                        Intent intent = new Intent(this, typeof(PrintFormat));
                                        intent.PutExtras(Object);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle Object = new Bundle();
                                    Intent intent = new Intent(this, typeof(PrintFormat));
                                    intent.PutExtras(Object);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "下载单据":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_DefaultFrm(this, Object))
                                    {
                                        Intent intent = new Intent(this, typeof(DefaultFrm));
                                        intent.PutExtras(Object);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle Object = new Bundle();
                                    Intent intent = new Intent(this, typeof(DefaultFrm));
                                    intent.PutExtras(Object);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "数据下传":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    // The DataDown screen receives "DataDown" under the
                                    // ErrorReturn_Help key on both paths. The fallback inside the
                                    // IMain branch builds a new, identical bundle instead of
                                    // reusing the one given to GoTo_Data_Down.
                                    Object.PutString(Global_Variables.ErrorReturn_Help, "DataDown");
                                    if (!Global_Variables.IMain.GoTo_Data_Down(this, Object))
                                    {
                                        Bundle _Object = new Bundle();
                                        _Object.PutString(Global_Variables.ErrorReturn_Help, "DataDown");
                                        Intent intent = new Intent(this, typeof(DataDown));
                                        intent.PutExtras(_Object);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle Object = new Bundle();
                                    Object.PutString(Global_Variables.ErrorReturn_Help, "DataDown");
                                    Intent intent = new Intent(this, typeof(DataDown));
                                    intent.PutExtras(Object);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "图片查看":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_OpenImage(this, Object))
                                    {
                                        Intent intent = new Intent(this, typeof(OpenImage_Activity));
                                        intent.PutExtras(Object);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle Object = new Bundle();
                                    Intent intent = new Intent(this, typeof(OpenImage_Activity));
                                    intent.PutExtras(Object);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "上传中心":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_Bill_UpLoad_Center(this, Object))
                                    {
                                        Intent intent = new Intent(this, typeof(Bill_UpLoad_Center_Activity));
                                        intent.PutExtras(Object);
                                        // This case passes the bundle both as intent extras and as
                                        // the StartActivity options argument; the GPS and
                                        // barcode-rule cases do the same.
                                        this.StartActivity(intent, Object);
                                    }
                                }
                                else
                                {
                                    Bundle Object = new Bundle();
                                    Intent intent = new Intent(this, typeof(Bill_UpLoad_Center_Activity));
                                    intent.PutExtras(Object);
                                    this.StartActivity(intent, Object);
                                }
                            }
                            catch { }
                            break;
                        case "连接蓝牙":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_BlueTooth(this, Object))
                                    {
                                        Intent intent = new Intent(this, typeof(BlueToothActivity));
                                        intent.PutExtras(Object);
                                        this.StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle Object = new Bundle();
                                    Intent intent = new Intent(this, typeof(BlueToothActivity));
                                    intent.PutExtras(Object);
                                    this.StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        case "扫描条码":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    // Like the goods list, barcode scanning setup runs only
                                    // through IMain and has no local fallback.
                                    Global_Variables.IMain.GoTo_SetBarCode(this, Object); 
                                }
                            }
                            catch { }
                            break;
                        case "采集数据":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    // Unlike the other screens, CollectPriceTag has no branch for
                                    // a null IMain, so with IMain null the tap does nothing.
                                    if (!Global_Variables.IMain.GoTo_CollectPriceTag(this, Object))
                                    {
                                        Intent intent = new Intent(this, typeof(CollectPriceTag));
                                        intent.PutExtras(Object);
                                        this.StartActivity(intent);
                                    }
                                }
                            }
                            catch { }
                            break;
                        case "定位信息":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_GPS(this, Object))
                                    {
                                        Intent intent = new Intent(this, typeof(GPS_Activity));
                                        intent.PutExtras(Object);
                                        this.StartActivity(intent, Object);
                                    }
                                }
                                else
                                {
                                    Bundle Object = new Bundle();
                                    Intent intent = new Intent(this, typeof(GPS_Activity));
                                    intent.PutExtras(Object);
                                    this.StartActivity(intent, Object);
                                }
                            }
                            catch { }
                            break;
                        case "条码规则":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle Object = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_BarCodeRule(this, Object))
                                    {
                                        // The fallback builds a fresh empty bundle instead of
                                        // passing Object on. Anything GoTo_BarCodeRule may have
                                        // put into Object is therefore not carried to
                                        // BarCodeRuleActivity.
                                        Bundle _Object = new Bundle();
                                        Intent intent = new Intent(this, typeof(BarCodeRuleActivity));
                                        intent.PutExtras(_Object);
                                        this.StartActivity(intent, _Object);
                                    }
                                }
                                else
                                {
                                    Bundle Object = new Bundle();
                                    Intent intent = new Intent(this, typeof(BarCodeRuleActivity));
                                    intent.PutExtras(Object);
                                    this.StartActivity(intent, Object);
                                }
                            }
                            catch { }
                            break;
                        case "切换版本":
                            try
                            {
                                User_Dialog Builder = new User_Dialog(this, Resource.Style.MyDialog);
                                Builder.SetTitle(Android.Resource.String.DialogAlertTitle);
                                // The prompt names the other edition: on a PDA it offers the
                                // computer edition, and otherwise the PDA edition. Confirming
                                // calls TogglePdaMode.
                                if (Global_Variables.CommonVariable.System_IsPDA)
                                {
                                    Builder.SetMessage("当前软件不是工房管家电脑版本，是否切换为工房管家电脑版本上使用？");
                                }
                                else
                                {
                                    Builder.SetMessage("当前软件不是工房管家PDA版本，是否切换为工房管家PDA版本上使用？");
                                }
                                Builder.SetButton2("确定", TogglePdaMode);
                                Builder.SetButton1("取消", (S, E) => { return; });

                                Builder.Show();

                            }
                            catch
                            {
                                
                            }
                            break;
                    }
                    return;
                }
                // P1 = "仅在PAD上使用" opens the add-message screen for the button's text, with
                // IS_Button true and an empty Table_ID. It requires IMain to be non-null even
                // though the call goes through User_ChangeClass, so with IMain null the tap is
                // silent. A P1 matching none of the three values does nothing.
                if (Split_RightColumn_P1 == "仅在PAD上使用")
                {
                    if (Global_Variables.IMain != null)
                    {
                        Bundle extras = new Bundle();
                        extras.PutString("BillName", Btn.Text.Trim());
                        extras.PutBoolean("IS_Button", true);
                        extras.PutString("Table_ID", "");
                        User_ChangeClass.GoTo_AddMessage(this, extras, Btn.Text.Trim());
                    }
                }
                else if (Split_RightColumn_P1 == "不限制")
                {
                    // Finds the row in bm_pubreport1 whose A_Name equals the trimmed button text.
                    // Single quotes are doubled so the DataTable.Select filter literal stays
                    // intact; a name like A'B becomes 'A''B'. Only the first match's Sql is used,
                    // and no match throws at [0], which the outer catch drops.
                    string vls_Sql = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["bm_pubreport1"].Select(" A_Name = '" + Btn.Text.Trim().Replace("'", "''") + "' ")[0]["Sql"].ToString();
                    Bundle extras_ = new Bundle();
                    extras_.PutString("BillName", Btn.Text.Trim());
                    extras_.PutString("Sql", vls_Sql);
                    // The report screen receives the button text as BillName and the looked-up SQL
                    // text under Sql.
                    User_ChangeClass.GoTo_Report_Data(this, extras_, Btn.Text.Trim());
                }
            }
            catch
            {

            }
        }

        #region **********  列表选择  **********

        /// <summary>
        /// Opens the serial-number view for the tapped goods row. An SN_Privilege with an empty
        /// SN_TableName ends the tap at once, while a null SN_Privilege skips that check. Errors,
        /// including a position outside D_DataTable, are reported through MessgeError with the bill
        /// name, or with an empty string when BillName is null.
        /// </summary>
        protected virtual void Goods_ListView_ItemClick(Object send, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (SN_Privilege != null)
                {
                    if(SN_Privilege.SN_TableName == "")
                    {
                        return;
                    }
                }

                DataRow _Row = D_DataTable.Rows[e.Position];
                // The goods ID is read from D_DataTable at the tapped position, not from _Row. It
                // is therefore the original row's value, even though _Row is passed by ref and may
                // be replaced. A false result stops the tap, and _Row is not used after this call.
                if (!SN_ChangeClass.Get_Goods_IsSN(this, BillName, ref _Row, D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString())) 
                {
                    return;
                }
                
                // System_IsDialogState is shared through Global_Variables. A tap arriving while it
                // is true only clears it and returns. A tap arriving while it is false sets it and
                // then shows the view. So when the flag is already set, the first tap is swallowed
                // and the second opens the serial list.
                if (Global_Variables.CommonVariable.System_IsDialogState)
                {
                    Global_Variables.CommonVariable.System_IsDialogState = false;
                    return;
                }

                Global_Variables.CommonVariable.System_IsDialogState = true;
                Goods_ListView_ItemClick_ShowSN(e.Position);
            }
            catch (Exception Mye)
            {
                Global_Variables.FunctionSet.MessgeError(this, Mye, "", "点击设置失败！", BillName == null ? "" : BillName, true);
            }
        }

        #endregion
    }
}
