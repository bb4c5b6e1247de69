/*
 * Handles the left-side function buttons and the goods-list taps of the bill check screen.
 * Left_Btn_Click refuses to act when the opened bill's close field is empty, then reads the button
 * Tag as "module,operation" to gate by device kind. It dispatches on the module. For "Button" it
 * switches on the button text and opens a screen, asking the Global_Variables.IMain hook first and
 * starting a local activity when the hook returns false or is absent. "TextView" and "Report" open
 * add or report pages. HandleItemClick toggles the shared CommonVariable.System_IsDialogState
 * flag, shows a progress dialog and starts Goods_ListView_Source_ItemClick_ShowColorSize on a
 * background task; that worker builds the size and color tables, checking IsThreadGO between
 * steps, then on the UI thread pads the size table, opens the size dialog and closes the progress
 * dialog.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Data;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using XH_Bill;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// LeftButton按钮方法
        /// </summary>
        protected void Left_Btn_Click(object sender, EventArgs e)
        {
            // Any exception in the handler is swallowed by the empty catch at the end, so the
            // click simply does nothing. This covers a sender that is not a Button, a null Tag, a
            // Tag without a comma and a report title with no matching row.
            try
            {
                // The button text serves twice: as the key passed to Open_Bill and as the switch
                // key that picks the screen to open.
                Button sender_button = (Button)sender;

                // The trimmed button text is used as the bill key. A null row skips the check
                // below, so the click goes on.
                System.Data.DataRow BillRow = FunctionSet.Open_Bill(sender_button.Text.Trim());            //获得该单据行信息
                // The click is blocked only when a row is found and its close field converts to
                // empty text. In that case the toast says a non-check bill may not be operated.
                if ((BillRow != null) && BillRow[Struct_Class.bfield_isclose].ToString()== "")                   //如果验过
                {
                    Toast.MakeText(this, "非验单不允许操作！", ToastLength.Short).Show();
                    return;
                }

                // The Tag must hold at least two comma-separated parts, e.g. "Button,全部"; only the
                // first two are read. With no comma, index 1 throws and the outer catch ends the
                // click.
                string tagString = sender_button.Tag.ToString();
                string moduleType = tagString.Split(',')[0].ToString();
                string OperationType = tagString.Split(',')[1].ToString();
                // "全部" (all) skips the device gating. Otherwise, e.g. Tag "Button,PDA" on a PDA
                // shows the toast and returns, while the same Tag on a phone goes on. Likewise
                // "手机" (phone) is stopped on a phone and goes on on a PDA.
                if (OperationType != "全部")
                {
                    if (CommonVariable.System_IsPDA)
                    {
                        if (OperationType == "PDA")
                        {
                            Toast.MakeText(this, "PDA下点击此按钮打开不同页面！", ToastLength.Short).Show();
                            return;
                        }
                    }
                    else
                    {
                        if (OperationType == "手机")
                        {
                            Toast.MakeText(this, "手机下点击此按钮打开不同页面！", ToastLength.Short).Show();
                            return;
                        }
                    }
                }

                // Text values that match no case fall through the switch, and nothing happens.
                // Module values other than Button, TextView and Report are ignored.
                if (moduleType == "Button")                //功能模块 Button
                {
                    switch (sender_button.Text.Trim())
                    {
                        #region 删除当前商品
                        case "删除当前商品":
                            try
                            {
                                // Any row in D_DataTable counts as material already entered and
                                // blocks deletion. With zero rows the user is asked to confirm
                                // before the bill is deleted.
                                if (D_DataTable.Rows.Count == 0)                    //如果没有进原料
                                {
                                    User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                                    dialog.SetTitle("警告！" + BillName + "还没有进相关原料！");
                                    dialog.SetMessage("请问是否删除此单据？");
                                    // DeleteBill runs only from the "是" (yes) button. The "否" (no)
                                    // handler has an empty body.
                                    dialog.SetButton1("是", delegate
                                    {
                                        DeleteBill();
                                    });
                                    dialog.SetButton2("否", delegate
                                    {
                                    });
                                    dialog.Show();
                                }
                                else
                                {
                                    FunctionSet.MessgeError(this, null, "有原料！不能删除！！", "", "", true);
                                }

                            }
                            catch { }
                            break;
                        #endregion

                        #region 商品管理
                        // This screen opens only through the hook. The hook's result is ignored,
                        // and there is no local fallback when IMain is null.
                        case "商品管理":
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
                        #endregion

                        #region 备货单
                        // The same pattern repeats in most cases below. A false return from the
                        // IMain hook means it did not open the screen, so the local activity is
                        // started with the same bundle. With no hook at all, the local activity is
                        // started directly.
                        case "备货单":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_PrintFrm(this, bundle))
                                    {
                                        Intent intent = new Intent(this, typeof(PrintFrm));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    // With no hook, a fresh empty bundle is put on the intent for
                                    // PrintFrm.
                                    Bundle bundle = new Bundle();
                                    Intent intent = new Intent(this, typeof(PrintFrm));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        #endregion

                        #region 单据打印
                        // Follows the hook-then-fallback pattern, with PrintFormat as the local
                        // screen.
                        case "单据打印":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_PrintFormat(this, bundle))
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
                        #endregion

                        #region 单据属性
                        // Follows the hook-then-fallback pattern, with DefaultFrm as the local
                        // screen.
                        case "单据属性":       //弹出此按钮指定的属性页
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_DefaultFrm(this, bundle))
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
                        #endregion

                        #region 主数据
                        case "主数据":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    // The FormText parameter tells the data download screen which
                                    // title or mode to use. It is set on every path into DataDown.
                                    bundle.PutString(Struct_Class.fpara_FormText, "主数据");                 //创建要打开的窗体所要传入的参数
                                    if (!Global_Variables.IMain.GoTo_Data_Down(this, bundle))
                                    {
                                        // The fallback builds a new bundle holding only FormText
                                        // instead of reusing the one passed to the hook.
                                        Bundle bundle_ = new Bundle();
                                        bundle_.PutString(Struct_Class.fpara_FormText, "主数据");                 //创建要打开的窗体所要传入的参数
                                        Intent intent = new Intent(this, typeof(DataDown));
                                        intent.PutExtras(bundle_);
                                        StartActivity(intent);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();
                                    bundle.PutString(Struct_Class.fpara_FormText, "主数据");                 //创建要打开的窗体所要传入的参数
                                    Intent intent = new Intent(this, typeof(DataDown));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent);
                                }
                            }
                            catch { }
                            break;
                        #endregion

                        #region 图片管理
                        // All six text values open the same image screen. The bundle stays empty,
                        // so the screen gets no hint about which of these buttons was pressed.
                        case "图片管理":
                        case "商品图片":
                        case "图片浏览":
                        case "图片上传":
                        case "图片下载":
                        case "拍照上传":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();

                                    if (!Global_Variables.IMain.GoTo_OpenImage(this, bundle))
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
                        #endregion

                        #region 上传中心
                        case "上传中心":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_Bill_UpLoad_Center(this,bundle))
                                    {
                                        Intent intent = new Intent(this, typeof(Bill_FZ_UpLoad_Center_Activity));
                                        intent.PutExtras(bundle);
                                        // The two-argument StartActivity passes the bundle as the
                                        // activity options as well as the intent extras.
                                        StartActivity(intent, bundle);
                                    }
                                }
                                else
                                {
                                    Bundle bundle = new Bundle();

                                    Intent intent = new Intent(this, typeof(Bill_FZ_UpLoad_Center_Activity));
                                    intent.PutExtras(bundle);
                                    StartActivity(intent, bundle);
                                }
                            }
                            catch { }
                            break;
                        #endregion

                        #region 蓝牙设置
                        case "蓝牙设置":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_BlueTooth(this,bundle))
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
                        #endregion

                        #region 条码设置
                        // Opens only through the hook. Nothing happens when IMain is null.
                        case "条码设置":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    Global_Variables.IMain.GoTo_SetBarCode(this, bundle);
                                }
                            }
                            catch { }
                            break;
                        #endregion

                        #region 采集商品条码
                        // These three texts open the price-tag collection screen. The fallback
                        // runs only when IMain exists and returns false; with a null IMain nothing
                        // opens.
                        case "采集商品条码":
                        case "采集条码":
                        case "价签采集":
                            try
                            {
                                if (Global_Variables.IMain !=null)
                                {
                                    Bundle bundle = new Bundle();

                                    if (!Global_Variables.IMain.GoTo_CollectPriceTag(this, bundle))
                                    {
                                        Intent intent = new Intent(this, typeof(CollectPriceTag));
                                        intent.PutExtras(bundle);
                                        StartActivity(intent);
                                    }
                                }
                            }
                            catch { }
                            break;
                        #endregion

                        #region GPS
                        // All five location and check-in texts open GPS_Activity. The bundle is
                        // again passed both as extras and as start options.
                        case "GPS":
                        case "GPS定位":
                        case "定位":
                        case "签到":
                        case "地图":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_GPS(this, bundle))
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
                        #endregion

                        #region 条码规则
                        case "条码规则":
                        case "条码解析":
                            try
                            {
                                if (Global_Variables.IMain != null)
                                {
                                    Bundle bundle = new Bundle();
                                    if (!Global_Variables.IMain.GoTo_BarCodeRule(this, bundle))
                                    {
                                        // The hook branch's fallback uses a new empty bundle and
                                        // the namespace-qualified FentaRix.BarCodeRuleActivity.
                                        // The no-hook branch names the type through the using
                                        // directive.
                                        Bundle bundle_ = new Bundle();
                                        Intent intent = new Intent(this, typeof(FentaRix.BarCodeRuleActivity));
                                        intent.PutExtras(bundle_);
                                        StartActivity(intent, bundle_);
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
                        #endregion

                        // Asks for confirmation with a device-specific message. On "是" it reads
                        // the logged-in user from the login settings and reports an error unless
                        // that user is "admin".
                        case "按钮设置":
                            try
                            {
                                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                                {
                                    // The title comes from Android's stock alert title string
                                    // resource, not from a literal.
                                    dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                                    if (CommonVariable.System_IsPDA)
                                    {
                                        dialog.SetMessage("PDA下操作此按钮打开的不同页面！要设置吗？");
                                    }
                                    else
                                    {
                                        dialog.SetMessage("手机下操作此按钮打开的不同页面！要设置吗？");
                                    }
                                    dialog.SetButton2("否", delegate
                                    {
                                    });
                                    dialog.SetButton1("是", (sender2, e2) =>
                                    {
                                        try
                                        {
                                            // The default "" makes a missing login setting compare
                                            // unequal to "admin", which shows the error message.
                                            if (FunctionSet.ReadLoginSetValue(this, "登陆用户", "").ToString() == "admin")
                                            {
                                            }
                                            else
                                            {
                                                FunctionSet.MessgeError(this, null, "admin 不是当前登录帐户！", "", "", true);
                                            }
                                        }
                                        catch { }
                                    });
                                }
                                dialog.Show();
                            }
                            catch { }
                            break;
                    }
                }
                else
                {
                    // The add page opens only when IMain is non-null, although the call itself
                    // goes through User_ChangeClass. The bundle carries the button text as grid
                    // name, IsFillIn true and an empty null-column name.
                    if (moduleType == "TextView")           //呼叫的方法 TextView
                    {
                        #region 增加客户
                        if (Global_Variables.IMain != null)
                        {
                            Bundle bundle = new Bundle();
                            bundle.PutString(Struct_Class.fpara_GridName, sender_button.Text.Trim());
                            bundle.PutBoolean(Struct_Class.fpara_IsFillIn, true);
                            bundle.PutString(Struct_Class.fpara_NullColumnName, "");
                            User_ChangeClass.GoTo_AddMessage(this, bundle, sender_button.Text.Trim());         //打开单据头页面
                        }
                        #endregion
                    }
                    else if (moduleType == "Report")
                    {
                        #region 报表窗体
                        // The report's row is found by FormText equal to the button text. Single
                        // quotes are doubled for the DataTable.Select filter literal, e.g. A'B
                        // becomes 'A''B'. When nothing matches, [0] throws and the outer catch
                        // ends the click.
                        var row_ = CommonVariable.DataSet_XML_Message.Tables[Struct_Class.mfield_Bill].Select($"FormText='{ sender_button.Text.Trim().Replace("'", "''")}'")[0];
                        // TableID is sent with the title so the report page knows which table to
                        // load.
                        string TableID = row_[Struct_Class.mfield_TableID].ToString();

                        Bundle bundle_1 = new Bundle();
                        bundle_1.PutString(Struct_Class.fpara_Report_Title, sender_button.Text.Trim());
                        bundle_1.PutString(Struct_Class.fpara_TableID, TableID);

                        User_ChangeClass.GoTo_Report_Data(this, bundle_1, sender_button.Text.Trim());         //打开报表页面
                        #endregion
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 商品 ListView的双击事件
        /// </summary>
        private void HandleItemClick(object e, AdapterView.ItemClickEventArgs i)
        {
            try
            {
                // The shared flag acts as a toggle. A tap while it is set only clears it and
                // returns, so that tap starts nothing. Stop, the worker's catch and the end of the
                // worker's UI step clear the flag again, so the next tap starts fresh work.
                if (CommonVariable.System_IsDialogState)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }
                else
                {
                    // The flag is set before the dialog is shown and the task is started, so a
                    // second tap arriving meanwhile hits the branch above.
                    CommonVariable.System_IsDialogState = true;
                    // progressDialog is a field shared with the worker and the Stop button, each
                    // of which closes it.
                    progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);           //开启进度条
                    // The worker tests IsThreadGO between its steps and throws
                    // LoadInterface.StopStr once it turns false.
                    IsThreadGO = true;
                    progressDialog.SetTitle("双击商品 ListView的行…");                                    //设置标题
                    progressDialog.SetMessage("Click 双击…");                                             //设置信息
                    // Stop clears both flags and closes the dialog. The worker then throws at its
                    // next check, and its catch reports the stop and closes the dialog again.
                    progressDialog.SetButton("停止", (sender_, e_) => { IsThreadGO = false;CommonVariable.System_IsDialogState =false; progressDialog.Close(); });                //设置按钮
                    // The progress dialog can't be dismissed by the back button. Stop, the worker's
                    // error path or the end of its UI step closes it.
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();                                                                                  //显示窗体

                    // Is_DataGridView picks what is passed as the goods row: the clicked view's
                    // Tag, or the SourceRow of GoodsListView_Source at the clicked position. The
                    // worker casts either one to DataRow.
                    if (CommonVariable.Is_DataGridView)
                    {
                        Task.Factory.StartNew(() => Goods_ListView_Source_ItemClick_ShowColorSize(this, i.View.Tag));       //如果用DataGridView模式，不用LINQ查找
                    }
                    else
                    {
                        Task.Factory.StartNew(() => Goods_ListView_Source_ItemClick_ShowColorSize(this,
                            GoodsListView_Source[i.Position].SourceRow));                        //用泛型数据集，用LINQ查找
                    }
                }
            }
            catch (Exception ex)
            {
                // BillName may be null here, so "" is passed instead.
                FunctionSet.MessgeError(this, ex, "","双击商品 ListView的行", BillName??"", true);
            }
        }

        /// <summary>
        /// 显示要验收的颜色与数量的窗体
        /// </summary>
        /// <param name="context"></param>
        /// <param name="GoodsRow">要审核的商品行</param>
        public void Goods_ListView_Source_ItemClick_ShowColorSize(Context context, object GoodsRow)
        {
            // This method runs on a background task. Every UI change goes through RunOnUiThread,
            // and exceptions raised before the UI step, including the stop exception, reach the
            // catch at the bottom.
            try
            {
                // ReturnID comes from Ctrl_D_Stock when present, otherwise from Ctrl_Bill_Stock,
                // otherwise it stays "". A null value is also turned into "", so the later
                // ReturnID == "" test decides whether the strict size check path is taken.
                string ReturnID = "";
                if (Ctrl_D_Stock != null)
                {
                    ReturnID = Ctrl_D_Stock.ReturnID;
                }
                else
                {
                    if (Ctrl_Bill_Stock != null)
                    {
                        ReturnID = Ctrl_Bill_Stock.ReturnID;
                    }
                }

                if (ReturnID == null)
                {
                    ReturnID = "";
                }

                // The setting key is the bill name plus csAccurateCheck. Only the exact text
                // "False" turns the strict size check off later.
                string AccurateCheck = FunctionSet.ReadLoginSetValue(this, BillName + Struct_Class.csAccurateCheck, "").ToString();        //是否尺码强控
                try
                {
                    // An empty SizeColor_DataTable_Source forces "False". If reading it throws,
                    // the catch keeps the stored setting.
                    if (SizeColor_DataTable_Source.Rows.Count == 0)                                             //当前订单没有颜色尺码，以录单的颜色、尺码为准
                    {
                        AccurateCheck = "False";
                    }
                }
                catch { }
                // The cast throws when GoodsRow is not a DataRow, e.g. when a view Tag holds
                // something else, and the catch below reports it.
                DataRow Goods_SelectRow = (DataRow)GoodsRow;

                // Each IsThreadGO check lets Stop abort before the next lookup. The thrown
                // exception is reported through MessgeError like any other error.
                if (!IsThreadGO){throw new Exception(LoadInterface.StopStr); }
                // The size list is looked up by the goods id held in the D_GoodsID_ColumnName
                // column of the selected row.
                DataTable Curr_SizeTable = SizeColor_ChangeClass.Get_GoodsSizeList(null, Goods_SelectRow, Goods_SelectRow[D_GoodsID_ColumnName].ToString());             //当前选择商品的原料文件的尺码表

                if (!IsThreadGO) { throw new Exception(LoadInterface.StopStr); }
                DataTable Curr_ColorTable = new DataTable();                                                                   //当前选择商品的原料文件的颜色表
                // When FZ_Type is 1, a one-row color table is built from the goods row's own color
                // id and name. Any other value loads the goods' color list instead.
                if (SizeColor_Class.FZ_Type == 1)                                                                               //如果是按销售资料颜色制
                {
                    Curr_ColorTable.Columns.Add(SizeColor_Privilege.ColorColumn_ID, typeof(String));            //创建列
                    Curr_ColorTable.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(String));

                    Curr_ColorTable.Rows.Add(Goods_SelectRow[SizeColor_Privilege.ColorColumn_ID].ToString(),
                        Goods_SelectRow[SizeColor_Class.FZ_ColorName].ToString());                              //按销售资料颜色制，所有销售资料同时只有一个固定颜色,按后台订货表的颜色ID及名称为准
                }
                else                                                                                                            //按原料颜色制
                {
                    Curr_ColorTable = SizeColor_ChangeClass.Get_GoodsColorList(null, Goods_SelectRow, Goods_SelectRow[D_GoodsID_ColumnName].ToString());
                }

                if (!IsThreadGO) { throw new Exception(LoadInterface.StopStr); }
                // The lambda runs later on the UI thread, so the values captured here (tables,
                // ReturnID, AccurateCheck) are the ones it works with.
                RunOnUiThread(() =>
                {
                    // When the size table is null or has no rows, a dialog titled with the goods
                    // name is shown. Its "查看" (view) button shows the table text, or a toast when
                    // the table is null.
                    if ((Curr_SizeTable == null) || (Curr_SizeTable.Rows.Count == 0))                           //如果没有与当前商品匹配的颜色文件
                    {
                        User_Dialog dialog_ = new User_Dialog(this, Resource.Style.MyDialog);
                        dialog_.SetTitle("" + Goods_SelectRow[SizeColor_Privilege.Goods_List_ColumnName]);
                        dialog_.SetMessage("订货表和尺码表中都没有此商品的尺码资料！");
                        dialog_.SetButton2("确定", delegate
                        {
                        });
                        dialog_.SetButton1("查看", delegate
                        {
                            if (Curr_SizeTable == null)
                            {
                                Toast.MakeText(this, "没有尺码！", ToastLength.Short).Show();
                            }
                            else
                            {
                                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                                dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                                dialog.SetMessage(Curr_SizeTable + "");
                                dialog.SetButton1("确定", delegate
                                {
                                });
                                dialog.Show();
                            }
                        });
                        dialog_.Show();
                    }
                    else
                    {
                        // iIsTwoColumn is never changed in this method, so the size dialog always
                        // receives true.
                        bool iIsTwoColumn = true;                                                   //尺码表是不是两个列,缺省是两列
                        // MaxColCounns is a shared static value. It is 25 only when the barcode
                        // type setting is exactly "销售资料尺码条码"; otherwise it is 0, which selects the
                        // adaptive count below.
                        SizeColor_Class.MaxColCounns = 25;                                          //尺码表最大列数
                        if (FunctionSet.ReadLoginSetValue(this, Struct_Class.fpara_Barcode_Type, "") != "销售资料尺码条码")
                        {
                            SizeColor_Class.MaxColCounns = 0;                                       //如果不是用尺码条码，尺码是预设的，不用剔除空尺码，尺码表用全尺码表
                        }
                        #region 先将尺码表根据类型分类
                        //总尺码表，默认列数为25列，大于20才显示两排
                        int iColCounns;
                        // Example with MaxColCounns 0: 4 sizes give 6 columns, 8 sizes give 13 and
                        // 20 sizes give 25. With MaxColCounns 25 the count is always 25.
                        int iSizeTableCounns = Curr_SizeTable.Rows.Count;                                                     //每个尺码分类的尺码个数
                        if (SizeColor_Class.MaxColCounns != 0)
                        {
                            iColCounns = SizeColor_Class.MaxColCounns;
                        }
                        else                                                                                                    //尺码组的尺码个数
                        {
                            if (iSizeTableCounns < 6)                                                                           //每个尺码分类的尺码
                            {
                                iColCounns = 6;
                            }
                            else
                            {
                                if (iSizeTableCounns < 13)                                                                      //每个尺码分类的尺码
                                {
                                    iColCounns = 13;                                        //当只有尺码个数大于6，并且也大于13时，才取13(分辨率不同,不想搞得太细,从今天起别搞太细了,数据集大了，分辨率高了,这样产生的控件就会根本显示不下,麻！)
                                }
                                else
                                {
                                    iColCounns = 25;
                                }
                            }

                        }
                        // Pads the table to iColCounns rows with rows whose first column is "",
                        // e.g. 8 sizes and 13 columns add 5 rows. With more sizes than columns,
                        // e.g. 30 against 25, the bound is negative and nothing is added.
                        for (int j_ = 0; j_ < (iColCounns - iSizeTableCounns); j_++)                                            //加入几个空置位
                        {
                            Curr_SizeTable.Rows.Add(new object[] { "" });
                        }
                        // The strict check runs only when ReturnID is "" and AccurateCheck is
                        // anything but "False".
                        if (ReturnID == "")                                                                                     //如果是销售单，'尺码按属性尺码存
                        {
                            if (AccurateCheck != "False")                                                                       //是否启用尺码强控
                            {
                                // After padding the table has at least iColCounns rows, so every
                                // index stays in range. With 30 sizes and 25 columns, only the
                                // first 25 are checked.
                                for (int i_iCount = 0; i_iCount < iColCounns; i_iCount++)
                                {
                                    // The size-table column to read is named by the Col_Sysfield
                                    // value of the csSizeColor row whose TableID is the system
                                    // privilege id and whose sysColumn is sizecolumn_sizelist.
                                    // When no such row exists, [0] throws.
                                    string sValue = Curr_SizeTable.Rows[i_iCount][CommonVariable.DataSet_XML_Message.Tables[Struct_Class.csSizeColor].Select("TableID = '" + CommonVariable.Sys_Privilege_TableID.ToString() + "' and  sysColumn = 'sizecolumn_sizelist'")[0][Struct_Class.Col_Sysfield].ToString()].ToString();   //当前返回订单的商品的相应分类，
                                    // Padded rows yield "" and are skipped. A named size that is
                                    // not a column of the goods row's table opens a confirmation.
                                    if ((sValue != "") && (!Goods_SelectRow.Table.Columns.Contains(sValue)))                                                                        //如果相应属性不存在
                                    {
                                        User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                                        dialog.SetTitle(Goods_SelectRow[SizeColor_Privilege.Goods_List_ColumnName] + "");
                                        dialog.SetMessage("此商品的销售资料表无此尺码列[" + sValue + "]！你确认吗？");
                                        // Confirming opens the size dialog for this goods line;
                                        // cancelling does nothing more.
                                        dialog.SetButton1("确定", delegate
                                        {
                                            Show_GoodsSizeDialog(this,
                                             Curr_ColorTable,
                                             Curr_SizeTable,
                                             iIsTwoColumn,
                                             iColCounns,
                                             D_DataTable,
                                             Goods_SelectRow);                                                                  //显示当前商品属性的窗体
                                        });
                                        dialog.SetButton2("取消", delegate
                                        {
                                        });
                                        dialog.Show();
                                        Curr_SizeTable.Dispose();                                                                //释放尺码表

                                        // The loop stops at the first missing size column, so at
                                        // most one confirmation is shown per tap.
                                        break;
                                    }
                                }
                            }
                        }
                        // This runs on the UI thread, outside the catch below. After a stop, the Stop
                        // button has already closed the progress dialog, so the size dialog is not
                        // opened.
                        if (!IsThreadGO) { return; }
                        // Because this code already runs on the UI thread, runOnUiThread runs the
                        // action immediately rather than queueing it.
                        RunOnUiThread(() =>
                        {
                            Show_GoodsSizeDialog(this, Curr_ColorTable, Curr_SizeTable,            //显示当前商品属性的窗体
                                iIsTwoColumn, iColCounns,
                                D_DataTable, Goods_SelectRow);
                        });
                        #endregion
                    }

                    // The flag is cleared here so that the next tap on a goods line counts as a
                    // new one, and the progress dialog is closed.
                    CommonVariable.System_IsDialogState = false;                                //提交数据后执行
                    // The progress dialog is closed on every path that reaches here, including the
                    // no-size case, before the category check.
                    progressDialog.Close();
                    // When JudgmentIf_Exist_NoListCategory returns true, a floating notice says
                    // that this part is a catalogue category, that the barcode should not be
                    // tapped, and that an already picked line should be deleted.
                    if (JudgmentIf_Exist_NoListCategory())
                    {
                        User_Dialog Confirm_dialog = new User_Dialog(this, Resource.Style.MyDialog_Float_BR);
                        Confirm_dialog.SetMessage("此部分是目录类别，点选时请别点到条码上\n如果已经点选请按删除。");
                        Confirm_dialog.SetButton1("确定", delegate
                        {
                        });
                        Confirm_dialog.Show();
                    }
                });                                                                         //速度快就不用执行子线程
            }
            catch (Exception ex)
            {
                // The catch reaches the UI thread through RunOnUiThread, because the flag, the
                // error dialog and progressDialog must be touched there. It clears the flag so the
                // next tap starts fresh work.
                RunOnUiThread(() =>
                {
                    CommonVariable.System_IsDialogState = false;
                    FunctionSet.MessgeError(this, ex, "", "读单-显示要审核的商品的数据", BillName ??"", true);
                    progressDialog.Close();
                });
            }
        }
    }
}
