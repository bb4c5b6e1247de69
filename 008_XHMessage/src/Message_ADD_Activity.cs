/*
 * Builds and runs a form for adding or editing one kind of record, chosen by the Message_Name
 * passed in the Intent and described by the Message_Table and Message_Column tables of
 * CommonVariable.DataSet_XML_Message. Every input is a CtrlMessage kept in D_CtrlList, and each
 * view's Tag holds its list index plus 100, so handlers recover the entry with Math.Abs(tag) -
 * 100. Values arrive by typing, barcode Enter, combo lists, date/time dialogs or the
 * Select_Activity screen, whose request and reply travel through the static Struct_SelectData.
 * CommonVariable.System_IsDialogState stops a second picker from opening on top of the first.
 * OnCreate loads the configuration and runs the clear handler once to fill defaults; Btn_New_Click
 * then validates and hands every control to User_ChangeClass.Add_NewMessage.
 */
namespace XH_Message {
	using static FentaRix.Global_Variables;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.Graphics;
	using Android.Net;
	using Android.OS;
	using Android.Text;
	using Android.Views;
	using Android.Views.InputMethods;
	using Android.Widget;
	using Java.IO;
	using Uri = Android.Net.Uri;
	using System.Net.NetworkInformation;
	using System.Data.SqlClient;
	using System.Data;
	using XH_Bill;
	using FentaRix;
	using static FentaRix.Struct_Class;
	[Activity(Label = "新增信息")]
	public partial class Message_ADD_Activity : Activity {
		#region 当前变量
		/// <summary>
		/// 控件ToChar值
		/// </summary>
		protected Int16 Ctrl_TextSize = 16;
		/// <summary>
		/// 控件高度
		/// </summary>
		protected Int16 Ctrl_Hight = 60;
		/// <summary>
		/// All form controls in display order; the position in this list is the index that the view
		/// Tags point to (Tag 103 or -103 both mean element 3).
		/// </summary>
		protected List<FentaRix.Struct_Class.CtrlMessage> D_CtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();
		/// <summary>
		///  是否增加加信息;
		/// </summary>
		protected Boolean IsAdd = true;

		/// <summary>
		/// Read from the Is_ID_AutoID column in OnCreate; it stays false when that value cannot be
		/// converted to a boolean.
		/// </summary>
		protected Boolean IsAutoID;
		protected string Add_Name = "";
		/// <summary>
		/// Configuration row from Message_Table whose Message_Name equals Add_Name; it supplies the
		/// ID column, the table name and the Message_ID used to filter the column rows.
		/// </summary>
		protected DataRow M_Row;
		protected string ID_ColumnName = "";
		protected string TableName = "";
		protected string ID_Value = "";
		protected string ID_Type = "";
		protected string Py_ColumnName = "";
		/// <summary>
		/// Copy of the Message_Column rows for this message, taken from the filtered DefaultView so
		/// it keeps only those rows; it is passed to Add_NewMessage on save.
		/// </summary>
		protected DataTable D_Table;
		/// <summary>
		/// Raw Tag of the combo whose list dialog is open, kept so ComBox_ItemSelected knows which
		/// control to fill; -1 while no combo click is in progress.
		/// </summary>
		private int ComBoxChoice = -1;
		#region 基础控件
		private LinearLayout LayoutSeting;
		protected Button Btn_New;
		protected Button Btn_Clear;
		protected Button Btn_Change;
		#endregion
		#region 员工类
		protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Class;
		/// <summary>
		/// Code control checked for uniqueness by Check_Add_Code_IsUse; while it is null that check
		/// is skipped.
		/// </summary>
		protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Code;
		/// <summary>
		/// Name control checked by Check_Add_Name_IsUse; its text is also passed to Add_NewMessage
		/// as D_Name.
		/// </summary>
		protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Name;
		protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Emp;
		protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_UnitName;
		#endregion
		#region 员工图片
		/// <summary>
		/// Set by User_ChangeClass.MessageAdd_IsShowImage in OnCreate and passed on to
		/// Add_NewMessage.
		/// </summary>
		protected Boolean IsShow_GoodsImage;
		#endregion
		#endregion
		#region 赋值变量
		/// <summary>
		/// 提交信息行
		/// </summary>
		public DataRow SelectRow;
		public TextView MessageAdd_title_TextView;
		public ImageView GoodsIamge_Ctrl;
		#endregion
		#region  图片赋值
		/// <summary>
		/// Scaled picture loaded in OnActivityResult for request code 11; set to null by the clear
		/// handler.
		/// </summary>
		protected Bitmap Goods_Bitmap;
		/// <summary>
		/// JPEG bytes of Goods_Bitmap, written in OnActivityResult and passed with the bitmap to
		/// Add_NewMessage.
		/// </summary>
		protected Byte[] Goods_buffer;
		#endregion
		#region UpData变量
		/// <summary>
		/// When true and the device is not a PDA, OnCreateOptionsMenu adds menu item 1.
		/// </summary>
		public Boolean isUpData = false;
		#endregion
		/// <summary>
		/// 切换事件
		/// </summary>
		protected virtual void Btn_Change_Click(object sender, EventArgs e) {
			try {
				// Gives the switch button a third of the screen width, the same width OnCreate
				// sets when editing.
				Btn_Change.LayoutParameters.Width = CommonVariable.Android_ScreenWidth / 3;
			} catch {

			}
		}
		/// <summary>
		/// Steps run in a fixed order: the window feature is requested before SetContentView, the
		/// configuration row is read before the column table is filtered, and the buttons are wired
		/// before the clear handler runs. Any exception, such as no Message_Table row matching
		/// Add_Name, is swallowed, which leaves the screen only partly set up.
		/// </summary>
		protected override void OnCreate(Bundle bundle) {
			// Runs before base.OnCreate, so it acts before the activity's own setup.
			CE_Bug_Solve.CEBus.RowRestart(this);
			base.OnCreate(bundle);
			try {
				//设置无标题
				RequestWindowFeature(WindowFeatures.NoTitle);
				// Android requires RequestWindowFeature before content is set, which is why the
				// no-title request comes first.
				this.SetContentView(Resource.Layout.Message_ADD);
				//固定竖屏
				this.RequestedOrientation = ScreenOrientation.Portrait;
				//返回
				FindViewById<Button>(Resource.Id.MessageAdd_BtnLeft).Click += new EventHandler((EventHandler<EventArgs>)((e, s) => { Finish(); }));
				//切换
				Btn_Change = FindViewById<Button>(Resource.Id.MessageAdd_Btn_Change);
				Btn_Change.Click += new EventHandler(Btn_Change_Click);
				// Defaults to add mode when the caller supplies no IsAdd extra.
				IsAdd = Intent.GetBooleanExtra("IsAdd", true);
				ID_Value = Intent.GetStringExtra("ID_Value");
				Add_Name = Intent.GetStringExtra("Message_Name") ?? Intent.GetStringExtra("This_Obj1") ?? Intent.GetStringExtra("Add_Name"); // the main menu puts This_Obj1, the 001 bill screen Add_Name
				Title = Add_Name;
				// Receives IsShow_GoodsImage by ref, so the flag depends on Add_Name.
				User_ChangeClass.MessageAdd_IsShowImage(this, Add_Name, ref IsShow_GoodsImage);
				MessageAdd_title_TextView = FindViewById<TextView>(Resource.Id.MessageAdd_title_TextView);
				MessageAdd_title_TextView.Text = Add_Name;
				// Select(...)[0] throws when no row matches; the outer catch then ends setup
				// silently.
				M_Row = CommonVariable.DataSet_XML_Message.Tables["Message_Table"].Select("Message_Name = '" + Add_Name + "'")[0];
				ID_ColumnName = M_Row["ID_ColumnName"].ToString();
				TableName = M_Row["Table_Name"].ToString();
				try {
					IsAutoID = Convert.ToBoolean(M_Row["Is_ID_AutoID"]);
				} catch {

				}

				// Keeps only the column rows whose Column_Info is Message_ID and whose
				// Column_Value equals this message's Message_ID, for example Column_Value=5 for
				// Message_ID 5.
				CommonVariable.DataSet_XML_Message.Tables["Message_Column"].DefaultView.RowFilter = "Column_Info='Message_ID' and Column_Value=" + M_Row["Message_ID"].ToString();
				D_Table = CommonVariable.DataSet_XML_Message.Tables["Message_Column"].DefaultView.ToTable();
				LayoutSeting = FindViewById<LinearLayout>(Resource.Id.MessageAdd_LayoutSeting);
				Layout_Set();
				Btn_New = FindViewById<Button>(Resource.Id.MessageAdd_Btn_Add);
				Btn_Clear = FindViewById<Button>(Resource.Id.MessageAdd_Btn_Clear);

				// In edit mode the switch button is shown and sized; in add mode its visibility is
				// left as the layout sets it.
				if (!IsAdd) {
					Btn_Change.Visibility = ViewStates.Visible;
					Btn_Change.LayoutParameters.Width = CommonVariable.Android_ScreenWidth / 3;
				}

				Btn_New.Click += new EventHandler(Btn_New_Click);
				Btn_Clear.Click += new EventHandler(Btn_Clear_Click);
				// Runs the clear handler once so defaults, warehouse presets and saved
				// configuration values are placed in the form before first use.
				Btn_Clear.CallOnClick();

				try {
					// Also runs at the end of Btn_Clear_Click, so at startup it runs twice: once
					// from CallOnClick and once here.
					User_ChangeClass.Message_Add_New(this, Add_Name, ref D_CtrlList, ref Ctrl_D_Class, ref Ctrl_D_Code,ref GoodsIamge_Ctrl);
				} catch {

				}

			} catch {
			}
		}
		/// <summary>
		/// 提交更新
		/// </summary>
		protected void Btn_New_Click(object send, EventArgs e) {
			try {
				// Checks run in order and stop at the first failure, each showing its own message:
				// required fields, code uniqueness, name uniqueness, then server reachability.
				if (!Check_IsNotNull()) {
					return;
				}
				//是否数据库有此工号
				if (!Check_Add_Code_IsUse()) {
					return;
				}
				//是否数据库有当前名称
				if (!Check_Add_Name_IsUse()) {
					return;
				}


				// The network ping is skipped on PDA devices; on other devices an unreachable
				// server stops the save.
				if (!CommonVariable.System_IsPDA && !FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false)) {
					FunctionSet.MessgeError(this, null, "无法连接远程服务器,请检查网络!", "", "", true); return;
				}
				// The shared DataBaseConnection.SqlConn is closed, disposed and opened anew on
				// every save, with failures in the first two steps ignored.
				string connectstring = FunctionSet.ReturnConnect_String(Struct_SqlMessage.Sql_DataBase, "1", "1", "1", "1", false);
				try {
					if (DataBaseConnection.SqlConn != null) {
						DataBaseConnection.SqlConn.Close();
					}
				} catch {
				}
				try {
					if (DataBaseConnection.SqlConn != null) {
						DataBaseConnection.SqlConn.Dispose();
						DataBaseConnection.SqlConn = null;
					}
				} catch {

				}
				try {
					DataBaseConnection.SqlConn = new SqlConnection(connectstring);
					DataBaseConnection.SqlConn.Open();
				} catch {
					FunctionSet.MessgeError(this, null, "无法连接服务器\n请检查账号是否正常!", "", "", true);
				}

				// Stays empty when the form has no name control.
				string D_Name = "";
				if (Ctrl_D_Name != null) {
					D_Name = Ctrl_D_Name.CtrlName.Text;
				}
				User_Dialog Ud = new User_Dialog(this, Resource.Style.MyDialog);
				Ud.SetTitle(Android.Resource.String.DialogAlertTitle);
				Ud.SetMessage("确定增加人员?");
				// The insert runs only when the user confirms; on success the form is cleared for
				// the next entry, and on failure an error is shown and the entries are kept.
				Ud.SetButton2("确定", (sd, es) => {
					if (User_ChangeClass.Add_NewMessage(this, Add_Name, IsAdd, ID_ColumnName, IsAutoID, ID_Value,
						ID_Type, TableName, D_Name, Py_ColumnName, D_CtrlList, D_Table, IsShow_GoodsImage, ref GoodsIamge_Ctrl, Goods_Bitmap, Goods_buffer, CommonVariable.CE_FileAddress_Path + "cyriVex.jpg")) {
						// Passing null sender and args is fine because Btn_Clear_Click does not
						// read them.
						Btn_Clear_Click(null, null);
					} else {
						FunctionSet.MessgeError(this, null, "增加工人失败!\n请联系管理员.", "", "", true);
					}
				});
				Ud.SetButton1("取消", (object sd, EventArgs es) => { });
				Ud.Show();
			} catch (Exception ex) {
				FunctionSet.MessgeError(this, ex, "", "", Add_Name + "增加事件初始化异常!", true);
			}
		}
		/// <summary>
		/// 判断当前编码是否已使用
		/// </summary>
		/// <returns></returns>
		public virtual Boolean Check_Add_Code_IsUse(string Old_GoodsID = "", string GoodsIDColumn = "") {
			try {
				// With no code control, the method returns true and nothing is checked.
				if (Ctrl_D_Code != null) {
					string CtrlName = Ctrl_D_Code.Ctrl_DataRow["CtrlName"].ToString();
					// Doubles single quotes so the text fits inside the quoted SQL literal, for
					// example O'Neil becomes O''Neil.
					string Text = (Ctrl_D_Code.CtrlName.Text ?? "").Replace("'", "''");
					// Starts at 1, so a failed or thrown count query is treated as "already used"
					// and the save stops.
					int coutn = 1;
					try {
						// When both the old ID and its column are given, the record itself is
						// excluded, for example "... and ID !=7" for ID 7, so an edited row does
						// not clash with its own code.
						if (Old_GoodsID != "" && GoodsIDColumn != "") {
							coutn = Convert.ToInt32(FunctionSet.ExecuteScalar(this, "select count(*) from " + TableName + " where " + CtrlName + " = '" + Text + "' and " + GoodsIDColumn + " !=" + Old_GoodsID, null, true, false));
						} else {
							coutn = Convert.ToInt32(FunctionSet.ExecuteScalar(this, "select count(*) from " + TableName + " where " + CtrlName + " = '" + Text + "'", null, true, false));
						}
					} catch {

					}
					if (coutn > 0) {
						FunctionSet.MessgeError(this, null, "当前编码已使用,请更换!", "", "", true);
						return false;
					}
				}
				// Returns true when the code is free or there is no code control; any exception
				// above returns false.
				return true;
			} catch {
				return false;
			}
		}
		/// <summary>
		/// 判断当前名称是否已使用
		/// </summary>
		/// <returns></returns>
		public virtual Boolean Check_Add_Name_IsUse(string Old_GoodsID = "", string GoodsIDColumn = "") {
			try {
				// Same scheme as Check_Add_Code_IsUse, applied to the name control with its own
				// message.
				if (Ctrl_D_Name != null) {
					string CtrlName = Ctrl_D_Name.Ctrl_DataRow["CtrlName"].ToString();
					string Text = (Ctrl_D_Name.CtrlName.Text ?? "").Replace("'", "''");
					int coutn = 1;
					try {
						if (Old_GoodsID != "" && GoodsIDColumn != "") {
							coutn = Convert.ToInt32(FunctionSet.ExecuteScalar(this, "select count(*) from " + TableName + " where " + CtrlName + " = '" + Text + "' and " + GoodsIDColumn + " !=" + Old_GoodsID, null, true, false));
						} else {
							coutn = Convert.ToInt32(FunctionSet.ExecuteScalar(this, "select count(*) from " + TableName + " where " + CtrlName + " = '" + Text + "'", null, true, false));
						}
					} catch {

					}

					if (coutn > 0) {
						FunctionSet.MessgeError(this, null, "当前名称已使用,请切换不同姓名!", "", "", true);
						return false;
					}
				}
				return true;
			} catch {
				return false;
			}
		}
		/// <summary>
		/// 判断是否非空
		/// </summary>
		/// <returns></returns>
		public Boolean Check_IsNotNull() {
			//判断信息是否为空
			try {
				// A control is required when its CtrlName contains "(*)"; the marker is removed
				// from the name shown in the message. Only the first empty required field is
				// reported.
				for (int i = 0; i < D_CtrlList.Count; i++) {
					FentaRix.Struct_Class.CtrlMessage c = D_CtrlList[i];
					if (c.Ctrl_DataRow["CtrlName"].ToString().Contains("(*)")) {
						if (c.CtrlName.Text.Trim() == "") {
							FunctionSet.MessgeError(this, null, "不可为空 :" + c.Ctrl_DataRow["CtrlName"].ToString().Replace("(*)", "") + " 框.", "", "", true);
							return false;
						}
					}
				}
				return true;
			} catch {
				return false;
			}
		}
		/// <summary>
		/// 清除按钮事件
		/// </summary>
		protected void Btn_Clear_Click(object send, EventArgs e) {
			try {

				// User_ChangeClass.Message_ClearValue can set this to false, and then the reset
				// below is skipped while Message_Add_New still runs.
				Boolean Is_CYes_ClearValue = true;
				User_ChangeClass.Message_ClearValue(this, Add_Name, ref D_CtrlList, ref Is_CYes_ClearValue);
				//清空
				if (Is_CYes_ClearValue) {
					try {
						// The picture is reset only when an image view exists, and the cached
						// bitmap and bytes are dropped with it.
						if (GoodsIamge_Ctrl != null) {
							Goods_Bitmap = null;
							Goods_buffer = null;
							GoodsIamge_Ctrl.SetImageResource(17301579);
						}
					} catch {

					}

					// Each control's text and ReturnID are blanked first; combos then take preset
					// defaults, and saved configuration values override both at the end of each
					// pass.
					for (int i = 0; i < D_CtrlList.Count; i++) {
						FentaRix.Struct_Class.CtrlMessage c = D_CtrlList[i];
						c.ReturnID = "";
						c.ShowText = "";
						c.CtrlName.Text = "";
						c.ComBoxItem_Index = -1;

						//如果是下拉,则进行默认设定
						if (c.CtrlType.ToUpper() == ("ComBox").ToUpper()) {
							// ShowText was just set to "", so these first assignments only make
							// sure the view text matches an empty value.
							if (c.ShowText == null) {
								c.ShowText = "";
							}
							if (c.CtrlName.Text != c.ShowText) {
								c.CtrlName.Text = c.ShowText;
							}
							// A "仓库选择" combo takes the stored default warehouse; when that default
							// has an ID the control is finished and the generic reset below is
							// skipped.
							if (c.ColumnType == "仓库选择" && c.CtrlName.Text == "") {
								c.ShowText = FunctionSet.Get_DefValue("仓库选择");
								c.ReturnID = FunctionSet.Get_DefValue_ID("仓库选择");
								if (c.CtrlName.Text != c.ShowText) {
									c.CtrlName.Text = c.ShowText;
								}
								if (c.ReturnID != "") {
									continue;
								}
							}
							// For "权限仓库选择" the stored default is kept only if the user's
							// Store_Jurisdiction list contains it; an empty list allows any
							// default.
							if (c.ColumnType == "权限仓库选择" && c.CtrlName.Text == "") {
								string CK = FunctionSet.Get_DefValue("权限仓库选择");
								if (CommonVariable.Store_Jurisdiction.Count > 0) {
									if (!CommonVariable.Store_Jurisdiction.Contains(CK)) {
										CK = "";
									}
								}
								if (CK != "") {
									c.ShowText = CK;
									c.ReturnID = FunctionSet.Get_DefValue_ID("权限仓库选择");
									if (c.CtrlName.Text != c.ShowText) {
										c.CtrlName.Text = c.ShowText;
									}
									if (c.ReturnID != "") {
										continue;
									}
								}
							}
							// Generic combo reset, reached when no warehouse default with an ID
							// applied; it also drops the selected row.
							c.ReturnID = "";
							c.ShowText = "";
							c.ComBoxItem_Index = -1;
							c.Ctrl_SelectDataRow = null;
							if (c.CtrlName.Text != c.ShowText) {
								c.CtrlName.Text = c.ShowText;
							}
							// A non-empty Ctrl_DefValue other than NowUser is matched
							// case-insensitively against the display column of already loaded
							// combo rows. The first match sets ShowText and ReturnID, for example
							// SqlString "Code,Name" takes ReturnID from Code and the text from
							// Name.
							if (c.Ctrl_DataRow["Ctrl_DefValue"].ToString() != "") {
								//只有当下拉为字段时,则进行
								if (c.Ctrl_DataRow["Ctrl_DefValue"].ToString() != "NowUser") {
									if (c.ShowText == "" && c.ComBoxDataTable != null) {
										for (int k = 0; k < c.ComBoxDataTable.Rows.Count; k++) {
											if (c.Ctrl_DataRow["Ctrl_DefValue"].ToString().ToUpper() == c.ComBoxDataTable.Rows[k][(c.Ctrl_DataRow["SqlString"].ToString().Split(',')[1]).ToString()].ToString().ToUpper()) {
												c.ShowText = c.ComBoxDataTable.Rows[k][(c.Ctrl_DataRow["SqlString"].ToString().Split(',')[1]).ToString()].ToString();
												c.ReturnID = c.ComBoxDataTable.Rows[k][(c.Ctrl_DataRow["SqlString"].ToString().Split(',')[0]).ToString()].ToString();
												if (c.CtrlName.Text != c.ShowText) {
													c.CtrlName.Text = c.ShowText;
												}
												break;
											}
										}
									}
								}
							}
						}
						try {
							//读取
							string key = c.Ctrl_DataRow["CtrlName_Reads"].ToString();
							// Reads back the keys written by menu item 10, for example "Goods :
							// Unit#ID" and "Goods : Unit#SH", with "" as the default.
							string ReturnID = FunctionSet.ReadLoginSetValue(this, Add_Name + " : " + key + "#" + "ID", "");
							string ShowText = FunctionSet.ReadLoginSetValue(this, Add_Name + " : " + key + "#" + "SH", "");
							// A saved value is applied only when either part is non-empty, so
							// cleared settings leave the defaults above untouched.
							if (ReturnID != "" || ShowText != "") {
								c.ShowText = ShowText;
								c.ReturnID = ReturnID;
								if (c.CtrlName.Text != c.ShowText) {
									c.CtrlName.Text = c.ShowText;
								}
							}
						} catch {
						}
					}
					// After a full reset the form is back in add state: no selected row, the plain
					// title, and the submit button enabled.
					SelectRow = null;
					MessageAdd_title_TextView.Text = Add_Name;
					Btn_New.Enabled = true;
				}

				//逻辑
				try {
					// Runs after every clear, even when Message_ClearValue cancelled the reset, so
					// the custom add logic can adjust the controls and the image view.
					User_ChangeClass.Message_Add_New(this, Add_Name, ref D_CtrlList, ref Ctrl_D_Class, ref Ctrl_D_Code,ref GoodsIamge_Ctrl);
				} catch {

				}
			} catch (Exception ex) {
				FunctionSet.MessgeError(this, ex, "", "", Add_Name + "清空事件初始化异常!", true);
			}
		}
		/// <summary>
		/// Code控件输入文本完成
		/// </summary>
		public virtual Boolean SelectText_KeyUpEvent(View v, KeyEvent e) {
			try {
				// Only the Enter key opens the selection screen; other keys fall through to return
				// true.
				if (e.KeyCode == Keycode.Enter) {
					// Converts the Tag to the list index, for example Tag 104 gives D_CtrlList[4].
					int CtrlOnly = Convert.ToInt16(v.Tag);
					CtrlOnly = Math.Abs(CtrlOnly) - 100;
					FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];
					Button bbt = Curr_Ctrl.Ctrl_Button;
					InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
					imm.HideSoftInputFromWindow(Curr_Ctrl.Ctrl_Button.WindowToken, HideSoftInputFlags.None);
					imm.Dispose();
					// Controls not marked IsButtonSelete hide the keyboard and return false
					// without opening anything.
					if (!Curr_Ctrl.IsButtonSelete) {
						return false;
					}
					// If a picker is already marked open, this press only clears the flag; the
					// next press opens the screen.
					if (CommonVariable.System_IsDialogState) {
						CommonVariable.System_IsDialogState = false;
						return false;
					}
					CommonVariable.System_IsDialogState = true;
					List<string> ShowColumnList = new List<string>();
					ShowColumnList = FunctionSet.Get_ShowColumnList(this, Curr_Ctrl.Ctrl_DataRow["Ctrl_ShowType"].ToString(), false);
					// Struct_SelectData is static and read by Select_Activity, so every field it
					// needs is set before the Intent starts.
					Struct_SelectData.FilerList = Curr_Ctrl.Ctrl_DataRow["FilerDefValue"].ToString();
					Struct_SelectData.SqlString = Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString();
					List<CtrlMessage> Data_Value = new List<CtrlMessage>();
					Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, Add_Name, "", ref Data_Value, ref D_CtrlList, ref Curr_Ctrl, Struct_SelectData.SqlString, true);
					Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
					Struct_SelectData.ShowColumnList2 = "";
					Struct_SelectData.ShowColumnList = ShowColumnList;
					//是否回传整行
					if (Struct_SelectData.Select_DataRow != null) {
						// Disposes the table behind the previous result row before a new selection
						// can replace it.
						try {
							Struct_SelectData.Select_DataRow.Table.Dispose();
						} catch {
						}
					}
					// IsSelect is reset so that OnActivityResult ignores the reply unless the
					// selection screen sets it again.
					Struct_SelectData.IsShowCheckBox = false;
					Struct_SelectData.IsSelect = false;
					Intent intent = new Intent(this, typeof(Select_Activity)); ;
					Bundle _bundle = new Bundle();
					// The raw Tag is sent with the Intent and comes back in the result so the
					// reply can find its control.
					_bundle.PutInt("CtrlOnly", Convert.ToInt16(v.Tag));
					_bundle.PutString("Dialog_ID", Curr_Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("(*)", "").Replace("(U)", ""));
					// Typed text becomes the search value with filtering on; an empty field sends
					// an empty value with filtering off.
					if ((Curr_Ctrl.CtrlName as EditText).Text != "") {
						_bundle.PutString("Dialog_ID_Value", (Curr_Ctrl.CtrlName as EditText).Text.Trim());
						_bundle.PutBoolean("ID_Value_IsFilter", true);
					} else {
						_bundle.PutString("Dialog_ID_Value", "");
						_bundle.PutBoolean("ID_Value_IsFilter", false);
					}

					// A table name from Add_NewMessage_SelectTableName takes priority; otherwise
					// the control's SqlString_Where is sent as Dialog_Select_ID.
					try {
						string Pyname = "";
						User_ChangeClass.Add_NewMessage_SelectTableName(this, Add_Name, Curr_Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("(*)", "").Replace("(U)", ""), ref Pyname);
						if (Pyname != "") {
							_bundle.PutString("Dialog_Select_ID", Pyname);
						} else {
							try {
								_bundle.PutString("Dialog_Select_ID", Curr_Ctrl.Ctrl_DataRow["SqlString_Where"].ToString().Trim());
							} catch {

							}
						}
					} catch {

					}
					intent.PutExtras(_bundle);
					StartActivityForResult(intent, 0);
				}
			} catch {
			}
			return true;
		}
		//输入框获得或丢失焦点事件
		public void New_Edit_FocusChange(object sender, View.FocusChangeEventArgs e) {
			// Handles both gaining and losing focus: it switches the row background and the helper
			// buttons and widens or narrows the edit field.
			if (sender == null) {
				return;
			}
			try {
				EditText view = (EditText)sender;
				int CtrlOnly = Convert.ToInt16(view.Tag);
				#region 设置
				// The same Tag to index mapping as the other handlers; a Tag that does not map
				// into D_CtrlList throws and is swallowed.
				CtrlOnly = Math.Abs(CtrlOnly) - 100;
				FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];

				ScrollView scrollView = (ScrollView)FindViewById(Resource.Id.MessageAdd_scrollView1);
				// Horizontal margins of the settings layout and of the scroll view are added
				// together and subtracted from the screen width below.
				int View121Width = ((ViewGroup.MarginLayoutParams)LayoutSeting.LayoutParameters).LeftMargin
					+ ((ViewGroup.MarginLayoutParams)LayoutSeting.LayoutParameters).RightMargin;
				int View122Width = ((ViewGroup.MarginLayoutParams)scrollView.LayoutParameters).LeftMargin
					+ ((ViewGroup.MarginLayoutParams)scrollView.LayoutParameters).RightMargin;
				View121Width += View122Width;
				// The field's grandparent is cast to TableRow; it receives the focused or normal
				// background.
				TableRow tr = (TableRow)view.Parent.Parent;
				// While focused, all helper buttons are first hidden and then shown again by
				// control type.
				if (view.IsFocused) {
					#region 打开
					tr.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
					if (Curr_Ctrl.Ctrl_Button_Enter != null) {
						int Ctrl_Enter_Margins = ((ViewGroup.MarginLayoutParams)Curr_Ctrl.Ctrl_Button_Enter.LayoutParameters).LeftMargin
						  + ((ViewGroup.MarginLayoutParams)Curr_Ctrl.Ctrl_Button_Enter.LayoutParameters).RightMargin;
						int Ctrl_Enter_Width = Curr_Ctrl.Ctrl_Button_Enter.LayoutParameters.Width;
					}
					// Holds the pick button's width plus its side margins; it stays 0 when the
					// control has no pick button.
					int Ctrl_Buttons_Margins = 0;
					if (Curr_Ctrl.Ctrl_Button != null) {
						Ctrl_Buttons_Margins = ((ViewGroup.MarginLayoutParams)Curr_Ctrl.Ctrl_Button.LayoutParameters).LeftMargin
							+ ((ViewGroup.MarginLayoutParams)Curr_Ctrl.Ctrl_Button.LayoutParameters).RightMargin
							+ Curr_Ctrl.Ctrl_Button.LayoutParameters.Width;
					}
					if (Curr_Ctrl.Ctrl_Button_Enter != null) {
						Curr_Ctrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
					}
					if (!Curr_Ctrl.IsReadOnly && Curr_Ctrl.Ctrl_Button_Del != null) {
						Curr_Ctrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;
					}
					if (Curr_Ctrl.Ctrl_Button != null) {
						Curr_Ctrl.Ctrl_Button.Visibility = ViewStates.Gone;
					}
					// Combo, Select and Image controls show their pick button, so the field
					// shrinks by that button and 5 extra pixels. Example: screen 720, margins 20,
					// button 100 gives 720-20-100-5 = 595.
					if (Curr_Ctrl.CtrlType.ToUpper() == ("ComBox").ToUpper()) {
						if (!Curr_Ctrl.IsReadOnly && Curr_Ctrl.Ctrl_Button_Del != null) {
							Curr_Ctrl.Ctrl_Button_Del.Visibility = ViewStates.Visible;
						}
						if (Curr_Ctrl.Ctrl_Button != null) {
							Curr_Ctrl.Ctrl_Button.Visibility = ViewStates.Visible;
						}
						view.LayoutParameters.Width = CommonVariable.Android_ScreenWidth
							- View121Width
							- Ctrl_Buttons_Margins - 5;
					} else if (Curr_Ctrl.CtrlType.ToUpper() == ("Select").ToUpper() || Curr_Ctrl.CtrlType.ToUpper() == ("Image").ToUpper()) {
						if (!Curr_Ctrl.IsReadOnly && Curr_Ctrl.Ctrl_Button_Del != null) {
							Curr_Ctrl.Ctrl_Button_Del.Visibility = ViewStates.Visible;
						}
						if (Curr_Ctrl.Ctrl_Button != null) {
							Curr_Ctrl.Ctrl_Button.Visibility = ViewStates.Visible;
						}
						view.LayoutParameters.Width = CommonVariable.Android_ScreenWidth
							- View121Width
							- Ctrl_Buttons_Margins - 5;
					} else {
						if (!Curr_Ctrl.IsReadOnly && Curr_Ctrl.Ctrl_Button_Del != null) {
							Curr_Ctrl.Ctrl_Button_Del.Visibility = ViewStates.Visible;
						}
						// Plain text controls show only the delete button (when not read-only) and
						// take the width left after the margins.
						view.LayoutParameters.Width = CommonVariable.Android_ScreenWidth
						 - View121Width;
					}

					#endregion
				} else {
					#region 关闭
					tr.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
					if (Curr_Ctrl.Ctrl_Button_Enter != null) {
						Curr_Ctrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
					}
					if (Curr_Ctrl.Ctrl_Button_Del != null) {
						Curr_Ctrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;
					}
					if (Curr_Ctrl.Ctrl_Button != null) {
						Curr_Ctrl.Ctrl_Button.Visibility = ViewStates.Gone;
					}
					int Return_Margins =
						((ViewGroup.MarginLayoutParams)LayoutSeting.LayoutParameters).LeftMargin
						 + ((ViewGroup.MarginLayoutParams)LayoutSeting.LayoutParameters).RightMargin;
					// On losing focus every helper button is hidden and the width subtracts only
					// the settings layout margins, not the scroll view's.
					view.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Return_Margins;
					#endregion
				}
				#endregion
			} catch {

			}
		}
		/// <summary>
		/// 条码：KeyUP事件
		/// </summary>
		public Boolean BarCode_KeyUpEvent(View v, KeyEvent e) {
			try {
				// A null KeyEvent is treated like Enter, so the method can also be called
				// directly.
				if (e == null || e.KeyCode == Keycode.Enter) {
					EditText selectText = (EditText)v;
					int CtrlOnly = Convert.ToInt16(v.Tag);
					CtrlOnly = Math.Abs(CtrlOnly) - 100;
					FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];
					// The scanned or typed text becomes the control's ShowText before the custom
					// after-Enter logic runs.
					Curr_Ctrl.ShowText = selectText.Text;


					// Focus moves to the next control and selects its text; on the last control
					// the index is out of range and the exception is ignored.
					try {
						((EditText)D_CtrlList[CtrlOnly + 1].CtrlName).SelectAll();
						D_CtrlList[CtrlOnly + 1].CtrlName.Focusable = true;
						D_CtrlList[CtrlOnly + 1].CtrlName.FocusableInTouchMode = true;
						D_CtrlList[CtrlOnly + 1].CtrlName.RequestFocus();
					} catch {

					}
					try {
						// Message_Add_EditText_Enter_After runs after focus has moved, and it can
						// change other controls and the class/code references by ref.
						User_ChangeClass.Message_Add_EditText_Enter_After(this, Add_Name, ref D_CtrlList, ref Ctrl_D_Class, ref Ctrl_D_Code, ref Curr_Ctrl);
					} catch {

					}


					return true;
				}
				return false;
			} catch (Exception) {
				return false;
			}
		}
		/// <summary>
		/// 数据库内容调用选择事件
		/// </summary>
		public void Btn_Edit_SelectClick(object sender, EventArgs e) {
			if (sender == null) {
				return;
			}
			try {
				Button BtnItem = (Button)sender;
				InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);

				imm.HideSoftInputFromWindow(BtnItem.WindowToken, HideSoftInputFlags.None);
				imm.Dispose();
				int CtrlOnly = Convert.ToInt16(BtnItem.Tag);
				// Stores the raw Tag for ComBox_ItemSelected before it is turned into an index.
				ComBoxChoice = CtrlOnly;
				CtrlOnly = Math.Abs(CtrlOnly) - 100;
				FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];
				List<CtrlMessage> Data_Value = new List<CtrlMessage>();
				string SqlString = User_ChangeClass.Bill_Select_Before_Judge(null, Add_Name, "",
				 ref Data_Value, ref D_CtrlList, ref Curr_Ctrl, Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString(), false);
				// The combo rows are loaded once and cached on the control; later clicks reuse
				// ComBoxDataTable and ComBox_Items.
				if (Curr_Ctrl.ComBoxDataTable == null) {
					Curr_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlString, null, true, false);
					// The item array has one more slot than there are rows, and the last slot is
					// an empty entry used to clear the choice. Three rows give four items; zero
					// rows give a single empty item.
					Curr_Ctrl.ComBox_Items = new String[1];
					if (Curr_Ctrl.ComBoxDataTable.Rows.Count > 0) {
						Curr_Ctrl.ComBox_Items = new String[Curr_Ctrl.ComBoxDataTable.Rows.Count + 1];
					}
					for (int i = 0; i < Curr_Ctrl.ComBoxDataTable.Rows.Count; i++) {
						Curr_Ctrl.ComBox_Items[i] = Curr_Ctrl.ComBoxDataTable.Rows[i][(Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString().Split(',')[1]).ToString()].ToString();
					}
					Curr_Ctrl.ComBox_Items[Curr_Ctrl.ComBoxDataTable.Rows.Count] = "";
				}
				User_Dialog builder = new User_Dialog(this, Resource.Style.MyDialog);
				builder.SetTitle("选择:" + Curr_Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("(*)", "").Replace("(U)", ""));
				builder.SetTitleSize(25);
				// The dialog calls ComBox_ItemSelected, which reads ComBoxChoice to find the
				// control.
				builder.SetListView_CheckBox(Curr_Ctrl.ComBox_Items, ComBox_ItemSelected);
				builder.Show();
			} catch (Exception ex) {
				FunctionSet.MessgeError(this, ex, "", "", Add_Name + "数据调用对话框异常!", true);
			}
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {
			// Every result releases the picker guard, including cancelled selections.
			CommonVariable.System_IsDialogState = false;
			try {
				// Request code 11 returns a picture saved to the CE_FileAddress_Path file; it is
				// loaded scaled, compressed to JPEG and shown.
				if (requestCode == 11 && resultCode == Result.Ok) {
					try {
						Goods_Bitmap = null;
						Goods_Bitmap = GetLocalBitmap(CommonVariable.CE_FileAddress_Path + "cyriVex.jpg");
						if (Goods_Bitmap != null) {
							MemoryStream stream = new MemoryStream();
							// The quality starts at 100 and can be lowered per message by
							// Message_ADD_Image_Compression_Ratio.
							int Compression_Ratio = 100;
							try {
								User_ChangeClass.Message_ADD_Image_Compression_Ratio(this, Add_Name, ref Compression_Ratio);
							} catch {

							}
							Goods_Bitmap.Compress(Bitmap.CompressFormat.Jpeg, Compression_Ratio, stream);
							Goods_buffer = null;
							Goods_buffer = stream.GetBuffer();
							stream.Close();
							GoodsIamge_Ctrl.SetImageBitmap(Goods_Bitmap);
						}
					} catch {

					}
				}
				#region 选择数据库回调
				if (requestCode == 0) {
					// Only replies where the selection screen set IsSelect are applied; otherwise
					// the method returns at once.
					if (!Struct_SelectData.IsSelect) {
						return;
					}
					// The Tag sent in the Intent comes back here and is mapped to the same list
					// index.
					int CtrlOnly = data.GetIntExtra("CtrlOnly", -1);
					CtrlOnly = Math.Abs(CtrlOnly) - 100;
					FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];
					// Only single-row replies are handled; when IsShowCheckBox is true nothing is
					// applied.
					if (!Struct_SelectData.IsShowCheckBox) {
						if (Struct_SelectData.Select_DataRow != null) {
							Curr_Ctrl.Ctrl_SelectDataRow = Struct_SelectData.Select_DataRow;
							try {
								// The first SqlString column gives ReturnID and the second gives
								// the displayed text; a missing column shows an error naming it
								// and leaves the old value.
								Curr_Ctrl.ReturnID = Curr_Ctrl.Ctrl_SelectDataRow[(Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString().Split(',')[0]).ToString()].ToString();
							} catch {
								FunctionSet.MessgeError(this, null, "No search(" + (Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString().Split(',')[0]).ToString() + " parametre )", "", "", true);
							}

							try {
								Curr_Ctrl.ShowText = Curr_Ctrl.Ctrl_SelectDataRow[(Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString().Split(',')[1]).ToString()].ToString();
							} catch {
								FunctionSet.MessgeError(this, null, "No search(" + (Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString().Split(',')[1]).ToString() + " parametre )", "", "", true);
							}
							(Curr_Ctrl.CtrlName as EditText).Text = Curr_Ctrl.ShowText;
							// After the text is set, the virtual hook lets a subclass react to the
							// chosen row.
							OnActivityResult_SelectText(Curr_Ctrl);
						}
					}
				}
				#endregion
			} catch (Exception ex) {
				FunctionSet.MessgeError(this, ex, "", "选择项目", Add_Name + "选择框请求异常!", true);
			}

		}
		/// <summary>
		/// 选择框结果重写
		/// </summary>
		/// <param name="_CurrCtrl"></param>
		protected virtual void OnActivityResult_SelectText(FentaRix.Struct_Class.CtrlMessage _CurrCtrl) {

		}
		/// <summary>
		/// Decodes the file twice: first only its size, then the pixels with a sample size.
		/// Landscape is scaled against 160 and portrait against 300, for example 1600x900 gives
		/// 1600/160 = 10 and 900x1600 gives 1600/300 = 5. A square image, or one under the limit,
		/// keeps a sample size of 1.
		/// </summary>
		private static Bitmap GetLocalBitmap(String url) {
			BitmapFactory.Options options = new BitmapFactory.Options();
			// InJustDecodeBounds makes this first decode fill OutWidth and OutHeight without
			// loading the pixels.
			options.InJustDecodeBounds = true;
			BitmapFactory.DecodeFile(url, options);
			options.InJustDecodeBounds = false;
			int w = options.OutWidth;
			int h = options.OutHeight;
			float hh = 300f;
			float ww = 160f;
			int be = 1;
			if (w > h && w > ww) {
				be = (int)(options.OutWidth / ww);
			} else if (w < h && h > hh) {
				be = (int)(options.OutHeight / hh);
			}
			if (be <= 0) {
				be = 1;
			}
			// Values below 1 were raised to 1 above, so the second decode never gets a zero sample
			// size.
			options.InSampleSize = be;
			return BitmapFactory.DecodeFile(url, options);
		}
		/// <summary>
		/// 数据库内容调用选择事件
		/// </summary>
		public void Btn_SelectClick(object sender, EventArgs e) {
			if (sender == null) {
				return;
			}
			try {
				Button BtnItem = (Button)sender;
				InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);

				imm.HideSoftInputFromWindow(BtnItem.WindowToken, HideSoftInputFlags.None);
				imm.Dispose();
				int CtrlOnly = Convert.ToInt16(BtnItem.Tag);
				CtrlOnly = Math.Abs(CtrlOnly) - 100;
				FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];

				// Works like SelectText_KeyUpEvent, but starts from a button whose Tag maps to the
				// control.
				if (!Curr_Ctrl.IsButtonSelete) {
					return;
				}
				// A press while the guard flag is set only resets it, so a second tap does not
				// stack a second selection screen.
				if (CommonVariable.System_IsDialogState) {
					CommonVariable.System_IsDialogState = false;
					return;
				}
				CommonVariable.System_IsDialogState = true;
				List<string> ShowColumnList = new List<string>();
				ShowColumnList = FunctionSet.Get_ShowColumnList(this, Curr_Ctrl.Ctrl_DataRow["Ctrl_ShowType"].ToString(), false);
				Struct_SelectData.FilerList = Curr_Ctrl.Ctrl_DataRow["FilerDefValue"].ToString();
				Struct_SelectData.SqlString = Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString();
				List<CtrlMessage> Data_Value = new List<CtrlMessage>();
				Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, Add_Name, "", ref Data_Value, ref D_CtrlList, ref Curr_Ctrl, Struct_SelectData.SqlString, true);
				Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
				Struct_SelectData.ShowColumnList2 = "";
				Struct_SelectData.ShowColumnList = ShowColumnList;
				//是否回传整行
				if (Struct_SelectData.Select_DataRow != null) {
					try {
						Struct_SelectData.Select_DataRow.Table.Dispose();
					} catch {
					}
				}
				Struct_SelectData.IsShowCheckBox = false;
				// Cleared before launch so a cancelled selection is ignored in OnActivityResult.
				Struct_SelectData.IsSelect = false;
				Intent intent = new Intent(this, typeof(Select_Activity)); ;
				Bundle _bundle = new Bundle();
				_bundle.PutInt("CtrlOnly", Convert.ToInt16(BtnItem.Tag));
				_bundle.PutString("Dialog_ID", Curr_Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("(*)", "").Replace("(U)", ""));
				// A null EventArgs means a direct call, which sends the typed text as the search
				// value; a real click sends an empty value.
				if (e == null) {
					_bundle.PutString("Dialog_ID_Value", (Curr_Ctrl.CtrlName as EditText).Text.Trim());
				} else {
					_bundle.PutString("Dialog_ID_Value", "");
				}
				// The filter flag is added only when the field has text; otherwise the extra is
				// left out of the bundle.
				if ((Curr_Ctrl.CtrlName as EditText).Text != "") {
					_bundle.PutBoolean("ID_Value_IsFilter", true);
				}
				try {
					string Pyname = "";
					User_ChangeClass.Add_NewMessage_SelectTableName(this, Add_Name, Curr_Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("(*)", "").Replace("(U)", ""), ref Pyname);
					if (Pyname != "") {
						_bundle.PutString("Dialog_Select_ID", Pyname);
					} else {
						try {
							_bundle.PutString("Dialog_Select_ID", Curr_Ctrl.Ctrl_DataRow["SqlString_Where"].ToString().Trim());
						} catch {

						}
					}
				} catch {

				}
				intent.PutExtras(_bundle);
				StartActivityForResult(intent, 0);
			} catch (Exception ex) {
				FunctionSet.MessgeError(this, ex, "", "", Add_Name + "数据调用对话框异常!", true);
			}
		}
		//输入框获得或丢失焦点事件
		public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e) {
			if (sender == null) {
				return;
			}
			// On gaining focus, text in any field with a non-zero InputType is fully selected so
			// new input replaces it.
			if (e.HasFocus) {
				#region
				try {
					EditText view = (EditText)sender;
					int textType = (int)view.InputType;
					// Read-only fields, whose InputType is 0, and empty fields are left alone.
					if (textType != 0 && view.Text != "") {
						view.SetCursorVisible(true);//光标显示
						view.SetSelectAllOnFocus(true);//获得焦点时，全选文字
						view.SetSelection(0, view.Text.Length);//选中文字(并用光标定位到第一个索引，末尾)
					}
				} catch {

				}
				#endregion
			} else {
				try {
					EditText Edt_View = (EditText)sender;
					InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);

					imm.HideSoftInputFromWindow(Edt_View.WindowToken, HideSoftInputFlags.None);
					imm.Dispose();
					int CtrlOnly = Convert.ToInt16(Edt_View.Tag);
					CtrlOnly = Math.Abs(CtrlOnly) - 100;
					FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];
					// Only combo controls are reconciled when they lose focus; other types keep
					// their text as typed.
					if (Curr_Ctrl.CtrlType.ToUpper() == ("ComBox").ToUpper()) {
						if (Edt_View.Text == "") {
							Curr_Ctrl.ShowText = "";
							Curr_Ctrl.ReturnID = "";
						} else {
							// A combo without the U button cannot keep free text: non-empty input
							// is replaced by the last chosen ShowText. With Is_U_Button the typed
							// text is kept.
							if (!Curr_Ctrl.Is_U_Button) {
								Edt_View.Text = Curr_Ctrl.ShowText;
							} else {
								Curr_Ctrl.ShowText = Edt_View.Text;
							}
						}
					}
				} catch (Exception ex) {
					FunctionSet.MessgeError(this, ex, "", "", Add_Name + "输入框焦点修改异常!", true);
				}
			}
		}
		/// <summary>
		/// 下拉框选择项目
		/// </summary>
		public void ComBox_ItemSelected(object sender, AdapterView.ItemClickEventArgs e) {
			if (e == null) {
				return;
			}
			try {
				// Uses the Tag saved when the list dialog was opened, since the click arguments do
				// not identify the control.
				int CtrlOnly = ComBoxChoice;
				CtrlOnly = Math.Abs(CtrlOnly) - 100;
				FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];
				// Positions inside the row range choose that row; the trailing empty entry, equal
				// to Rows.Count, clears the choice and empties the field.
				if (e.Position < Curr_Ctrl.ComBoxDataTable.Rows.Count) {
					string ShowColumn = "";
					string ReturnColumn = "";
					ShowColumn = (Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString().Split(',')[1]).ToString();
					ReturnColumn = (Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString().Split(',')[0]).ToString();

					EditText view = (EditText)Curr_Ctrl.CtrlName;
					Curr_Ctrl.Ctrl_SelectDataRow = Curr_Ctrl.ComBoxDataTable.Rows[e.Position];
					Curr_Ctrl.ReturnID = Curr_Ctrl.Ctrl_SelectDataRow[ReturnColumn].ToString();
					// ShowText takes the field's current text before the chosen display value is
					// written into the view.
					Curr_Ctrl.ShowText = view.Text;
					Curr_Ctrl.ComBoxItem_Index = e.Position;
					view.Text = Curr_Ctrl.Ctrl_SelectDataRow[ShowColumn].ToString();
				} else {
					EditText view = (EditText)Curr_Ctrl.CtrlName;
					Curr_Ctrl.Ctrl_SelectDataRow = null;
					Curr_Ctrl.ReturnID = "";
					Curr_Ctrl.ShowText = view.Text;
					Curr_Ctrl.ComBoxItem_Index = -1;
					view.Text = "";
				}
			} catch {

			}
		}

		/// <summary>
		/// 下拉框：新增逻辑判定 
		/// </summary>
		/// <param name="context"></param>
		/// <param name="Curr_Ctrl"></param>
		/// <param name="IsDefClick"></param>
		public virtual void ComBoxClick_New(Context context, ref CtrlMessage Curr_Ctrl,ref Boolean IsDefClick) {

		}
		/// <summary>
		/// 下拉框：点击事件
		/// </summary>
		public void ComBox_OnClick(object sender, EventArgs e) {
			// Reset first so a failure below does not leave the previous combo's Tag in place.
			ComBoxChoice = -1;
			try {
				EditText view = (EditText)sender;
				int CtrlOnly = Convert.ToInt16(view.Tag);
				ComBoxChoice = CtrlOnly;
				InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);

				imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
				imm.Dispose();
				CtrlOnly = Math.Abs(CtrlOnly) - 100;
				FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];
				// ComBoxClick_New can set IsDefClick to false to replace all of the default
				// handling that follows.
				Boolean IsDefClick = true;
				ComBoxClick_New(this, ref Curr_Ctrl, ref IsDefClick);
				if (IsDefClick) {
					if (Curr_Ctrl.CtrlType.ToUpper() == ("ComBox").ToUpper()) {
						// The rows are loaded on the first click, using the SQL that
						// Bill_Select_Before_Judge returns, and then cached.
						if (Curr_Ctrl.ComBoxDataTable == null) {
							List<FentaRix.Struct_Class.CtrlMessage> Data_Value = new List<FentaRix.Struct_Class.CtrlMessage>();
							string Sql = User_ChangeClass.Bill_Select_Before_Judge(this, Add_Name, "",
							ref Data_Value, ref D_CtrlList, ref Curr_Ctrl, Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString(), false);
							Curr_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, Sql, null, true, false);
							Curr_Ctrl.ComBox_Items = new String[1];
							if (Curr_Ctrl.ComBoxDataTable.Rows.Count > 0) {
								Curr_Ctrl.ComBox_Items = new String[Curr_Ctrl.ComBoxDataTable.Rows.Count + 1];
							}
							for (int i = 0; i < Curr_Ctrl.ComBoxDataTable.Rows.Count; i++) {
								Curr_Ctrl.ComBox_Items[i] = Curr_Ctrl.ComBoxDataTable.Rows[i][(Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString().Split(',')[1]).ToString()].ToString();
							}
							Curr_Ctrl.ComBox_Items[Curr_Ctrl.ComBoxDataTable.Rows.Count] = "";
						}
						// An empty result shows an error naming the control and opens no list.
						if (Curr_Ctrl.ComBoxDataTable.Rows.Count == 0) {
							FunctionSet.MessgeError(this, null, "没有此项目相关信息,请检查数据库："
							+ Curr_Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("(*)", ""), "", "", true);
							return;
						}
						if (Curr_Ctrl.ComBox_Items == null) {
							Curr_Ctrl.ComBox_Items = new String[1];
							if (Curr_Ctrl.ComBoxDataTable.Rows.Count > 0) {
								Curr_Ctrl.ComBox_Items = new String[Curr_Ctrl.ComBoxDataTable.Rows.Count + 1];
							}
							for (int i = 0; i < Curr_Ctrl.ComBoxDataTable.Rows.Count; i++) {
								Curr_Ctrl.ComBox_Items[i] = Curr_Ctrl.ComBoxDataTable.Rows[i][(Curr_Ctrl.Ctrl_DataRow["SqlString"].ToString().Split(',')[1]).ToString()].ToString();
							}
							Curr_Ctrl.ComBox_Items[Curr_Ctrl.ComBoxDataTable.Rows.Count] = "";
						}
					}
					// Read-only controls still load their combo data but open no dialog.
					if (Curr_Ctrl.IsReadOnly) {
						return;
					}
					if (Curr_Ctrl.CtrlType.ToUpper() == ("ComBox").ToUpper()) {
						// The guard flag blocks a second list, date or time dialog while one is
						// marked open.
						if (CommonVariable.System_IsDialogState) {
							CommonVariable.System_IsDialogState = false;
							return;
						}
						CommonVariable.System_IsDialogState = true;
						User_Dialog builder = new User_Dialog(this, Resource.Style.MyDialog);
						builder.SetTitle("选择:" + Curr_Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("(*)", "").Replace("(U)", ""));
						builder.SetTitleSize(25);
						builder.SetListView_CheckBox(Curr_Ctrl.ComBox_Items, ComBox_ItemSelected);
						builder.Show();
					}
					// Date controls pick their dialog by Ctrl_DefValue: empty, Now_Date or
					// Now_Fullhour open a date picker, and Now_Time opens a time picker.
					if (Curr_Ctrl.CtrlType.ToUpper() == ("Date").ToUpper()) {
						EditText EditText1 = (EditText)Curr_Ctrl.CtrlName;
						DateTime Check_Datetime;
						// Existing text must parse as a date; otherwise the conversion throws and
						// the outer handler reports it. An empty field starts at Bill_StartDate.
						if (EditText1.Text != "") {
							Check_Datetime = Convert.ToDateTime(EditText1.Text);
						} else {
							Check_Datetime = CommonVariable.Bill_StartDate;
						}
						if (Curr_Ctrl.Ctrl_DataRow["Ctrl_DefValue"].ToString() == "" || Curr_Ctrl.Ctrl_DataRow["Ctrl_DefValue"].ToString().ToUpper() == "Now_Date".ToUpper() || Curr_Ctrl.Ctrl_DataRow["Ctrl_DefValue"].ToString().ToUpper() == "Now_Fullhour".ToUpper()) {
							if (CommonVariable.System_IsDialogState) {
								CommonVariable.System_IsDialogState = false;
								return;
							}
							CommonVariable.System_IsDialogState = true;
							DatePicker NewDataPicker = new DatePicker(this);
							NewDataPicker.DrawingCacheBackgroundColor = Color.Black;
							NewDataPicker.CalendarViewShown = false;
							NewDataPicker.DateTime = Check_Datetime;

							User_Dialog Ud1 = new User_Dialog(this, Resource.Style.MyDialog);
							Ud1.SetTitle("选择:" + Curr_Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("(*)", "").Replace("(U)", ""));
							Ud1.SetMessageView(NewDataPicker);
							Ud1.SetButton1("清空", new EventHandler((object s, EventArgs es) => {
								EditText1.Text = "";
								Curr_Ctrl.ShowText = "";
							}));
							Ud1.SetButton2("今天", new EventHandler((object s, EventArgs es) => {
								EditText1.Text = System.DateTime.Today.ToString("yyyy-MM-dd");
								Curr_Ctrl.ShowText = EditText1.Text;
							}));
							// For Now_Fullhour the third button writes the current time as HH:mm,
							// for example 9:05 becomes "09:05", instead of confirming the picked
							// date.
							if (Curr_Ctrl.Ctrl_DataRow["Ctrl_DefValue"].ToString().ToUpper() == "Now_Fullhour".ToUpper()) {
								Ud1.SetButton3("当前时间", new EventHandler((object s, EventArgs es) => {
									EditText1.Text = (System.DateTime.Now.Hour < 10 ? "0" + System.DateTime.Now.Hour.ToString() : System.DateTime.Now.Hour.ToString()) + ":" + (System.DateTime.Now.Minute < 10 ? "0" + System.DateTime.Now.Minute.ToString() : System.DateTime.Now.Minute.ToString());
									Curr_Ctrl.ShowText = EditText1.Text;
								}));
							} else {
								Ud1.SetButton3("确定", new EventHandler((object s, EventArgs es) => {
									EditText1.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
									Curr_Ctrl.ShowText = EditText1.Text;
								}));
							}
							Ud1.Show();
						}
						// Existing text is parsed for its hour and minute; an empty field starts
						// at the current time.
						if (Curr_Ctrl.Ctrl_DataRow["Ctrl_DefValue"].ToString().ToUpper() == "Now_Time".ToUpper()) {
							//设置时间
							if (CommonVariable.System_IsDialogState) {
								CommonVariable.System_IsDialogState = false;
								return;
							}
							CommonVariable.System_IsDialogState = true;
							DateTime Check_Time;
							if (EditText1.Text != "") {
								Check_Time = Convert.ToDateTime(EditText1.Text);
							} else {
								Check_Time = DateTime.Now;
							}
							Android.Widget.TimePicker NewTimePicker = new TimePicker(this);
							NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);
							// The hour and minute are boxed into Java Integer objects because the
							// picker properties take Java types.
							NewTimePicker.CurrentHour = (Java.Lang.Integer)(Java.Lang.Object)Check_Time.Hour;
							NewTimePicker.CurrentMinute = (Java.Lang.Integer)(Java.Lang.Object)Check_Time.Minute;
							User_Dialog Ud1 = new User_Dialog(this, Resource.Style.MyDialog);
							Ud1.SetTitle("选择:" + Curr_Ctrl.Ctrl_DataRow["CtrlName"].ToString().Trim().Replace("(*)", "").Replace("(U)", ""));
							Ud1.SetMessageView(NewTimePicker);
							Ud1.SetButton1("取消", new EventHandler((object s, EventArgs es) => { }));
							Ud1.SetButton2("当前时间", new EventHandler((object s, EventArgs es) => {
								EditText1.Text = (DateTime.Now.Hour < 10 ? "0" + (DateTime.Now.Hour).ToString() : (DateTime.Now.Hour).ToString()) + ":" + (DateTime.Now.Minute < 10 ? "0" + DateTime.Now.Minute.ToString() : DateTime.Now.Minute.ToString());
								Curr_Ctrl.ShowText = EditText1.Text;
							}));
							Ud1.SetButton3("确定", new EventHandler((object s, EventArgs es) => {
								// Pads the chosen hour and minute to two digits, for example 7 and
								// 3 become "07:03".
								EditText1.Text = (Convert.ToInt32(NewTimePicker.CurrentHour) < 10
									? ("0" + NewTimePicker.CurrentHour.ToString())
									: NewTimePicker.CurrentHour.ToString())
									+ ":"
									+ (Convert.ToInt32(NewTimePicker.CurrentMinute) < 10
									? ("0" + NewTimePicker.CurrentMinute.ToString())
									: NewTimePicker.CurrentMinute.ToString());
								Curr_Ctrl.ShowText = EditText1.Text;
							}));
							Ud1.Show();
						}
					}
				}
			} catch (Exception ex) {
				FunctionSet.MessgeError(this, ex, "", "下拉项目信息", Add_Name + "下拉框监听事件异常!", true);
			}
		}
		//当输入的时候事件
		public void ComBox_TextChanged(object sender, EventArgs e) {
			// Keeps ShowText in step with every edit of a combo's text.
			try {
				EditText view = (EditText)sender;
				int CtrlOnly = Convert.ToInt16(view.Tag);
				CtrlOnly = Math.Abs(CtrlOnly) - 100;
				FentaRix.Struct_Class.CtrlMessage Curr_Ctrl = D_CtrlList[CtrlOnly];
				Curr_Ctrl.ShowText = view.Text;
				// When the text equals this marker the method returns early, and it blanks the
				// field only when InputType's string form is "/".
				if (("Ctrl_Key_Paste---Beg").Equals(view.Text)) {
					if (("/").Equals((view.InputType).ToString())) {
						view.Text = "";
						Curr_Ctrl.ShowText = "";
					}
					return;
				}
				try {
					// A change in the class control triggers Message_Add_GoodsClass_Change, which
					// can update other controls and the code control by ref.
					if (Ctrl_D_Class != null && Curr_Ctrl.Equals(Ctrl_D_Class)) {
						User_ChangeClass.Message_Add_GoodsClass_Change(this, Add_Name, ref D_CtrlList, ref Ctrl_D_Class, ref Ctrl_D_Code);
					}
				} catch {

				}
			} catch {

			}
		}
		#region 继承方法
		/// <summary>
		/// Items 10 and 11 save and clear the per-field presets; item 1 is added only when isUpData
		/// is set and the device is not a PDA.
		/// </summary>
		public override bool OnCreateOptionsMenu(IMenu menu) {
			menu.AddSubMenu(10, 10, 0, "保存配置参数");
			menu.AddSubMenu(11, 11, 0, "清除配置参数");
			if (isUpData) {
				if (!CommonVariable.System_IsPDA) {
					menu.AddSubMenu(1, 1, 0, "访问数据库编辑" + Add_Name + "信息");
				}
			}
			return true;
		}

		/// <summary>
		/// Items 10 and 11 are handled here; any other item, item 1 included, goes to the default
		/// branch and returns false.
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem item) {
			switch (item.ItemId) {
				// Stores each control's ReturnID and text under "Add_Name : key#ID" and "#SH", the
				// same keys Btn_Clear_Click reads back.
				case 10:
					try {
						for (int i = 0; i < D_CtrlList.Count; i++) {
							string key = D_CtrlList[i].Ctrl_DataRow["CtrlName_Reads"].ToString();
							// Only the last control's calls pass true as the fourth argument;
							// every earlier call passes false.
							if (i == D_CtrlList.Count - 1) {
								FunctionSet.SaveLoginSetValue(this, Add_Name + " : " + key + "#" + "ID", D_CtrlList[i].ReturnID, true, "");
								FunctionSet.SaveLoginSetValue(this, Add_Name + " : " + key + "#" + "SH", D_CtrlList[i].CtrlName.Text, true, "");
							} else {
								FunctionSet.SaveLoginSetValue(this, Add_Name + " : " + key + "#" + "ID", D_CtrlList[i].ReturnID, false, "");
								FunctionSet.SaveLoginSetValue(this, Add_Name + " : " + key + "#" + "SH", D_CtrlList[i].CtrlName.Text, false, "");
							}
						}
					} catch {

					}
					return true;
				// Writes empty strings under the same keys; Btn_Clear_Click skips a key whose ID
				// and text are both empty, so the defaults apply again.
				case 11:
					try {
						for (int i = 0; i < D_CtrlList.Count; i++) {
							string key = D_CtrlList[i].Ctrl_DataRow["CtrlName_Reads"].ToString();
							if (i == D_CtrlList.Count - 1) {
								FunctionSet.SaveLoginSetValue(this, Add_Name + " : " + key + "#" + "ID", "", true, "");
								FunctionSet.SaveLoginSetValue(this, Add_Name + " : " + key + "#" + "SH", "", true, "");
							} else {
								FunctionSet.SaveLoginSetValue(this, Add_Name + " : " + key + "#" + "ID", "", false, "");
								FunctionSet.SaveLoginSetValue(this, Add_Name + " : " + key + "#" + "SH", "", false, "");
							}
						}
					} catch {

					}
					return true;
				// Unknown menu IDs fall through to return false.
				default:
					break;
			}
			return false;
		}
		#endregion
	}
}
