/*
 * Handles the serial-number dialog of a bill screen and the small state objects its callbacks
 * need. A submitted barcode is trimmed and may be rewritten by the bill handler. Line breaks and
 * tabs become spaces, and each number is looked up in SN_Privilege.SN_Table so numbers already
 * used elsewhere are refused. Accepted input goes to a thread-pool task behind a progress dialog.
 * The other nested classes each capture a few fields so a later call can update list adapters,
 * move the selection and highlight, dismiss the progress dialog, or play the error sound, vibrate
 * and show a message. Saving stores the four input fields and sends every checked serial to
 * AddGoodsList as a one-column DataTable.
 */
namespace XH_Bill_SN
{
    using Android.App;
    using Android.Content;
    using Android.Media;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using System;
    using FentaRix;
    using System.Security.Cryptography;
    using System.Data;
    using FunctionSet = FentaRix.Global_Variables.FunctionSet;
    using System.Threading.Tasks;
    using System.Linq;
    using XH_Bill;

    public partial class Bill_SN_Activity : Activity
    {
        private sealed partial class SnDialogContext
        {
            /// <summary>
            /// Called when a barcode is submitted. Text with a space after cleanup is checked
            /// number by number and sent to AddSnItems. Text with no space is checked once and sent
            /// to AddSnFromInput.
            /// </summary>
            internal void SubmitBarcode(object sender, EventArgs e)
            {
                try
                {
                    SnInputContext input = new SnInputContext();
                    input.Handlers = this;
                    // Blank input is dropped before the bill handler is called, so the handler
                    // never sees an empty code.
                    if (this.Edit_Sn_BarCode.Text.Trim() == "")
                    {
                        return;
                    }
                    input.Add_SN = this.Edit_Sn_BarCode.Text.Trim();
                    if (this.Holder.Activity.billHandler != null)
                    {
                        // The handler gets Add_SN by ref and may replace it, so every later step
                        // uses the handler's result.
                        this.Holder.Activity.billHandler.SN_Barcode_Handle(this.Holder.Activity, this.Holder.Activity.BillName, ref input.Add_SN);
                    }
                    // The edit box is cleared before any checks, so the user's text is gone even
                    // when the number is refused.
                    this.Edit_Sn_BarCode.Text = "";
                    // Line breaks and tabs become spaces, so a multi-line scan such as "A1\r\nB2"
                    // becomes "A1  B2" and takes the multi-number branch.
                    input.Add_SN = input.Add_SN.Replace("\r", " ");
                    input.Add_SN = input.Add_SN.Replace("\n", " ");
                    input.Add_SN = input.Add_SN.Replace("\t", " ");
                    if (input.Add_SN.Contains(" "))
                    {
                        AddSnContext addContext = new AddSnContext();
                        addContext.SnInput = input;
                        // Split on single spaces leaves empty entries between repeated spaces. For
                        // "A1  B2" the parts are "A1", "", "B2", and the Trim check below skips
                        // the empty one.
                        string[] SNList = addContext.SnInput.Add_SN.Split(' ');
                        addContext.SNErr = "";
                        addContext.Add_SN_New = "";
                        for (int a = 0; a < SNList.Length; a++)
                        {
                            if (SNList[a].Trim() != "")
                            {
                                // The filter matches this serial and the extra condition in
                                // SNSelectstr. Single quotes are doubled so a value like O'B
                                // becomes 'O''B' inside the expression. Any matching row means the
                                // number is refused.
                                if (this.Holder.Activity.SN_Privilege.SN_Table.Select((this.Holder.Activity.SN_Privilege.Sn_SerialNumberColumn + "='") + SNList[a].Replace("'", "''") + "' and " + this.Holder.SNSelectstr).Length != 0)
                                {
                                    // Each refused number adds one line to SNErr, so three
                                    // refusals give a three-line message.
                                    addContext.SNErr = addContext.SNErr + "序列号" + SNList[a] + "已在其他单据中出现\n";
                                }
                                else
                                {
                                    // Accepted numbers are joined with single spaces. Repeated
                                    // numbers are kept as they appear, so "B2 B2" stays "B2 B2".
                                    if (addContext.Add_SN_New == "")
                                    {
                                        addContext.Add_SN_New = SNList[a];
                                    }
                                    else
                                    {
                                        addContext.Add_SN_New = addContext.Add_SN_New + " " + SNList[a];
                                    }
                                }
                            }
                        }
                        // If every number was rejected, no progress dialog or task starts. In that
                        // case the collected SNErr text is shown here instead.
                        if (addContext.Add_SN_New == "" && addContext.SNErr != "")
                        {
                            // ReportErrorBuzz is posted to the UI thread. The message box is
                            // raised directly from this handler.
                            this.Holder.Activity.RunOnUiThread(new Action(this.Holder.Activity.ReportErrorBuzz));
                            FunctionSet.MessgeError(this.Holder.Activity, null, addContext.SNErr, "", "", true);
                        }
                        // This can run after some numbers were refused. In that case SNErr still
                        // holds their lines and is passed on by ref to AddSnItems together with
                        // the accepted numbers.
                        if (addContext.Add_SN_New != "")
                        {
                            this.Holder.Activity.UShowDialog = new FentaRix.User_ProgressBarDialog(this.Holder.Activity, Resource.Style.MyDialog);
                            // IsThreadGO is set before the task starts, so the worker sees the
                            // running state from its first step.
                            this.Holder.Activity.IsThreadGO = true;
                            this.Holder.Activity.UShowDialog.SetTitle(FunctionSet.GetString(this.Holder.Activity, "Msg_Title"));
                            this.Holder.Activity.UShowDialog.SetMessage(FunctionSet.GetString(this.Holder.Activity, "Msg_Send"));
                            // The dialog cannot be dismissed by back or an outside tap. The only
                            // way out is this button, wired to StopWorkerThreadOnEventE.
                            this.Holder.Activity.UShowDialog.SetButton(FunctionSet.GetString(this.Holder.Activity, "Fun_QX"), new EventHandler(this.Holder.Activity.StopWorkerThreadOnEventE));
                            this.Holder.Activity.UShowDialog.SetCancelable(false);
                            this.Holder.Activity.UShowDialog.Show();
                            // AddSerialNumbers runs on the thread pool and reaches the activity
                            // and list view through its captured contexts.
                            Task.Factory.StartNew(new Action(addContext.AddSerialNumbers));
                        }
                    }
                    else
                    {
                        // Same lookup and quote doubling as the multi-number branch, applied to
                        // the whole single number.
                        if (this.Holder.Activity.SN_Privilege.SN_Table.Select((this.Holder.Activity.SN_Privilege.Sn_SerialNumberColumn + "='") + input.Add_SN.Replace("'", "''") + "' and " + this.Holder.SNSelectstr).Length != 0)
                        {
                            this.Holder.Activity.RunOnUiThread(new Action(this.Holder.Activity.ReportErrorBuzz));
                            FunctionSet.MessgeError(this.Holder.Activity, null, "序列号" + input.Add_SN + "已在其他单据中出现", "", "", true);
                            // A refused single number ends here, without a progress dialog or
                            // task.
                            return;
                        }
                        this.Holder.Activity.UShowDialog = new FentaRix.User_ProgressBarDialog(this.Holder.Activity, Resource.Style.MyDialog);
                        this.Holder.Activity.IsThreadGO = true;
                        this.Holder.Activity.UShowDialog.SetTitle(FunctionSet.GetString(this.Holder.Activity, "Msg_Title"));
                        this.Holder.Activity.UShowDialog.SetMessage(FunctionSet.GetString(this.Holder.Activity, "Msg_Send"));
                        // This path uses StopWorkerThreadOnEventF as its cancel handler, not the E
                        // handler of the multi-number path.
                        this.Holder.Activity.UShowDialog.SetButton(FunctionSet.GetString(this.Holder.Activity, "Fun_QX"), new EventHandler(this.Holder.Activity.StopWorkerThreadOnEventF));
                        this.Holder.Activity.UShowDialog.SetCancelable(false);
                        this.Holder.Activity.UShowDialog.Show();
                        Task.Factory.StartNew(new Action(input.LoadGoods));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in this handler, including from the bill handler or the table
                    // filter, is shown with the bill name in the title.
                    FunctionSet.MessgeError(this.Holder.Activity, ex, "", ex.Message, this.Holder.Activity.BillName + " 错误", true);
                }
            }

            /// <summary>
            /// Only sets the IsColse flag; nothing else is done here.
            /// </summary>
            internal void CloseDialog(object sender, EventArgs e)
            {
                this.SN_Dialog.IsColse = true;
            }

            /// <summary>
            /// Stores the four input fields, then collects every checked row of the serial list.
            /// With no checked row, the IsColse flag set at the start is turned back to false and
            /// an error is shown.
            /// </summary>
            internal void SaveAndAddGoods(object sender, EventArgs e)
            {
                // Save
                this.SN_Dialog.IsColse = true;
                FunctionSet.SaveLoginSetValue(this.Holder.Activity, "Edit_Sn_In_Code", this.Edit_Sn_In_Code.Text, false, "");
                FunctionSet.SaveLoginSetValue(this.Holder.Activity, "Edit_Sn_No_Number", this.Edit_Sn_No_Number.Text, false, "");
                FunctionSet.SaveLoginSetValue(this.Holder.Activity, "Edit_Sn_In_CSS", this.Edit_Sn_In_CSS.Text, false, "");
                // Of the four saves, only this last one passes true as the fourth argument.
                FunctionSet.SaveLoginSetValue(this.Holder.Activity, "Edit_Sn_In_End", this.Edit_Sn_In_End.Text, true, "");
                // 提交
                SN_ItemAdapter SNList = (SN_ItemAdapter) this.LView_SN.Adapter;
                DataTable SNTable = new DataTable();
                // The single column is named after Sn_SerialNumberColumn, so AddGoodsList receives
                // the same column name the SN table uses.
                SNTable.Columns.Add(this.Holder.Activity.SN_Privilege.Sn_SerialNumberColumn, Type.GetType("System.String"));
                for (int s = 0; s < SNList.Count; s++)
                {
                    // TagObj1 holds the check state. Convert.ToBoolean turns a null tag into
                    // false, so unset items are skipped.
                    if (Convert.ToBoolean(SNList[s].TagObj1))
                    {
                        SNTable.Rows.Add(new object[] { SNList[s].ItemText });
                    }
                }
                if (SNTable.Rows.Count == 0)
                {
                    // Reset before the message is shown, so the earlier IsColse = true does not
                    // stand when nothing was selected.
                    this.Holder.Activity.RunOnUiThread(new Action(this.Holder.Activity.ReportErrorPulse));
                    this.SN_Dialog.IsColse = false;
                    FunctionSet.MessgeError(this.Holder.Activity, null, "至少选择一个序号，不能少于1个", "", "", true);
                }
                else
                {
                    // The table holds only checked serials, one row each; null and -1 are passed
                    // for the remaining arguments.
                    this.Holder.Activity.AddGoodsList(this.Holder.Activity, SNTable, null, -1);
                }
            }
        }

        /// <summary>
        /// Shared by the dialog callbacks. SNSelectstr is joined to the lookup filter with "and",
        /// so it must be a complete filter condition on its own.
        /// </summary>
        private sealed class ActivityHolder
        {
            public string SNSelectstr;
            public Bill_SN_Activity Activity;
        }

        /// <summary>
        /// Carries the accepted numbers and the refusal text into the thread-pool task started from
        /// SubmitBarcode.
        /// </summary>
        private sealed class AddSnContext
        {
            public string Add_SN_New;
            public string SNErr;
            public SnInputContext SnInput;

            internal void AddSerialNumbers()
            {
                // SNErr is passed by ref, so AddSnItems can read the earlier refusals and change
                // the text.
                this.SnInput.Handlers.Holder.Activity.AddSnItems(this.SnInput.Handlers.Holder.Activity, this.Add_SN_New, this.SnInput.Handlers.LView_SN, ref this.SNErr);
            }
        }

        /// <summary>
        /// Carries one cleaned-up number, or the space-joined list, together with the dialog
        /// context that created it.
        /// </summary>
        private sealed class SnInputContext
        {
            public string Add_SN;
            public SnDialogContext Handlers;

            internal void LoadGoods()
            {
                // Runs on the thread pool for the single-number path.
                this.Handlers.Holder.Activity.AddSnFromInput(this.Handlers.Holder.Activity, this.Add_SN, this.Handlers.LView_SN);
            }
        }

        /// <summary>
        /// Holds the adapter that CheckItemStep marks.
        /// </summary>
        private sealed class CheckItemContext
        {
            public SN_ItemAdapter SNList;
        }

        private sealed class CheckItemStep
        {
            public int Index;
            public CheckItemContext Item;

            /// <summary>
            /// Sets the item at Index to checked; the list is not refreshed here.
            /// </summary>
            internal void CheckItem()
            {
                this.Item.SNList.SetCheckValue(this.Index, true);
            }
        }

        /// <summary>
        /// Final step after a background run: refresh the list, dismiss the progress dialog, then
        /// report any error.
        /// </summary>
        private sealed class RefreshContext
        {
            public ListView LView_SN;
            public string estr;
            public Context context;
            public Bill_SN_Activity Activity;

            internal void ShowResult()
            {
                // Each step has its own empty catch, so a failed refresh does not stop the dialog
                // from being dismissed or the error from being shown.
                try
                {
                    ((SN_ItemAdapter)this.LView_SN.Adapter).NotifyDataSetChanged();
                }
                catch
                {
                }
                try
                {
                    if (this.Activity.UShowDialog != null)
                    {
                        this.Activity.UShowDialog.Dismiss();
                    }
                }
                catch { }

                try
                {
                    // An empty estr means no error, and the method ends silently after the refresh
                    // and dismiss.
                    if (this.estr != "")
                    {
                        FunctionSet.Play_Error_Sound(this.context, "qdscan.wav");
                        FunctionSet.Start_Vibration(this.context);
                        FunctionSet.MessgeError(this.context, null, this.estr, "", this.Activity.BillName + " 错误", true);
                    }
                }
                catch { }
            }
        }

        private sealed class SnListContext
        {
            public SN_ItemAdapter SNList;
            public ErrorContext3 Error;
        }

        /// <summary>
        /// Marks one item checked and refreshes the list view held by the linked ErrorContext3.
        /// </summary>
        private sealed class SnCheckStep
        {
            public int Index;
            public SnListContext ListContext;

            internal void CheckItemAndRefresh()
            {
                this.ListContext.SNList.SetCheckValue(this.Index, true);
                ((SN_ItemAdapter)this.ListContext.Error.LView_SN.Adapter).NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Reports a refused serial, with a different stored message depending on
        /// SN_Privilege.Is_Out.
        /// </summary>
        private sealed class ErrorContext3
        {
            public ListView LView_SN;
            public string Add_SN;
            public Bill_SN_Activity Activity;

            internal void ShowSnError()
            {
                // Is_Out equal to 0 picks one stored text; any other value falls through to the
                // second one below.
                if (this.Activity.SN_Privilege.Is_Out == 0)
                {
                    FunctionSet.Play_Error_Sound(this.Activity, "qdscan.wav");
                    FunctionSet.Start_Vibration(this.Activity);
                    FunctionSet.MessgeError(this.Activity, null, "序列号" + this.Add_SN + Licensing.Core.ResourceStrings.ReadStoredString(11794), "", "", true);
                    return;
                }
                FunctionSet.Play_Error_Sound(this.Activity, "qdscan.wav");
                FunctionSet.Start_Vibration(this.Activity);
                FunctionSet.MessgeError(this.Activity, null, "序列号" + this.Add_SN + Licensing.Core.ResourceStrings.ReadStoredString(11816), "", "", true);
            }
        }

        private sealed class AddItemContext
        {
            public FentaRix.ComBoxItemData NewItem;
            public SnListContext Holder;

            /// <summary>
            /// Appends NewItem at the end of the adapter's list and redraws. Android list adapters
            /// are changed on the UI thread.
            /// </summary>
            internal void AddItem()
            {
                ((SN_ItemAdapter)this.Holder.Error.LView_SN.Adapter).ListItem.Add(this.NewItem);
                ((SN_ItemAdapter)this.Holder.Error.LView_SN.Adapter).NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Plays the scan error sound, vibrates, then shows Error_String. Its two methods do the
        /// same steps.
        /// </summary>
        private sealed class ErrorDisplay
        {
            public Context context;
            public string Error_String;

            internal void ShowErrorMessage()
            {
                FunctionSet.Play_Error_Sound(this.context, "qdscan.wav");
                FunctionSet.Start_Vibration(this.context);
                FunctionSet.MessgeError(this.context, null, this.Error_String, "", "", true);
            }

            internal void ReportError()
            {
                FunctionSet.Play_Error_Sound(this.context, "qdscan.wav");
                FunctionSet.Start_Vibration(this.context);
                FunctionSet.MessgeError(this.context, null, this.Error_String, "", "", true);
            }
        }

        private sealed class AddRowContext
        {
            public DataRow AddRow;
            public GoodsRowArgs RowState;

            /// <summary>
            /// Puts AddRow on screen in one of two ways, chosen by
            /// Global_Variables.Is_DataGridView. Then it scrolls to the row and makes it the only
            /// highlighted one.
            /// </summary>
            internal void AddRowToGrid()
            {
                try
                {
                    // Grid mode: the row goes through GridView1 with Old_Index. Otherwise a
                    // GridViewType is built for NewAdapter.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        this.RowState.Activity.GridView1.Add_SourceDataTable_Row(this.RowState.Activity.D_DataTable, this.AddRow, false, this.RowState.Old_Index);
                        try
                        {
                            // A non-negative Old_Index marks the row's position. Otherwise the
                            // last row is used: with 5 rows in D_DataTable, sIndex is 4.
                            int sIndex = -1;
                            if (this.RowState.Old_Index > -1)
                            {
                                sIndex = this.RowState.Old_Index;
                                this.RowState.Activity.GridView1.DataGrid_ListView.SetSelection(this.RowState.Old_Index);
                            }
                            else
                            {
                                sIndex = this.RowState.Activity.D_DataTable.Rows.Count - 1;
                                this.RowState.Activity.GridView1.DataGrid_ListView.SetSelection(this.RowState.Activity.D_DataTable.Rows.Count - 1);
                            }
                            // The highlight is kept both on GridView1 and on its adapter. Each
                            // list is cleared first, so only one row stays highlighted.
                            this.RowState.Activity.GridView1.Highlight_List.Clear();
                            this.RowState.Activity.GridView1.Highlight_List.Add(sIndex);
                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.RowState.Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.RowState.Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(sIndex);
                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.RowState.Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // The list item wraps the DataRow itself and starts unchecked.
                        FentaRix.GridViewType newItem = new FentaRix.GridViewType();
                        newItem.SourceRow = this.AddRow;
                        newItem.CheckedValue = false;
                        if (this.RowState.Old_Index > -1)
                        {
                            // A non-negative Old_Index inserts at that position; otherwise the
                            // item is appended below.
                            this.RowState.Activity.NewAdapter.AddItem(newItem, this.RowState.Old_Index);
                            this.RowState.Activity.NewAdapter.NotifyDataSetChanged();
                            try
                            {
                                this.RowState.Activity.Goods_ListView.SetSelection(this.RowState.Old_Index);
                                this.RowState.Activity.NewAdapter.Highlight_List.Clear();
                                this.RowState.Activity.NewAdapter.Highlight_List.Add(this.RowState.Old_Index);
                                this.RowState.Activity.NewAdapter.NotifyDataSetInvalidated();
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            this.RowState.Activity.NewAdapter.AddItem(newItem);
                            this.RowState.Activity.NewAdapter.NotifyDataSetChanged();
                            try
                            {
                                // The last index comes from D_DataTable's row count, not the
                                // adapter's count.
                                this.RowState.Activity.Goods_ListView.SetSelection(this.RowState.Activity.D_DataTable.Rows.Count - 1);
                                this.RowState.Activity.NewAdapter.Highlight_List.Clear();
                                this.RowState.Activity.NewAdapter.Highlight_List.Add(this.RowState.Activity.D_DataTable.Rows.Count - 1);
                                this.RowState.Activity.NewAdapter.NotifyDataSetInvalidated();
                            }
                            catch { }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private sealed class GoodsRowArgs
        {
            public int Old_Index;
            public Bill_SN_Activity Activity;
        }

        private sealed class GoodsListUpdateState
        {
            public DataRow UpdateRow;
            public Bill_SN_Activity Activity;

            /// <summary>
            /// Puts NewAdapter back on Goods_ListView, then scrolls to UpdateRow and highlights it.
            /// </summary>
            internal void UpdateListSelection()
            {
                this.Activity.Goods_ListView.Adapter = this.Activity.NewAdapter;
                this.Activity.NewAdapter.NotifyDataSetChanged();
                try
                {
                    // DataRowCollection.IndexOf gives -1 when UpdateRow is not in D_DataTable.
                    int _index = this.Activity.D_DataTable.Rows.IndexOf(this.UpdateRow);
                    this.Activity.Goods_ListView.SetSelection(_index);
                    this.Activity.NewAdapter.Highlight_List.Clear();
                    this.Activity.NewAdapter.Highlight_List.Add(_index);
                    this.Activity.NewAdapter.NotifyDataSetInvalidated();
                }
                catch { }
            }
        }

        private sealed class GoodsListUpdateAltState
        {
            public DataRow UpdateRow;
            public Bill_SN_Activity Activity;

            /// <summary>
            /// Grid-mode version of UpdateListSelection. It keeps the adapter already set and
            /// refreshes it, then finds UpdateRow's index and selects and highlights that row.
            /// </summary>
            internal void UpdateGridSelection()
            {
                try
                {
                    ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                    try
                    {
                        // The row's current position in D_DataTable is used, so a row that moved
                        // is still found.
                        int _index = this.Activity.D_DataTable.Rows.IndexOf(this.UpdateRow);
                        this.Activity.GridView1.DataGrid_ListView.SetSelection(_index);
                        this.Activity.GridView1.Highlight_List.Clear();
                        this.Activity.GridView1.Highlight_List.Add(_index);
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(_index);
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Holds a goods number for a later lookup; both methods call Goods_SelectMessage with the
        /// same arguments.
        /// </summary>
        private sealed class GoodsMessageContext
        {
            public string GoodsNumber;
            public Bill_SN_Activity Activity;

            internal string GetGoodsMessage()
            {
                return this.Activity.Goods_SelectMessage(this.Activity, false, "", "", this.GoodsNumber, null);
            }

            internal string GetGoodsMessageText()
            {
                return this.Activity.Goods_SelectMessage(this.Activity, false, "", "", this.GoodsNumber, null);
            }
        }

        private sealed class DoubleGoodsContext
        {
            public FentaRix.User_ProgressBarDialog NewShowDialog;
            public Bill_SN_Activity Activity;

            /// <summary>
            /// Hands its own progress dialog to Select_DoubleGoods_Add, which receives the dialog
            /// instead of creating one.
            /// </summary>
            internal void SelectDoubleGoods()
            {
                this.Activity.Select_DoubleGoods_Add(this.Activity, this.NewShowDialog);
            }
        }

        private sealed partial class BillLoadState
        {
            /// <summary>
            /// Stored together with the activity it works on.
            /// </summary>
            public FentaRix.Generic_Int_Task _task;
            public Bill_SN_Activity Activity;
        }
    }
}
