/*
 * Applies the results that child screens hand back to this bill activity, and copies data rows
 * into the bill's header controls. OnActivityResult branches on the request code. Code 0 applies a
 * lookup selection to a header control (M_CtrlList) or a detail control (D_CtrlList). Code 1 loads
 * an existing bill by its main ID, filling header lookups in a background task and then the detail
 * grid. Codes 11 and 88 write edited detail text back to the current row and the local SQLite
 * store. BindRowToControls copies a row into header controls according to each control's type, and
 * ComBox_TextChanged copies typed text into the control's CtrlMessage and forwards it to
 * billExtension. All of them share M_CtrlList, D_CtrlList, D_SqlRow, M_Main_ID, NewAdapter,
 * IsThreadGO and RecordCountLimit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Media;
using Android.Text;
using Android.Content.Res;
using System.Data.Common;
using Mono.Data.Sqlite;
using Android.Support.V7.App;
using Android.Provider;
using Android.Graphics;
using Android.Bluetooth;
using Android.Util;
using FentaRix;
using static FentaRix.Global_Variables;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Android.App.Activity
    {
        /// <summary>
        /// Dispatches on requestCode alone; resultCode is never read. Each branch takes its input
        /// from the static Struct_SelectData or from intent extras. Anything a branch lets escape
        /// is reported by the outer catch with error code 334.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            // The flag is cleared before any branch runs, so it is already false when a branch
            // returns early.
            CommonVariable.System_IsDialogState = false;
            try
            {
                if (requestCode == 0)
                {//选择返回
                    // Struct_SelectData is static state filled by the selection screen; when
                    // IsSelect is false, no control or list is touched.
                    if (!Struct_SelectData.IsSelect) return;

                    // IndexID encodes which list the control belongs to. A value of 0 or more
                    // indexes M_CtrlList. A negative value stands for -(100 + index) in
                    // D_CtrlList.
                    int IndexID = data.GetIntExtra("IndexID", -1);

                    #region 选择完 后，刷新

                    FentaRix.Struct_Class.CtrlMessage Ctrl_Message;
                    List<FentaRix.Struct_Class.CtrlMessage> Ctrl_Message_List;
                    // IsMain remembers which list was chosen; Btn_Select_After and the
                    // multi-select query both receive it.
                    bool IsMain = true;
                    if (IndexID >= 0)
                    {
                        Ctrl_Message = M_CtrlList[IndexID];
                        Ctrl_Message_List = M_CtrlList;
                    }
                    else
                    {
                        // Worked example: an extra of -105 gives Math.Abs(-105) - 100 = 5, so the
                        // message is D_CtrlList[5].
                        IndexID = Math.Abs(IndexID) - 100;
                        Ctrl_Message = D_CtrlList[IndexID];
                        Ctrl_Message_List = D_CtrlList;
                        IsMain = false;
                    }

                    // Without checkboxes the selection is a single row in Select_DataRow; with
                    // checkboxes it is a table in SelectDataTable.
                    if (!Struct_SelectData.IsShowCheckBox)
                    {//单选

                        if (Struct_SelectData.Select_DataRow != null)
                        {
                            // The chosen row is kept on the message, so the ID and text reads
                            // below, and later handlers, all read from it.
                            Ctrl_Message.Ctrl_SelectDataRow = Struct_SelectData.Select_DataRow;

                            #region 判断是否存在

                            // Debug-only check. Get_IDName holds "idColumn,textColumn", and both
                            // names must be columns of the selected row's table. A missing one is
                            // reported here and rethrown, so the outer catch reports it again and
                            // the selection is not applied.
                            if (IsDebugState)
                            {
                                try
                                {
                                    string Get_IDName = Ctrl_Message.Ctrl_DataRow["Get_IDName"].ToString();

                                    string tabelname = Ctrl_Message.Ctrl_DataRow["TabelName"].ToString();

                                    string 通讯包 = Ctrl_Message.Ctrl_DataRow["通讯包"].ToString();

                                    // Part 0 of Get_IDName is the column later read into ReturnID.
                                    if (!Ctrl_Message.Ctrl_SelectDataRow.Table.Columns.Contains(Get_IDName.Split(new char[] { ',' })[0].ToString()))
                                    {
                                        throw new Exception("创新型“" + tabelname + "”" + System.Environment.NewLine +
                                              "找不到“" + 通讯包 + "”" + System.Environment.NewLine +
                                              "用来提供给“" + Get_IDName.Split(new char[] { ',' })[0].ToString() + "”");
                                    }
                                    // Part 1 of Get_IDName is the column later read into ShowText.
                                    if (!Ctrl_Message.Ctrl_SelectDataRow.Table.Columns.Contains(Get_IDName.Split(new char[] { ',' })[1].ToString()))
                                    {
                                        throw new Exception("创新型“" + tabelname + "”" + System.Environment.NewLine +
                                               "找不到“" + 通讯包 + "”" + System.Environment.NewLine +
                                               "用来提供给“" + Get_IDName.Split(new char[] { ',' })[1].ToString() + "”");
                                    }
                                }
                                catch (Exception MyEx)
                                {
                                    FunctionSet.MessgeError(this, MyEx, MyEx.Message, "错误", BillName + "获取SelectData设置时", true);
                                    // Rethrowing with the original exception as the inner one
                                    // stops all remaining selection handling for this result.
                                    throw new Exception(MyEx.Message, MyEx);
                                }
                            }


                            #endregion
                            try
                            {
                                // For example, Get_IDName "Code,Name" makes ReturnID the selected
                                // row's "Code" value. If the read fails, only a message is shown
                                // and ReturnID keeps whatever it held before.
                                Ctrl_Message.ReturnID = Ctrl_Message.Ctrl_SelectDataRow[Ctrl_Message.Ctrl_DataRow["Get_IDName"].ToString().Split(new char[] { ',' })[0].ToString()].ToString();
                            }
                            catch
                            {
                                // The message names the source column taken from part 0 of
                                // Get_IDName, so the failing field can be found in the
                                // configuration.
                                FunctionSet.MessgeError(this, null, "来源" + Ctrl_Message.Ctrl_DataRow["Get_IDName"].ToString().Split(new char[] { ',' })[0].ToString() + "字段的数据读取有误！");
                            }
                            try
                            {
                                // Same rule as above, using part 1 of Get_IDName; with "Code,Name"
                                // the control will show the "Name" value.
                                Ctrl_Message.ShowText = Ctrl_Message.Ctrl_SelectDataRow[Ctrl_Message.Ctrl_DataRow["Get_IDName"].ToString().Split(new char[] { ',' })[1].ToString()].ToString();
                            }
                            catch
                            {
                                FunctionSet.MessgeError(this, null, "来源" + Ctrl_Message.Ctrl_DataRow["Get_IDName"].ToString().Split(new char[] { ',' })[1].ToString() + "字段的数据读取有误！");
                            }
                            //显示
                            EditText tb = (EditText)Ctrl_Message.CtrlName;
                            // Text is assigned only when it differs, so the EditText's
                            // text-changed listeners are not raised again for an unchanged value.
                            if (tb.Text != Ctrl_Message.ShowText)
                            {
                                tb.Text = Ctrl_Message.ShowText;
                            }

                            try
                            {
                                // The message is passed by ref, so Btn_Select_After may replace
                                // it, and every later step uses the result. Its exceptions are
                                // wrapped with an extra message and go to the outer catch, which
                                // skips the goods-name refresh.
                                Btn_Select_After(ref Ctrl_Message, IsMain);
                            }
                            catch (Exception Ex)
                            {
                                throw new Exception("选择数据存储，事件执行错误" + System.Environment.NewLine + Ex.Message, Ex);
                            }

                            #region 商品名称
                            try
                            {
                                // Runs only when the selected control is the goods-name detail
                                // control. Other detail values and their UI are cleared with the
                                // arguments (true, 2), and detail data is then reloaded in the
                                // background.
                                if (Ctrl_Message.Equals(Ctrl_D_GoodsName))
                                {
                                    Clear_D_CtrlListText_Value(true, 2);
                                    Clear_D_CtrlListText_UI(true, 2);

                                    string GoodsNumber = "";
                                    try
                                    {
                                        // The goods number comes from the column named by
                                        // Goods_OwnNumName. A missing column leaves it "", and the
                                        // literal text "null" is also turned into "".
                                        GoodsNumber = Struct_SelectData.Select_DataRow[CommonVariable.Goods_OwnNumName].ToString();
                                    }
                                    catch
                                    {
                                    }
                                    if (GoodsNumber == null) GoodsNumber = "";
                                    if (GoodsNumber == "" || GoodsNumber == "null")
                                    {
                                        GoodsNumber = "";
                                    }
                                    // With an extension present, Select_BarCode_Before decides
                                    // whether to reload. When it returns false, it may hand back a
                                    // message in Show_Text to display. Without an extension, the
                                    // reload always runs and is keyed by GoodsNumber.
                                    if (billExtension != null)
                                    {
                                        string Show_Text = "";
                                        // The first argument passed is false and the ID is the
                                        // ReturnID just read; Show_Text is passed by ref so the
                                        // extension can fill it.
                                        if (billExtension.Select_BarCode_Before(this, false, Ctrl_Message.ReturnID, ref Show_Text))
                                        {

                                            // The dialog cannot be cancelled and IsThreadGO stays
                                            // true while the task runs. The finally block
                                            // dismisses the dialog and clears the flag even if the
                                            // reload throws.
                                            UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                            IsThreadGO = true;
                                            UShowDialog.SetTitle("提示");
                                            UShowDialog.SetMessage("正在修改中...");
                                            UShowDialog.SetButton("确定", ClearThreadRunning);
                                            UShowDialog.SetCancelable(false);
                                            UShowDialog.Show();
                                            Task.Factory.StartNew(() =>
                                            {
                                                try
                                                {
                                                // This path passes an empty key string, unlike the
                                                // no-extension path, which passes GoodsNumber.
                                                RunCyle_List(false, "", "4", "5", 0, 0, 0, "", 12, IsDingDanModle: true);
                                                }
                                                finally
                                                {
                                                UShowDialog.Dismiss();
                                                IsThreadGO = false;
                                                }
                                            });
                                        }
                                        else
                                        {
                                            // An empty Show_Text means the extension declined
                                            // without a message, so nothing is shown.
                                            if (Show_Text != "")
                                                FunctionSet.MessgeError(this, null, Show_Text);
                                        }
                                    }
                                    else
                                    {
                                        // Same modal dialog and IsThreadGO handling as the
                                        // extension path above.
                                        UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                        IsThreadGO = true;
                                        UShowDialog.SetTitle("提示");
                                        UShowDialog.SetMessage("正在修改中...");
                                        UShowDialog.SetButton("确定", ClearThreadRunning);
                                        UShowDialog.SetCancelable(false);
                                        UShowDialog.Show();
                                        Task.Factory.StartNew(() =>
                                        {
                                            try
                                            {
                                            // GoodsNumber is captured by the lambda; it was
                                            // already normalized to "" when empty or "null".
                                            RunCyle(false, GoodsNumber, "", "4", "5", 12, 0, 0, 0, "", 12, IsDingDanModle: true);
                                            }
                                            finally
                                            {
                                            UShowDialog.Dismiss();
                                            IsThreadGO = false;
                                            }
                                        });
                                    }
                                }
                            }
                            catch { }
                            #endregion
                            // Only header controls are passed to M_Ctrl_SetValue, with their list
                            // given by ref; detail selections stop after the steps above.
                            if (M_CtrlList.Contains(Ctrl_Message))
                            {
                                M_Ctrl_SetValue(Ctrl_Message, ref Ctrl_Message_List);
                            }
                        }
                    }
                    else
                    {//多选
                        try
                        {
                            // Multi-select runs only when at least one row was checked. Only the
                            // first row's Goods_CusNumName value is used as the query key.
                            if (Struct_SelectData.SelectDataTable != null && Struct_SelectData.SelectDataTable.Rows.Count > 0)
                            {
                                // A new dialog object is used here instead of the shared
                                // UShowDialog; IsThreadGO is handled the same way.
                                User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                IsThreadGO = true;
                                NewShowDialog.SetTitle("提示");
                                NewShowDialog.SetMessage("正在查询中...");
                                NewShowDialog.SetButton("确定", ClearThreadRunning);
                                NewShowDialog.SetCancelable(false);
                                NewShowDialog.Show();
                                Task.Factory.StartNew(() =>
                                {
                                    try
                                    {
                                    // The limit is raised so the query can return up to 999999
                                    // records. It is then set back from
                                    // SystemSelect_Plus["RecordCountLimit"], which must hold an
                                    // integer string.
                                    RecordCountLimit = 999999;
                                    // IsMain chooses between two argument sets, ("4","63") for
                                    // header controls and ("5","64") for detail controls; both use
                                    // the same key.
                                    if (IsMain)
                                        RunCyle_List(false, Struct_SelectData.SelectDataTable.Rows[0][CommonVariable.Goods_CusNumName].ToString(), "4", "63", 12, 1, 0, "", 10);
                                    else
                                        RunCyle_List(false, Struct_SelectData.SelectDataTable.Rows[0][CommonVariable.Goods_CusNumName].ToString(), "5", "64", 12, 1, 0, "", 10);
                                    RecordCountLimit = Convert.ToInt32(CommonVariable.SystemSelect_Plus["RecordCountLimit"].ToString());
                                    }
                                    finally
                                    {
                                    NewShowDialog.Dismiss();
                                    IsThreadGO = false;
                                    }
                                });
                            }
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                }
                else if (requestCode == 1)
                {//单据查询返回
                    // Loads an existing bill chosen on the query screen. Controls are reset
                    // synchronously, header lookups are filled in the background, and the detail
                    // grid is loaded in post-execute.
                    try
                    {
                        string Main_ID = "";
                        try
                        {
                            // The MID extra carries the bill's main ID; an empty ID returns
                            // without clearing anything.
                            Main_ID = data.GetStringExtra("MID");
                        }
                        catch
                        {
                        }
                        if (Main_ID == "") return;

                        #region【清空值】
                        // Header and detail controls are cleared before the ID is stored, so no
                        // values from the previous bill remain.
                        Clear_M_CtrlListText(true);
                        Clear_D_CtrlListText_Value();
                        Clear_D_CtrlListText_UI();

                        M_Main_ID = Main_ID;

                        // IsPDA on the returned intent decides whether the status suffix appears
                        // in the final title.
                        IsCheck_IsPDA = data.GetBooleanExtra("IsPDA", false);

                        //不是新建的
                        IsNewBill = false;

                        // When GroupState2 is set, GroupClick2 is invoked as if clicked, before
                        // the grid is rebuilt.
                        if (GroupState2)
                        {
                            GroupClick2(null, null);
                        }

                        // This title has empty parentheses; post-execute replaces it with one
                        // holding M_Main_ID, and that one is chosen by IsCheck_IsPDA instead of
                        // System_IsPDA.
                        if (CommonVariable.System_IsPDA)
                        {
                            this.Title = BillName + "()(已审核)";
                        }
                        else
                        {
                            this.Title = BillName + "()";
                        }

                        #endregion【清空值】
                        // The task runs Event_RunInBackground first and Event_PostExecute_Event
                        // afterwards, so the grid is only built once the header lookup loop has
                        // finished.
                        FentaRix.Generic_Int_Task _task = new Generic_Int_Task(this, true, false, "");
                        _task.Event_RunInBackground += (sender, event_param) =>
                        {
                            // Always queries the first header control. If its source table returns
                            // a row, the control is filled and the loop stops. Otherwise that
                            // control is removed from M_CtrlList and the next one becomes index 0.
                            // Example: with three controls where the first two return nothing,
                            // both are removed and the third is filled. The loop ends at the first
                            // hit or when the list is empty.
                            for (; M_CtrlList.Count > 0;)
                            {

                                // The columns asked for are SelectColumns followed by Get_IDName,
                                // filtered on Goods_OwnNumName equal to the main ID. Single quotes
                                // in the ID are doubled, so A'B becomes A''B inside the SQL
                                // literal. A null ID is treated as "".
                                Byte[] by = FunctionSet.Select_ComboBox(M_CtrlList[0].Ctrl_DataRow["ConnString"].ToString(), M_CtrlList[0].Ctrl_DataRow["TabelName"].ToString(), M_CtrlList[0].Ctrl_DataRow["SelectColumns"].ToString() + "," + M_CtrlList[0].Ctrl_DataRow["Get_IDName"].ToString(), CommonVariable.Goods_OwnNumName + "='" + (M_Main_ID ?? "").Replace("'", "''") + "'", "Select", -1);
                                if (by != null)
                                {
                                    // The query returns serialized bytes; a null result, or bytes
                                    // that do not become a DataTable, also removes the control.
                                    DataTable dttb = (DataTable)FunctionSet.BytesToObject(by);
                                    if (dttb != null)
                                    {
                                        // The table is decrypted using the index of its last
                                        // column. Column 1 of the first row is then taken as the
                                        // ID and column 0 as the display text.
                                        FentaRix.FDataEncrypt.Decrypt(dttb, "", dttb.Columns.Count - 1, true);
                                        if (dttb.Rows.Count > 0)
                                        {
                                            M_CtrlList[0].ReturnID = dttb.Rows[0][1].ToString();
                                            M_CtrlList[0].ShowText = dttb.Rows[0][0].ToString();

                                            //显示
                                            if (((EditText)M_CtrlList[0].CtrlName).Text != M_CtrlList[0].ShowText)
                                            {
                                                ((EditText)M_CtrlList[0].CtrlName).Text = M_CtrlList[0].ShowText;
                                            }
                                            break;
                                        }
                                        else
                                        {
                                            M_CtrlList.RemoveAt(0);
                                        }
                                    }
                                    else
                                    {
                                        M_CtrlList.RemoveAt(0);
                                    }
                                }
                                else
                                {
                                    M_CtrlList.RemoveAt(0);
                                }
                            }
                        };
                        // Post-execute step: loads the bill's detail rows into DataGirdView_Value,
                        // binds them to the grid, recalculates totals and sets the final title.
                        _task.Event_PostExecute_Event += (sender, event_param) =>
                        {
                            try
                            {
                                #region【查询明细数据，并显示】
                                // The record limit is raised before RunCyle so every detail row of
                                // the bill is loaded.
                                RecordCountLimit = 999999;

                                RunCyle(false, M_Main_ID, "", "4", "", 29, ID: "", CarryValueRowIndex: 10);

                                // An existing adapter is repointed at the new list, table and
                                // column style here and notified at the end; without one, a new
                                // adapter is created below.
                                if (NewAdapter != null)
                                {
                                    NewAdapter.ControlMessageList = D_CtrlList;
                                    NewAdapter.DataTable = DataGirdView_Value.Tables[0];
                                    NewAdapter.ShowColumnCSS = GoodsShowCSS;
                                }
                                // Counts and prices are recalculated from the freshly loaded
                                // detail rows.
                                UpdateGoodsCountWithPrice();

                                if (IsCheck_IsPDA)
                                {
                                    base.Title = BillName + "(" + M_Main_ID + ")(已审核)";
                                }
                                else
                                {
                                    base.Title = BillName + "(" + M_Main_ID + ")";
                                }
                                #endregion
                                if (NewAdapter != null)
                                {
                                    NewAdapter.NotifyDataSetChanged();
                                }
                                else
                                {
                                    LVGoods.Adapter = null;
                                    // GetWinWidth and GroupState2 are passed in at creation time,
                                    // so a later change to either does not reach this adapter
                                    // through this call.
                                    NewAdapter = new GridViewAdapter(this, D_CtrlList,
                                                                     DataGirdView_Value.Tables[0],
                                                                             GoodsShowCSS, false, false, GetWinWidth(), this, LVGoods, LL_LVGoods, LVGoods_SV2, null, null, GroupState2);
                                    LVGoods.Adapter = NewAdapter;

                                    // Clicking a grid item loads that detail row into the detail
                                    // controls for editing, and sets D_SqlRow and Bill_XMLID,
                                    // which the 11 and 88 branches later rely on.
                                    NewAdapter.OnItemDoClick += (sender2, event_param2) =>
                                    {
                                        try
                                        {
                                            Ctrl_D_Long_D_Click = sender2 as FentaRix.Data_LablClickEvent;

                                            // When the click carries IsC and a message other than
                                            // '0', the detail UI is cleared and the PDA flag and
                                            // title are reset before the row is loaded.
                                            if (sender2.IsC && !sender2.Message.Equals('0'))
                                            {

                                                DataIsSave_ShowMessge = false;
                                                Clear_D_CtrlListText_UI();
                                                Clear_D_CtrlListText_Value();
                                                IsCheck_IsPDA = false;
                                                base.Title = BillName;
                                                if (GroupState2)
                                                {
                                                    GroupClick2(null, null);
                                                }

                                            }
                                            // The row is looked up by the click's Message_long;
                                            // when no row matches, the handler stops without
                                            // changing the controls.
                                            D_SqlRow = Get_DataRow(DataGirdView_Value.Tables[0], sender2.Message_long);

                                            if (D_SqlRow == null) return;

                                            //点击了列表中的某一行
                                            Bill_XMLID = D_SqlRow[CommonVariable.Goods_ConditionWZName].ToString();

                                            // The detail row's serialized control data, which
                                            // Data_ReadToControl parses into the detail controls.
                                            string M_Data = D_SqlRow[CommonVariable.Goods_DataStrName].ToString();

                                            if (Get_Ctrl_D_GoodsName_CtrlMessage() != null)
                                            {
                                                // When the goods-name control's Com_InputName flag
                                                // is true, the price columns prv_str_column1 and
                                                // prv_str_column2 are formatted by
                                                // Bill_IsNotShowPrice_Format before display.
                                                if ((bool)Ctrl_D_GoodsName.Ctrl_DataRow[CommonVariable.Com_InputName])
                                                {
                                                    M_Data = FunctionSet.Bill_IsNotShowPrice_Format(M_Data, "prv_str_column1");
                                                    M_Data = FunctionSet.Bill_IsNotShowPrice_Format(M_Data, "prv_str_column2");
                                                }
                                            }

                                            // The flag is held false while the controls are filled
                                            // and set back to true afterwards, so code reading it
                                            // during the fill sees the loading state.
                                            DataIsSave_ShowMessge = false;

                                            Data_ReadToControl(M_Data);

                                            DataIsSave_ShowMessge = true;

                                            // For a PDA-approved bill the list is set with true.
                                            // Otherwise it is set with false, but only when
                                            // CheckPower("4") passes.
                                            if (IsCheck_IsPDA)
                                            {
                                                LVGoods_LL_CanlickClick(null, new bool[] { true });

                                                this.Title = BillName + "(" + M_Main_ID + ")(已审核)";
                                            }
                                            else
                                            {
                                                if (CheckPower("4"))
                                                {
                                                    LVGoods_LL_CanlickClick(null, new bool[] { false });
                                                }
                                                this.Title = BillName + "(" + M_Main_ID + ")";
                                            }

                                            // A fresh snapshot of the header list and the clicked
                                            // row is passed by ref to the extension's EditBefore,
                                            // which may change it.
                                            Struct_EditBrforeData = new Struct_EditBrforeData();
                                            Struct_EditBrforeData.M_CtrlList = M_CtrlList;
                                            Struct_EditBrforeData.D_SqlRow = D_SqlRow;
                                            if (billExtension != null)
                                            {
                                                billExtension.EditBefore(this, Bill_XMLID, ref Struct_EditBrforeData);
                                            }

                                            LVGoods.RequestFocus();
                                        }
                                        catch (Exception MyEx)
                                        {
                                            // Error code 211 marks failures while loading a
                                            // clicked row for editing.
                                            FunctionSet.MessgeError(this, MyEx, "", "错误(211),列表按下编辑时错误。", "");
                                        }
                                    };
                                }

                            }
                            catch (Exception MyEx)
                            {
                                // Error code 2 marks failures in post-execute; the header lookups
                                // already made in the background are kept.
                                FunctionSet.MessgeError(this, MyEx, "", "错误(2),单据查询，保存，无值，进行值得实时查询错误。", BillName);
                            }
                        };
                        _task.Execute();
                    }
                    catch (Exception MyEx)
                    {
                        // Error code 148 marks failures while clearing or starting the task, as
                        // opposed to errors raised inside it.
                        FunctionSet.MessgeError(this, MyEx, "", "单据查询，保存，执行错误(148)", BillName ?? "");
                    }
                }
                else if (requestCode == 11 || requestCode == 88)
                {//添加-修改明细数据 返回值
                    // Applies the detail data returned by the edit screen. Code 88 reloads the
                    // bill data first, and both codes then write the returned string into the
                    // current detail row.
                    try
                    {
                        // LoadBillData runs before the row update, so the update below applies to
                        // freshly loaded data.
                        if (requestCode == 88)
                        {
                            LoadBillData();
                        }
                        // strForMSXG is the edited detail string; an empty string returns without
                        // saving.
                        string strs = data.GetStringExtra("strForMSXG");

                        if (strs == "")
                        {
                            return;
                        }

                        // The string goes into prv_Str_Column3 of D_SqlRow, the row set by the
                        // grid's item click handler.
                        D_SqlRow.BeginEdit();
                        D_SqlRow["prv_Str_Column3"] = strs;
                        D_SqlRow.EndEdit();

                        // Values are copied into a new row so that encryption is applied to the
                        // copy, not to D_SqlRow, which the grid keeps displaying.
                        DataRow newrow0 = D_SqlRow.Table.NewRow();

                        for (int i = 0; i < D_SqlRow.Table.Columns.Count; i++)
                        {
                            newrow0[i] = D_SqlRow[i];
                        }

                        FentaRix.FDataEncrypt.Encrypt(newrow0, FentaRix.FDataEncrypt.IsNewSqlite_PWType,"");


                        // The encrypted copy updates the SQLite record in SqliteConnXML whose
                        // Bill_XMLID matches the clicked row.
                        FunctionSet.Sqlite_UpdateDataRow(this, DataBaseConnection.SqliteConnXML, newrow0, "Bill_XMLID", "Bill_XMLID=" + Bill_XMLID);

                        try
                        {
                            //强制价格
                            if (Ctrl_D_Price != null)
                            {
                                // When the price control's ForceInputName flag is false, the price
                                // columns are formatted out before the column list is built.
                                // Errors here are ignored and the unformatted string is used.
                                if (!Convert.ToBoolean(Ctrl_D_Price.Ctrl_DataRow[ForceInputName]))
                                {
                                    strs = FunctionSet.Bill_IsNotShowPrice_Format(strs, "prv_str_column1");

                                    strs = FunctionSet.Bill_IsNotShowPrice_Format(strs, "prv_str_column2");
                                }
                            }
                        }
                        catch
                        {
                        }
                        // The display column list is rebuilt from the returned string and pushed
                        // to the adapter, and the grid is refreshed. NewAdapter must already
                        // exist, or the silent catch below ends the branch.
                        GoodsShowCSS = FunctionSet.Get_ShowColumnList(this, strs, false);


                        NewAdapter.ShowColumnCSS = GoodsShowCSS;

                        NewAdapter.NotifyDataSetChanged();
                        FunctionSet.MessgeError(this, null, "数据添加修改完成.");
                    }
                    catch
                    {

                    }
                }

            }
            catch (Exception MyEx)
            {
                // Error code 334 reports any exception that escaped a branch, including the
                // rethrow from the debug column check.
                FunctionSet.MessgeError(this, MyEx, "", "作业-元素数据代入时错误(334)", BillName ?? "");
            }
        }

        /// <summary>
        /// Copies one data row into every header control according to its CtrlType, reading the
        /// column named by SaveColumnName in the control's configuration. A null row changes
        /// nothing. Each control has its own try, so one bad column leaves that control as it was
        /// and the loop goes on.
        /// </summary>
        private void BindRowToControls(DataRow Row)
        {
            try
            {
                if (Row != null)
                {
                    for (int i = 0; i < M_CtrlList.Count; i++)
                    {
                        switch (M_CtrlList[i].CtrlType.ToString().Trim())
                        {
                            // Edit boxes are treated as dates here, and their text is always
                            // written as yyyy-MM-dd.
                            case "Edt"://编辑框
                                {
                                    try
                                    {
                                        if (Row.Table.Columns.Contains(M_CtrlList[i].Ctrl_DataRow[SaveColumnName].ToString()))
                                        {
                                            // The raw value and its column type are read only when
                                            // the column exists, so a missing column leaves the
                                            // control as it was.
                                            object tbvalue = Row[M_CtrlList[i].Ctrl_DataRow[SaveColumnName].ToString()];
                                            string TypeName = Row.Table.Columns[M_CtrlList[i].Ctrl_DataRow[SaveColumnName].ToString()].DataType.Name.ToString().ToLower();

                                            //日期规划化

                                            if (TypeName == "string")
                                            {

                                                {
                                                    // String values are normalized by length: 8
                                                    // characters as year(4) month(2) day(2), 6
                                                    // characters as year and month with day 1, and 4
                                                    // characters as a year with January 1. Strings of
                                                    // any other length go to Convert.ToDateTime as they
                                                    // are.
                                                    if (tbvalue.ToString().Length == 8)
                                                    {
                                                        tbvalue = new DateTime(Convert.ToInt32(tbvalue.ToString().Substring(0, 4)),
                                                                              Convert.ToInt32(tbvalue.ToString().Substring(4, 2)),
                                                                              Convert.ToInt32(tbvalue.ToString().Substring(6, 2)));
                                                    }
                                                    else if (tbvalue.ToString().Length == 6)
                                                    {
                                                        tbvalue = new DateTime(Convert.ToInt32(tbvalue.ToString().Substring(0, 4)),
                                                                              Convert.ToInt32(tbvalue.ToString().Substring(4, 2)),
                                                                              1);
                                                    }
                                                    else if (tbvalue.ToString().Length == 4)
                                                    {
                                                        tbvalue = new DateTime(Convert.ToInt32(tbvalue),
                                                                              1,
                                                                              1);
                                                    }
                                                }
                                            }
                                            // A value that cannot become a DateTime throws, and
                                            // the catch leaves this control's text unchanged.
                                            M_CtrlList[i].ShowText = Convert.ToDateTime(tbvalue).ToString("yyyy-MM-dd");

                                            //显示
                                            if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                            {
                                                ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                break;
                            // Drop-downs and "Mon" controls take ReturnID from the SaveColumnName
                            // column and the shown text from the ShowColumnName column.
                            case "Spi"://下拉框
                            case "Mon":
                                {
                                    try
                                    {
                                        M_CtrlList[i].ReturnID = Row[M_CtrlList[i].Ctrl_DataRow[SaveColumnName].ToString()].ToString();

                                        M_CtrlList[i].ShowText = Row[M_CtrlList[i].Ctrl_DataRow[ShowColumnName].ToString()].ToString();

                                        //显示
                                        if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                        {
                                            ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                break;
                            default:
                                {
                                    try
                                    {
                                        // The type name is compared exactly here, unlike the
                                        // lower-cased compare in the edit box branch. Double,
                                        // Int32, Int64 and Decimal columns are formatted with
                                        // DecmailToString, and every other type uses ToString.
                                        string TypeName = Row.Table.Columns[M_CtrlList[i].Ctrl_DataRow[SaveColumnName].ToString()].DataType.Name;

                                        if (TypeName == "Double" || TypeName == "Int32" || TypeName == "Int64" || TypeName == "Decimal")
                                        {
                                            M_CtrlList[i].ShowText = FunctionSet.DecmailToString(Row[M_CtrlList[i].Ctrl_DataRow[SaveColumnName].ToString()].ToString());

                                            //显示
                                            if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                            {
                                                ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                            }
                                        }
                                        else
                                        {
                                            M_CtrlList[i].ShowText = Row[M_CtrlList[i].Ctrl_DataRow[SaveColumnName].ToString()].ToString();

                                            //显示
                                            if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                            {
                                                ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                break;
                        }


                    }
                }

            }
            catch (Exception MyEx)
            {
                FunctionSet.MessgeError(this, MyEx, "", "作业-元素数据代入时错误(337)", BillName ?? "");
            }
        }

        //ComBox改变
        public void ComBox_TextChanged(object sender, EventArgs e)
        {
            // Copies the sender's text into its CtrlMessage, lets the extension react, then
            // handles date inputs. Any exception is ignored.
            try
            {
                EditText txt_Sender = (EditText)sender;
                //文本控件类型
                int Ctrl_ColorIndex = Convert.ToInt16(txt_Sender.Tag);
                FentaRix.Struct_Class.CtrlMessage Message;
                // The EditText's Tag uses the same index encoding as IndexID: 0 or more indexes
                // M_CtrlList, and -(100 + i) indexes D_CtrlList[i].
                if (Ctrl_ColorIndex >= 0)
                {
                    Message = M_CtrlList[Ctrl_ColorIndex];
                }
                else
                {
                    Ctrl_ColorIndex = Math.Abs(Ctrl_ColorIndex) - 100;
                    Message = D_CtrlList[Ctrl_ColorIndex];
                }
                // ShowText is updated before the extension runs, so the extension sees the new
                // text.
                Message.ShowText = txt_Sender.Text;
                if (billExtension != null)
                {
                    try
                    {
                        // The extension's bool argument is true for header controls and false for
                        // detail controls; both lists are passed by ref.
                        if (!M_CtrlList.Contains(Message))
                        {
                            billExtension.ComBoxText_Change(this, false, ref Message, ref M_CtrlList, ref D_CtrlList);
                        }
                        else
                        {
                            billExtension.ComBoxText_Change(this, true, ref Message, ref M_CtrlList, ref D_CtrlList);
                        }
                    }
                    catch (Exception MyEx)
                    {
                        FunctionSet.MessgeError(this, MyEx, "错误" + System.Environment.NewLine + MyEx.Message, "错误", BillName ?? "");
                        // After an extension error the method returns, so the date handling below
                        // is skipped.
                        return;
                    }

                }
                // When the input type's string is "Datetime", any non-empty text is cleared and
                // ShowText emptied. Setting Text raises this handler again with empty text, and
                // this check then stops it.
                if (!"".Equals(txt_Sender.Text))
                {
                    if ("Datetime".Equals(txt_Sender.InputType.ToString()))
                    {

                        Message.ShowText = "";
                        if (txt_Sender.Text != Message.ShowText)
                        {
                            txt_Sender.Text = Message.ShowText;
                        }
                    }
                }
            }
            catch
            {
            }
        }

    }


}
