/*
 * Main function screen that implements the IMainActivity callbacks of Main_Frm. Each callback
 * either opens a screen for its menu entry or does nothing, returning false where a bool is
 * expected. Openers copy the incoming Send_Bundle into the Intent, so the target screen gets the
 * same extras. Opening a new bill picks the screen from the Is_ColorSize and Is_OpenSN flags. For
 * the POS bill it first loads the user's open shifts: a single shift is taken directly, several
 * are offered in a grid dialog, and the chosen shift is written to Version_Diff_Class before the
 * bill screen starts. Back returns to the main list, or exits on a second press within two
 * seconds.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using XH_Login;
using Bill_FZ = MelriVia;
using Bill_SN = XH_Bill_SN ;
using Bill = XH_Bill;
using XH_Message;
using AndroidSystem.Frm_Axml;
using AndroidSystem.Inventory;

namespace AndroidSystem
{
    #region 功能界面
    //功能界面
    [Activity(Label = "功能界面", Icon = "@drawable/MainSystem")]
    public class MainActivity : Main_Frm, IMainActivity
    {
        //退出登录是否计算完成 在选择退出软件后是否进行数据计算
        public void DataEncryptClosed(Context context)
        {
        }
        // 启动是否休眠屏保   主模块、登录、除登录外任意界面 启动完成调用此方法
        bool IMainActivity.IsNotDormancy(Context context)
        {
            // Returns true unconditionally, whatever context is passed.
            return true;
        }
        // 消息录入
        bool IMainActivity.GoTo_AddMessage(Context context, Bundle Send_Bundle)
        {
            Intent intent = new Intent(this, typeof(Message_ADD_Activity));
            intent.PutExtras(Send_Bundle);
            this.StartActivity(intent);
            return true;
        }
        // 进入开单界面
        void IMainActivity.GoTo_Bill_New(Context context, Bundle Send_Bundle)
        {
            try
            {
                // BillName from the extras goes through FunctionSet.BillNameValue before it is
                // compared. Only the value "POS" takes the shift lookup path; every other name
                // goes straight to the screen choice in the else branch.
                string BillName = Send_Bundle.GetString("BillName");
                if (FunctionSet.BillNameValue(BillName) == "POS")
                {
                    // Default grid layout for the shift dialog. Entries are split by '|', and each
                    // starts with a header text and a column of the query below (deal_no,
                    // dealName, jh, start_amt), followed by a type name. It is used only when no
                    // layout was saved for this bill name.
                    string Show_NameType = "班次编号/deal_no/200/String/-1/1|班次/dealName/200/String/-1/1|机号/jh/200/String/-1/1|开班金额/start_amt/200/Double/2/1";
                    // Loads the open shifts (deal_status=1) of the logged-in user, with the shift
                    // class name joined in as dealName. Single quotes in OpenID are doubled so the
                    // id stays one SQL string literal, and a null OpenID becomes an empty string.
                    string cjsql = "select tpdm.*,tddc.deal_className dealName from t_pos_deal_master tpdm left outer join t_data_deal_class tddc on tpdm.deal_class=tddc.deal_class where user_id='" + (CommonVariable.OpenID ?? "").Replace("'", "''") + "' and deal_status=1";
                    System.Data.DataTable users = FunctionSet.ExecuteFill(context, cjsql, null, true, false);
                    // A null table means the query gave no result. Like every other failure in
                    // this method, it ends in the catch at the bottom.
                    if (users == null)
                    {
                        throw new Exception("获取当班信息失败");
                    }
                    // With no open shift the user is told to open one on a computer first, and no
                    // bill screen is started.
                    if (users.Rows.Count == 0)
                    {
                        throw new Exception("当前用户没有进行当班！" + System.Environment.NewLine + "请先在电脑上进行当班！");
                    }
                    // Exactly one shift is taken without asking. DealNo and Deal_Order both
                    // receive deal_no, and DealClass receives deal_class, all before the bill
                    // screen is started.
                    if (users.Rows.Count == 1)
                    {
                        System.Data.DataRow Row = users.Rows[0];
                        Version_Diff_Class.DealNo = Row["deal_no"].ToString();
                        Version_Diff_Class.DealClass = Row["deal_class"].ToString();
                        Version_Diff_Class.Deal_Order = Row["deal_no"].ToString();
                        // Is_ColorSize wins over Is_OpenSN: with both set, BillFZ_Activity opens.
                        // Bill_Activity opens only when neither flag is set.
                        if (Global_Variables.Is_ColorSize)
                        {
                            Intent intent = new Intent(this, typeof(Type_FZ.BillFZ_Activity));
                            intent.PutExtras(Send_Bundle);
                            this.StartActivity(intent);
                        }
                        else
                        {
                            if (Global_Variables.Is_OpenSN)
                            {
                                Intent intent = new Intent(this, typeof(Type_SN.Bill_SN_Activity));
                                intent.PutExtras(Send_Bundle);
                                this.StartActivity(intent);
                            }
                            else
                            {
                                Intent intent = new Intent(this, typeof(Bill_Activity));
                                intent.PutExtras(Send_Bundle);
                                this.StartActivity(intent);
                            }
                        }
                    }
                    else
                    {

                        // Two or more shifts: a non-cancelable dialog lists them in a
                        // DataGridView_MultiLine, and the bill screen starts from the row the user
                        // taps.
                        User_Dialog Normal_Dialog = new User_Dialog(this, Resource.Style.CustomDialog);
                        // 加载Table_MultiLine_List.xml界面  
                        View Frm_Table_MultiLine_List_Dialog = LayoutInflater.From(context).Inflate(Resource.Layout.Frm_Table_List_Dialog, null);
                        // 加载FrmDialog_Search.xml界面布局   
                        LinearLayout LL_Frm_Table_MultiLine_List_Dialog = Frm_Table_MultiLine_List_Dialog.FindViewById<LinearLayout>(Resource.Id.LL_Frm_Table_List);   // 实例化自定义的网格控件
                        DataGridView_MultiLine PosGridView = null;
                        PosGridView = new DataGridView_MultiLine(context);
                        PosGridView.DataRow_TextSize = 16;
                        PosGridView.Title_TextSize = 20;
                        LL_Frm_Table_MultiLine_List_Dialog.AddView(PosGridView);
                        // Height and width are set after AddView, so the grid already has layout
                        // parameters from the LinearLayout when they are changed.
                        PosGridView.LayoutParameters.Height = LinearLayout.LayoutParams.MatchParent;
                        PosGridView.LayoutParameters.Width = LinearLayout.LayoutParams.MatchParent;
                        //不显示合计行
                        PosGridView.IsShow_SumRow = false;
                        //显示行号
                        PosGridView.IsShow_RowSN = true;
                        // Row and title heights and text sizes are fixed values; only the column
                        // layout is read from settings.
                        PosGridView.DataRow_Height = 40;
                        PosGridView.Title_Height = 60;
                        // A layout saved earlier under "班次网格样式2-" plus the bill name overrides the
                        // default. An empty or whitespace-only value falls back to Show_NameType.
                        string ShowType = FunctionSet.ReadLoginSetValue(context, "班次网格样式2-" + BillName, "");
                        if (string.IsNullOrWhiteSpace(ShowType))
                        {
                            ShowType = Show_NameType;
                        }
                        PosGridView.SetDataGroidColumn(ShowType);
                        // Saving is skipped while Def_Set_String is empty. Failures are swallowed
                        // so that a layout change never interrupts the dialog. The value written
                        // is the grid's current Def_Set_String.
                        PosGridView.ChangedColumnList_Event += (s, e) =>
                        {
                            try
                            {
                                if (PosGridView.Def_Set_String == "")
                                {
                                    return;
                                }
                                FunctionSet.SaveLoginSetValue(context, "班次网格样式2-" + BillName, PosGridView.Def_Set_String, true, "");
                            }
                            catch
                            {

                            }
                        };
                        // Row handlers are attached only when the grid exposes its list view.
                        // Otherwise the rows are still shown, but tapping one starts nothing.
                        if (PosGridView.DataGrid_ListView != null)
                        {
                            // This click handler and the long-click handler have empty bodies; the
                            // click handler added after them does the work.
                            PosGridView.DataListView_ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>((s5, e5) => {   //重新点击单击事件
                            });
                            PosGridView.DataListView_ItemLongClick += new EventHandler<Android.Widget.AdapterView.ItemLongClickEventArgs>((gs, ge) => {   //重新长按事件
                            });
                            // The tapped position is used as the row index into users, the same
                            // table bound below, so position 0 is the first shift. Negative
                            // positions are ignored. The shift is then stored and the screen
                            // chosen exactly as in the single-shift case.
                            PosGridView.DataListView_ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>((gs, ge) => {   //重新点击单击事件
                                //单击事件选中 
                                if (ge.Position < 0)
                                {
                                    return;
                                }
                                if (users.Rows.Count < 1)
                                {
                                    return;
                                }
                                System.Data.DataRow Row = users.Rows[ge.Position];
                                Version_Diff_Class.DealNo = Row["deal_no"].ToString();
                                Version_Diff_Class.DealClass = Row["deal_class"].ToString();
                                Version_Diff_Class.Deal_Order = Row["deal_no"].ToString();
                                if (Global_Variables.Is_ColorSize)
                                {

                                    Intent intent = new Intent(this, typeof(Type_FZ.BillFZ_Activity));
                                    intent.PutExtras(Send_Bundle);
                                    this.StartActivity(intent);
                                }
                                else
                                {
                                    if (Global_Variables.Is_OpenSN)
                                    {
                                        Intent intent = new Intent(this, typeof(Type_SN.Bill_SN_Activity));
                                        intent.PutExtras(Send_Bundle);
                                        this.StartActivity(intent);
                                    }
                                    else
                                    {
                                        Intent intent = new Intent(this, typeof(Bill_Activity));
                                        intent.PutExtras(Send_Bundle);
                                        this.StartActivity(intent);
                                    }
                                }

                            });
                        }
                        // The rows are bound only after the columns and all event handlers are
                        // configured.
                        PosGridView.Set_SourceDataTable(users, false, "", 0, 0, 0, "", "");
                        //启动对话框界面
                        Normal_Dialog.SetCancelable(false);  //是否能取消  点击除对话框外的地方使其不消失
                        Normal_Dialog.SetTitleSize(25);
                        // The inflated layout holding the grid becomes the dialog's content in
                        // place of a text message; Show comes last, after content and title are
                        // set.
                        Normal_Dialog.SetMessageView(Frm_Table_MultiLine_List_Dialog);
                        Normal_Dialog.SetTitle("请选择<操作的班次>");
                        Normal_Dialog.Show();
                    }
                }
                else
                {
                    // Non-POS bills use the same precedence of Is_ColorSize over Is_OpenSN. The
                    // assembly bill check runs only when neither flag is set, so with either flag
                    // on, 组装单 opens that flag's screen instead.
                    if (Global_Variables.Is_ColorSize)
                    {
                        Intent intent = new Intent(this, typeof(Type_FZ.BillFZ_Activity));
                        intent.PutExtras(Send_Bundle);
                        this.StartActivity(intent);
                    }
                    else
                    {
                        if (Global_Variables.Is_OpenSN)
                        {
                            Intent intent = new Intent(this, typeof(Type_SN.Bill_SN_Activity));
                            intent.PutExtras(Send_Bundle);
                            this.StartActivity(intent);
                        }
                        else if (FunctionSet.BillNameValue(BillName) == "组装单")
                        {
                            // The assembly bill (组装单) has its own screen, with the same extras.
                            Intent intent = new Intent(this, typeof(XH_Bill.Bill_Assemble_Activity));
                            intent.PutExtras(Send_Bundle);
                            this.StartActivity(intent);
                        }
                        else
                        {
                            Intent intent = new Intent(this, typeof(Bill_Activity));
                            intent.PutExtras(Send_Bundle);
                            this.StartActivity(intent);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Every failure, including the shift messages thrown above, is shown to the user
                // and then rethrown with the same message and the original as inner exception, so
                // the caller of GoTo_Bill_New also sees it.
                FunctionSet.MessgeError(this, ex, ex.Message, "错误", "打开", true);
                throw new Exception(ex.Message, ex);
            }
            
        }

        // 进入浏览单据界面
        void IMainActivity.GoTo_Bill_Check(Context context, Bundle Send_Bundle)
        {
            // Browsing uses the same flag precedence as opening a bill: BillFZ_Check_Activity,
            // then Bill_SN_Check_Activity, otherwise Bill_Check_Activity. The method returns
            // nothing, so the caller learns nothing about which screen opened.
            if (Global_Variables.Is_ColorSize)
            {
                Intent intent = new Intent(this, typeof(Type_FZ.BillFZ_Check_Activity));
                intent.PutExtras(Send_Bundle);
                this.StartActivity(intent);
            }
            else
            {
                if (Global_Variables.Is_OpenSN)
                {
                    Intent intent = new Intent(this, typeof(Type_SN.Bill_SN_Check_Activity));
                    intent.PutExtras(Send_Bundle);
                    this.StartActivity(intent);
                }
                else
                {
                    Intent intent = new Intent(this, typeof(Bill_Check_Activity));
                    intent.PutExtras(Send_Bundle);
                    this.StartActivity(intent);
                }
            }
        }
        // 进入上传网格界面
        bool IMainActivity.GoTo_VersionMessage(Context context, Android.OS.Bundle Send_Bundle)
        {
            // Returns false without opening anything. Every other bool callback below that only
            // returns false behaves the same way.
            return false;
        }
        // 进入下传单据界面
        bool IMainActivity.GoTo_OrderEdit_List(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        // 进入商品资料界面
        void IMainActivity.GoTo_GoodsMessage(Context context, Bundle Send_Bundle)
        {
            // Unlike the bool openers, this returns nothing; it starts Show_Goods_Frm with the
            // caller's extras every time.
            Intent intent = new Intent(this, typeof(SelectMessage.Show_Goods_Frm));
            intent.PutExtras(Send_Bundle);
            this.StartActivity(intent);
        }
        // 查看定义打印模板
        bool IMainActivity.GoTo_PrintFrm(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        // 查看打印格式
        bool IMainActivity.GoTo_PrintFormat(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        // 查看默认界面
        bool IMainActivity.GoTo_DefaultFrm(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        // 资料下载
        bool IMainActivity.GoTo_Data_Down(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        //FTP下载
        bool IMainActivity.GoTo_FTP_Down(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        // 进入试用版的说明信息界面
        bool IMainActivity.GoTo_TrialVersion(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        //浏览图片界面
        bool IMainActivity.GoTo_OpenImage(Context context, Bundle Send_Bundle)
        {
            return false;
        }//模块设置
        bool IMainActivity.GoTo_ModuleSeting(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        //单据上传中心
        bool IMainActivity.GoTo_Bill_UpLoad_Center(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        //蓝牙模块
        bool IMainActivity.GoTo_BlueTooth(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        #region 报表管理
        /// <summary>
        /// 报表界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Send_Bundle"></param>
        public bool GoTo_ReportFrm_Message(Context context, Bundle Send_Bundle)
        {
            // Declared public rather than as an explicit interface member, so it can also be
            // called on MainActivity directly. It returns true once the report screen has been
            // started.
            Intent intent = new Intent(this, typeof(ReportMessage.ReportFrm_DataActivity));
            intent.PutExtras(Send_Bundle);
            this.StartActivity(intent);
            return true;
        }
        #endregion
        #region 条码生成
        /// <summary>
        /// 条码生成
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Send_Bundle"></param>
        /// <returns></returns>
        bool IMainActivity.GoTo_SetBarCode(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        #endregion

        #region 失销率上报
        bool IMainActivity.GoTo_SetDiff(Context context, Bundle Send_Bundle)
         {
            return false;
        }
        #endregion
        #region 在线盘点
        /// <summary>
        /// 在线盘点
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Send_Bundle"></param>
        /// <returns></returns>
        bool IMainActivity.GoTo_OnLine_Inventory(Context context, Bundle Send_Bundle)
        {
            // Online and offline counting open separate activities. Both pass the extras on and
            // return true.
            Intent intent = new Intent(this, typeof(OnLine_Inventory_Activity));
            intent.PutExtras(Send_Bundle);
            this.StartActivity(intent);
            return true;
        }
        #endregion
        #region 离线盘点
        /// <summary>
        /// 离线盘点
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Send_Bundle"></param>
        /// <returns></returns>
        bool IMainActivity.GoTo_OffLine_Inventory(Context context, Bundle Send_Bundle)
        {
            Intent intent = new Intent(this, typeof(OffLine_Inventory_Activity));
            intent.PutExtras(Send_Bundle);
            this.StartActivity(intent);
            return true;
        }
        #endregion

        #region 版本升级
        //版本升级
        bool IMainActivity.GoTo_Version_Update(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        #endregion

        #region GPS地图代码
        //GPS地图 
        bool IMainActivity.GoTo_GPS(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        #endregion
        #region 条码规则设置
        //条码规则设置
        bool IMainActivity.GoTo_BarCodeRule(Context context, Bundle Send_Bundle)
        {
            return false;
        }
        #endregion
        //        功能界面自己的重写  
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Only the key-down of Back is handled here. Back first leaves a submenu: if IsMain is
            // false on a new Main_Frm_Old, the main function list is shown again and the key is
            // consumed.
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                //返回时，需要重写的地方
                if (!new Main_Frm_Old().IsMain)
                {
                    base.MainShowList(MainShow_List, "主界面功能");
                    return true;
                }
                // Exit needs two presses. The first press, or a press more than two seconds after
                // the last recorded one, shows a hint and records the time. For example, presses
                // at 10.0 s and 11.5 s exit, while at 10.0 s and 12.5 s the second press only
                // shows the hint again.
                if (lastBackKeyDownTime == null || System.DateTime.Now - lastBackKeyDownTime > new System.TimeSpan(0, 0, 2))
                {
                    Android.Widget.Toast.MakeText(ApplicationContext, "再按一次退出程序", Android.Widget.ToastLength.Short).Show();
                    lastBackKeyDownTime = System.DateTime.Now;
                }
                else
                {
                    // Ends the app by killing its own process rather than by finishing the
                    // activity.
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                }

                return true;
            }
            // Every other key, and Back events that are not key-down, are handled by Main_Frm.
            return base.OnKeyDown(keyCode, e);
        }

        #region 模板管理”的处理代码
        /// <summary>
        /// The GoTo_ObjN and Set_ObjN handlers from here on have empty bodies. GoTo_ObjN has no
        /// effect, and Set_ObjN leaves the ref name as the caller passed it.
        /// </summary>
        void IMainActivity.GoTo_Obj1(Context context, string Obj1_Name)
        {  
           
            
        }
        void IMainActivity.Set_Obj1(Context context, ref string Obj1_Name)
        {
        }

        #endregion
        #region 调价单管理”的处理代码
        void IMainActivity.GoTo_Obj2(Context context, string Obj2_Name)
        {
          
        }

        void IMainActivity.Set_Obj2(Context context, ref string Obj2_Name)
        {

        }
        #endregion

        #region 账龄提示汇总表”的处理代码
        void IMainActivity.GoTo_Obj3(Context context, string Obj3_Name)
        {
        }

        void IMainActivity.Set_Obj3(Context context, ref string Obj3_Name)
        {
        }
        #endregion

        #region 销售统计汇总表”的处理代码
        void IMainActivity.GoTo_Obj4(Context context, string Obj4_Name)
        {
        }

        void IMainActivity.Set_Obj4(Context context, ref string Obj4_Name)
        {

        }
        #endregion
        #region 销售统计汇总表”的处理代码
        void IMainActivity.GoTo_Obj5(Context context, string Obj5_Name)
        {
        }

        void IMainActivity.Set_Obj5(Context context, ref string Obj5_Name)
        {

        }
        #endregion

        /// <summary>
        /// The body is empty, so a call with any label or IsUse value has no effect.
        /// </summary>
        public void GoTo_New(Context context, string LabText, bool IsUse)
        {
        }

        /// <summary>
        /// Returns false without starting anything, like the other openers that only return false.
        /// </summary>
        public bool GoTo_CollectPriceTag(Context context, Bundle Send_bundle)
        {
            return false;
        }

        /// <summary>
        /// The body is empty, so IsCustom keeps the value the caller passed in.
        /// </summary>
        public void ActivityExit(ref bool IsCustom)
        {
        }

        public void GoTo_Obj6(Context context, string Obj6_Name)
        {
        }

        public void Set_Obj6(Context context, ref string Obj6_Name)
        {
        }

        public void GoTo_Obj7(Context context, string Obj7_Name)
        {
        }

        public void Set_Obj7(Context context, ref string Obj7_Name)
        {
        }

        public void GoTo_Obj8(Context context, string Obj8_Name)
        {
        }

        public void Set_Obj8(Context context, ref string Obj8_Name)
        {
        }

        public void GoTo_Obj9(Context context, string Obj9_Name)
        {
        }

        public void Set_Obj9(Context context, ref string Obj9_Name)
        {
        }

        public void GoTo_Obj10(Context context, string Obj10_Name)
        {
        }

        public void Set_Obj10(Context context, ref string Obj10_Name)
        {
        }
    }
    #endregion
}
