/*
 * Shows a color-and-size quantity dialog for a goods row picked in the list. Show_Size reads the
 * column and table names for the current bill from the XML message dataset into the shared
 * SizeColor object. It then opens a modal progress dialog and starts a worker thread with the
 * picked row. The worker loads sizes, colors and stored quantities, checking between steps that
 * loading was not cancelled and that no newer tap has replaced it in Size_SetThread, then builds
 * and shows the dialog on the UI thread. Cancellation travels as an exception whose message is
 * "完成", which the handler swallows instead of reporting.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using XH_Bill;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;


namespace MelriVia
{
    /// <summary>
    /// 物料选择界面类
    /// </summary>
    [Activity(Label = "Activity1")]
    public class BillSelect_Goods_FZ_Activity : BillSelect_Goods_Activity, IBillSelect_Goods_Activity
    {
        /// <summary>
        /// 等待弹窗
        /// </summary>
        private User_ProgressBarDialog MyProgressBar = null;
        /// <summary>
        /// 选择尺码线程
        /// </summary>
        private Thread Size_SetThread = null;
        /// <summary>
        /// 尺码颜色类
        /// </summary>
        SizeColor_Class SizeColor = new SizeColor_Class();

        /// <summary>
        /// 关闭线程
        /// </summary>
        private bool IsRunning = true;


        /// <summary>
        /// 进入窗体
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            // All setup is inherited; this class only adds the size and batch display methods.
            base.OnCreate(bundle);
        }

        /// <summary>
        /// 显示批次
        /// </summary>
        /// <param name="Index"></param>
        public  void Show_SN(int Index)
        {
        }



        /// <summary>
        /// 显示尺码
        /// </summary>
        /// <param name="Index"></param>
        public  void Show_Size(int Index)
        {
            // Failures while opening the progress dialog or starting the thread are reported
            // through MessgeError, while failures in the configuration reads below are swallowed
            // by the inner catch.
            try
            {
                try
                {
                    // A fresh, empty table here makes each new Show_Size reload the stored
                    // quantities, since the worker only queries when this table has no rows.
                    SizeColor.GoodsSize_Table = new DataTable();
                    //===============================
                    SizeColor.BarCode_SelectSql = "";
                    SizeColor.BarCode_SelectSql_Column = "";
                    // Takes the first parameter row whose XML_ID matches the current bill; with no
                    // match, indexing [0] throws and the inner catch skips every later assignment,
                    // leaving whatever names SizeColor already held.
                    SizeColor.SizeRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["选择款号参数表"].Select("XML_ID='" + Bill_XMLID + "'")[0];
                    SizeColor.SizeInsertStr = SizeColor.SizeRow["规格添加SQL"].ToString();
                    SizeColor.GoodsSize_SelectSql = SizeColor.SizeRow["选择种类SQL语句"].ToString();
                    SizeColor.SizeTableName = SizeColor.SizeRow["规格表名"].ToString();
                    // A missing SQLITE规格表名 column throws on lookup; the empty catch keeps the
                    // current value so the fallback below can still apply.
                    try
                    {
                        //新增了SQLITE表名，为了适应转运号单据格式产生的更改。
                        SizeColor.SizeTableName_CE = SizeColor.SizeRow["SQLITE规格表名"].ToString();
                    }
                    catch { }
                    if (SizeColor.SizeTableName_CE == "")
                    {
                        // Derives the SQLite table name from the base name and bill type: a 规格表名
                        // of T with Bill_TypeID 3 gives T_3.
                        SizeColor.SizeTableName_CE = SizeColor.SizeTableName + "_" + Bill_TypeID;
                    }
                    SizeColor.SizeColumn_ID = SizeColor.SizeRow["规格列ID"].ToString();
                    SizeColor.ColorColumn_ID = SizeColor.SizeRow["颜色列ID"].ToString();
                    SizeColor.SizeGoodsColumn = SizeColor.SizeRow["规格表种类ID列"].ToString();
                    SizeColor.SizeIDColumn = SizeColor.SizeRow["规格表规格ID列"].ToString();
                    SizeColor.SizeMIDColumn = SizeColor.SizeRow["规格表主表ID"].ToString();
                    SizeColor.SizeQtyColumn = SizeColor.SizeRow["规格表数量列"].ToString();
                }
                catch
                {
                }
                MyProgressBar = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                // Re-arming the flag clears any cancel left from an earlier load; the worker reads
                // it at each checkpoint.
                IsRunning = true;
                MyProgressBar.SetTitle("提示");
                MyProgressBar.SetMessage("正在加载数据，请稍等.....");
                MyProgressBar.SetButton("取消", (s, ev) =>
                {
                    try
                    {
                        // The button only lowers the flag; the worker notices at its next
                        // checkpoint, aborts, and its catch dismisses this dialog.
                        IsRunning = false;
                    }
                    catch { }
                });
                // Back presses cannot close the dialog, so only the worker's UI callbacks dismiss
                // it.
                MyProgressBar.SetCancelable(false);
                MyProgressBar.Show();
                // The adapter type depends on which list control is in use; both paths pass the
                // tapped item's SourceRow, a DataRow, as the thread argument.
                if (Global_Variables.Is_DataGridView)
                {
                    if (Size_SetThread != null)
                    {
                        // A new thread always replaces the old reference. The old thread sees it
                        // is no longer current and stops.
                        {
                            Size_SetThread = new Thread(this.Goods_ListView_ItemClick_ShowColorSize);
                            Size_SetThread.Start(((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[Index].SourceRow);
                        }
                    }
                    else
                    {
                        Size_SetThread = new Thread(this.Goods_ListView_ItemClick_ShowColorSize);
                        Size_SetThread.Start(((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[Index].SourceRow);
                    }
                }
                else
                {
                    // Same replacement logic as above, for the plain list adapter.
                    if (Size_SetThread != null)
                    {
                        {
                            Size_SetThread = new Thread(this.Goods_ListView_ItemClick_ShowColorSize);
                            Size_SetThread.Start(((GridViewAdapter)List_Goods.Adapter)[Index].SourceRow);
                        }
                    }
                    else
                    {
                        Size_SetThread = new Thread(this.Goods_ListView_ItemClick_ShowColorSize);
                        Size_SetThread.Start(((GridViewAdapter)List_Goods.Adapter)[Index].SourceRow);
                    }
                }
            }
            catch (System.Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "错误:", "", true);
            }
            
        }


        /// <summary>
        /// 点击种类触发函数
        /// </summary>
        /// <param name="GoodsRow">点击的种类</param>
        public void Goods_ListView_ItemClick_ShowColorSize(  object  GoodsRow)
        {
            // Captured once so every checkpoint and both UI callbacks can compare this thread with
            // the latest one stored in Size_SetThread.
            Thread Self = Thread.CurrentThread;
            try
            {
                // The cast throws if the argument is not a DataRow; that lands in the catch and is
                // reported as an error.
                DataRow Gooods_SelectRow = (DataRow)GoodsRow;
                if (!IsRunning || Self != Size_SetThread)
                {
                    // Aborting by exception skips all remaining work; the catch recognises the 完成
                    // message and shows no error.
                    throw new Exception("完成");
                }
                DataTable Curr_SizeTable = SizeColor_ChangeClass.Get_GoodsSizeList(null, Gooods_SelectRow, Gooods_SelectRow[D_GoodsID_ColumnName].ToString());

                if (!IsRunning || Self != Size_SetThread)
                {
                    throw new Exception("完成");
                }
                DataTable Curr_ColorTable = new DataTable();
                // When FZ_Type is 1 the tapped row already names one color, so a one-row color
                // table is built from it instead of querying all colors of the goods.
                if (SizeColor_Class.FZ_Type == 1)
                {
                    Curr_ColorTable.Columns.Add(SizeColor.ColorColumn_ID, typeof(string));
                    Curr_ColorTable.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
                    Curr_ColorTable.Rows.Add(Gooods_SelectRow[SizeColor.ColorColumn_ID].ToString(), Gooods_SelectRow[SizeColor_Class.FZ_ColorName].ToString());
                }
                else
                {
                    Curr_ColorTable = SizeColor_ChangeClass.Get_GoodsColorList(null, Gooods_SelectRow, Gooods_SelectRow[D_GoodsID_ColumnName].ToString());
                }

                // Stored quantities are only fetched while the shared table is empty; Show_Size
                // empties it before each load.
                if (SizeColor.GoodsSize_Table.Rows.Count == 0)
                {
                    // Select_IsPDA picks the local SQLite table named by SizeTableName_CE;
                    // otherwise the configured SQL Server statement is wrapped as a subquery. Both
                    // filter on the bill's main ID, formatted for its column type.
                    if (Select_IsPDA)
                    {
                        SizeColor.GoodsSize_Table = FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.UserDataBase, "select * from " + SizeColor.SizeTableName_CE + " WHERE " + SizeColor.SizeMIDColumn + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60, false, true);
                    }
                    else
                    {
                        SizeColor.GoodsSize_Table = FunctionSet. SqlServer_ExecuteFill(null, null, "select * from (" + SizeColor.GoodsSize_SelectSql + ") T WHERE " + SizeColor.SizeMIDColumn + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60, false);
                    }

                    DataTable Select_D_Table = new DataTable();
                    List<CtrlMessage> MultipleChoice_EditTextSon_YES_List = new List<CtrlMessage>();
                    List<CtrlMessage> MultipleChoice_EditTextSon_NO_List = new List<CtrlMessage>();
                    // The empty tables and lists are passed by ref to Set_Select_D_Table_Detail
                    // together with D_DataTable and the size table just loaded.
                    User_ChangeClass.Set_Select_D_Table_Detail(null, Select_IsPDA, this.BillName, ref Select_D_Table, ref D_DataTable, ref SizeColor.GoodsSize_Table, ref MultipleChoice_EditTextSon_YES_List, ref MultipleChoice_EditTextSon_NO_List, false);
                }
                // This is the last cancel checkpoint. After it, the result is shown unless a later tap
                // has started a newer load.
                if (!IsRunning || Self != Size_SetThread)
                {
                    throw new Exception("完成");
                }
                // Views may only be touched on the UI thread, so the dialog is built inside
                // RunOnUiThread.
                this.RunOnUiThread(() =>
                {
                    // Checked again here because a newer tap can replace Size_SetThread between
                    // queuing and running this callback; the stale result is dropped and the
                    // progress dialog is left to the newer load.
                    if (Self != Size_SetThread) return;
                    if (MyProgressBar != null)
                    {
                        MyProgressBar.Dismiss();
                    }
                    #region 复制选择的ctrl属性到界面物件
                    // The view builder takes colors, sizes and quantities as separate tables with
                    // the FZ_ column names, so the loaded rows are copied into that shape.
                    DataTable Curr_Color = new DataTable();
                    Curr_Color.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                    Curr_Color.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));

                    DataTable Curr_Size = new DataTable();
                    Curr_Size.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                    Curr_Size.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));

                    // Either list may be null from the loaders; a null list simply contributes no
                    // rows.
                    if (Curr_ColorTable != null)
                    {
                        for (int i = 0; i < Curr_ColorTable.Rows.Count; i++)
                        {
                            Curr_Color.Rows.Add(Curr_ColorTable.Rows[i][SizeColor.ColorColumn_ID].ToString(), Curr_ColorTable.Rows[i][SizeColor_Class.FZ_ColorName].ToString());
                        }
                    }
                    if (Curr_SizeTable != null)
                    {
                        for (int i = 0; i < Curr_SizeTable.Rows.Count; i++)
                        {
                            Curr_Size.Rows.Add(Curr_SizeTable.Rows[i][SizeColor.SizeColumn_ID].ToString(), Curr_SizeTable.Rows[i][SizeColor_Class.FZ_SizeName].ToString());
                        }
                    }

                    List<EditText> MultipleChoice_Son_RowValue = new List<EditText>();
                    DataTable Curr_SizeValue = new DataTable();
                    Curr_SizeValue.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                    Curr_SizeValue.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                    Curr_SizeValue.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));

                    string Where_Str = "";
                    string Get_D_Main_ID = "null";
                    string GoodsIDColumnValue = "";
                    // The column's .NET type name, when the column exists, lets SetSqliteValue
                    // format the ID to match it in the filter; otherwise an empty type name is
                    // passed.
                    if (SizeColor.GoodsSize_Table.Columns.Contains(D_GoodsID_ColumnName))
                    {
                        GoodsIDColumnValue = SizeColor.GoodsSize_Table.Columns[D_GoodsID_ColumnName].DataType.Name;
                    }
                    Get_D_Main_ID = FunctionSet.SetSqliteValue(Gooods_SelectRow[D_GoodsID_ColumnName].ToString(), GoodsIDColumnValue);
                    // With FZ_Type 1 the filter also matches the tapped row's color, so only that
                    // color's quantities appear; otherwise every color of the goods is matched.
                    if (SizeColor_Class.FZ_Type == 1)
                    {
                        string ColorColumnValue = "";
                        if (SizeColor.GoodsSize_Table.Columns.Contains(SizeColor.ColorColumn_ID))
                        {
                            ColorColumnValue = SizeColor.GoodsSize_Table.Columns[SizeColor.ColorColumn_ID].DataType.Name;
                        }
                        string Get_ColorValue = FunctionSet.SetSqliteValue(Gooods_SelectRow[SizeColor.ColorColumn_ID].ToString(), ColorColumnValue);
                        Where_Str = D_GoodsID_ColumnName + "=" + Get_D_Main_ID + " and " + SizeColor.ColorColumn_ID + "=" + Get_ColorValue + "";

                    }
                    else
                    {
                        Where_Str = D_GoodsID_ColumnName + "=" + Get_D_Main_ID + "";
                    }

                    // DataTable.Select parses Where_Str as a filter expression, so the formatted
                    // values must be valid literals in that syntax.
                    DataRow[] SizeValue_Rows = SizeColor.GoodsSize_Table.Select(Where_Str);
                    for (int i = 0; i < SizeValue_Rows.Length; i++)
                    {

                        // Each matching stored row becomes one color, size and quantity triple,
                        // all kept as strings.
                        Curr_SizeValue.Rows.Add(SizeValue_Rows[i][SizeColor.ColorColumn_ID].ToString(), SizeValue_Rows[i][SizeColor.SizeColumn_ID].ToString(), SizeValue_Rows[i][SizeColor.SizeQtyColumn].ToString());
                    }
                    #endregion
                    // MultipleChoice_Son_RowValue is passed by ref but not read afterwards in this
                    // method; a null view means no dialog is shown, with the progress dialog
                    // already dismissed.
                    View ColorSizeView = FZ_Class.Get_ColorSizeView(this, ref MultipleChoice_Son_RowValue, Curr_Color, Curr_Size, false, Curr_SizeValue, null);

                    if (ColorSizeView != null)
                    {

                        User_Dialog Goods_Size = new User_Dialog(this, Resource.Style.MyDialog);
                        Goods_Size.SetTitle("数量信息");

                        Goods_Size.SetMessageView(ColorSizeView);

                        // The handler is empty, so quantities entered in the view are not read
                        // back in this method.
                        Goods_Size.SetButton1("取消", (s, ev) =>
                        {
                        });

                        Goods_Size.Show();
                    }
                });
            }
            catch (System.Exception ex)
            {
                // Only the current load dismisses the progress dialog, so a stale thread that
                // fails or aborts cannot close the dialog of a newer load.
                this.RunOnUiThread(() =>
                {
                    if (MyProgressBar != null && Self == Size_SetThread)
                    {
                        MyProgressBar.Dismiss();
                    }
                    // 完成 marks a deliberate abort from a checkpoint; any other exception,
                    // including query and cast failures, is reported.
                    if (ex.Message != "完成")
                    {

                        FunctionSet.MessgeError(this, ex, "", "错误:", "", true);

                    }
                });
            }

        }

    }

}
