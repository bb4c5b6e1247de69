/*
 * Edits or adds one print-format row in a SQLite print-settings table whose name comes from the
 * "table" intent extra. OnCreate reads the intent extras, binds the views and hides fields
 * according to tableType and yfType. It then loads the column pick lists and, when afchMenu is
 * "afchPRINTLAB", fills the form from the row matching the old label. Tapping the column or
 * print-type field opens a list dialog, and its item handler copies the chosen entry and its index
 * into the field. The Save button runs SaveData, which builds an UPDATE or INSERT for the current
 * yfType, runs it and closes the activity on success. The afchMenu, yfType, tableType and
 * tableName strings set in OnCreate steer the load, the dialogs and the save.
 */
using System;
using System.Data;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data.SqlClient;
using ZXing;

namespace FentaRix
{
    [Activity(Label = "修改打印格式内容")]
    public class PrintFormatChange1 : Activity
    {
        private EditText PrintFormatChange1_LabText;
        private EditText PrintFormatChange1_DataColumn;
        private EditText PrintFormatChange1_PrintType;
        /// <summary>
        /// 打印行数
        /// </summary>
        private FrameLayout PrintFormatChange1_RowNum_Layout;
        private TextView PrintFormatChange1_RowNum_Lab;
        private EditText PrintFormatChange1_RowNum;
        //字体大小
        private FrameLayout PrintFormatChange1_FontSize_Layout;
        private TextView PrintFormatChange1_FontSize_Lab;
        private EditText PrintFormatChange1_FontSize;
        /// <summary>
        /// 横坐标
        /// </summary>
        private FrameLayout PrintFormatChange1_X_Layout;
        private TextView PrintFormatChange1_lblX;
        private EditText PrintFormatChange1_X;
        /// <summary>
        /// 纵坐标
        /// </summary>
        private FrameLayout PrintFormatChange1_Y_Layout;
        private TextView PrintFormatChange1_lblY;
        private EditText PrintFormatChange1_Y;
        /// <summary>
        /// 合计
        /// </summary>
        private CheckBox PrintFormatChange1_IsSum;
        private Button PrintFormatChange1_Save;

        /// <summary>
        /// 份数
        /// </summary>
        private FrameLayout PrintFormatChange1_Layout_NumCount;
        private TextView PrintFormatChange1_Lab_NumCount;
        private EditText PrintFormatChange1_Edit_NumCount;

        /// <summary>
        /// Shared statement buffer reused in turn for the column-list query, the row-load query and
        /// the save statement, so each use overwrites the previous text.
        /// </summary>
        private string sql = "";
        /// <summary>
        /// "afchPRINTLAB" puts the screen in edit mode (load the row, save with UPDATE). Any other
        /// value, including null when the extra is absent, makes SaveData build an INSERT.
        /// </summary>
        private string afchMenu = "";
        /// <summary>
        /// Label of the row being edited. The load and the UPDATE both match on this value, so the
        /// user can change the label in the form and the original row is still found.
        /// </summary>
        private string oldLabText = "";
        /// <summary>
        /// Table name taken from the intent and concatenated directly into every statement, for
        /// both reading column names and writing rows.
        /// </summary>
        private string tableName = "";
        /// <summary>
        /// Recognised values are RULE_CGM, RULE_XSC and RULE_WPT. Each picks which fields are
        /// visible, which columns are read and which columns are written.
        /// </summary>
        private string yfType = "";
        /// <summary>
        /// "1" is treated as the large-ticket layout, which shows and saves font size. Any other
        /// value hides the font fields, so FONTSIZE is saved as an empty string.
        /// </summary>
        private string tableType = "";

        /// <summary>
        /// Column names offered in the pick list when the totals box is unchecked. A dialog
        /// position indexes straight into this array.
        /// </summary>
        private string[] columnNames;
        /// <summary>
        /// Every distinct column name, offered when the totals box is checked. It stays null if its
        /// query throws, because that failure is caught silently.
        /// </summary>
        private string[] allColumnNames;
        /// <summary>
        /// Scratch table for query results. It is set back to null after each column load, so the
        /// null check in OnCreate sees a fresh instance and loads the lists.
        /// </summary>
        private DataTable dataTable;

        protected override void OnCreate(Bundle bundle)
        {
            // The outer catch swallows any failure. A failing query or missing view leaves the
            // form only partly set up, with later steps such as handler wiring and field filling
            // skipped, instead of crashing the activity.
            try
            {
                base.OnCreate(bundle);
                // Android requires window features to be requested before the content view is set,
                // so this call must stay above SetContentView.
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.PrintFormatChange1);

                RequestedOrientation = ScreenOrientation.Portrait;

                // GetStringExtra returns null for a missing extra. A null string falls to the
                // default branch of every switch below, so nothing type-specific happens.
                afchMenu = Intent.GetStringExtra("afchMenu");
                oldLabText = Intent.GetStringExtra("OldLabText");
                tableName = Intent.GetStringExtra("table");
                yfType = Intent.GetStringExtra("yfType");
                tableType = Intent.GetStringExtra("tableType");

                FindViewById<Button>(Resource.Id.New_PrintFormatChange1_BtnLeft).Click += BtnLeft_Click;
                PrintFormatChange1_LabText = FindViewById<EditText>(Resource.Id.New_printformatchange1_labtext);
                PrintFormatChange1_DataColumn = FindViewById<EditText>(Resource.Id.New_printformatchange1_datacolumn);
                // A Null input type stops the soft keyboard from opening, so tapping the field
                // only raises the selection dialog wired up later.
                PrintFormatChange1_DataColumn.InputType = Android.Text.InputTypes.Null;

                PrintFormatChange1_PrintType = FindViewById<EditText>(Resource.Id.New_printformatchange1_printtype);
                PrintFormatChange1_RowNum_Layout = FindViewById<FrameLayout>(Resource.Id.New_printformatchange1_rownum_Layout);
                PrintFormatChange1_RowNum_Lab = FindViewById<TextView>(Resource.Id.New_printformatchange1_rownum_lab);
                PrintFormatChange1_RowNum = FindViewById<EditText>(Resource.Id.New_printformatchange1_rownum);

                PrintFormatChange1_FontSize_Layout = FindViewById<FrameLayout>(Resource.Id.New_printformatchange1_fontsize_Layout);
                PrintFormatChange1_FontSize_Lab = FindViewById<TextView>(Resource.Id.New_printformatchange1_fontsize_lab);
                PrintFormatChange1_FontSize = FindViewById<EditText>(Resource.Id.New_printformatchange1_fontsize);

                PrintFormatChange1_X_Layout = FindViewById<FrameLayout>(Resource.Id.New_printformatchange1_x_Layout);
                PrintFormatChange1_lblX = FindViewById<TextView>(Resource.Id.New_printformatchange1_lblx);
                PrintFormatChange1_X = FindViewById<EditText>(Resource.Id.New_printformatchange1_x);
                PrintFormatChange1_Y_Layout = FindViewById<FrameLayout>(Resource.Id.New_printformatchange1_y_Layout);
                PrintFormatChange1_lblY = FindViewById<TextView>(Resource.Id.New_printformatchange1_lbly);
                PrintFormatChange1_Y = FindViewById<EditText>(Resource.Id.New_printformatchange1_y);

                PrintFormatChange1_IsSum = FindViewById<CheckBox>(Resource.Id.New_printformatchange1_issum);

                PrintFormatChange1_Layout_NumCount = FindViewById<FrameLayout>(Resource.Id.New_printformatchange1_Layout_NumCount);
                PrintFormatChange1_Lab_NumCount = FindViewById<TextView>(Resource.Id.New_printformatchange1_Lab_NumCount);
                PrintFormatChange1_Edit_NumCount = FindViewById<EditText>(Resource.Id.New_printformatchange1_Edit_NumCount);

                Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<LinearLayout>(Resource.Id.New_PrintFormatChange1_frameLayout10),-100);

                PrintFormatChange1_DataColumn.SetCursorVisible(false);
                PrintFormatChange1_DataColumn.InputType = Android.Text.InputTypes.Null;

                PrintFormatChange1_PrintType.SetCursorVisible(false);
                PrintFormatChange1_PrintType.InputType = Android.Text.InputTypes.Null;

                PrintFormatChange1_IsSum.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                /*清空*/
                FindViewById<Button>(Resource.Id.New_printformatchange1_Edit_NumCount_Del).Click += delegate
                {
                    PrintFormatChange1_Edit_NumCount.Text = "";
                };

                FindViewById<Button>(Resource.Id.New_printformatchange1_labtext_Del).Click += delegate
                {
                    PrintFormatChange1_LabText.Text = "";
                };

                FindViewById<Button>(Resource.Id.New_printformatchange1_x_Del).Click += delegate
                {
                    PrintFormatChange1_X.Text = "";
                };

                FindViewById<Button>(Resource.Id.New_printformatchange1_y_Del).Click += delegate
                {
                    PrintFormatChange1_Y.Text = "";
                };

                FindViewById<Button>(Resource.Id.New_printformatchange1_rownum_Del).Click += delegate
                {
                    PrintFormatChange1_RowNum.Text = "";
                };

                // For large tickets the X and Y captions become label name and field name. For
                // small tickets Y becomes "value", and RULE_CGM also turns the X caption into
                // "column name".
                if (tableType == "1")
                {
                    PrintFormatChange1_lblY.Text = "字段名";
                    PrintFormatChange1_lblX.Text = "标签名";

                    switch (yfType)
                    {
                        //采购单
                        case "RULE_CGM":
                            PrintFormatChange1_IsSum.Visibility = ViewStates.Gone;
                            PrintFormatChange1_Layout_NumCount.Visibility = ViewStates.Gone;
                            break;
                        //客户单
                        case "RULE_XSC":
                            PrintFormatChange1_IsSum.Visibility = ViewStates.Gone;
                            break;
                        //物品单
                        case "RULE_WPT":
                            PrintFormatChange1_IsSum.Visibility = ViewStates.Visible;
                            PrintFormatChange1_Layout_NumCount.Visibility = ViewStates.Gone;
                            break;
                        default:
                            break;
                    }


                }
                else
                {
                    // Hiding the font-size row here is why SaveData only reads the font field when
                    // tableType is "1".
                    PrintFormatChange1_FontSize_Layout.Visibility = ViewStates.Gone;
                    PrintFormatChange1_FontSize_Lab.Visibility = ViewStates.Gone;
                    PrintFormatChange1_FontSize.Visibility = ViewStates.Gone;

                    PrintFormatChange1_lblY.Text = "值";
                    switch (yfType)
                    {
                        //采购单
                        case "RULE_CGM":
                            PrintFormatChange1_lblX.Text = "列名";
                            PrintFormatChange1_IsSum.Visibility = ViewStates.Gone;
                            PrintFormatChange1_Layout_NumCount.Visibility = ViewStates.Gone;
                            break;
                        //客户单
                        case "RULE_XSC":
                            PrintFormatChange1_IsSum.Visibility = ViewStates.Gone;
                            break;
                        //物品单
                        case "RULE_WPT":
                            PrintFormatChange1_IsSum.Visibility = ViewStates.Visible;
                            PrintFormatChange1_Layout_NumCount.Visibility = ViewStates.Gone;
                            break;
                        default:
                            break;
                    }
                }

                PrintFormatChange1_Save = FindViewById<Button>(Resource.Id.New_printformatchange1_save);
                PrintFormatChange1_Save.Click += PrintFormatChange1_Save_Click;


                // Builds both pick lists before the form is filled, so the column dialog has data
                // as soon as the field is tapped.
                if (dataTable == null)
                {
                    switch (yfType)
                    {
                        //采购单 物品单
                        case "RULE_CGM":
                        case "RULE_WPT":
                            // For these types, columns listed in MELTALIX_APP_RULE_BoxBarCode are
                            // left out of the normal pick list. allColumnNames below keeps every
                            // column and is used when the totals box is checked.
                            sql = "Select Distinct COLUMN_NAME From " + tableName + " where COLUMN_NAME not in (Select Column_name from MELTALIX_APP_RULE_BoxBarCode) ";
                            break;
                        //客户单
                        case "RULE_XSC":
                            sql = "Select Distinct COLUMN_NAME From " + tableName + " ";
                            break;
                        default:
                            break;
                    }

                    // If this query throws, the outer catch skips everything after it. That
                    // includes the click handlers for the column and print-type fields and the
                    // loading of an existing row.
                    dataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, sql, true, "", 60, false, true);
                    // Only the first column of each row is kept, giving one name per array entry
                    // in query order.
                    columnNames = new string[dataTable.Rows.Count];
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        columnNames[i] = dataTable.Rows[i][0].ToString();
                    }
                    dataTable.Rows.Clear();
                    dataTable = null;

                    // Kept in its own try so a failure here leaves allColumnNames null but still
                    // lets the handlers be attached and the row be loaded.
                    try
                    {
                        dataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "Select Distinct COLUMN_NAME From " + tableName + "", true, "", 60, false, true);
                        allColumnNames = new string[dataTable.Rows.Count];
                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            allColumnNames[i] = dataTable.Rows[i][0].ToString();
                        }
                        dataTable.Rows.Clear();
                        dataTable = null;
                    }
                    catch
                    {

                    }
                }

                PrintFormatChange1_DataColumn.Click += PrintFormatChange1_DataColumn_Click;

                PrintFormatChange1_PrintType.Click += PrintFormatChange1_PrintType_Click;

                // Only edit mode reads an existing row. In add mode the form starts empty apart
                // from its layout defaults.
                switch (afchMenu)
                {
                    case "afchPRINTLAB"://修改打印标签项目
                        switch (yfType)
                        {
                            //采购单
                            case "RULE_CGM":
                                // Each branch selects the columns its save writes back. COUNT is
                                // selected only for RULE_XSC; the try block around it swallows
                                // the missing column for the other types.
                                sql = "Select PRINT_LAB,COLUMN_NAME,PRINT_TYPE,COLUMN_X,COLUMN_Y,TEXTROW,FONTSIZE From " + tableName + " Where PRINT_LAB='" + SqlText(oldLabText) + "' And TABLE_TYPE='" + SqlText(tableType) + "' ";
                                break;
                            //客户单
                            case "RULE_XSC":
                                sql = "Select PRINT_LAB,COLUMN_NAME,PRINT_TYPE,COLUMN_X,COLUMN_Y,TEXTROW,FONTSIZE,COUNT From " + tableName + " Where PRINT_LAB='" + SqlText(oldLabText) + "' And TABLE_TYPE='" + SqlText(tableType) + "' ";
                                break;
                            //物品单
                            case "RULE_WPT":
                                sql = "Select PRINT_LAB,COLUMN_NAME,PRINT_TYPE,COLUMN_X,COLUMN_Y,TEXTROW,FONTSIZE,isSum From " + tableName + " Where PRINT_LAB='" + SqlText(oldLabText) + "' And TABLE_TYPE='" + SqlText(tableType) + "' ";
                                break;
                            default:
                                break;
                        }

                        // The query matches on label and table type. Only the first returned row
                        // is copied into the form, even if several rows share the label.
                        dataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, sql, true, "", 60, false, true);
                        if (dataTable != null)
                        {
                            if (dataTable.Rows.Count > 0)
                            {
                                PrintFormatChange1_LabText.Text = dataTable.Rows[0]["PRINT_LAB"].ToString();
                                PrintFormatChange1_DataColumn.Text = dataTable.Rows[0]["COLUMN_NAME"].ToString();
                                PrintFormatChange1_PrintType.Text = dataTable.Rows[0]["PRINT_TYPE"].ToString();
                                PrintFormatChange1_X.Text = dataTable.Rows[0]["COLUMN_X"].ToString();
                                PrintFormatChange1_Y.Text = dataTable.Rows[0]["COLUMN_Y"].ToString();

                                // COUNT is read by name, so for types whose query lacks that
                                // column the lookup throws and the copies field keeps its default
                                // text.
                                try
                                {
                                    PrintFormatChange1_Edit_NumCount.Text = Convert.ToString(dataTable.Rows[0]["COUNT"]);
                                }
                                catch
                                {

                                }

                                // TEXTROW is selected by every branch. The guard only keeps a
                                // missing or odd value from aborting the rest of the fill.
                                try
                                {
                                    PrintFormatChange1_RowNum.Text = Convert.ToString(dataTable.Rows[0]["TEXTROW"]);
                                }
                                catch
                                {

                                }

                                // Font size is copied only for large tickets, where the field is
                                // visible. The totals box is restored only for RULE_WPT, the one
                                // type whose query selects isSum.
                                switch (tableType)
                                {
                                    //大票
                                    case "1":
                                        switch (yfType)
                                        {
                                            case "RULE_CGM":
                                            case "RULE_XSC":
                                                PrintFormatChange1_FontSize.Text = dataTable.Rows[0]["FONTSIZE"].ToString();
                                                break;
                                            case "RULE_WPT":
                                                PrintFormatChange1_FontSize.Text = dataTable.Rows[0]["FONTSIZE"].ToString();
                                                // Convert.ToBoolean turns the stored isSum value
                                                // into the box state. If the value can't be
                                                // converted, the exception reaches the outer catch
                                                // and the fill stops here.
                                                if (Convert.ToBoolean(dataTable.Rows[0]["isSum"]))
                                                {
                                                    PrintFormatChange1_IsSum.Checked = true;
                                                }
                                                else
                                                {
                                                    PrintFormatChange1_IsSum.Checked = false;
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    //小票
                                    default:
                                        switch (yfType)
                                        {
                                            case "RULE_WPT":
                                                PrintFormatChange1_IsSum.Checked=Convert.ToBoolean(dataTable.Rows[0]["isSum"]);
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {

            }
        }

       

        /// <summary>
        /// The position must index the same array the dialog displayed. For RULE_XSC and RULE_CGM
        /// the totals box is hidden and this code never checks it, so the dialog shows columnNames.
        /// For RULE_WPT the box decides between allColumnNames and columnNames exactly as
        /// ShowDataColumnDialog does. Each branch also copies the chosen column into the label
        /// field, replacing any label typed earlier. An index outside the array throws and is
        /// swallowed, leaving both fields unchanged.
        /// </summary>
        public void printformatchange1_datacolumn_ListSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            try
            {
                switch (yfType)
                {
                    //客户单 采购单
                    case "RULE_XSC":
                    case "RULE_CGM":
                        PrintFormatChange1_DataColumn.Text = columnNames[e.Position];
                        PrintFormatChange1_LabText.Text = PrintFormatChange1_DataColumn.Text;
                        PrintFormatChange1_DataColumn.Tag = e.Position;
                        break;
                    //物品单
                    //选择合计时从全部列中取值
                    case "RULE_WPT":
                        if (PrintFormatChange1_IsSum.Checked)
                        {
                            PrintFormatChange1_DataColumn.Text = allColumnNames[e.Position];
                            PrintFormatChange1_LabText.Text = PrintFormatChange1_DataColumn.Text;
                            PrintFormatChange1_DataColumn.Tag = e.Position;
                        }
                        else
                        {
                            PrintFormatChange1_DataColumn.Text = columnNames[e.Position];
                            PrintFormatChange1_LabText.Text = PrintFormatChange1_DataColumn.Text;
                            PrintFormatChange1_DataColumn.Tag = e.Position;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 打印类型点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void printformatchange1_printtype_ListSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // Indexes the same Datatype array that ShowPrintTypeDialog displays, so the position
            // always matches the tapped entry.
            PrintFormatChange1_PrintType.Text = PubFunction.smallticketprinter.Datatype[e.Position];
            PrintFormatChange1_PrintType.Tag = e.Position;
        }

        public void SaveData()
        {
            try
            {
                // Each text value passes through SqlText before concatenation. For example, a
                // label typed as it's becomes it''s in the statement, and SQLite stores it as
                // it's.
                string LabText = SqlText(PrintFormatChange1_LabText.Text.ToString());
                string DataColumn = SqlText(PrintFormatChange1_DataColumn.Text.ToString());
                string PrintType = SqlText(PrintFormatChange1_PrintType.Text.ToString());
                string RowNum = SqlText(PrintFormatChange1_RowNum.Text.ToString());

                // Stays empty unless tableType is "1", because the font field is hidden for other
                // ticket types.
                string FontSize = "";
                string X = SqlText(PrintFormatChange1_X.Text.ToString());
                string Y = SqlText(PrintFormatChange1_Y.Text.ToString());

                if (tableType == "1")
                {
                    FontSize = SqlText(PrintFormatChange1_FontSize.Text.ToString());
                }

                switch (yfType)
                {
                    //采购单
                    case "RULE_CGM":
                        // For small RULE_CGM tickets the row-number value is also written to
                        // COLUMN_X. With a row number of 3, both TEXTROW and COLUMN_X are saved as
                        // '3', whatever the X field held.
                        if (tableType != "1")
                        {
                            X = RowNum;
                        }
                        //修改
                        if (afchMenu == "afchPRINTLAB")
                        {
                            // The UPDATE matches on PRINT_LAB and TABLE_TYPE, so every row of
                            // this table type sharing the old label is rewritten.
                            sql = "Update " + tableName + " Set PRINT_LAB='" + LabText + "',COLUMN_NAME='" + DataColumn + "'" +
                                ",TEXTROW='" + RowNum + "',PRINT_TYPE='" + PrintType + "',FONTSIZE='" + FontSize + "'" +
                                ",COLUMN_X='" + X + "',COLUMN_Y='" + Y + "'" +
                                " Where PRINT_LAB='" + SqlText(oldLabText) + "' And TABLE_TYPE='" + SqlText(tableType) + "'";
                        }
                        else//添加
                        {
                            // The new row's ORDERBYID is the current row count of the whole table,
                            // across all table types. With 5 existing rows the new row gets '5',
                            // which places it last if the existing rows are numbered 0 to 4. If
                            // the count query throws, Count stays "0".
                            string Count = "0";
                            try
                            {
                                Count = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SqliteConnPrint, "Select Count(*) From " + tableName + "", true, 60, false, true).ToString();
                            }
                            catch
                            {
                            }
                            try
                            {
                                // If the scalar result is null, the ToString call above throws and
                                // its catch leaves Count at "0", so this branch only acts if a
                                // null string comes back.
                                if (Count == null)
                                {
                                    Count = "0";
                                }
                            }
                            catch
                            {

                            }

                            sql = "Insert Into " + tableName + "(TABLE_TYPE,ORDERBYID,PRINT_LAB,COLUMN_NAME,TEXTROW,PRINT_TYPE,FONTSIZE,COLUMN_X,COLUMN_Y) Values('" + tableType + "','" + Count + "'" +
                                ",'" + LabText + "','" + DataColumn + "','" + RowNum + "','" + PrintType + "','" + FontSize + "','" + X + "','" + Y + "') ";
                        }
                        break;
                    //客户单
                    case "RULE_XSC":
                        //修改
                        if (afchMenu == "afchPRINTLAB")
                        {
                            // Same UPDATE as RULE_CGM plus COUNT, taken from the copies field.
                            // This matches the COUNT column that OnCreate reads only for RULE_XSC.
                            sql = "Update " + tableName + " Set PRINT_LAB='" + LabText + "',COLUMN_NAME='" + DataColumn + "'" +
                                ",TEXTROW='" + RowNum + "',PRINT_TYPE='" + PrintType + "',FONTSIZE='" + FontSize + "'" +
                                ",COLUMN_X='" + X + "',COLUMN_Y='" + Y + "',COUNT='" + SqlText(PrintFormatChange1_Edit_NumCount.Text) + "'" +
                                " Where PRINT_LAB='" + SqlText(oldLabText) + "' And TABLE_TYPE='" + SqlText(tableType) + "'";
                        }
                        else//添加
                        {
                            // Same ordering rule as the RULE_CGM insert: ORDERBYID is the table's
                            // current row count, or "0" when counting fails.
                            string Count = "0";
                            try
                            {
                                Count = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SqliteConnPrint, "Select Count(*) From " + tableName + "", true, 60, false, true).ToString();
                            }
                            catch
                            {
                            }
                            try
                            {
                                if (Count == null)
                                {
                                    Count = "0";
                                }
                            }
                            catch
                            {

                            }

                            sql = "Insert Into " + tableName + "(TABLE_TYPE,ORDERBYID,PRINT_LAB,COLUMN_NAME,TEXTROW,PRINT_TYPE,FONTSIZE,COLUMN_X,COLUMN_Y,COUNT) Values('" + tableType + "','" + Count + "'" +
                                ",'" + LabText + "','" + DataColumn + "','" + RowNum + "','" + PrintType + "','" + FontSize + "','" + X + "','" + Y + "','" + SqlText(PrintFormatChange1_Edit_NumCount.Text) + "') ";
                        }
                        break;
                    //物品单
                    case "RULE_WPT":
                        //修改
                        if (afchMenu == "afchPRINTLAB")
                        {
                            // The totals box is stored as '1' or '0'. OnCreate converts this back
                            // into the box state when the row is edited again.
                            sql = "Update " + tableName + " Set PRINT_LAB='" + LabText + "',COLUMN_NAME='" + DataColumn + "'" +
                                ",TEXTROW='" + RowNum + "',PRINT_TYPE='" + PrintType + "',FONTSIZE='" + FontSize + "'" +
                                ",COLUMN_X='" + X + "',COLUMN_Y='" + Y + "',isSum='" + (PrintFormatChange1_IsSum.Checked ? "1" : "0") + "'" +
                                " Where PRINT_LAB='" + SqlText(oldLabText) + "' And TABLE_TYPE='" + SqlText(tableType) + "'";
                        }
                        else//添加
                        {
                            // Same ordering rule as the other inserts, with isSum added from the
                            // totals box.
                            string Count = "0";
                            try
                            {
                                Count = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SqliteConnPrint, "Select Count(*) From " + tableName + "", true, 60, false, true).ToString();
                            }
                            catch
                            {
                            }
                            try
                            {
                                if (Count == null)
                                {
                                    Count = "0";
                                }
                            }
                            catch
                            {

                            }

                            sql = "Insert Into " + tableName + "(TABLE_TYPE,ORDERBYID,PRINT_LAB,COLUMN_NAME,TEXTROW,PRINT_TYPE,FONTSIZE,COLUMN_X,COLUMN_Y,isSum) Values('" + tableType + "','" + Count + "'" +
                                ",'" + LabText + "','" + DataColumn + "','" + RowNum + "','" + PrintType + "','" + FontSize + "','" + X + "','" + Y + "','" + (PrintFormatChange1_IsSum.Checked ? "1" : "0") + "') ";
                        }
                        break;
                    default:
                        break;
                }

                // On success the activity closes and returns to its caller. On failure it shows a
                // message and stays open with the user's input intact, so the save can be retried.
                try
                {
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnPrint, sql, true, 60, false, true);
                    Toast.MakeText(this, "数据修改成功 。", ToastLength.Short).Show();
                    Finish();
                }
                catch (Exception ex)
                {
                    Toast.MakeText(this, "数据已保存失败 。", ToastLength.Short).Show();
                }
            }
            catch (Exception ex)
            {
                // Errors raised while building the statement are passed on to
                // PrintFormatChange1_Save_Click, which does not catch them.
                throw ex;
            }
        }

        private void BtnLeft_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void PrintFormatChange1_DataColumn_Click(object sender, EventArgs e)
        {
            // Called from a click handler already on the UI thread, so RunOnUiThread runs the
            // dialog code at once rather than queuing it.
            RunOnUiThread(ShowDataColumnDialog);
        }

        private void ShowDataColumnDialog()
        {
            try
            {
                // The array shown here must be the one printformatchange1_datacolumn_ListSelected
                // indexes, because only the tapped position is passed back. If allColumnNames is
                // null because its load failed, the dialog receives null.
                if (PrintFormatChange1_IsSum.Checked)
                {
                    User_Dialog user_dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    user_dialog.SetTitle("请选择列名");
                    user_dialog.SetListView_CheckBox(allColumnNames, new EventHandler<AdapterView.ItemClickEventArgs>(printformatchange1_datacolumn_ListSelected), false, false, true);
                    user_dialog.Show();
                }
                else
                {
                    User_Dialog user_dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    user_dialog.SetTitle("请选择列名");
                    user_dialog.SetListView_CheckBox(columnNames, new EventHandler<AdapterView.ItemClickEventArgs>(printformatchange1_datacolumn_ListSelected), false, false, true);
                    user_dialog.Show();
                }
            }
            catch
            {

            }
        }

        private void PrintFormatChange1_PrintType_Click(object sender, EventArgs e)
        {
            RunOnUiThread(ShowPrintTypeDialog);
        }

        private void ShowPrintTypeDialog()
        {
            // Unlike the column dialog this has no try, so any failure building the dialog
            // propagates out of the click handler.
            User_Dialog user_dialog = new User_Dialog(this, Resource.Style.MyDialog);
            user_dialog.SetTitle("请选择类别");
            user_dialog.SetListView_CheckBox(PubFunction.smallticketprinter.Datatype, new EventHandler<AdapterView.ItemClickEventArgs>(printformatchange1_printtype_ListSelected), false, false, true);
            user_dialog.Show();
        }

        private void PrintFormatChange1_Save_Click(object sender, EventArgs e)
        {
            SaveData();
        }

        /// <summary>
        /// Returns "" for null and doubles every single quote so the value can sit inside a quoted
        /// SQL literal. For example, a'b becomes a''b.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
