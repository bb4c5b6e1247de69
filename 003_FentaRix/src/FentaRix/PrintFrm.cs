/*
 * Shows the receipt and label printer settings screen and saves it. OnCreate binds the layout's
 * fields and fills three of them (label printer type, socket IP and port) from text settings. The
 * rest come from the first row of the print settings table, with defaults where values are blank.
 * Fields that take a fixed choice cannot be typed in: tapping one opens a User_Dialog list, and
 * the list's item callback writes the chosen entry back into the field. Saving writes the three
 * text settings, then updates the table row and copies the same values into
 * Global_Variables.Struct_Print_Data.
 */
using System;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using System.Data;
using Mono.Data.Sqlite;

namespace FentaRix
{
    /// <summary>
    /// 打印设置
    /// </summary>
    [Activity(Label = "打印设置")]
    public class PrintFrm : Activity{
        /// <summary>
        /// Most EditTexts below are picker fields filled only through dialog lists: printer type,
        /// header and data size, width, label type and PC printer numbers. The others are typed in
        /// directly.
        /// </summary>
        private EditText print_DataSize;
        private EditText notePrinterType;
        private EditText print_HeadSize;
        private EditText txtHead1;
        private EditText txtHead2;
        private EditText txtFoot1;
        private EditText txtFoot2;
        private EditText txtFoot3;
        private EditText txtNoteNum;
        private EditText PcPrinter_Number;
        private EditText txtPcNum;
        private EditText GoRowNum;
        private CheckBox chbBillName;
        private Button btnSave;
        /// <summary>
        /// Result of the settings query in OnCreate; only row 0 is read, and SavePrintData does not
        /// use it.
        /// </summary>
        private DataTable _Data_PrintFrm;
        private EditText notePrinter_Width;
        private TextView txtHead1_XY;
        private TextView txtHead2_XY;
        private EditText txt_Printer_LabelSet;
        private EditText EdiSocket_IP;
        private EditText EdiSocket_Port;
        /// <summary>
        /// Holds the query passed to Sqlite_ExecuteFill in OnCreate; it is set once and read
        /// nowhere else.
        /// </summary>
        private string sql_PrintFrm = "";

        protected override void OnCreate(Bundle bundle){
            PubFunction.Set_Language(this);
            base.OnCreate(bundle);
            // RequestWindowFeature has to come before SetContentView, because Android throws once
            // content has been added to the window.
            RequestWindowFeature(WindowFeatures.NoTitle);
            // Every step below shares one try whose catch is empty. A failure at any point leaves
            // the rest of the screen unbound and unfilled, and no message is shown.
            try{
                SetContentView(Resource.Layout.PrintFrm);
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                //1声明UI，
                notePrinterType = FindViewById<EditText>(Resource.Id.New_PrintFrm_notePrinterType);
                // InputType Null also keeps the soft keyboard from opening, so the value can only
                // come from the list dialog opened by notePrinterType_ShowList. The other picker
                // fields are set up the same way.
                notePrinterType.InputType = Android.Text.InputTypes.Null;         //    该参数使得光标不可见，你觉得怎么时候需要用就怎么时候用。
                print_HeadSize = FindViewById<EditText>(Resource.Id.New_PrintFrm_HeadSize);
                print_HeadSize.InputType = Android.Text.InputTypes.Null;         //    该参数使得光标不可见，你觉得怎么时候需要用就怎么时候用。
                print_DataSize = FindViewById<EditText>(Resource.Id.New_PrintFrm_DataSize);
                print_DataSize.InputType = Android.Text.InputTypes.Null;         //    该参数使得光标不可见，你觉得怎么时候需要用就怎么时候用。
                txtHead1 = FindViewById<EditText>(Resource.Id.New_PrintFrm_txtHead1);
                txtHead2 = FindViewById<EditText>(Resource.Id.New_PrintFrm_txtHead2);
                txtFoot1 = FindViewById<EditText>(Resource.Id.New_PrintFrm_txtFoot1);
                txtFoot2 = FindViewById<EditText>(Resource.Id.New_PrintFrm_txtFoot2);
                txtFoot3 = FindViewById<EditText>(Resource.Id.New_PrintFrm_txtFoot3);
                txtNoteNum = FindViewById<EditText>(Resource.Id.New_PrintFrm_txtNoteNum);
                GoRowNum = FindViewById<EditText>(Resource.Id.New_PrintFrm_GoRowNum);
                // Default of "0". It is kept when no row exists or when the stored
                // Printer_GoRowNum is empty.
                GoRowNum.Text = "0";
                notePrinter_Width = FindViewById<EditText>(Resource.Id.New_PrintFrm_notePrinter_Width);
                notePrinter_Width.InputType = Android.Text.InputTypes.Null;         //    该参数使得光标不可见，你觉得怎么时候需要用就怎么时候用。
                PcPrinter_Number = FindViewById<EditText>(Resource.Id.New_PrintFrm_PcPrinter_Number);
                txtPcNum = FindViewById<EditText>(Resource.Id.New_PrintFrm_txtPcNum);
                chbBillName = FindViewById<CheckBox>(Resource.Id.New_PrintFrm_chbBillName);
                btnSave = FindViewById<Button>(Resource.Id.New_PrintFrm_btnSave);
                btnSave.Click += btnSave_Click;

                txt_Printer_LabelSet = FindViewById<EditText>(Resource.Id.New_PrintFrm_TypeSelect);           //2017.10.24 标签机种类选择
                EdiSocket_IP = FindViewById<EditText>(Resource.Id.New_PrintFrm_SocketIP);
                EdiSocket_Port = FindViewById<EditText>(Resource.Id.New_PrintFrm_SocketPort);
                txt_Printer_LabelSet.InputType = Android.Text.InputTypes.Null;          // 2017.10.24
                // ClassNumber brings up a numeric keyboard for the port, but btnSave_Click still
                // saves the value as plain text.
                EdiSocket_Port.InputType = Android.Text.InputTypes.ClassNumber;
                EdiSocket_IP.InputType = Android.Text.InputTypes.ClassText;

                txt_Printer_LabelSet.Click += TypeSelect_ShowList;
                // These three values come from separate text settings, not from the table, and
                // btnSave_Click writes them back under the same names.
                txt_Printer_LabelSet.Text = Global_Variables.FunctionSet.ReadFileTxt(this, "Printer_LabelSet.txt", "", "");     //2017.10.24
                EdiSocket_IP.Text = Global_Variables.FunctionSet.ReadFileTxt(this, "Printer_LabelSocketIp.txt", "", "");
                EdiSocket_Port.Text = Global_Variables.FunctionSet.ReadFileTxt(this, "Printer_LabelSocketPort.txt", "", "");

                //20181023
                FrameLayout frameLayout10 = FindViewById<FrameLayout>(Resource.Id.New_PrintFrm_frameLayout10);
                //=====================================================================================
                chbBillName.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);                                           //2017.10.31 20200325   
                // Typing is off here, so this field changes only through its delete button or the
                // multi-select dialog in PcPrinter_Number_Click.
                PcPrinter_Number.InputType = Android.Text.InputTypes.Null;                             //电脑打印机号选择
                FindViewById<Button>(Resource.Id.New_PrintFrm_PcPrinter_Number_Del).Click += PcPrinter_Number_Del_Click;
                //=====================================================================================
                txtHead1_XY = FindViewById<TextView>(Resource.Id.New_PrintFrm_txtHead1_XY);                     //打印头1位置
                txtHead1_XY.Click += print_txtHead1_XY_ShowList;
                //=====================================================================================
                txtHead2_XY = FindViewById<TextView>(Resource.Id.New_PrintFrm_txtHead2_XY);                     //打印头2位置
                txtHead2_XY.Click += print_txtHead2_XY_ShowList;    
                //=====================================================================================
                FindViewById<Button>(Resource.Id.New_PrintFrm_txtFoot1_Del).Click += txtFoot1_Del_Click;
                FindViewById<Button>(Resource.Id.New_PrintFrm_txtFoot2_Del).Click += txtFoot2_Del_Click;
                FindViewById<Button>(Resource.Id.New_PrintFrm_txtFoot3_Del).Click += txtFoot3_Del_Click;
                //=====================================================================================
                FindViewById<Button>(Resource.Id.New_PrintFrm_BtnLeft).Click += btnLeft_Click;
                //=====================================================================================
                PcPrinter_Number.Click += PcPrinter_Number_Click;
                // Each picker field's tap opens its list dialog, and the matching ListSelected
                // method fills the field.
                notePrinterType.Click += notePrinterType_ShowList;
                print_HeadSize.Click += print_HeadSize_ShowList;
                print_DataSize.Click += print_DataSize_ShowList;
                notePrinter_Width.Click += notePrinter_Width_ShowList;
                //===============》End


                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnInfo, "打印匹配表建立.txt", false, 60, false, true);
                sql_PrintFrm = "打印匹配表查询.txt" + System.Environment.NewLine;
                _Data_PrintFrm = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnInfo, sql_PrintFrm, true, "", 60, false, true);
                // With no row, every field keeps its layout default, except GoRowNum and the two
                // header positions that get values here and below.
                if (_Data_PrintFrm != null && _Data_PrintFrm.Rows.Count > 0)
                {
                    // These three columns are read inside their own try blocks. A missing column
                    // leaves only that field empty, and the reads after it still run.
                    try { print_DataSize.Text = _Data_PrintFrm.Rows[0]["DataSize"].ToString(); } 
                    catch (Exception) { }
                    try { txtHead1_XY.Text = _Data_PrintFrm.Rows[0]["Header1_XY"].ToString(); }  //====2019.01.17
                    catch (Exception) { }
                    try { txtHead2_XY.Text = _Data_PrintFrm.Rows[0]["Header2_XY"].ToString(); }  //====2019.01.17
                    catch (Exception) { }

                    // The columns read from here on are not guarded. A missing one throws to the
                    // outer catch, which leaves the later fields and the tab setup undone.
                    notePrinterType.Text = _Data_PrintFrm.Rows[0]["PrintType"].ToString();
                    txtHead1.Text = _Data_PrintFrm.Rows[0]["Title1"].ToString();
                    txtHead2.Text = _Data_PrintFrm.Rows[0]["Title2"].ToString();
                    print_HeadSize.Text = _Data_PrintFrm.Rows[0]["TitleSize"].ToString();
                    txtFoot1.Text = _Data_PrintFrm.Rows[0]["Ending1"].ToString();
                    txtFoot2.Text = _Data_PrintFrm.Rows[0]["Ending2"].ToString();
                    txtFoot3.Text = _Data_PrintFrm.Rows[0]["Ending3"].ToString();
                    txtNoteNum.Text = _Data_PrintFrm.Rows[0]["Print_Number"].ToString();
                    PcPrinter_Number.Text = _Data_PrintFrm.Rows[0]["Bill_Print_SN"].ToString();
                    txtPcNum.Text = _Data_PrintFrm.Rows[0]["Bill_Print_Number"].ToString();
                    // Only the stored text "1" checks the box, and SavePrintData writes "1" or "0"
                    // back.
                    if (_Data_PrintFrm.Rows[0]["IsPrint_BillName"].ToString().ToLower() == "1")
                        chbBillName.Checked = true;
                    else
                        chbBillName.Checked = false;
                    // A blank width falls back to "46m/m", the first entry of printerWidthItems.
                    if (_Data_PrintFrm.Rows[0]["Printer_Width"].ToString().Trim() == "")
                    { notePrinter_Width.Text = "46m/m"; }
                    else
                    { notePrinter_Width.Text = _Data_PrintFrm.Rows[0]["Printer_Width"].ToString().Trim(); }
                    try
                    {
                        if (_Data_PrintFrm.Rows[0]["Printer_GoRowNum"].ToString() != "")
                        {
                            GoRowNum.Text = _Data_PrintFrm.Rows[0]["Printer_GoRowNum"].ToString();
                        }
                    }
                    catch (Exception)
                    { }
                }
                //20181024
                try
                { 
                    // This runs whether or not a row was loaded, so an unset position shows "左",
                    // the first entry of positionItems, and is saved that way.
                    if (txtHead1_XY.Text == "") { txtHead1_XY.Text = "左"; }
                    if (txtHead2_XY.Text == "") { txtHead2_XY.Text = "左"; }
                }
                catch (Exception) { }
                // Setup must be called before AddTab when the TabHost is found by id rather than
                // hosted by a TabActivity.
                TabHost tabHost1 = FindViewById<TabHost>(Resource.Id.tabHost1);
                tabHost1.Setup();
                //添加第一个Tab
                tabHost1.AddTab(tabHost1.NewTabSpec("t1").SetIndicator("下载").SetContent(Resource.Id.New_PrintFrm_linearLayout_Tab1));
                //添加第二个Tab      
                tabHost1.AddTab(tabHost1.NewTabSpec("t2").SetIndicator("上传").SetContent(Resource.Id.New_PrintFrm_linearLayout_Tab2));
                // TabWidget children 0 and 1 are the indicators of the two tabs just added, in
                // that order. Their title TextViews get the size, colour and minimum height set
                // below.
                ViewGroup viewgroup = tabHost1.TabWidget;
                ((TextView)viewgroup.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 20;
                ((TextView)viewgroup.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 20;
                ((TextView)viewgroup.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);//20181024
                ((TextView)viewgroup.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);//20181024
                ((TextView)viewgroup.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetMinHeight(45);
                ((TextView)viewgroup.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetMinHeight(45);
                // This is applied last, after every field and tab title has been filled.
                Global_Variables.FunctionSet.ReSetView_TextSize(frameLayout10, -100);
            }catch (Exception) { }
        }

        //==============================================================================================================================
        /// <summary>
        /// 小票机型号选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void notePrinterType_ListSelected(object sender, AdapterView.ItemClickEventArgs e){
            // e.Position indexes the same Printer array that notePrinterType_ShowList built the
            // dialog from. Tag keeps the index and Text the name, and only Text is saved.
            if (e == null) { return; }
            notePrinterType.Text = PubFunction.smallticketprinter.Printer[e.Position];
            notePrinterType.Tag = e.Position;
        }
        /// <summary>
        /// 打印机宽度选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PrinterWidth_ListSelected(object sender, AdapterView.ItemClickEventArgs e){
            if (e == null) { return; }
            // Position 2 gives "78m/m". The index goes into Tag, but SavePrintData saves the Text.
            notePrinter_Width.Text = printerWidthItems[e.Position];
            notePrinter_Width.Tag = e.Position;
        }
        /// <summary>
        /// 打印头字体大小选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void print_HeadSize_ListSelected(object sender, AdapterView.ItemClickEventArgs e){
            if (e == null) { return; }
            // Uses TitleSize, the list that print_HeadSize_ShowList shows. When saving, this text
            // is parsed with Convert.ToInt32 for the global settings.
            print_HeadSize.Text = PubFunction.smallticketprinter.TitleSize[e.Position];
            print_HeadSize.Tag = e.Position;
        }
        /// <summary>
        /// 35.打印头1位置设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void print_txtHead1_XY_ListSelected(object sender, AdapterView.ItemClickEventArgs e){
            if (e == null) { return; }
            // Writes "左", "中" or "右" straight into the field, and that text is what SavePrintData
            // stores.
            txtHead1_XY.Text = positionItems[e.Position];
        }
        /// <summary>
        /// 42.TypeSelect_ListSelected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TypeSelect_ListSelected(object sender, AdapterView.ItemClickEventArgs e){
            if (e == null) { return; }
            // No Tag is set here. The chosen name is written to Printer_LabelSet.txt only when
            // Save is pressed.
            txt_Printer_LabelSet.Text = labelPrinterTypes[e.Position];
        }
        /// <summary>
        /// 45打印头2位置设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void print_txtHead2_XY_ListSelected(object sender, AdapterView.ItemClickEventArgs e){
            if (e == null) { return; }
            // Same as print_txtHead1_XY_ListSelected, but for the header 2 field.
            txtHead2_XY.Text = positionItems[e.Position];
        }
        public void print_DataSize_ListSelected(object sender, AdapterView.ItemClickEventArgs e){
            if (e == null) { return; }
            // Data size draws from the same TitleSize list as the header size, so both fields hold
            // values from one set.
            print_DataSize.Text = PubFunction.smallticketprinter.TitleSize[e.Position];
            print_DataSize.Tag = e.Position;
        }
        //==============================================================================================================================
        /// <summary>
        /// 保存小票机设置数据
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e){
            // The three text settings are written before SavePrintData. If the table save then
            // fails, those three stay stored even though the row and the globals may be unchanged.
            try
            {
                Global_Variables.FunctionSet.CreateTxt(this, "Printer_LabelSet.txt", txt_Printer_LabelSet.Text, "", "");                //2017.10.24 标签机种类选择
                Global_Variables.FunctionSet.CreateTxt(this, "Printer_LabelSocketIp.txt", EdiSocket_IP.Text, "", "");
                Global_Variables.FunctionSet.CreateTxt(this, "Printer_LabelSocketPort.txt", EdiSocket_Port.Text, "", "");
                SavePrintData();                                    //保存打印机数据
                // Success is reported only when SavePrintData returns without throwing. Any
                // exception from it or from the writes above lands in the catch, which shows the
                // message and logs it.
                Global_Variables.FunctionSet.MessgeError(this, null, "保存数据完成！", "", "", true);
                Android.Util.Log.Info("小票机或标签机","保存数据完成！");
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "保存数据错误：", "小票机或标签机", true);
                Android.Util.Log.Error("小票机或标签机", "保存数据错误：" + ex.Message);
            }
        }
        //保存打印机数据
        public void SavePrintData()
        {
            // Makes sure the tables exist and hold starting data, then runs the update command
            // with one parameter per field. Only after the update succeeds are the same values
            // copied into Global_Variables.Struct_Print_Data. Any exception is rethrown to
            // btnSave_Click.
            try
            {
                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnInfo, "打印机选择表建立.txt", true, 60, false, true);                //2018.03.03
                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnInfo, "打印匹配表建立.txt", false, 60, false, true);
                // The command is built on the shared SqliteConnInfo connection. Disposing the
                // command at the end of the using block does not close that connection.
                using (SqliteCommand cmd = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConnInfo))
                {
                    // The scalar result is converted to int. Zero means the initialising command
                    // runs first, so the update that follows has a row to change.
                    cmd.CommandText = "打印匹配表行数查询.txt";
                    if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)                                                         //打印匹配表-没有初始化数据，执行初始化
                    {
                        cmd.CommandText = "打印匹配表建立.txt";
                        cmd.ExecuteNonQuery();
                    }
                    cmd.CommandText = "打印选择表行数查询.txt";
                    // When this count is zero, four initialising commands run one after another in
                    // the order shown.
                    if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)                                                         //打印选择表-没有初始化数据，执行初始化
                    {
                        cmd.CommandText = "打印机选择表建立.txt";
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = "打印头字体选择表建立.txt";                                                                //2018.03.14
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = "打印体字体选择表建立.txt";                                                                //2018.03.14
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = "打印打印机宽度选择表";                                                                //2018.03.14
                        cmd.ExecuteNonQuery();
                    }
                    //==============================================================================
                    cmd.CommandText = "打印配置更新保存.txt";

                    // cmd is created fresh on each call, so every parameter is added exactly once,
                    // and every value is sent as a string.
                    cmd.Parameters.Add("PrintType", System.Data.DbType.String).Value = notePrinterType.Text.ToString();
                    cmd.Parameters.Add("Title1", System.Data.DbType.String).Value = txtHead1.Text.ToString();
                    cmd.Parameters.Add("Title2", System.Data.DbType.String).Value = txtHead2.Text.ToString();
                    // Blank numeric fields get defaults: TitleSize and DataSize become "0", and
                    // Bill_Print_Number becomes "1". The other text fields are stored as typed,
                    // empty ones included.
                    cmd.Parameters.Add("TitleSize", System.Data.DbType.String).Value = print_HeadSize.Text != "" ? print_HeadSize.Text : "0";//没有或为空
                    cmd.Parameters.Add("Ending1", System.Data.DbType.String).Value = txtFoot1.Text.ToString();
                    cmd.Parameters.Add("Ending2", System.Data.DbType.String).Value = txtFoot2.Text.ToString();
                    cmd.Parameters.Add("Ending3", System.Data.DbType.String).Value = txtFoot3.Text.ToString();
                    // Stored as "1" or "0", which is the form OnCreate checks for when it loads
                    // the checkbox.
                    cmd.Parameters.Add("IsPrint_BillName", System.Data.DbType.String).Value = chbBillName.Checked ? "1" : "0";
                    cmd.Parameters.Add("Printer_Width", System.Data.DbType.String).Value = notePrinter_Width.Text;
                    cmd.Parameters.Add("Print_Number", System.Data.DbType.String).Value = txtNoteNum.Text.ToString();
                    cmd.Parameters.Add("Printer_GoRowNum", System.Data.DbType.String).Value = GoRowNum.Text;
                    cmd.Parameters.Add("Bill_Print_SN", System.Data.DbType.String).Value = PcPrinter_Number.Text;
                    cmd.Parameters.Add("Bill_Print_Number", System.Data.DbType.String).Value = txtPcNum.Text != "" ? txtPcNum.Text : "1";//没有或为空
                    cmd.Parameters.Add("DataSize", System.Data.DbType.String).Value = print_DataSize.Text != "" ? print_DataSize.Text : "0";//没有或为空
                    //============》2019.01.17
                    cmd.Parameters.Add("Title1_XY", System.Data.DbType.String).Value = txtHead1_XY.Text.ToString();//在左，在中，在右
                    cmd.Parameters.Add("Title2_XY", System.Data.DbType.String).Value = txtHead2_XY.Text.ToString();//在左，在中，在右
                    //============《2019.01.17
                    cmd.ExecuteNonQuery();
                    //保存全局打印配置信息
                    Global_Variables.Struct_Print_Data.PrintType = notePrinterType.Text.ToString();
                    // The globals are set only after ExecuteNonQuery returns, so a failed update
                    // leaves all of them unchanged.
                    Global_Variables.Struct_Print_Data.Title1 = txtHead1.Text.ToString();
                    Global_Variables.Struct_Print_Data.Title2 = txtHead2.Text.ToString();
                    // Convert.ToInt32 throws FormatException on non-numeric text such as "12a".
                    // This happens after the row is already written, so globals set above keep
                    // their new values and those below keep their old ones.
                    Global_Variables.Struct_Print_Data.TitleSize = print_HeadSize.Text != "" ? Convert.ToInt32(print_HeadSize.Text) : 0;
                    Global_Variables.Struct_Print_Data.Ending1 = txtFoot1.Text.ToString();
                    Global_Variables.Struct_Print_Data.Ending2 = txtFoot2.Text.ToString();
                    Global_Variables.Struct_Print_Data.Ending3 = txtFoot3.Text.ToString();
                    Global_Variables.Struct_Print_Data.IsPrint_BillName = chbBillName.Checked;
                    Global_Variables.Struct_Print_Data.Bill_Print_SN = PcPrinter_Number.Text;       //电脑打印机
                    // Empty copy counts become 1 here: txtNoteNum "" gives Print_Number 1, and "3"
                    // gives 3.
                    Global_Variables.Struct_Print_Data.Print_Number = txtNoteNum.Text != "" ? Convert.ToInt32(txtNoteNum.Text) : 1;                           //打印份数
                    Global_Variables.Struct_Print_Data.Bill_Print_Number = txtPcNum.Text != "" ? Convert.ToInt32(txtPcNum.Text) : 1;                           //电脑打印份数
                    Global_Variables.Struct_Print_Data.Printer_Width = notePrinter_Width.Text;
                    Global_Variables.Struct_Print_Data.Printer_GoRowNum = GoRowNum.Text;
                    Global_Variables.Struct_Print_Data.DataSize = print_DataSize.Text != "" ? Convert.ToInt32(print_DataSize.Text) : 0;
                    Global_Variables.Struct_Print_Data.SetTitle1_Position = txtHead1_XY.Text.ToString();// 2019.01.17 
                    Global_Variables.Struct_Print_Data.SetTitle2_Position = txtHead2_XY.Text.ToString();// 2019.01.17 
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Width choices; the first one is also the fallback OnCreate uses for a blank stored
        /// width.
        /// </summary>
        string[] printerWidthItems = new string[] { "46m/m", "47.5m/m", "78m/m" };
        /// <summary>
        /// Header positions; the first one is the default OnCreate applies to an empty position.
        /// </summary>
        string[] positionItems = new string[] { "左", "中", "右" };
        /// <summary>
        /// Label printer kinds offered by TypeSelect_ShowList. The chosen text is saved to a text
        /// setting, not to the table.
        /// </summary>
        string[] labelPrinterTypes = new string[] { "热敏标签机", "平推标签机" };

        /// <summary>
        /// Builds a new dialog on each tap. Its item callback, TypeSelect_ListSelected, sets the
        /// field, and nothing is saved until btnSave_Click.
        /// </summary>
        public void TypeSelect_ShowList(object sender, EventArgs e){
            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);            //User_Dialog样式
            ShowList.SetTitle("打印设备选择");
            ShowList.SetListView_CheckBox(labelPrinterTypes, TypeSelect_ListSelected);
            ShowList.Show();
        }
        void PcPrinter_Number_Del_Click(object sender, EventArgs e){
            // Clearing lets the user save with no PC printer, and the empty text is stored as
            // Bill_Print_SN.
            PcPrinter_Number.Text = "";
        }
        //===============================================================》Start20181214
        /// <summary>
        /// 打印头1位置
        /// </summary>
        void print_txtHead1_XY_ShowList(object sender, EventArgs e){
            // Header 1 and header 2 share positionItems but use separate callbacks, so each dialog
            // writes only to its own field.
            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);            //User_Dialog样式
            ShowList.SetTitle("打印头1位置：");
            ShowList.SetListView_CheckBox(positionItems, print_txtHead1_XY_ListSelected);
            ShowList.Show();
        }
        /// <summary>
        /// 打印头2位置
        /// </summary>
        void print_txtHead2_XY_ShowList(object sender, EventArgs e){
            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);            //User_Dialog样式
            ShowList.SetTitle("打印头2位置：");
            ShowList.SetListView_CheckBox(positionItems, print_txtHead2_XY_ListSelected);
            ShowList.Show();
        }
        //===============================================================《End20181214
        void txtFoot1_Del_Click(object sender, EventArgs e){
            // A footer cleared here is saved as an empty string, since Ending1 through Ending3
            // have no default.
            txtFoot1.Text = "";
        }
        void txtFoot2_Del_Click(object sender, EventArgs e){
            txtFoot2.Text = "";
        }
        void txtFoot3_Del_Click(object sender, EventArgs e){
            txtFoot3.Text = "";
        }
        void btnLeft_Click(object sender, EventArgs e){
            // Closes the screen without saving, so edits not saved with btnSave_Click are lost.
            Finish();
        }
        void PcPrinter_Number_Click(object sender, EventArgs e){
            this.RunOnUiThread(() =>{
                // Get_Printer_Select supplies the starting check state for each entry of
                // PrintNumberList.
                bool[] ChDetils = Global_Variables.FunctionSet.Get_Printer_Select();
                string PC_Number_List = "";
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);            //User_Dialog样式
                ShowList.SetTitle("所用打印机型号：");
                // On each item click the whole checked set is rebuilt, so the field lists the
                // checked names in list order, comma-joined. With entries 0 and 2 of A, B, C
                // checked, it becomes "A,C".
                ShowList.SetListView_Multiselect(Global_Variables.CommonVariable.PrintNumberList, ChDetils, (sender11, e11) =>{
                    try{
                        PC_Number_List = "";
                        for (int i = 0; i < ShowList.ListItemChecked.Length; i++)
                        {
                            if (ShowList.ListItemChecked[i] == true)
                            {
                                // A null first name leaves the list empty, so the next checked
                                // name starts it with no leading comma. Later names are appended
                                // as they are.
                                if (PC_Number_List == "") { PC_Number_List = Global_Variables.CommonVariable.PrintNumberList[i] ?? ""; }
                                else { PC_Number_List = PC_Number_List + "," + Global_Variables.CommonVariable.PrintNumberList[i]; }
                            }
                        }
                        PcPrinter_Number.Text = PC_Number_List;
                    }catch (Exception) { }
                });
                // Both buttons have empty handlers here. The field was already updated by the item
                // callback, so this code does nothing further on confirm or cancel.
                ShowList.SetButton1("确定", (sender11, e11) =>{ });
                ShowList.SetButton2("取消", (sender11, e11) =>{ });
                ShowList.Show();
            });
        }
        /// <summary>
        /// 21选购机型  这是：窄小票机（modle）    直接点击小票机型号时，获取打印机列表
        /// </summary>
        void notePrinterType_ShowList(object sender, EventArgs e)
        {
            // RunOnUiThread runs the action at once when it is called from the UI thread, as a
            // click handler is, so the dialog is built before this method returns.
            this.RunOnUiThread(() =>
            {
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);            //User_Dialog样式
                ShowList.SetTitle("小票机型号：");
                ShowList.SetListView_CheckBox(PubFunction.smallticketprinter.Printer, notePrinterType_ListSelected);
                ShowList.Show();
            });
        }
        /// <summary>
        /// 27打印头字体大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void print_HeadSize_ShowList(object sender, EventArgs e){
            this.RunOnUiThread(() =>
            {
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);            //User_Dialog样式
                ShowList.SetTitle("打印头字体大小：");
                // Shows the same TitleSize list as print_DataSize_ShowList, but each dialog has
                // its own callback and target field.
                ShowList.SetListView_CheckBox(PubFunction.smallticketprinter.TitleSize, print_HeadSize_ListSelected);
                ShowList.Show();
            });
        }
        void print_DataSize_ShowList(object sender, EventArgs e)
        {
            this.RunOnUiThread(() =>
            {
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);            //User_Dialog样式
                ShowList.SetTitle("发票数据大小：");
                // Offers the TitleSize entries for the data size too, paired with
                // print_DataSize_ListSelected.
                ShowList.SetListView_CheckBox(PubFunction.smallticketprinter.TitleSize, print_DataSize_ListSelected);
                ShowList.Show();
            });
        }

        /// <summary>
        /// 29打印机宽度选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void notePrinter_Width_ShowList(object sender, EventArgs e)
        {
            this.RunOnUiThread(() =>
            {
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);            //User_Dialog样式
                ShowList.SetTitle("打印机宽度设置：");
                // Shows printerWidthItems, and PrinterWidth_ListSelected maps the tapped position
                // back into that same array.
                ShowList.SetListView_CheckBox(printerWidthItems, PrinterWidth_ListSelected);
                ShowList.Show();
            });
        }
        //================================================================
    }
}
