/*
 * Handles a tap on a bill form's EditText by reading a control index from the view's Tag, hiding
 * the soft keyboard and opening a dialog that suits the control's type. Positive indexes pick from
 * M_CtrlList, where a combo control's list is loaded on first use from a query built by
 * User_ChangeClass.Bill_Select_Before_Judge and cached in ComBoxDataTable and ComBox_Items.
 * Negative indexes pick from D_CtrlList and use whatever list that control already holds. Combo
 * controls get a searchable list dialog, and CMK_EditDate controls get a date or a time picker
 * chosen by the "Other元素特性" format. The shared CommonVariable.System_IsDialogState flag is set
 * when a dialog opens and reset by the item-pick handler and by the picker buttons, and
 * selectedIndex is read later by the time picker's "现在" handler.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Graphics;
using static FentaRix.Global_Variables;
using Android.Views.InputMethods;
using Button = Android.Widget.Button;
using RadioButton = Android.Widget.RadioButton;
using Android.Graphics.Drawables;
using FentaRix;
using XH_Bill;



namespace MelriVia
{
	public partial class Bill_FZ_Check_Activity : Activity
	{
		public void ComBox_OnClick(object sender, EventArgs e)
		{
			// Set before the try, so selectedIndex stays -1 if the Tag cannot be read. The time
			// picker's "现在" button later checks it.
			selectedIndex = -1;

			try
			{
				FentaRix.Struct_Class.CtrlMessage _Ctrl;
				EditText ClickedText = (EditText)sender;
				int KeyID;
				// By Convert semantics a null Tag becomes 0, which selects the first master
				// control; a Tag that cannot be converted throws, and the outer catch reports it.
				KeyID = Convert.ToInt16(ClickedText.Tag);
				selectedIndex = KeyID;

				// The keyboard is hidden first so it does not cover the dialog; the manager is
				// disposed straight after, since nothing else here uses it.
				InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
				inputMethodManager.HideSoftInputFromWindow(ClickedText.WindowToken, HideSoftInputFlags.None);
				inputMethodManager.Dispose();

				// Non-negative tags index the master list, and only that branch loads combo data;
				// negative tags are mapped to the detail list below.
				if (KeyID >= 0)
				{
					_Ctrl = M_CtrlList[KeyID];

					if (_Ctrl.IsReadOnly)
					{
						return;
					}


					// The type match ignores case on both sides, so "cmk_combox" matches as well.
					if (_Ctrl.CtrlType.ToUpper() == "CMK_Combox".ToUpper())
					{//构造下拉窗体
						// These definition checks run only in debug builds; the catch reports the
						// problem and rethrows, so the outer catch reports it a second time.
						if (Global_Variables.IsDebugState)
						{
							try
							{
								string tempCount = _Ctrl.Ctrl_DataRow["异常列名"].ToString();
								string tempCountA = _Ctrl.Ctrl_DataRow["显示名称"].ToString();
								string errorstr = _Ctrl.Ctrl_DataRow["SQL语句"].ToString();

								// Radio and check-box column types may leave "数据列" empty; every
								// other type must define it.
								if ((_Ctrl.ColumnType != "R_Radiobox") && (_Ctrl.ColumnType != "D_Radiobox") && (_Ctrl.ColumnType != "R_CheckBox") && (_Ctrl.ColumnType != "D_CheckBox"))
								{
									if (string.IsNullOrWhiteSpace(_Ctrl.Ctrl_DataRow["数据列"].ToString()))
									{
										throw new Exception("请检查窗体表未定义“" + tempCountA + "”控件的“数据列”项目值！" + Environment.NewLine + "错误环境：" + errorstr + Environment.NewLine + "测试定义为：");
									}
								}

								// "异常列名" must hold exactly two comma-separated names:
								// "ItemID,ItemName" passes, while "ItemID" or "A,B,C" throws.
								if (string.IsNullOrWhiteSpace(tempCount))
								{
									throw new Exception("请检查窗体表未定义“" + tempCountA + "”控件的“异常列名”项目值！" + Environment.NewLine + "错误环境：" + errorstr + Environment.NewLine + "测试定义为：");
								}
								else if (tempCount.Split(',').Length != 2)
								{
									throw new Exception("请检查窗体表定义“" + tempCountA + "”控件的“异常列名”项目值格式不对（正确格式：ItemID,ItemName）！" + Environment.NewLine + "错误环境：" + errorstr + Environment.NewLine + "测试定义为：" + Environment.NewLine + "错误环境： "+ Environment.NewLine + "测试定义为：" + tempCount);
								}
							}
							catch (Exception ex)
							{
								FunctionSet.MessgeError(this, ex, ex.Message, "3000", BillName + "-构造控件前" );
								throw new Exception(ex.Message, ex);
							}
						}



						//构造下拉框内容
						bool NoData = true;
						// A table that is already filled and not empty is reused, so the query
						// runs only on the first tap, or again while it still returns nothing.
						if (_Ctrl.ComBoxDataTable != null)
						{
							if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
							{
								NoData = false;
							}
						}

						if (NoData)
						{
							string QueryStr;
							//表类型
							if (_Ctrl.ColumnType == "N_Combox" || _Ctrl.ColumnType == "R_Combox"
								|| _Ctrl.ColumnType == "D_ComboxDirect" || _Ctrl.ColumnType == "R_ComboxDirect")
							{ //SQLite
								// These four column types share a path that can apply the
								// warehouse-permission filter; every other type takes the plain
								// query in the else branch.
								QueryStr = User_ChangeClass.Bill_Select_Before_Judge
									(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _Ctrl,
									_Ctrl.Ctrl_DataRow["SQL语句"].ToString(),true, SelectRow);

								// With permission entries present, the rows are fetched first and
								// then narrowed in memory by a DataView row filter instead of by
								// rewriting the SQL.
								if (CommonVariable.Store_Jurisdiction.Count > 0) //仓库权限判断，更改查询语句
								{
									_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, QueryStr, null);

									string QueryStr_Store = "";
									// The entries are joined into one bracketed OR group; for
									// entries A and B this builds " AND  (A  OR  B ", and the
									// closing bracket is added in the filter line below.
									for (int i = 0; i < CommonVariable.Store_Jurisdiction.Count; i++)
									{
										if (i == 0)
										{
											QueryStr_Store = " AND  (" + CommonVariable.Store_Jurisdiction[i].ToString() + " ";
										}
										else
										{
											QueryStr_Store = QueryStr_Store + " OR  " + CommonVariable.Store_Jurisdiction[i].ToString() + " ";
										}
									}

									// The filtered column is the second comma-separated name in
									// "SQL语句"; the finished filter is a like test on that column
									// AND (A OR B).
									_Ctrl.ComBoxDataTable.DefaultView.RowFilter = _Ctrl.Ctrl_DataRow["SQL语句"].ToString().Split(',')[1].ToString() + " like '%验单号%' " + QueryStr_Store + ")";

									// ToTable copies only the rows that pass the filter, so
									// ComboBox_Items and the row count below see just those rows.
									_Ctrl.ComBoxDataTable = _Ctrl.ComBoxDataTable.DefaultView.ToTable();
								}
								else
								{
									_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, QueryStr, null); //SQLite
								}

								if (Global_Variables.IsDebugState)
								{
									try
									{
										string tempCount = _Ctrl.Ctrl_DataRow["SQL语句"].ToString();
										string tempCountA = _Ctrl.Ctrl_DataRow["显示名称"].ToString();
										string errorstr = _Ctrl.Ctrl_DataRow["异常列名"].ToString();

										// The first two comma-separated names in "SQL语句" must both
										// be columns of the result; only the second one is read
										// when the items are built.
										if (!_Ctrl.ComBoxDataTable.Columns.Contains(tempCount.Split(',')[0].ToString()))
										{
											throw new Exception("请检查窗体表未定义“" + tempCountA + "”控件的“SQL语句”项目值正确性！" + Environment.NewLine + "错误环境：" + errorstr + Environment.NewLine + "请在SQL中添加“" + tempCount.Split(',')[0].ToString()+"”列定义");
										}

										if (!_Ctrl.ComBoxDataTable.Columns.Contains(tempCount.Split(',')[1].ToString()))
										{
											throw new Exception("请检查窗体表未定义“" + tempCountA + "”控件的“SQL语句”项目值正确性！" + Environment.NewLine + "错误环境：" + errorstr + Environment.NewLine + "请在SQL中添加“" + tempCount.Split(',')[1].ToString()+"”列定义");
										}
									}
									catch (Exception ex)
									{
										FunctionSet.MessgeError(this, ex, ex.Message, "3000", BillName + "-构造控件前" );
										throw new Exception(ex.Message, ex);
									}
								}

								// The array always holds one slot more than the row count, and
								// that last slot is an empty string, so the list ends with a blank
								// entry that clears the field; with 3 rows the array has 4 items.
								_Ctrl.ComBox_Items = new string[1];
								if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
								{
									_Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];
								}

								for (int i = 0; i < _Ctrl.ComBoxDataTable.Rows.Count; i++)
								{
									_Ctrl.ComBox_Items[i] = _Ctrl.ComBoxDataTable.Rows[i][_Ctrl.Ctrl_DataRow["SQL语句"].ToString().Split(',')[1].ToString()].ToString();
								}
								_Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
							}
							else
							{ //SQLite
								// Other column types run the built query directly, with no
								// permission filter.
								QueryStr = User_ChangeClass.Bill_Select_Before_Judge
									(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _Ctrl,
									_Ctrl.Ctrl_DataRow["SQL语句"].ToString(), true, SelectRow);
								_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, QueryStr, null); //SQLite

								if (Global_Variables.IsDebugState)
								{
									try
									{
										string tempCount = _Ctrl.Ctrl_DataRow["SQL语句"].ToString();
										string tempCountA = _Ctrl.Ctrl_DataRow["显示名称"].ToString();
										string errorstr = _Ctrl.Ctrl_DataRow["异常列名"].ToString();

										if (!_Ctrl.ComBoxDataTable.Columns.Contains(tempCount.Split(',')[0].ToString()))
										{
											throw new Exception("请检查窗体表未定义“" + tempCountA + "”控件的“SQL语句”项目值正确性！" + Environment.NewLine + "错误环境：" + errorstr + Environment.NewLine + "请在SQL中添加“" + tempCount.Split(',')[0].ToString()+"”列定义");
										}

										if (!_Ctrl.ComBoxDataTable.Columns.Contains(tempCount.Split(',')[1].ToString()))
										{
											throw new Exception("请检查窗体表未定义“" + tempCountA + "”控件的“SQL语句”项目值正确性！" + Environment.NewLine + "错误环境：" + errorstr + Environment.NewLine + "请在SQL中添加“" + tempCount.Split(',')[1].ToString()+"”列定义");
										}
									}
									catch (Exception ex)
									{
										FunctionSet.MessgeError(this, ex, ex.Message, "3000", BillName + "-构造控件前" );
										throw new Exception(ex.Message, ex);
									}
								}

								_Ctrl.ComBox_Items = new string[1];
								if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
								{
									_Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];
								}

								for (int i = 0; i < _Ctrl.ComBoxDataTable.Rows.Count; i++)
								{
									_Ctrl.ComBox_Items[i] = _Ctrl.ComBoxDataTable.Rows[i][_Ctrl.Ctrl_DataRow["SQL语句"].ToString().Split(',')[1].ToString()].ToString();
								}
								_Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
							}
						}

						// An empty result is reported and nothing opens; the cached table stays
						// empty, so the next tap queries again.
						if (_Ctrl.ComBoxDataTable.Rows.Count == 0)
						{
							FunctionSet.MessgeError(this, null, "字段【" +
								_Ctrl.Ctrl_DataRow["显示名称"].ToString().Trim().Replace("：", "")
								+ "】没有筛选到数据！", "", "");
							return;
						}

						// A table that was reused from an earlier load but has no item array gets
						// one built the same way, blank last entry included.
						if (_Ctrl.ComBox_Items == null)
						{
							_Ctrl.ComBox_Items = new string[1];
							if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
							{
								_Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];
							}

							for (int i = 0; i < _Ctrl.ComBoxDataTable.Rows.Count; i++)
							{
								_Ctrl.ComBox_Items[i] = _Ctrl.ComBoxDataTable.Rows[i][_Ctrl.Ctrl_DataRow["SQL语句"].ToString().Split(',')[1].ToString()].ToString();
							}
							_Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
						}
					}
				}
				else
				{
					// A detail tag stores -(100 + index), so a Tag of -103 gives KeyID 3;
					// selectedIndex keeps the negative value.
					KeyID = Math.Abs(KeyID) - 100;
					_Ctrl = D_CtrlList[KeyID];
				}

				// This read-only check also covers detail controls, which skip the master branch
				// and its earlier check.
				if (_Ctrl.IsReadOnly)
				{
					return;
				}


				if (_Ctrl.CtrlType.ToUpper() == "CMK_Combox".ToUpper())
				{
					//避免重复打开对话框 
					if (CommonVariable.System_IsDialogState)
					{
						// When the flag is already set, this tap only clears it and opens nothing,
						// so the next tap opens the dialog.
						CommonVariable.System_IsDialogState = false;
						return;
					}

					// The list dialog's "退出" button does not reset this flag; only picking an item
					// does.
					CommonVariable.System_IsDialogState = true;
					LinearLayout linearLayout1 = new LinearLayout(this);
					View view = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, linearLayout1, false);

					var btn = view.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
					var Dialog_Text = view.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
					var ListView = view.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
					TextView textLab = view.FindViewById<TextView>(Resource.Id.textView4);

					((View)(textLab.Parent)).SetBackgroundResource(Resource.Drawable.Layout_ALL);
					((View)(textLab.Parent)).LayoutParameters.Height = FunctionSet.GetAndroid_Height(40);


					linearLayout1.SetBackgroundColor(Color.White);
					btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
					btn.LayoutParameters.Width = FunctionSet.GetAndroid_Width(120);
					Dialog_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
					Dialog_Text.SetTextColor(CommonVariable.EditTextColor);

					textLab.SetTextColor(CommonVariable.LabTextColor);

					// Each font size is converted from pixels with FunctionSet.TextSize_PX_TO_DB
					// and then raised by the user's System_TextSize offset.
					Dialog_Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Dialog_Text.TextSize) + CommonVariable.System_TextSize;
					btn.TextSize = FunctionSet.TextSize_PX_TO_DB(btn.TextSize) + CommonVariable.System_TextSize;
					textLab.TextSize = FunctionSet.TextSize_PX_TO_DB(textLab.TextSize) + CommonVariable.System_TextSize;


					User_Dialog Dialog1 = new User_Dialog(this, Resource.Style.MyDialog); //MyDialog
					Dialog1.SetTitle("字段【" + _Ctrl.Ctrl_DataRow["显示名称"].ToString().Trim().Replace("：", "").Replace("：", "")
						+ "】选择界面");
					Dialog1.SetMessageView(view);
					Dialog1.SetButton1("退出", (x, y) => { });
					Dialog1.Show();

					// The size and margins are set after Show, so they override the values set
					// before the dialog was displayed.
					btn.TextSize = 12f;
					((ViewGroup.MarginLayoutParams)btn.LayoutParameters).SetMargins(5, 5, 5, 8);


					// The button rebuilds the adapter from the full ComBox_Items, the same way as
					// the fill below; any error is swallowed and the list stays as it was.
					btn.Click += delegate
					{
						try
						{
							List<string> Csz = new System.Collections.Generic.List<string>();

							for (int i = 0; i < _Ctrl.ComBox_Items.Length; i++)
							{
								Csz.Add(_Ctrl.ComBox_Items[i].ToString());
							}

							List<ComBoxItemData> Q = new List<ComBoxItemData>();
							for (int i = 0; i < Csz.Count; i++)
							{
								ComBoxItemData Cz = new ComBoxItemData();
								Cz.ItemText = Csz[i].ToString();
								Cz.TagString = Csz[i].ToString();
								Q.Add(Cz);
							}

							ComboxItemAdapter adapter = new ComboxItemAdapter(this, Q);

							adapter.Text_Size = adapter.Text_Size + CommonVariable.System_TextSize;

							ListView.Adapter = adapter;
						}
						catch
						{
						}
					};

					// The list is filled once when the dialog opens; with no item array the
					// exception is swallowed and the list is left empty.
					try
					{
						List<string> Csz = new System.Collections.Generic.List<string>();

						for (int i = 0; i < _Ctrl.ComBox_Items.Length; i++)
						{
							Csz.Add(_Ctrl.ComBox_Items[i].ToString());
						}

						List<ComBoxItemData> Q = new List<ComBoxItemData>();
						for (int i = 0; i < Csz.Count; i++)
						{
							ComBoxItemData Cz = new ComBoxItemData();
							Cz.ItemText = Csz[i].ToString();
							Cz.TagString = Csz[i].ToString();
							Q.Add(Cz);
						}

						ComboxItemAdapter adapter = new ComboxItemAdapter(this, Q);

						adapter.Text_Size = adapter.Text_Size + CommonVariable.System_TextSize;

						ListView.Adapter = adapter;
					}
					catch
					{
					}

					//选择项目后执行操作
					ListView.ItemClick += delegate (object s, AdapterView.ItemClickEventArgs i)
					{
						// The tapped position indexes ComBox_Items directly, so the rows must stay
						// in the same order as the adapter; tapping the blank last row clears the
						// field.
						ClickedText.Text = _Ctrl.ComBox_Items[i.Position];
						Dialog1.Dismiss();
						CommonVariable.System_IsDialogState = false;
					};

				}

				// Date controls take their EditText from the control entry instead of from the
				// tapped view.
				if (_Ctrl.CtrlType.ToUpper() == "CMK_EditDate".ToUpper())
				{
					EditText EditText1 = (EditText)_Ctrl.CtrlName;

					DateTime _DateTime;
					// A non-empty text must parse as a date, or Convert throws and the outer catch
					// reports it; an empty field starts at Bill_StartDate.
					if (EditText1.Text != "")
					{
						_DateTime = Convert.ToDateTime(EditText1.Text);
					}
					else
					{
						_DateTime = Global_Variables.CommonVariable.Bill_StartDate;
					}

					// An empty format or "YYYY-MM-DD" or "YYYYMMDD", in any case, opens the date
					// picker; these formats never also match the time check below.
					if (_Ctrl.Ctrl_DataRow["Other元素特性"].ToString() == "" ||
						_Ctrl.Ctrl_DataRow["Other元素特性"].ToString().ToUpper() == "YYYY-MM-DD".ToUpper() ||
						_Ctrl.Ctrl_DataRow["Other元素特性"].ToString().ToUpper() == "YYYYMMDD".ToUpper())
					{
						//避免重复打开对话框 
						if (CommonVariable.System_IsDialogState)
						{
							CommonVariable.System_IsDialogState = false;
							return;
						}

						CommonVariable.System_IsDialogState = true;

						DatePicker NewDataPicker;
						NewDataPicker = new DatePicker(this);
						// The calendar is hidden, so only the spinner fields are shown.
						NewDataPicker.CalendarViewShown = false;
						NewDataPicker.DateTime = _DateTime;

						User_Dialog Dialog1 = new User_Dialog(this, Resource.Style.MyDialog); //MyDialog
						Dialog1.SetTitle("字段【" + _Ctrl.Ctrl_DataRow["显示名称"].ToString().Trim().Replace("：", "").Replace("：", "")
							+ "】日期选择界面");
						Dialog1.SetMessageView(NewDataPicker);
						// The buttons write only the text: Tag keeps the control index that this
						// handler reads on the next tap.
						Dialog1.SetButton1("清空", (x, y) =>
						{//清空日期
							EditText1.Text = "";
							CommonVariable.System_IsDialogState = false;
						});
						Dialog1.SetButton2("现在", (x, y) =>
						{//现在
							var date2 = DateTime.Now;
							// A null data type is passed here, while the time picker's "现在" passes
							// a type; either way the result is written as yyyy-MM-dd.
							var X = FunctionSet.GetCurr_DateTime(null, date2.ToString());
							EditText1.Text = X.ToString("yyyy-MM-dd");
							CommonVariable.System_IsDialogState = false;
						});
						Dialog1.SetButton3("退出", (x, y) =>
						{//退出
							CommonVariable.System_IsDialogState = false;
						});
						Dialog1.SetButton4("确定", (x, y) =>
						{//确定: the picked date, written as "现在" writes it
							EditText1.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
							CommonVariable.System_IsDialogState = false;
						});
						Dialog1.Show();
					}


					// The format is compared after ToUpper on both sides, so "hh:mm:ss" and
					// "HH:MM:SS" both open the time picker.
					if (_Ctrl.Ctrl_DataRow["Other元素特性"].ToString().ToUpper() == "hh:mm:ss".ToUpper())
					{
						//避免重复打开对话框 
						if (CommonVariable.System_IsDialogState)
						{
							CommonVariable.System_IsDialogState = false;
							return;
						}

						CommonVariable.System_IsDialogState = true;


						DateTime _DateTime1;
						// The time picker starts from the current text, or from the current time
						// when the field is empty.
						if (EditText1.Text != "")
						{
							_DateTime1 = Convert.ToDateTime(EditText1.Text);
						}
						else
						{
							_DateTime1 = System.DateTime.Now;
						}

						TimePicker NewTimePicker;
						NewTimePicker = new TimePicker(this);
						// The 24-hour view matches the HH hours written by "现在" and "确定"; for
						// example, 14:05 shows as hour 14, not 2 PM.
						NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);
						NewTimePicker.CurrentHour = (Java.Lang.Integer)(Java.Lang.Object)_DateTime1.Hour;
						NewTimePicker.CurrentMinute = (Java.Lang.Integer)(Java.Lang.Object)_DateTime1.Minute;

						User_Dialog Dialog1 = new User_Dialog(this, Resource.Style.MyDialog); //MyDialog
						Dialog1.SetTitle("字段【" + _Ctrl.Ctrl_DataRow["显示名称"].ToString().Trim().Replace("：", "").Replace("：", "")
							+ "】日期选择界面");
						Dialog1.SetMessageView(NewTimePicker);
						// Button1 does nothing and leaves the dialog flag set; Button3 resets it.
						Dialog1.SetButton1("退出", (x, y) => { });
						Dialog1.SetButton2("现在", (x, y) =>
						{//现在
							// Without a "数据列" value the time is taken as type "L_Time"; otherwise
							// the control's own DataType is passed to GetCurr_DateTime, and both
							// selectedIndex branches write the same text.
							if (_Ctrl.Ctrl_DataRow["数据列"].ToString() == "")
							{
								string _Ctrl_DataType;
								_Ctrl_DataType = "L_Time";
								var date2 = DateTime.Now;
								// Both branches write only the text: Tag keeps the control
								// index that this handler reads on the next tap.
								if (selectedIndex >= 0)
								{
									var X = FunctionSet.GetCurr_DateTime(_Ctrl_DataType, date2.ToString());
									EditText1.Text = X.ToString("HH:mm:ss");
								}
								else
								{
									var X = FunctionSet.GetCurr_DateTime(_Ctrl_DataType, date2.ToString());
									EditText1.Text = X.ToString("HH:mm:ss");
								}
							}
							else
							{
								string _Ctrl_DataType;
								_Ctrl_DataType = _Ctrl.DataType;
								var date2 = DateTime.Now;
								if (selectedIndex >= 0)
								{
									var X = FunctionSet.GetCurr_DateTime(_Ctrl_DataType, date2.ToString());
									EditText1.Text = X.ToString("HH:mm:ss");
								}
								else
								{
									var X = FunctionSet.GetCurr_DateTime(_Ctrl_DataType, date2.ToString());
									EditText1.Text = X.ToString("HH:mm:ss");
								}
							}

							CommonVariable.System_IsDialogState = false;
						});
						Dialog1.SetButton3("退出", (x, y) =>
						{//退出
							CommonVariable.System_IsDialogState = false;
						});
						Dialog1.SetButton4("确定", (x, y) =>
						{//确定: the picked time, written as "现在" writes it
							// The picker has no seconds field, so the seconds are always written
							// as 00; hour 9 and minute 5 give "09:05:00".
							EditText1.Text = NewTimePicker.CurrentHour.IntValue().ToString("00") + ":" + NewTimePicker.CurrentMinute.IntValue().ToString("00") + ":00";
							CommonVariable.System_IsDialogState = false;
						});
						Dialog1.Show();
					}
				}
			}
			catch (Exception ex)
			{
				// Every failure above ends here and is shown as one message, including the
				// rethrown debug checks, a bad Tag, a bad index and an unparsable date.
				FunctionSet.MessgeError(this, ex, "", "单击控件出错，请检查控件的内容与环境定义是否正常！", "验单引用-" + BillName);
			}
		}
	}

	     

}
