/*
 * Builds the input form of the message-add screen from the rows of D_Table. Each shown row gets an
 * inflated label, edit box and buttons, wired according to its ControlType, plus a default value
 * and a CtrlMessage record in D_CtrlList. Field roles found from CtrlName and ColumnType are also
 * stored in Ctrl_D_Code, Ctrl_D_Name and the similar references. Layout_Set first reads ID_Type
 * and Py_ColumnName from M_Row and clears the earlier controls, so running it again rebuilds the
 * form.
 */
namespace XH_Message {
	using static FentaRix.Global_Variables;
	using System;
	using System.Data;
	using Android.Text;
	using Android.Views;
	using Android.Widget;
	using FentaRix;
	using static FentaRix.Struct_Class;

	public partial class Message_ADD_Activity {
		/// <summary>
		/// 按信息列表(D_Table，Message_Column 中本信息的行)逐行生成录入控件，放入 LayoutSeting，并登记到 D_CtrlList。
		/// 输入框与按钮的 Tag 为 100 + 序号（事件中以 Math.Abs(Tag) - 100 取回控件）；
		/// ControlType 为 ComBox（下拉）、Select/Image（调用选择）、Date（日期）或文本。
		/// </summary>
		protected void Layout_Set() {
			// Both are cleared together so that positions in D_CtrlList stay aligned with the Tag
			// numbers assigned below.
			D_CtrlList.Clear();
			LayoutSeting.RemoveAllViews();
			if (M_Row != null) {
				if (M_Row.Table.Columns.Contains("ID_Type")) {
					ID_Type = M_Row["ID_Type"].ToString();
				}
				if (M_Row.Table.Columns.Contains("Py_ColumnName")) {
					Py_ColumnName = M_Row["Py_ColumnName"].ToString();
				}
			}
			for (int i = 0; i < D_Table.Rows.Count; i++) {
				DataRow DRow = D_Table.Rows[i];
				// A row is hidden only when IsShow converts to false; a value that cannot be
				// converted, such as DBNull or the text "0", leaves the row shown.
				if (D_Table.Columns.Contains("IsShow")) {
					bool IsShow = true;
					try {
						IsShow = Convert.ToBoolean(DRow["IsShow"]);
					} catch {
					}
					if (!IsShow) {
						continue;
					}
				}
				// The number comes from the list count, not i, so hidden rows leave no gap.
				// Example: with row 1 hidden, rows 0 and 2 get Tags 100 and 101, matching
				// D_CtrlList indexes 0 and 1.
				int CtrlOnly = 100 + D_CtrlList.Count;
				CtrlMessage NewCtrl = new CtrlMessage();
				NewCtrl.Ctrl_DataRow = DRow;
				NewCtrl.CtrlType = D_Table.Columns.Contains("ControlType") ? DRow["ControlType"].ToString() : "";
				NewCtrl.ColumnType = D_Table.Columns.Contains("ColumnType") ? DRow["ColumnType"].ToString() : "";
				NewCtrl.DataType = D_Table.Columns.Contains("DataType") ? DRow["DataType"].ToString() : "";
				NewCtrl.ReturnID = "";
				NewCtrl.ShowText = "";
				NewCtrl.ComBoxItem_Index = -1;
				// Only the text "true", in any letter case, makes the field read-only.
				NewCtrl.IsReadOnly = D_Table.Columns.Contains("IsReadOnly") && DRow["IsReadOnly"].ToString().ToUpper() == "TRUE";

				View tmpView = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
				TextView N_Lab = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_Text) as TextView);
				EditText N_Edit = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_Edit) as EditText);
				Button N_btn_del = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_Del) as Button);
				Button N_btn_enter = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter) as Button);
				Button N_Btn_Select = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select) as Button);

				// CtrlName is read without a column check, so D_Table must contain it. The "(U)"
				// marker is removed from the label text only.
				N_Lab.Text = DRow["CtrlName"].ToString().Trim().Replace("(U)", "") + ":";
				N_Lab.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
				N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
				N_Edit.SetSingleLine(true);
				N_Edit.SetMinHeight(Ctrl_Hight);
				N_Edit.Tag = CtrlOnly;
				N_btn_del.Tag = CtrlOnly;
				N_Btn_Select.Tag = CtrlOnly;
				// All three buttons start hidden, and this method never makes them visible.
				N_btn_enter.Visibility = ViewStates.Gone;
				N_btn_del.Visibility = ViewStates.Gone;
				N_Btn_Select.Visibility = ViewStates.Gone;

				NewCtrl.CtrlName = N_Edit;
				NewCtrl.Ctrl_Button_Del = N_btn_del;
				NewCtrl.Ctrl_Button_Enter = N_btn_enter;

				// The type is matched by substring after upper-casing, in the order below, so a
				// type containing both COMBOX and DATE is treated as a combo.
				string CtrlType = NewCtrl.CtrlType.ToUpper();
				if (CtrlType.Contains("COMBOX")) {
					//下拉：点击选择，不可输入
					N_Edit.SetCursorVisible(false);
					N_Edit.InputType = InputTypes.Null;
					N_Edit.Click += new EventHandler(ComBox_OnClick);
					N_Btn_Select.Click += new EventHandler(Btn_Edit_SelectClick);
					NewCtrl.Ctrl_Button = N_Btn_Select;
				} else if (CtrlType.Contains("SELECT") || CtrlType.Contains("IMAGE")) {
					//调用选择：输入后回车或点击按钮查询
					EditTextKeyListener keyListener = new EditTextKeyListener();
					keyListener.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
					N_Edit.SetOnKeyListener(keyListener);
					N_Btn_Select.Click += new EventHandler(Btn_SelectClick);
					NewCtrl.Ctrl_Button = N_Btn_Select;
				} else if (CtrlType.Contains("DATE")) {
					//日期：点击选择
					N_Edit.SetCursorVisible(false);
					N_Edit.InputType = InputTypes.Null;
					N_Edit.Click += new EventHandler(ComBox_OnClick);
				} else {
					//文本：回车到下一项
					EditTextKeyListener keyListener = new EditTextKeyListener();
					keyListener.KeyUpEvent += new KeyEventHander(BarCode_KeyUpEvent);
					N_Edit.SetOnKeyListener(keyListener);
				}
				// These handlers are attached to every field kind, including read-only fields.
				N_Edit.TextChanged += ComBox_TextChanged;
				N_Edit.FocusChange += New_Edit_FocusChange;
				N_Edit.FocusChange += Edit_FocusChange;
				N_btn_del.Click += delegate {
					//清空
					NewCtrl.ReturnID = "";
					NewCtrl.ShowText = "";
					NewCtrl.Ctrl_SelectDataRow = null;
					NewCtrl.ComBoxItem_Index = -1;
					N_Edit.Text = "";
				};
				// Read-only is applied after the type wiring, so a read-only select field keeps
				// its key listener and button handler; only its input type and cursor are switched
				// off.
				if (NewCtrl.IsReadOnly) {
					N_Edit.SetCursorVisible(false);
					N_Edit.InputType = InputTypes.Null;
				}

				//默认值
				string DefValue = D_Table.Columns.Contains("Ctrl_DefValue") ? DRow["Ctrl_DefValue"].ToString() : "";
				// Example: Ctrl_DefValue "now_date" shows today's date as yyyy-MM-dd, and NOWUSER
				// also sets ReturnID to the current user's id. Any other value is shown as literal
				// text, except on combo fields, which start empty.
				switch (DefValue.ToUpper()) {
					case "":
						break;
					case "NOWUSER":
						NewCtrl.ReturnID = CommonVariable.OpenID;
						NewCtrl.ShowText = CommonVariable.OpenName;
						break;
					case "NOW_DATE":
						NewCtrl.ShowText = DateTime.Today.ToString("yyyy-MM-dd");
						break;
					case "NOW_FULLHOUR":
					case "NOW_TIME":
						NewCtrl.ShowText = DateTime.Now.ToString("HH:mm");
						break;
					default:
						if (!CtrlType.Contains("COMBOX")) {
							NewCtrl.ShowText = DefValue;
						}
						break;
				}
				N_Edit.Text = NewCtrl.ShowText;

				//编码、名称、分类、业务员、单位控件
				string CtrlName = DRow["CtrlName"].ToString().Trim();
				// A row whose name equals ID_ColumnName becomes the code field even without the
				// ColumnType "编码"; a later matching row replaces an earlier reference.
				if (CtrlName != "" && CtrlName == ID_ColumnName) {
					Ctrl_D_Code = NewCtrl;
				}
				switch (NewCtrl.ColumnType) {
					case "编码":
						Ctrl_D_Code = NewCtrl;
						break;
					case "名称":
						Ctrl_D_Name = NewCtrl;
						break;
					case "分类":
					case "商品分类":
						Ctrl_D_Class = NewCtrl;
						break;
					case "业务员":
						Ctrl_D_Emp = NewCtrl;
						break;
					case "单位":
						Ctrl_D_UnitName = NewCtrl;
						break;
				}

				D_CtrlList.Add(NewCtrl);
				// List entry and view are added in the same order, so entry n in D_CtrlList is the
				// nth view in LayoutSeting.
				LayoutSeting.AddView(tmpView);
			}
		}
	}
}
