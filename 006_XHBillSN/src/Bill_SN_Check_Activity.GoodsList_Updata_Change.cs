/*
 * Sets a new total quantity on a goods row and recalculates its formula columns, and also finds
 * the goods row that matches the current check-item controls. GoodsList_Updata_Change and
 * GoodsList_Updata_Change2 write the total into a row of D_DataTable, rerun the configured
 * formulas on a one-row copy, mirror the results into the grid adapter's source row, refresh the
 * grid on the UI thread and, when backup is enabled, rewrite the row in temporary SQLite storage.
 * Both share FormulaList, which is built from D_CtrlRows the first time it is empty and reused
 * afterwards. The two differ only in how they reach the adapter and refresh the grid.
 * FindGoodsList builds a DataTable.Select filter from the controls' current values and returns the
 * first matching row or null.
 */
using System;
using Environment = System.Environment;
using System.Runtime.CompilerServices;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using XH_Bill;
using static XH_Bill.User_ChangeClass;
using static FentaRix.Struct_Class;

namespace XH_Bill_SN
{
	public partial class Bill_SN_Check_Activity : Activity
	{
		/// <summary>
		/// 用户对总数的重新配置调用过程
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataRow GoodsList_Updata_Change(Context context, double SumNumber, double Old_Number, DataRow UpdateRow, DataRow Source_GoodsRow)
		{
			// Any exception in the body is shown through MessgeError, and the method still returns
			// UpdateRow, which may then be only partly updated.
			try
			{
				// These column checks run only in debug state; otherwise a wrong quantity column
				// fails at the assignment below and lands in the outer catch.
				if (Global_Variables.IsDebugState)
				{
					if (string.IsNullOrWhiteSpace(this.D_Qty_ColumnName))
					{
						throw new Exception("数量列 " + "D_Qty_ColumnName" + " 未指定");
					}

					if (!UpdateRow.Table.Columns.Contains(this.D_Qty_ColumnName))
					{
						throw new Exception("数量列 " + this.D_Qty_ColumnName + " 指定有误,没有存在这个列");
					}
				}

				//更改更新行的数量
				int position = this.D_DataTable.Rows.IndexOf(UpdateRow);

				// The total is written before the formulas run so that they see the new quantity.
				// Old_Number is never read.
				UpdateRow[D_Qty_ColumnName] = SumNumber;
				// The adapter index is the row's index in D_DataTable, so this relies on the
				// adapter rows being in the same order as the table rows.
				NewAdapter[position].SourceRow[this.D_Qty_ColumnName] = UpdateRow[this.D_Qty_ColumnName];

				// Clone copies only the schema. NewRow takes UpdateRow's values column by column,
				// so Compute over TableClone sees just this one row. For example, Sum(Qty*Price)
				// with Qty 3 and Price 2 gives 6.
				DataTable TableClone = this.D_DataTable.Clone();
				DataRow NewRow = TableClone.NewRow();

				for (int i = 0; i < this.D_DataTable.Columns.Count; i++)
				{
					NewRow[i] = UpdateRow[i];
				}

				// The row must be in the table, or Compute has no row to evaluate.
				TableClone.Rows.Add(NewRow);

				// FormulaList is built only while empty and keeps each entry as {CtrlID,
				// DataColumn, Formula}, in D_CtrlRows order. Rows with an empty Formula are
				// skipped.
				if (this.FormulaList.Count == 0)
				{
					//遍历功能控件 列表
					for (int i = 0; i < this.D_CtrlRows.Length; i++)
					{
						string ctrlid = this.D_CtrlRows[i]["CtrlID"].ToString();
						string datacolumn = this.D_CtrlRows[i]["DataColumn"].ToString();

						if (this.D_CtrlRows[i]["Formula"].ToString() != "")
						{
							string[] a = new string[3];

							a[0] = ctrlid;
							a[1] = datacolumn;
							a[2] = this.D_CtrlRows[i]["Formula"].ToString();

							this.FormulaList.Add(a);
						}
					}
				}

				//客户调试函数之前
				if (billCheckHandler != null)
				{
					// The copy is already taken, so a hook's edits to UpdateRow alone do not reach
					// the formulas; its edits to NewRow do. Because the rows are passed by ref, a
					// hook can replace them, and the rest of the method then uses the
					// replacements.
					billCheckHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref NewRow, ref Source_GoodsRow);
				}

				//重新计算公式 更改新行
				for (int j = 0; j < this.FormulaList.Count; j++)
				{
					string[] InfoArr = this.FormulaList[j];

					try
					{
						// An empty filter means every row of the clone, which is the single copied
						// row.
						object NV = TableClone.Compute(InfoArr[2].ToString(), "");
						// The result goes into the column named by CtrlID, not DataColumn. Because
						// NewRow is in TableClone, later formulas see this value, so a formula can
						// use an earlier formula's result.
						NewRow[InfoArr[0]] = NV;
						UpdateRow[InfoArr[0]] = NV;
						NewAdapter[position].SourceRow[InfoArr[0]] = NV;
					}
					catch (Exception Ex)
					{
						// One failing formula stops the remaining ones. Results already computed
						// stay in UpdateRow and the adapter row.
						throw new Exception("计算公式处理 " + InfoArr[0] + " 列时出错" + Environment.NewLine + "数据列名" + InfoArr[1] + " 指定有误,没有存在这个列" + Environment.NewLine + " 公式" + InfoArr[2] + " 指定有误,没有存在这个列" + Environment.NewLine + "系统返回错误信息:" + Ex.Message, Ex);
					}
				}

				TableClone.Dispose();

				//客户调试函数之后
				if (billCheckHandler != null)
				{
					// This hook sees the row after all formulas have been applied.
					billCheckHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow, ref Source_GoodsRow);
				}


				//执行更新GridAdapter 的状态
				((Activity)context).RunOnUiThread(() =>
				{
					// RunOnUiThread queues the refresh when called off the UI thread and runs it
					// at once when already on it; the lambda captures position.
					NewAdapter.UpdataGridViewAdapter(position, 1, 1);
				});

				try
				{
					// Delete-then-save, keyed by the value in the PDA_RowNum column, leaves one
					// stored copy per row. Backup errors are swallowed so they cannot undo or
					// abort the update.
					if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
					{
						Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(UpdateRow[Global_Variables.CommonVariable.PDA_RowNum]), "D_RowNum");
						Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, Convert.ToInt32(UpdateRow[Global_Variables.CommonVariable.PDA_RowNum]), UpdateRow, "D_RowNum");
					}
				}
				catch { }



				//执行更新GridAdapter 的状态
				if (Source_GoodsRow != null)
				{
					((Activity)context).RunOnUiThread(() =>
					{
						NewAdapter.UpdataGridViewAdapter(position, 1, 1);
					});

					try
					{
						if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
						{
							// The source goods row is stored under the D_SourceRowNum key, so it
							// is kept apart from the edited row's D_RowNum entry.
							Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(Source_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), "D_SourceRowNum");
							Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, Convert.ToInt32(Source_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), Source_GoodsRow, "D_SourceRowNum");
						}
					}
					catch { }
				}
			}
			catch (Exception Ex)
			{
				Global_Variables.FunctionSet.MessgeError(this, Ex, "", "确定总数时出错", "单据" + BillName, true);
			}

			// The same object is returned unless a hook replaced it through ref.
			return UpdateRow;
		}	

		/// <summary>
		/// 用户对总数的重新配置调用过程
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataRow GoodsList_Updata_Change2(Context context, double SumNumber, double Old_Number, DataRow UpdateRow, DataRow Source_GoodsRow)
		{
			try
			{
				if (Global_Variables.IsDebugState)
				{
					if (string.IsNullOrWhiteSpace(this.D_Qty_ColumnName))
					{
						throw new Exception("数量列 " + "D_Qty_ColumnName" + " 未指定");
					}

					if (!UpdateRow.Table.Columns.Contains(this.D_Qty_ColumnName))
					{
						throw new Exception("数量列 " + this.D_Qty_ColumnName + " 指定有误,没有存在这个列");
					}
				}

				//更改更新行的数量
				int position = this.D_DataTable.Rows.IndexOf(UpdateRow);

				// Same steps as GoodsList_Updata_Change, but the adapter is taken from GridView1
				// by a cast each time. A different adapter type throws InvalidCastException, which
				// goes to the outer catch.
				UpdateRow[D_Qty_ColumnName] = SumNumber;

				((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[position].SourceRow[this.D_Qty_ColumnName] = UpdateRow[this.D_Qty_ColumnName];

				DataTable TableClone = this.D_DataTable.Clone();
				DataRow NewRow = TableClone.NewRow();

				for (int i = 0; i < this.D_DataTable.Columns.Count; i++)
				{
					NewRow[i] = UpdateRow[i];
				}

				TableClone.Rows.Add(NewRow);

				if (this.FormulaList.Count == 0)
				{
					//遍历功能控件 列表
					for (int i = 0; i < this.D_CtrlRows.Length; i++)
					{
						string ctrlid = this.D_CtrlRows[i]["CtrlID"].ToString();
						string datacolumn = this.D_CtrlRows[i]["DataColumn"].ToString();

						if (this.D_CtrlRows[i]["Formula"].ToString() != "")
						{
							string[] a = new string[3];

							a[0] = ctrlid;
							a[1] = datacolumn;
							a[2] = this.D_CtrlRows[i]["Formula"].ToString();

							this.FormulaList.Add(a);
						}
					}
				}


				//客户调试函数之前
				if (billCheckHandler != null)
				{
					billCheckHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref NewRow, ref Source_GoodsRow);
				}


				//重新计算公式 更改新行
				for (int j = 0; j < this.FormulaList.Count; j++)
				{
					string[] InfoArr = this.FormulaList[j];

					try
					{
						object NV = TableClone.Compute(InfoArr[2].ToString(), "");
						NewRow[InfoArr[0]] = NV;
						UpdateRow[InfoArr[0]] = NV;

						((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[position].SourceRow[InfoArr[0]] = NV;
					}
					catch (Exception Ex)
					{
						throw new Exception("计算公式处理 " + InfoArr[0] + " 列时出错" + Environment.NewLine + "数据列名" + InfoArr[1] + " 指定有误,没有存在这个列" + Environment.NewLine + " 公式" + InfoArr[2] + " 指定有误,没有存在这个列" + Environment.NewLine + "系统返回错误信息:" + Ex.Message, Ex);
					}
				}

				TableClone.Dispose();


				//客户调试函数之后
				if (billCheckHandler != null)
				{
					billCheckHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow, ref Source_GoodsRow);
				}


				//执行更新GridAdapter 的状态
				((Activity)context).RunOnUiThread(() =>
				{
					// Here the list view refreshes through CheckedDataRow instead of
					// UpdataGridViewAdapter.
					GridView1.DataGrid_ListView.CheckedDataRow(position);
				});

				try
				{
					if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
					{
						Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(UpdateRow[Global_Variables.CommonVariable.PDA_RowNum]), "D_RowNum");
						Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, Convert.ToInt32(UpdateRow[Global_Variables.CommonVariable.PDA_RowNum]), UpdateRow, "D_RowNum");
					}
				}
				catch { }



				// With a source goods row, the refresh is repeated and that row is backed up under
				// D_SourceRowNum.
				if (Source_GoodsRow != null)
				{
					((Activity)context).RunOnUiThread(() =>
					{
						GridView1.DataGrid_ListView.CheckedDataRow(position);
					});

					try
					{
						if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
						{
							Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(Source_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), "D_SourceRowNum");
							Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, Convert.ToInt32(Source_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), Source_GoodsRow, "D_SourceRowNum");
						}
					}
					catch { }
				}
			}
			catch (Exception Ex)
			{
				Global_Variables.FunctionSet.MessgeError(this, Ex, "", "确定总数时出错", "单据" + BillName, true);
			}

			return UpdateRow;
		}

		/// <summary>
		/// Only controls whose BillCheckItem is true add a clause, and clauses are joined with
		/// "and". The filter is built as expression text, not parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual DataRow FindGoodsList()
		{
			try
			{
				string filter = "";

				//把所有控件找出来 放到控件消息类中
				for (int i = 0; i < this.D_CtrlList.Count; i++)
				{
					CtrlMessage clm = this.D_CtrlList[i] as CtrlMessage;

					if (Convert.ToBoolean(clm.Ctrl_DataRow["BillCheckItem"]))
					{
						string ctrlid = clm.Ctrl_DataRow["DataColumn"].ToString();
						string ctrlvalue = clm.ShowText.Trim();

						// Combo boxes are matched by their ReturnID rather than the text they
						// show.
						if (clm.CtrlType.ToUpper() == "ComboBox".ToUpper() || clm.CtrlType.ToUpper() == "下拉框".ToUpper())
						{
							ctrlvalue = clm.ReturnID.Trim();
						}

						// For multi-select types, an empty value only requires the column to be
						// non-null. A non-empty value is inserted unquoted, giving for example
						// Color=3.
						if ((clm.DataType.ToUpper() == "多选下拉框".ToUpper() || clm.DataType.ToUpper() == "多选文本框".ToUpper()))
						{
							if (ctrlvalue == null || ctrlvalue.Trim() == "")
							{
								bool NumericFlag = false;

								if (ctrlid != "" && Global_Variables.FunctionSet.IsNumberic(ctrlid))
								{
									NumericFlag = true;
								}

								if (NumericFlag)
								{
									if (filter == "")
									{
										filter = "len(rtrim(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ")) = " + ctrlid + " and isnull(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ")=False";
									}
									else
									{
										filter = filter + " and len(rtrim(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ")) = " + ctrlid + " and isnull(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ")=False";
									}
								}
								else
								{
									if (filter == "")
									{
										filter = "isnull(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ")=False";
									}
									else
									{
										filter = filter + " and isnull(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ")=False";
									}
								}
							}
							else
							{
								if (filter == "")
								{
									filter = "" + clm.Ctrl_DataRow["DataColumn"].ToString() + "=" + ctrlvalue + "";
								}
								else
								{
									filter = filter + " and " + clm.Ctrl_DataRow["DataColumn"].ToString() + "=" + ctrlvalue + "";
								}
							}
						}
						else if (clm.DataType.ToUpper() == "Int32".ToUpper() && this.D_DataTable.Columns[clm.Ctrl_DataRow["DataColumn"].ToString()].DataType.ToString() == "System.String")
						{
							// An Int32 control over a string column compares with isnull(col,0).
							// For example, value 42 gives isnull(Size,0)=42, while an empty value
							// only requires non-null.
							if (filter == "")
							{
								if (ctrlvalue == null || ctrlvalue.Trim() == "")
								{
									filter = "isnull(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ")=False";
								}
								else
								{
									filter = "isnull(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ",0)=" + ctrlvalue + "";
								}
							}
							else
							{
								if (ctrlvalue == null || ctrlvalue.Trim() == "")
								{
									filter = filter + " and isnull(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ")=False";
								}
								else
								{
									filter = filter + " and isnull(" + clm.Ctrl_DataRow["DataColumn"].ToString() + ",0)=" + ctrlvalue + "";
								}
							}
						}
						else
						{
							if (filter == "")
							{
								// Other types compare the trimmed column text with the quoted
								// value, with single quotes doubled, so ab'c becomes 'ab''c'.
								filter = "ltrim(rtrim(" + clm.Ctrl_DataRow["DataColumn"].ToString() + "))='" + ctrlvalue.Replace("'", "''") + "'";
							}
							else
							{
								filter = filter + " and ltrim(rtrim(" + clm.Ctrl_DataRow["DataColumn"].ToString() + "))='" + ctrlvalue.Replace("'", "''") + "'";
							}
						}
					}
				}


				// The filter is passed by ref, so this call may rewrite it using the barcode
				// checkbox state and the goods-number control.
				XH_Bill.User_ChangeClass.Bill_FindGoodsList_Filter(null, this.BillName, ref filter, true,
					this.Source_BillName, false, Check_Barcode.Checked, Ctrl_D_GoodsNumber);

				// An empty filter means there are no criteria, and null is returned instead of
				// matching every row.
				if (filter != "")
				{
					DataRow[] Rows = this.D_DataTable.Select(filter);

					if (Rows.Length != 0)
					{
						// With several matches, only the first in table order is returned.
						return Rows[0];
					}
				}

				return null;
			}
			catch (Exception Ex)
			{
				// A malformed filter or any other error is reported, and null is returned just as
				// for no match.
				Global_Variables.FunctionSet.MessgeError(this, Ex, "", "在数据集里寻找指定商品行过程出错", "单据 " + this.BillName, true);
				return null;
			}
		}
	}
}
