/*
 * Shows, in a dialog, the colour-size quantity grid for a goods row picked on the
 * referenced-detail screen. Show_Size reads the bill's AndroidSlaveSQL row for the goods and
 * quantity column names, opens a progress dialog and starts a worker thread on the chosen row.
 * Goods_ListView_ItemClick_ShowColorSize loads the size, colour and quantity data off the UI
 * thread, then builds the grid view on it. The worker and the UI share Thread_Doing,
 * IsContinueThread and UDialog. The cancel button clears IsContinueThread, and a worker whose
 * thread is no longer Thread_Doing abandons its result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using XH_Bill;

namespace MelriVia
{
    /// <summary>
    /// Referenced-detail screen that adds the colour-size popup to BillSelect_Check_Activity;
    /// Show_SN is left empty.
    /// </summary>
    [Activity(Label = "引用明细")]
    public class BillSelect_FZ_Check_Activity : XH_Bill.BillSelect_Check_Activity, XH_Bill.IBillSelect_Goods_Activity
    {
        /// <summary>
        /// Progress dialog for the current load. It is replaced on every Show_Size call and
        /// dismissed only on behalf of the thread held in Thread_Doing.
        /// </summary>
        private User_ProgressBarDialog UDialog;
        /// <summary>
        /// The current worker. A running thread compares itself with this field to learn whether it
        /// has been superseded.
        /// </summary>
        private Thread Thread_Doing;
        /// <summary>
        /// These column names are read from the configuration in Show_Size before the worker
        /// starts. The worker then uses them to read the goods ID and the quantity from rows.
        /// </summary>
        protected string D_GoodsID_ColumnName = "";
        protected string SizeQtyColumn = "";

        /// <summary>
        /// Shows the progress dialog and starts loading the colour-size grid for the row at Index.
        /// Each tap starts a new load. An earlier load that is still running is superseded and ends at
        /// its next checkpoint without touching the current dialog.
        /// </summary>
        public void Show_Size(int Index)
        {
            DataRow ReadSourceRow;
            try
            {
                // Only the first configuration row for Bill_XMLID is used. If none matches, [0]
                // throws, and the catch reports it through MessgeError before any thread starts.
                ReadSourceRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["AndroidSlaveSQL"].Select("Bill_XMLID='" + Bill_XMLID + "'")[0];
                SizeQtyColumn = ReadSourceRow["MasterSlaveQtyColumn"].ToString();
                D_GoodsID_ColumnName = ReadSourceRow["MasterSlaveGoodsColumn"].ToString();

                UDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                // Reset before starting, so that a cancel from an earlier load does not stop this
                // one at its first checkpoint.
                IsContinueThread = true;
                this.UDialog.SetTitle("批量录入尺码");
                this.UDialog.SetMessage("图片量过大,数据加载中请等待");
                this.UDialog.SetButton("取消", ThreadGridCancel);
                // The dialog cannot be dismissed by the back key or an outside tap, leaving its
                // button as the user's way to cancel.
                UDialog.SetCancelable(false);
                UDialog.Show();

                // The source row comes from whichever adapter is in use: the multi-line
                // DataGridView adapter in grid mode, or GridViewAdapter otherwise. Index must be a
                // valid position in that adapter.
                if (IsGrid == true)
                {
                    if (Thread_Doing != null)
                    {
                        // A new thread always replaces the old reference. The old thread sees it
                        // is no longer current and stops.
                        {
                            Thread_Doing = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(Goods_ListView_ItemClick_ShowColorSize));
                            Thread_Doing.Start(((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[Index].SourceRow);
                        }
                    }
                    else
                    {
                        Thread_Doing = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(Goods_ListView_ItemClick_ShowColorSize));
                        Thread_Doing.Start(((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[Index].SourceRow);
                    }
                }
                else
                {
                    if (Thread_Doing != null)
                    {
                        {
                            Thread_Doing = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(Goods_ListView_ItemClick_ShowColorSize));
                            Thread_Doing.Start(((GridViewAdapter)List_Goods.Adapter)[Index].SourceRow);
                        }
                    }
                    else
                    {
                        Thread_Doing = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(Goods_ListView_ItemClick_ShowColorSize));
                        Thread_Doing.Start(((GridViewAdapter)List_Goods.Adapter)[Index].SourceRow);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "Show_Size", "", true);
            }
        }

        /// <summary>
        /// Cleared by the cancel button and checked by the worker at each checkpoint; a single flag
        /// is shared by all loads.
        /// </summary>
        private bool IsContinueThread = true;

        /// <summary>
        /// Only sets the flag. The worker notices it at its next checkpoint and dismisses the
        /// dialog from its catch.
        /// </summary>
        private void ThreadGridCancel(object sender, EventArgs e)
        {
            try
            {
                this.IsContinueThread = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Serial-number detail is not handled on this screen; the method does nothing.
        /// </summary>
        public void Show_SN(int Index)
        {
        }

        //点击款式
        public void Goods_ListView_ItemClick_ShowColorSize(object GoodsRow)
        {
            // Captured once, so that every checkpoint and both UI callbacks can compare this
            // thread with Thread_Doing.
            System.Threading.Thread Self = System.Threading.Thread.CurrentThread;
            try
            {
                DataRow Gooods_SelectRow = (DataRow)GoodsRow;
                // Checkpoint: a cancel or a newer load turns into the sentinel exception, which
                // the catch recognises and does not report as an error.
                if (!IsContinueThread || Self != Thread_Doing)
                {
                    throw new System.Exception("_!@#$%^");
                }

                // The sizes for the goods come from SizeColor_ChangeClass, looked up by the row's
                // goods ID.
                DataTable Curr_SizeTable = SizeColor_ChangeClass.Get_GoodsSizeList(null, Gooods_SelectRow, Gooods_SelectRow[D_GoodsID_ColumnName].ToString());

                if (!IsContinueThread || Self != Thread_Doing)
                {
                    throw new System.Exception("_!@#$%^");
                }

                DataTable Curr_ColorTable = new DataTable();
                // With FZ_Type 1 the row already carries a single colour, so a one-row table is
                // built from it; any other type queries the goods' colour list.
                if (SizeColor_Class.FZ_Type == 1)
                {
                    Curr_ColorTable.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(System.String));
                    Curr_ColorTable.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(System.String));
                    Curr_ColorTable.Rows.Add(new Object[] {
                    Gooods_SelectRow[SizeColor_Class.FZ_ColorIDName].ToString(),
                    Gooods_SelectRow[SizeColor_Class.FZ_ColorName].ToString()
                    });
                }
                else
                {
                    Curr_ColorTable = SizeColor_ChangeClass.Get_GoodsColorList(null, Gooods_SelectRow, Gooods_SelectRow[D_GoodsID_ColumnName].ToString());
                }

                // Quantity rows come from DD_Check_SelectSql through SqlServer_ExecuteFill; they
                // are filtered per goods on the UI thread below.
                DataTable GoodsSize_Table = Global_Variables.FunctionSet.SqlServer_ExecuteFill(null, null, DD_Check_SelectSql, true);

                if (!IsContinueThread || Self != Thread_Doing)
                {
                    throw new System.Exception("_!@#$%^");
                }

                this.RunOnUiThread(() =>
                {
                    // A load superseded while this callback waited in the UI queue returns here
                    // and leaves the newer load's dialog open.
                    if (Self != Thread_Doing) return;
                    if (UDialog != null) UDialog.Dismiss();
                    try
                    {
                        // The colour and size lists are copied into fresh two-column string
                        // tables, skipping a null source, so the view receives only the ID and
                        // name columns.
                        DataTable ColorTable = new DataTable();
                        ColorTable.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(System.String));
                        ColorTable.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(System.String));

                        DataTable SizeTable = new DataTable();
                        SizeTable.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(System.String));
                        SizeTable.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(System.String));

                        if (Curr_ColorTable != null) { for (int j = 0; j < Curr_ColorTable.Rows.Count; j++) { ColorTable.Rows.Add(new Object[] { Curr_ColorTable.Rows[j][SizeColor_Class.FZ_ColorIDName].ToString(), Curr_ColorTable.Rows[j][SizeColor_Class.FZ_ColorName].ToString() }); } }
                        if (Curr_SizeTable != null) { for (int k = 0; k < Curr_SizeTable.Rows.Count; k++) { SizeTable.Rows.Add(new Object[] { Curr_SizeTable.Rows[k][SizeColor_Class.FZ_SizeIDName].ToString(), Curr_SizeTable.Rows[k][SizeColor_Class.FZ_SizeName].ToString() }); } }

                        List<EditText> Qty_TextList = new List<EditText>();
                        DataTable Local_DataTable = new DataTable();
                        Local_DataTable.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(System.String));
                        Local_DataTable.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(System.String));
                        Local_DataTable.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(System.String));

                        // Matches the colour choice above. With FZ_Type 1 the filter uses goods
                        // and colour, e.g. goods G1 and colour C2 give "<goods column>='G1' AND
                        // <colour column>='C2'"; otherwise it uses goods alone.
                        string filterString = "";
                        if (SizeColor_Class.FZ_Type == 1)
                        {
                            filterString = D_GoodsID_ColumnName + "='" + Gooods_SelectRow[D_GoodsID_ColumnName].ToString() + "' AND " + SizeColor_Class.FZ_ColorIDName + "='" + Gooods_SelectRow[SizeColor_Class.FZ_ColorIDName].ToString() + "'";
                        }
                        else
                        {
                            filterString = D_GoodsID_ColumnName + "='" + Gooods_SelectRow[D_GoodsID_ColumnName].ToString() + "'";
                        }

                        // Each matching row becomes a colour ID, a size ID and a quantity string,
                        // with the quantity read from SizeQtyColumn.
                        DataRow[] Rows = GoodsSize_Table.Select(filterString);
                        for (int i = 0; i < Rows.Length; i++)
                        {
                            Local_DataTable.Rows.Add(new Object[]{
                        Rows[i][SizeColor_Class.FZ_ColorIDName].ToString(),Rows[i][SizeColor_Class.FZ_SizeIDName].ToString(),Rows[i][SizeQtyColumn].ToString()
                        });
                        }

                        // A null view means nothing is shown. Any exception while building the
                        // view is swallowed by the catch below, without a message.
                        View viewed = FZ_Class.Get_ColorSizeView(this, ref Qty_TextList, ColorTable, SizeTable, false, Local_DataTable);
                        if (viewed != null)
                        {
                            User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                            dialog.SetTitle("尺码明细");
                            dialog.SetMessageView(viewed); 
                            // The button handler is empty, so the button only closes the dialog.
                            dialog.SetButton1("取消", (object sender5, System.EventArgs e) => { });
                            dialog.Show();
                        }
                    }
                    catch
                    {
                    }
                });
            }
            catch (System.Exception ex)
            {
                this.RunOnUiThread(() =>
                {
                    // The progress dialog is dismissed only for the current load. The sentinel
                    // message from the checkpoints stays silent, while other errors go to
                    // MessgeError.
                    if (UDialog != null && Self == Thread_Doing) UDialog.Dismiss();
                    if (ex.Message != "_!@#$%^")
                    { 
                        Global_Variables.FunctionSet.MessgeError(this, ex, "", "Goods_ListView_ItemClick_ShowColorSize", "", true);
                    }
                });
            }
        }

    }
}
