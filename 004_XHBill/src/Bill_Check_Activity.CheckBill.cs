/*
 * Saves the bill held by this activity into local SQLite cache tables and then passes it on for
 * submission. The master row comes from M_DataTable and the detail rows from D_DataTable. The code
 * gets a bill number and a main ID, deletes any cached rows for that ID, and builds one
 * parameterised INSERT for the master row and one per detail row. User_ChangeClass hooks run
 * before, between and after these inserts. It then runs the optional Bill_Check_Event hooks,
 * updates the trial usage count for new bills and empties the cache tables. Finally it either
 * starts the PDA auto-submit action or runs the update check and upload through Save_Bill_Class.
 * UI work is posted with RunOnUiThread, and on an exception the master controls are unlocked and
 * an error box is shown.
 */
using System;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using Mono.Data.Sqlite;

namespace XH_Bill
{
    /// <summary>
    /// 单据组件验单表单
    /// </summary>
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 验单方法实现
        /// </summary>
        /// <param name="e">调用的活动</param>
        private void 验单方法实现(Activity e)
        {
            // This outer try covers getting the bill number, the ID lookup, the first cache
            // deletes and the control save. A failure in any of these unlocks the master controls
            // and shows the error in the handler at the end of the method.
            try
            {
                DataTable Table = M_DataTable;//主表数据
                // DTable starts as the same object as D_DataTable, so writes to its rows, such as
                // the index numbers set in the detail loop, also change the field's table.
                DataTable DTable = D_DataTable;//从表明细数据

#region 常规命令
                //SQL语句常规命令
                string Sql_Insert = "";//constr-insert 插入语句
                // col collects the comma-separated column names and Bill_Gener_Column the matching
                // "@name" placeholders. Both are appended in the same loop pass, so position n in
                // one list matches position n in the other.
                string col = "";//constr 列名
                string Bill_Gener_Column = "";//存储过程参数

                //获取新单号
                string Bill_BillNo = "";//订单号
                // A new number is requested only when a bill number control exists. Otherwise
                // Bill_BillNo stays empty, and that empty value is still written to the bill
                // number parameter further down if a bill number column is configured.
                if (Ctrl_Bill_Number != null)
                {
                    Bill_BillNo = User_ChangeClass.NewOrderNo(
                            e,
                            BillName,
                            Bill_TypeID,
                            M_BillNo_ColumnName,
                            M_TableName,
                            M_TableName_CE
                    );
                }

                //初始化SQLite语句
                SqliteCommand Cmd = new SqliteCommand("", DataBaseConnection.SqliteConn);

                #region 设置单据缓存数据的ID

                // An empty M_Main_ID means no ID has been set yet. If the ID column and the bill
                // number column match (ignoring case and surrounding spaces), the new number
                // becomes the ID. Otherwise the ID is read from the cache master table.
                if (M_Main_ID == "")
                {
                    if (M_ID_ColumnName.Trim().ToUpper() == M_BillNo_ColumnName.Trim().ToUpper())
                    {
                        M_Main_ID = Bill_BillNo;
                    }
                    else
                    {
                        // With no matching row, ExecuteScalar returns null and ToString throws, so
                        // the empty catch leaves "-1" as the ID. A NULL column value gives an
                        // empty string instead.
                        Cmd.CommandText = "Select " + M_ID_ColumnName + " from " + M_TableName_CE + " LIMIT 1";
                        M_Main_ID = "-1";
                        try
                        {
                            M_Main_ID = Cmd.ExecuteScalar().ToString();
                        }
                        catch { }
                    }
                }

                #endregion

                #region 清除 原始缓存数据 后保留下一次验单的数据
                // Cached master and detail rows for this ID are removed before fresh ones are
                // written, so checking the same bill again replaces its cached rows instead of
                // adding more. SetSqliteValue formats the ID according to M_ID_ColumnType.
                Cmd.CommandText = "Delete from " + M_TableName_CE + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);//主表按识别表格删除
                Cmd.ExecuteNonQuery();
                Cmd.CommandText = "Delete from " + D_TableName_CE + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);//子表按识别表格删除
                Cmd.ExecuteNonQuery();
                #endregion

                #region 将控件的值返回到数据库中
                // This runs before the master loop reads Table.Rows[0]. The command and
                // M_DataTable are passed by ref, so the call may change either of them.
                User_ChangeClass.Save_PDA_MaterTable(e,
                     ref Cmd,
                     BillName,
                     ref M_CtrlList,
                     ref M_DataTable,
                     M_TableName_CE,
                     D_TableName_CE
                );
                #endregion

                #region 将主表的数据插入到SQLite中
                // Each kept master column adds one INSERT column and one parameter. Upload-file
                // columns, auto-type columns and the tray and in-place list columns are skipped,
                // so they never reach the cache table. Only row 0 is read, so an empty master
                // table throws here and is caught by the inner handler.
                for (int i = 0; i < Table.Columns.Count; i++)
                {
                    if (Table.Columns[i].DataType.Name.ToUpper() == CommonVariable.UploadFileStruct_Type.ToUpper() ||
                        Table.Columns[i].DataType.Name.ToUpper() == CommonVariable.AUTOTYPE.ToUpper() ||
                        Table.Columns[i].ColumnName.ToUpper() == CommonVariable.Bill_Web_TrayList.ToUpper() ||
                        Table.Columns[i].ColumnName.ToUpper() == CommonVariable.Bill_Web_InPlaceList.ToUpper())
                    {
                        continue;
                    }
                    if (col == "")
                    {
                        col = "" + Table.Columns[i].ColumnName + "";
                    }
                    else
                    {
                        col = col + "," + Table.Columns[i].ColumnName + "";
                    }
                    if (Bill_Gener_Column == "")
                    {
                        // The placeholder name has the two AndroidDataChange substrings removed,
                        // while the column list keeps the raw name. SetSqliteParameters below gets
                        // the same stripped name, so each placeholder matches its parameter.
                        Bill_Gener_Column = "@" + Table.Columns[i].ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "") + "" ?? String.Empty;
                    }
                    else
                    {
                        Bill_Gener_Column += ",@" + Table.Columns[i].ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "");
                    }
                    FunctionSet.SetSqliteParameters(Cmd, Table.Columns[i].ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, ""), Table.Columns[i].DataType.Name, Table.Rows[0][i], BillName);
                }
                #endregion
                #region 向主表添加数据
                // For example, kept columns A and B give "Insert into <cache
                // table>(A,B)values(@A,@B)". The parameter values are still on Cmd from the loop
                // above.
                Sql_Insert = "Insert into " + M_TableName_CE + "(" + col + ")values(" + Bill_Gener_Column + ")";
#endregion
                #region 存储和UI的方法交互
                try
                {
                    // These deletes run only when checking on a PDA or creating a new bill and an
                    // ID is known. They reuse Cmd's text but not its parameters, which the INSERT
                    // still needs afterwards.
                    if ((IsCheck_IsPDA && M_Main_ID != "") || (IsNewBill && M_Main_ID != "")) //新建 或 验单+已缓存的数据
                    {
                        Cmd.CommandText = "Delete from " + M_TableName_CE + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);//主表按识别表格删除
                        Cmd.ExecuteNonQuery();
                        Cmd.CommandText = "Delete from " + D_TableName_CE + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);//子表按识别表格删除
                        Cmd.ExecuteNonQuery();
                    }
                                        
                    Cmd.CommandText = Sql_Insert;

                    #region 单据表里边的数据相关信息
                    // When the ID is a separate column, its parameter is set to M_Main_ID. If the
                    // master loop created no parameter for it, one is added with type Int64.
                    if (M_ID_ColumnName.ToUpper() != M_BillNo_ColumnName.ToUpper())
                    {
                        if (Cmd.Parameters.Contains("@" + M_ID_ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "")) == true)
                        {
                            Cmd.Parameters["@" + M_ID_ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "")].Value = M_Main_ID;
                        }
                        else
                        {
                            Cmd.Parameters.Add("@" + M_ID_ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, ""), DbType.Int64).Value = M_Main_ID;
                        }
                    }

                    // The bill type and creator parameters must already exist from the master
                    // columns, or an exception naming the column stops the save. When they do
                    // exist, their values are overwritten with Bill_TypeID and
                    // CommonVariable.OpenID whatever the controls held.
                    if (Bill_TypeColumnName != "")
                    {
                        if (Cmd.Parameters.Contains("@" + Bill_TypeColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "")) == false)
                        {
                            throw new Exception("没有找到单据类型列名称:[" + Bill_TypeColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "") + "]的Sqlite参数列,无法清算单据类型");
                        }
                        Cmd.Parameters["@" + Bill_TypeColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "")].Value = Bill_TypeID;
                    }

                    if (M_Creater_ColumnName != "")
                    {
                        if (Cmd.Parameters.Contains("@" + M_Creater_ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "")) == false)
                        {
                            throw new Exception("没有找到单据类型列名称:[" + M_Creater_ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "") + "]的Sqlite参数列,无法清算制单人代码");
                        }
                        Cmd.Parameters["@" + M_Creater_ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "")].Value = CommonVariable.OpenID;
                    }

                    // The bill number parameter is indexed directly, so a configured column that
                    // the master loop did not turn into a parameter throws here. When the ID
                    // column is the bill number column, M_Main_ID is set to Bill_BillNo so the
                    // detail rows link to it.
                    if (M_BillNo_ColumnName != "")
                    {
                        Cmd.Parameters["@" + M_BillNo_ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "")].Value = Bill_BillNo;
                        if (M_ID_ColumnName.ToUpper() == M_BillNo_ColumnName.ToUpper())
                        {
                            M_Main_ID = Bill_BillNo;
                        }
                    }
                    #endregion
                    // The master row is inserted before any detail row and before the
                    // SavePDA_M_Last hook runs.
                    Cmd.ExecuteNonQuery();//保存主表数据

                    #region 保存单据辅助用的表格-影响异形处理和【当前后台】返回的子表数据集
                    // DTable is passed by ref, so the detail loop below works on whatever table
                    // this call leaves in DTable.
                    User_ChangeClass.SavePDA_M_Last(e,
                          BillName, ref Cmd,
                          FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                          M_ID_ColumnName,
                          M_TableName_CE,
                          D_TableName_CE,
                          Bill_TypeID,
                          Table, ref DTable,
                          M_CtrlList);
                    #endregion

                    #region 子表插入数据
                    Sql_Insert = "";//constr-insert 插入语句
                    col = "";//constr 列名
                    Bill_Gener_Column = "";//存储过程参数
                    // The column and placeholder lists are built only while i is 0 and are reused
                    // for every later row. The parameters are cleared and rebuilt for each row,
                    // because each row supplies its own values.
                    for (int i = 0; i < DTable.Rows.Count; i++)
                    {
#region PDA进度条处理
                        RunOnUiThread(() =>
                        {
                            // The prompt shows a 1-based position, for example index 0 of 5 rows
                            // gives "[1]/[5]", along with the total and the index for the progress
                            // bar.
                            UShowDialog.PDAUpDateByStrPrompt(
                                "正在制作 第 [" + (i + 1) + "]/[" + DTable.Rows.Count + "] 行数据....",
                                DTable.Rows.Count,
                                i
                            );
                        });
#endregion
                        #region 伪造子表数据对象
                        //验单界面用代码提交数据到子表之前 这里是先清除缓存再提交数据
                        Cmd.Parameters.Clear();
                        // The detail skip list matches the master one and also leaves out the
                        // PDA_RowNum column. BillName is passed as an empty string here, unlike
                        // the master parameters.
                        for (int j = 0; j < DTable.Columns.Count; j++)
                        {
                            //单据类型名称 排除-验单界面用代码提交数据
                            if (DTable.Columns[j].DataType.Name.ToUpper() == CommonVariable.UploadFileStruct_Type.ToUpper() ||
                                DTable.Columns[j].DataType.Name.ToUpper() == CommonVariable.AUTOTYPE.ToUpper() ||
                                DTable.Columns[j].ColumnName.ToUpper() == CommonVariable.PDA_RowNum.ToUpper() ||
                                DTable.Columns[j].ColumnName.ToUpper() == CommonVariable.Bill_Web_InPlaceList.ToUpper() ||
                                DTable.Columns[j].ColumnName.ToUpper() == CommonVariable.Bill_Web_TrayList.ToUpper())
                            {
                                continue;
                            }
                            if (i == 0)
                            {
                                if (col == "")
                                {
                                    col = "" + DTable.Columns[j].ColumnName + "";
                                }
                                else
                                {
                                    col = col + "," + DTable.Columns[j].ColumnName + "";
                                }
                                if (Bill_Gener_Column == "")
                                {
                                    Bill_Gener_Column = "@" + DTable.Columns[j].ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "") + "" ?? String.Empty;
                                }
                                else
                                {
                                    Bill_Gener_Column = Bill_Gener_Column + ",@" + DTable.Columns[j].ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "");
                                }
                            }
                            FunctionSet.SetSqliteParameters(Cmd, DTable.Columns[j].ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, ""), DTable.Columns[j].DataType.Name, DTable.Rows[i][j], "");

                        }
                        // The text is rebuilt on each row, but it comes out the same because col
                        // and Bill_Gener_Column stop changing after row 0.
                        Sql_Insert = "Insert into " + D_TableName_CE + "(" + col + ")values(" + Bill_Gener_Column + ")";
                        #endregion
                         #region 存储和UI的方法交互
                        Cmd.CommandText = Sql_Insert;
                        // Setting this parameter links each detail row to the master ID. The
                        // indexer throws if the configured column was skipped or is missing from
                        // DTable.
                        if (D_M_ID_ColumnName != "")
                        {
                            Cmd.Parameters["@" + D_M_ID_ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "")].Value = M_Main_ID;
                        }
                        // Rows are numbered from 1 in loop order, both in the INSERT and in DTable
                        // itself. For example, the third row gets 3.
                        if ((DTable.Columns.Contains(D_Index_ColumnName)) && (D_Index_ColumnName != ""))
                        {
                            Cmd.Parameters["@" + D_Index_ColumnName.Replace(CommonVariable.AndroidDataChange_FdadfgdDCDf, "").Replace(CommonVariable.AndroidDataChange_22dsgngnhg, "")].Value = (i + 1);
                            //序号自增长
                            DTable.Rows[i][D_Index_ColumnName] = (i + 1);
                        }
                        // One INSERT runs per detail row. SavePDA_D_OnRow then runs for that same
                        // row index, after its row is stored.
                        Cmd.ExecuteNonQuery();

                        #region 处理带有缓存数据的单据子表
                        User_ChangeClass.SavePDA_D_OnRow(e,
                               BillName, ref Cmd,
                               FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                               M_ID_ColumnName,
                               D_TableName_CE,
                               Bill_TypeID,
                               Table,
                               DTable,
                               i);
                        #endregion
                        #endregion
                    }
                    #endregion

                    #region 保存单据辅助用的表格-影响异形处理和【当前后台】返回的子表数据集
                    // This runs once, after all detail rows have been inserted and before the
                    // extension hook.
                    User_ChangeClass.SavePDA_D_Last(e,
                           BillName, ref Cmd,
                           FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                           M_ID_ColumnName,
                           M_TableName_CE,
                           D_TableName_CE,
                           Bill_TypeID,
                           Table,
                           DTable);
                    #endregion

                    #region 异形数据支持
                    // The optional extension hook runs after the save. Any exception from it is
                    // swallowed, so the save carries on.
                    if (Bill_Check_Event != null)
                    {
                        try
                        {
                            Bill_Check_Event.Save_NewOrder_After(e, ref Cmd, M_Main_ID, Table, DTable);
                        }
                        catch
                        {
                        }
                    }
#endregion
                    #region 试用版本的使用次数记录
                    try
                    {
                        // This runs only for new bills when the trial flag is set. Every failure
                        // here is ignored, so it never affects the save.
                        if (IsNewBill == true && Struct_TrialVersion.IsTrial == true)
                        {
                            try //试用赋予使用权限的处理
                            {
                                int num = Struct_TrialVersion.CurrentNumber + 1;
                                // The next count and the total count are joined with "|" and
                                // passed through SetPassWord twice. The result is written together
                                // with Trial_Remark to three XML targets, and CurrentNumber goes
                                // up only after all three writes succeed.
                                string searchSTR = num + "|" + Struct_TrialVersion.ALLNumber;
                                searchSTR = FunctionSet.SetPassWord(searchSTR, 963);
                                searchSTR = FunctionSet.SetPassWord(searchSTR, 1357);
                                DataTable TempTable = new DataTable();
                                TempTable.Columns.Add("one", typeof(string));
                                TempTable.Columns.Add("twe", typeof(string));
                                TempTable.Rows.Add(searchSTR, Struct_TrialVersion.Trial_Remark);
                                FunctionSet.SaveXML(TempTable, "TrialIdNum", CommonVariable.Sdcard_Path + "/TrialVersion/FileCard/XH_System.db");
                                FunctionSet.SaveXML(TempTable, "Person", CommonVariable.Sdcard_Path + "/TrialVersion/FileCard/XH_System.db");//负责人
                                FunctionSet.SaveXML(TempTable, "TrialIdNum", CommonVariable.Sdcard_Path + "/TrialVersion/XH_System.db");
                                Struct_TrialVersion.CurrentNumber++;
                                TempTable.Dispose();
                            }
                            catch
                            {
                            }
                        }

                    }
                    catch
                    {
                    }
                    #endregion

                    // Parameters are cleared before the clean-up statements and the final Dispose.
                    Cmd.Parameters.Clear();
                    #region 属性中的扩展语句
                    // These statements remove every row from the cache tables, not just this
                    // bill's rows. They run through a separate helper, not through Cmd. The
                    // temporary-delete hook runs afterwards.
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Other, "delete from " + M_TableName_CE + " ", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Other, "delete from " + D_TableName_CE + " ", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Other, "delete from " + D_TableName_CE + " ", false, 60, false, true);
                    if (Bill_Check_Event != null)
                    {
                        Bill_Check_Event.Bill_TemporaryDel_Last(this, BillName, true);
                    }
                    #endregion
                    Cmd.Dispose();
                    #region 记录验单的单据号
                    // The bill type is recorded under the package name once the cache has been
                    // emptied.
                    FunctionSet.Record_Create_BillNumber(e.PackageName, BillName);//记录验单类型
                    #endregion

                    bool IsShowMessage = true;
#region 是否开启保存后自动提交
                    // On a PDA the auto-submit action is posted to the UI thread. Other devices
                    // copy the tables and check first whether to upload.
                    if (CommonVariable.System_IsPDA == true)//PDA的自动提交效率高
                    {
                        //是否上传服务器
                        RunOnUiThread(() =>
                        {
                            新增自动保存后提交动作(IsShowMessage);
                        });
                    }
                    else
                    {
                        // IsUpdate starts as true and is passed by ref, so the helper can turn the
                        // upload off.
                        bool IsUpdate = true;
                        DataTable dt1 = new DataTable();//这里进行通内存处理
                        DataTable dt2 = new DataTable();
                        try
                        {
                            // The copies give the helper separate tables. If copying fails, empty
                            // tables are passed instead.
                            dt1 = Table.Copy();
                            dt2 = DTable.Copy();
                        }
                        catch
                        {
                        }
                        //【内存限制】
                        User_ChangeClass.Save_Bill_Android_After_IsUpdate(e, BillName, Bill_XMLID, M_Main_ID, D_GoodsID_ColumnName, dt1, dt2, true, ref IsUpdate, true);
                        //是否上传服务器
                        if (IsUpdate == true)
                        {
                            RunOnUiThread(() =>
                            {
                                新增自动保存后提交动作1();
                            });
                            // This runs on the current thread right after the UI action is posted.
                            // SaveComplete and SaveCancel are handed over as callbacks.
                            Save_Bill_Class.Save_Order_UpData(UShowDialog, e, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type, M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, M_Main_ID, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName, M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, true, BillData_Column, false, SaveComplete, SaveCancel);
                        }
                        else
                        {
                            // When the helper turns the upload off, SaveCancel runs on the UI
                            // thread.
                            RunOnUiThread(() =>
                                {
                                    SaveCancel();
                                });
                        }
                    }
#endregion
                }
                catch (Exception ex)
                {
                    // The inner handler posts the unlock and the error box as two separate UI
                    // actions, which run in the order they were posted.
                    RunOnUiThread(() =>
                    {
                        #region 解锁控件
                        User_ChangeClass.UnLockMaster(this, BillName, M_CtrlList, M_DataTable);
                        #endregion
                    });
                    RunOnUiThread(() =>
                    {
                        CommonVariable.WithItMessageBox(this, ex.Message, "操作失败:" + ex.Message, Alert_item.MSG_false);
                    });
                }
                #endregion
#endregion
            }
            catch (Exception ex)
            {
                // The outer handler unlocks the master controls and shows the error inside a
                // single UI action.
                RunOnUiThread(() =>
                {
#region 解锁控件
                    User_ChangeClass.UnLockMaster(this, BillName, M_CtrlList, M_DataTable);
#endregion
                    CommonVariable.WithItMessageBox(this, ex.Message, "操作失败:" + ex.Message, Alert_item.MSG_false);
                });
            }
        }
    }
}
