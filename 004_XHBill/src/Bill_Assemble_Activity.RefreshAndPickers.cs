using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;


namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Assemble_Activity.cs
	[Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
	public partial class Bill_Assemble_Activity : Activity
	{
		#region //扫描后的界面处理

		/// <summary>
		/// 扫描出错: 播放错误音、震动并提示错误信息
		/// </summary>
		/// <param name="context"></param>
		/// <param name="Error_String"></param>
		private void Scan_ErrorFeedback(Context context, string Error_String)
		{
			// Sound, vibration and message run in this order for every scan error. The message
			// call passes no exception, so only Error_String is shown.
			FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(context, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13190));
			FentaRix.Global_Variables.FunctionSet.Start_Vibration(context);
			FentaRix.Global_Variables.FunctionSet.MessgeError(context, (System.Exception)null, Error_String, "", "", true);
		}

		/// <summary>
		/// 重新计算合计, 并把焦点放回条码框
		/// </summary>
		/// <param name="IsClearGoodsCtrl">是否清空商品控件</param>
		private void Refresh_SumAndFocus(bool IsClearGoodsCtrl)
		{
			try
			{
				// A failed total recalculation is swallowed here so that focus and field clearing
				// below still run.
				try
				{
					// Like the grid-refresh methods below, this method picks GridView1 when tab 1
					// is selected.
					if (this.tabhost.TabWidget.GetChildAt(1).Selected)
					{
						this.GridView1.ReSet_SumData();
					}
					else
					{
						this.GridView2.ReSet_SumData();
					}
				}
				catch { }

				// In fast-barcode mode, clearing the goods fields, refocusing and the keyboard
				// prompt are all skipped so scans can follow each other without interruption.
				if (!this.Is_FastBarcode)
				{
					if (IsClearGoodsCtrl)
					{
						this.Clear_D_CtrlListText_UI(false, 0);
					}
					EText_Barcode.RequestFocus();

					string SumValue = this.GoodsSumValue(this.D_Qty_ColumnName, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6056));
					// The soft keyboard is forced open only when the table has exactly one row and
					// the quantity total equals the given value.
					if (this.D_DataTable.Rows.Count == 1 && SumValue == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(83080))
					{
						//强行显示软键盘
						InputMethodManager imm = (InputMethodManager)this.GetSystemService(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2444));
						imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// 插入数据后 刷新表格并高亮行
		/// </summary>
		/// <param name="Old_Index">原来的行号(-1 表示最后一行)</param>
		private void Refresh_GridAfterAdd(int Old_Index)
		{
			try
			{
				int SelectIndex = -1;
				if (this.tabhost.TabWidget.GetChildAt(1).Selected)
				{
					this.GridView1.Set_SourceDataTable(this.D_DataTable, false, "", 0, 0, 0, "", "");
					try
					{
						if (!this.Is_FastBarcode)
						{
							if (Old_Index > -1)
							{
								SelectIndex = Old_Index;
								this.GridView1.DataGrid_ListView.SetSelection(Old_Index);
							}
							else
							{
								// An Old_Index of -1 (or any negative value) selects and
								// highlights the last row. On an empty table this becomes -1.
								SelectIndex = this.D_DataTable.Rows.Count - 1;
								this.GridView1.DataGrid_ListView.SetSelection(this.D_DataTable.Rows.Count - 1);
							}
							// The grid's highlight list and the adapter's highlight list are kept
							// identical, each holding just the one selected row.
							// NotifyDataSetInvalidated then redraws the rows with the new
							// highlight.
							this.GridView1.Highlight_List.Clear();
							this.GridView1.Highlight_List.Add(SelectIndex);

							FentaRix.DataGridView_MultiLine_ItemAdapter Adapter = (FentaRix.DataGridView_MultiLine_ItemAdapter)this.GridView1.DataGrid_ListView.Adapter;
							Adapter.Highlight_List.Clear();
							Adapter.Highlight_List.Add(SelectIndex);
							Adapter.NotifyDataSetInvalidated();
						}
					}
					catch { }
				}
				else
				{
					this.GridView2.Set_SourceDataTable(this.D_DataTable2, false, "", 0, 0, 0, "", "");
					try
					{
						if (!this.Is_FastBarcode)
						{
							if (Old_Index > -1)
							{
								SelectIndex = Old_Index;
								this.GridView2.DataGrid_ListView.SetSelection(Old_Index);
							}
							else
							{
								SelectIndex = this.D_DataTable2.Rows.Count - 1;
								this.GridView2.DataGrid_ListView.SetSelection(this.D_DataTable2.Rows.Count - 1);
							}
							this.GridView2.Highlight_List.Clear();
							this.GridView2.Highlight_List.Add(SelectIndex);

							FentaRix.DataGridView_MultiLine_ItemAdapter Adapter = (FentaRix.DataGridView_MultiLine_ItemAdapter)this.GridView2.DataGrid_ListView.Adapter;
							Adapter.Highlight_List.Clear();
							Adapter.Highlight_List.Add(SelectIndex);
							Adapter.NotifyDataSetInvalidated();
						}
					}
					catch { }
				}
			}
			catch { }
		}

		/// <summary>
		/// 修改数据后 刷新表格并高亮修改的行
		/// </summary>
		/// <param name="UpdateRow">修改的行</param>
		private void Refresh_GridAfterUpdate(DataRow UpdateRow)
		{
			try
			{
				if (this.tabhost.TabWidget.GetChildAt(1).Selected)
				{
					FentaRix.DataGridView_MultiLine_ItemAdapter Adapter = (FentaRix.DataGridView_MultiLine_ItemAdapter)this.GridView1.DataGrid_ListView.Adapter;
					// NotifyDataSetChanged runs in every mode, so edited values appear even in
					// fast-barcode mode, where selection and highlighting are skipped.
					Adapter.NotifyDataSetChanged();
					try
					{
						if (!this.Is_FastBarcode)
						{
							// IndexOf returns -1 when UpdateRow does not belong to this tab's
							// table.
							int RowIndex = this.D_DataTable.Rows.IndexOf(UpdateRow);
							this.GridView1.DataGrid_ListView.SetSelection(RowIndex);
							this.GridView1.Highlight_List.Clear();
							this.GridView1.Highlight_List.Add(RowIndex);

							Adapter = (FentaRix.DataGridView_MultiLine_ItemAdapter)this.GridView1.DataGrid_ListView.Adapter;
							Adapter.Highlight_List.Clear();
							Adapter.Highlight_List.Add(RowIndex);
							Adapter.NotifyDataSetInvalidated();
						}
					}
					catch { }
				}
				else
				{
					FentaRix.DataGridView_MultiLine_ItemAdapter Adapter = (FentaRix.DataGridView_MultiLine_ItemAdapter)this.GridView2.DataGrid_ListView.Adapter;
					Adapter.NotifyDataSetChanged();
					try
					{
						if (!this.Is_FastBarcode)
						{
							int RowIndex = this.D_DataTable2.Rows.IndexOf(UpdateRow);
							this.GridView2.DataGrid_ListView.SetSelection(RowIndex);
							this.GridView2.Highlight_List.Clear();
							this.GridView2.Highlight_List.Add(RowIndex);

							Adapter = (FentaRix.DataGridView_MultiLine_ItemAdapter)this.GridView2.DataGrid_ListView.Adapter;
							Adapter.Highlight_List.Clear();
							Adapter.Highlight_List.Add(RowIndex);
							Adapter.NotifyDataSetInvalidated();
						}
					}
					catch { }
				}
			}
			catch { }
		}

		/// <summary>
		/// 执行 多个相同商品的添加
		/// </summary>
		/// <param name="NewShowDialog">进度框</param>
		private void Run_DoubleGoods_Add(FentaRix.User_ProgressBarDialog NewShowDialog)
		{
			this.Select_DoubleGoods_Add(this, NewShowDialog);
		}

		#endregion


		#region //下拉框弔出层

		/// <summary>
		/// 按输入内容 过滤下拉框的选项
		/// </summary>
		/// <param name="_Ctrl">控件信息</param>
		/// <param name="Dialog_Text">输入框</param>
		/// <param name="Dialog_ListView">选项列表</param>
		private void ComboDialog_Search(FentaRix.Struct_Class.CtrlMessage _Ctrl, EditText Dialog_Text, ListView Dialog_ListView)
		{
			try
			{
				//隐藏键盘
				InputMethodManager imm = (InputMethodManager)this.GetSystemService(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2444));
				imm.HideSoftInputFromWindow(Dialog_Text.WindowToken, HideSoftInputFlags.None);
				// The manager is disposed right after use because it is fetched again on each
				// search.
				imm.Dispose();

				List<string> FindItems = new List<string>();
				for (int s = 0; s < _Ctrl.ComBox_Items.Length; s++)
				{
					// A blank or whitespace-only filter keeps every item. Otherwise the match is a
					// case-sensitive substring test on the trimmed text.
					if (Dialog_Text.Text.Trim() != "")
					{
						if (_Ctrl.ComBox_Items[s].ToString().Contains(Dialog_Text.Text.Trim()))
						{
							FindItems.Add(_Ctrl.ComBox_Items[s].ToString());
						}
					}
					else
					{
						FindItems.Add(_Ctrl.ComBox_Items[s].ToString());
					}
				}

				List<FentaRix.ComBoxItemData> ItemDataList = new List<FentaRix.ComBoxItemData>();
				for (int v = 0; v < FindItems.Count; v++)
				{
					FentaRix.ComBoxItemData ItemData = new FentaRix.ComBoxItemData();
					ItemData.ItemText = FindItems[v];
					ItemData.TagString = FindItems[v];
					ItemDataList.Add(ItemData);
				}

				FentaRix.ComboxItemAdapter ItemAdapter = new FentaRix.ComboxItemAdapter(this, ItemDataList);
				// The system text-size setting is added to the adapter's default size, not used in
				// its place.
				ItemAdapter.Text_Size = ItemAdapter.Text_Size + FentaRix.Global_Variables.CommonVariable.System_TextSize;
				Dialog_ListView.Adapter = ItemAdapter;

				// The adapter is cleared so an empty result shows an empty list instead of the
				// previous matches, and a toast tells the user nothing was found.
				if (FindItems.Count == 0)
				{
					Dialog_ListView.Adapter = null;
					Toast.MakeText(this, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5436), ToastLength.Short).Show();
				}
			}
			catch { }
		}

		/// <summary>
		/// 点击下拉框弔出层的选项
		/// </summary>
		/// <param name="ss"></param>
		/// <param name="ee"></param>
		/// <param name="_Ctrl">控件信息</param>
		/// <param name="Dialog_ListView">选项列表</param>
		/// <param name="ShowList">弔出层</param>
		private void ComboDialog_ItemClick(object ss, AdapterView.ItemClickEventArgs ee, FentaRix.Struct_Class.CtrlMessage _Ctrl, ListView Dialog_ListView, FentaRix.User_Dialog ShowList)
		{
			try
			{
				// If no full-list item has the clicked text, ItemIndex stays 0 and the first
				// original item is selected.
				int ItemIndex = 0;
				// The adapter holds only the filtered items, so ee.Position indexes the filtered
				// list, not _Ctrl.ComBox_Items. The loop below maps the clicked text back to its
				// index in the full list.
				FentaRix.ComBoxItemData ClickItem = ((FentaRix.ComboxItemAdapter)Dialog_ListView.Adapter)[ee.Position];

				//找到 原选项中的位置
				for (int s = 0; s < _Ctrl.ComBox_Items.Length; s++)
				{
					if (_Ctrl.ComBox_Items[s].ToString() == ClickItem.ItemText)
					{
						ItemIndex = s;
						break;
					}
				}

				// Rebuilt arguments carry the full-list index, so ComBox_ItemSelected reads the
				// same position it would get from the unfiltered combo box.
				AdapterView.ItemClickEventArgs NewArgs = new AdapterView.ItemClickEventArgs(ee.Parent, ee.View, ItemIndex, ee.Id);
				this.ComBox_ItemSelected(ss, NewArgs);
			}
			catch (System.Exception err)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, err, "", eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(83094), this.BillName, true);
			}
			// This sits outside the try/catch, so the dialog closes whether selection succeeded or
			// showed an error.
			ShowList.Dismiss();
		}

		#endregion


		#region //日期 时间 输入

		/// <summary>
		/// 清空日期文本
		/// </summary>
		private void DateText_Clear(FentaRix.Struct_Class.CtrlMessage _Ctrl, EditText EditText1)
		{
			_Ctrl.ShowText = "";
			// Text is written only when it differs, so setting the same value raises no extra
			// text-changed event on the field. The same guard is used in the other date and time
			// setters below.
			if (EditText1.Text != _Ctrl.ShowText)
			{
				EditText1.Text = _Ctrl.ShowText;
			}
		}

		/// <summary>
		/// 设为今天
		/// </summary>
		private void DateText_Today(FentaRix.Struct_Class.CtrlMessage _Ctrl, EditText EditText1)
		{
			_Ctrl.ShowText = DateTime.Today.ToString(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286));
			if (EditText1.Text != _Ctrl.ShowText)
			{
				EditText1.Text = _Ctrl.ShowText;
			}
		}

		/// <summary>
		/// 设为现在的时间
		/// </summary>
		private void TimeText_Now(FentaRix.Struct_Class.CtrlMessage _Ctrl, EditText EditText1)
		{
			// Hour and minute each get a leading prefix when below 10. For example, 9:05 becomes
			// prefix+"9", separator, prefix+"5". DateTime.Now is read separately for each part.
			_Ctrl.ShowText = (DateTime.Now.Hour < 10 ? eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830) + DateTime.Now.Hour.ToString() : DateTime.Now.Hour.ToString())
				+ eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3574)
				+ (DateTime.Now.Minute < 10 ? eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830) + DateTime.Now.Minute.ToString() : DateTime.Now.Minute.ToString());
			if (EditText1.Text != _Ctrl.ShowText)
			{
				EditText1.Text = _Ctrl.ShowText;
			}
		}

		/// <summary>
		/// 取日期选择器的日期
		/// </summary>
		private void DateText_FromPicker(FentaRix.Struct_Class.CtrlMessage _Ctrl, EditText EditText1, DatePicker NewDataPicker)
		{
			// The column value is compared case-insensitively. On a match, the current time of day
			// is appended to the picked date. Otherwise only the date is kept.
			if (_Ctrl.Ctrl_DataRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(9780)].ToString().ToUpper() == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(9808).ToUpper())
			{
				//日期 加上 现在的时间
				_Ctrl.ShowText = string.Concat(NewDataPicker.DateTime.ToString(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286)),
					eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204),
					DateTime.Now.ToString(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(9884)));
			}
			else
			{
				_Ctrl.ShowText = NewDataPicker.DateTime.ToString(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286));
			}

			if (EditText1.Text != _Ctrl.ShowText)
			{
				EditText1.Text = _Ctrl.ShowText;
			}
		}

		/// <summary>
		/// 取时间选择器的时间
		/// </summary>
		private void TimeText_FromPicker(FentaRix.Struct_Class.CtrlMessage _Ctrl, EditText EditText1, TimePicker NewTimePicker)
		{
			// CurrentHour and CurrentMinute are converted to int only for the comparison. The
			// padded text still uses their own ToString output.
			_Ctrl.ShowText = (Convert.ToInt32(NewTimePicker.CurrentHour) < 10 ? eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830) + NewTimePicker.CurrentHour.ToString() : NewTimePicker.CurrentHour.ToString())
				+ eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3574)
				+ (Convert.ToInt32(NewTimePicker.CurrentMinute) < 10 ? eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830) + NewTimePicker.CurrentMinute.ToString() : NewTimePicker.CurrentMinute.ToString());
			if (EditText1.Text != _Ctrl.ShowText)
			{
				EditText1.Text = _Ctrl.ShowText;
			}
		}

		#endregion
	}
}
