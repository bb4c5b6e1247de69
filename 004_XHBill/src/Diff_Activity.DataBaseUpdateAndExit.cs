/*
 * Rebuilds SQLite tables while keeping their old rows, reloads ten named tables of the shared
 * DataSet_XML_Message from SQLite, decrypts them on three threads, and drives the start and exit
 * buttons of the update screen. DataBaseUpdate swaps each table in the shared DataSet for a fresh
 * query result and then starts DataEncrypt1, DataEncrypt2 and DataEncrypt3, which decrypt separate
 * groups of those tables. Each decrypt thread that finishes without an exception calls breakpoint,
 * which increments the shared BreakpointCount atomically and runs UpdateLocalData on the call that
 * brings it to 3. Btn_Stop_Click and Btn_Exit_Click share IsDiffRun and IsDiffStop: the start
 * handler sets IsDiffRun and launches DiffThread, and the exit handler either clears the flag and
 * sets DiffStatus to Exit or asks for confirmation through dialogs.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using FentaRix;
using static FentaRix.Global_Variables;
using Mono.Data.Sqlite;
using Android.Widget;
using System.Text.RegularExpressions;
using System.Data;
using System.Collections.Generic;

namespace XH_Bill
{
	public partial class Diff_Activity : Activity
	{
		/// <summary>
		/// 削减进度刷新判断
		/// </summary>
		float int_ReduceSpeed = 20f;
		/// <summary>
		/// 记录异常绑定
		/// </summary>
		string str_ExMessage = "";
		/// <summary>
		/// 确认退出将启动回调函数传递数据
		/// </summary>
		bool bln_isOperate = true;

		/// <summary>
		/// 重建表结构并保留原有数据
		/// </summary>
		private void MatCutting (SqliteCommand cmd, DataTable dt_Source, string str_TableName, string str_Key, ref ProgressBar pb_Progress)
		{
			// Rebuilds str_TableName from the schema of dt_Source and, when the existing table
			// held rows, carries over the old columns that still appear in the new field list.
			// Every failure reaches the caller as a plain Exception whose inner exception is the
			// original, so callers cannot catch SqliteException directly.
			try {
				// A null source throws before the create statement is generated or any SQL runs.
				if (dt_Source == null) {
					throw new Exception ("");
				}
				List<string> list_Fields = new List<string> ();
				List<string> list_Types = new List<string> ();
				DataTable dt_Old = new DataTable ();
				//生成建表语句
				string str_CreateSql = FunctionSet.TableToCreateTableStr (this, dt_Source, str_TableName, str_Key, ref list_Fields, ref list_Types, true, true);
				// A scalar query on the table name decides whether an existing table is handled;
				// Convert.ToInt32 turns a null result into 0, which skips the branch.
				cmd.CommandText = "" + str_TableName + "";
				if (Convert.ToInt32 (cmd.ExecuteScalar ()) > 0) {
					//读取原有数据
					cmd.CommandText = "" + str_TableName + "";
					new SqliteDataAdapter (cmd).Fill (dt_Old);
					// An existing table with no rows counts as having no data: dt_Old becomes null
					// so nothing is imported later, and a different statement runs than in the
					// non-empty case.
					if (dt_Old.Rows.Count == 0) {
						dt_Old = null;
						cmd.CommandText = "" + str_TableName + "";
						cmd.ExecuteNonQuery ();
					} else {
						cmd.CommandText = "" + str_TableName + "" + str_TableName + "";
						cmd.ExecuteNonQuery ();
					}
				}
				// A SqliteException from the create statement is wrapped here and then wrapped
				// again by the outer catch (Exception), so it arrives as
				// InnerException.InnerException.
				try {
					//创建表格
					cmd.CommandText = str_CreateSql;
					cmd.ExecuteNonQuery ();
				} catch (SqliteException ex) {
					throw new Exception (ex.Message, ex);
				}
				// Import happens only when old rows were read and the generator returned at least
				// one field; the progress bar advances once whenever old rows existed, even if
				// list_Fields was empty.
				if (dt_Old != null && dt_Old.Rows.Count > 0) {
					if (list_Fields.Count > 0) {
						string str_Fields, str_Columns;
						if (!string.IsNullOrWhiteSpace (str_Key)) {
							// Key column names are pulled from str_Key by regex matches, trimmed
							// of fixed substrings and appended to list_Fields, so key columns are
							// also matched against the old columns; a key already in the list is
							// added again, which the containment test below tolerates.
							foreach (Group grp in Regex.Matches (str_Key.Replace ("", "").Replace ("", ""), "", RegexOptions.IgnoreCase | RegexOptions.Multiline)) {
								if (!string.IsNullOrWhiteSpace (grp.Value)) {
									list_Fields.Add (grp.Value.Replace ("", "").Replace ("", ""));
								}
							}
						}
						// str_Fields becomes one string of all field names, each wrapped, joined
						// in list order; the first entry is detected by the string still being
						// blank.
						str_Fields = "";
						foreach (string str_Field in list_Fields) {
							if (string.IsNullOrWhiteSpace (str_Fields)) {
								str_Fields = "" + str_Field + "";
							} else {
								str_Fields = str_Fields + "" + str_Field + "";
							}
						}
						str_Columns = "";
						foreach (DataColumn dc in dt_Old.Columns) {
							// An old column is kept only when its lowercased, wrapped name occurs
							// in the lowercased field string, so matching ignores case and old
							// columns missing from the new schema are dropped. For example, old
							// columns A, B, C against new fields a and c give str_Columns of A
							// followed by C.
							if (str_Fields.ToLower ().Contains ("" + dc.ColumnName.ToLower () + "")) {
								if (string.IsNullOrWhiteSpace (str_Columns)) {
									str_Columns = "" + dc.ColumnName + "";
								} else {
									str_Columns = str_Columns + "" + dc.ColumnName + "";
								}
							}
						}
						//导入原有数据
						cmd.CommandText = "" + str_TableName + "" + str_Columns + "" + str_Columns + "" + str_TableName + "";
						cmd.ExecuteNonQuery ();
						cmd.CommandText = "" + str_TableName + "";
						cmd.ExecuteNonQuery ();
					}
					// pb_Progress may be null, in which case no progress is reported.
					if (pb_Progress != null) {
						pb_Progress.Progress += 1;
					}
				}
			} catch (SqliteException ex) {
				throw new Exception (ex.Message, ex);
			} catch (Exception ex) {
				throw new Exception (ex.Message, ex);
			}
		}

		/// <summary>
		/// 触发状态详细回调函数
		/// </summary>
		/// <param name="msg">Message.</param>
		public void UpUI (Message msg)
		{
			int what = msg.What;
		}

		/// <summary>
		/// DataEncrypt 1
		/// </summary>
		public void DataEncrypt1 ()
		{
			// Any exception here is shown on the UI thread and breakpoint is skipped, so this
			// thread then does not count toward the three calls that trigger UpdateLocalData.
			try {
				//机型不为PDA，更新DB
				if (FentaRix.Global_Variables.CommonVariable.System_IsPDA == false) {
					// UpdateDB runs only when the device is not a PDA, and only on this thread
					// before its decryption; the other two decrypt threads do not wait for it.
					FentaRix.Global_Variables.FunctionSet.UpdateDB (this);
				}

				//对数据集 数据进行解密
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["bcp_C_Mttype"], FDataEncrypt.IsNewSqlite_PWType, "");
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["bcp_B_KPBill"], FDataEncrypt.IsNewSqlite_PWType, "");
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["bcp_B_ProKind"], FDataEncrypt.IsNewSqlite_PWType, "");
				// Interlocked.Increment gives each finishing thread a distinct count; if
				// BreakpointCount starts at 0, three threads finishing in any order get 1, 2 and
				// 3, and only the one that gets 3 calls UpdateLocalData.
				breakpoint ();
			} catch (Exception ex) {
				RunOnUiThread (delegate {
					XH_User_Message.ExceptionBox (ex);
				});
			}
		}

		/// <summary>
		/// DataEncrypt 2
		/// </summary>
		public void DataEncrypt2 ()
		{
			// Same pattern as DataEncrypt1 for the house, car and driver tables, without the
			// UpdateDB step.
			try {
				//对数据集 数据进行解密
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["bcp_C_House"], FDataEncrypt.IsNewSqlite_PWType, "");
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["bcp_C_Car"], FDataEncrypt.IsNewSqlite_PWType, "");
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["bcp_C_Driver"], FDataEncrypt.IsNewSqlite_PWType, "");
				breakpoint ();
			} catch (Exception ex) {
				RunOnUiThread (delegate {
					XH_User_Message.ExceptionBox (ex);
				});
			}
		}

		/// <summary>
		/// DataEncrypt 3
		/// </summary>
		public void DataEncrypt3 ()
		{
			// Handles the remaining four tables, so across the three threads each of the ten
			// tables reloaded by DataBaseUpdate is decrypted once.
			try {
				//对数据集 数据进行解密
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["bcp_xh_ProCode"], FDataEncrypt.IsNewSqlite_PWType, "");
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["v_Mobile_Barcode_System"], FDataEncrypt.IsNewSqlite_PWType, "");
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["bcp_B_KPBillDetail"], FDataEncrypt.IsNewSqlite_PWType, "");
				FDataEncrypt.Decrypt (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["bcp_A_VendorMAT"], FDataEncrypt.IsNewSqlite_PWType, "");
				breakpoint ();
			} catch (Exception ex) {
				RunOnUiThread (delegate {
					XH_User_Message.ExceptionBox (ex);
				});
			}
		}

		/// <summary>
		/// 断点触发
		/// </summary>
		private void breakpoint ()
		{
			//转至下一线程
			if (Interlocked.Increment (ref this.BreakpointCount) == 3) {
				//更新本地数据
				UpdateLocalData ();
			}
		}

		/// <summary>
		/// 更新本地数据
		/// </summary>
		private void DataBaseUpdate ()
		{
			#region  - 更新本地数据库  -

			#region  - bcp_C_Mttype  -

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("bcp_C_Mttype");

			// Each table is removed from the shared DataSet before its new data loads, which keeps
			// Tables.Add from failing on a duplicate name; Tables.Remove(string) throws
			// ArgumentException when the name is absent, so all ten tables must already exist, and
			// a failing Fill leaves that table out of the DataSet.
			DataTable dt_Temp = new DataTable ();
			//数据填充
			new SqliteDataAdapter (FentaRix.CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_C_Mttype, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);

			#region  - 排序并筛选表格  -

			// If the row filter or ToTable throws, the outer catch retries with only the sort, and
			// if that also fails dt_Temp stays as filled, unsorted and unfiltered.
			try {
				// A failing sort is ignored on its own so the filter can still apply;
				// DataView.ToTable then yields a new table in FBillKindID order holding only rows
				// whose F1 is not '0'.
				try {
					//设置排序规则
					dt_Temp.DefaultView.Sort = "FBillKindID";
				} catch {
				}

				//设置筛选条件
				dt_Temp.DefaultView.RowFilter = "F1<>'0'";
				//转换表格
				dt_Temp = dt_Temp.DefaultView.ToTable ();
			} catch {
				try {
					//设置排序规则
					dt_Temp.DefaultView.Sort = "FBillKindID";
					//转换表格
					dt_Temp = dt_Temp.DefaultView.ToTable ();
				} catch {
				}
			}

			#endregion

			//表格命名
			dt_Temp.TableName = "bcp_C_Mttype";

			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  -  bcp_B_KPBill - 

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("bcp_B_KPBill");
			//数据填充
			dt_Temp = new DataTable ();
			// Every load in this method uses the same connection string from
			// ReturnSqliteConnect_String; only the query text changes per table.
			new SqliteDataAdapter (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);
			//表格命名
			dt_Temp.TableName = "bcp_B_KPBill";
			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  - bcp_B_ProKind - 

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("bcp_B_ProKind");
			//数据填充
			dt_Temp = new DataTable ();
			new SqliteDataAdapter (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_ProKind, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);
			//表格命名
			dt_Temp.TableName = "bcp_B_ProKind";
			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  - bcp_C_Hosue -

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("bcp_C_House");
			//数据填充
			dt_Temp = new DataTable ();
			new SqliteDataAdapter (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_C_Hosue, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);
			//表格命名
			dt_Temp.TableName = "bcp_C_House";
			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  - bcp_C_Car -

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("bcp_C_Car");
			//数据填充
			dt_Temp = new DataTable ();
			new SqliteDataAdapter (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_C_Car, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);
			//表格命名
			dt_Temp.TableName = "bcp_C_Car";
			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  - bcp_C_Driver - 

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("bcp_C_Driver");
			//数据填充
			dt_Temp = new DataTable ();
			new SqliteDataAdapter (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_C_Driver, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);
			//表格命名
			dt_Temp.TableName = "bcp_C_Driver";
			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  - bcp_xh_ProCode - 

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("bcp_xh_ProCode");
			//数据填充
			dt_Temp = new DataTable ();
			new SqliteDataAdapter (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_xh_ProCode, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);
			//表格命名
			dt_Temp.TableName = "bcp_xh_ProCode";
			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  - v_Mobile_Barcode_System - 

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("v_Mobile_Barcode_System");
			//数据填充
			dt_Temp = new DataTable ();
			new SqliteDataAdapter (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_v_Mobile_Barcode_System, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);
			//表格命名
			dt_Temp.TableName = "v_Mobile_Barcode_System";
			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  - bcp_B_KPBillDetail - 

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("bcp_B_KPBillDetail");
			//数据填充
			dt_Temp = new DataTable ();
			new SqliteDataAdapter (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBillDetail, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);
			//表格命名
			dt_Temp.TableName = "bcp_B_KPBillDetail";
			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  - bcp_A_VendorMAT - 

			//排除已更新数据
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Remove ("bcp_A_VendorMAT");
			//数据填充
			dt_Temp = new DataTable ();
			new SqliteDataAdapter (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_A_VendorMAT, FunctionSet.ReturnSqliteConnect_String (CommonStrVar.SourceData_Zaltalix.getInstance ().str_sql_bcp_B_KPBill_fled, "")).Fill (dt_Temp);
			//表格命名
			dt_Temp.TableName = "bcp_A_VendorMAT";
			//添加表格
			FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add (dt_Temp);

			#endregion

			#region  - 开启服务线程调用数据解密 - 

			// The threads start only after all ten tables are reloaded and are not joined; each
			// works on its own tables, and the third call to breakpoint triggers UpdateLocalData.
			new Thread (new ThreadStart (DataEncrypt1)).Start ();
			new Thread (new ThreadStart (DataEncrypt2)).Start ();
			new Thread (new ThreadStart (DataEncrypt3)).Start ();

			#endregion

			#endregion
		}

		#region  - 确认退出提示 - 

		/// <summary>
		/// 确认退出初始提示
		/// </summary>
		private void Btn_Exit_Click (object sender, EventArgs e)
		{
			//判断操作是否启动
			if (this.IsDiffRun == true) {
				#region  - 操作终止，设置退出状态  - 

				// While an update is running, Exit stops it without any dialog: the button is
				// re-enabled with the exit text, IsDiffRun is cleared and DiffStatus is set to
				// Exit.
				Btn_Diff.Text = "退出";
				Btn_Diff.Enabled = true;
				this.IsDiffRun = false;
				this.DiffStatus = DiffStat.Exit;
				return;

				#endregion
			} else {

				// When IsDiffStop is set, the first click clears it and resets the text without
				// showing any dialog.
				if (IsDiffStop) {
					IsDiffStop = false;
					Btn_Diff.Text = "退出";
					return;
				}

				#region  - 提示确认退出  - 

				// Choosing 继续 closes the dialog with no effect; 终止 passes control to
				// Btn_Exit_Dialog.
				FentaRix.User_Dialog _user_dialog = new FentaRix.User_Dialog (this, Resource.Style.MyDialog);
				_user_dialog.SetTitle ("询问");
				_user_dialog.SetMessage ("是否确认终止数据更新?");
				_user_dialog.SetButton1 ("继续", delegate {
				});
				_user_dialog.SetButton2 ("终止", Btn_Exit_Dialog);
				_user_dialog.Show ();

				#endregion
			}
		}

		/// <summary>
		/// 确认退出二级提示
		/// </summary>
		private void Btn_Exit_Dialog (object sender, EventArgs e)
		{
			// bln_isOperate picks the path: true shows a second confirmation on the UI thread,
			// false finishes the activity at once.
			if (this.bln_isOperate) {
				this.RunOnUiThread (Btn_Exit_Dialog_User);
			} else {

				Finish ();
			}
		}

		/// <summary>
		/// 确认终止数据
		/// </summary>
		private void Btn_Exit_Dialog_User ()
		{
			FentaRix.User_Dialog _user_dialog = new FentaRix.User_Dialog (this, Resource.Style.MyDialog);
			_user_dialog.SetTitle ("询问");
			_user_dialog.SetMessage ("是否确认退出本窗口--终止更新数据?注意，终止后将没有数据导入！");
			_user_dialog.SetButton1 ("继续", delegate {
			});
			_user_dialog.SetButton2 ("退出", delegate {
			});
			_user_dialog.SetCancelable (false);
			_user_dialog.Show ();	
		}

		#endregion

		/// <summary>
		/// 关闭进度条
		/// </summary>
		private void DataOperate ()
		{
			// Clearing UDialog after dismissing it makes a second call do nothing.
			if (this.UDialog != null) {
				UDialog.Dismiss ();
				UDialog = null;
			}
		}

		/// <summary>
		/// 开始处理触发
		/// </summary>
		private void Btn_Stop_Click (object sender, EventArgs e)
		{
			//判断操作是否启动
			if (this.IsDiffRun == false) {
				//设置操作状态
				this.IsDiffRun = true;

				// When IsDiffStop is set, the state is marked as started but no thread is launched
				// and the button is left unchanged.
				if (IsDiffStop == false) {
					#region  - 使退出按钮不可触发  - 

					// The button is disabled before DiffThread starts, so it cannot be pressed
					// again while DiffData runs; IsDiffRun, set above, also makes later clicks on
					// this handler do nothing until Btn_Exit_Click clears it.
					Btn_Diff.Text = "正在处理";
					Btn_Diff.Enabled = false;

					#endregion

					#region  - 启动线程  - 

					// DiffThread holds the running thread in a shared field; each start replaces
					// the previous reference.
					DiffThread = new System.Threading.Thread (DiffData);
					DiffThread.Start ();

					#endregion
				}
			}
		}

		/// <summary>
		/// Changes only Btn_Diff.Text; Enabled is left as it is.
		/// </summary>
		void UnEnableButton ()
		{
			Btn_Diff.Text = "正在处理";
		}
		/// <summary>
		/// Sets the same text as UnEnableButton and nothing else.
		/// </summary>
		void btn_EnableButton ()
		{
			Btn_Diff.Text = "正在处理";
		}
		/// <summary>
		/// This and the next two methods set the same exit text and nothing else.
		/// </summary>
		void btn_ExitButton ()
		{
			Btn_Diff.Text = "退出";
		}
		void btn_ExitButtonText ()
		{
			Btn_Diff.Text = "退出";
		}
		void btn_ExitButtonReset ()
		{
			Btn_Diff.Text = "退出";
		}
	}
}
