/*
 * Rebuilds the bill's input form from control definitions held in the shared XML message dataset.
 * It empties the body layout and M_CtrlList, then orders the control IDs for the current
 * Bill_XMLID and looks each one up in M_CtrlRows. For each match it inflates a row, styles the
 * label and edit box, and applies read-only and input settings based on the control type. It then
 * wires event handlers and stores key controls in Ctrl_Bill_* fields chosen by column type, so
 * later handlers can reach them directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;
using FentaRix;
using Android.Media;
using Java.Util;
using Android.Provider;
using Android.Views.InputMethods;
using System.Timers;
using System.Data.Common;
using Android.Graphics.Drawables;
using Android.Webkit;
using static FentaRix.Struct_Class;
using Action = System.Action;




namespace XH_Bill
{
	public partial class Bill_Assemble_Activity : Activity
	{
		/// <summary>
		/// Any exception while building aborts the remaining rows; the rows already added stay in
		/// LnrLay_Body and M_CtrlList.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		protected virtual void Fill_Ctrl_M()
		{
			try
			{
				LnrLay_Body.RemoveAllViews();
				M_CtrlList.Clear();
				// Label width in device units is SetLabel_Width plus four times the system text
				// size. It is reused as the edit box's left padding (num + 5), so typed text
				// starts to the right of the label.
				int num = global::FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(SetLabel_Width + global::FentaRix.Global_Variables.CommonVariable.System_TextSize * 4);
				int num2 = global::FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(Ctrl_Hight + global::FentaRix.Global_Variables.CommonVariable.System_TextSize * 4);
				int num3 = 0;
				// Single quotes are doubled so the ID can sit inside the quoted DataTable.Select
				// filter, e.g. A'B becomes A''B.
				string xmlId = ("" + Bill_XMLID).Replace("'", "''");
				// First group: definitions whose HiddenCtrl is anything other than 否; these come
				// before the 否 group in the final order.
				DataRow[] array = CommonVariable.DataSet_XML_Message.Tables["ConrolMessage"].Select("BillTable_XMLID = '" + xmlId + "' and HiddenCtrl <> '否'");
				int[] array2 = new int[array.Length];
				int[] array3 = new int[array.Length];
				for (int i = 0; i < array.Length; i++)
				{
					// Column 8 is the sort key and column 1 the control ID that is later matched
					// against M_CtrlRows.
					array3[i] = Convert.ToInt32(array[i][8]);
					array2[i] = Convert.ToInt32(array[i][1]);
				}

				// Bubble sort ascending by key, moving the IDs in parallel; it swaps only when a
				// key is strictly greater, so equal keys keep their order. Keys [3,1,2] with IDs
				// [a,b,c] end as [1,2,3] with [b,c,a].
				for (int j = 0; j < array3.Length - 1; j++)
				{
					for (int k = 0; k < array3.Length - 1 - j; k++)
					{
						if (array3[k] > array3[k + 1])
						{
							int num4 = array3[k];
							array3[k] = array3[k + 1];
							array3[k + 1] = num4;
							num4 = array2[k];
							array2[k] = array2[k + 1];
							array2[k + 1] = num4;
						}
					}
				}

				// Second group: definitions whose HiddenCtrl is exactly 否, sorted the same way
				// below.
				DataRow[] array4 = CommonVariable.DataSet_XML_Message.Tables["ConrolMessage"].Select("BillTable_XMLID = '" + xmlId + "' and HiddenCtrl = '否'");
				int[] array5 = new int[array4.Length];
				int[] array6 = new int[array4.Length];
				for (int l = 0; l < array4.Length; l++)
				{
					array5[l] = Convert.ToInt32(array4[l][8]);
					array6[l] = Convert.ToInt32(array4[l][1]);
				}

				for (int m = 0; m < array5.Length - 1; m++)
				{
					for (int n = 0; n < array5.Length - 1 - m; n++)
					{
						if (array5[n] > array5[n + 1])
						{
							int num5 = array5[n];
							array5[n] = array5[n + 1];
							array5[n + 1] = num5;
							num5 = array6[n];
							array6[n] = array6[n + 1];
							array6[n + 1] = num5;
						}
					}
				}

				// The final order is the first group's IDs followed by the second group's.
				int[] array7 = new int[array2.Length + array6.Length];
				array2.CopyTo(array7, 0);
				array6.CopyTo(array7, array2.Length);
				for (int num6 = 0; num6 < array7.Length; num6++)
				{
					int num7 = -1;
					// Linear search for the first M_CtrlRows entry whose column 1 equals the ID;
					// num7 stays -1 if none matches.
					for (int num8 = 0; num8 < M_CtrlRows.Length; num8++)
					{
						if (Convert.ToInt32(M_CtrlRows[num8][1]) == array7[num6])
						{
							num7 = num8;
							break;
						}
					}

					// IDs with no matching row, or a row with a blank control type in column 2,
					// produce no control and do not advance num3.
					if (num7 != -1 && !(M_CtrlRows[num7][2].ToString().Trim() == ""))
					{
						CtrlMessage NewCtrl = new CtrlMessage();
						// The title-bar type is normalised to the literal 标题栏 and marked with
						// Is_U_Button, which later selects the select-button handler.
						if (M_CtrlRows[num7][2].ToString().ToUpper() == "标题栏".ToUpper())
						{
							NewCtrl.CtrlType = "标题栏";
							NewCtrl.Is_U_Button = true;
						}
						else
						{
							NewCtrl.CtrlType = M_CtrlRows[num7][2].ToString();
						}

						NewCtrl.Ctrl_DataRow = M_CtrlRows[num7];
						NewCtrl.DataType = M_CtrlRows[num7][30].ToString();
						NewCtrl.ColumnType = M_CtrlRows[num7][40].ToString();
						NewCtrl.ShowText = "";
						NewCtrl.ReturnID = "";
						M_CtrlList.Add(NewCtrl);
						// The layout is inflated without a parent. The delete, enter and select
						// buttons start hidden, and only the title-bar branch wires the enter and
						// select buttons.
						View view = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
						TableRow tableRow = (TableRow)(object)view.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
						TextView textView_Name = (TextView)(object)view.FindViewById(Resource.Id.Ctrl_Layout_Text);
						EditText mEdit = (EditText)(object)view.FindViewById(Resource.Id.Ctrl_Layout_Edit);
						Button button = (Button)(object)view.FindViewById(Resource.Id.Ctrl_Layout_Del);
						Button button2 = (Button)(object)view.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
						Button button3 = (Button)(object)view.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
						button2.Visibility = ViewStates.Gone;
						button3.Visibility = ViewStates.Gone;
						button.Visibility = ViewStates.Gone;
						mEdit.SetHintTextColor(HintTextColor);
						mEdit.TextSize = Ctrl_TextSize + global::FentaRix.Global_Variables.CommonVariable.System_TextSize;
						mEdit.SetPadding(num + 5, 0, 43, 0);
						mEdit.SetSingleLine(false);
						mEdit.SetMinHeight(num2);
						textView_Name.LayoutParameters.Width = num;
						textView_Name.Text = M_CtrlRows[num7][39].ToString();
						textView_Name.TextSize = Ctrl_TextSize + global::FentaRix.Global_Variables.CommonVariable.System_TextSize;
						button2.TextSize = Ctrl_TextSize + global::FentaRix.Global_Variables.CommonVariable.System_TextSize;
						button3.TextSize = Ctrl_TextSize + global::FentaRix.Global_Variables.CommonVariable.System_TextSize;
						// Column 27 decides only visibility. Rows not added to the body still live
						// in M_CtrlList and still receive all handlers below.
						if (Convert.ToBoolean(M_CtrlRows[num7][27]))
						{
							LnrLay_Body.AddView(view);
						}

						// num3 equals this control's index in M_CtrlList, because the list was
						// cleared at the start and num3 grows by one per added control. Handlers
						// can read the tag to find the entry.
						mEdit.Tag = (Java.Lang.Object)num3;
						button2.Tag = (Java.Lang.Object)num3;
						button3.Tag = (Java.Lang.Object)num3;
						NewCtrl.CtrlName = mEdit;

						// The edit box spans the screen width minus the table row's left and right
						// margins.
						int marginRow1 = ((ViewGroup.MarginLayoutParams)(object)tableRow.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)(object)tableRow.LayoutParameters).RightMargin;
						int N_btn_Enter_Width = ((ViewGroup.MarginLayoutParams)(object)button2.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)(object)button2.LayoutParameters).RightMargin + button2.LayoutParameters.Width;
						int N_btn_Select_Width = ((ViewGroup.MarginLayoutParams)(object)button3.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)(object)button3.LayoutParameters).RightMargin + button3.LayoutParameters.Width;

						mEdit.LayoutParameters.Width = global::FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - marginRow1;
						button.Click += new EventHandler(Btn_DelCtrlClick);

						// Column 52 is the read-only flag. InputTypes.Null with a hidden cursor
						// stops keyboard entry, and IsReadOnly records the state on the control
						// entry.
						if (M_CtrlRows[num7][2].ToString().ToUpper() == "标签和编辑框+按钮支持提前录入".ToUpper())
						{
							if (Convert.ToBoolean(M_CtrlRows[num7][52]))
							{
								mEdit.SetCursorVisible(false);
								mEdit.InputType = InputTypes.Null;
								NewCtrl.IsReadOnly = true;
							}
							else
							{
								// Data type 文本 gets text input and 整数 whole numbers.
								// Other data types keep the layout's input type.
								if (M_CtrlRows[num7][30].ToString().ToUpper() == "文本".ToUpper())
								{
									mEdit.SetSingleLine(true);
									mEdit.InputType = InputTypes.ClassText;
								}

								if (M_CtrlRows[num7][30].ToString().ToUpper() == "整数".ToUpper())
								{
									mEdit.SetSingleLine(true);
									mEdit.InputType = InputTypes.ClassNumber;
								}
							}

							// This type keeps keyboard entry unless read-only and reacts to focus,
							// text and key-up events through the listener wrapper.
							mEdit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
							mEdit.TextChanged += new EventHandler<TextChangedEventArgs>(ComBox_TextChanged);
							EditTextKeyListener editTextKeyListener = new EditTextKeyListener();
							editTextKeyListener.KeyUpEvent += new KeyEventHander(EditText_KeyUpEvent);
							mEdit.SetOnKeyListener((View.IOnKeyListener)editTextKeyListener);
						}
						else if ((M_CtrlRows[num7][2].ToString().ToUpper() == "编辑框+按钮支持提前录入".ToUpper()) || (M_CtrlRows[num7][2].ToString().ToUpper() == "编辑框+扫描按钮支持提前录入".ToUpper()))
						{
							// The hint strips some words from the label, e.g. label 条码扫描录入 gives
							// 在条码栏不为空时可使用扫描. These types never accept typing; clicks go to
							// ComBox_OnClick.
							mEdit.Hint = "在" + M_CtrlRows[num7][39].ToString().Replace("扫描录入", "").Replace("数字", "").Replace("选择", "") + "栏不为空时可使用扫描";
							mEdit.SetCursorVisible(false);
							mEdit.InputType = InputTypes.Null;
							mEdit.Click += new EventHandler(ComBox_OnClick);
							mEdit.TextChanged += new EventHandler<TextChangedEventArgs>(ComBox_TextChanged);
							mEdit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(SelectText_FocusChange);
							// Read-only replaces the scan hint with 此栏只读.
							if (Convert.ToBoolean(M_CtrlRows[num7][52]))
							{
								NewCtrl.IsReadOnly = true;
								mEdit.Hint = "此栏只读";
							}
						}
						else if (NewCtrl.CtrlType.ToUpper() == "标题栏".ToUpper())
						{
							// For the title bar the enter button is kept on the entry so other
							// code can reach it.
							if (Convert.ToBoolean(M_CtrlRows[num7][52]))
							{
								mEdit.SetCursorVisible(false);
								mEdit.InputType = InputTypes.Null;
								NewCtrl.IsReadOnly = true;
							}

							mEdit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
							if (!NewCtrl.Is_U_Button)
							{
								EditTextKeyListener editTextKeyListener2 = new EditTextKeyListener();
								editTextKeyListener2.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
								mEdit.SetOnKeyListener((View.IOnKeyListener)editTextKeyListener2);
							}

							button2.Click += new EventHandler(Btn_EnterClick);
							NewCtrl.Ctrl_Button_Enter = button2;
							if (!NewCtrl.Is_U_Button)
							{
								button3.Click += new EventHandler(Btn_SelectClick);
							}
							else
							{
								button3.Click += new EventHandler(Btn_Edit_SelectClick);
							}
						}

						// Every control gets mEdit_FocusChange in addition to any branch-specific
						// focus handler attached above.
						mEdit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(mEdit_FocusChange);
						// Column 40's column type picks which shared field points at this entry.
						// If two rows share a type, the later row in the order overwrites the
						// field.
						switch (NewCtrl.ColumnType)
						{
							case "货号输入法":
								Ctrl_Bill_Number = NewCtrl;
								try
								{
									// An editable bill-number box is made non-typable and opens
									// ComBox_OnClick on click. A failed conversion of column 52 is
									// swallowed, leaving the box as configured above.
									if (!Convert.ToBoolean(Ctrl_Bill_Number.Ctrl_DataRow[52]))
									{
										((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(false);
										((EditText)Ctrl_Bill_Number.CtrlName).InputType = InputTypes.Null;
										((EditText)Ctrl_Bill_Number.CtrlName).Click += new EventHandler(ComBox_OnClick);
									}
								}
								catch
								{
								}
								break;
							case "选择日期":
								Ctrl_Bill_DateTime = NewCtrl;
								break;
							case "选择客户":
								Ctrl_Bill_Client = NewCtrl;
								break;
							case "选择供应商":
								Ctrl_Bill_Supplier = NewCtrl;
								break;
							case "选择物料":
								Ctrl_Bill_Stock = NewCtrl;
								break;
							case "选择仓库":
								Ctrl_Bill_InOutStock = NewCtrl;
								break;
							case "选择方式":
								Ctrl_Bill_Emp = NewCtrl;
								break;
							case "选择部门":
								Ctrl_Bill_Dept = NewCtrl;
								break;
							case "选择制单人":
								Ctrl_Bill_Creater = NewCtrl;
								break;
							case "选择折扣":
								Ctrl_Bill_Discount = NewCtrl;
								break;
							case "选择方案":
								Ctrl_Bill_PricePlan = NewCtrl;
								break;
							case "选择属性1":
								Ctrl_Bill_Obj1 = NewCtrl;
								break;
							case "选择属性2":
								Ctrl_Bill_Obj2 = NewCtrl;
								break;
							case "选择属性3":
								Ctrl_Bill_Obj3 = NewCtrl;
								break;
							case "选择属性4":
								Ctrl_Bill_Obj4 = NewCtrl;
								break;
							case "选择属性5":
								Ctrl_Bill_Obj5 = NewCtrl;
								break;
							case "选择属性6":
								Ctrl_Bill_Obj6 = NewCtrl;
								break;
							case "选择属性7":
								Ctrl_Bill_Obj7 = NewCtrl;
								break;
							case "选择属性8":
								Ctrl_Bill_Obj8 = NewCtrl;
								break;
							case "选择属性9":
								Ctrl_Bill_Obj9 = NewCtrl;
								break;
							case "选择属性10":
								Ctrl_Bill_Obj10 = NewCtrl;
								break;
							case "选择结算":
								Ctrl_Bill_Settlement = NewCtrl;
								break;
							case "选择单据类型":
								Ctrl_Bill_BillType = NewCtrl;
								break;
							case "选择票据":
								Ctrl_Bill_Invoice = NewCtrl;
								break;
							case "选择币种":
								Ctrl_Bill_Currency = NewCtrl;
								break;
							case "选择收款账户":
								Ctrl_Bill_GetPayAccount = NewCtrl;
								break;
							case "选择结算账户":
								Ctrl_Bill_GetPayMoney = NewCtrl;
								break;
							case "选择营业员":
								Ctrl_Bill_SaleWay = NewCtrl;
								break;
							case "选择扣率":
								Ctrl_Bill_DiscountSub = NewCtrl;
								break;
							case "选择审核人":
								Ctrl_Bill_Verification = NewCtrl;
								break;
							case "选择VIP卡":
								Ctrl_Bill_FavMenoy = NewCtrl;
								break;
							case "选择会员卡":
								Ctrl_Bill_VIPCard = NewCtrl;
								break;
							case "选择来往科目":
								Ctrl_Bill_Subject = NewCtrl;
								break;
							case "选择批号":
								try
								{
									Ctrl_Bill_PD_Number = NewCtrl;
								}
								catch
								{
								}
								break;
							case "安卓备注":
								Ctrl_Android_Remark = NewCtrl;
								break;
							default:
								// Unlisted column types go to BindSpecialControl; NewCtrl is
								// passed by ref, and M_CtrlList keeps the reference added earlier.
								BindSpecialControl(true, NewCtrl.ColumnType, ref NewCtrl);
								break;
						}

						// Every label, shown or not, gets the label click handler.
						textView_Name.Click += new EventHandler(Btn_labelClick);
						num3++;
					}
				}
			}
			catch (Exception ex)
			{
				// The error is reported with the bill name prefixed to the message.
				global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "初始化控件时异常", true);
			}
		}
	}
}
