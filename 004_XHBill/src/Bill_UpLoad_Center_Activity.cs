/*
 * Shows locally stored scanned bills from SQLite, filtered by state, bill type and a date range,
 * and lets the user open, delete or re-upload the checked ones. The filter fields are read-only
 * pickers filled by dialogs. The select button clears the list adapter and calls BillSelect once
 * for each chosen bill type; BillSelect appends one row per record and stores that bill's table
 * and column metadata in the row's Object fields. Delete and upload read those fields back for
 * each checked row. Upload runs UpLoadBills on a background task after a confirmation dialog,
 * sends all UI work through RunOnUiThread, stops early when IsRun is cleared by the progress
 * dialog's cancel button, and ends by re-querying and calling Auto_Bill_Class.Auto_UpdateBill.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    [Activity(Label = "单据上传中心")]
    public class Bill_UpLoad_Center_Activity : Activity
    {
        /// <summary>
        /// Shared by both date fields. It starts true, so the first time either date field gains
        /// focus no picker opens; after that, every gain of focus opens the picker as well as any
        /// click.
        /// </summary>
        private bool FZ_IsClick = true;
        /// <summary>
        /// Cancellation flag shared between threads. StartUpLoad sets it true, CancelUpLoad clears
        /// it on the UI thread, and the UpLoadBills loop on the background task checks it once per
        /// row.
        /// </summary>
        bool IsRun = true;

        /// <summary>
        /// Stays null unless the running instance implements the interface itself. When it is null,
        /// the colour-size and SN branches in upload and delete do nothing for that row.
        /// </summary>
        private IBill_UpLoad_Center_Activity IClassIn; //单据行接口，调用单据重写方法

        private EditText Txt_State;
        private EditText Txt_BillType;
        private EditText Txt_Date1;
        private EditText Txt_Date2;
        private ListView List_Bill;

        private string[] BillTypes;

        private CheckBox Chk_All;

        private Button Btn_Select;

        private User_ProgressBarDialog UpLoadDialog;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate(Bundle bundle)
        {
            #region 设置界面

            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.Bill_UpLoad_Center);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            #endregion

            #region 写数据

            try
            {
                #region 接口传参

                try
                {
                    // The cast succeeds only for a subclass that also implements the interface, so
                    // the test keeps the base activity usable on its own.
                    if (this is IBill_UpLoad_Center_Activity)
                    {
                        IClassIn = (IBill_UpLoad_Center_Activity) this;
                    }
                }
                catch
                {
                }

                #endregion

                //返回
                var IBtn_BillClose = FindViewById<Button>(Resource.Id.Bill_Center_BtnLeft);
                IBtn_BillClose.Click += (s1, e1) => { Finish(); };

                Btn_Select = FindViewById<Button>(Resource.Id.Bill_Center_Btn_Select);
                var Btn_Del = FindViewById<Button>(Resource.Id.Bill_Center_Btn_Del);
                var Btn_UpLoad = FindViewById<Button>(Resource.Id.Bill_Center_Btn_UpData);

                //列表
                var Lin = FindViewById<LinearLayout>(Resource.Id.Bill_Center_LinearLayout_AddListView);
                // The list is built in code and added to a layout container. Its LayoutParameters
                // are changed only after AddView, because Android assigns default layout params
                // while adding the view.
                List_Bill = new User_ListView(this, null);
                Lin.AddView(List_Bill);
                List_Bill.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                List_Bill.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                ((ViewGroup.MarginLayoutParams) List_Bill.LayoutParameters).SetMargins(3, 3, 3, 3);
                Txt_State = FindViewById<EditText>(Resource.Id.Bill_Center_EditText_State);
                Txt_Date1 = FindViewById<EditText>(Resource.Id.Bill_Center_EditText_Date1);
                Txt_Date2 = FindViewById<EditText>(Resource.Id.Bill_Center_EditText_Date2);
                Txt_BillType = FindViewById<EditText>(Resource.Id.Bill_Center_EditText_BillType);
                FindViewById<TextView>(Resource.Id.Bill_Center_TextView1);
                FindViewById<TextView>(Resource.Id.Bill_Center_TextView2);
                FindViewById<TextView>(Resource.Id.Bill_Center_TextView_BillType);
                Chk_All = FindViewById<CheckBox>(Resource.Id.Bill_Center_checkBox_ALL);
                List_Bill.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                Chk_All.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                // Sets every adapter row's check to the box's state and redraws. Setting Checked
                // in code also raises this event, so BillState_OnClick clearing the box unchecks
                // all rows too. Any error, such as a missing adapter, is swallowed.
                Chk_All.CheckedChange += (e, i) =>
                    {
                        try
                        {
                            var ViewAdapter = (GridViewAdapter) List_Bill.Adapter;
                            for (var j = 0; j < ViewAdapter.Count; j++)
                            {
                                ViewAdapter.SetCheckValue(j, Chk_All.Checked);
                            }
                            ViewAdapter.NotifyDataSetChanged();
                        }
                        catch
                        {
                        }
                    };
                // InputTypes.Null with a hidden cursor stops the keyboard from opening, so these
                // four fields act only as picker triggers whose Click handlers fill them.
                Txt_State.SetCursorVisible(false);
                Txt_State.InputType = InputTypes.Null;
                Txt_BillType.SetCursorVisible(false);
                Txt_BillType.InputType = InputTypes.Null;
                Txt_Date1.SetCursorVisible(false);
                Txt_Date1.InputType = InputTypes.Null;
                Txt_Date2.SetCursorVisible(false);
                Txt_Date2.InputType = InputTypes.Null;
                Txt_BillType.Click += BillType_OnClick;

                Txt_Date1.FocusChange += DateTime_FocusChange;
                Txt_Date1.Click += DateTime_OnClick;
                Txt_Date2.FocusChange += DateTime_FocusChange;
                Txt_Date2.Click += DateTime_OnClick;
                // Both dates start at today. BillSelect adds one day to the end date, so the
                // default range covers all of today.
                Txt_Date1.Text = DateTime.Today.ToString("yyyy-MM-dd");
                Txt_Date2.Text = DateTime.Today.ToString("yyyy-MM-dd");
                Txt_State.Click += BillState_OnClick;
                try
                {
                    // The initial state filter is the "未识别" option, which the select handler turns
                    // into its widest state condition.
                    Txt_State.Text = "未识别";
                }
                catch
                {
                }

                //是否停止线程？
                if (Auto_Bill_Class.AutoThread_IsRun != 0)
                {
                    Auto_Bill_Class.AutoThread_IsStop = true;
                    FunctionSet.MessgeError(this, null, "请关闭图片自动上传功能，再执行此操作", "", "", true);
                }

                //读方案单据,拼接字符串
                try
                {
                    // Holds one slot more than the scheme rows because index 0 is the "全部" (all)
                    // entry. For example, 3 rows in Bill_REG_SchemeType give a length of 4 with
                    // titles at indices 1 to 3. If the table is missing, the catch leaves
                    // BillTypes null.
                    BillTypes =
                        new string[
                            CommonVariable.DataSet_XML_Message.Tables["Bill_REG_SchemeType"].Rows.Count + 1];

                    BillTypes[0] = "全部";
                    for (var i = 0; i < CommonVariable.DataSet_XML_Message.Tables["Bill_REG_SchemeType"].Rows.Count;
                        i++)

                    {
                        BillTypes[i + 1] =
                            CommonVariable.DataSet_XML_Message.Tables["Bill_REG_SchemeType"].Rows[i]["Scheme_Title"]
                                .ToString();
                    }
                    Txt_BillType.Text = "全部";
                }
                catch
                {
                }

                // Builds a SQL where fragment from the state, then loads one bill type or all of
                // them into the shared adapter. BillSelect extends the fragment with its date and
                // OpenID conditions.
                Btn_Select.Click += (s1, e1) =>
                    {
                        try
                        {
                            var BillState = "";
                            var ViewAdapter = (GridViewAdapter) List_Bill.Adapter;
                            // The list is cleared first because BillSelect only appends. With "全部"
                            // selected, the results of several bill types pile up in one list.
                            ViewAdapter.GoodsList.Clear();
                            ViewAdapter.NotifyDataSetChanged();
                            // "未上传" and "上传成功" filter on the state text itself, and "未识别"
                            // builds its own filter below.
                            if (Txt_State.Text.Trim() == "未上传" || Txt_State.Text.Trim() == "上传成功")
                            {
                                BillState = " where BillState = '" + Txt_State.Text.Trim() + "' ";
                            }
                            // This option also matches '查无此单据' and rows whose BillState is null or
                            // empty (ifnull(...,'') = ''). Any other state text leaves BillState
                            // empty, so there is no state condition.
                            if (Txt_State.Text.Trim() == "未识别")
                            {
                                BillState =
                                    " where ( BillState = '未识别' or BillState = '查无此单据' or ifnull(billstate,'') = '' )  ";
                            }
                            if (Txt_BillType.Text == "全部")
                            {
                                // Starts at 1 to skip the "全部" entry at index 0. Each real title
                                // is queried separately with the same state fragment.
                                for (var j = 1; j < BillTypes.Length; j++)
                                {
                                    BillSelect(BillTypes[j], BillState);
                                }
                            }
                            else
                            {
                                BillSelect(Txt_BillType.Text, BillState);
                            }
                        }
                        catch (Exception ex)
                        {
                            FunctionSet.MessgeError(this, ex, "", "查询单据出错：", "", true);
                        }
                    };

                //GridView样式
                var ViewAdapter_Y = new GridViewAdapter(this, "", "", new List<GridViewType>(), new List<string>(),
                    true, false, false);
                ViewAdapter_Y.Lab_TextSize = ViewAdapter_Y.Lab_TextSize + CommonVariable.System_TextSize;
                List_Bill.Adapter = ViewAdapter_Y;
                // Opens BillSelect_Goods_Activity for the tapped row and passes metadata that
                // BillSelect stored in the row. TempBarcode is that row's value in its barcode
                // column (Object1), and the other extras come from Object2 to Object12 as stored
                // there.
                List_Bill.ItemClick += (s1, e1) =>
                    {
                        var imm =
                            (InputMethodManager) GetSystemService(InputMethodService);
                        imm.HideSoftInputFromWindow(List_Bill.WindowToken, HideSoftInputFlags.None);
                        imm.Dispose();
                        try
                        {
                            // Indexes the adapter by the clicked position; a stale position or a
                            // missing field throws and is reported through MessgeError.
                            var Item = ((GridViewAdapter) List_Bill.Adapter)[e1.Position];
                            var intent = new Intent(this, typeof(BillSelect_Goods_Activity));
                            var bundle1 = new Bundle();
                            bundle1.PutString("TempBarcode", Item.SourceRow[Item.Object1.ToString()].ToString());
                            bundle1.PutString("ReturnSave", Item.Object8.ToString());
                            bundle1.PutString("ReturnID", "");
                            bundle1.PutString("Table_MD_Barcode", Item.Object2.ToString());
                            bundle1.PutString("Bill_Cls_No", Item.Object4.ToString());
                            bundle1.PutString("Table_ID", Item.Object6.ToString());
                            bundle1.PutString("Table_IFColumn", Item.Object5.ToString());
                            bundle1.PutString("Table_IFPrint", "");
                            bundle1.PutBoolean("New_PDA_IsTrace_Barcode", true);
                            bundle1.PutString("Open_ACT_BillName", Item.Object3.ToString());
                            // The class name stays empty, so the target activity receives "" for
                            // Open_ACT_Class.
                            var OpenClass = "";
                            bundle1.PutString("Open_ACT_Class", OpenClass);
                            bundle1.PutString("Open_ACT_Order_NO", "");
                            bundle1.PutString("Open_ACT_Is_Create", "");
                            bundle1.PutString("Open_ACT_Create_Order_BillNO", Item.Object9.ToString());
                            bundle1.PutString("Open_ACT_Create_Order_MD_Code", Item.Object11.ToString());
                            bundle1.PutString("Open_ACT_Create_Order_BD_Code", Item.Object12.ToString());
                            intent.PutExtras(bundle1);
                            StartActivity(intent);
                        }
                        catch (Exception ex)
                        {
                            FunctionSet.MessgeError(this, ex, "", "", "", true);
                        }
                    };

                //删除任务

                Btn_Del.Click += (s2, e2) =>
                    {
                        var imm48 =
                            (InputMethodManager) GetSystemService(InputMethodService);
                        imm48.HideSoftInputFromWindow(Btn_Del.WindowToken, HideSoftInputFlags.None);
                        imm48.Dispose();
                        try
                        {
                            // Deletion is refused only when the PDA_UPLOADSWITCH record exists and
                            // its SwitchState is "0". A missing record or a failed lookup leaves
                            // IsOnLine true and allows the delete.
                            var IsOnLine = true;
                            try
                            {
                                var Bill_New_2 = FunctionSet.Open_Bill("PDA_UPLOADSWITCH");
                                if (Bill_New_2 != null)
                                {
                                    if (Bill_New_2["SwitchState"].ToString() == "0")
                                    {
                                        IsOnLine = false;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            if (IsOnLine == false)
                            {
                                FunctionSet.MessgeError(this, null, "请在线清除数据", "", "", true);
                                return;
                            }
                            //警告用户：是否删除
                            var dialog = new User_Dialog(this, Resource.Style.MyDialog);
                            dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                            dialog.SetMessage("您确定要删除选中的记录吗？");
                            // The delete itself happens only in DeleteSelected, which runs on the
                            // confirm button. Cancel does nothing.
                            dialog.SetButton2("确定", DeleteSelected);
                            dialog.SetButton1("取消", (se4, ev4) => { });
                            dialog.Show();
                        }
                        catch (Exception ex)
                        {
                            FunctionSet.MessgeError(this, ex, "", "选中数据删除失败", "", true);
                        }
                    };

                //上传任务
                Btn_UpLoad.Click += (s1, e1) =>
                    {
                        var imm89 =
                            (InputMethodManager) GetSystemService(InputMethodService);
                        imm89.HideSoftInputFromWindow(Btn_UpLoad.WindowToken, HideSoftInputFlags.None);
                        imm89.Dispose();
                        try
                        {
                            try
                            {
                                //上传任务
                                if (!FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, true))
                                {
                                    FunctionSet.MessgeError(this, null, "请在WIFI环境下操作", "", "", true);
                                    return;
                                }

                                // When the background bill thread is running, this sets its stop
                                // flag and calls Auto_UpdateBill with false, then checks the
                                // running flag again. If it is still nonzero, the user sees the
                                // busy message and no upload starts.
                                if (Auto_Bill_Class.AutoThread_IsRun != 0)
                                {
                                    Auto_Bill_Class.AutoThread_IsStop = true;
                                    Auto_Bill_Class.Auto_UpdateBill(this, false);
                                }

                                if (Auto_Bill_Class.AutoThread_IsRun != 0)
                                {
                                    RunOnUiThread(ShowServerBusy);
                                    return;
                                }
                                var imm = (InputMethodManager) GetSystemService(InputMethodService);
                                imm.HideSoftInputFromWindow(Btn_UpLoad.WindowToken, HideSoftInputFlags.None);
                                imm.Dispose();
                                try
                                {
                                    var dialog = new User_Dialog(this, Resource.Style.MyDialog);
                                    dialog.SetTitle("上传确认");
                                    dialog.SetMessage("确认上传单据吗？");
                                    // StartUpLoad runs only when the user confirms. It creates the
                                    // progress dialog and starts the background task.
                                    dialog.SetButton2("确定", StartUpLoad);
                                    dialog.SetButton1("取消", (se, ev) => { });
                                    dialog.Show();
                                }
                                catch (Exception ex)
                                {
                                    FunctionSet.MessgeError(this, ex, "", "", "Dialog方法出错，再试", true);
                                }
                            }
                            catch (Exception ex)
                            {
                                FunctionSet.MessgeError(this, ex, "", "重上传失败", "", true);
                            }
                        }
                        catch
                        {
                        }
                    };
            }
            catch
            {
            }

            #endregion
        }

        #region 其他方法

        /// <summary>
        ///     查询单据类型对应的扫描记录
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BillSelect(string BillType, string Str_Where)
        {
            // Appends the records of one bill type to the adapter without clearing it. The type's
            // Bill_Cls_No comes from the scheme tables in CommonVariable.DataSet_XML_Message, and
            // the table, columns and query come from there too. Every failure, including an
            // unknown title, is reported with the bill type in the message.
            try
            {
                var GirdView_Data = new DataTable();

                // Select(...)[0] throws when no scheme row has this title. The outer catch then
                // reports the error and nothing is appended.
                var BillClassNo = CommonVariable.DataSet_XML_Message.Tables["Bill_REG_SchemeType"]
                    .Select("Scheme_Title='" + BillType + "' ")[0]["Bill_Cls_No"].ToString();
                var SqliteTableInfo =
                    CommonVariable.DataSet_XML_Message.Tables["Bill_MD_Scheme_Central"]
                        .Select("Bill_Cls_No=" + BillClassNo);
                var SqliteViewInfo =
                    CommonVariable.DataSet_XML_Message.Tables["Bill_REG_Scheme_Bar_Struct"]
                        .Select("Bill_Cls_No=" + BillClassNo);
                // Returns silently, adding no rows, when either the central scheme row or the
                // bar-struct row is missing for this class number.
                if (SqliteTableInfo.Length == 0 || SqliteViewInfo.Length == 0)
                {
                    return;
                }

                var MDCode = "";
                var FZTable = "";
                var SNTable = "";
                var BDCode = "";
                var TableInfo =
                    CommonVariable.DataSet_XML_Message.Tables["Bill_REG_Scheme_Table"]
                        .Select("Bill_Cls_No=" + BillClassNo);
                try
                {
                    MDCode = SqliteTableInfo[0]["MD_Code"].ToString();
                    try
                    {
                        FZTable = TableInfo[0]["Table_Name"].ToString();
                    }
                    catch
                    {
                    }
                    // When Table_Name is empty or unreadable, the detail table name falls back to
                    // Bill_Cls_Des plus "_" plus MDCode. This value becomes Object13, the table
                    // DeleteSelected passes to Delete_FZ_Deatil.
                    if (FZTable == "")
                    {
                        FZTable = TableInfo[0]["Bill_Cls_Des"].ToString() + "_" + MDCode;
                    }
                    BDCode = SqliteViewInfo[0]["BD_Code"].ToString();
                }
                catch
                {
                }

                var OpenIDColumn = SqliteTableInfo[0]["OpenID_Column"].ToString().Trim();
                // Def14 names a column of the main table. When it is set, each row's value in that
                // column becomes Object5, and the column name itself becomes Object10, which
                // UpLoadBills uses as KeyColumn.
                var PdaSaveTableColumn = SqliteTableInfo[0]["Def14"].ToString().Trim();
                var BarcodeColumn = SqliteTableInfo[0]["Barcode_Column"].ToString().Trim();
                var DateColumn = SqliteTableInfo[0]["Date_Column"].ToString().Trim();
                var TableName = SqliteTableInfo[0]["Table_Name"].ToString().Trim();
                var DetailTable = SqliteViewInfo[0]["Table_Name"].ToString().Trim();
                // The show-column spec gets "|" + bill type + "|" appended before
                // Get_ShowColumnList reads it, once per row.
                var ShowColumn = SqliteTableInfo[0]["Show_Column"].ToString() + "|" + BillType + "|";
                var BillName = SqliteViewInfo[0]["Bill_Name"].ToString();
                var DetailKeyColumn = SqliteViewInfo[0]["Key_Column"].ToString();
                var ColumnInfo =
                    CommonVariable.DataSet_XML_Message.Tables["Bill_REG_Scheme_Column"]
                        .Select("Bill_Cls_No=" + BillClassNo + " and Column_Name='" + BarcodeColumn + "' ");
                // Stays "" when the barcode column is not listed in Bill_REG_Scheme_Column. It is
                // stored as Object6 and passed to SetSqliteValue when deleting.
                var BarcodeDataType = "";
                if (ColumnInfo.Length != 0)
                {
                    BarcodeDataType = ColumnInfo[0]["Column_Type"].ToString();
                }

                //日期条件
                var DateFormat = "yyyy-MM-dd";
                // When the date column is compared as a string, the bounds carry a time part. The
                // picked dates are at midnight, so the bounds end in 00:00:00.
                if (CommonVariable.Select_Bill_DateIsString)
                {
                    DateFormat = "yyyy-MM-dd HH:mm:ss";
                }
                // Adds a half-open range, joined with " where " or " and " depending on whether a
                // state fragment already exists. A range from day A to day B becomes >= A and < B
                // plus one day, so every time on day B is included. Only tables with a configured
                // date column get this range.
                if (DateColumn != "")
                {
                    Str_Where = Str_Where + (Str_Where == "" ? " where " : " and ") + DateColumn + " >= '" +
                                Convert.ToDateTime(Txt_Date1.Text).ToString(DateFormat) + "' and " + DateColumn +
                                " < '" + Convert.ToDateTime(Txt_Date2.Text).AddDays(1).ToString(DateFormat) + "' ";
                }

                var SQL = "select * from " + TableName + " " + Str_Where;
                // The OpenID filter is added only when the table has an OpenID column, an OpenID
                // is set, IsShowOpenCreate is true, and the PDA_OPENIDSWITCH record has
                // SwitchState "0". A failed switch lookup skips it.
                if (!string.IsNullOrWhiteSpace(OpenIDColumn) && !string.IsNullOrWhiteSpace(CommonVariable.OpenID) &&
                    CommonVariable.IsShowOpenCreate)
                {
                    try
                    {
                        var OpenSwitch = FunctionSet.Open_Bill("PDA_OPENIDSWITCH");
                        if (OpenSwitch != null && OpenSwitch["SwitchState"].ToString() == "0")
                        {
                            // Str_Where already includes any date range, so its emptiness decides
                            // between starting a where clause and appending with and.
                            if (string.IsNullOrWhiteSpace(Str_Where.Trim()))
                            {
                                SQL += " where ";
                            }
                            else
                            {
                                SQL += " and ";
                            }
                            // Single quotes in the OpenID are doubled so the value stays one SQL
                            // string literal.
                            SQL = SQL + "ifnull(" + OpenIDColumn + ",'') = '" +
                                  CommonVariable.OpenID.Replace("'", "''") + "' ";
                        }
                    }
                    catch
                    {
                    }
                }

                GirdView_Data = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Disk, SQL, false, "", 60, false,
                    true);

                var ViewAdapter = (GridViewAdapter) List_Bill.Adapter;

                for (var i2 = 0; i2 < GirdView_Data.Rows.Count; i2++)
                {
                    // Each row keeps its source record and, in numbered Object fields, the
                    // metadata later calls need. Object1 is the barcode column, Object2 the detail
                    // table, Object4 the detail key column, Object6 the barcode type and Object7
                    // the main table. Object8 is the bill type and Object9 the class number.
                    // Object13 and Object14 are the tables for colour-size and SN detail deletes;
                    // Object14 is always "" here.
                    var Row22 = new GridViewType();
                    Row22.ItemShowColumnCSS = FunctionSet.Get_ShowColumnList(this, ShowColumn, false);
                    Row22.SourceRow = GirdView_Data.Rows[i2];
                    Row22.CheckedValue = false;
                    Row22.Object1 = BarcodeColumn;
                    Row22.Object2 = DetailTable;
                    Row22.Object3 = BillName;
                    Row22.Object4 = DetailKeyColumn;
                    if (PdaSaveTableColumn != "")
                    {
                        Row22.Object5 = GirdView_Data.Rows[i2][PdaSaveTableColumn].ToString();
                    }
                    else
                    {
                        Row22.Object5 = "";
                    }
                    Row22.Object6 = BarcodeDataType;
                    Row22.Object7 = TableName;
                    Row22.Object8 = BillType;
                    Row22.Object9 = BillClassNo;
                    Row22.Object10 = PdaSaveTableColumn;
                    Row22.Object11 = MDCode;
                    Row22.Object12 = BDCode;
                    Row22.Object13 = FZTable;
                    Row22.Object14 = SNTable;

                    ViewAdapter.AddItem(Row22);
                }
                ((GridViewAdapter) List_Bill.Adapter).NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "查询单据出错：" + BillType, "", true);
            }
        }


        /// <summary>
        ///     日期字段失去焦点触发捕获事件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DateTime_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Opens the picker only on gaining focus, and only after the first focus gain has
            // cleared FZ_IsClick.
            if (sender == null)
            {
                return;
            }
            if (e.HasFocus)
            {
                if (FZ_IsClick == false)
                {
                    DateTime_OnClick(sender, e);
                }
                FZ_IsClick = false;
            }
        }

        /// <summary>
        ///     日期字段输入事件捕获事件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DateTime_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Also runs from the focus handler, where sender is the same EditText. The picker
                // starts at the field's date, and unparseable text throws into the empty catch, so
                // no dialog appears.
                var EDate = (EditText) sender;
                var imm =
                    (InputMethodManager) GetSystemService(InputMethodService);
                imm.HideSoftInputFromWindow(EDate.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                var NewDataPicker = new DatePicker(this);
                NewDataPicker.CalendarViewShown = false;
                NewDataPicker.DateTime = Convert.ToDateTime(EDate.Text);

                var dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("选择日期");
                dialog.SetMessageView(NewDataPicker);
                dialog.SetButton1("取消", (se, ev) => { });
                // "今天" writes today's date and "确定" writes the picked date, both as yyyy-MM-dd,
                // the format BillSelect parses with Convert.ToDateTime.
                dialog.SetButton2("今天", (se, ev) => { EDate.Text = DateTime.Today.ToString("yyyy-MM-dd"); });
                dialog.SetButton3("确定", (se, ev) => { EDate.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd"); });
                dialog.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        ///     选择单据状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BillState_OnClick(object sender, EventArgs e)
        {
            try
            {
                var txtViewDate = (EditText) sender;
                var imm =
                    (InputMethodManager) GetSystemService(InputMethodService);
                imm.HideSoftInputFromWindow(txtViewDate.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                // These three texts must match the comparisons in the select handler exactly. Any
                // other text would add no state condition at all.
                var States = new string[3];
                States[0] = "未识别";
                States[1] = "未上传";
                States[2] = "上传成功";
                var dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("选择条件");
                dialog.SetListView_CheckBox(States, (s1, e1) =>
                    {
                        Txt_State.Text = States[e1.Position];
                        // Clearing the select-all box also raises its CheckedChange handler, which
                        // unchecks every row currently listed.
                        Chk_All.Checked = false;
                    }, false, false, true);
                dialog.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        ///     选择单据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BillType_OnClick(object sender, EventArgs e)
        {
            try
            {
                var txtView = (EditText) sender;
                var imm =
                    (InputMethodManager) GetSystemService(InputMethodService);
                imm.HideSoftInputFromWindow(txtView.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();

                var dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("选择条件");
                // The list includes "全部" at index 0, which the select handler treats as every bill
                // type. When BillTypes is null, the dialog call fails silently in the catch.
                dialog.SetListView_CheckBox(BillTypes, (s1, e1) => { Txt_BillType.Text = BillTypes[e1.Position]; },
                    false, false, true);
                dialog.Show();
            }
            catch
            {
            }
        }

        #endregion

        #region 线程及其他方法

        /// <summary>
        /// Runs on a background task. It walks the adapter rows in order and uploads each checked
        /// one through the colour-size, SN or standard path, counts successes in UpNumber, then
        /// posts the result message and the follow-up auto update to the UI thread. Any exception
        /// ends the whole loop; the rows after it are not processed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpLoadBills(object e, Context i)
        {
            var IsOnLine = (bool) e;
            try
            {
                var ViewAdapter = (GridViewAdapter) List_Bill.Adapter;
                var UpNumber = 0;
                for (var i5 = 0; i5 < ViewAdapter.Count; i5++)
                {
                    // The adapter and the dialog belong to the UI thread, so the progress text is
                    // posted to it rather than set directly from the task.
                    RunOnUiThread(() =>
                        {
                            UpLoadDialog.SetMessage("数据处理中：" + (i5 + 1) + "/" + ViewAdapter.Count + " ");
                        });
                    // Cancellation is checked once per row. The exception with message "ThrowNew"
                    // jumps to the catch, which dismisses the dialog without an error message.
                    if (IsRun == false)
                    {
                        throw new Exception("ThrowNew");
                    }
                    if (ViewAdapter[i5].CheckedValue == false)
                    {
                        continue;
                    }
                    // Checked rows whose source record has "未上传" in its NullUpload column are
                    // skipped.
                    if (ViewAdapter[i5].SourceRow["NullUpload"].ToString() == "未上传") continue;

                    var BarcodeData = ViewAdapter[i5].SourceRow[ViewAdapter[i5].Object1.ToString()].ToString();
                    var BillClassNo = ViewAdapter[i5].Object9.ToString();
                    var BillType = ViewAdapter[i5].Object8.ToString();
                    var KeyColumn = ViewAdapter[i5].Object10.ToString();
                    var MainTable = ViewAdapter[i5].Object7.ToString();
                    var DetailTable = ViewAdapter[i5].Object2.ToString();
                    var BarcodeColumn = ViewAdapter[i5].Object1.ToString();
                    var BarcodeDataType = ViewAdapter[i5].Object6.ToString();
                    var DetailKeyColumn = ViewAdapter[i5].Object4.ToString();

                    // Re-reads the scheme rows by class number. When either table has no matching
                    // row, [0] throws and aborts the whole upload through the outer catch.
                    var TempRow3 =
                        CommonVariable.DataSet_XML_Message.Tables["Bill_MD_Scheme_Central"]
                            .Select("Bill_Cls_No=" + BillClassNo)[0];
                    var TempRow34 =
                        CommonVariable.DataSet_XML_Message.Tables["Bill_REG_Scheme_Bar_Struct"]
                            .Select("Bill_Cls_No=" + BillClassNo)[0];
                    var MainIsEnable = Convert.ToBoolean(TempRow3["Is_Enable"]);
                    var DetailIsEnable = Convert.ToBoolean(TempRow34["Is_Enable"]);
                    var BillTitle = TempRow3["Bill_Cls_Des"].ToString();
                    var DetailTitle = TempRow34["Bill_Cls_Des"].ToString();
                    var BillKey = TempRow34["Tab_BillID"].ToString();
                    var BillHead = TempRow3["Tab_Forpick"].ToString();
                    var DetailHead = TempRow34["Tab_Forpick"].ToString();
                    var MDCode = TempRow3["MD_Code"].ToString();
                    var DateColumn = "";
                    var BDCode = TempRow34["BD_Code"].ToString();
                    var PrintNumber = TempRow34["Tab_TallyOut"].ToString();
                    try
                    {
                        DateColumn = TempRow3["Date_Column"].ToString();
                    }
                    catch
                    {
                    }
                    // Defaults to "string"; it is replaced by the Column_Type of Code_Column when
                    // that column is configured and found.
                    var CodeDataType = "string";
                    var CodeColumn = TempRow3["Code_Column"].ToString();
                    if (CodeColumn != "")
                    {
                        try
                        {
                            CodeDataType =
                                CommonVariable.DataSet_XML_Message.Tables["Bill_REG_Scheme_Column"]
                                    .Select("Bill_Cls_No=" + BillClassNo + " and Column_Name='" + CodeColumn + "' ")[0]
                                    ["Column_Type"].ToString();
                        }
                        catch
                        {
                        }
                    }

                    var reValue = new List<string>();
                    // Is_ColorSize takes precedence over Is_OpenSN. Both paths need IClassIn;
                    // without it reValue stays empty and the row does not count.
                    if (FentaRix.Global_Variables.Is_ColorSize)
                    {
                        if (IClassIn != null)
                        {
                            reValue = IClassIn.UpLoad_FZ(null, i, BillClassNo, BillType, MDCode, CodeDataType,
                                KeyColumn, BillTitle, DetailTitle, MainTable, DetailTable, BarcodeData, BarcodeColumn,
                                BarcodeDataType, DetailKeyColumn, BillKey, PrintNumber, BillHead, DetailHead,
                                MainIsEnable, DetailIsEnable, false, DateColumn, false);
                        }
                    }
                    else if (FentaRix.Global_Variables.Is_OpenSN)
                    {
                        if (IClassIn != null)
                        {
                            reValue = IClassIn.UpLoad_SN(null, i, BillClassNo, BillType, MDCode, CodeDataType,
                                KeyColumn, BillTitle, DetailTitle, MainTable, DetailTable, BarcodeData, BarcodeColumn,
                                BarcodeDataType, DetailKeyColumn, BillKey, PrintNumber, BillHead, DetailHead,
                                MainIsEnable, DetailIsEnable, false, DateColumn, false);
                        }
                    }
                    else
                    {
                        var IsLotSN = true;
                        // The standard path first calls Save_Bill_Android_After_IsUpdate, which
                        // may set IsLotSN to false. In that case the row is not saved and does not
                        // count.
                        User_ChangeClass.Save_Bill_Android_After_IsUpdate(i, BillType, BillClassNo, "",
                            "", null, null, true, ref IsLotSN, false);
                        if (IsLotSN)
                        {
                            reValue = Save_Bill_Class.Save_Order_UpData(null, i, BillClassNo, BillType, MDCode,
                                CodeDataType, KeyColumn, BillTitle, DetailTitle, MainTable, DetailTable, BarcodeData,
                                BarcodeColumn, BarcodeDataType, DetailKeyColumn, BillKey, PrintNumber, BillHead,
                                DetailHead, MainIsEnable, DetailIsEnable, false, DateColumn, false, null, null);
                        }
                    }

                    // A non-empty result counts as uploaded before the follow-up call. reValue[0]
                    // and reValue[1] are passed on, and the ManualUpdateType matches the branch
                    // that produced the result.
                    if (reValue.Count > 0)
                    {
                        UpNumber = UpNumber + 1;
                        try
                        {
                            var ErrInfo = "";
                            if (FentaRix.Global_Variables.Is_ColorSize)
                            {
                                User_ChangeClass.ManualUpdateAfter(i, BillType, MDCode, BillTitle, DetailTitle,
                                    BarcodeColumn, BarcodeDataType, reValue[0], reValue[1], DetailKeyColumn,
                                    BillClassNo, BDCode, ref ErrInfo, ManualUpdateType.ManualType_FZColor, false);
                            }
                            else if (FentaRix.Global_Variables.Is_OpenSN)
                            {
                                User_ChangeClass.ManualUpdateAfter(i, BillType, MDCode, BillTitle, DetailTitle,
                                    BarcodeColumn, BarcodeDataType, reValue[0], reValue[1], DetailKeyColumn,
                                    BillClassNo, BDCode, ref ErrInfo, ManualUpdateType.ManualType_SN, false);
                            }
                            else
                            {
                                User_ChangeClass.ManualUpdateAfter(i, BillType, MDCode, BillTitle, DetailTitle,
                                    BarcodeColumn, BarcodeDataType, reValue[0], reValue[1], DetailKeyColumn,
                                    BillClassNo, BDCode, ref ErrInfo, ManualUpdateType.ManualType_Normal, false);
                            }
                            if (string.IsNullOrWhiteSpace(ErrInfo) == false)
                            {
                                throw new Exception(ErrInfo);
                            }
                        }
                        catch
                        {
                        }
                    }
                }


                // The UI thread runs the two posted actions in order: the dialog is dismissed, the
                // list is re-queried and the count shown, and only then is the auto update
                // restarted.
                RunOnUiThread(() =>
                    {
                        try
                        {
                            UpLoadDialog.Dismiss();
                            // CallOnClick re-runs the select handler, so the list reloads with the
                            // current filters and every check is cleared.
                            Btn_Select.CallOnClick();
                            if (UpNumber == 0)
                            {
                                FunctionSet.MessgeError(this, null, "没有需要重传的单据！", "", "", true);
                            }
                            else
                            {
                                FunctionSet.MessgeError(this, null, "成功重传单据：" + UpNumber.ToString() + "张单据", "", "",
                                    true);
                            }
                        }
                        catch
                        {
                        }
                    });
                RunOnUiThread(AutoUpdateAfterUpLoad);
            }
            catch (Exception ex)
            {
                //终止线程
                RunOnUiThread(() =>
                    {
                        UpLoadDialog.Dismiss();
                        if (ex.Message != "ThrowNew")
                        {
                            FunctionSet.MessgeError(this, ex, "", "", "重传发生错误，请检查网络！", true);
                        }
                    });
                // Even after a failure or a cancel, Auto_UpdateBill is called again with true.
                RunOnUiThread(AutoUpdateAfterError);
            }
        }

        /// <summary>
        /// Runs on the UI thread from the confirm dialog. For each checked row it deletes the
        /// colour-size or SN detail through IClassIn when that mode is on, then the detail rows by
        /// the detail key column, then the main row by the barcode column. SetSqliteValue formats
        /// the barcode with its stored type. Afterwards it re-queries and reports the number of
        /// checked rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteSelected(object e, EventArgs i)
        {
            var ViewAdapter = (GridViewAdapter) List_Bill.Adapter;
            var SureDel = 0;
            for (var j = 0; j < ViewAdapter.Count; j++)
            {
                if (ViewAdapter[j].CheckedValue)
                {
                    SureDel++;
                    var BarcodeData = ViewAdapter[j].SourceRow[ViewAdapter[j].Object1.ToString()].ToString();
                    //删除从表数据--服装
                    if (FentaRix.Global_Variables.Is_ColorSize)
                    {
                        if (IClassIn != null)
                        {
                            IClassIn.Delete_FZ_Deatil(ViewAdapter[j].Object13.ToString(),
                                ViewAdapter[j].Object4.ToString(), BarcodeData, ViewAdapter[j].Object6.ToString());
                        }
                    }
                    else if (FentaRix.Global_Variables.Is_OpenSN)
                    {
                        if (IClassIn != null)
                        {
                            //删除从表数据--SN
                            IClassIn.Delete_SN_Deatil(ViewAdapter[j].Object14.ToString(),
                                ViewAdapter[j].Object4.ToString(), BarcodeData, ViewAdapter[j].Object6.ToString());
                        }
                    }
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Disk,
                        "delete from " + ViewAdapter[j].Object2 +
                        " where " + ViewAdapter[j].Object4 + "=" +
                        FunctionSet.SetSqliteValue(BarcodeData, ViewAdapter[j].Object6.ToString()), true, 60, false,
                        true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Disk,
                        "delete from " + ViewAdapter[j].Object7 +
                        " where " + ViewAdapter[j].Object1 + "=" +
                        FunctionSet.SetSqliteValue(BarcodeData, ViewAdapter[j].Object6.ToString()), true, 60, false,
                        true);
                }
            }
            Btn_Select.CallOnClick();
            FunctionSet.MessgeError(this, null, "共删除掉：" + SureDel.ToString() + "张单据", "", "", true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowServerBusy()
        {
            FunctionSet.MessgeError(this, null, "服务器正在上传未完成单据，请稍后再来操作", "", "", true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartUpLoad(object e, EventArgs i)
        {
            // A new progress dialog is made for each upload. It cannot be dismissed by back or
            // outside taps, so the cancel button, which only clears IsRun, is the way to stop
            // early.
            UpLoadDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);

            IsRun = true;
            UpLoadDialog.SetTitle("上传");

            UpLoadDialog.SetMessage("数据上传中...");
            UpLoadDialog.SetButton("取消", CancelUpLoad);
            UpLoadDialog.SetCancelable(false);
            UpLoadDialog.Show();
            // UpLoadBills therefore runs off the UI thread. It must not touch views directly,
            // which is why it uses RunOnUiThread.
            Task.Factory.StartNew(RunUpLoad);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CancelUpLoad(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsRun = false;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunUpLoad()
        {
            // The result of Repeat_Upload is passed as an object, and UpLoadBills unboxes it to
            // bool. The activity itself is passed as the context for the upload calls.
            UpLoadBills(User_ChangeClass.Repeat_Upload(), this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AutoUpdateAfterUpLoad()
        {
            // Posted after the success message, and called with true.
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AutoUpdateAfterError()
        {
            // Same call as after a successful upload, posted after the error handling.
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }

        #endregion
    }
}
