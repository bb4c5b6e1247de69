/*
 * Holds the static state for a recurring job that turns locally scanned barcode rows into server
 * documents, one document per warehouse value per configured bill. Auto_UpdateBill starts or stops
 * a Java timer that fires TimerTask_Bill every 10 seconds. That task adds up elapsed seconds in
 * Auto_Time_Value and calls Run_Auto_Bill_Thread once the configured interval has passed or
 * IsAuto_Time_Run is set. Run_Auto_Bill_Thread checks that the SQL server answers and blocks
 * re-entry with AutoThread_IsRun. It then calls Auto_Update_Android_Order for each configured bill
 * name and adds up the documents created. The wake and Wi-Fi locks are taken on screen-on and
 * released after a completed run. AutoThread_IsStop is checked between steps, so setting it ends a
 * run early.
 */
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;
using Android.Widget;
using Java.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using FentaRix;
using static FentaRix.Global_Variables;
using static Android.Provider.Settings;

namespace XH_Bill
{
    public partial class Auto_Bill_Class
    {
        /// <summary>
        /// When this is set, documents are saved through its colour-size or serial-number method,
        /// with colour-size taking precedence. If it is set but neither mode flag is on, nothing is
        /// saved for a warehouse group. When it is null, the built-in Save_Bill_Class path runs
        /// after a user-rights check.
        /// </summary>
        public static IAuto_Bill_Class I_Auto_Bill;
        //调度是否运行
        public static int AutoThread_IsRun = 0;
        //调度是否需要终止掉
        public static Boolean AutoThread_IsStop = false;
        //自动定时更新定时器
        public static Java.Util.Timer Auto_Timer;
        //自动定时更新定时器类
        public static TimerTask_Bill Auto_Task;
        //当前值
        public static int Auto_Time_Value = 0;
        //是否开始运行
        public static Boolean IsAuto_Time_Run = false;
        //上传数据单据是否进行循环终止
        public static Boolean IsAuto_Bill_Row_IsStop = false;
        //使用 WifiLock(防止锁屏 wifi 也休眠) 释放：
        public static Android.Net.Wifi.WifiManager.WifiLock Auto_WifiLock;
        //使用 WakeLock(防止锁屏 wifi 也休眠) 释放：
        public static Android.OS.PowerManager.WakeLock Auto_WakeLock;

        #region 获取WifiManger锁
        /// <summary>
        /// 获取WifiManger锁
        /// </summary>
        public static void Auto_TakeWifiLock(Context context)
        {
            try
            {
                if (Auto_WifiLock == null)
                {
                    Auto_WifiLock = ((WifiManager)context.GetSystemService(Android.Content.Context.WifiService)).CreateWifiLock("MyApp");
                    // With reference counting off, any number of Acquire calls are undone by one
                    // Release. Repeated screen-on events therefore never stack up holds.
                    Auto_WifiLock.SetReferenceCounted(false);
                }
                // Acquire runs on every call, even when the existing lock is already held.
                Auto_WifiLock.Acquire();
            }
            catch
            {

            }

        }
        #endregion

        #region 获取WakeLock锁
        /// <summary>
        /// 获取WakeLock锁
        /// </summary>
        public static void Auto_AcquireWakeLock(Context context)
        {
            try
            {
                if (Auto_WakeLock == null)
                {
                    // A partial wake lock keeps the CPU running while the screen is off, but it
                    // does not keep the screen on.
                    Auto_WakeLock = ((Android.OS.PowerManager)context.GetSystemService(Android.Content.Context.PowerService)).NewWakeLock(Android.OS.WakeLockFlags.Partial, "MyApp");
                    Auto_WakeLock.SetReferenceCounted(false);
                }
                if (Auto_WakeLock != null)
                {
                    Auto_WakeLock.Acquire();
                }
            }
            catch
            {

            }

        }
        #endregion

        #region 释放锁
        /// <summary>
        /// 释放锁
        /// </summary>
        public static void Auto_ReleaseLock()
        {
            try
            {
                if (Auto_WakeLock != null)
                {
                    Auto_WakeLock.Release();
                    // The fields are nulled after release, so the next acquire call creates a new
                    // lock object.
                    Auto_WakeLock = null;
                }
                if (Auto_WifiLock != null)
                {
                    Auto_WifiLock.Release();
                    Auto_WifiLock = null;
                }
            }
            catch
            {
            }

        }
        #endregion

        #region 自动生成单据
        /// <summary>
        ///自动生成单据
        /// </summary>
        /// <param name="context"></param>
        public static void Run_Auto_Bill_Thread(Context context)
        {
            try
            {
                // When the server's IP and port do not answer, this returns before touching
                // AutoThread_IsRun or calling Auto_ReleaseLock, so any held locks stay held.
                if (!Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_SqlMessage.Sql_IP, Global_Variables.Struct_SqlMessage.Sql_Port, true))
                {
                    return;
                }
                // This is the re-entry guard. A timer tick that arrives while a run is still in
                // progress returns here.
                if (AutoThread_IsRun != 0)
                {
                    return;
                }
                AutoThread_IsRun = 1;
                AutoThread_IsStop = false;
                try
                {
                    int Number = 0;
                    // If the server stops answering between the two checks, the loop is skipped,
                    // Number stays 0 and the no-documents toast is shown.
                    if (Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_SqlMessage.Sql_IP, Global_Variables.Struct_SqlMessage.Sql_Port, true))
                    {
                        if (CommonVariable.System_IsPDA)
                        {
                            // On PDA devices a new SqlConnection is built and stored in the shared
                            // connection field before any bill is processed.
                            Global_Variables.DataBaseConnection.SqlConn = new System.Data.SqlClient.SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_DataBase, AppContext.GetString(Resource.String.share_Mang), AppContext.GetString(Resource.String.share_Mang), AppContext.GetString(Resource.String.share_Mang), AppContext.GetString(Resource.String.share_Mang), false));
                        }

                        // The context is the one stored on the timer task. Casting a non-Activity
                        // context throws, and the catch swallows it, so the toast is skipped.
                        if (context != null)
                        {
                            try
                            {
                                ((Activity)context).RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        Toast.MakeText(context, AppContext.GetString(Resource.String.Auto_Thread_Message_100), ToastLength.Short).Show();
                                    }
                                    catch
                                    {

                                    }

                                }
                                );
                            }
                            catch
                            {

                            }


                        }

                        // Each row of the bill config table names one bill. The row count is
                        // re-read on every pass.
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables[CommonVariable.PC_WHBarCode_ConfigTable].Rows.Count; i++)
                        {
                            // A stop request clears both flags and returns at once. This path
                            // skips Auto_ReleaseLock and the result toast.
                            if (AutoThread_IsStop)
                            {
                                AutoThread_IsRun = 0;
                                AutoThread_IsStop = false;
                                return;
                            }

                            // Number adds up the documents created across all bills. For example,
                            // 3 from one bill and 2 from another give 5.
                            Number = Number + Auto_Update_Android_Order(CommonVariable.DataSet_XML_Message.Tables[CommonVariable.PC_WHBarCode_ConfigTable].Rows[i]["BillName"].ToString());
                        }
                    }


                    if (context != null)
                    {
                        try
                        {
                            // Number is shown between two message strings. A zero count shows the
                            // separate no-documents message.
                            if (Number > 0)
                            {
                                ((Activity)context).RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        Toast.MakeText(context, AppContext.GetString(Resource.String.Auto_Thread_Message_101) + Number.ToString() + AppContext.GetString(Resource.String.Auto_Thread_Message_102), ToastLength.Short).Show();
                                    }
                                    catch
                                    {

                                    }

                                });
                            }
                            else
                            {
                                ((Activity)context).RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        Toast.MakeText(context, AppContext.GetString(Resource.String.Auto_Thread_Message_103), ToastLength.Short).Show();
                                    }
                                    catch
                                    {

                                    }

                                });
                            }

                        }
                        catch
                        {

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the loop are reported here. Execution then continues below to
                    // clear the guard and release the locks.
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "", AppContext.GetString(Resource.String.Auto_Thread_Message_104), true);
                }

                // The guard is cleared only after a completed or failed run, so the next
                // qualifying timer tick can start again.
                AutoThread_IsRun = 0;
                Auto_ReleaseLock();

            }
            catch
            {

            }

        }

        #endregion

        #region 自动生成单据
        /// <summary>
        /// 自动生成单据
        /// </summary>
        /// <param name="BillName"></param>
        /// <returns></returns>
        public static int Auto_Update_Android_Order(String BillName)
        {
            // i counts the documents created for this bill and is the value returned. TagNumber
            // records the last step reached, so the error report names where a failure happened.
            int i = 0;
            int TagNumber = 0;
            try
            {

                if (AutoThread_IsStop)
                {
                    return i;
                }

                // Step 1 covers the Tag lookup. If no config row has this BillName, indexing [0]
                // throws and the report shows step 1.
                TagNumber = 1;
                System.Data.DataTable ReturnTable = new System.Data.DataTable();
                //获取当前单据配置表的标签名称
                String TagName = CommonVariable.DataSet_XML_Message.Tables[CommonVariable.PC_WHBarCode_ConfigTable].Select("BillName='" + BillName + "'")[0]["Tag"].ToString();

                //获取此标签名称所有的行数据
                DataRow[] Rows = CommonVariable.DataSet_XML_Message.Tables[CommonVariable.PC_WHBarCode_ConfigRowsTable].Select("Tag=" + TagName);

                //获取此标签名称所有的表头数据
                DataRow[] TagPCTypeRows = CommonVariable.DataSet_XML_Message.Tables[CommonVariable.PC_WHBarCode_ConfigTableTable].Select("Tag=" + TagName);

                //获取此标签名称所有的表身数据
                DataRow[] TagBodyRows = CommonVariable.DataSet_XML_Message.Tables[CommonVariable.PC_WHBarCode_ConfigBodyTable].Select("Tag=" + TagName);

                TagNumber = 2;
                // A bill is processed only when it has both a row config and a header config.
                // Otherwise the method returns 0 without reporting anything.
                if (Rows.Length != 0 && TagPCTypeRows.Length != 0)
                {
                    String Bill_Number_Name_Head = Rows[0]["BillNumber"].ToString();
                    String Bill_Number_Name_Body = TagPCTypeRows[0]["BillNumber"].ToString();
                    String Original_Number_Name_Head = Rows[0]["OriginalBillNumber"].ToString();


                    String OriginalBillNumberLength = "";

                    try
                    {
                        // If TagBodyRows is empty, this lookup is swallowed, but the fallback
                        // below indexes it again and throws. That failure is reported as step 2.
                        OriginalBillNumberLength = TagBodyRows[0]["BillNumber"].ToString();
                    }
                    catch
                    {
                    }

                    if (OriginalBillNumberLength == "")
                    {
                        // The fallback joins the body BillName, a resource string and the head
                        // original-number column name.
                        OriginalBillNumberLength = TagBodyRows[0]["BillName"].ToString() + AppContext.GetString(Resource.String.Auto_Thread_Message_115) + Original_Number_Name_Head;
                    }

                    String BarCode_Head = TagPCTypeRows[0]["BarCode"].ToString();
                    TagNumber = 3;


                    String WHNumber_Name = Rows[0]["WHNumber"].ToString().Trim();
                    if (WHNumber_Name == null) { WHNumber_Name = ""; }
                    String WHName_Name = Rows[0]["WHName"].ToString().Trim();
                    if (WHName_Name == null) { WHName_Name = ""; }

                    // The warehouse column used in the local query and in the field lookup comes
                    // from the WHName column, not from WHNumber.
                    String WHCode_Name = WHName_Name;
                    String CheckBillName = Rows[0]["CheckBillName"].ToString().Trim();
                    String BillNo_Head = Rows[0]["BillNumber"].ToString().Trim();
                    String FPangType = TagPCTypeRows[0]["BillNumber"].ToString().Trim();
                    String BarCode_Head_Value = Rows[0]["BarCode"].ToString();
                    String FPangType_Value = TagPCTypeRows[0]["BillType"].ToString();
                    String FZBillType_Value = TagPCTypeRows[0]["FZBillType"].ToString();

                    // This maps the warehouse column name to its PCFieldName for this tag. With no
                    // match, WHField_Name stays empty.
                    DataRow[] WHFieldRows = CommonVariable.DataSet_XML_Message.Tables["PC_WHBarCode_ConfigField"].Select("Tag=" + TagName + " and FieldName='" + WHCode_Name + "'");
                    String WHField_Name = "";
                    if (WHFieldRows.Length != 0)
                    {
                        WHField_Name = WHFieldRows[0]["PCFieldName"].ToString();
                    }

                    TagNumber = 4;

                    String WHNumber_Head = Rows[0]["WHNumber"].ToString().Trim();
                    if (WHNumber_Head == null) { WHNumber_Head = ""; }
                    String WHNumber_Code = WHNumber_Head;

                    // Convert.ToBoolean throws on DBNull or on text that is not a boolean, which
                    // is reported as step 4.
                    Boolean IsAutoSubmit_Head = Convert.ToBoolean(Rows[0]["IsAutoSubmit"]);
                    Boolean IsAutoSubmit_Body = Convert.ToBoolean(TagPCTypeRows[0]["IsAutoSubmit"]);
                    String BillName_Head = Rows[0]["BillName"].ToString();
                    String BillName_Body = TagPCTypeRows[0]["BillName"].ToString();
                    String Row_IsNotQty = TagPCTypeRows[0]["IsNotQty"].ToString();
                    String IsExecute_Head = Rows[0]["IsExecuteType"].ToString();
                    String IsExecute_Body = TagPCTypeRows[0]["IsExecuteType"].ToString();
                    String OriBillTypeCheckValue = TagPCTypeRows[0]["IsUseOriginalType"].ToString();
                    String Bill_Remrk_Name = "Remark";
                    String Remark_Field = Rows[0]["RemarkField"].ToString();

                    TagNumber = 5;

                    // The remark field defaults to "Remark". A configured RemarkField is mapped to
                    // its PCFieldName, and a failed lookup keeps the default.
                    if (Remark_Field != "")
                    {
                        try
                        {
                            Bill_Remrk_Name = CommonVariable.DataSet_XML_Message.Tables["PC_WHBarCode_ConfigField"].Select("Tag=" + TagName + " and FieldName='" + Remark_Field + "'")[0]["PCFieldName"].ToString();
                        }
                        catch
                        {
                        }
                    }

                    if (AutoThread_IsStop)
                    {
                        return i;
                    }

                    TagNumber = 6;

                    // Local scan rows with a non-empty barcode are grouped by distinct warehouse
                    // value, and each group becomes at most one document.
                    String WHCode_SQL = "select Distinct " + WHCode_Name + " from " + TagBodyRows[0]["TableName"].ToString() + " where " + TagBodyRows[0]["BarCode"].ToString() + "<>''";
                    // A null result ends this bill with 0 documents. An empty table simply skips
                    // the loop below.
                    System.Data.DataTable WHCodeTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.Default, WHCode_SQL, false, "", 60, false, true);

                    if (WHCodeTable == null) {
                        return i;
                    }

                    TagNumber = 7;

                    // Each distinct warehouse value is saved as its own document.
                    for (int j = 0; j < WHCodeTable.Rows.Count; j++)
                    {
                        if (AutoThread_IsStop)
                        {
                            return i;
                        }

                        TagNumber = 8;

                        // The value is read back by WHCode_Name, which is also the column selected
                        // in the query.
                        String WHCode_Value = WHCodeTable.Rows[j][WHCode_Name].ToString();



                        // This flag is cleared before each warehouse group is saved.
                        IsAuto_Bill_Row_IsStop = false;



                        // NO stays empty when no save path runs, and an empty NO counts as no
                        // document below.
                        List<string> NO = new List<string>();

                        if (I_Auto_Bill != null)
                        {
                            if (Global_Variables.Is_ColorSize)
                            {
                                NO = I_Auto_Bill.FZ_Save_Order_UpData(TagName, Rows, TagPCTypeRows, TagBodyRows, null, null, TagName, BillName, Original_Number_Name_Head, Bill_Remrk_Name, WHNumber_Code, BillName_Head, BillName_Body, Bill_Number_Name_Head, Bill_Number_Name_Body, WHCode_Value, WHCode_Name, WHField_Name, FZBillType_Value, Row_IsNotQty, OriBillTypeCheckValue, IsExecute_Head, IsExecute_Body, IsAutoSubmit_Head, IsAutoSubmit_Body, false, CheckBillName, true);
                            }
                            else if (Global_Variables.Is_OpenSN)
                            {


                                NO = I_Auto_Bill.SN_Save_Order_UpData(TagName, Rows, TagPCTypeRows, TagBodyRows, null, null, TagName, BillName, Original_Number_Name_Head, Bill_Remrk_Name, WHNumber_Code, BillName_Head, BillName_Body, Bill_Number_Name_Head, Bill_Number_Name_Body, WHCode_Value, WHCode_Name, WHField_Name, FZBillType_Value, Row_IsNotQty, OriBillTypeCheckValue, IsExecute_Head, IsExecute_Body, IsAutoSubmit_Head, IsAutoSubmit_Body, false, CheckBillName, true);
                            }
                        }
                        else
                        {
                            bool is_run = true;

                            //步骤2：判断用户权限
                            User_ChangeClass.Save_Bill_Android_After_IsUpdate(null, BillName, TagName, "", "", null, null, true, ref is_run, false);

                            if (is_run)
                            {
                                NO = Save_Bill_Class.Save_Order_UpData(null, null, TagName, BillName, Original_Number_Name_Head, Bill_Remrk_Name, WHNumber_Code, BillName_Head, BillName_Body, Bill_Number_Name_Head, Bill_Number_Name_Body, WHCode_Value, WHCode_Name, WHField_Name, FZBillType_Value, Row_IsNotQty, OriBillTypeCheckValue, IsExecute_Head, IsExecute_Body, IsAutoSubmit_Head, IsAutoSubmit_Body, false, CheckBillName, true, null, null);
                            }

                        }

                        TagNumber = 9;
                        // A non-empty NO marks a saved document. NO[0] and NO[1] go to
                        // ManualUpdateAfter, so a one-element result throws inside the try below
                        // and is swallowed.
                        if (NO.Count > 0)
                        {

                            // The count rises before the post-save update, so a document still
                            // counts even if that update fails.
                            i = i + 1;

                            try
                            {
                                String ERRMessage = "";
                                if (Global_Variables.Is_ColorSize)
                                {
                                    User_ChangeClass.ManualUpdateAfter(null, BillName, Original_Number_Name_Head, BillName_Head, BillName_Body, WHCode_Name, WHField_Name, NO[0], NO[1], FZBillType_Value, TagName, BarCode_Head, ref ERRMessage, ManualUpdateType.SZ, true);
                                }
                                else if (Global_Variables.Is_OpenSN)
                                {
                                    User_ChangeClass.ManualUpdateAfter(null, BillName, Original_Number_Name_Head, BillName_Head, BillName_Body, WHCode_Name, WHField_Name, NO[0], NO[1], FZBillType_Value, TagName, BarCode_Head, ref ERRMessage, ManualUpdateType.SN, true);
                                }
                                else
                                {
                                    User_ChangeClass.ManualUpdateAfter(null, BillName, Original_Number_Name_Head, BillName_Head, BillName_Body, WHCode_Name, WHField_Name, NO[0], NO[1], FZBillType_Value, TagName, BarCode_Head, ref ERRMessage, ManualUpdateType.Normal, true);
                                }
                                // A non-empty ERRMessage is thrown only to be caught by the empty
                                // catch. Post-save errors therefore never reach the outer report
                                // and never change i.
                                if (!string.IsNullOrWhiteSpace(ERRMessage))
                                {
                                    throw new Exception(ERRMessage);
                                }
                            }
                            catch
                            {

                            }



                        }

                        // Step 10 marks a completed warehouse group.
                        TagNumber = 10;
                    }
                }
            }
            catch (Exception ex)
            {
                // The report combines TagNumber and the exception message. The method still
                // returns the documents created before the failure.
                Global_Variables.FunctionSet.MessgeError(null, null, AppContext.GetString(Resource.String.Auto_Thread_Message_105) + TagNumber + AppContext.GetString(Resource.String.share_Mang) + ex.Message, AppContext.GetString(Resource.String.share_Mang), BillName, true);
            }

            return i;
        }
        #endregion

        #region 自动生成单据
        /// <summary>
        /// 自动生成单据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsRun"></param>
        public static void Auto_UpdateBill(Context context, Boolean IsRun)
        {
            try
            {
                // IsRun true, with auto billing enabled and a positive interval, (re)starts the
                // timer. Every other case only stops it.
                if (IsRun)
                {
                    if (CommonVariable.IsAuto_UpdateBill && CommonVariable.IsAuto_UpdateBill_Time > 0)
                    {
                        try
                        {
                            // The old task and timer are cancelled first, so a restart never
                            // leaves two timers firing.
                            if (Auto_Task != null)
                            {
                                Auto_Task.Cancel();
                                Auto_Task = null;
                            }
                        }
                        catch
                        {

                        }

                        try
                        {
                            if (Auto_Timer != null)
                            {
                                Auto_Timer.Cancel();
                                Auto_Timer = null;
                            }
                        }
                        catch
                        {

                        }

                        // The elapsed count restarts so the new interval is measured from zero.
                        Auto_Time_Value = 0;

                        //创建一个定时器
                        Auto_Timer = new Java.Util.Timer();
                        // A cancelled Java Timer or TimerTask cannot be scheduled again, so new
                        // ones are created on every start.
                        Auto_Task = new TimerTask_Bill();
                        // The task runs on the timer's background thread with this context.
                        // TimerTask_Bill adds 10 per tick and compares the total to interval × 60.
                        // For example, an interval of 5 fires on the 30th tick, at 300 seconds.
                        Auto_Task.context = context;

                        //每隔10秒查询一次
                        Auto_Timer.Schedule(Auto_Task, 10000, 10000);
                    }
                    else
                    {
                        try
                        {
                            // This branch runs when auto billing is disabled or its interval is
                            // not positive. It stops any running timer and resets the count.
                            Auto_Time_Value = 0;
                            if (Auto_Task != null)
                            {
                                Auto_Task.Cancel();
                                Auto_Task = null;
                            }
                        }
                        catch
                        {

                        }

                        try
                        {
                            Auto_Time_Value = 0;
                            if (Auto_Timer != null)
                            {
                                Auto_Timer.Cancel();
                                Auto_Timer = null;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                else
                {
                    try
                    {
                        // IsRun false always stops the task and the timer and resets the count,
                        // whatever the settings are.
                        Auto_Time_Value = 0;
                        if (Auto_Task != null)
                        {
                            Auto_Task.Cancel();
                            Auto_Task = null;
                        }
                    }
                    catch
                    {

                    }

                    try
                    {
                        Auto_Time_Value = 0;
                        if (Auto_Timer != null)
                        {
                            Auto_Timer.Cancel();
                            Auto_Timer = null;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                // Unexpected errors are reported without a context, so no toast or Activity is
                // involved.
                Global_Variables.FunctionSet.MessgeError(null, ex, "", "", AppContext.GetString(Resource.String.share_Bill_Mange), true);
            }

        }
        #endregion




    }
}
