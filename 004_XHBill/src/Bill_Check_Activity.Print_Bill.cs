using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System.Runtime.CompilerServices;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Com.Xh.Jbv;
#endif
using static FentaRix.Global_Variables.FunctionSet;
using Object = System.Object;
using static FentaRix.Global_Variables.CommonVariable;
using FentaRix;
using Android.Locations;
using DataTable = System.Data.DataTable;
using static XH_Bill.User_ChangeClass;
using AndroidGPS = System.Int32;
using ClientGPS = System.Int32;

namespace XH_Bill
{
    /// <summary>
    ///  验单引用
    /// </summary>
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Check_Activity.cs
     [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_Check_Activity : Android.App.Activity
    {
        #region ***********代表函数
        #region ******pC出单

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Print_Bill_PC(Context context,bool IsShowMessage,string SeedID,string NewOrder)
        {
            try
            {
                if (User_Privilege.IsPrint)
                {
                    if (!System_IsPDA || !IsPC_BillPrint)
                    {
                        #region 蓝牙出单
                        try
                        {
                            if (ReadLoginSetValue(context, BillName + "_打印完成后自动返回上级", string.Empty).ToString() == "1")
                            {
                                IsShowMessage = false;
                                if (IsPC_BillPrint)
                                {
                                    RunOnUiThread(() => { PC_Print_BtnText = "打印完成,2秒后退出"; });
                                }
                                else
                                {
                                    RunOnUiThread(() => { ActivityClose_Success("打印完成,2秒后退出"); });
                                }
                            }
                            if (ReadLoginSetValue(context, BillName + "_若无[PC]打印机则按照[优先蓝牙出单]出单方式", string.Empty).ToString() == "1")
                            {
                                if (IsPC_BillPrint)
                                {

                                    bool IsDef = true;
                                    User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                                    if (IsDef)
                                    {
                                        Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, true);
                                    }
                                }
                                else
                                {
                                    DataTable M_SqlRow_dt = new DataTable();
                                    DataTable D_SqlRow_dt = new DataTable();
                                    //安卓
                                    if (System_IsPDA)
                                    {
                                        string MTableName = M_SqlRow["MTableName_BillM"].ToString();
                                        string DTableName = D_SqlRow["DTableName_BillD"].ToString();
                                        if (string.IsNullOrWhiteSpace(MTableName))
                                        {
                                            MTableName = "dbo." + M_TableName_CE + "main";
                                        }
                                        if (string.IsNullOrWhiteSpace(DTableName))
                                        {
                                            DTableName = "dbo." + D_TableName_CE + "detail";
                                        }
                                        string Sql_Single_M = " select * from " + MTableName + " where " + M_ID_ColumnName + " =" + SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                        string Sql_Single_D = " select * from " + DTableName + " where " + D_M_ID_ColumnName + " =" + SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                        M_SqlRow_dt = Sqlite_ExecuteFill(context, ConnectionType.NO_OK, Sql_Single_M);
                                        D_SqlRow_dt = Sqlite_ExecuteFill(context, ConnectionType.NO_OK, Sql_Single_D);
                                    }
                                    else
                                    {
                                        //电脑扫描                                   
                                        if (SeedID != "")
                                        {
                                            string Sql_Single_M = " select * from " + M_SqlRow["MTableName_BillM"].ToString() + " where " + M_ID_ColumnName + " =" + SetSqliteValue(SeedID, M_ID_ColumnType);
                                            string Sql_Single_D = " select * from " + D_SqlRow["DTableName_BillD"].ToString() + " where " + D_M_ID_ColumnName + " =" + SetSqliteValue(SeedID, M_ID_ColumnType);
                                            M_SqlRow_dt = SqlServer_ExecuteFill(context,null, Sql_Single_M);
                                            D_SqlRow_dt = SqlServer_ExecuteFill(context,null, Sql_Single_D);

                                            //向Sqlite查找数据
                                            if (M_SqlRow_dt == null || D_SqlRow_dt == null)
                                            {
                                                string MTableName = M_SqlRow["MTableName_BillM"].ToString();
                                                string DTableName = D_SqlRow["DTableName_BillD"].ToString();
                                                if (string.IsNullOrWhiteSpace(MTableName))
                                                {
                                                    MTableName = "dbo." + M_TableName_CE + "main";
                                                }
                                                if (string.IsNullOrWhiteSpace(DTableName))
                                                {
                                                    DTableName = "dbo." + D_TableName_CE + "detail";
                                                }
                                                Sql_Single_M = " select * from " + MTableName + " where " + M_ID_ColumnName + " =" + SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                                Sql_Single_D = " select * from " + DTableName + " where " + D_M_ID_ColumnName + " =" + SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                                M_SqlRow_dt = Sqlite_ExecuteFill(context, ConnectionType.NO_OK, Sql_Single_M);
                                                D_SqlRow_dt = Sqlite_ExecuteFill(context, ConnectionType.NO_OK, Sql_Single_D);
                                            }
                                        }
                                    }
                                    Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_SqlRow_dt, D_SqlRow_dt, D_GoodsID_ColumnName,
                                        PC_Print_BtnText);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Global_Variables.FunctionSet.MessgeError(context, e, "", "操作无效，请重新进入。", BillName);
                        }
                        #endregion
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
        #region ******Pda出单
        //Pda出单
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Print_Bill_PDA(Context context,bool IsShowMessage,string PrintID,string NewOrder)
        {
            //Pda出单
            if (User_Privilege.IsPrint)
            {
                try
                {

                    #region 蓝牙出单
                    if (ReadLoginSetValue(context, BillName + "_打印完成后自动返回上级", string.Empty).ToString() == "1")
                    {
                        IsShowMessage = false;
                        RunOnUiThread(() => { ActivityClose_Success("打印完成,2秒后退出"); });
                    }
                    if (ReadLoginSetValue(context, BillName + "_不弹出蓝牙出单窗口", string.Empty).ToString() == "1")
                    {
                        DataTable M_SqlRow_dt = new DataTable();
                        DataTable D_SqlRow_dt = new DataTable();
                        //安卓
                        if (System_IsPDA)
                        {
                            string MTableName = M_SqlRow["MTableName_BillM"].ToString();
                            string DTableName = D_SqlRow["DTableName_BillD"].ToString();
                            if (string.IsNullOrWhiteSpace(MTableName))
                            {
                                MTableName = "dbo." + M_TableName_CE + "main";
                            }
                            if (string.IsNullOrWhiteSpace(DTableName))
                            {
                                DTableName = "dbo." + D_TableName_CE + "detail";
                            }
                            string Sql_Single_M = " select * from " + MTableName + " where " + M_ID_ColumnName + " =" + SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            string Sql_Single_D = " select * from " + DTableName + " where " + D_M_ID_ColumnName + " =" + SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            M_SqlRow_dt = Sqlite_ExecuteFill(context, ConnectionType.NO_OK, Sql_Single_M);
                            D_SqlRow_dt = Sqlite_ExecuteFill(context, ConnectionType.NO_OK, Sql_Single_D);
                        }
                        else
                        {
                            string Sql_Single_M = " select * from " + M_SqlRow["MTableName_BillM"].ToString() + " where " + M_ID_ColumnName + " =" + SetSqliteValue(PrintID, M_ID_ColumnType);
                            string Sql_Single_D = " select * from " + D_SqlRow["DTableName_BillD"].ToString() + " where " + D_M_ID_ColumnName + " =" + SetSqliteValue(PrintID, M_ID_ColumnType);
                            User_ChangeClass.Bluetooth_Bill_Print_SelectSqlStr(this, BillName, ref Sql_Single_M, ref Sql_Single_D, PrintID);  //自定义出单                                
                            M_SqlRow_dt = SqlServer_ExecuteFill(context, null, Sql_Single_M);
                            D_SqlRow_dt = SqlServer_ExecuteFill(context, null, Sql_Single_D);
                            if (M_SqlRow_dt == null || D_SqlRow_dt == null)
                            {
                                string MTableName = M_SqlRow["MTableName_BillM"].ToString();
                                string DTableName = D_SqlRow["DTableName_BillD"].ToString();
                                if (string.IsNullOrWhiteSpace(MTableName))
                                {
                                    MTableName = "dbo." + M_TableName_CE + "main";
                                }
                                if (string.IsNullOrWhiteSpace(DTableName))
                                {
                                    DTableName = "dbo." + D_TableName_CE + "detail";
                                }
                                Sql_Single_M = " select * from " + MTableName + " where " + M_ID_ColumnName + " =" + SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                Sql_Single_D = " select * from " + DTableName + " where " + D_M_ID_ColumnName + " =" + SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                M_SqlRow_dt = Sqlite_ExecuteFill(context, ConnectionType.NO_OK, Sql_Single_M);
                                D_SqlRow_dt = Sqlite_ExecuteFill(context, ConnectionType.NO_OK, Sql_Single_D);
                            }
                        }
                        Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_SqlRow_dt, D_SqlRow_dt, D_GoodsID_ColumnName, "");
                    }
                    #endregion
                }
                catch (Exception e)
                {
                    Global_Variables.FunctionSet.MessgeError(context, e, "", "操作无效，请重新进入。", BillName);
                }
            }
        }
        #endregion
        #region *********保存退出关闭

        /// <summary>
        /// 保存退出
        /// </summary>
        /// <param name="sender">
        /// Index :
        /// 0 context
        /// 1 M_Json
        /// 2 D_Json
        /// 3 一个错误信息
        /// 
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void  SaveCancel(params object[] sender)
        {
            #region 函数主体
            #region 后台数据处理
            Context context = null;
            try
            {
                //上下文
                if (sender.Length >= 1)
                {
                    context = (Context)sender[0];
                }
                //主数据
                string M_Data_Json = null;
                if (sender.Length >= 2)
                {
                    M_Data_Json = (string)sender[1];
                }
                //子数据
                string D_Data_Json = null;
                if (sender.Length >= 3)
                {
                    D_Data_Json = (string)sender[2];
                }
                Exception exx = null;
                if (sender.Length >= 4)
                {
                    exx = (Exception)sender[3];
                }
                //检查
                RunOnUiThread(() => { M_LoadDataRead.IsLoading = false; });

                if (exx != null)
                {
                    //异常
                    throw new Exception(exx.Message, exx);
                }
                //完成
                RunOnUiThread(() => { ActivityClose_Success("操作完成,2秒后退出") ;});


            }
            catch (Exception e)
            {
                RunOnUiThread(() => { M_LoadDataRead.IsLoading = false; });

                RunOnUiThread(() => { Global_Variables.FunctionSet.MessgeError(context, e, ""); });

            }
            #endregion
            #endregion
        }
        #endregion
        #region ***********总数Lable点击
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GoodsNumber_LableOnClick(Object sender,EventArgs e)
        {
            try
            {
                if (Bill_Check_Event != null)
                {
                    Bill_Check_Event.GoodsNumber_Lable_OnClick(this);
                }
            }
            catch
            { }
        }
        #endregion
        #endregion
    }
}
