/*
 * Shows a password-gated screen that lists the users in the PDA user table, sorted by Login_Name,
 * and lets an administrator change them. Each row's checkbox turns that user's Login_cs flag on or
 * off, a tap opens that user's screen, and a long press opens the binding or password options.
 * OnCreate connects the views and handlers, runs LoginDialog to ask for the module password stored
 * in the embedded SQLite database, and then fills the list from GetPDATable. The load button
 * merges the users returned by GetPcUser into the PDA table inside one SQL Server transaction, and
 * the delete button empties that table and four related tables. _tbUser_Module is shared by the
 * adapter and every click handler, which index it by list position, so after any change to the
 * database it must be reloaded and the adapter rebuilt.
 */
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using System.Data.SqlClient;

namespace XH_Bill
{
	[Activity(Label = "ModuleSeting")]
	public class ModuleSeting : Activity
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// Android only accepts window features before content is set, so this call must stay
			// ahead of SetContentView.
			base.RequestWindowFeature(WindowFeatures.NoTitle);
			try
			{
				this.SetContentView(Resource.Layout.ModuleSeting);
				base.Title = "权限设置";
				this.RequestedOrientation = ScreenOrientation.Portrait;
				// The password dialog opens before the rest of the setup runs. The setup continues
				// underneath it, and a wrong password later finishes the activity.
				this.LoginDialog();
				base.FindViewById<Button>(Resource.Id.New_ModuleSeting_BtnLeft).Click += this.OnClick_Back;
				CommonVariable.Jurisdiction_CopyID = "";
				this.New_moduleseting_lv = base.FindViewById<ListView>(Resource.Id.New_moduleseting_lv);
				this.New_ModuleSeting_txtusername = base.FindViewById<TextView>(Resource.Id.New_ModuleSeting_txtusername);
				this.New_moduleseting_txtstatus = base.FindViewById<TextView>(Resource.Id.New_moduleseting_txtstatus);
				this.New_moduleseting_loaduser = base.FindViewById<Button>(Resource.Id.New_moduleseting_loaduser);
				this.New_moduleseting_delalldata = base.FindViewById<Button>(Resource.Id.New_moduleseting_delalldata);
				this.New_moduleseting_lv.SetSelector(Resource.Drawable.CSS_ListView_Selector);
				FunctionSet.ReSetView_TextSize(base.FindViewById<LinearLayout>(Resource.Id.New_ModuleSeting_linearLayout10), -100);
				this.New_moduleseting_loaduser.Click += this.OnClick_New_moduleseting_loaduser;
				this.New_moduleseting_delalldata.Click += this.OnClick_New_moduleseting_delalldata;
				this.New_moduleseting_lv.ItemClick += this.OnClick_New_moduleseting_lv;
				this.New_moduleseting_lv.ItemLongClick += this.OnClick_New_moduleseting_lv_LongClick;
				// UpdateDB runs only when System_IsPDA is false. Any failure in it is ignored so
				// the list can still load.
				try
				{
					if (!CommonVariable.System_IsPDA)
					{
						FunctionSet.UpdateDB(this);
					}
				}
				catch
				{
				}
				try
				{
					this._tbUser_Module = this.GetPDATable(this);
					ModuleSeting.View_Adapter view_Adapter = new ModuleSeting.View_Adapter(this, this._tbUser_Module, Resource.Layout.ModuleUserTemplet);
					// The adapter's constructor sets ItemTextSize to 20, so a System_TextSize of
					// 4, for example, gives a text size of 24.
					view_Adapter.ItemTextSize = view_Adapter.ItemTextSize + CommonVariable.System_TextSize;
					this.New_moduleseting_lv.Adapter = view_Adapter;
				}
				catch
				{
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnStart()
		{
			base.OnStart();
		}

		/// <summary>
		/// Runs the query text stored under the system value "Get_User_Table" and returns the rows
		/// that the load button merges into the PDA table. If the query fails, the error is
		/// reported and an empty DataTable with no columns is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataTable GetPcUser(Activity activity)
		{
			DataTable dataTable = new DataTable();
			if (CommonVariable.UseSoftPwd)
			{
				this.str_Sql = FunctionSet.Get_SystemValue("Get_User_Table").ToString();
			}
			else
			{
				this.str_Sql = FunctionSet.Get_SystemValue("Get_User_Table").ToString();
			}
			try
			{
				dataTable = FunctionSet.ExecuteFill(activity, this.str_Sql, false, true, false);
				// The merge reads the "cs" column of every row it inserts, so the column is added
				// here when the query does not return it. Rows then carry a DBNull there, which
				// becomes an empty Login_cs.
				if (!dataTable.Columns.Contains("cs"))
				{
					dataTable.Columns.Add("cs", typeof(string));
				}
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(activity, ex, "", "", "【查询人员表结构】错误", true);
			}
			return dataTable;
		}

		/// <summary>
		/// Rows are sorted by Login_Name, and list positions map one-to-one onto this order. If the
		/// query fails, the error is reported and an empty table comes back, which gives the
		/// adapter a Count of 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataTable GetPDATable(Activity activity)
		{
			DataTable dataTable = new DataTable();
			this.str_Sql = "SELECT Login_Name,Login_Empcode,Login_Enable,Login_cs FROM dbo.";
			this.str_Sql = this.str_Sql + CommonVariable.PDATable_Name + " ORDER BY Login_Name";
			try
			{
				dataTable = FunctionSet.ExecuteFill(activity, this.str_Sql, false, true, false);
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(activity, ex, "", "", "", true);
			}
			return dataTable;
		}

		/// <summary>
		/// Reads the expected module password into Sys_Pwd from the embedded database, then shows
		/// the password prompt that guards the screen. Any failure while reading leaves Sys_Pwd as
		/// "N".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoginDialog()
		{
			try
			{
				this.Sys_Pwd = "N";
				// Makes sure a UICode row with CodeType 'Setting' exists, inserting one with an
				// empty CodeDesc when the count is 0.
				this.str_Sql = "SELECT COUNT(*) FROM dbo.UICode WHERE CodeType = 'Setting'";
				if (Convert.ToInt16(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SystemEmbeddedDataBase, this.str_Sql, false, 60, false, true)) == 0)
				{
					this.str_Sql = "INSERT INTO UICode(CodeType,CodeDesc) VALUES('Setting','')";
					FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SystemEmbeddedDataBase, this.str_Sql, false, 60, false, true);
				}
				// Counts whether the table named by OpenID has a Login_PasswordModify column. When
				// the count is 0, the next statement sets that column to 'N' on every row, after
				// SqlConvertSqlite rewrites the statement in place through ref.
				this.str_Sql = "SELECT COUNT(TableName) FROM Information_Schema.Tables,Information_Schema.Columns WHERE Information_Schema.Tables.TableName = Information_Schema.Columns.Table_Name AND Information_Schema.Columns.ColumnName = 'Login_PasswordModify' AND TableName='" + CommonVariable.OpenID + "'";
				if (Convert.ToInt16(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SystemEmbeddedDataBase, this.str_Sql, false, 60, false, true)) == 0)
				{
					this.str_Sql = "Update dbo." + CommonVariable.OpenID + " SET Login_PasswordModify='N'";
					PubFunction.SqlConvertSqlite(ref this.str_Sql);
					FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SystemEmbeddedDataBase, this.str_Sql, false, 60, false, true);
				}
				this.str_Sql = "SELECT Login_PasswordModify FROM dbo." + CommonVariable.OpenID;
				// Any exception here, including one from converting the scalar to a string, is
				// caught below and leaves Sys_Pwd as "N". An empty result is also replaced by "N".
				this.Sys_Pwd = FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SystemEmbeddedDataBase, this.str_Sql, false, 60, false, true).ToString();
				if (string.IsNullOrEmpty(this.Sys_Pwd))
				{
					this.Sys_Pwd = "N";
				}
			}
			catch (Exception)
			{
				this.Sys_Pwd = "N";
			}
			// The anonymous OK handler captures module_Dialog so that it can read the typed text
			// when the button is pressed.
			User_Dialog module_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
			module_Dialog.SetDialogType(1, true, InputTypes.Null);
			module_Dialog.IsPassWordType = true;
			module_Dialog.SetTitle("确定进入<权限设置>模块?");
			module_Dialog.SetButton1("取消", new EventHandler(this.OnClick_LoginDialog_Cancel));
			// ChangeModulePwd is started with request code 0. OnActivityResult then shows this
			// prompt again so that the new password is read.
			module_Dialog.SetButton2("修改密码", new EventHandler(this.OnClick_ChangeModulePwd));
			module_Dialog.SetButton3("确定", delegate(object sender, EventArgs e)
			{
				// The typed text must equal Sys_Pwd exactly, including case. Any mismatch shows a
				// toast and closes the whole screen.
				if (module_Dialog.InputEdit.Text != this.Sys_Pwd)
				{
					Toast.MakeText(this, "取消进入!", ToastLength.Short).Show();
					this.Finish();
				}
				else
				{
					try
					{
						((InputMethodManager)this.GetSystemService("input_method")).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
					}
					catch
					{
					}
				}
			});
			module_Dialog.SetCancelable(false);
			module_Dialog.Show();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			// Any result for request 0 shows the prompt again, whatever the resultCode. Other
			// request codes are ignored.
			if (requestCode == 0)
			{
				this.LoginDialog();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnClick_Back(object sender, EventArgs e)
		{
			this.Finish();
		}

		/// <summary>
		/// Makes the PDA table match the user list in one transaction. PDA rows with no matching
		/// Login_Empcode are deleted, matching rows get the Login_Name of the first match, and
		/// missing users are inserted. For example, if the PDA table holds A and B and the user
		/// list holds B and C, then A is deleted, B is renamed and C is inserted. Nothing runs when
		/// the user list is null or empty, and the list is always reloaded afterwards.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnClick_New_moduleseting_loaduser(object sender, EventArgs e)
		{
			this._tbPc_Module = this.GetPcUser(this);
			this._tbUser_Module = this.GetPDATable(this);
			if (this._tbPc_Module != null && this._tbPc_Module.Rows.Count > 0)
			{
				// The command and the transaction both use the shared DataBaseConnection.SqlConn,
				// which must already be open for BeginTransaction.
				using (SqlCommand sqlCommand = new SqlCommand("", DataBaseConnection.SqlConn))
				{
					using (SqlTransaction sqlTransaction = DataBaseConnection.SqlConn.BeginTransaction())
					{
						sqlCommand.Transaction = sqlTransaction;
						try
						{
							foreach (DataRow dataRow in this._tbUser_Module.Rows)
							{
								// When several rows share the same Login_Empcode, only pcRows[0]
								// supplies the name.
								DataRow[] pcRows = this._tbPc_Module.Select("Login_Empcode='" + dataRow["Login_Empcode"] + "'");
								if (pcRows.Length == 0)
								{
									this.str_Sql = "Delete From dbo." + CommonVariable.PDATable_Name + " WHERE Login_Empcode='" + ModuleSeting.SqlText(dataRow["Login_Empcode"]) + "'";
									sqlCommand.CommandText = this.str_Sql;
									sqlCommand.ExecuteNonQuery();
								}
								else
								{
									this.str_Sql = "Update dbo." + CommonVariable.PDATable_Name + " SET Login_Name='" + ModuleSeting.SqlText(pcRows[0]["Login_Name"].ToString()) + "' WHERE Login_Empcode='" + ModuleSeting.SqlText(dataRow["Login_Empcode"]) + "'";
									sqlCommand.CommandText = this.str_Sql;
									sqlCommand.ExecuteNonQuery();
								}
							}
							foreach (DataRow dataRow2 in this._tbPc_Module.Rows)
							{
								// _tbUser_Module is the snapshot taken before the deletes. That is
								// harmless here, because deleted rows are by definition absent
								// from the user list.
								if (this._tbUser_Module.Select("Login_Empcode='" + dataRow2["Login_Empcode"] + "'").Length == 0)
								{
									// The same command object is reused for every insert, so its
									// parameters are cleared first to stop the five parameters
									// from piling up.
									sqlCommand.Parameters.Clear();
									this.str_Sql = "Insert Into dbo." + CommonVariable.PDATable_Name + " (Login_Empcode,Login_Name,Login_Enable,Login_Depcode,Login_cs) VALUES (@Login_Empcode,@Login_Name,@Login_Enable,@Login_Depcode,@Login_cs)";
									sqlCommand.Parameters.Add("@Login_Empcode", SqlDbType.NVarChar);
									sqlCommand.Parameters["@Login_Empcode"].Value = dataRow2["Login_Empcode"].ToString();
									sqlCommand.Parameters.Add("@Login_Name", SqlDbType.NVarChar);
									sqlCommand.Parameters["@Login_Name"].Value = dataRow2["Login_Name"].ToString();
									sqlCommand.Parameters.Add("@Login_Enable", SqlDbType.NVarChar);
									sqlCommand.Parameters["@Login_Enable"].Value = dataRow2["Login_Enable"].ToString();
									sqlCommand.Parameters.Add("@Login_Depcode", SqlDbType.NVarChar);
									sqlCommand.Parameters["@Login_Depcode"].Value = dataRow2["Login_Depcode"].ToString();
									sqlCommand.Parameters.Add("@Login_cs", SqlDbType.NVarChar);
									sqlCommand.Parameters["@Login_cs"].Value = dataRow2["cs"].ToString();
									sqlCommand.CommandText = this.str_Sql;
									sqlCommand.ExecuteNonQuery();
								}
							}
							// Commit runs only after every delete, update and insert has
							// succeeded. Any exception rolls all of them back.
							sqlTransaction.Commit();
						}
						catch (Exception ex)
						{
							FunctionSet.MessgeError(this, ex, "", "", "【更新用户信息】错误", true);
							sqlTransaction.Rollback();
						}
					}
				}
			}
			// Reloading always happens, whether the merge committed, rolled back or was skipped,
			// so the list matches the database.
			this._tbUser_Module = this.GetPDATable(this);
			this.New_moduleseting_lv.Adapter = new ModuleSeting.View_Adapter(this, this._tbUser_Module, Resource.Layout.ModuleUserTemplet);
			((ModuleSeting.View_Adapter)this.New_moduleseting_lv.Adapter).ItemTextSize = ((ModuleSeting.View_Adapter)this.New_moduleseting_lv.Adapter).ItemTextSize + CommonVariable.System_TextSize;
		}

		/// <summary>
		/// Asks for confirmation before wiping the data. Cancel does nothing, and OK runs
		/// OnClick_DeleteAllConfirm.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnClick_New_moduleseting_delalldata(object sender, EventArgs e)
		{
			try
			{
				User_Dialog du_del_confirm = new User_Dialog(this, Resource.Style.MyDialog);
				du_del_confirm.SetTitle("确定?");
				du_del_confirm.SetMessage("确定删除所有记录?");
				du_del_confirm.SetButton1("取消", delegate(object _param1, EventArgs _param2)
				{
				});
				du_del_confirm.SetButton2("确定", new EventHandler(this.OnClick_DeleteAllConfirm));
				du_del_confirm.Show();
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnClick_DeleteAllConfirm(object sender, EventArgs e)
		{
			// Each of the five tables is emptied by its own call, outside any transaction, and the
			// completion toast is shown afterwards in every case.
			FunctionSet.ExecuteNonQuery(this, "Delete From dbo." + CommonVariable.PDATable_Name, false, false, false);
			FunctionSet.ExecuteNonQuery(this, "Delete From dbo." + CommonVariable.PDAModule_Android_Name, false, false, false);
			FunctionSet.ExecuteNonQuery(this, "Delete From dbo." + CommonVariable.PDAPrice_Module_Name, false, false, false);
			FunctionSet.ExecuteNonQuery(this, "Delete From dbo." + CommonVariable.PDAStore_Module_Name, false, false, false);
			FunctionSet.ExecuteNonQuery(this, "Delete From dbo." + CommonVariable.PDAPrice_Module2_Name, false, false, false);
			Toast.MakeText(this, "删除完成!", ToastLength.Short).Show();
			try
			{
				// The in-memory rows are cleared and the adapter is rebuilt so that list positions
				// no longer point at rows that were deleted.
				this._tbUser_Module.Rows.Clear();
				this.New_moduleseting_lv.Adapter = new ModuleSeting.View_Adapter(this, this._tbUser_Module, Resource.Layout.ModuleUserTemplet);
				((ModuleSeting.View_Adapter)this.New_moduleseting_lv.Adapter).ItemTextSize = ((ModuleSeting.View_Adapter)this.New_moduleseting_lv.Adapter).ItemTextSize + CommonVariable.System_TextSize;
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnClick_New_moduleseting_lv(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Opens UserModule for the tapped user, passing Login_Empcode as "uid" and Login_Name
			// as "username" from the row at the same position.
			Intent intent = new Intent(this, typeof(UserModule));
			intent.PutExtra("uid", this._tbUser_Module.Rows[e.Position]["Login_Empcode"].ToString());
			intent.PutExtra("username", this._tbUser_Module.Rows[e.Position]["Login_Name"].ToString());
			base.StartActivity(intent);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnClick_New_moduleseting_lv_LongClick(object sender, AdapterView.ItemLongClickEventArgs e)
		{
			// The position is copied into a local so that the dialog handlers below can capture
			// it.
			int position = e.Position;
			if (!CommonVariable.UseSoftPwd)
			{
				bool flag = false;
				try
				{
					// Any exception leaves the flag false, which sends the user straight to the
					// password dialog in this branch.
					User_ChangeClass.PDALogin_AndroidNumber_Binding(this, ref flag);
				}
				catch
				{
				}
				if (!flag)
				{
					// Without a binding, only the password can be set. With a binding, a dialog
					// offers to reset it through OpenPDALogin or to set the password instead.
					this.ShowPasswordDialog(position);
					return;
				}
				else
				{
					User_Dialog module_Dialog4 = new User_Dialog(this, Resource.Style.MyDialog);
					module_Dialog4.SetTitle("确定?");
					module_Dialog4.SetMessage("确定重置绑定手机机号?");
					module_Dialog4.SetButton1("确定", delegate(object s, EventArgs args)
					{
						this.OpenPDALogin(position);
					});
					module_Dialog4.SetButton2("修改密码", delegate(object s, EventArgs args)
					{
						this.ShowPasswordDialog(position);
					});
					module_Dialog4.Show();
					return;
				}
			}
			else
			{
				bool flag2 = false;
				try
				{
					User_ChangeClass.PDALogin_AndroidNumber_Binding(this, ref flag2);
				}
				catch
				{
				}
				// When UseSoftPwd is true, a long press does something only if a binding exists,
				// and the password dialog is never offered.
				if (flag2)
				{
					this.OpenPDALogin(position);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenPDALogin(int position)
		{
			// Passes the row's Login_Empcode under the key "Tag" and its Login_Name under
			// "username" to ModuleSeting_PDALogin.
			Intent intent = new Intent(this, typeof(ModuleSeting_PDALogin));
			Bundle bundle = new Bundle();
			bundle.PutString("Tag", this._tbUser_Module.Rows[position]["Login_Empcode"].ToString());
			bundle.PutString("username", this._tbUser_Module.Rows[position]["Login_Name"].ToString());
			intent.PutExtras(bundle);
			base.StartActivity(intent);
		}

		/// <summary>
		/// Prompts for a new password for the user at position and stores the typed text in that
		/// row's Login_PasswordModify. The text is not checked, so an empty entry is stored as
		/// empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowPasswordDialog(int position)
		{
			User_Dialog module_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
			module_Dialog.SetDialogType(1, true, InputTypes.Null);
			module_Dialog.IsPassWordType = true;
			module_Dialog.SetTitleSize(25);
			module_Dialog.SetTitle(string.Concat(new object[]
			{
				"设置人员:",
				this._tbUser_Module.Rows[position]["Login_Name"],
				"的密码?"
			}));
			module_Dialog.SetButton1("取消", delegate(object s, EventArgs args)
			{
			});
			module_Dialog.SetButton2("确定", delegate(object s, EventArgs args)
			{
				// SqlText doubles single quotes, so a typed value of a'b is written into the
				// statement as a''b.
				this.str_Sql = "Update dbo." + CommonVariable.PDATable_Name + " SET Login_PasswordModify='" + ModuleSeting.SqlText(module_Dialog.InputEdit.Text) + "' WHERE Login_Empcode='" + ModuleSeting.SqlText(this._tbUser_Module.Rows[position]["Login_Empcode"]) + "'";
				try
				{
					FunctionSet.ExecuteNonQuery(this, this.str_Sql, false, true, false);
				}
				catch (Exception ex2)
				{
					FunctionSet.MessgeError(this, ex2, "", "", "【重置密码】错误", true);
				}
			});
			module_Dialog.SetCancelable(false);
			module_Dialog.Show();
		}

		/// <summary>
		/// Toggles the soft keyboard, ignoring any failure, and then closes the screen without
		/// entering it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnClick_LoginDialog_Cancel(object sender, EventArgs e)
		{
			try
			{
				((InputMethodManager)this.GetSystemService("input_method")).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
			}
			catch
			{
			}
			this.Finish();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnClick_ChangeModulePwd(object sender, EventArgs e)
		{
			Intent intent = new Intent(this, typeof(ChangeModulePwd));
			this.StartActivityForResult(intent, 0);
		}

		/// <summary>
		/// Convert.ToString turns null or DBNull into an empty string, and each single quote is
		/// doubled so the value can sit inside a quoted SQL literal. For example, O'Neil becomes
		/// O''Neil.
		/// </summary>
		private static string SqlText(object value)
		{
			return Convert.ToString(value).Replace("'", "''");
		}

		public const string Tag = "权限设置";

		private ListView New_moduleseting_lv;

		private TextView New_ModuleSeting_txtusername;

		private TextView New_moduleseting_txtstatus;

		private Button New_moduleseting_loaduser;

		private Button New_moduleseting_delalldata;

		/// <summary>
		/// Holds the last result of GetPcUser. Only the load button sets it.
		/// </summary>
		private DataTable _tbPc_Module;

		/// <summary>
		/// Rows of the PDA user table in list order. The adapter and the click handlers index it by
		/// position.
		/// </summary>
		private DataTable _tbUser_Module;

		/// <summary>
		/// The expected module password that the OK button of the entry prompt compares against.
		/// </summary>
		private string Sys_Pwd = "";

		/// <summary>
		/// Scratch SQL text shared by all methods and overwritten by every query.
		/// </summary>
		private string str_Sql = "";

		/// <summary>
		/// Binds one list row to each row of the given DataTable. Each row shows the user's name
		/// and a checkbox that mirrors Login_cs and writes changes back to the database.
		/// </summary>
		private class View_Adapter : BaseAdapter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public View_Adapter(Activity context, DataTable itemsModel, int listitemTemplet)
			{
				this._inflater = (LayoutInflater)context.GetSystemService("layout_inflater");
				this._context = context;
				this._itemsModel = itemsModel;
				this._listitemTemplet = listitemTemplet;
				this.ItemTextSize = 20;
			}

			public int ItemTextSize
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this._int_ItemTextSize;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					this._int_ItemTextSize = value;
				}
			}

			public override int Count
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this._itemsModel.Rows.Count;
				}
			}

			/// <summary>
			/// Returns the position itself rather than a row. Callers index the DataTable directly.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override Java.Lang.Object GetItem(int position)
			{
				return position;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override long GetItemId(int position)
			{
				return position;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				TextView textView = null;
				CheckBox moduleusertemplet_userenable = null;
				// A fresh row is inflated on every call, so each view gets exactly one
				// CheckedChange handler, attached below.
				convertView = this._inflater.Inflate(this._listitemTemplet, null);
				textView = convertView.FindViewById<TextView>(Resource.Id.moduleusertemplet_username);
				moduleusertemplet_userenable = convertView.FindViewById<CheckBox>(Resource.Id.moduleusertemplet_userenable);
				// A focusable child inside a ListView item blocks the item's click, so both
				// children are made non-focusable so that ItemClick and ItemLongClick still fire.
				textView.Focusable = false;
				moduleusertemplet_userenable.Focusable = false;
				convertView.SetBackgroundResource(Resource.Drawable.Layout_ALL);
				textView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(60);
				textView.SetTextColor(CommonVariable.LabTextColor);
				textView.Text = "人员:" + this._itemsModel.Rows[position]["Login_Name"].ToString();
				moduleusertemplet_userenable.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				// _Refresh stays false while Checked is set from the data, so the handler ignores
				// that change instead of writing it back. It is set to true only at the end of
				// GetView.
				this._Refresh = false;
				// Only "Y" ticks the box. Any other value, including DBNull, leaves it unticked.
				string a = this._itemsModel.Rows[position]["Login_cs"].ToString();
				if (a == "Y")
				{
					moduleusertemplet_userenable.Checked = true;
				}
				else
				{
					moduleusertemplet_userenable.Checked = false;
				}
				moduleusertemplet_userenable.CheckedChange += delegate(object s, CompoundButton.CheckedChangeEventArgs e)
				{
					if (!this._Refresh)
					{
						return;
					}
					// The handler turns _Refresh off while it works, so changes raised during
					// handling are ignored. It is turned back on before the handler exits.
					this._Refresh = false;
					if (moduleusertemplet_userenable.Checked)
					{
						this.str_Sql = string.Concat(new object[]
						{
							"Update dbo.",
							CommonVariable.PDATable_Name,
							" SET Login_cs='Y' WHERE Login_Empcode='",
							ModuleSeting.SqlText(this._itemsModel.Rows[position]["Login_Empcode"]),
							"'"
						});
						this._itemsModel.Rows[position]["Login_cs"] = "Y";
					}
					else
					{
						this._itemsModel.Rows[position]["Login_cs"] = "";
						// Clearing the flag is refused when no row would still be 'Y'. For
						// example, if only this row is 'Y' and the user unticks it, the count is
						// 0, so the row's value is set back to 'Y' and no update is sent.
						if (this._itemsModel.Select("Login_cs = 'Y'").Length == 0)
						{
							FunctionSet.MessgeError(this._context, null, "必须至少存在1个人员可以操作PDA模块!", "", "", true);
							this._itemsModel.Rows[position]["Login_cs"] = "Y";
							this._Refresh = true;
							return;
						}
						this.str_Sql = string.Concat(new object[]
						{
							"Update dbo.",
							CommonVariable.PDATable_Name,
							" SET Login_cs='' WHERE Login_Empcode='",
							ModuleSeting.SqlText(this._itemsModel.Rows[position]["Login_Empcode"]),
							"'"
						});
					}
					try
					{
						// The in-memory row has already been changed before this write. A failure
						// is reported, but the row keeps its new value.
						FunctionSet.ExecuteNonQuery(this._context, this.str_Sql, false, true, false);
					}
					catch (Exception ex)
					{
						FunctionSet.MessgeError(this._context, ex, "", "", "【更新绑定表*cs*】错误", true);
					}
					this._Refresh = true;
				};
				this._Refresh = true;
				textView.TextSize = this.ItemTextSize;
				moduleusertemplet_userenable.TextSize = this.ItemTextSize;
				return convertView;
			}

			private Activity _context;

			private LayoutInflater _inflater;

			private DataTable _itemsModel;

			private int _listitemTemplet;

			private bool _Refresh = false;

			private int _int_ItemTextSize;

			private string str_Sql = "";
		}

		private class ViewHolder : Java.Lang.Object
		{
			public ViewHolder()
			{
			}

			public TextView Login_UserName;

			public Button Login_Button;

			public CheckBox moduleusertemplet_userenable;

			public PubFunction.ExtendBox Login_UserCode;

			public PubFunction.ExtendBox Login_Context;
		}
	}
}
