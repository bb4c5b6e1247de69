using Android.App;
using Android.Widget;
using Android.Database;
using Android.OS;
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FentaRix;
using static FentaRix.Struct_Class;
using Android.Content;

namespace XH_Bill_SN
{
	/// <summary>
	/// 序列号模式 单据界面
	/// </summary>
#if REPEATED_MEMBER // the [Activity] attribute is kept on the class's main file
	[Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
	public partial class Bill_SN_Activity : Activity
	{
#if REPEATED_MEMBER // declared again in Bill_SN_Activity.cs / .Fields.cs (kept there)
		/// <summary>
		/// 单据接口
		/// </summary>
		IBill_SN_Activity billHandler;

		/// <summary>
		/// 表格
		/// </summary>
		protected DataGridView_MultiLine GridView1;

		/// <summary>
		/// 单据控制行
		/// </summary>
		protected DataRow[] D_CtrlRows = null;

		#region ====控件变量声明区=====

		/// <summary>
		/// 当前 单价控件
		/// </summary>
		protected CtrlMessage Ctrl_D_Price = null;

		/// <summary>
		/// 当前 商品数量控件
		/// </summary>
		protected CtrlMessage Ctrl_D_GoodsNumber = null;

		/// <summary>
		/// 当前 折扣控件
		/// </summary>
		protected CtrlMessage Ctrl_D_Discount = null;

		/// <summary>
		/// 当前 税率控件
		/// </summary>
		protected CtrlMessage Ctrl_D_Tax = null;

		#endregion

		#region  ====商品列表变量声明区====

		/// <summary>
		/// 新的商品列表适配器
		/// </summary>
		protected GridViewAdapter NewAdapter;

		/// <summary>
		/// 数据集ListView
		/// </summary>
		protected ListView Goods_ListView;

		/// <summary>
		/// 默认序列号单价为进货单价
		/// </summary>
		bool DeleteButtonsHidden = false;

		#endregion

		/// <summary>
		/// 单据名
		/// </summary>
		protected string BillName;

		/// <summary>
		/// 商品集 数量列名称
		/// </summary>
		protected string D_Qty_ColumnName;

		/// <summary>
		/// 商品集 单价列名称
		/// </summary>
		protected string D_Price_ColumnName;

		/// <summary>
		/// 当前商品集
		/// </summary>
		protected DataTable D_DataTable;

		/// <summary>
		/// 计算公式
		/// </summary>
		public List<string[]> FormulaList;

#endif
		/// <summary>
		/// 更新商品列表中已有的商品行
		/// </summary>
		/// <param name="context"></param>
		/// <param name="UpdateRow"></param>
		/// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DataRow GoodsList_Updata(Context context, DataRow UpdateRow)
		{
			try
			{
				// These checks run only in debug state. Outside it, a missing control or column
				// surfaces as a general error in the outer catch.
				if (Global_Variables.IsDebugState && Ctrl_D_GoodsNumber == null)
				{
					throw new Exception("控件对象：不存在数量控件！");
				}
				string Show_D_GoodsNumber = Ctrl_D_GoodsNumber.ShowText;
				if (string.IsNullOrWhiteSpace(Show_D_GoodsNumber))
				{
					// An empty quantity field counts as one unit, so each scan adds one.
					Show_D_GoodsNumber = "1";
				}
				if (Global_Variables.IsDebugState)
				{
					if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
					{
						throw new Exception("控件对象：数量控件名称为空！");
					}
					if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
					{
						throw new Exception("控件对象：商品列表的主表格，表没有数量控件名称(" + D_Qty_ColumnName + ")的列！");
					}
				}
				// Adds the entered count to the row's existing quantity rather than replacing it.
				// For example, a row holding 2 with "3" entered becomes 5. A blank entry adds 1.
				UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]) + Convert.ToDouble(Show_D_GoodsNumber);//数量

				// The adapter item is located by the row's index in D_DataTable, so adapter order
				// is expected to match table row order.
				int NewIndex = D_DataTable.Rows.IndexOf(UpdateRow);
				NewAdapter[NewIndex].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];//直接在原来的数据修改，ListView会自动刷新更换后的数据
				// Price, discount and tax are overwritten from the controls unless this bill's
				// login setting "Default_SerialNumberprice_IsStockPrice" is "1". When that setting
				// is "1", they are overwritten only if DeleteButtonsHidden is true; otherwise the
				// row keeps its current values.
				if (Global_Variables.FunctionSet.ReadLoginSetValue(this, this.BillName + "Default_SerialNumberprice_IsStockPrice", "").ToString() != "1" || DeleteButtonsHidden == true)
				{
					// Each of price, discount and tax has its own try. A blank or non-numeric
					// control text leaves that one column unchanged without blocking the others.
					try
					{
						if (!this.D_Price_ColumnName.Equals(""))                                                        //单价列面名称
						{
							if (Global_Variables.IsDebugState && !UpdateRow.Table.Columns.Contains(this.D_Price_ColumnName))
							{
								throw new Exception("控件对象：商品列表的主表格，表没有单价控件名称(" + this.D_Price_ColumnName + ")的列！");
							}
							UpdateRow[this.D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);//单价
							NewAdapter[NewIndex].SourceRow[this.D_Price_ColumnName] = UpdateRow[this.D_Price_ColumnName];    //单价
						}
					}
					catch
					{
					}
					try
					{
						if (this.Ctrl_D_Discount != null)
						{
							string field1 = this.Ctrl_D_Discount.Ctrl_DataRow["Field1"].ToString();
							UpdateRow[field1] = Convert.ToDouble(this.Ctrl_D_Discount.ShowText);//折扣
							NewAdapter[NewIndex].SourceRow[field1] = UpdateRow[field1];          //折扣

						}
					}
					catch
					{
					}
					try
					{
						if (this.Ctrl_D_Tax != null)
						{
							string field1 = this.Ctrl_D_Tax.Ctrl_DataRow["Field1"].ToString();
							UpdateRow[field1] = Convert.ToDouble(this.Ctrl_D_Tax.ShowText);//税率
							NewAdapter[NewIndex].SourceRow[field1] = UpdateRow[field1];          //税率
						}
					}
					catch
					{
					}
				}
				#region==公式区==

				// Formulas are evaluated against a one-row clone of the goods table. This makes
				// DataTable.Compute, including aggregates such as Sum, see only this line's values
				// instead of the whole bill.
				DataTable dataTable = this.D_DataTable.Clone();
				DataRow drNew = dataTable.NewRow();
				for (int i = 0; i < this.D_DataTable.Columns.Count; i++)
				{
					drNew[i] = UpdateRow[i];
				}
				dataTable.Rows.Add(drNew);
				// The formula list is built from the control rows on first use and cached in
				// FormulaList. Only control rows with a non-empty C_Formula are added. If none
				// have one, the list stays empty and this scan repeats on every call.
				if (this.FormulaList.Count == 0)
				{
					for (int i = 0; i < this.D_CtrlRows.Length; i++)
					{
						string ColumnName = D_CtrlRows[i]["Field1"].ToString();
						string ColumnText = D_CtrlRows[i]["TITLE"].ToString();
						if (D_CtrlRows[i]["C_Formula"].ToString() != "")
						{
							this.FormulaList.Add(new string[] { ColumnName, ColumnText, this.D_CtrlRows[i]["C_Formula"].ToString() });
						}
					}
				}
				if (billHandler != null)
				{
					// The hook may change both the live row and the copy. Formulas read only from
					// drNew, so changes made to UpdateRow alone are not seen by the calculation.
					billHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref drNew);
				}
				// Formulas run in list order. Each result is written into drNew before the next
				// Compute, so a later formula can use an earlier formula's result, but not the
				// reverse.
				for (int i = 0; i < this.FormulaList.Count; i++)
				{
					string[] item = this.FormulaList[i];
					try
					{
						object obj2 = dataTable.Compute(item[2].ToString(), "");
						drNew[item[0]] = obj2;
						UpdateRow[item[0]] = obj2;//更换行的数据（这是浅拷贝 原数据已更改）
						NewAdapter[NewIndex].SourceRow[item[0]] = obj2;
					}
					catch (Exception exception)
					{
						// A failing formula aborts the loop with its column, title and text in the
						// message. The outer catch reports it and returns null. Columns already
						// written by earlier formulas and the quantity change stay on the row.
						throw new Exception("控件对象：表公式（" + item[0] + "）计算错误！" + Environment.NewLine + "列名：" + item[1] + "！" + Environment.NewLine + "公式：" + item[2] + "！" + Environment.NewLine + "信息：" + exception.Message, exception);
					}
				}
				// The clone is only scratch space for Compute and is not needed after the loop.
				dataTable.Dispose();
				//控制中心接口_自定义公式
				if (billHandler != null)
				{
					// Runs after all formulas, so custom logic here can override any formula
					// result.
					billHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow);
				}
				#endregion

				((Activity)context).RunOnUiThread(() =>
				{
					NewAdapter[NewIndex].SourceRow = UpdateRow;
					NewAdapter.NotifyDataSetChanged();//通知主线程刷新 适配器
					#region 设置列表跳转定位
					try
					{
						// The position is looked up again inside the queued action. This
						// highlights the row's position at the time the action runs.
						int PositionSelect = D_DataTable.Rows.IndexOf(UpdateRow);
						Goods_ListView.SetSelection(PositionSelect);//移动光标到指定行
						// Only one row stays highlighted: the previous highlight is cleared first.
						NewAdapter.Highlight_List.Clear();
						NewAdapter.Highlight_List.Add(PositionSelect);
						NewAdapter.NotifyDataSetInvalidated();//加载突出行样式
					}
					catch
					{ }
					#endregion

				});
				// Returns the same row instance that was passed in, now modified. Null means the
				// error was already shown to the user.
				return UpdateRow;
			}
			catch (Exception ex)
			{
				Global_Variables.FunctionSet.MessgeError(this, ex, "", "商品列表_更新", this.BillName ?? "", true);
				return null;
			}
		}

		/// <summary>
		/// 更新商品列表中已有的商品行（表格）
		/// </summary>
		/// <param name="context"></param>
		/// <param name="UpdateRow"></param>
		/// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DataRow GoodsList_Updata2(Context context, DataRow UpdateRow)
		{
			try
			{
				if (Global_Variables.IsDebugState && Ctrl_D_GoodsNumber == null)
				{
					throw new Exception("控件对象：不存在数量控件！");
				}
				string Show_D_GoodsNumber = Ctrl_D_GoodsNumber.ShowText;
				if (string.IsNullOrWhiteSpace(Show_D_GoodsNumber))
				{
					Show_D_GoodsNumber = "1";
				}
				if (Global_Variables.IsDebugState)
				{
					if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
					{
						throw new Exception("控件对象：数量控件名称为空！");
					}
					if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
					{
						throw new Exception("控件对象：商品列表的主表格，表没有数量控件名称(" + D_Qty_ColumnName + ")的列！");
					}
				}
				UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]) + Convert.ToDouble(Show_D_GoodsNumber);//数量

				int NewIndex = D_DataTable.Rows.IndexOf(UpdateRow);
				(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[NewIndex].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];//直接在原来的数据修改，ListView会自动刷新更换后的数据
				// Same rule as the list version: controls overwrite price, discount and tax unless
				// the stock-price setting is "1" and DeleteButtonsHidden is false.
				if (Global_Variables.FunctionSet.ReadLoginSetValue(this, this.BillName + "Default_SerialNumberprice_IsStockPrice", "").ToString() != "1" || DeleteButtonsHidden == true)
				{
					try
					{
						if (!this.D_Price_ColumnName.Equals(""))                                                        //单价列面名称
						{
							if (Global_Variables.IsDebugState && !UpdateRow.Table.Columns.Contains(this.D_Price_ColumnName))
							{
								throw new Exception("控件对象：商品列表的主表格，表没有单价控件名称(" + this.D_Price_ColumnName + ")的列！");
							}
							UpdateRow[this.D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);//单价
							(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[NewIndex].SourceRow[this.D_Price_ColumnName] = UpdateRow[this.D_Price_ColumnName];    //单价
						}
					}
					catch
					{
					}
					try
					{
						if (this.Ctrl_D_Discount != null)
						{
							string field1 = this.Ctrl_D_Discount.Ctrl_DataRow["Field1"].ToString();
							UpdateRow[field1] = Convert.ToDouble(this.Ctrl_D_Discount.ShowText);//折扣
							(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[NewIndex].SourceRow[field1] = UpdateRow[field1];          //折扣

						}
					}
					catch
					{
					}
					try
					{
						if (this.Ctrl_D_Tax != null)
						{
							string field1 = this.Ctrl_D_Tax.Ctrl_DataRow["Field1"].ToString();
							UpdateRow[field1] = Convert.ToDouble(this.Ctrl_D_Tax.ShowText);//税率
							(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[NewIndex].SourceRow[field1] = UpdateRow[field1];          //税率
						}
					}
					catch
					{
					}
				}
				#region==公式区==

				// Same one-row clone as the list version, so Compute sees this line only.
				DataTable dataTable = this.D_DataTable.Clone();
				DataRow drNew = dataTable.NewRow();
				for (int i = 0; i < this.D_DataTable.Columns.Count; i++)
				{
					drNew[i] = UpdateRow[i];
				}
				dataTable.Rows.Add(drNew);
				if (this.FormulaList.Count == 0)
				{
					for (int i = 0; i < this.D_CtrlRows.Length; i++)
					{
						string ColumnName = D_CtrlRows[i]["Field1"].ToString();
						string ColumnText = D_CtrlRows[i]["TITLE"].ToString();
						if (D_CtrlRows[i]["C_Formula"].ToString() != "")
						{
							this.FormulaList.Add(new string[] { ColumnName, ColumnText, this.D_CtrlRows[i]["C_Formula"].ToString() });
						}
					}
				}
				if (billHandler != null)
				{
					billHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref drNew);
				}
				// Order matters here too, because later formulas read earlier results from drNew.
				for (int i = 0; i < this.FormulaList.Count; i++)
				{
					string[] item = this.FormulaList[i];
					try
					{
						object obj2 = dataTable.Compute(item[2].ToString(), "");
						drNew[item[0]] = obj2;
						UpdateRow[item[0]] = obj2;//更换行的数据（这是浅拷贝 原数据已更改）
						(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[NewIndex].SourceRow[item[0]] = obj2;
					}
					catch (Exception exception)
					{
						throw new Exception("控件对象：表公式（" + item[0] + "）计算错误！" + Environment.NewLine + "列名：" + item[1] + "！" + Environment.NewLine + "公式：" + item[2] + "！" + Environment.NewLine + "信息：" + exception.Message, exception);
					}
				}
				dataTable.Dispose();
				//控制中心接口_自定义公式
				if (billHandler != null)
				{
					billHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow);
				}
				#endregion

				((Activity)context).RunOnUiThread(() =>
				{
					(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[NewIndex].SourceRow = UpdateRow;
					(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();//通知主线程刷新 适配器
					#region 设置列表跳转定位
					try
					{
						// The index is recomputed when the queued action runs, then applied to
						// both the grid and its adapter.
						int PositionSelect = D_DataTable.Rows.IndexOf(UpdateRow);
						GridView1.DataGrid_ListView.SetSelection(PositionSelect);//移动光标到指定行
						// The grid and its adapter each keep their own highlight list, and both
						// are set to the same single position.
						GridView1.Highlight_List.Clear();
						GridView1.Highlight_List.Add(PositionSelect);
						(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).Highlight_List.Clear();
						(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).Highlight_List.Add(PositionSelect);
						(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetInvalidated();//加载突出行样式
					}
					catch
					{ }
					#endregion
				});
				return UpdateRow;
			}
			catch (Exception ex)
			{
				Global_Variables.FunctionSet.MessgeError(this, ex, "", "商品列表_更新", this.BillName ?? "", true);
				return null;
			}
		}

		/// <summary>
		/// 商品列表_按序列号更改数据
		/// </summary>
		/// <param name="context"></param>
		/// <param name="UpdateRow"></param>
		/// <param name="SNNumber"></param>
		/// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DataRow GoodsList_Updata_Change(Context context, ref DataRow UpdateRow, double SNNumber)//将数据行对象 通过引用传递进来
		{
			try
			{
				if (Global_Variables.IsDebugState)
				{
					if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
					{
						throw new Exception("控件对象：数量控件名称为空！");
					}
					if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
					{
						throw new Exception("控件对象：商品列表的主表格，表没有数量控件名称(" + D_Qty_ColumnName + ")的列！");
					}
				}

				int NewIndex = D_DataTable.Rows.IndexOf(UpdateRow);
				
				#region==公式区==

				DataTable dataTable = this.D_DataTable.Clone();
				// The formula list is filled before the quantity is written, but drNew is copied
				// only after, so formulas see the new quantity.
				if (this.FormulaList.Count == 0)
				{
                    for (int j = 0; j < this.D_CtrlRows.Length; j++)
                    {
                        string ColumnName = D_CtrlRows[j]["Field1"].ToString();
                        string ColumnText = D_CtrlRows[j]["TITLE"].ToString();
                        if (D_CtrlRows[j]["C_Formula"].ToString() != "")
                        {
                            this.FormulaList.Add(new string[] { ColumnName, ColumnText, this.D_CtrlRows[j]["C_Formula"].ToString() });
                        }
                    }
                }
                // Here the quantity is set to the serial-number count outright instead of being
                // added to. Price, discount and tax are not touched.
                UpdateRow[D_Qty_ColumnName] = SNNumber;//数量
				NewAdapter[NewIndex].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];//直接在原来的数据修改，ListView会自动刷新更换后的数据

				DataRow drNew = dataTable.NewRow();
				for (int i = 0; i < this.D_DataTable.Columns.Count; i++)
				{
					drNew[i] = UpdateRow[i];
				}
				dataTable.Rows.Add(drNew);

				if (billHandler != null)
				{
					billHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref drNew);
				}
				// BeginEdit and EndEdit group the formula writes into one edit on the row.
				UpdateRow.BeginEdit();

				for (int i = 0; i < this.FormulaList.Count; i++)
				{
					string[] item = this.FormulaList[i];
					try
					{
						object obj2 = dataTable.Compute(item[2].ToString(), "");
						drNew[item[0]] = obj2;
						UpdateRow[item[0]] = obj2;//更换行的数据（这是浅拷贝 原数据已更改）
						NewAdapter[NewIndex].SourceRow[item[0]] = obj2;
					}
					catch (Exception exception)
					{
						throw new Exception("控件对象：表公式（" + item[0] + "）计算错误！" + Environment.NewLine + "列名：" + item[1] + "！" + Environment.NewLine + "公式：" + item[2] + "！" + Environment.NewLine + "信息：" + exception.Message, exception);
					}
				}
				dataTable.Dispose();
				UpdateRow.EndEdit();//完成编辑
				if (billHandler != null)
				{
					billHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow);
				}
				#endregion

				// Unlike GoodsList_Updata, the refresh here runs directly on the calling thread.
				// The caller is expected to be on the UI thread, since it touches the ListView.
				NewAdapter[NewIndex].SourceRow = UpdateRow;
				NewAdapter.NotifyDataSetChanged();//通知适配器刷新

				#region 设置列表跳转定位
				try
				{
					int PositionSelect = D_DataTable.Rows.IndexOf(UpdateRow);
					Goods_ListView.SetSelection(PositionSelect);//移动光标到指定行
					NewAdapter.Highlight_List.Clear();
					NewAdapter.Highlight_List.Add(PositionSelect);
					NewAdapter.NotifyDataSetInvalidated();//加载突出行样式
				}
				catch
				{ }
				#endregion

				return UpdateRow;
			}
			catch (Exception ex)
			{
				Global_Variables.FunctionSet.MessgeError(this, ex, "", "商品列表_更新", this.BillName ?? "", true);
				return null;
			}
		}

		/// <summary>
		/// 商品列表_按序列号更改数据2
		/// </summary>
		/// <param name="context"></param>
		/// <param name="UpdateRow"></param>
		/// <param name="SNNumber"></param>
		/// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DataRow GoodsList_Updata_Change2(Context context, ref DataRow UpdateRow, double SNNumber)//将数据行对象 通过引用传递进来
		{
			try
			{
				if (Global_Variables.IsDebugState)
				{
					if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
					{
						throw new Exception("控件对象：数量控件名称为空！");
					}
					if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
					{
						throw new Exception("控件对象：商品列表的主表格，表没有数量控件名称(" + D_Qty_ColumnName + ")的列！");
					}
				}

				int NewIndex = D_DataTable.Rows.IndexOf(UpdateRow);

				#region==公式区==

				DataTable dataTable = this.D_DataTable.Clone();
				if (this.FormulaList.Count == 0)
				{
					for (int j = 0; j < this.D_CtrlRows.Length; j++)
					{
						string ColumnName = D_CtrlRows[j]["Field1"].ToString();
						string ColumnText = D_CtrlRows[j]["TITLE"].ToString();
						if (D_CtrlRows[j]["C_Formula"].ToString() != "")
						{
							this.FormulaList.Add(new string[] { ColumnName, ColumnText, this.D_CtrlRows[j]["C_Formula"].ToString() });
						}
					}
				}
				// Sets the quantity to the serial-number count. The grid adapter item is updated
				// in place so the visible row matches.
				UpdateRow[D_Qty_ColumnName] = SNNumber;//数量
				(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[NewIndex].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];//直接在原来的数据修改，ListView会自动刷新更换后的数据

				DataRow drNew = dataTable.NewRow();
				for (int i = 0; i < this.D_DataTable.Columns.Count; i++)
				{
					drNew[i] = UpdateRow[i];
				}
				dataTable.Rows.Add(drNew);

				if (billHandler != null)
				{
					billHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref drNew);
				}
				UpdateRow.BeginEdit();

				for (int i = 0; i < this.FormulaList.Count; i++)
				{
					string[] item = this.FormulaList[i];
					try
					{
						object obj2 = dataTable.Compute(item[2].ToString(), "");
						drNew[item[0]] = obj2;
						UpdateRow[item[0]] = obj2;//更换行的数据（这是浅拷贝 原数据已更改）
						(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[NewIndex].SourceRow[item[0]] = obj2;
					}
					catch (Exception exception)
					{
						throw new Exception("控件对象：表公式（" + item[0] + "）计算错误！" + Environment.NewLine + "列名：" + item[1] + "！" + Environment.NewLine + "公式：" + item[2] + "！" + Environment.NewLine + "信息：" + exception.Message, exception);
					}
				}
				dataTable.Dispose();
				UpdateRow.EndEdit();//完成编辑
				if (billHandler != null)
				{
					billHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow);
				}
				#endregion
				// The refresh is wrapped so that a failure while redrawing the grid still returns
				// the already updated row instead of null.
				try
				{
					(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[NewIndex].SourceRow = UpdateRow;
					(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();//通知适配器刷新

					#region 设置列表跳转定位
					try
					{
						int PositionSelect = D_DataTable.Rows.IndexOf(UpdateRow);
						GridView1.DataGrid_ListView.SetSelection(PositionSelect);//移动光标到指定行
						GridView1.Highlight_List.Clear();
						GridView1.Highlight_List.Add(PositionSelect);
						(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).Highlight_List.Clear();
						(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).Highlight_List.Add(PositionSelect);
						(GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetInvalidated();//加载突出行样式
					}
					catch
					{ }
					#endregion
				}
				catch
				{ }

				return UpdateRow;
			}
			catch (Exception ex)
			{
				Global_Variables.FunctionSet.MessgeError(this, ex, "", "商品列表_更新", this.BillName ?? "", true);
				return null;
			}
		}
	}
}
