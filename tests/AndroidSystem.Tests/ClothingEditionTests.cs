using System;
using System.Data;
using System.Linq;
using Android.App;
using Android.OS;
using AndroidHost;
using FentaRix;
using Xunit;

namespace AndroidSystem.Tests
{
    /// <summary>The clothing (size and colour) edition's screens (005 MelriVia, 001 Type_FZ), each started the way its
    /// caller starts it. The edition: SystemStartActivity sets Global_Variables.Is_ColorSize from
    /// IStartActivity.OpenColorSize, which is true when LoginUtils.SoftControl answers SoftType.Clothing; this build's
    /// SoftControl answers None, so the tests set the flag as the start does for the clothing edition.</summary>
    public class FzClothingScreenTests : IDisposable
    {
        /// <summary>Back to the edition this build's start chooses (SoftType.None), for the tests that follow.</summary>
        public void Dispose() { Global_Variables.Is_ColorSize = false; Global_Variables.Is_OpenSN = false; }

        static Phone ClothingPhone()
        {
            BehindTheCheck.Ensure();
            Global_Variables.Is_ColorSize = true;
            Global_Variables.Is_OpenSN = false;
            return new Phone();
        }

        /// <summary>A size row saved on its own, as the FZ bill screen saves a converted size cell
        /// (FunctionSet.Temporary_Sqlite_Change_Save_Size), is stored in the phone's size table with its non-empty columns.</summary>
        [Fact]
        public void Size_row_saved_on_its_own_is_stored_in_the_phone_size_table()
        {
            ClothingPhone();
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZ_SIZEROW_S_CE",
                "CREATE TABLE FZ_SIZEROW_S_CE (VchCode int, PtypeID nvarchar(20), ColorID int, SizeID int, Qty double)");
            var sizes = new DataTable();
            sizes.Columns.Add("VchCode", typeof(int)); sizes.Columns.Add("PtypeID"); sizes.Columns.Add("ColorID", typeof(int));
            sizes.Columns.Add("SizeID", typeof(int)); sizes.Columns.Add("Qty", typeof(double));
            sizes.Rows.Add(1, "G1", DBNull.Value, 2, 3.0);
            Looper.MainLooper.Invoke(() =>
            {
                // the phone store is open, as the bill screen's own reads leave it
                if (Global_Variables.DataBaseConnection.SqliteConn.State != ConnectionState.Open) Global_Variables.DataBaseConnection.SqliteConn.Open();
                Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save_Size(null, "FZ_SIZEROW_S_CE", sizes.Rows[0]);
            });
            Assert.Equal("1:G1::2:3.0", ServerData.LocalScalar("DB_INFO.db",
                "SELECT group_concat(VchCode || ':' || PtypeID || ':' || IFNULL(ColorID, '') || ':' || SizeID || ':' || Qty, ' ') FROM FZ_SIZEROW_S_CE"));
        }

        /// <summary>Calls a main-menu hook of MainActivity (the app's IMainActivity) on the UI thread, as the menu tile does.</summary>
        static Phone FromMenu(Action<IMainActivity, Bundle> hook, string tileText)
        {
            // The program's start up to its licence refusal (it sets the edition flags), then the clothing edition.
            BehindTheCheck.Ensure();
            var phone = TestPhone.Start();
            TestPhone.WaitFor(phone, "程式當機原因");
            phone.Do("tap 確定");
            Global_Variables.Is_ColorSize = true;
            Global_Variables.Is_OpenSN = false;
            var bundle = new Bundle();
            bundle.PutString("BillName", tileText);   // what the tile puts (007 Main_Frm.ItemClick.cs)
            Looper.MainLooper.Invoke(() => hook(new MainActivity(), bundle));
            Host.WaitIdle();
            return phone;
        }

        /// <summary>Runs SQL on the SQL Server stand-in's catalog of the app's server settings.</summary>
        internal static object Server(params string[] sql)
        {
            BehindTheCheck.Ensure();
            object last = null;
            var file = System.IO.Path.Combine(System.Data.SqlClient.SqlConnection.DatabaseFolder, Global_Variables.DataBaseConnection.SqlConn.Database + ".db");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + file);
            conn.Open();
            foreach (var s in sql)
            {
                using var cmd = conn.CreateCommand();
                cmd.CommandText = s;
                last = cmd.ExecuteScalar();
            }
            return last;
        }

        static Phone Open(System.Type screen, params string[] extras)
        {
            var phone = ClothingPhone();
            var bundle = new Bundle();
            for (int i = 0; i + 1 < extras.Length; i += 2) bundle.PutString(extras[i], extras[i + 1]);
            phone.Start(screen, bundle);
            return phone;
        }

        /// <summary>The bill definitions that the login loads into CommonVariable.DataSet_XML_Message (a clothing sale
        /// bill FZ销售单 of type 71 on the phone's tables FZ_SALE_M/D/S_CE), for the time of a test.</summary>
        internal sealed class Definitions : BehindTheCheck.SettingsTables
        {
            (string, string)? Goods;

            public override void Dispose()
            {
                base.Dispose();
                if (Goods is var (barcodes, goods)) (Global_Variables.CommonVariable.Select_BarCodeStr_CE, Global_Variables.CommonVariable.Select_GoodsStr_CE) = (barcodes, goods);
            }

            public static Definitions SaleBill()
            {
                BehindTheCheck.Ensure();
                var d = new Definitions();
                BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZ_SALE_M_CE", "CREATE TABLE FZ_SALE_M_CE (MID int, BillNo nvarchar(20), BillDate datetime, Computer nvarchar(2))",
                    "DROP TABLE IF EXISTS FZ_SALE_D_CE", "CREATE TABLE FZ_SALE_D_CE (ID int, MID int, GoodsID nvarchar(20), Qty double, Price double, MachineIndex int, Computer nvarchar(2))",
                    "DROP TABLE IF EXISTS FZ_SALE_S_CE", "CREATE TABLE FZ_SALE_S_CE (VchCode int, PtypeID nvarchar(20), ColorID int, SizeID int, Qty double, ColorName nvarchar(20), SizeName nvarchar(20), Computer nvarchar(2))");
                d.Table("Bill_Type", "ID,ParentRowName", new object[] { "71", "FZ销售单" });
                d.Table("Bill_M_Sql", "Bill_Type_ID,DateField,ExtraColumns,Insert_ColumnList,Update_ColumnList,TableName,ID_Column,Bill_TypeColumnName,Checker_Column,Number_Column,StopRownoSum,TableName_CE,GuidColumns,Bills_M_Sel_Sql",
                    new object[] { "71", "BillDate", "", "MID,BillNo,BillDate", "", "FZ_SALE_M", "MID", "", "", "BillNo", "False", "FZ_SALE_M_CE", "", "FZ_SALE_M" });
                d.Table("Bill_D_Sql", "Bill_Type_ID,Insert_ColumnList,TableName,Index_Column,Qty_Column,Price_Column,Goods_Column,ID_Column,MID_Column,ShowList,StopRownoSum,TableName_CE,GuidColumns,Bills_D_Sel_Sql,ShowColumn,BillNo_ColumName_",
                    new object[] { "71", "ID,MID,GoodsID,Qty,Price", "FZ_SALE_D", "ID", "Qty", "Price", "GoodsID", "ID", "MID", "", "False", "FZ_SALE_D_CE", "", "FZ_SALE_D", "商品/GoodsID/100/String/-1/1|数量/Qty/100/Double/0/1", "BillNo" });
                // The header fields that 新单 fills (ColumnType: number, date, creator, supplier, client, store, employee).
                var header = new System.Collections.Generic.List<object[]>();
                foreach (var (column, kind, label) in new[] { ("BillNo", "SBM", "单号"), ("BillDate", "RQ", "日期"), ("Creater", "CJRK", "制单人"), ("SupplierID", "QSK", "供应商"),
                    ("ClientID", "KHK", "客户"), ("KtypeID", "CKK", "仓库"), ("EtypeID", "RYK", "经手人") })
                    header.Add(new object[] { "71", column, "String", header.Count + 1, header.Count + 1, "TEXT", "String", kind, label, "True", "False", "", "False", "False", "", column, "", "", "False", "", column, "" });
                d.Table("Column_M_Table_Message", "Bill_Type_ID,C_Table_Name,C_Type,X,RecordOrder,CtrlType,DataType,ColumnType,ShowText,Visible,ReadOnly,asd,Ctrl_IsDef,Ctrl_IsCheck,设置方式,设置列,值类型,设置值,启用重算,计算列,显示列,关联保存列", header.ToArray());
                // The detail fields: the barcode field (BILL_XMLINFO_DTL), which takes the scans.
                // The detail fields: the barcode field (BILL_XMLINFO_DTL), which takes the scans, the goods name, colour and size.
                // Each field's line column (D_FName): the goods and price from the goods row (InputStyle Select), the rest none of the line's.
                const string lineColumns = "Bill_Type_ID,C_Table_Name,C_Type,RowOrder,ColumnId,UITYPE,D_FName,CtrlType,DefValue,InputStyle,SonMember,D_DataSource,D_MenuFields,Formula,SonMenu,D_Title,D_ObjMarks";
                d.Table("Column_D_Table_Message", lineColumns, new object[] { "71", "BarCode", "String", "1", "1", "Barcode", "GoodsID", "String", "", "Select", "False", "GoodsID", "", "", "", "", "" },
                    new object[] { "71", "GoodsName", "String", "2", "2", "Edit", "Price", "Double", "0", "Select", "False", "Price", "", "", "", "", "" },
                    new object[] { "71", "ColorID", "String", "3", "3", "下拉框", "GoodsID", "String", "", "NULL", "False", "", "", "", "", "", "" },
                    new object[] { "71", "SizeID", "String", "4", "4", "下拉框", "GoodsID", "String", "", "NULL", "False", "", "", "", "", "", "" },
                    new object[] { "71", "Qty", "Double", "5", "5", "Edit_N", "Qty", "Double", "1", "", "False", "", "", "", "", "", "" },
                    new object[] { "71", "Price", "Double", "6", "6", "Edit_N", "GoodsID", "String", "", "NULL", "False", "", "", "", "", "", "" });
                const string dtl = "xmlid,ColumnId,RowOrder,UITYPE,COLUMNTYPE,DataType,IsShowCtrl,DEFAULT_VALUE,Ctrl_IsDef,ColumnName,Column_Name,CtrlType,IsReadOnly,CtrlAttribute,ExecSql,ID_ColumnName,ShowColumnName,DefaultValue,Is_Default,SelectSql,Ctrl_IsCheck,绑定查询,DataDefaultValue,CtrlTable";
                d.Table("BILL_XMLINFO_DTL", dtl, new object[] { "71", "1", "1", "Barcode", "BARCODE", "String", "True", "", "False", "BarCode", "条码", "Barcode", "False", "", "", "", "", "", "False", "", "False", "False", "", "" },
                    new object[] { "71", "2", "2", "Edit", "D_GoodsName", "String", "True", "", "False", "GoodsName", "品名", "Edit", "True", "", "", "", "GoodsName", "", "False", "", "False", "False", "", "" },
                    // A list field's SelectSql is its query, whose second comma field names the shown column.
                    new object[] { "71", "3", "3", "下拉框", "D_Color", "String", "True", "", "False", "ColorID", "颜色", "下拉框", "False", "", "", "", "", "", "False", "select ColorID,ColorName,Seq from FZ_SALE_Color", "False", "False", "", "" },
                    new object[] { "71", "4", "4", "下拉框", "D_Size", "String", "True", "", "False", "SizeID", "尺码", "下拉框", "False", "", "", "", "", "", "False", "select SizeID,SizeName,Seq from FZ_SALE_Size", "False", "False", "", "" },
                    new object[] { "71", "5", "5", "Edit_N", "D_GoodsNumber", "Double", "True", "", "False", "Qty", "数量", "Edit_N", "False", "", "", "", "", "", "False", "", "False", "False", "", "" },
                    new object[] { "71", "6", "6", "Edit_N", "D_Price", "Double", "True", "", "False", "Price", "单价", "Edit_N", "False", "", "", "", "Price", "", "False", "", "False", "False", "", "" });
                BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZ_SALE_Color", "CREATE TABLE FZ_SALE_Color (ColorID int, ColorName nvarchar(20), Seq int)", "INSERT INTO FZ_SALE_Color VALUES (1,'红',1),(2,'蓝',2)",
                    "DROP TABLE IF EXISTS FZ_SALE_Size", "CREATE TABLE FZ_SALE_Size (SizeID int, SizeName nvarchar(20), Seq int)", "INSERT INTO FZ_SALE_Size VALUES (1,'M',1),(2,'L',2),(3,'XL',3)");
                // The login's goods sources (DataRuse Select_BarCodeStr_CE/Select_GoodsStr_CE): a goods list in the phone's store.
                BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZ_SALE_Goods", "CREATE TABLE FZ_SALE_Goods (GoodsID nvarchar(20), BarCode nvarchar(20), GoodsName nvarchar(20), Price double)",
                    "INSERT INTO FZ_SALE_Goods VALUES ('G1','6901','衬衫',99)");
                d.Goods = (Global_Variables.CommonVariable.Select_BarCodeStr_CE, Global_Variables.CommonVariable.Select_GoodsStr_CE);
                Global_Variables.CommonVariable.Select_BarCodeStr_CE = Global_Variables.CommonVariable.Select_GoodsStr_CE = "FZ_SALE_Goods";
                d.Table("SizeMessage", "Bill_Type_ID,Insert_ColumnList,Select_Sql,TableName,TableName_CE,SizeColumn_ID,ColorColumn_ID,Goods_Column,ID_Column,MID_Column,Qty_Column",
                    new object[] { "71", "VchCode,PtypeID,ColorID,SizeID,Qty", "select * from FZ_SALE_S", "FZ_SALE_S", "FZ_SALE_S_CE", "SizeID", "ColorID", "PtypeID", "ID", "VchCode", "Qty" });
                return d;
            }
        }

        [Fact]
        public void Menu_new_bill_builds_the_clothing_bill_whose_scan_goes_into_the_colour_x_size_grid_and_is_saved_with_its_size_rows()
        {
            bool grid = Global_Variables.Is_DataGridView;
            var rights = Global_Variables.CommonVariable.BillMessage_Table;
            Global_Variables.Is_DataGridView = false;   // a hidden setting; the list mode
            // The user's rights on the bill (the login's BillMessage_Table): a right is granted by any text.
            var table = new DataTable();
            foreach (var c in "BillName,BarCodeOnly,BarCodes_Select,Bill_AddNew,Bill_Change,Bill_Check,IsNumberReadOnly,IsPriceReadOnly,IsPriceSelect,IsPrint".Split(',')) table.Columns.Add(c);
            table.Rows.Add("FZ销售单", "", "1", "1", "1", "1", "", "", "1", "1");
            Global_Variables.CommonVariable.BillMessage_Table = table;
            var user = Global_Variables.CommonVariable.OpenID;
            Global_Variables.CommonVariable.OpenID = "fzuser";   // the logged-in user
            using (var definitions = Definitions.SaleBill())
            using (BehindTheCheck.OnHandheld())
            try
            {
                var phone = FromMenu((m, b) => m.GoTo_Bill_New(Application.Context, b), "FZ销售单");
                var screen = phone.Screen();
                Assert.Contains("== AndroidSystem.Type_FZ.BillFZ_Activity \"FZ销售单\"", screen);
                Assert.Contains("#Ctrl_Layout_Text TextView \"经手人\"", screen);
                Assert.DoesNotContain("== dialog", screen);   // header fields built, the phone's working tables read (Create_DataTable)
                // 新单: a new bill number (User_ChangeClass.NewOrderNo, this bill's prefix SO) and today's date; the employee
                // field then defaults to the logged-in user, whose look-up query is in a column named by hidden #5970.
                screen = phone.Do("tap 新单");
                Assert.Matches("EditText \"SO[0-9]{14}-[0-9]+\"", screen);
                Assert.Contains("EditText \"" + DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00\"", screen);
                Assert.Contains("Column '#5970' does not belong", screen);
                phone.Do("tap 确定");
                // The detail tab (the stand-in's tab titles pass no tap to their tab), a scan in the barcode field.
                Looper.MainLooper.Invoke(() => ((Activity)Host.Current).FindViewById<Android.Widget.TabHost>(AndroidSystem.Resource.Id.tabHost1).CurrentTab = 1);
                Assert.Contains("User_ListView (0 rows)", phone.Screen());
                phone.Do("type Bill_D_BarCode 6901");
                phone.Do("key Enter");
                // The look-up (goods source DataRuse Select_BarCodeStr_CE) finds the goods, closes its wait dialog and fills the fields.
                screen = TestPhone.WaitFor(phone, "衬衫");
                Assert.DoesNotContain("== dialog", screen);
                // "+" with no colour or size chosen: the quantity grid of all the goods' colours × sizes (their list fields' queries).
                screen = phone.Do("tap +");
                Assert.Contains("\"请输入商品数量\"", screen);
                Assert.Contains("TextView \"M\"\n  TextView \"L\"\n  TextView \"XL\"", screen.Replace("\r", ""));
                Assert.Contains("TextView \"红\"\n  TextView \"蓝\"", screen.Replace("\r", ""));
                Cell(phone, "0,1", "2");   // 红 L
                Cell(phone, "1,2", "3");   // 蓝 XL
                // "否" adds a line per filled cell (its size row: colour, size, quantity); the totals line is built from hidden labels (#7286).
                phone.Do("tap 否");
                screen = TestPhone.WaitFor(phone, "User_ListView (2 rows)");
                Assert.Contains("#BillFrm_TxtNum TextView \"0\"", screen);
                // The store that the user picks in the header's store field (with none the bill is refused, "单据往来仓位不能与单据仓位相同").
                var store = (FentaRix.Struct_Class.CtrlMessage)typeof(MelriVia.Bill_FZ_Activity).GetField("Ctrl_Bill_Stock", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Host.Current);
                (store.ReturnID, store.ShowText) = ("1", "总仓");
                var bill = Host.Current;
                screen = phone.Do("tap 保存");
                Assert.Contains("是否需要把单据保存到主表", screen);
                // The handheld edition saves on the phone (header, lines, size rows) and closes the bill.
                phone.Do("tap 确 认");
                TestPhone.WaitFor(phone, "No activity left");
                // The new bill's id is the next after the phone table's largest (1 here); its lines and size rows carry it.
                Assert.Matches("^1:SO[0-9]{14}-[0-9]+$", (string)ServerData.LocalScalar("DB_INFO.db", "SELECT MID || ':' || BillNo FROM FZ_SALE_M_CE"));
                // A line per cell (id, bill, goods, quantity, price) takes its line settings' defaults, not the scan's goods or
                // the cell's quantity: GoodsList_Add pairs each setting with a field by DataRow identity, and the fields are
                // built from BILL_XMLINFO_DTL, so no pair is found. The goods, colours, sizes and quantities are in the size rows.
                Assert.Equal("1:1::1.0:0.0 2:1::1.0:0.0", ServerData.LocalScalar("DB_INFO.db", "SELECT group_concat(ID || ':' || MID || ':' || GoodsID || ':' || Qty || ':' || Price, ' ') FROM FZ_SALE_D_CE"));
                Assert.Equal("1:G1:1:2:2.0 1:G1:2:3:3.0", ServerData.LocalScalar("DB_INFO.db", "SELECT group_concat(VchCode || ':' || PtypeID || ':' || ColorID || ':' || SizeID || ':' || Qty, ' ') FROM FZ_SALE_S_CE"));
                // A re-save of that bill that fails on its way (a bill-type column that its header lacks) leaves its saved rows.
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                typeof(MelriVia.Bill_FZ_Activity).GetField("M_Main_ID", flags).SetValue(bill, "1");
                typeof(MelriVia.Bill_FZ_Activity).GetField("Bill_TypeColumnName", flags).SetValue(bill, "BillType");
                typeof(MelriVia.Bill_FZ_Activity).GetMethod("SaveBill", flags, new[] { typeof(Activity) }).Invoke(bill, new object[] { bill });
                Assert.Equal("1 2 2", ServerData.LocalScalar("DB_INFO.db", "SELECT (SELECT count(*) FROM FZ_SALE_M_CE) || ' ' || (SELECT count(*) FROM FZ_SALE_D_CE) || ' ' || (SELECT count(*) FROM FZ_SALE_S_CE)"));
            }
            finally { Global_Variables.Is_DataGridView = grid; Global_Variables.CommonVariable.BillMessage_Table = rights; Global_Variables.CommonVariable.OpenID = user; }
        }

        /// <summary>A cell of the quantity grid left at 0 on a bill that takes no zero quantity refuses the whole grid:
        /// no line is added for the other cells either.</summary>
        [Fact]
        public void A_zero_cell_in_the_colour_x_size_grid_adds_no_line()
        {
            bool grid = Global_Variables.Is_DataGridView;
            var rights = Global_Variables.CommonVariable.BillMessage_Table;
            Global_Variables.Is_DataGridView = false;
            var table = new DataTable();
            foreach (var c in "BillName,BarCodeOnly,BarCodes_Select,Bill_AddNew,Bill_Change,Bill_Check,IsNumberReadOnly,IsPriceReadOnly,IsPriceSelect,IsPrint".Split(',')) table.Columns.Add(c);
            table.Rows.Add("FZ销售单", "", "1", "1", "1", "1", "", "", "1", "1");
            Global_Variables.CommonVariable.BillMessage_Table = table;
            var user = Global_Variables.CommonVariable.OpenID;
            Global_Variables.CommonVariable.OpenID = "fzuser";
            using (var definitions = Definitions.SaleBill())
            using (BehindTheCheck.OnHandheld())
            try
            {
                var phone = FromMenu((m, b) => m.GoTo_Bill_New(Application.Context, b), "FZ销售单");
                phone.Do("tap 新单");
                phone.Do("tap 确定");
                Looper.MainLooper.Invoke(() => ((Activity)Host.Current).FindViewById<Android.Widget.TabHost>(AndroidSystem.Resource.Id.tabHost1).CurrentTab = 1);
                phone.Do("type Bill_D_BarCode 6901");
                phone.Do("key Enter");
                TestPhone.WaitFor(phone, "衬衫");
                phone.Do("tap +");
                Cell(phone, "0,1", "2");   // 红 L
                Cell(phone, "1,2", "0");   // 蓝 XL
                phone.Do("tap 否");
                var screen = TestPhone.WaitFor(phone, "商品数量必须大于0!");
                Assert.Contains("User_ListView (0 rows)", screen);
            }
            finally { Global_Variables.Is_DataGridView = grid; Global_Variables.CommonVariable.BillMessage_Table = rights; Global_Variables.CommonVariable.OpenID = user; }
        }

        /// <summary>Enters a quantity in a cell of the open colour × size grid (tag "colour,size"): a tap selects
        /// the cell, a second opens the keypad.</summary>
        static void Cell(Phone phone, string tag, string number)
        {
            static Android.Views.View Find(Android.Views.View v, string tag) => v?.Tag?.ToString() == tag ? v
                : v is Android.Views.ViewGroup g ? Enumerable.Range(0, g.ChildCount).Select(i => Find(g.GetChildAt(i), tag)).FirstOrDefault(x => x != null) : null;
            var cell = Find(Host.OpenDialogs.Last().Window.DecorView, tag);
            Looper.MainLooper.Invoke(() => { cell.PerformClick(); cell.PerformClick(); });
            foreach (var digit in number) phone.Do("tap Number_Keyboard_Btn_" + digit);
            phone.Do("tap Number_Keyboard_Btn_Enter");
        }

        /// <summary>The clothing check's definitions: `LoadBillData` takes them by position in the settings DataSet
        /// (Tables[50] bill list, [1] header SQL, [15] line SQL, [4] header fields, [18] line fields, [17] column types,
        /// [14] size settings) and then by name (`Bill_Defined` field order, `MessageColumns` line-field details). The
        /// login's load that gives that order is hidden, so the test puts its tables at those places (check FZ验单, id 72),
        /// with the login's other tables after them, and puts the DataSet back when it ends.</summary>
        sealed class CheckDefinitions : IDisposable
        {
            readonly DataSet before = Global_Variables.CommonVariable.DataSet_XML_Message, set = new DataSet();
            readonly System.Collections.Generic.List<DataTable> moved;

            public CheckDefinitions()
            {
                for (int i = 0; i < 51; i++) set.Tables.Add("T" + i);
                T(50, "BillName,XML_ID", new object[] { "FZ验单", "72" });
                T(1, "ID,CheckerColumnName,Insert_ColumnList,Update_ColumnList,TableName,ID_ColumnName,Bill_TypeColumnName,BillNo_ColumnName,Bill_TypeID,TableName_CE,Identity",
                    new object[] { "72", "", "MID,BillNo", "", "FZ_CHECK_M", "MID", "", "BillNo", "72", "FZ_CHECK_M_CE", "False" });
                T(15, "ID,Insert_ColumnList,TableName,Index_ColumnName,Qty_ColumnName,Price_ColumnName,GoodsID_ColumnName,ID_ColumnName,M_ID_ColumnName,ShowColumnList,TableName_CE,Identity,ShowColumn",
                    new object[] { "72", "ID,MID,GoodsID,Qty", "FZ_CHECK_D", "ID", "Qty", "Price", "GoodsID", "ID", "MID", "", "FZ_CHECK_D_CE", "False", "商品/GoodsID/100/String/-1/1|数量/Qty/100/Double/0/1" });
                T(4, "ID,CtrlRow,类别,数据类型,ColumnType,标题,只读,是否显示,SelectSQL", new object[] { "72", "1", "EditText", "String", "单号", "单号", "True", "True", "" });
                // The line fields are one settings id: every row that LoadBillData selects has the bill's id (ID=72).
                T(18, "ID,XMove,CtrlType,LabelText,isDisp_U,Tag1", new object[] { "72", "1", "BarCode", "条码", "True", "" });
                T(17, "ID,ColumnName,DataType");
                T(14, "ID,Insert_ColumnList,SelectSql,TableName,TableName_CE,SizeColumn_ID,ColorColumn_ID,Goods_ColumnName,GoodsSizeID_ColumnName,M_ID_ColumnName,Qty_ColumnName",
                    new object[] { "72", "VchCode,PtypeID,ColorID,SizeID,Qty", "select * from FZ_CHECK_S", "FZ_CHECK_S", "FZ_CHECK_S_CE", "SizeID", "ColorID", "PtypeID", "ID", "VchCode", "Qty" });
                Named("Bill_Defined", "BillID,Sort,CtrlRow", new object[] { "72", "1", "1" });
                // The barcode field: scans are looked up in the goods source's column Ctrl_Bind.
                Named("MessageColumns", "ColumnID,XMLID,CtrlType,ColumnType,ControlType,DataType,LabelText,isDisp_U,XConstraint,Clear,Ctrl_Bind,ControlName,IsReadOnly,ColumnName,DefValues,UnitDataCheck,ListSQL,Ctrl_Show",
                    new object[] { "72", "72", "BarCode", "物料编码", "BarCode", "String", "条码", "True", "", "False", "BarCode", "BarCode", "False", "BarCode", "", "", "", "False" });
                BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZ_CHECK_M_CE", "CREATE TABLE FZ_CHECK_M_CE (MID nvarchar(20), BillNo nvarchar(20))",
                    "DROP TABLE IF EXISTS FZ_CHECK_D_CE", "CREATE TABLE FZ_CHECK_D_CE (ID int, MID nvarchar(20), GoodsID nvarchar(20), Qty double)",
                    "DROP TABLE IF EXISTS FZ_CHECK_S_CE", "CREATE TABLE FZ_CHECK_S_CE (VchCode nvarchar(20), PtypeID nvarchar(20), ColorID int, SizeID int, Qty double)");
                moved = before.Tables.Cast<DataTable>().ToList();
                foreach (var t in moved) { before.Tables.Remove(t); set.Tables.Add(t); }
                Global_Variables.CommonVariable.DataSet_XML_Message = set;
            }

            void T(int n, string columns, params object[][] rows)
            {
                foreach (var c in columns.Split(',')) set.Tables[n].Columns.Add(c);
                foreach (var r in rows) set.Tables[n].Rows.Add(r);
            }

            void Named(string name, string columns, params object[][] rows) { set.Tables.Add(name); T(set.Tables.Count - 1, columns, rows); }

            public void Dispose()
            {
                foreach (var t in moved) { set.Tables.Remove(t); before.Tables.Add(t); }
                Global_Variables.CommonVariable.DataSet_XML_Message = before;
            }
        }

        [Fact]
        public void Menu_bill_check_builds_the_clothing_check_whose_scan_fills_it_and_stops_at_the_colour_and_size_fields()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZ_CHECK_Goods", "CREATE TABLE FZ_CHECK_Goods (GoodsID nvarchar(20), BarCode nvarchar(20), GoodsName nvarchar(20))",
                "INSERT INTO FZ_CHECK_Goods VALUES ('G1','6901','衬衫')");
            var goods = (Global_Variables.CommonVariable.Select_BarCodeStr_CE, Global_Variables.CommonVariable.Select_GoodsStr_CE);
            Global_Variables.CommonVariable.Select_BarCodeStr_CE = Global_Variables.CommonVariable.Select_GoodsStr_CE = "FZ_CHECK_Goods";
            using (new CheckDefinitions())
            using (BehindTheCheck.OnHandheld())
            try
            {
                // A date field in the header, and the bill-number lists of the "+" picker, none sent yet.
                var set = Global_Variables.CommonVariable.DataSet_XML_Message;
                set.Tables[4].Columns.Add("Other元素特性"); set.Tables[4].Columns.Add("显示名称");
                set.Tables[4].Rows.Add("72", "2", "CMK_EditDate", "String", "", "到货日期", "False", "True", "", "", "到货日期");
                set.Tables["Bill_Defined"].Rows.Add("72", "2", "2");
                set.Tables.Add("采购验单").Columns.AddRange(new[] { new DataColumn("Bill_Get_No"), new DataColumn("Bill_Send_No") });
                set.Tables["采购验单"].Rows.Add("", "");
                var phone = FromMenu((m, b) => m.GoTo_Bill_Check(Application.Context, b), "FZ验单");
                var screen = phone.Screen();
                Assert.Contains("== AndroidSystem.Type_FZ.BillFZ_Check_Activity \"查看FZ验单 - PDA\"", screen);
                Assert.Contains("#Ctrl_Layout_Text TextView \"单号\"", screen);   // the header from Bill_Defined's order
                Assert.Contains("toast: \"所有功能已激活！\"", screen);   // the lock dialog helper, unlocked in this build
                Assert.DoesNotContain("== dialog", screen);
                // The date field's 现在 writes today's date; the field opens its picker again on the next tap.
                phone.Do("tap 到货日期");
                screen = phone.Do("tap 现在");
                Assert.Contains("EditText \"" + DateTime.Today.ToString("yyyy-MM-dd") + "\"", screen);
                Assert.DoesNotContain("== dialog", screen);
                Assert.Contains("TextView \"字段【到货日期】日期选择界面\"", phone.Do("tap 到货日期"));
                phone.Do("tap 退出");
                // "+" opens the picker of bills to add, empty while no bill numbers are listed.
                Assert.Contains("TextView \"可添加的指令单据\"", phone.Do("tap Bill_Left_Title_Add"));
                phone.Do("tap 取消");
                Looper.MainLooper.Invoke(() => ((Activity)Host.Current).FindViewById<Android.Widget.TabHost>(AndroidSystem.Resource.Id.tabHost1).CurrentTab = 1);
                phone.Do("type BillCheck_D_BarCode 6901");
                phone.Do("key Enter");
                // The look-up finds the goods by the barcode field's Ctrl_Bind column, fills the line and closes its wait dialog.
                for (int i = 0; i < 50 && (screen = phone.Screen()).Contains("正在获取信息中"); i++) System.Threading.Thread.Sleep(200);
                Assert.DoesNotContain("== dialog", screen);
                var row = (DataRow)typeof(MelriVia.Bill_FZ_Check_Activity).GetField("SelectRow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Host.Current);
                Assert.Equal("G1", row["GoodsID"]);
                // "修改" (add the line by colour and size) reads the colour field, which the line-field settings of one id
                // cannot hold: its holder is empty.
                screen = phone.Do("tap 修改");
                Assert.Contains("== dialog \"库存判断-系统提示\"", screen);
            }
            finally { (Global_Variables.CommonVariable.Select_BarCodeStr_CE, Global_Variables.CommonVariable.Select_GoodsStr_CE) = goods; }
        }

        [Fact]
        public void Clothing_check_builds_each_header_field_of_its_order_once()
        {
            BehindTheCheck.Ensure();
            using (new CheckDefinitions())
            using (BehindTheCheck.OnHandheld())
            {
                var screen = FromMenu((m, b) => m.GoTo_Bill_Check(Application.Context, b), "FZ验单").Screen();
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "#Ctrl_Layout_Text TextView \"单号\""));
            }
        }

        /// <summary>The upload centre's scheme 971 (Bill_REG_* settings, as the SN centre's test has them) with a phone bill
        /// FZ-008 (MID 8) in FZ_SALE_UM / FZ_SALE_UD and its size row, and the server's tables for it.</summary>
        internal static Definitions UploadScheme()
        {
            var d = new Definitions();
            d.Table("Bill_REG_SchemeType", "Scheme_Title,Bill_Cls_No", new object[] { "FZ销售单", "971" });
            d.Table("Bill_MD_Scheme_Central", "Bill_Cls_No,MD_Code,OpenID_Column,Def14,Barcode_Column,Date_Column,Table_Name,Show_Column,Is_Enable,Bill_Cls_Des,Tab_Forpick,Code_Column",
                new object[] { "971", "XS", "", "", "MID", "", "FZ_SALE_UM", "单号/BillNo/200/String/-1/1,-/-/0/String/-1/0", "true", "FZ_SALE_UM_S", "MID,SAVE_TIME/*", "" });
            d.Table("Bill_REG_Scheme_Bar_Struct", "Bill_Cls_No,BD_Code,Table_Name,Bill_Name,Key_Column,Is_Enable,Bill_Cls_Des,Tab_BillID,Tab_Forpick,Tab_TallyOut",
                new object[] { "971", "XSD", "FZ_SALE_UD", "FZ销售单", "MID", "true", "FZ_SALE_UD_S", "ID", "ID/*", "" });
            d.Table("Bill_REG_Scheme_Table", "Bill_Cls_No,Table_Name,Bill_Cls_Des", new object[] { "971", "FZ_SALE_UM", "FZ_SALE_UM" });
            d.Table("Bill_REG_Scheme_Column", "Bill_Cls_No,Column_Name,Column_Type", new object[] { "971", "MID", "int" });
            d.Table("BillData_Column", "XmlID,ColumnName,KeyWord");   // no column marked NOCOMMIT
            // The bill list and its single settings (004 User_Bill_Message names), read after the lines are written.
            d.Table("S_Bill_List_DataTable", "Bill_Name_ColumnName,Setting_tableName_ColumnName", new object[] { "FZ销售单", "971" });
            d.Table("Set_Single_DataTable", "Bytes_Code_ColumnName,Bytes_Choose_ColumnName,Setting_ShowMemo_ColumnName,Set_SingleID_ColumnName");
            d.Table("单据信息", "BillXML_ID,SizeInsertStr,GoodsSize_SelectSql,SizeTableName,SizeTableName_CE,SizeColumn_ID,ColorColumn_ID,SizeGoodsColumn,SizeIDColumn,SizeMIDColumn,SizeQtyColumn",
                new object[] { "971", "VchCode,PtypeID,ColorID,SizeID,Qty", "FZ_SALE_US", "FZ_SALE_US", "FZ_SALE_US_CE", "SizeID", "ColorID", "PtypeID", "ID", "VchCode", "Qty" });
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZ_SALE_UM", "DROP TABLE IF EXISTS FZ_SALE_UD",
                "CREATE TABLE FZ_SALE_UM (MID int, BillNo nvarchar(20), billdate datetime, SAVE_TIME nvarchar(20), BillState nvarchar(10), NullUpload nvarchar(10), LastMasterData nvarchar(20))",
                "CREATE TABLE FZ_SALE_UD (MID int, ID int, PtypeID nvarchar(20), ColorID int, Qty int, Price double, DiscountPrice double, TaxPrice double, tax double, CostTotal double, PHRows int)",
                "INSERT INTO FZ_SALE_UM VALUES (8, 'FZ-008', '2026-12-01 00:00:00', '', '', '', '')", "INSERT INTO FZ_SALE_UD VALUES (8, 1, 'G1', 11, 3, 10, 8, 9, 0.5, 15, 0)",
                "DROP TABLE IF EXISTS FZ_SALE_US_CE", "CREATE TABLE FZ_SALE_US_CE (VchCode int, PtypeID nvarchar(20), ColorID int, SizeID int, Qty double, [Convert] double, JoinCostTotal double, Usedtype int)", "INSERT INTO FZ_SALE_US_CE VALUES (8, 'G1', 11, 21, 3, 0, 0, 0)");
            Server("DROP TABLE IF EXISTS FZ_SALE_UM_S", "DROP TABLE IF EXISTS FZ_SALE_UD_S",
                "CREATE TABLE FZ_SALE_UM_S (MID integer primary key autoincrement, BillNo nvarchar(20), billdate datetime, BillState nvarchar(10), NullUpload nvarchar(10))",
                "CREATE TABLE FZ_SALE_UD_S (ID integer primary key autoincrement, MID int, PtypeID nvarchar(20), ColorID int, Qty int, Price float, DiscountPrice float, TaxPrice float, tax float, CostTotal float, PHRows int)",
                "CREATE TABLE IF NOT EXISTS t_sys_log (oper_date datetime, user_id nvarchar(20), computer_name nvarchar(50), module_name nvarchar(50), description nvarchar(200), memo nvarchar(20))",
                "DROP TABLE IF EXISTS FZ_SALE_US", "CREATE TABLE FZ_SALE_US (DlyOrder int, SizeID int, ColorID int, Qty float, CostTotal float, Total float, TaxTotal float, Tax_Total float, BargainTotal float, [Convert] float, DiscountTotal float, SaleMoney float, JoinCostTotal float, Usedtype int, PHRows int, Vchcode int)");
            return d;
        }

        [Fact]
        public void Menu_upload_centre_lists_the_phones_clothing_bill_and_uploads_it_with_its_size_rows()
        {
            BehindTheCheck.Ensure();
            var phone = TestPhone.Start();
            TestPhone.WaitFor(phone, "程式當機原因");
            phone.Do("tap 確定");
            Global_Variables.Is_ColorSize = true;
            Global_Variables.Is_OpenSN = false;
            var before = Global_Variables.IMain;
            var reachable = Host.Reachable;
            using var d = UploadScheme();
            try
            {
                Host.Reachable = (host, port) => true;
                Looper.MainLooper.Invoke(() => { var main = new MainActivity(); Global_Variables.IMain = main; main.Open_Function("UpLoad_Center", ""); });
                Host.WaitIdle();
                Assert.Contains("== MelriVia.Bill_FZ_UpLoad_Center_Activity", phone.Screen());
                // On the stand-in phone's own model the handheld-model check (AndroidPDA_Name) refuses the phone's store.
                var refused = phone.Do("tap Bill_Center_Btn_Select");
                Assert.Contains("不具備處理資料的能力.", refused);
                while (phone.Screen().Contains("== dialog")) phone.Do("tap 确定");
                using (BehindTheCheck.OnHandheld())
                {
                    var screen = phone.Do("tap Bill_Center_Btn_Select");
                    Assert.Contains("row 0: 1 | [ ] w | [单号:FZ-008]", screen);
                    phone.Do("tap w");
                    Assert.Contains("\"确认上传单据吗？\"", phone.Do("tap 上传"));
                    phone.Do("tap 确定");
                    // The upload thread: UpLoad_FZ (size settings 单据信息) → Save_Bill_FZ_Class.Save_Order_UpData.
                    Assert.Contains("成功重传单据：1张单据", TestPhone.WaitFor(phone, "成功重传单据"));
                }
                // Header, line and its size row on the server in one transaction (size row: Total = 3 x 10, CostTotal = the line's
                // cost share); the server's id back in the phone's LastMasterData.
                Assert.Equal("1:FZ-008", Server("SELECT group_concat(MID || ':' || BillNo) FROM FZ_SALE_UM_S"));
                Assert.Equal("1:G1:3", Server("SELECT group_concat(MID || ':' || PtypeID || ':' || Qty) FROM FZ_SALE_UD_S"));
                Assert.Equal("1:1:11:21:3.0:30.0:15.0", Server("SELECT group_concat(DlyOrder || ':' || Vchcode || ':' || ColorID || ':' || SizeID || ':' || Qty || ':' || Total || ':' || CostTotal) FROM FZ_SALE_US"));
                using var phoneStore = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + System.IO.Path.Combine(BehindTheCheck.AppFolder, "DB_INFO.db"));
                phoneStore.Open();
                using var q = phoneStore.CreateCommand();
                q.CommandText = "SELECT LastMasterData FROM FZ_SALE_UM";
                Assert.Equal("1", q.ExecuteScalar());
            }
            finally { Global_Variables.IMain = before; Host.Reachable = reachable; }
        }

        [Fact]
        public void Bill_search_from_the_bill_screen_opens_with_its_settings_and_its_phone_query_is_refused()
        {
            bool grid = Global_Variables.Is_DataGridView;
            Global_Variables.Is_DataGridView = false;
            using (var definitions = Definitions.SaleBill())
            using (BehindTheCheck.OnHandheld())
            try
            {
                // The search's settings of bill type 71 (004 BillSelect_Activity reads them), and a bill kept on the phone.
                definitions.Table("XH_BillStyle_Master", "系统编码,表体SQL语句,合计字段集,制单人,显示字段集", new object[] { "71", "FZ_SALE_M", "", "", "单号/BillNo/200/String/-1/1" });
                definitions.Table("XH_BillStyle_Slave", "系统编码,表体SQL语句,数量字段,流水号", new object[] { "71", "FZ_SALE_D", "Qty", "ID" });
                definitions.Table("XH_BillStyle_Column", "系统编码,控件类型,关联数据库字段名,所在列字段中文名,所在Table,关联数据库字段类型,是否发货]可以修改的字段", new object[] { "71", "主表", "BillDate", "日期", "0", "DateTime", "False" });
                BehindTheCheck.Local("DB_INFO.db", "INSERT INTO FZ_SALE_M_CE VALUES (9, 'FZ-009', '" + DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00', '0')");
                var phone = FromMenu((m, b) => m.GoTo_Bill_New(Application.Context, b), "FZ销售单");
                // 查询 on the bill screen (OpenBillSelect) opens the clothing search with the bill's extras.
                var screen = phone.Do("tap Bill_Btn_Select");
                Assert.Contains("== MelriVia.BillSelect_FZ_Activity \"单据:FZ销售单查询(PDA)\"", screen);
                Assert.Contains("#BillSelect_EditText_Date1 EditText \"" + DateTime.Today.ToString("yyyy/MM/dd") + "\"", screen);
                Assert.DoesNotContain("== dialog", screen);
                // Its phone-side query (004 BillSelect_Activity.SelectData) is written as Access SQL (CDate(..), #date#): the phone's SQLite refuses it.
                screen = phone.Do("tap BillSelect_Btn_Select");
                Assert.Contains("User_ListView (0 rows)", screen);
            }
            finally { Global_Variables.Is_DataGridView = grid; }
        }

        [Fact]
        public void Bill_search_lines_screen_lists_a_bills_lines_and_a_tap_shows_a_lines_colour_x_size_quantities()
        {
            BehindTheCheck.Ensure();
            // A line holds its colour and the list of its goods' sizes (001 IUser_SizeColor reads SizeIDList); its size rows are in FZT_S.
            Server("DROP TABLE IF EXISTS FZT_D", "CREATE TABLE FZT_D (MID int, GoodsID nvarchar(20), Qty decimal(18,2), ColorID int, ColorName nvarchar(10), SizeIDList nvarchar(20))",
                "INSERT INTO FZT_D VALUES (41, 'G1', 3, 11, '红', '21,22'), (41, 'G2', 2, 11, '红', '21'), (42, 'G1', 9, 11, '红', '21')",
                "DROP TABLE IF EXISTS [Size]", "CREATE TABLE [Size] (SizeID int, Name nvarchar(10))", "INSERT INTO [Size] VALUES (21, 'S'), (22, 'M')",
                "DROP TABLE IF EXISTS FZT_S", "CREATE TABLE FZT_S (MID int, GoodsID nvarchar(20), ColorID int, SizeID int, Qty double)", "INSERT INTO FZT_S VALUES (41, 'G1', 11, 21, 1), (41, 'G1', 11, 22, 2)");
            // The extras that BillSelect_FZ_Activity.Goto_Goods_Deatil puts, for a bill on the server (the search's online side).
            var phone = ClothingPhone();
            var bundle = new Bundle();
            foreach (var kv in new[] { ("BillName", "FZ销售单"), ("Bill_XMLID", "7"), ("Bill_TypeID", "7"), ("M_Main_ID", "41"), ("D_TableName_CE", "FZT_D_CE7"), ("D_OnLine_SelectSql", "FZT_D"),
                ("D_M_ID_ColumnName", "MID"), ("M_ID_ColumnType", "Int32"), ("M_OrderNumber", "FZ041"), ("D_GoodsID_ColumnName", "GoodsID"),
                ("D_ShowColumnList", "商品/GoodsID/100/String/-1/1|数量/Qty/100/Double/0/1"), ("D_ShowColumnList2", ""), ("D_Qty_ColumnName", "Qty") })
                bundle.PutString(kv.Item1, kv.Item2);
            bundle.PutBoolean("Select_IsPDA", false);
            phone.Start(typeof(MelriVia.BillSelect_Goods_FZ_Activity), bundle);
            var screen = phone.Screen();
            Assert.Contains("商品明细-单号:FZ041", screen);
            Assert.Contains("共计2 * 数量:5", screen);
            Assert.Contains("row 1: 2 | [商品:G2]", screen);
            using var d = new Definitions();
            d.Table("选择款号参数表", "XML_ID,规格添加SQL,选择种类SQL语句,规格表名,SQLITE规格表名,规格列ID,颜色列ID,规格表种类ID列,规格表规格ID列,规格表主表ID,规格表数量列",
                new object[] { "7", "", "select * from FZT_S", "FZT_S", "FZT_S_CE", "SizeID", "ColorID", "GoodsID", "ID", "MID", "Qty" });
            var wasPda = Global_Variables.CommonVariable.System_IsPDA;
            Global_Variables.CommonVariable.System_IsPDA = false;   // an online login: the goods' size list is read on the server
            try
            {
                // The main menu's load hands 005 the colour/size column names of 001's lists (Set_FZ_ColumnName).
                MelriVia.SizeColor_ChangeClass.Set_FZ_ColumnName();
                // The tap reads the size settings (选择款号参数表), the bill's size rows on the server and the goods' sizes
                // (001 IUser_SizeColor, SizeIDList): the grid of the line's colour × the goods' sizes with the bill's quantities.
                phone.Do("pick BillGoods_ListView 0");
                screen = TestPhone.WaitFor(phone, "数量信息").Replace("\r", "");
                Assert.Contains("TextView \"S\"\n  TextView \"M\"", screen);
                Assert.Contains("TextView \"红\"\n  EditText \"1\"\n  EditText \"2\"", screen);
            }
            finally { Global_Variables.CommonVariable.System_IsPDA = wasPda; }
        }

        [Fact]
        public void Check_source_picker_stops_at_its_hidden_date_and_definitions()
        {
            // The extras that Bill_FZ_Check_Activity.OnSourceBillClick puts.
            var phone = Open(typeof(MelriVia.FZ_Check_SelectFrm_Activity), "BillName", "FZ验单", "Bill_XMLID", "7", "M_TableName", "FZ_M", "D_TableName", "FZ_D");
            var screen = TestPhone.WaitFor(phone, "== dialog");
            Assert.Contains("#CheckSelect_EditText_Date1 EditText \"#1286\"", screen);
            Assert.Contains("== dialog \"#23774\"", screen);
        }

        [Fact]
        public void Check_source_lines_screen_lists_the_source_bills_lines_and_a_tap_shows_a_lines_colour_x_size_quantities()
        {
            // The source bill on the server: its lines (colour, the goods' size list) and their size rows.
            Server("DROP TABLE IF EXISTS FZT_SRC", "CREATE TABLE FZT_SRC (MID int, GoodsID nvarchar(20), Qty decimal(18,2), ColorID int, ColorName nvarchar(10), SizeIDList nvarchar(20))",
                "INSERT INTO FZT_SRC VALUES (7, 'G5', 4, 12, '蓝', '21,22'), (8, 'G6', 1, 12, '蓝', '21')",
                "DROP TABLE IF EXISTS [Size]", "CREATE TABLE [Size] (SizeID int, Name nvarchar(10))", "INSERT INTO [Size] VALUES (21, 'S'), (22, 'M')",
                "DROP TABLE IF EXISTS FZT_SRCS", "CREATE TABLE FZT_SRCS (MID int, GoodsID nvarchar(20), ColorID int, SizeID int, Qty double)", "INSERT INTO FZT_SRCS VALUES (7, 'G5', 12, 22, 4)");
            // The extras that FZ_Check_SelectFrm_Activity.Goto_Goods_Deatil puts (the source bill is on the server).
            var phone = ClothingPhone();
            var bundle = new Bundle();
            bundle.PutString("SelectSql", "select * from FZT_SRC Where MID=7");
            bundle.PutString("M_OrderNumber", "SO007");
            bundle.PutString("ShowColumnList", "商品/GoodsID/100/String/-1/1|数量/Qty/100/Double/0/1");
            bundle.PutBoolean("Select_IsPDA", false);
            bundle.PutString("Bill_XMLID", "7");
            bundle.PutString("Check_Name", "销售订单");
            bundle.PutString("ShowColumnList2", "");
            bundle.PutString("DD_Check_SelectSql", "select * from FZT_SRCS Where MID=7");
            phone.Start(typeof(MelriVia.BillSelect_FZ_Check_Activity), bundle);
            var screen = phone.Screen();
            Assert.Contains("== MelriVia.BillSelect_FZ_Check_Activity \"明细：SO007\"", screen);
            Assert.Contains("row 0: 1 | [商品:G5]", screen);
            using var d = new Definitions();
            d.Table("AndroidSlaveSQL", "Bill_XMLID,MasterSlaveQtyColumn,MasterSlaveGoodsColumn", new object[] { "7", "Qty", "GoodsID" });
            var wasPda = Global_Variables.CommonVariable.System_IsPDA;
            Global_Variables.CommonVariable.System_IsPDA = false;   // an online login: the goods' size list is read on the server
            try
            {
                MelriVia.SizeColor_ChangeClass.Set_FZ_ColumnName();   // as the main menu's load does
                phone.Do("pick BillGoods_ListView 0");
                // The line's colour × the goods' sizes (001 IUser_SizeColor, SizeIDList) with the source's size rows.
                screen = TestPhone.WaitFor(phone, "尺码明细").Replace("\r", "");
                Assert.Contains("TextView \"S\"\n  TextView \"M\"", screen);
                Assert.Contains("TextView \"蓝\"\n  EditText \"\"\n  EditText \"4\"", screen);
            }
            finally { Global_Variables.CommonVariable.System_IsPDA = wasPda; }
        }

        [Fact]
        public void Add_size_screen_stops_at_its_hidden_extra_keys()
        {
            var phone = Open(typeof(MelriVia.Add_GoodsSize_Activity));
            var screen = TestPhone.WaitFor(phone, "== dialog");
            Assert.Contains("== dialog \"#1280\"", screen);
        }
    }
}

namespace AndroidSystem.Tests
{
    /// <summary>The size and colour rules of the clothing edition: SizeColor_ChangeClass (005) over the edition's
    /// IUser_SizeColor (001 Type_FZ, registered by the start), and FZ_Class's colour x size grid with its keypad.</summary>
    public class FzSizeColorRulesTests : IDisposable
    {
        public void Dispose() { Global_Variables.Is_ColorSize = false; Global_Variables.Is_OpenSN = false; }

        static DataTable SizeRows()
        {
            var t = new DataTable();
            foreach (var c in new[] { "PtypeID", "SizeName", "ColorName", "PDA_RowNum" }) t.Columns.Add(c, typeof(string));
            foreach (var c in new[] { "VchCode", "SizeID", "ColorID", "DlyOrder" }) t.Columns.Add(c, typeof(int));
            foreach (var c in new[] { "Qty", "ToQty", "Total" }) t.Columns.Add(c, typeof(double));
            return t;
        }

        [Fact]
        public void A_size_row_of_the_same_goods_colour_and_size_adds_to_the_quantity()
        {
            BehindTheCheck.Ensure();
            var rows = SizeRows();
            var first = MelriVia.SizeColor_ChangeClass.GoodsSiseTable_AddRow(null, "销售订单", null, 1, ref rows, "K1", "G1", "11", "21", "红", "S", 2, 10, 0, "");
            MelriVia.SizeColor_ChangeClass.GoodsSiseTable_AddRow(null, "销售订单", null, 1, ref rows, "K1", "G1", "11", "21", "红", "S", 3, 10, 0, "");
            MelriVia.SizeColor_ChangeClass.GoodsSiseTable_AddRow(null, "销售订单", null, 2, ref rows, "K1", "G1", "11", "22", "红", "M", 1, 10, 0, "");
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal(5.0, (double)first["Qty"]);
            Assert.Equal(-1, (int)first["DlyOrder"]);   // a new order line, not yet carried over
            var found = MelriVia.SizeColor_ChangeClass.Get_GoodsColorSizeRow(null, rows, "G1", "11", "22", "");
            Assert.Equal(1.0, (double)found["Qty"]);
        }

        [Fact]
        public void A_bills_size_rows_are_saved_to_its_local_size_table_under_the_bill_id()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZT_SIZE_CE7", "CREATE TABLE FZT_SIZE_CE7 (VchCode int, PtypeID nvarchar(20), ColorID int, SizeID int, Qty double)");
            // The size rows of the bill screen (Bill_FZ_Activity.SaveBill writes them after the lines, on its command).
            var privilege = new MelriVia.SizeColor_Class { SizeTableName_CE = "FZT_SIZE_CE7", SizeMIDColumn = "VchCode", GoodsSize_Table = new DataTable() };
            var t = privilege.GoodsSize_Table;
            t.Columns.Add("VchCode", typeof(int)); t.Columns.Add("PtypeID", typeof(string)); t.Columns.Add("ColorID", typeof(int));
            t.Columns.Add("SizeID", typeof(int)); t.Columns.Add("Qty", typeof(double)); t.Columns.Add("Total", typeof(decimal));
            t.Rows.Add(-2, "G1", 11, 21, 5, 1m); t.Rows.Add(-2, "G1", 11, 22, 1, 1m);
            var conn = Global_Variables.DataBaseConnection.SqliteConn;
            if (conn.State != ConnectionState.Open) conn.Open();
            var cmd = new Mono.Data.Sqlite.SqliteCommand("", conn);
            MelriVia.FZ_Class.SaveColorSize_Insert(ref cmd, ref privilege, "41");
            using var check = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + System.IO.Path.Combine(BehindTheCheck.AppFolder, "DB_INFO.db"));
            check.Open();
            using var q = check.CreateCommand();
            q.CommandText = "SELECT group_concat(VchCode || ':' || SizeID || ':' || Qty, ' ') FROM FZT_SIZE_CE7";
            Assert.Equal("41:21:5.0 41:22:1.0", q.ExecuteScalar());
        }

        [Fact]
        public void An_orders_size_rows_go_to_the_server_with_the_lines_prices_and_a_change_deletes_them()
        {
            FzClothingScreenTests.Server("DROP TABLE IF EXISTS bakdlyorderdetail",
                "CREATE TABLE bakdlyorderdetail (DlyOrder int, SizeID int, ColorID int, Qty float, ToQty float, CostTotal float, DiscountTotal float, [Convert] float, BargainTotal float, Tax_Total float, TaxTotal float, Total float)",
                "DROP TABLE IF EXISTS FZT_ORDER_D", "CREATE TABLE FZT_ORDER_D (DlyOrder int, Vchcode int)", "INSERT INTO FZT_ORDER_D VALUES (301, 77)");
            var sizes = SizeRows();
            foreach (var c in new[] { "CostTotal", "Convert" }) sizes.Columns.Add(c, typeof(double));
            sizes.Rows.Add("G1", "S", "红", null, -2, 21, 11, -1, 5, 0, 0, 0, 0);
            sizes.Rows.Add("G1", "M", "红", null, -2, 22, 11, -1, 2, 0, 0, 0, 0);
            sizes.Rows.Add("G1", "S", "蓝", null, -2, 21, 12, -1, 9, 0, 0, 0, 0);   // another colour: not this line's
            var lines = new DataTable();
            foreach (var c in new[] { "PtypeID", "ColorID" }) lines.Columns.Add(c, typeof(string));
            foreach (var c in new[] { "Price", "DiscountPrice", "TaxPrice", "tax" }) lines.Columns.Add(c, typeof(double));
            var line = lines.Rows.Add("G1", "11", 10.0, 8.0, 9.0, 0.5);
            var privilege = new MelriVia.SizeColor_Class { SizeTableName = "bakdlyorderdetail" };
            var conn = Global_Variables.DataBaseConnection.SqlConn;
            if (conn.State != ConnectionState.Open) conn.Open();
            var cmd = new System.Data.SqlClient.SqlCommand("", conn);
            MelriVia.SizeColor_ChangeClass.SaveColorSize_Add(null, ref cmd, "销售订单", "7", ref line, "PtypeID", "Vchcode", "FZT_ORDER", "FZT_ORDER_D", "77", "301", ref sizes, ref privilege, 0);
            cmd.CommandText = "select count(*) from bakdlyorderdetail";
            Assert.Equal(2L, Convert.ToInt64(cmd.ExecuteScalar()));
            cmd.CommandText = "select Qty, BargainTotal, Total, TaxTotal from bakdlyorderdetail where SizeID = 21";
            using (var r = cmd.ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal("5 40 50 20", string.Join(" ", Convert.ToDouble(r[0]), Convert.ToDouble(r[1]), Convert.ToDouble(r[2]), Convert.ToDouble(r[3])));
            }
            MelriVia.SizeColor_ChangeClass.Change_Bill_Del_Size(null, ref cmd, "销售订单", "7", "77", "FZT_ORDER_D", "bakdlyorderdetail");
            cmd.Parameters.Clear();
            cmd.CommandText = "select count(*) from bakdlyorderdetail";
            Assert.Equal(0L, Convert.ToInt64(cmd.ExecuteScalar()));
        }

        [Fact]
        public void Upload_of_a_kept_bill_reads_it_and_stops_at_the_column_settings_writing_nothing()
        {
            BehindTheCheck.Ensure();
            Global_Variables.Is_ColorSize = true;
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZT_UM_CE", "CREATE TABLE FZT_UM_CE (MID int, BillNo nvarchar(20), BillDate datetime, LastMasterData nvarchar(20))",
                "INSERT INTO FZT_UM_CE VALUES (51, 'FZ051', '2026-12-14 10:00:00', '')",
                "DROP TABLE IF EXISTS FZT_UD_CE", "CREATE TABLE FZT_UD_CE (MID int, GoodsID nvarchar(20), Qty double)", "INSERT INTO FZT_UD_CE VALUES (51, 'G1', 6)",
                "DROP TABLE IF EXISTS FZT_US_CE", "CREATE TABLE FZT_US_CE (VchCode int, ColorID int, SizeID int, Qty double)", "INSERT INTO FZT_US_CE VALUES (51, 11, 21, 6)");
            FzClothingScreenTests.Server("DROP TABLE IF EXISTS FZT_UM", "CREATE TABLE FZT_UM (MID int, BillNo nvarchar(20), BillDate datetime)");
            var size = new MelriVia.SizeColor_Class { SizeTableName = "FZT_US", SizeTableName_CE = "FZT_US_CE", SizeMIDColumn = "VchCode" };
            var reachable = Host.Reachable;
            Host.Reachable = (host, port) => true;   // the phone online (ANDROID_REACHABLE)
            try
            {
                var e = Assert.ThrowsAny<Exception>(() => MelriVia.Save_Bill_FZ_Class.Save_Order_UpData(null, null, "9", "FZ销售单", "7", "", "BillNo", "FZT_UM", "FZT_UD",
                    "FZT_UM_CE", "FZT_UD_CE", "51", "MID", "Int32", "MID", "ID", "", "MID,BillNo,BillDate", "MID,GoodsID,Qty", false, false, size, false, "BillDate", false));
                while (e.InnerException != null) e = e.InnerException;
                Assert.IsType<NullReferenceException>(e);   // DataSet_XML_Message.Tables["BillData_Column"], in the transaction
            }
            finally { Host.Reachable = reachable; }
            var cmd = new System.Data.SqlClient.SqlCommand("select count(*) from FZT_UM", Global_Variables.DataBaseConnection.SqlConn);
            if (cmd.Connection.State != ConnectionState.Open) cmd.Connection.Open();
            Assert.Equal(0L, Convert.ToInt64(cmd.ExecuteScalar()));
        }

        [Fact]
        public void The_upload_centres_delete_removes_a_bills_local_size_rows()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS FZT_DEL_CE", "CREATE TABLE FZT_DEL_CE (BillCode nvarchar(20), SizeID int, Qty double)",
                "INSERT INTO FZT_DEL_CE VALUES ('FZ061', 21, 1), ('FZ061', 22, 2), ('FZ062', 21, 3)");
            // As the centre's 删除 calls it for a checked row (size table, key column, the row's barcode value, its type).
            XH_Bill.IBill_UpLoad_Center_Activity centre = null;
            Looper.MainLooper.Invoke(() => centre = new MelriVia.Bill_FZ_UpLoad_Center_Activity());
            centre.Delete_FZ_Deatil("FZT_DEL_CE", "BillCode", "FZ061", "String");
            using var check = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + System.IO.Path.Combine(BehindTheCheck.AppFolder, "DB_INFO.db"));
            check.Open();
            using var q = check.CreateCommand();
            q.CommandText = "SELECT group_concat(BillCode) FROM FZT_DEL_CE";
            Assert.Equal("FZ062", q.ExecuteScalar());
        }

        [Fact]
        public void Online_stock_of_one_store_becomes_the_colour_x_size_grid()
        {
            FzClothingScreenTests.Server(
                "DROP TABLE IF EXISTS [Color]", "CREATE TABLE [Color] (ColorID int, Name nvarchar(20), BarCode nvarchar(20))",
                "INSERT INTO [Color] VALUES (11, '红', 'C-RED'), (12, '蓝', 'C-BLUE')",
                "DROP TABLE IF EXISTS [Size]", "CREATE TABLE [Size] (SizeID int, Name nvarchar(20), BarCode nvarchar(20))",
                "INSERT INTO [Size] VALUES (21, 'S', 'Z-S'), (22, 'M', 'Z-M')",
                "DROP TABLE IF EXISTS GoodsStocks", "CREATE TABLE GoodsStocks (PtypeID nvarchar(20), KtypeID nvarchar(20), OrderID int)",
                "INSERT INTO GoodsStocks VALUES ('G1', 'K1', 501), ('G1', 'K2', 502)",
                "DROP TABLE IF EXISTS goodsstockdetail", "CREATE TABLE goodsstockdetail (OrderID int, ColorID int, SizeID int, Qty decimal(18,2))",
                "INSERT INTO goodsstockdetail VALUES (501, 11, 21, 3), (501, 12, 22, 4), (501, 11, 21, 2), (502, 11, 22, 7)");
            var wasPda = Global_Variables.CommonVariable.System_IsPDA;
            Global_Variables.CommonVariable.System_IsPDA = false;   // an online login (LoginActivity), so the reads go to the server
            try
            {
                var stock = MelriVia.SizeColor_ChangeClass.Get_GoodsColor_StockNum(null, "FZ销售单", "K1", "G1");
                Assert.Equal(3, stock.Rows.Count);   // store K1 only
                var goods = new DataTable();
                goods.Columns.Add("ColorIDList"); goods.Columns.Add("SizeIDList");
                goods.Rows.Add("11,12", "21,22");
                var grid = MelriVia.SizeColor_ChangeClass.StockNumColorSize_To_2D(null, stock, "G1", "GoodsID", "String", goods.Rows[0]);
                Assert.Equal("颜色/尺码|S|M", string.Join("|", System.Linq.Enumerable.Select(grid.Columns.Cast<DataColumn>(), c => c.ColumnName)));
                Assert.Equal("红|5|", string.Join("|", grid.Rows[0].ItemArray));
                Assert.Equal("蓝||4", string.Join("|", grid.Rows[1].ItemArray));
            }
            finally { Global_Variables.CommonVariable.System_IsPDA = wasPda; }
        }

        [Fact]
        public void The_colour_x_size_grid_takes_a_cells_quantity_from_the_keypad()
        {
            // A bill's lines screen to hold the grid, which the bill screen (Bill_FZ_Activity.Add_Goods_Enter_Click) opens in a dialog.
            FzClothingScreenTests.Server("DROP TABLE IF EXISTS FZT_K", "CREATE TABLE FZT_K (MID int, GoodsID nvarchar(20), Qty decimal(18,2))");
            Global_Variables.Is_ColorSize = true;
            var phone = new Phone();
            var bundle = new Bundle();
            bundle.PutString("D_OnLine_SelectSql", "FZT_K");
            bundle.PutString("D_M_ID_ColumnName", "MID");
            bundle.PutString("M_Main_ID", "1");
            phone.Start(typeof(MelriVia.BillSelect_Goods_FZ_Activity), bundle);
            var colours = new DataTable();
            colours.Columns.Add(MelriVia.SizeColor_Class.FZ_ColorIDName); colours.Columns.Add(MelriVia.SizeColor_Class.FZ_ColorName);
            colours.Rows.Add("11", "红");
            var sizes = new DataTable();
            sizes.Columns.Add(MelriVia.SizeColor_Class.FZ_SizeIDName); sizes.Columns.Add(MelriVia.SizeColor_Class.FZ_SizeName);
            sizes.Rows.Add("21", "S"); sizes.Rows.Add("22", "M");
            var cells = new System.Collections.Generic.List<Android.Widget.EditText>();
            Looper.MainLooper.Invoke(() =>
            {
                var grid = MelriVia.FZ_Class.Get_ColorSizeView(Host.Current, ref cells, colours, sizes, true, null, null);
                var dialog = new User_Dialog(Host.Current, AndroidSystem.Resource.Style.MyDialog);
                dialog.SetTitle("颜色尺码");
                dialog.SetMessageView(grid);
                dialog.Show();
            });
            Assert.Equal(2, cells.Count);
            // The first tap selects the M cell, the second opens the keypad.
            Looper.MainLooper.Invoke(() => cells[1].PerformClick());
            Looper.MainLooper.Invoke(() => cells[1].PerformClick());
            var screen = phone.Do("tap Number_Keyboard_Btn_1");
            Assert.Contains("红  M", screen);
            phone.Do("tap Number_Keyboard_Btn_2");
            phone.Do("tap Number_Keyboard_Btn_Enter");
            Assert.Equal("12", cells[1].Text);
            Assert.Equal("", cells[0].Text);
        }

        [Fact]
        public void The_main_menu_plugs_the_clothing_timed_upload_which_uploads_a_phone_bill_with_its_size_rows()
        {
            BehindTheCheck.Ensure();
            Global_Variables.Is_ColorSize = true;
            Global_Variables.Is_OpenSN = false;
            var before = XH_Bill.Auto_Bill_Class.I_Auto_Bill;
            var reachable = Host.Reachable;
            using var d = FzClothingScreenTests.UploadScheme();
            // The plug-in's size settings for the scheme (BillData, the names Save_Bill_FZ_Class.FZ_Auto_Bill reads).
            d.Table("BillData", "XmlID,Size_InsertStr,GoodsSize_SelectSql,TableName,TableName_CE,Size_ColumnID,Color_ColumnID,Size_GoodsColumn,Size_IDColumn,Size_MIDColumn,Size_QtyColumn",
                new object[] { "971", "VchCode,PtypeID,ColorID,SizeID,Qty", "FZ_SALE_US", "FZ_SALE_US", "FZ_SALE_US_CE", "SizeID", "ColorID", "PtypeID", "ID", "VchCode", "Qty" });
            try
            {
                Host.Reachable = (host, port) => true;
                Looper.MainLooper.Invoke(() => new MainActivity().Load_Main_Message(Application.Context));
                var plug = XH_Bill.Auto_Bill_Class.I_Auto_Bill;
                Assert.IsType<MelriVia.FZ_I_Auto_Bill>(plug);
                // Called as Auto_Bill_Class.Auto_Update_Android_Order calls it, for the phone's bill 8 of scheme 971 (the
                // values the upload centre takes from the same scheme).
                System.Collections.Generic.List<string> numbers;
                using (BehindTheCheck.OnHandheld())
                    numbers = plug.FZ_Save_Order_UpData("971", new DataRow[0], new DataRow[0], new DataRow[0], null, null, "971", "FZ销售单", "XS", "string", "", "FZ_SALE_UM_S", "FZ_SALE_UD_S",
                        "FZ_SALE_UM", "FZ_SALE_UD", "8", "MID", "int", "MID", "ID", "", "MID,SAVE_TIME/*", "ID/*", true, true, false, "", true);
                // Save_Bill_FZ_Class.FZ_Auto_Bill reads BillData and hands on to Save_Order_UpData: header, line and size row on
                // the server, the server's id back.
                Assert.Equal("1", numbers[0]);
                Assert.Equal("1:FZ-008", FzClothingScreenTests.Server("SELECT group_concat(MID || ':' || BillNo) FROM FZ_SALE_UM_S"));
                Assert.Equal("1:1:11:21:3.0", FzClothingScreenTests.Server("SELECT group_concat(DlyOrder || ':' || Vchcode || ':' || ColorID || ':' || SizeID || ':' || Qty) FROM FZ_SALE_US"));
            }
            finally { XH_Bill.Auto_Bill_Class.I_Auto_Bill = before; Host.Reachable = reachable; }
        }

        [Fact]
        public void A_timed_upload_pass_groups_the_phones_scan_rows_by_their_warehouse_column_and_uploads_the_clothing_bill()
        {
            BehindTheCheck.Ensure();
            Global_Variables.Is_ColorSize = true;
            Global_Variables.Is_OpenSN = false;
            var before = XH_Bill.Auto_Bill_Class.I_Auto_Bill;
            var reachable = Host.Reachable;
            using var d = FzClothingScreenTests.UploadScheme();
            d.Table("BillData", "XmlID,Size_InsertStr,GoodsSize_SelectSql,TableName,TableName_CE,Size_ColumnID,Color_ColumnID,Size_GoodsColumn,Size_IDColumn,Size_MIDColumn,Size_QtyColumn",
                new object[] { "971", "VchCode,PtypeID,ColorID,SizeID,Qty", "FZ_SALE_US", "FZ_SALE_US", "FZ_SALE_US_CE", "SizeID", "ColorID", "PtypeID", "ID", "VchCode", "Qty" });
            // The timed upload's bill configuration (the tables CommonVariable names), for the scheme of the upload
            // centre: its bill number column (BillNumber, here the phone's table) differs from its warehouse column
            // (WHName, the phone's bill id MID), so the pass groups the phone's rows by MID.
            var c = Global_Variables.CommonVariable.PC_WHBarCode_ConfigTable;
            d.Table(c, "BillName,Tag", new object[] { "FZ销售单", "971" });
            d.Table(Global_Variables.CommonVariable.PC_WHBarCode_ConfigRowsTable, "Tag,BillNumber,OriginalBillNumber,WHNumber,WHName,CheckBillName,BarCode,IsAutoSubmit,BillName,IsExecuteType,RemarkField",
                new object[] { "971", "FZ_SALE_UM", "XS", "", "MID", "", "BillNo", "True", "FZ_SALE_UM_S", "MID,SAVE_TIME/*", "R" });
            d.Table(Global_Variables.CommonVariable.PC_WHBarCode_ConfigTableTable, "Tag,BillNumber,BarCode,BillType,FZBillType,IsAutoSubmit,BillName,IsNotQty,IsExecuteType,IsUseOriginalType",
                new object[] { "971", "FZ_SALE_UD", "BillNo", "", "MID", "True", "FZ_SALE_UD_S", "ID", "ID/*", "" });
            d.Table(Global_Variables.CommonVariable.PC_WHBarCode_ConfigBodyTable, "Tag,BillNumber,BillName,TableName,BarCode",
                new object[] { "971", "XS", "FZ_SALE_UM", "FZ_SALE_UM", "BillNo" });
            d.Table("PC_WHBarCode_ConfigField", "Tag,FieldName,PCFieldName", new object[] { "971", "MID", "int" }, new object[] { "971", "R", "string" });
            try
            {
                Host.Reachable = (host, port) => true;
                Looper.MainLooper.Invoke(() => new MainActivity().Load_Main_Message(Application.Context));
                Assert.IsType<MelriVia.FZ_I_Auto_Bill>(XH_Bill.Auto_Bill_Class.I_Auto_Bill);
                int count;
                using (BehindTheCheck.OnHandheld())
                    count = XH_Bill.Auto_Bill_Class.Auto_Update_Android_Order("FZ销售单");
                Assert.Equal(1, count);
                Assert.Equal("1:FZ-008", FzClothingScreenTests.Server("SELECT group_concat(MID || ':' || BillNo) FROM FZ_SALE_UM_S"));
                Assert.Equal("1:1:11:21:3.0", FzClothingScreenTests.Server("SELECT group_concat(DlyOrder || ':' || Vchcode || ':' || ColorID || ':' || SizeID || ':' || Qty) FROM FZ_SALE_US"));
            }
            finally { XH_Bill.Auto_Bill_Class.I_Auto_Bill = before; Host.Reachable = reachable; }
        }
    }
}
