/*
 * Saves an edited bill back to SQL Server in one transaction. A pre-check hook decides whether to
 * go on. The master row is then rewritten with an UPDATE built from M_Update_ColumnList. Next, the
 * detail rows for the master ID are deleted, unless a hook turns that off, and inserted again.
 * After-save hooks then run on the same command before the commit. Every result and error is
 * passed to the UI thread through RunOnUiThread.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using static FentaRix.Global_Variables;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
	public partial class Bill_Check_Activity : Activity
	{
		/// <summary>
		/// 保存修改后的单据
		/// </summary>
		private void Save_Bill(Context e)
		{
			DataTable m_DataTable = M_DataTable;
			DataTable d_DataTable = D_DataTable;
			// All three locals start as references to the existing tables, and d_DataTable and
			// d_DataTable_Source point to the same D_DataTable. They are passed by ref, so the
			// hook may replace any of them before they are used below.
			DataTable d_DataTable_Source = D_DataTable;
			// A false result ends the save before any connection or transaction is opened, and
			// only the progress dialog is closed.
			if (User_ChangeClass.Change_Bill_IsGotoRoutine(null, e, ref m_DataTable, ref d_DataTable, ref d_DataTable_Source, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type, M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, M_Main_ID, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName, M_Update_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, true, BillData_Column, false) == false)
			{
				RunOnUiThread(CloseShowDialog);
				return;
			}
			try
			{
				FunctionSet.ReSet_SqlServer_Connection();//重新创建远程连接
				// This one command, with its transaction, is handed by ref to every hook below, so
				// their statements commit or roll back together with the UPDATE, DELETE and
				// inserts.
				SqlCommand cmd = new SqlCommand("", DataBaseConnection.SqlConn);
				cmd.Transaction = DataBaseConnection.SqlConn.BeginTransaction();//开始事务
				try
				{
					User_ChangeClass.Change_MTable_Before(e, ref cmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, m_DataTable, null);//重写主表ID
					string Sql_M = "UPDATE " + M_TableName + " SET ";
					// Each entry is stripped of spaces, LF and CR only to look up the DataTable
					// column. The raw entry M_Arr[j] is what goes into the SQL text.
					string[] M_Arr = M_Update_ColumnList.Split(',');
					int i = 0;
					for (int j = 0; j < M_Arr.Length; j++)
					{
						string columnName1 = M_Arr[j];
						columnName1 = columnName1.Replace(" ", "");
						columnName1 = columnName1.Replace(FunctionSet.Chr(10), "");
						columnName1 = columnName1.Replace(FunctionSet.Chr(13), "");
						string StrType;
						try
						{
							StrType = m_DataTable.Columns[columnName1].DataType.Name.ToUpper();
						}
						catch
						{
							throw new Exception("列表与数据不符合,找不到列" + columnName1 + "!");
						}
						object Value1 = m_DataTable.Rows[0][columnName1];
						// Numeric columns with a non-null value are written into the SQL as
						// literal text. Other columns go through SetSQLParameters, and a column is
						// left out of the SET list when that call returns false.
						if ((StrType == "INT" || StrType == "SMALLINT" || StrType == "TINYINT" || StrType == "BIT" || StrType == "REAL" || StrType == "FLOAT" || StrType == "MONEY" || StrType == "INT16" || StrType == "INT32") && (Value1 != null && (Value1 != DBNull.Value)))
						{
							string StrValue = FunctionSet.DecmailToString(Value1.ToString());
							// For the master ID column, M_Main_ID is written instead of the row's
							// value.
							if (m_DataTable.Columns.Contains(M_ID_ColumnName) && M_ID_ColumnName.ToUpper() == m_DataTable.Columns[columnName1].ColumnName.ToUpper())
							{
								StrValue = M_Main_ID;
							}
							// i records whether an assignment has already been written, so that
							// commas go only between entries. For example, a numeric A followed by
							// a parameter column B gives "UPDATE T SET A=<value>,B=@B".
							if (i == 0)
							{
								i = 1;
								Sql_M = Sql_M + M_Arr[j] + "=" + StrValue;
							}
							else
							{
								Sql_M = Sql_M + ",";
								Sql_M = Sql_M + M_Arr[j] + "=" + StrValue;
							}
						}
						else if (FunctionSet.SetSQLParameters(cmd, columnName1, m_DataTable.Columns[columnName1].DataType.Name, m_DataTable.Rows[0][columnName1], BillName, false))
						{
							if (i == 0)
							{
								i = 1;
								Sql_M = Sql_M + M_Arr[j] + "=@" + columnName1;
							}
							else
							{
								Sql_M = Sql_M + ",";
								Sql_M = Sql_M + M_Arr[j] + "=@" + columnName1;
							}
						}
					}
					Sql_M = Sql_M + " WHERE ";
					Sql_M = Sql_M + M_ID_ColumnName + "=@" + M_ID_ColumnName;
					//赋予修改的值
					if (cmd.Parameters.Contains("@" + M_ID_ColumnName))
					{
						cmd.Parameters["@" + M_ID_ColumnName].Value = M_Main_ID;
					}
					else
					{
						if (M_ID_ColumnType.ToUpper() == "VARCHAR")
						{
							cmd.Parameters.Add("@" + M_ID_ColumnName, SqlDbType.NVarChar).Value = M_Main_ID;
						}
						else
						{
							cmd.Parameters.Add("@" + M_ID_ColumnName, SqlDbType.Int).Value = M_Main_ID;
						}
					}
					string StrBillDate = "";
					if (BillData_Column != "")
					{
						try
						{
							// A missing or unparsable date leaves StrBillDate empty and is not
							// treated as an error.
							StrBillDate = Convert.ToDateTime(m_DataTable.Rows[0][BillData_Column]).ToString("yyyy-MM-dd");
						}
						catch
						{
						}
					}
					cmd.CommandText = Sql_M;
					cmd.ExecuteNonQuery();
					// Clearing the parameters stops the master-table parameters from leaking into
					// the delete hook and the detail statements.
					cmd.Parameters.Clear();
					bool D_Delete = true;
					// The hook can set D_Delete to false, which skips the default DELETE of this
					// bill's detail rows.
					User_ChangeClass.Delete_GoodsList_Before(e, ref cmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName, D_ID_ColumnName, m_DataTable, D_DataTable, D_DataTable_Source, D_Index_ColumnName, ref D_Delete, null, null, null);
					if (D_Delete)
					{
						cmd.CommandText = "DELETE FROM " + D_TableName + " WHERE " + D_M_ID_ColumnName + "=@" + D_M_ID_ColumnName;
						SqlParameter D_M_ID_Param = null;
						if (cmd.Parameters.Contains("@" + D_M_ID_ColumnName))
						{
							cmd.Parameters["@" + D_M_ID_ColumnName].Value = M_Main_ID;
						}
						else if (M_ID_ColumnType.ToUpper() == "VARCHAR")
						{
							D_M_ID_Param = cmd.Parameters.Add("@" + D_M_ID_ColumnName, SqlDbType.NVarChar);
							D_M_ID_Param.Value = M_Main_ID;
						}
						else
						{
							D_M_ID_Param = cmd.Parameters.Add("@" + D_M_ID_ColumnName, SqlDbType.Int);
							D_M_ID_Param.Value = M_Main_ID;
						}
						cmd.ExecuteNonQuery();
						// Only a parameter added here is removed. One that already existed under
						// that name stays on the command.
						if (D_M_ID_Param != null)
						{
							cmd.Parameters.Remove(D_M_ID_Param);
						}
					}
					User_ChangeClass.Delete_GoodsList_After(e, ref cmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName, D_ID_ColumnName, m_DataTable, D_DataTable, D_DataTable_Source, D_Index_ColumnName, M_TableName_CE, D_TableName_CE, M_CtrlList);
					Save_Bill_Class.Save_Order_GoodsList(UShowDialog, e, ref cmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_Insert_ColumnList, D_M_ID_ColumnName, D_ID_ColumnName, D_Identity, m_DataTable, d_DataTable, D_Index_ColumnName, false);
					// BillNo stays empty if the control text cannot be read.
					string BillNo = ""; try { BillNo = Ctrl_Bill_Number.ShowText; } catch { }
					// StrBillDate stays empty when BillData_Column is empty or its value is not a
					// date; today's date is passed in that case.
					User_ChangeClass.SavePDA_D_Last(e, BillName, ref cmd, ref M_Main_ID, FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, D_M_ID_ColumnName, M_TableName, D_TableName, Bill_TypeID, m_DataTable, d_DataTable, StrBillDate == "" ? DateTime.Today : Convert.ToDateTime(StrBillDate), false, BillNo);
					if (Bill_Check_Event != null)
					{
						Bill_Check_Event.Save_ChangeOnline_After(e, ref cmd, M_Main_ID, m_DataTable, d_DataTable);
					}
					// The commit is reached only after every hook and statement above has
					// succeeded.
					cmd.Transaction.Commit();//提交事务
					cmd.Dispose();
					RunOnUiThread(ShowDialog);
				}
				catch (Exception e2)
				{
					// With no transaction to roll back, ErMsg is shown and nothing is disposed
					// here.
					if (cmd.Transaction == null)
					{
						RunOnUiThread(ErMsg);
						return;
					}

					cmd.Transaction.Rollback();//事务回滚
					cmd.Dispose();
					RunOnUiThread(delegate()
					{
						UShowDialog.CloseDialog();
						User_MyMessageBox.ShowDialog(e, e2.Message);
						User_Vibrator.Start(e);
					});
				}

			}
			catch (Exception e1)
			{
				// This catch covers failures before the inner try, such as reconnecting or
				// starting the transaction, where there is no transaction to roll back yet.
				RunOnUiThread(delegate()
				{
					UShowDialog.CloseDialog();
					User_MyMessageBox.ShowDialog(e, e1.Message);
					User_Vibrator.Start(e);
				});
			}
		}
	}
}
