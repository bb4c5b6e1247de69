/*
 * Lists the rows of Office_Station_Goods that share one ParID and lets the user add, re-count,
 * delete or pick among them, in one of two modes set by the ChooseState intent extra. OnCreate
 * reads the extras, opens a progress dialog and runs SelectData on a background task; SelectData
 * reloads GoodsDataTable and hands off to ShowGoodsList on the UI thread, which rebuilds the
 * adapter. Adding goods goes through Select_Activity: the shared Struct_SelectData carries the
 * configuration there and the picked row or table back, and OnActivityResult inserts the missing
 * rows in one transaction before reloading. The confirm path, Aout_Select, queries the bill's
 * configured SQL for the checked goods, stores the result with a SelectCount column in
 * Struct_SelectData.SelectDataTable and finishes the activity.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;


using FentaRix;
using static FentaRix.Global_Variables;




namespace XH_Bill.Preset_Goods
{
    /// <summary>
    /// The activity is started with the ParID, ChooseState, PayTypeID and Message extras that
    /// OnCreate reads, and it reports back through SetResult in Aout_Select.
    /// </summary>
    [Activity(Label = "Preset_GoodsList_Activity")]
    public class Preset_GoodsList_Activity : Activity
    {
        /// <summary>
        /// Filters Office_Station_Goods in SelectData and CountPresetGoods and fills ParID on every
        /// new preset row; it is null if the extra is absent, which the ?? "" guards turn into an
        /// empty parameter value.
        /// </summary>
        private string ParID = "";
        /// <summary>
        /// Used to look up BillID in the Bill_Type table of CommonVariable.DataSet_XML_Message, and
        /// stored on each new preset row.
        /// </summary>
        private string PayTypeID = "";
        private string Message = "";
        /// <summary>
        /// Replaced wholesale by each SelectData call; click handlers index it by e.Position, so
        /// its row order must match the adapter's item order. NewPresetRow needs the columns that a
        /// load gives it, and the initial empty table has none.
        /// </summary>
        private DataTable GoodsDataTable = new DataTable();

        /// <summary>
        /// True shows the add button, starts items unchecked, writes count edits to the database
        /// and enables long-click delete; false shows the confirm button, starts items checked and
        /// keeps count edits in memory for Aout_Select.
        /// </summary>
        private bool ChooseState = false;

        private Button btn_AddGoods;
        private Button btn_Confirm;
        private ListView GoodsLists;

        public short Ctrl_TextSize = 17;

        public short Ctrl_Hight = 70;

        // 列表视图
        protected List<GridViewType> GoodsListView = new List<GridViewType>();

        // 列集合
        protected List<string> GoodsShowCSS = new List<string>();

        /// <summary>
        /// Rebuilt on every ShowGoodsList call, so it stays null until the first load finishes;
        /// Aout_Select reads CheckedValue and SourceRow from it.
        /// </summary>
        private GridViewAdapter GoodsAdapter;

        /// <summary>
        /// Set true whenever a progress dialog opens and back to false by each dialog's
        /// cancel-button handler.
        /// </summary>
        bool SelectProgress = false;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout must be set before FindViewById, or the lookups below return null.
            SetContentView(FentaRix.Resource.Layout.Preset_Goods);

            //锁定当前窗体竖屏
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            // If anything here fails, the buttons stay null and the next block throws on first
            // use, skipping all its remaining setup silently.
            try
            {
                btn_AddGoods = FindViewById<Button>(FentaRix.Resource.Id.Preset_Goods_Btn_Add);
                btn_Confirm = FindViewById<Button>(FentaRix.Resource.Id.Preset_Goods_Btn_Enter);
                GoodsLists = FindViewById<ListView>(FentaRix.Resource.Id.Preset_Goods_ListView);
                ParID = Intent.GetStringExtra("ParID");
                ChooseState = Intent.GetBooleanExtra("ChooseState", false);
                PayTypeID = Intent.GetStringExtra("PayTypeID");
                Message = Intent.GetStringExtra("Message");
            }
            catch { }

            try
            {

                btn_AddGoods.Text = "添加商品";
                btn_AddGoods.Click += new EventHandler(btn_AddGoods_Click);
                btn_Confirm.Click += new EventHandler(btn_Confirm_Click);

                // Each mode hides the button that belongs to the other mode.
                if (ChooseState)
                {
                    this.Title = "支付方式设置";
                    btn_Confirm.Visibility = ViewStates.Gone;
                }
                else
                {
                    this.Title = "备用商品设置";
                    btn_AddGoods.Visibility = ViewStates.Gone;
                }

                // The dialog cannot be dismissed by the back key; ShowGoodsList or the error path
                // in SelectData closes it.
                User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                this.SelectProgress = true;

                NewShowDialog.SetTitle("提示");
                NewShowDialog.SetMessage("正在处理您的请求中，请稍候...");

                NewShowDialog.SetButton("取消", new EventHandler(NewShowDialogKeyEnter));

                NewShowDialog.SetCancelable(false);
                NewShowDialog.Show();

                // SelectData runs on the thread pool and returns to the UI thread itself through
                // RunOnUiThread, because views may only be touched there.
                Task.Factory.StartNew(() => SelectData(this, NewShowDialog));//线程SelectData
            }
            catch { }
        }

        /// <summary>
        /// Starts the confirm path; the database work runs in Aout_Select off the UI thread while
        /// the dialog is shown.
        /// </summary>
        private void btn_Confirm_Click(object e, EventArgs i)
        {
            try
            {
                User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                this.SelectProgress = true;

                NewShowDialog.SetTitle("提示");
                NewShowDialog.SetMessage("正在处理您的请求中，请稍候...");

                NewShowDialog.SetButton("取消", new EventHandler(ConfirmDialogKeyEnter));

                NewShowDialog.SetCancelable(false);
                NewShowDialog.Show();
                Task.Factory.StartNew(() => Aout_Select(this, NewShowDialog));
            }
            catch { }
        }

        /// <summary>
        /// Builds an IN list from the checked rows, runs the bill's configured Goods query filtered
        /// by that list, copies the result into a new Struct_SelectData.SelectDataTable with a
        /// SelectCount per row and finishes the activity. Any exception only dismisses the dialog.
        /// </summary>
        public void Aout_Select(Context context, User_ProgressBarDialog USHow)
        {
            try
            {
                // Clearing the previous result first means a failure below leaves the table null
                // rather than stale.
                if (Struct_SelectData.SelectDataTable != null)
                {
                    Struct_SelectData.SelectDataTable.Dispose();
                    Struct_SelectData.SelectDataTable = null;
                }

                string GoodsIDList = "";
                // Defaults to quoted IDs; Preset_GoodsID_IsNavchar may change it through ref,
                // which decides whether IDs are quoted as strings or joined as bare numbers.
                bool IsNvarchar = true;
                User_ChangeClass.Preset_GoodsID_IsNavchar(context, ref IsNvarchar);

                // Example: checked IDs A1 and B'2 with IsNvarchar true give 'A1','B''2'; checked
                // IDs 12 and 15 with IsNvarchar false give 12,15.
                for (int i = 0; i < GoodsAdapter.Count; i++)
                {
                    if (GoodsAdapter[i].CheckedValue)
                    {
                        string GoodsID = GoodsAdapter[i].SourceRow["GoodsID"].ToString();
                        if (IsNvarchar)
                        {
                            if (GoodsIDList == "")
                                GoodsIDList = "'" + SqlText(GoodsID) + "'";
                            else
                                GoodsIDList = GoodsIDList + ",'" + SqlText(GoodsID) + "'";
                        }
                        else if (GoodsIDList == "")
                        {
                            GoodsIDList = GoodsID ?? "";
                        }
                        else
                        {
                            GoodsIDList += "," + GoodsID;
                        }
                    }
                }

                // Select(...)[0] throws when no Bill_Type row matches the PayTypeID, and the outer
                // catch then only dismisses the dialog; the same holds for the Bill_SelectSet
                // lookup.
                string BillID = CommonVariable.DataSet_XML_Message.Tables["Bill_Type"].Select("PayTypeID='" + PayTypeID + "'")[0]["BillID"].ToString();
                DataRow SetRow = CommonVariable.DataSet_XML_Message.Tables["Bill_SelectSet"].Select("BillID='" + BillID + "' and SelectType='Goods'")[0];
                string SqlString = SetRow["SqlString"].ToString();
                // Only the first name of a comma list is used, e.g. "GoodsID,GoodsName" gives
                // GoodsID.
                string KeyColumn = SetRow["KeyColumn"].ToString().Split(new char[] { ',' })[0].ToString();

                // The configured SQL is wrapped as derived table T, so the key filter applies to
                // its output columns.
                DataTable SelectTable = FunctionSet.ExecuteFill(context, "SELECT * FROM (" + SqlString + ") T WHERE " + KeyColumn + " IN (" + GoodsIDList + ")", null, true, false);
                // Clone copies the schema but no rows, so the loop below copies each row field by
                // field in column order.
                Struct_SelectData.SelectDataTable = SelectTable.Clone();

                for (int i = 0; i < SelectTable.Rows.Count; i++)
                {
                    DataRow NewRow = Struct_SelectData.SelectDataTable.NewRow();
                    for (int j = 0; j < SelectTable.Rows[i].ItemArray.Length; j++)
                    {
                        NewRow[j] = SelectTable.Rows[i][j];
                    }

                    try
                    {
                        // The column is added only once, on the first row copied; later rows find
                        // it already present.
                        if (!Struct_SelectData.SelectDataTable.Columns.Contains("SelectCount"))
                        {
                            Struct_SelectData.SelectDataTable.Columns.Add("SelectCount", typeof(double));
                        }
                        // Default count 1, replaced by the TotalCount of the matching preset row;
                        // e.g. a preset row with TotalCount 3 gives SelectCount 3, and no match
                        // keeps 1.
                        NewRow["SelectCount"] = 1;

                        DataRow[] PresetRows = GoodsDataTable.Select("GoodsID='" + NewRow[KeyColumn].ToString() + "'");
                        if (PresetRows.Length != 0)
                        {
                            NewRow["SelectCount"] = Convert.ToDouble(PresetRows[0]["TotalCount"]);
                        }
                    }
                    catch { }

                    Struct_SelectData.SelectDataTable.Rows.Add(NewRow);
                }

                if (Struct_SelectData.SelectDataTable == null)
                {
                    FunctionSet.MessgeError(this, null, "没有找到符合条件的数据", "", "", true);
                    return;
                }
                // When the query matched nothing, the error is shown and the method returns before
                // IsSelect is set.
                if (Struct_SelectData.SelectDataTable.Rows.Count == 0)
                {
                    FunctionSet.MessgeError(this, null, "没有找到符合条件的数据", "", "", true);
                    return;
                }

                SelectTable.Dispose();
                // Tells the caller that SelectDataTable holds a fresh selection.
                Struct_SelectData.IsSelect = true;

                try
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        try
                        {
                            USHow.Dismiss();
                        }
                        catch { }

                        try
                        {
                            // The result travels back in this activity's own Intent with IsSelect
                            // true and Result.Canceled; the rows themselves stay in
                            // Struct_SelectData.
                            Bundle ResultBundle = new Bundle();
                            ResultBundle.PutBoolean("IsSelect", true);
                            Intent.PutExtras(ResultBundle);
                            SetResult(Result.Canceled, Intent);
                            Finish();
                        }
                        catch { }
                    });
                }
                catch { }
            }
            catch
            {
                // The failure path only dismisses the dialog, with no message shown.
                try
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        try
                        {
                            USHow.Dismiss();
                        }
                        catch { }
                    });
                }
                catch { }
            }
        }

        /// <summary>
        /// Configures the shared Struct_SelectData from this bill's Goods select settings and opens
        /// Select_Activity for a result with request code 0.
        /// </summary>
        private void btn_AddGoods_Click(object e, EventArgs i)
        {
            try
            {
                // While the flag is set, a tap only clears it and returns; OnActivityResult also
                // clears it, so the next tap opens the picker again.
                if (CommonVariable.System_IsDialogState)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }
                CommonVariable.System_IsDialogState = true;

                DataRow SetRow = null;
                string BillID = CommonVariable.DataSet_XML_Message.Tables["Bill_Type"].Select("PayTypeID='" + PayTypeID + "'")[0]["BillID"].ToString();
                SetRow = CommonVariable.DataSet_XML_Message.Tables["Bill_SelectSet"].Select("BillID='" + BillID + "' and SelectType='Goods'")[0];

                List<string> ShowColumn = new List<string>();
                // The column list shown by Select_Activity comes from the bill's ShowColumn
                // setting.
                ShowColumn = FunctionSet.Get_ShowColumnList(this, SetRow["ShowColumn"].ToString(), false);

                // These static fields are how Select_Activity receives the query, filters and
                // display columns.
                Struct_SelectData.FilerList = SetRow["FilerList"].ToString();
                Struct_SelectData.SqlString = SetRow["SqlString"].ToString();
                Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
                Struct_SelectData.ShowColumnList = ShowColumn;
                Struct_SelectData.ShowColumnList2 = "";
                try
                {
                    // ShowColumn2 may be absent from the settings row; the catch leaves the empty
                    // default.
                    Struct_SelectData.ShowColumnList2 = SetRow["ShowColumn2"].ToString();
                }
                catch { }

                // The table behind the previous single-row pick is disposed before a new pick
                // replaces it.
                if (Struct_SelectData.Select_DataRow != null)
                {
                    try
                    {
                        Struct_SelectData.Select_DataRow.Table.Dispose();
                    }
                    catch { }
                }

                Struct_SelectData.IsShowCheckBox = false;
                try
                {
                    // Chooses the result shape read in OnActivityResult: one row in Select_DataRow
                    // when false, or many rows in SelectDataTable when true. A missing or
                    // non-boolean setting leaves false.
                    Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(SetRow["IsShowCheckBox"]);
                }
                catch { }
                Struct_SelectData.IsSelect = false;

                Intent SelectIntent = new Intent(this, typeof(Select_Activity));
                Bundle SelectBundle = new Bundle();
                SelectBundle.PutInt("SelectType", 0);
                // Line breaks in the configured name are removed so the title stays on one line.
                SelectBundle.PutString("Title", SetRow["SelectName"].ToString().Trim().Replace("\r", "").Replace("\n", ""));
                SelectBundle.PutString("Filter", "");
                try
                {
                    SelectBundle.PutString("OrderString", SetRow["OrderBy"].ToString().Trim());
                }
                catch { }
                try
                {
                    // These extras tell Select_Activity it was opened from the preset screen and
                    // which bills apply.
                    SelectBundle.PutBoolean("IsPreset", true);
                    SelectBundle.PutString("SelectBillID", SetRow["BillID"].ToString());
                    SelectBundle.PutString("TypeBillID", BillID);
                }
                catch { }

                SelectIntent.PutExtras(SelectBundle);
                // Request code 0 is what OnActivityResult checks for.
                StartActivityForResult(SelectIntent, 0);
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "btn_AddGoods_Click", "", true);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Cleared first so the add button works again whatever happens below.
            CommonVariable.System_IsDialogState = false;
            try
            {
                // The result code is not checked; what was picked is read from Struct_SelectData,
                // and either branch does nothing when that holds no selection.
                if (requestCode == 0)
                {
                    if (!Struct_SelectData.IsShowCheckBox)
                    {
                        if (Struct_SelectData.Select_DataRow != null)
                        {
                            DataRow SelectRow = Struct_SelectData.Select_DataRow;
                            // NewPresetRow supplies defaults, then Preset_Goods_SetRow fills the
                            // row from the picked row through ref.
                            DataRow PresetRow = NewPresetRow();

                            try
                            {
                                User_ChangeClass.Preset_Goods_SetRow(this, PayTypeID, ref PresetRow, SelectRow);
                                // The shared connection is reset before a command and transaction
                                // are opened on it.
                                FunctionSet.ReSet_SqlServer_Connection();
                                SqlCommand Cmd = new SqlCommand("", DataBaseConnection.SqlConn);
                                Cmd.Transaction = DataBaseConnection.SqlConn.BeginTransaction();
                                try
                                {
                                    // The existence check runs inside the same transaction, so a
                                    // GoodsID already stored for this ParID is not inserted twice.
                                    if (CountPresetGoods(Cmd, PresetRow) == 0)
                                    {
                                        Cmd.CommandText = InsertPresetString();
                                        AddInsertParameters(Cmd, PresetRow);
                                        Cmd.ExecuteNonQuery();
                                    }
                                    Cmd.Transaction.Commit();
                                    Cmd.Dispose();
                                }
                                catch (Exception ex)
                                {
                                    try
                                    {
                                        Cmd.Transaction.Rollback();
                                        Cmd.Dispose();
                                    }
                                    catch { }
                                    // Rolled back and rethrown with only the message, so the outer
                                    // catch reports it through MessgeError.
                                    throw new Exception(ex.Message);
                                }
                            }
                            catch (Exception ex)
                            {
                                FunctionSet.MessgeError(this, ex, "", "Preset_Goods_Save", PayTypeID ?? "", true);
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            if (Struct_SelectData.SelectDataTable != null && Struct_SelectData.SelectDataTable.Rows.Count > 0)
                            {
                                try
                                {
                                    FunctionSet.ReSet_SqlServer_Connection();
                                    SqlCommand Cmd = new SqlCommand("", DataBaseConnection.SqlConn);
                                    Cmd.Transaction = DataBaseConnection.SqlConn.BeginTransaction();
                                    try
                                    {
                                        // One row object is reused for every picked row;
                                        // Preset_Goods_SetRow overwrites it each pass.
                                        DataRow PresetRow = NewPresetRow();
                                        string InsertString = InsertPresetString();

                                        for (int i = 0; i < Struct_SelectData.SelectDataTable.Rows.Count; i++)
                                        {
                                            User_ChangeClass.Preset_Goods_SetRow(this, PayTypeID, ref PresetRow, Struct_SelectData.SelectDataTable.Rows[i]);
                                            // CountPresetGoods clears the parameters before and
                                            // after itself, so the insert parameters are added
                                            // afterwards and cleared again for the next pass.
                                            // Example: three picked rows, one already preset, give
                                            // two inserts and one commit; any failure rolls back
                                            // all of them.
                                            if (CountPresetGoods(Cmd, PresetRow) <= 0)
                                            {
                                                AddInsertParameters(Cmd, PresetRow);
                                                Cmd.CommandText = InsertString;
                                                Cmd.ExecuteNonQuery();
                                                Cmd.Parameters.Clear();
                                            }
                                        }
                                        Cmd.Transaction.Commit();
                                        Cmd.Dispose();
                                    }
                                    catch (Exception ex)
                                    {
                                        try
                                        {
                                            Cmd.Transaction.Rollback();
                                            Cmd.Dispose();
                                        }
                                        catch { }
                                        throw new Exception(ex.Message);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    FunctionSet.MessgeError(this, ex, "", "Preset_Goods_Save", PayTypeID ?? "", true);
                                }
                            }
                        }
                        catch { }
                    }

                    // The shared selection is released whether or not the save succeeded, so a
                    // later visit cannot reuse it.
                    if (Struct_SelectData.Select_DataRow != null)
                    {
                        try
                        {
                            Struct_SelectData.Select_DataRow.Table.Dispose();
                        }
                        catch { }
                        try
                        {
                            Struct_SelectData.Select_DataRow = null;
                        }
                        catch { }
                    }
                    try
                    {
                        Struct_SelectData.SelectDataTable = null;
                    }
                    catch { }

                    // The list is reloaded after every result, even after an error was reported.
                    User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                    this.SelectProgress = true;

                    NewShowDialog.SetTitle("提示");
                    NewShowDialog.SetMessage("正在处理您的请求中，请稍候...");

                    NewShowDialog.SetButton("取消", new EventHandler(ResultDialogKeyEnter));

                    NewShowDialog.SetCancelable(false);
                    NewShowDialog.Show();
                    Task.Factory.StartNew(() => SelectData(this, NewShowDialog));//线程SelectData
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "Preset_Goods_Save", PayTypeID ?? "", true);
            }
        }

        /// <summary>
        /// Creates a detached row with GoodsDataTable's schema; it is never added to the table,
        /// only used to carry values to the insert. TotalCount defaults to 1.
        /// </summary>
        private DataRow NewPresetRow()
        {
            DataRow PresetRow = GoodsDataTable.NewRow();
            PresetRow["ParID"] = ParID;
            PresetRow["GoodsID"] = "";
            PresetRow["GoodsName"] = "";
            PresetRow["GoodsCode"] = "";
            PresetRow["Spec"] = "";
            PresetRow["Unit"] = "";
            PresetRow["Remark"] = "";
            PresetRow["TotalCount"] = 1;
            PresetRow["PayTypeID"] = PayTypeID;
            PresetRow["OperName"] = CommonVariable.OpenName;
            return PresetRow;
        }

        /// <summary>
        /// Parameters are matched by name, so the order must only agree between the column and
        /// VALUES lists.
        /// </summary>
        private string InsertPresetString()
        {
            return "INSERT INTO Office_Station_Goods(ParID,PayTypeID,OperName,GoodsID,GoodsName,GoodsCode,Spec,Unit,Remark,TotalCount) "
                + "VALUES(@ParID,@PayTypeID,@OperName,@GoodsID,@GoodsName,@GoodsCode,@Spec,@Unit,@Remark,@TotalCount)";
        }

        /// <summary>
        /// Counts stored rows with this GoodsID under the current ParID using the command's open
        /// transaction. The Check parameter names differ from the insert ones, and the collection
        /// is cleared on both sides so the two uses never mix.
        /// </summary>
        private int CountPresetGoods(SqlCommand Cmd, DataRow PresetRow)
        {
            Cmd.Parameters.Clear();
            Cmd.CommandText = "SELECT COUNT(*) FROM Office_Station_Goods WHERE GoodsID=@CheckGoodsID AND ParID=@CheckParID";
            Cmd.Parameters.Add("@CheckGoodsID", SqlDbType.NVarChar).Value = PresetRow["GoodsID"].ToString();
            Cmd.Parameters.Add("@CheckParID", SqlDbType.NVarChar).Value = ParID ?? "";
            int Count = Convert.ToInt32(Cmd.ExecuteScalar());
            Cmd.Parameters.Clear();
            return Count;
        }

        /// <summary>
        /// ParID, PayTypeID and OperName come from the activity's fields with null turned into an
        /// empty string; the rest come from the filled preset row, with TotalCount sent as a float.
        /// </summary>
        private void AddInsertParameters(SqlCommand Cmd, DataRow PresetRow)
        {
            Cmd.Parameters.Add("@ParID", SqlDbType.NVarChar).Value = ParID ?? "";
            Cmd.Parameters.Add("@PayTypeID", SqlDbType.NVarChar).Value = PayTypeID ?? "";
            Cmd.Parameters.Add("@OperName", SqlDbType.NVarChar).Value = CommonVariable.OpenName ?? "";
            Cmd.Parameters.Add("@GoodsID", SqlDbType.NVarChar).Value = PresetRow["GoodsID"];
            Cmd.Parameters.Add("@GoodsName", SqlDbType.NVarChar).Value = PresetRow["GoodsName"];
            Cmd.Parameters.Add("@GoodsCode", SqlDbType.NVarChar).Value = PresetRow["GoodsCode"];
            Cmd.Parameters.Add("@Spec", SqlDbType.NVarChar).Value = PresetRow["Spec"];
            Cmd.Parameters.Add("@Unit", SqlDbType.NVarChar).Value = PresetRow["Unit"];
            Cmd.Parameters.Add("@Remark", SqlDbType.NVarChar).Value = PresetRow["Remark"];
            Cmd.Parameters.Add("@TotalCount", SqlDbType.Float).Value = PresetRow["TotalCount"];
        }

        /// <summary>
        /// Doubles single quotes for embedding in a quoted SQL literal, e.g. O'Neil becomes
        /// O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlText(string Value)
        {
            return (Value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Runs on a background task: reloads this ParID's preset rows ordered by ID, then shows
        /// them on the UI thread; on failure it only dismisses the dialog.
        /// </summary>
        public void SelectData(Context context, User_ProgressBarDialog NewShowDialog)
        {
            try
            {
                try
                {
                    GoodsDataTable.Rows.Clear();
                }
                catch { }


                // Ordering by ID keeps list positions stable between reloads.
                GoodsDataTable = FunctionSet.ExecuteFill(this, "SELECT * FROM Office_Station_Goods where ParID='" + SqlText(ParID) + "' order by ID", null, true, false);

                try
                {
                    ((Activity)context).RunOnUiThread(() => ShowGoodsList(NewShowDialog));
                }
                catch
                { }
            }
            catch
            {
                try
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        try
                        {
                            NewShowDialog.Dismiss();
                        }
                        catch { }
                    });
                }
                catch
                { }
            }
        }

        private void ShowGoodsList(User_ProgressBarDialog NewShowDialog)
        {
            try
            {
                NewShowDialog.Dismiss();
            }
            catch { }

            try
            {
                // Only the name and count columns are shown.
                GoodsShowCSS = FunctionSet.Get_ShowColumnList(this, "GoodsName,TotalCount", false);
                // The adapter is detached before a new one is built over the cleared item list.
                GoodsLists.Adapter = null;
                GoodsAdapter = new GridViewAdapter(this, "", "", GoodsListView, GoodsShowCSS, !ChooseState, false, false);
                // The label size gets the user's system-wide text-size offset added.
                GoodsAdapter.Lab_TextSize = GoodsAdapter.Lab_TextSize + CommonVariable.System_TextSize;
                GoodsAdapter.SetNoTextColor(CommonVariable.EditTextColor);
                GoodsLists.Adapter = GoodsAdapter;

                GoodsListView.Clear();
                for (int i = 0; i < GoodsDataTable.Rows.Count; i++)
                {
                    GridViewType Item = new GridViewType();
                    Item.SourceRow = GoodsDataTable.Rows[i];
                    // Items start checked in confirm mode, so Aout_Select takes every row unless
                    // the user unchecks some.
                    if (ChooseState)
                        Item.CheckedValue = false;
                    else
                        Item.CheckedValue = true;
                    GoodsAdapter.AddItem(Item);
                }
                GoodsAdapter.NotifyDataSetChanged();

                GoodsLists.SetSelector(FentaRix.Resource.Drawable.CSS_ListView_Selector);
                // Handlers are removed before being added, so repeated reloads do not stack
                // duplicate subscriptions.
                GoodsLists.ItemLongClick -= Goods_ListView_LongItemClick;
                GoodsLists.ItemClick -= Goods_ListView_ItemClick;
                GoodsLists.ItemLongClick += Goods_ListView_LongItemClick;
                GoodsLists.ItemClick += Goods_ListView_ItemClick;
            }
            catch { }
        }

        /// <summary>
        /// Opens a numeric input dialog prefilled with the row's count; on confirm the count is
        /// updated in memory and, in ChooseState, in the database.
        /// </summary>
        protected virtual void Goods_ListView_ItemClick(object send, AdapterView.ItemClickEventArgs e)
        {
            string SetStr;

            try
            {

                SetStr = GoodsDataTable.Rows[e.Position]["TotalCount"].ToString();

                if (SetStr != "")
                {
                    try
                    {
                        // DecmailToString formats the stored number for display; if it fails, the
                        // raw text is shown.
                        SetStr = FunctionSet.DecmailToString(SetStr);
                    }
                    catch { }
                }

                User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                // Input allows decimals and a leading sign.
                ShowDialog.SetDialogType(1, true, Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal | Android.Text.InputTypes.NumberFlagSigned);

                ShowDialog.SetTitle("请输入数量");
                ShowDialog.SetMessage(SetStr);
                ShowDialog.SetButton1("取消", (s, o) =>
                {

                });

                ShowDialog.SetButton2("确定", (s, o) =>
                {
                    try
                    {
                        // Empty input leaves the count unchanged; text that does not parse throws
                        // inside this handler and is swallowed before anything changes.
                        if (ShowDialog.InputEdit.Text.Trim() != "")
                        {
                            GoodsDataTable.Rows[e.Position]["TotalCount"] = Convert.ToDouble(ShowDialog.InputEdit.Text.Trim());
                            // SourceRow was set to this same DataRow in ShowGoodsList, so both
                            // assignments reach one row.
                            this.GoodsAdapter[e.Position].SourceRow["TotalCount"] = Convert.ToDouble(ShowDialog.InputEdit.Text.Trim());
                            if (ChooseState)
                            {
                                // Only the settings mode persists the count; in confirm mode the
                                // edited count is used by Aout_Select as the row's SelectCount.
                                FunctionSet.ExecuteNonQuery(this, "Update Office_Station_Goods set TotalCount=" + GoodsDataTable.Rows[e.Position]["TotalCount"].ToString() + " where ParID='" + SqlText(ParID) + "' and GoodsID='" + SqlText(GoodsDataTable.Rows[e.Position]["GoodsID"].ToString()) + "'", null, true, false);
                            }
                        }
                        this.GoodsAdapter.NotifyDataSetChanged();

                        // Hides the soft keyboard that the input field may have opened.
                        Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);//如果之前有打开软键盘的话就取消
                        imm.HideSoftInputFromWindow(ShowDialog.InputEdit.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);//如果之前有打开软键盘的话就取消


                        imm.Dispose();
                    }
                    catch { }
                });


                ShowDialog.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        /// In ChooseState only, asks for confirmation, deletes the stored row by its ID and reloads
        /// the list; in the other mode a long click does nothing.
        /// </summary>
        protected virtual void Goods_ListView_LongItemClick(object send, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {

                if (ChooseState)
                {

                    User_Dialog Dalog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                    Dalog.SetMessage("是否取消该支付方式?");
                    Dalog.SetButton1("取消", (s, o) => { });
                    Dalog.SetButton2("确定", (s, o) =>
                    {
                        try
                        {
                            // 删除对应数据
                            string ID = this.GoodsDataTable.Rows[e.Position]["ID"].ToString();
                            // The ID comes from GoodsDataTable at the clicked position, which
                            // relies on the list and table sharing row order.
                            FunctionSet.ExecuteNonQuery(this, "Delete Office_Station_Goods where ID=" + ID, null, true, false);



                            User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                            this.SelectProgress = true;

                            NewShowDialog.SetTitle("提示");
                            NewShowDialog.SetMessage("正在处理您的请求中，请稍候...");

                            NewShowDialog.SetButton("取消", new EventHandler(DeleteDialogKeyEnter));

                            NewShowDialog.SetCancelable(false);
                            NewShowDialog.Show();
                            Task.Factory.StartNew(() => SelectData(this, NewShowDialog));//线程SelectData
                        }
                        catch { }
                    });

                    Dalog.Show();


                }
            }
            catch { }

        }

        /// <summary>
        /// Each of the four cancel handlers belongs to the dialog of one path (load, confirm,
        /// result, delete) and only clears SelectProgress.
        /// </summary>
        private void NewShowDialogKeyEnter(object e, EventArgs i)
        {
            try
            {
                SelectProgress = false;
            }
            catch { }
        }

        private void ConfirmDialogKeyEnter(object e, EventArgs i)
        {
            try
            {
                SelectProgress = false;
            }
            catch { }
        }

        private void ResultDialogKeyEnter(object e, EventArgs i)
        {
            try
            {
                SelectProgress = false;
            }
            catch { }
        }

        private void DeleteDialogKeyEnter(object e, EventArgs i)
        {
            try
            {
                SelectProgress = false;
            }
            catch { }
        }


    }
}
