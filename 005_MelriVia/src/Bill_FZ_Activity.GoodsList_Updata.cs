/*
 * Updates a goods line in the bill's detail table, and finds an existing goods line from the
 * bill's search controls. Both update methods follow one path. They read the quantity box, and
 * optionally the price, discount and tax boxes, into the DataRow and the matching list-adapter
 * item. They then copy the row into a one-row clone of D_DataTable so the cached FormulaList
 * expressions can be evaluated with DataTable.Compute, write each result back, call the
 * billExtension hooks around that step and post a list refresh to the UI thread. They differ only
 * in which adapter receives the values and how the refresh is guarded. FindGoodsList turns each
 * control flagged for search into a DataTable.Select clause, lets an external filter hook rewrite
 * the string, and returns the first matching detail row.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Environment = System.Environment;
using System.Data;
using System.Linq;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;
using MelriVia;
using static FentaRix.Global_Variables;

namespace MelriVia
{
    /// <summary>
    ///  单据:自定义,作为单据方案的说明
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// 往单据的修改行信息
        ///  按GoodsList_Update
        /// </summary>
        /// <param name="UpdateRow">被修改的行</param>
        /// <returns>被修改行，具体是修改的表格</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata(Context context, DataRow UpdateRow, bool IsChange = false)
        {
            // Any exception below ends in the outer catch, which reports it through MessgeError
            // and returns null. Callers must treat null as a failed update. Columns already
            // written to UpdateRow before the failure keep their new values.
            try
            {
                // These null and column-name checks run only in debug state. In normal runs, a
                // missing control or column shows up later as an exception from the property
                // access or row indexer.
                if (Global_Variables.IsDebugState)
                {
                    if (Ctrl_D_GoodsNumber == null)
                    {
                        throw new Exception("添加数量时-->Ctrl_D_GoodsNumber 为 null ");
                    }
                }

                // An empty or whitespace quantity box counts as one unit on the additive path
                // below, so a plain add raises the quantity by 1.
                string NuberString = Ctrl_D_GoodsNumber.ShowText;
                //修改行的操作
                if (string.IsNullOrWhiteSpace(NuberString))
                {
                    NuberString = "1";
                }

                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
                    {
                        throw new Exception("修改数量时：明细数量列名为空");
                    }

                    if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
                    {
                        throw new Exception(" 单据绑定的表格找不到列名" + D_Qty_ColumnName + "：");
                    }
                }


                // Index is the row's position in D_DataTable and is reused as the position in
                // NewAdapter. The adapter items must therefore stay in the same order as the table
                // rows.
                int Index = D_DataTable.Rows.IndexOf(UpdateRow);

                //把改修的行更新到数据表中和显示
                if (IsChange)
                {
                    // With IsChange, the box value replaces the quantity outright. It is read
                    // directly rather than through NuberString, so an empty box fails conversion
                    // here. Example: a box value of 7 sets the quantity to 7.
                    UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText);
                }
                else
                {
                    // Otherwise the box value is added to the stored quantity. Example: stored 3
                    // with an empty box gives 3 + 1 = 4, and with 2.5 it gives 5.5.
                    UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]) + Convert.ToDouble(NuberString);
                }
                // The adapter item holds its own SourceRow, so each changed column is copied there
                // too, keeping the list display in step with the table row.
                NewAdapter[Index].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];

                // Price, discount and tax are taken from their boxes unless the login setting
                // BillName + "UserName" reads "1". IsChange overrides that setting, so an explicit
                // change always writes them.
                if (Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "UserName", "").ToString() != "1" || IsChange)
                {
                    //改单价
                    try
                    {
                        if (D_Price_ColumnName != "")
                        {
                            if (Global_Variables.IsDebugState)
                            {
                                if (!UpdateRow.Table.Columns.Contains(D_Price_ColumnName))
                                {
                                    throw new Exception(" 单据绑定的表格找不到列名" + D_Price_ColumnName + "：");
                                }
                            }
                            // Price, discount and tax each sit in their own empty catch. An
                            // unparsable price leaves the quantity already written and still lets
                            // discount and tax be applied.
                            UpdateRow[D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);
                            NewAdapter[Index].SourceRow[D_Price_ColumnName] = UpdateRow[D_Price_ColumnName];
                        }
                    }
                    catch { }

                    try
                    {
                        if (Ctrl_D_Discount != null)
                        {
                            // The target column comes from the control's CtrlTable cell, the same
                            // mapping later used to name formula target columns.
                            string ColumnName = Ctrl_D_Discount.Ctrl_DataRow["CtrlTable"].ToString();
                            UpdateRow[ColumnName] = Convert.ToDouble(Ctrl_D_Discount.ShowText);
                            NewAdapter[Index].SourceRow[ColumnName] = UpdateRow[ColumnName];
                        }
                    }
                    catch { }

                    try
                    {
                        if (Ctrl_D_Tax != null)
                        {
                            string ColumnName = Ctrl_D_Tax.Ctrl_DataRow["CtrlTable"].ToString();
                            UpdateRow[ColumnName] = Convert.ToDouble(Ctrl_D_Tax.ShowText);
                            NewAdapter[Index].SourceRow[ColumnName] = UpdateRow[ColumnName];
                        }
                    }
                    catch { }

                }

                //复制数据表结构
                DataTable dt = D_DataTable.Clone();
                // The clone has the schema but no rows. The single copied row lets Compute
                // evaluate formulas against this line alone, so an aggregate such as Sum(X) yields
                // just this row's X.
                DataRow NewRow = dt.NewRow();

                //把修改行的数据添加到一个 table 中，方便用表达式进行计算
                for (int i = 0; i < D_DataTable.Columns.Count; i++)
                {
                    // Columns are copied by position, which relies on UpdateRow having the same
                    // column layout as D_DataTable.
                    NewRow[i] = UpdateRow[i];
                }
                dt.Rows.Add(NewRow);

                //计算表达式
                if (FormulaList.Count == 0)
                {
                    //把字段的公式拿出来放到列表里
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        // FormulaList is filled only while it is empty, so it is built once from
                        // D_CtrlRows and then reused by every later call of both update methods.
                        // Each entry holds the target column, its caption and the expression.
                        // Controls with an empty CtrlFormula are left out.
                        string Colume_Name = D_CtrlRows[i]["CtrlTable"].ToString();
                        string Colume_CaptionName = D_CtrlRows[i]["CaptionTable"].ToString();
                        if (D_CtrlRows[i]["CtrlFormula"].ToString() != "")
                        {
                            //列名覆盖到那一列，公式说明，公式内容
                            FormulaList.Add(new string[] { Colume_Name, Colume_CaptionName, D_CtrlRows[i]["CtrlFormula"].ToString() });
                        }
                    } 
                }
                if(billExtension != null)
                {
                    // The before hook gets both rows by ref. It runs after the box values are
                    // written but before any formula, so values it puts into NewRow feed the
                    // formulas.
                    billExtension.GoodsList_Update_FormulaList_before(context, BillName, ref UpdateRow, ref NewRow);
                }

                // Formulas run in list order, and each result is written into NewRow before the
                // next one runs, so a later formula sees earlier results. Example: if Amount
                // precedes Tax and Tax uses Amount, Tax is computed from the fresh Amount.
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    string[] Formula = FormulaList[i];

                    //计算表达式
                    //按公式算出结果，然后放到指定列上去
                    try
                    {
                        // The empty second argument means no filter, so Compute covers the one row
                        // in dt.
                        object o3 = dt.Compute(Formula[2].ToString(), "");

                        // The result goes to the scratch row, the bill row and the adapter item. A
                        // failure is rethrown with the target column, caption and formula text,
                        // then reported by the outer catch; formula results written before it stay
                        // in place.
                        NewRow[Formula[0]] = o3;
                        UpdateRow[Formula[0]] = o3;
                        NewAdapter[Index].SourceRow[Formula[0]] = o3;
                    }
                    catch (Exception ex) { throw new Exception("公式计算错误" + Formula[0] + "-->" + Environment.NewLine + "列名：" + Formula[1] + "：" + Environment.NewLine + " 公式：" + Formula[2] + "：" + Environment.NewLine + "提示:" + ex.Message, ex); }
                }
                // dt is only a scratch table. The after hook sees UpdateRow with every formula
                // result already applied.
                dt.Dispose();
                if (billExtension != null)
                {
                    billExtension.GoodsList_Update_FormulaList_after(context, BillName, ref UpdateRow);
                }
                ((Activity)context).RunOnUiThread(delegate
                {
                    // This runs on the UI thread through the context, which must be an Activity
                    // for the cast just above to succeed.
                    NewAdapter.Update();
                });
                // Returns the same row object that was passed in, now carrying the new quantity,
                // box values and formula results.
                return UpdateRow;
            }
            catch (Exception Err) { Global_Variables.FunctionSet.MessgeError(this, Err, "", "", BillName + "", true); return null; }
        }
        /// <summary>
        /// Same steps as GoodsList_Updata, with two differences. Values are mirrored into the
        /// adapter currently attached to GridView1's list view, cast to
        /// DataGridView_MultiLine_ItemAdapter at each access, instead of NewAdapter. The final
        /// refresh also swallows its own errors.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata2(Context context, DataRow UpdateRow, bool IsChange = false)
        {
            try
            {
                if (Global_Variables.IsDebugState)
                {
                    if (Ctrl_D_GoodsNumber == null)
                    {
                        throw new Exception("添加数量时-->Ctrl_D_GoodsNumber 为 null ");
                    }
                }

                string NuberString = Ctrl_D_GoodsNumber.ShowText;
                //修改行的操作
                if (string.IsNullOrWhiteSpace(NuberString))
                {
                    NuberString = "1";
                }

                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
                    {
                        throw new Exception("修改数量时：明细数量列名为空");
                    }

                    if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
                    {
                        throw new Exception(" 单据绑定的表格找不到列名" + D_Qty_ColumnName + "：");
                    }
                }


                // As in GoodsList_Updata, Index must also be the position of this row in the
                // grid's adapter.
                int Index = D_DataTable.Rows.IndexOf(UpdateRow);

                //把改修的行更新到数据表中和显示
                if (IsChange)
                {
                    // An explicit change reads the box directly, so an empty box fails conversion
                    // and the method reports it and returns null.
                    UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText);
                }
                else
                {
                    UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]) + Convert.ToDouble(NuberString);
                }
                ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[Index].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];

                if (Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "UserName", "").ToString() != "1" || IsChange)
                {
                    //改单价
                    try
                    {
                        if (D_Price_ColumnName != "")
                        {
                            if (Global_Variables.IsDebugState)
                            {
                                if (!UpdateRow.Table.Columns.Contains(D_Price_ColumnName))
                                {
                                    throw new Exception(" 单据绑定的表格找不到列名" + D_Price_ColumnName + "：");
                                }
                            }
                            UpdateRow[D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);
                            ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[Index].SourceRow[D_Price_ColumnName] = UpdateRow[D_Price_ColumnName];
                        }
                    }
                    catch { }

                    try
                    {
                        if (Ctrl_D_Discount != null)
                        {
                            string ColumnName = Ctrl_D_Discount.Ctrl_DataRow["CtrlTable"].ToString();
                            UpdateRow[ColumnName] = Convert.ToDouble(Ctrl_D_Discount.ShowText);
                            ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[Index].SourceRow[ColumnName] = UpdateRow[ColumnName];
                        }
                    }
                    catch { }

                    try
                    {
                        if (Ctrl_D_Tax != null)
                        {
                            string ColumnName = Ctrl_D_Tax.Ctrl_DataRow["CtrlTable"].ToString();
                            UpdateRow[ColumnName] = Convert.ToDouble(Ctrl_D_Tax.ShowText);
                            ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[Index].SourceRow[ColumnName] = UpdateRow[ColumnName];
                        }
                    }
                    catch { }

                }

                //复制数据表结构
                DataTable dt = D_DataTable.Clone();
                DataRow NewRow = dt.NewRow();

                //把修改行的数据添加到一个 table 中，方便用表达式进行计算
                for (int i = 0; i < D_DataTable.Columns.Count; i++)
                {
                    NewRow[i] = UpdateRow[i];
                }
                dt.Rows.Add(NewRow);

                //计算表达式
                if (FormulaList.Count == 0)
                {
                    //把字段的公式拿出来放到列表里
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        // Formulas come from the shared FormulaList, so whichever update method
                        // runs first builds the list for both.
                        string Colume_Name = D_CtrlRows[i]["CtrlTable"].ToString();
                        string Colume_CaptionName = D_CtrlRows[i]["CaptionTable"].ToString();
                        if (D_CtrlRows[i]["CtrlFormula"].ToString() != "")
                        {
                            //列名覆盖到那一列，公式说明，公式内容
                            FormulaList.Add(new string[] { Colume_Name, Colume_CaptionName, D_CtrlRows[i]["CtrlFormula"].ToString() });
                        }
                    } 
                }
                if (billExtension != null)
                {
                    billExtension.GoodsList_Update_FormulaList_before(context, BillName, ref UpdateRow, ref NewRow);
                }
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    string[] Formula = FormulaList[i];

                    //计算表达式
                    //按公式算出结果，然后放到指定列上去
                    try
                    {
                        object o3 = dt.Compute(Formula[2].ToString(), "");

                        NewRow[Formula[0]] = o3;
                        UpdateRow[Formula[0]] = o3;
                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[Index].SourceRow[Formula[0]] = o3;
                    }
                    catch (Exception ex) { throw new Exception("公式计算错误" + Formula[0] + "-->" + Environment.NewLine + "列名：" + Formula[1] + "：" + Environment.NewLine + " 公式：" + Formula[2] + "：" + Environment.NewLine + "提示:" + ex.Message, ex); }
                }
                dt.Dispose();
                if (billExtension != null)
                {
                    billExtension.GoodsList_Update_FormulaList_after(context, BillName, ref UpdateRow);
                }
                ((Activity)context).RunOnUiThread(delegate
                {
                    try
                    {
                        // Errors from the list refresh are swallowed here because this delegate
                        // runs on the UI thread, outside the reach of the method's outer try.
                        GridView1.DataGrid_ListView.Update();
                    }
                    catch (Exception) { }
                });
                return UpdateRow;
            }
            catch (Exception Err) { Global_Variables.FunctionSet.MessgeError(this, Err, "", "", BillName + "", true); return null; }
        }


        /// <summary>
        /// ，会找到存在的对应的商品--但首先查询条件会有个 search_goods_value的字段要
        /// 通过读取单据方案里的列名，通过字段和单据方案里的列名对应寻找相应的值，然后组合为查询语句
        /// 通过这个查询语句到数据表中查询
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected DataRow FindGoodsList()
        {
            // Builds one Select filter from every control whose "绑定查询" cell is true and joins the
            // clauses with And, so a row must satisfy all bound controls. That cell must hold a
            // boolean-convertible value; otherwise Convert.ToBoolean throws and the method reports
            // the error and returns null.
            try
            {
                //find 方法
                //通过查找表格中的相同值来获得想要的表格，
                //通过自定义的查询语句到单据方案里找到方案名和单据数据表的列名的对应
                //         查询名="Goods_Search" , 单号列名="Goods_Number" ,  条码列名="Goods_BarCode" ,  商品名称列名="Goods_Name"  ,规格列名="Goods_GoodsType" 


                string FindString = "";
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    CtrlMessage Struct_List = D_CtrlList[i];
                    if (Convert.ToBoolean(Struct_List.Ctrl_DataRow["绑定查询"]))
                    {
                        // V is the control's DataDefaultValue and is used only when a numeric
                        // control is left empty.
                        string V = Struct_List.Ctrl_DataRow["DataDefaultValue"].ToString();
                        string ShowText = Struct_List.ShowText;
                        //条码控件获取方式不一样
                        if (Struct_List.CtrlType.ToUpper() == UserCtrl_AutoCompleteTextView.AutoCompleteTextView_NameStatic.ToUpper() || Struct_List.CtrlType.ToUpper() == UserCtrl_Button.UserCtrl_ButtonToMsg_NameStatic.ToUpper())
                        {
                            // For AutoCompleteTextView and ButtonToMsg controls, the search uses
                            // the selected ReturnID instead of the displayed text.
                            ShowText = Struct_List.ReturnID;
                        }

                        //数值型
                        if (Struct_List.DataType.ToUpper() == typeof(float).ToString().ToUpper() || Struct_List.DataType.ToUpper() == typeof(decimal).ToString().ToUpper())
                        {
                            // Float and decimal controls compare against a closed range with the
                            // same bound at both ends, which acts as equality. Example: text 12 on
                            // column Qty gives (Qty >=12 And Qty <=12).
                            if (ShowText == null || ShowText.Trim() == "")
                            {
                                // An empty numeric control falls back to its default value when
                                // that value is numeric. Otherwise it only requires the column to
                                // be non-null, which matches any filled value.
                                bool _IsNumberic = false;
                                //数字
                                if (V != "" && Global_Variables.FunctionSet.IsNumberic(V))
                                {
                                    _IsNumberic = true;
                                }

                                //如果是数值查询,可以不进行比较
                                if (_IsNumberic)
                                {
                                    if (FindString == "")
                                    {
                                        FindString = "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + ">" + "=" + V + " " + "And" + " " + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "<" + "=" + V + ")";
                                    }
                                    else
                                    {
                                        FindString += " " + "And" + " " + "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + ">" + "=" + V + " " + "And" + " " + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "<" + "=" + V + ")";
                                    }
                                }
                                else
                                {
                                    if (FindString == "")
                                    {
                                        FindString = "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "is not Null)";
                                    }
                                    else
                                    {
                                        FindString += " " + "And" + " " + "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "is not Null)";
                                    }
                                }
                            }
                            else //输入值查询
                            {
                                if (FindString == "")
                                {
                                    // Entered text goes into the expression as typed, so it must
                                    // be a number literal that the Select expression parser
                                    // accepts.
                                    FindString = "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + ">" + "=" + ShowText + " " + "And" + " " + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "<" + "=" + ShowText + ")";
                                }
                                else
                                {
                                    FindString += " " + "And" + " " + "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + ">" + "=" + ShowText + " " + "And" + " " + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "<" + "=" + ShowText + ")";
                                }
                            }
                            //文本型
                        }
                        else if (Struct_List.DataType.ToUpper() == typeof(string).ToString().ToUpper() || Struct_List.DataType.ToUpper() == typeof(char).ToString().ToUpper())
                        {
                            if (FindString == "")
                            {
                                // Text and char controls use a contains match with single quotes
                                // doubled. Example: O'Neil on Goods_Name gives (Goods_Name like
                                // '%O''Neil%'). A null text leaves '%%', which matches any
                                // non-null value.
                                FindString = "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "like" + " '%" + ShowText?.Replace("'", "''") + "%')";
                            }
                            else
                            {
                                FindString += " " + "And" + " " + "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "like" + " '%" + ShowText?.Replace("'", "''") + "%')";
                            }
                            //时间型
                        }
                        else if (Struct_List.DataType.ToUpper() == typeof(DateTime).ToString().ToUpper() && D_DataTable.Columns[Struct_List.Ctrl_DataRow["CtrlTable"].ToString()].DataType.ToString() == typeof(DateTime).ToString())
                        {
                            // This branch is taken only when both the control and the table column
                            // are DateTime; a DateTime control over another column type falls to
                            // the final like branch. An empty date compares the column to the
                            // fixed date literal in the code, otherwise to the entered text
                            // between # delimiters.
                            if (FindString == "")
                            {
                                if (ShowText == null || ShowText.Trim() == "")
                                {
                                    FindString = "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "=" + " #" + Convert.ToDateTime("1989-10-08") + "# " + ")";
                                }
                                else
                                {
                                    FindString = "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "=" + " #" + ShowText + "# " + ")";
                                }

                            }
                            else
                            {
                                if (ShowText == null || ShowText.Trim() == "")
                                {
                                    FindString += " " + "And" + " " + "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "=" + " #" + Convert.ToDateTime("1989-10-08") + "# " + ")";
                                }
                                else
                                {
                                    FindString += " " + "And" + " " + "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "=" + " #" + ShowText + "# " + ")";
                                }
                            }
                            //绑定了却不知道是哪种类型的
                        }
                        else
                        {
                            // Bound controls of any other data type use the same quoted contains
                            // match as text controls.
                            if (FindString == "")
                            {
                                FindString = "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "like" + " '%" + ShowText?.Replace("'", "''") + "%')";
                            }
                            else
                            {
                                FindString += " " + "And" + " " + "(" + Struct_List.Ctrl_DataRow["CtrlTable"].ToString() + " " + "like" + " '%" + ShowText?.Replace("'", "''") + "%')";
                            }
                        }
                    }
                }

                //找到单号字段对应列的筛选条件
                XH_Bill.User_ChangeClass.Bill_FindGoodsList_Filter(null, this.BillName, ref FindString, false, "", false, Check_Barcode.Checked, Ctrl_D_GoodsNumber);//Ctrl_D_GoodsNumber 是为了能对传入的数值进行处理

                // FindString has just been passed by ref to Bill_FindGoodsList_Filter, together
                // with the barcode checkbox state and the quantity control, and that call can
                // rewrite it. An empty string here means no search is run.
                if (FindString != "")
                {
                    //Find
                    DataRow[] SelectRows = D_DataTable.Select(FindString);
                    if (SelectRows.Length != 0)
                    {
                        // Only the first row in the order Select returns is used; any further
                        // matches are ignored.
                        return SelectRows[0];
                    }
                }
                // null covers both an empty filter and a filter that matched no row.
                return null;
            }
            catch (Exception Err) { Global_Variables.FunctionSet.MessgeError(this, Err, "", "", this.BillName + "", true); return null; }

        }

    }
}
