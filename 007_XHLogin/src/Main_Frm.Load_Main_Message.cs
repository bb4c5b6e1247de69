/*
 * Prepares shared application state at startup for the Main_Frm activity. It picks the auto-bill
 * implementation from the global feature flags and applies column and sales-record format
 * settings. It then resets the trial-version fields and rebuilds them from three sections of
 * Basic_Parameter_Setup.xml. Next it resets the barcode rule and refills it from login settings in
 * one of two layouts. Last, it opens and trims the error-log SQLite database and makes a one-time
 * copy of the main data database. Every result is written to static members of Global_Variables,
 * so later screens read what this method leaves behind. Most steps swallow their own errors, and
 * the outer handler rethrows whatever escapes.
 */
using System;
using System.Data;
using System.IO;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Content;
using FentaRix;
using XH_Bill;
using MelriVia;
using XH_Bill_SN;

using Mono.Data.Sqlite;

namespace XH_Login
{
    public partial class Main_Frm:Activity
    {
        #region 函数

        #region 小函数
        #region 启动加载设置小函数2
        /// <summary>
        /// Runs the startup steps in a fixed order: bill strategy, trial info, barcode rule, then
        /// databases. context is used only to read login settings. NoInlining keeps the JIT from
        /// inlining this method into its caller, so it stays a separate frame in stack traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Load_Main_Message(Context context)
        {
            // Only failures outside the inner try blocks reach the outer catch. Examples are the
            // auto-bill and format calls and a non-numeric barcode setting. Such a failure skips
            // the remaining steps, including the database setup.
            try
            {
                #region 提取公共类的变量
                #region 加载程序需要执行的方法集合
                // The color-size flag is checked first, so it wins when both it and the
                // serial-number flag are set.
                if (Global_Variables.Is_ColorSize)//颜色尺码
                {

                    // The chosen object is stored in a static on Auto_Bill_Class, where the bill
                    // code can reach it without a reference to this activity.
                    XH_Bill.Auto_Bill_Class.I_Auto_Bill = new FZ_I_Auto_Bill();
                }
                else if(Global_Variables.Is_OpenSN)
                {
                    XH_Bill.Auto_Bill_Class.I_Auto_Bill = new SN_I_Auto_Bill();
                }
                else
                {
                    // When neither flag is set no implementation is installed, so code that reads
                    // I_Auto_Bill must handle null.
                    XH_Bill.Auto_Bill_Class.I_Auto_Bill = null;
                }
                // These four calls run on every load, after the bill strategy has been chosen, so
                // column names and sales-record formats match the current flags.
                SizeColor_ChangeClass.Set_FZ_ColumnName();
                User_ChangeClass.SalesRecord_Set_Def_Format();
                User_ChangeClass.SalesRecord_Set_Now_Format();
                User_ChangeClass.SalesRecord_Set_SqlSelectString();
                #endregion
                #region (弹性版本)信息清空
                // ALLNumber = -1 marks "not yet set" for the check below, and CurrentNumber starts
                // at 0 so any positive value found replaces it. Resetting all four fields first
                // keeps values from an earlier call from leaking into this one.
                Global_Variables.Struct_TrialVersion.ALLNumber = -1;
                Global_Variables.Struct_TrialVersion.CurrentNumber = 0;
                Global_Variables.Struct_TrialVersion.IsTrial = false;
                Global_Variables.Struct_TrialVersion.Trial_Remark = "";
                // All three sections are read before any is processed, so if one read throws, none
                // of them is applied and the trial fields keep the reset values.
                try
                {
                    // The same XML file is read three times, once per section name. Each section
                    // is merged into the same Struct_TrialVersion fields by identical blocks.
                    DataSet ds_TrialVersion = Global_Variables.FunctionSet.ReadXML(@"Ji_Ben", Global_Variables.CommonVariable.Sdcard_Path + @"Basic_Parameter_Setup.xml");
                    DataSet ds_BGLoginDataSet = Global_Variables.FunctionSet.ReadXML(@"Ji_Ben_2", Global_Variables.CommonVariable.Sdcard_Path + @"Basic_Parameter_Setup.xml");
                    DataSet ds_TrialVersion_2 = Global_Variables.FunctionSet.ReadXML(@"Ji_Ben_3", Global_Variables.CommonVariable.Sdcard_Path + @"Basic_Parameter_Setup.xml");

                    // A missing section or an empty table is skipped without changing anything.
                    if (ds_TrialVersion.Tables.Count > 0)
                    {
                        System.Data.DataTable dt_TrialV = ds_TrialVersion.Tables[0];
                        if (dt_TrialV.Rows.Count > 0)
                        {
                            // Only the first row of each section is used. An empty Account_Trial
                            // value skips the decoding, but Basic_Other is still copied.
                            string TrialPassWord = dt_TrialV.Rows[0]["Account_Trial"].ToString();
                            if (TrialPassWord != "")
                            {
                                // The stored value goes through GetPassWord twice with fixed
                                // arguments, and the order of the two passes matters. The decoded
                                // text is expected to hold three '|'-separated integers.
                                TrialPassWord = Global_Variables.FunctionSet.GetPassWord(TrialPassWord, 1357);
                                TrialPassWord = Global_Variables.FunctionSet.GetPassWord(TrialPassWord, 963);
                                // Any other field count is ignored and leaves the counters
                                // unchanged.
                                string[] TempTri_Conex = TrialPassWord.Split('|');
                                if (TempTri_Conex.Length == 3)
                                {
                                    // A field that is not an integer throws here. The catch below
                                    // then abandons this section and every later one, while values
                                    // merged from earlier sections stay in place.
                                    int ZhuN = Convert.ToInt32(TempTri_Conex[0]);
                                    int TrialN = Convert.ToInt32(TempTri_Conex[1]);
                                    int ALLN = Convert.ToInt32(TempTri_Conex[2]);
                                    // Across the sections CurrentNumber keeps the largest first
                                    // field. For example, "3|0|50" followed by "5|1|40" leaves
                                    // CurrentNumber = 5.
                                    if (ZhuN > Global_Variables.Struct_TrialVersion.CurrentNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.CurrentNumber = ZhuN;
                                    }
                                    // The first section that decodes sets ALLNumber from the -1
                                    // sentinel. The check below then keeps the smallest third
                                    // field, so 50 and then 40 leaves ALLNumber = 40.
                                    if (Global_Variables.Struct_TrialVersion.ALLNumber == -1)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALLN;
                                    }
                                    // Since ALLNumber is never -1 by this point, this comparison
                                    // only keeps the minimum.
                                    if (ALLN < Global_Variables.Struct_TrialVersion.ALLNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALLN;
                                    }
                                    // IsTrial is only ever set to true here, never back to false,
                                    // so one section with a second field of 1 marks the whole
                                    // application as trial.
                                    if (TrialN == 1)
                                    {
                                        Global_Variables.Struct_TrialVersion.IsTrial = true;
                                    }
                                }
                            }

                            // This runs for every section that has a row, so Trial_Remark ends up
                            // as the Basic_Other of the last such section, even when that value is
                            // empty.
                            string Tri_Remark = dt_TrialV.Rows[0]["Basic_Other"].ToString();
                            Global_Variables.Struct_TrialVersion.Trial_Remark = Tri_Remark;
                        }
                    }
                    // Same merge as the first section, applied to Ji_Ben_2.
                    if (ds_BGLoginDataSet.Tables.Count > 0)
                    {
                        System.Data.DataTable dt_TrialV = ds_BGLoginDataSet.Tables[0];
                        if (dt_TrialV.Rows.Count > 0)
                        {
                            string TrialPassWord = dt_TrialV.Rows[0]["Account_Trial"].ToString();
                            if (TrialPassWord != "")
                            {
                                TrialPassWord = Global_Variables.FunctionSet.GetPassWord(TrialPassWord, 1357);
                                TrialPassWord = Global_Variables.FunctionSet.GetPassWord(TrialPassWord, 963);
                                string[] TempTri_Conex = TrialPassWord.Split('|');
                                if (TempTri_Conex.Length == 3)
                                {
                                    int ZhuN = Convert.ToInt32(TempTri_Conex[0]);
                                    int TrialN = Convert.ToInt32(TempTri_Conex[1]);
                                    int ALLN = Convert.ToInt32(TempTri_Conex[2]);
                                    if (ZhuN > Global_Variables.Struct_TrialVersion.CurrentNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.CurrentNumber = ZhuN;
                                    }
                                    if (Global_Variables.Struct_TrialVersion.ALLNumber == -1)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALLN;
                                    }
                                    if (ALLN < Global_Variables.Struct_TrialVersion.ALLNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALLN;
                                    }
                                    if (TrialN == 1)
                                    {
                                        Global_Variables.Struct_TrialVersion.IsTrial = true;
                                    }
                                }
                            }

                            string Tri_Remark = dt_TrialV.Rows[0]["Basic_Other"].ToString();
                            Global_Variables.Struct_TrialVersion.Trial_Remark = Tri_Remark;
                        }
                    }
                    // Same merge applied to Ji_Ben_3, which has the final say on Trial_Remark.
                    if (ds_TrialVersion_2.Tables.Count > 0)
                    {
                        System.Data.DataTable dt_TrialV = ds_TrialVersion_2.Tables[0];
                        if (dt_TrialV.Rows.Count > 0)
                        {
                            string TrialPassWord = dt_TrialV.Rows[0]["Account_Trial"].ToString();
                            if (TrialPassWord != "")
                            {
                                TrialPassWord = Global_Variables.FunctionSet.GetPassWord(TrialPassWord, 1357);
                                TrialPassWord = Global_Variables.FunctionSet.GetPassWord(TrialPassWord, 963);
                                string[] TempTri_Conex = TrialPassWord.Split('|');
                                if (TempTri_Conex.Length == 3)
                                {
                                    int ZhuN = Convert.ToInt32(TempTri_Conex[0]);
                                    int TrialN = Convert.ToInt32(TempTri_Conex[1]);
                                    int ALLN = Convert.ToInt32(TempTri_Conex[2]);
                                    if (ZhuN > Global_Variables.Struct_TrialVersion.CurrentNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.CurrentNumber = ZhuN;
                                    }
                                    if (Global_Variables.Struct_TrialVersion.ALLNumber == -1)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALLN;
                                    }
                                    if (ALLN < Global_Variables.Struct_TrialVersion.ALLNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALLN;
                                    }
                                    if (TrialN == 1)
                                    {
                                        Global_Variables.Struct_TrialVersion.IsTrial = true;
                                    }
                                }
                            }

                            string Tri_Remark = dt_TrialV.Rows[0]["Basic_Other"].ToString();
                            Global_Variables.Struct_TrialVersion.Trial_Remark = Tri_Remark;
                        }
                    }
                }
                catch
                {

                }


                #endregion
                #region 最新条码设置清空
                // Every barcode rule field is cleared before reading, so a layout that fills only
                // some fields leaves the rest at "" or 0 rather than at values from an earlier
                // call.
                Global_Variables.Struct_BarCodeRule.RuleType = "";
                Global_Variables.Struct_BarCodeRule.ALLCount = 0;
                Global_Variables.Struct_BarCodeRule.BarCode1 = 0;
                Global_Variables.Struct_BarCodeRule.BarCode2 = 0;
                Global_Variables.Struct_BarCodeRule.BatchNo1 = 0;
                Global_Variables.Struct_BarCodeRule.BatchNo2 = 0;
                Global_Variables.Struct_BarCodeRule.Number1 = 0;
                Global_Variables.Struct_BarCodeRule.Number2 = 0;
                Global_Variables.Struct_BarCodeRule.Number3 = 0;
                Global_Variables.Struct_BarCodeRule.Price1 = 0;
                Global_Variables.Struct_BarCodeRule.Price2 = 0;
                Global_Variables.Struct_BarCodeRule.Price3 = 0;
                Global_Variables.Struct_BarCodeRule.SN1 = 0;
                Global_Variables.Struct_BarCodeRule.SN2 = 0;
                Global_Variables.Struct_BarCodeRule.Code1 = 0;
                Global_Variables.Struct_BarCodeRule.Code2 = 0;
                Global_Variables.Struct_BarCodeRule.Sign_Code = "";

                // Size and color positions are cleared along with the other numeric fields.
                Global_Variables.Struct_BarCodeRule.Size1 = 0;
                Global_Variables.Struct_BarCodeRule.Size2 = 0;
                Global_Variables.Struct_BarCodeRule.Color1 = 0;
                Global_Variables.Struct_BarCodeRule.Color2 = 0;
                // K_BarCode1 and K_BarCode2 are read whichever layout is active and are not
                // cleared above. If this read fails, they keep their previous values.
                try
                {
                    Global_Variables.Struct_BarCodeRule.K_BarCode1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "K_BarCode1", "");
                    Global_Variables.Struct_BarCodeRule.K_BarCode2 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "K_BarCode2", "");
                }
                catch
                {

                }
                #endregion
                #region 提取自动产生的条码规则
                // Bar_Com = "1" selects the Auto_Create layout. Otherwise Bar_Bu = "1" selects
                // Conex_Code. With neither set, RuleType stays "" and all positions stay 0.
                string Create_Bar = "";
                Create_Bar = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Com", "");
                // Auto_Create is checked first, so it takes precedence when both switches are "1".
                if (Create_Bar.ToString() == "1")
                {
                    string Bar_All = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_All", "");
                    string Bar_K1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_K1", "");
                    string Bar_K2 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_K2", "");
                    string Bar_Number1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Number1", "");
                    string Bar_Number2 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Number2", "");
                    string Bar_Number3 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Number3", "");
                    string Bar_Price1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Price1", "");
                    string Bar_Price2 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Price2", "");
                    string Bar_Price3 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Price3", "");
                    string Bar_BatchNo1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_BatchNo1", "");
                    string Bar_BatchNo2 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_BatchNo2", "");
                    string Bar_SN1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_SN1", "");
                    string Bar_SN2 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_SN2", "");

                    string Bar_Code1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Code1", "");
                    string Bar_Code2 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Code2", "");
                    string Bar_Color1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Color1", "");
                    string Bar_Color2 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Color2", "");
                    string Bar_Size1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Size1", "");
                    string Bar_Size2 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Size2", "");


                    Global_Variables.Struct_BarCodeRule.RuleType = "Auto_Create";
                    // Each empty setting becomes 0. A non-empty value that is not an integer
                    // throws to the outer catch, which skips the database steps below.
                    Global_Variables.Struct_BarCodeRule.ALLCount = Bar_All != "" ? Convert.ToInt32(Bar_All) : 0;
                    Global_Variables.Struct_BarCodeRule.BarCode1 = Bar_K1 != "" ? Convert.ToInt32(Bar_K1) : 0;
                    Global_Variables.Struct_BarCodeRule.BarCode2 = Bar_K2 != "" ? Convert.ToInt32(Bar_K2) : 0;
                    Global_Variables.Struct_BarCodeRule.BatchNo1 = Bar_BatchNo1 != "" ? Convert.ToInt32(Bar_BatchNo1) : 0;
                    Global_Variables.Struct_BarCodeRule.BatchNo2 = Bar_BatchNo2 != "" ? Convert.ToInt32(Bar_BatchNo2) : 0;
                    Global_Variables.Struct_BarCodeRule.Number1 = Bar_Number1 != "" ? Convert.ToInt32(Bar_Number1) : 0;
                    Global_Variables.Struct_BarCodeRule.Number2 = Bar_Number2 != "" ? Convert.ToInt32(Bar_Number2) : 0;
                    Global_Variables.Struct_BarCodeRule.Number3 = Bar_Number3 != "" ? Convert.ToInt32(Bar_Number3) : 0;
                    Global_Variables.Struct_BarCodeRule.Price1 = Bar_Price1 != "" ? Convert.ToInt32(Bar_Price1) : 0;
                    Global_Variables.Struct_BarCodeRule.Price2 = Bar_Price2 != "" ? Convert.ToInt32(Bar_Price2) : 0;
                    Global_Variables.Struct_BarCodeRule.Price3 = Bar_Price3 != "" ? Convert.ToInt32(Bar_Price3) : 0;
                    Global_Variables.Struct_BarCodeRule.SN1 = Bar_SN1 != "" ? Convert.ToInt32(Bar_SN1) : 0;
                    Global_Variables.Struct_BarCodeRule.SN2 = Bar_SN2 != "" ? Convert.ToInt32(Bar_SN2) : 0;
                    Global_Variables.Struct_BarCodeRule.Code1 = Bar_Code1 != "" ? Convert.ToInt32(Bar_Code1) : 0;
                    Global_Variables.Struct_BarCodeRule.Code2 = Bar_Code2 != "" ? Convert.ToInt32(Bar_Code2) : 0;

                    Global_Variables.Struct_BarCodeRule.Color1 = Bar_Color1 != "" ? Convert.ToInt32(Bar_Color1) : 0;
                    Global_Variables.Struct_BarCodeRule.Color2 = Bar_Color2 != "" ? Convert.ToInt32(Bar_Color2) : 0;
                    Global_Variables.Struct_BarCodeRule.Size1 = Bar_Size1 != "" ? Convert.ToInt32(Bar_Size1) : 0;
                    Global_Variables.Struct_BarCodeRule.Size2 = Bar_Size2 != "" ? Convert.ToInt32(Bar_Size2) : 0;
                }
                else if (Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Bu", "").ToString() == "1")
                {
                    // The Conex layout reads a sign code string plus one value per field. Only the
                    // "1" members are filled, along with Number3 and Price3; the "2" members and
                    // ALLCount stay at 0 from the reset.
                    string Bar_Conex_Sign = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Sign_Code", "");

                    string Bar_Conex_BarCode = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_BarCode", "");
                    string Bar_Conex_Number = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_Number1", "");
                    string Bar_Conex_SN3N = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_Number3", "");
                    string Bar_Conex_Price = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_Price1", "");
                    string Bar_Conex_Price3 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_Price3", "");
                    string Bar_Conex_BatchNo = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_BatchNo1", "");
                    string Bar_Conex_SN = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_SN1", "");
                    string Bar_Conex_Code = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_Code1", "");

                    string Bar_Conex_Size1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_Size1", "");
                    string Bar_Conex_Color1 = Global_Variables.FunctionSet.ReadLoginSetValue(context, "Bar_Conex_Color1", "");

                    // This RuleType string, together with the fields set after it, is what the
                    // rest of the application sees of this layout.
                    Global_Variables.Struct_BarCodeRule.RuleType = "Conex_Code";

                    Global_Variables.Struct_BarCodeRule.Sign_Code = Bar_Conex_Sign;
                    // The Conex settings use their own keys, such as Bar_Conex_Number1, but write
                    // into the same struct members as Auto_Create.
                    Global_Variables.Struct_BarCodeRule.BarCode1 = Bar_Conex_BarCode != "" ? Convert.ToInt32(Bar_Conex_BarCode) : 0;

                    Global_Variables.Struct_BarCodeRule.BatchNo1 = Bar_Conex_BatchNo != "" ? Convert.ToInt32(Bar_Conex_BatchNo) : 0;
                    Global_Variables.Struct_BarCodeRule.Number1 = Bar_Conex_Number != "" ? Convert.ToInt32(Bar_Conex_Number) : 0;

                    // Number3 and Price3 come from the keys Bar_Conex_Number3 and
                    // Bar_Conex_Price3.
                    Global_Variables.Struct_BarCodeRule.Number3 = Bar_Conex_SN3N != "" ? Convert.ToInt32(Bar_Conex_SN3N) : 0;
                    Global_Variables.Struct_BarCodeRule.Price1 = Bar_Conex_Price != "" ? Convert.ToInt32(Bar_Conex_Price) : 0;
                    Global_Variables.Struct_BarCodeRule.Price3 = Bar_Conex_Price3 != "" ? Convert.ToInt32(Bar_Conex_Price3) : 0;

                    Global_Variables.Struct_BarCodeRule.SN1 = Bar_Conex_SN != "" ? Convert.ToInt32(Bar_Conex_SN) : 0;


                    Global_Variables.Struct_BarCodeRule.Code1 = Bar_Conex_Code != "" ? Convert.ToInt32(Bar_Conex_Code) : 0;

                    Global_Variables.Struct_BarCodeRule.Size1 = Bar_Conex_Size1 != "" ? Convert.ToInt32(Bar_Conex_Size1) : 0;
                    Global_Variables.Struct_BarCodeRule.Color1 = Bar_Conex_Color1 != "" ? Convert.ToInt32(Bar_Conex_Color1) : 0;

                }
                #endregion


                #region 创建数据库
                // Database setup is wrapped in its own try, so a failure here leaves
                // SqliteCon_Error_Log unset or unopened but does not stop the backup step.
                try
                {
                    // The table is created only when the file is missing. An existing file is
                    // trimmed instead.
                    if (!File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "Log_Error.sqlite"))
                    {
                        SqliteConnection.CreateFile(Global_Variables.CommonVariable.CE_FileAddress_Path + "Log_Error.sqlite");

                        // create a new database connection:
                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String("EError.sqlite", ""));
                        // The connection is opened here and left open in the shared
                        // DataBaseConnection field.
                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log.Open();

                        SqliteCommand command_bar = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteCon_Error_Log);
                        command_bar.CommandText = @"CREATE TABLE Error_Log_Message (ID INTEGER PRIMARY KEY, Exce_Time varchar(30), Bill_Table varchar(30),Exce_Messge varchar(2000))";
                        command_bar.ExecuteNonQuery();
                        command_bar.Dispose();
                    }
                    else
                    {
                        // The connection is opened the same way for an existing file before the
                        // row count is checked.
                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String("EError.sqlite", ""));
                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log.Open();

                        SqliteCommand command_bar = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteCon_Error_Log);
                        command_bar.CommandText = @"Select count(id) from Error_Log_Message";
                        // Trimming starts only above 6000 rows, so the table can grow to 6000 rows
                        // before anything is deleted.
                        int count = Convert.ToInt32(command_bar.ExecuteScalar());
                        if (count > 6000)
                        {
                            // Keeps only the count - 5000 rows with the highest ids and deletes
                            // the rest. For example, count = 6500 gives limit 1500, so 1500 of the
                            // newest rows remain.
                            command_bar.CommandText = "delete from Error_Log_Message where id not in (select id from Error_Log_Message order by id desc limit " + (count - 5000) + ")";
                            command_bar.ExecuteNonQuery();
                        }
                        command_bar.Dispose();
                    }
                }
                catch
                {

                }
                //备份数据库
                try
                {
                    // The backup is made only when no backup file exists yet, so later starts
                    // never refresh it.
                    if (!File.Exists(Global_Variables.CommonVariable.Sdcard_Path + "XH_Lence_Data_Bak.sqlite"))
                    {
                        SqliteConnection.CreateFile(Global_Variables.CommonVariable.Sdcard_Path + "XH_Lence_Data_Bak.sqlite");

                        // A connection to the main data file is open while the copy runs, and it
                        // is closed and disposed afterwards.
                        SqliteConnection SqliteCon_Read_Login = new SqliteConnection(@"Data Source=" + Global_Variables.CommonVariable.Sdcard_Path + "XH_Lence_Data.sqlite");
                        SqliteCon_Read_Login.Open();
                        SqliteCommand command_bar_Read_Login = new SqliteCommand("", SqliteCon_Read_Login);
                        // The copy overwrites the file that CreateFile just made, because
                        // overwrite is true.
                        File.Copy(Global_Variables.CommonVariable.Sdcard_Path + "XH_Lence_Data.sqlite", Global_Variables.CommonVariable.Sdcard_Path + "XH_Lence_Data_Bak.sqlite", true);
                        SqliteCon_Read_Login.Close();
                        command_bar_Read_Login.Dispose();
                        SqliteCon_Read_Login.Dispose();
                    }
                }
                catch
                {

                }
                #endregion
                #endregion


            }
            catch (Exception ex)
            {
                // Wrapping loses the original exception type and stack trace. Callers receive a
                // plain Exception that carries only the message.
                throw new Exception(ex.Message);
            }

        }


        #endregion

        #endregion
        #endregion
    }
}
