/*
 * Static helpers on FunctionSet for two separate jobs: copying the code tables of the loaded
 * configuration message into a SQL Server database, and loading product images into the shared
 * System_GoodsImage_List. XMLUpdate reads named tables from CommonVariable.DataSet_XML_Message. It
 * writes one version row and its child rows through a single command inside one transaction.
 * Goods_IniImageList scans a folder on a background thread and hands each file to Goods_IniImage,
 * which decodes it through Getimage and files the bitmap under its file name. ZoomBitmap and
 * ImageToRoundCorner reshape a bitmap, and Return_Exec_Number counts SQL Server processes for a
 * login. Most of these methods catch every exception and return a fallback value or nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
using Android.Graphics;
using Newtonsoft.Json;
using Android.Database;
using Android.Database.Sqlite;
using Android.Provider;
using static Android.Provider.MediaStore;
using Image = Android.Media.Image;
using System.Runtime.CompilerServices;
using Javax.Crypto;
using Java.Security;
using Java.Security.Spec;
using Java.Security.Cert;
using System.Linq;
using Java.Util;
using Org.Json;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// Replaces the stored copy of one configuration version on the central database with
            /// the code tables of the message in CommonVariable.DataSet_XML_Message. The four
            /// tables are created on first use. Any exception, including a missing table, a failed
            /// connection or a lookup that finds no row, ends the update at that point and is
            /// swallowed, so the caller gets no signal. The steps run in one transaction, so a
            /// failure leaves the stored rows as they were.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void XMLUpdate(Android.Content.Context context, string VersionID, string Version)
            {
                try
                {
                    using (SqlConnection _DBConnection_Thread = new SqlConnection(ReturnConnect_String("DB_SERVER_PLACEHOLDER", "", "", "", "", false)))
                    {
                        _DBConnection_Thread.Open();
                        // Every command below is bound to this transaction, the CREATE TABLE
                        // statements included. SQL Server DDL is transactional, so a table created
                        // during a run that never commits is not kept either.
                        SqlTransaction _DBTransaction_Thread = _DBConnection_Thread.BeginTransaction();

                        // One command object is reused for every statement. Its text is replaced
                        // before each use, and its parameters carry over until they are cleared,
                        // so each step must clear them or reuse them on purpose.
                        using (SqlCommand _DBCommand_Thread = new SqlCommand("", _DBConnection_Thread, _DBTransaction_Thread))
                        {
                            // Each of the four tables is looked up by name in SYSOBJECTS. A count
                            // of 0 means the table is missing, and it is created with the column
                            // list built below. A table that already exists is used as it is, even
                            // if its columns differ from that list.
                            _DBCommand_Thread.CommandText = @"SELECT COUNT(*) 
                                                    FROM SYSOBJECTS 
                                                    WHERE name = '_tbVersion'";

                            if (System.Convert.ToInt32(_DBCommand_Thread.ExecuteScalar()) == 0)
                            {
                                string _tbVersion = "    CREATE TABLE _tbVersion(";
                                _tbVersion += System.Environment.NewLine + "       ID int identity(1,1) not null,      ";
                                _tbVersion += System.Environment.NewLine + "       VersionID char(32) not null,      ";
                                _tbVersion += System.Environment.NewLine + "       Version nvarchar(30) not null,      ";
                                _tbVersion += System.Environment.NewLine + "       Mac_Key int not null,      ";
                                _tbVersion += System.Environment.NewLine + "       UpdateTime datetime not null      ";
                                _tbVersion += System.Environment.NewLine + "    )";

                                _DBCommand_Thread.CommandText = _tbVersion;
                                _DBCommand_Thread.ExecuteNonQuery();
                            }

                            _DBCommand_Thread.CommandText = @"SELECT COUNT(*) 
                                                    FROM SYSOBJECTS 
                                                    WHERE name = '_tbCODE'";

                            if (System.Convert.ToInt32(_DBCommand_Thread.ExecuteScalar()) == 0)
                            {
                                // A _tbCODE row points to its version through Version_Key, which
                                // holds the ID of a _tbVersion row. No foreign key is declared, so
                                // the DELETE statements below are what keep child and version rows
                                // in step.
                                string _tbCODE = "    CREATE TABLE _tbCODE(";
                                _tbCODE += System.Environment.NewLine + "       ID int identity(1,1) not null,      ";
                                _tbCODE += System.Environment.NewLine + "       Version_Key int not null,      ";
                                _tbCODE += System.Environment.NewLine + "       Mac_Key int not null,      ";
                                _tbCODE += System.Environment.NewLine + "       CodeMain int not null,      ";
                                _tbCODE += System.Environment.NewLine + "       CodeMainTitle nvarchar(30) not null,      ";
                                _tbCODE += System.Environment.NewLine + "       CodeOne nvarchar(30) not null,      ";
                                _tbCODE += System.Environment.NewLine + "       CodeOneTitle nvarchar(50) not null,      ";
                                _tbCODE += System.Environment.NewLine + "       DLL_Text nvarchar(100) null,      ";
                                _tbCODE += System.Environment.NewLine + "       Remark nvarchar(500) null,      ";
                                _tbCODE += System.Environment.NewLine + "       Remark1 nvarchar(500) null,      ";
                                _tbCODE += System.Environment.NewLine + "       SortOrder nvarchar(30) null,      ";
                                _tbCODE += System.Environment.NewLine + "       UpdateTime nvarchar(30) null      ";
                                _tbCODE += System.Environment.NewLine + "    )";

                                _DBCommand_Thread.CommandText = _tbCODE;
                                _DBCommand_Thread.ExecuteNonQuery();
                            }

                            _DBCommand_Thread.CommandText = @"SELECT COUNT(*) 
                                                    FROM SYSOBJECTS 
                                                    WHERE name = '_tbCode_Control'";

                            if (System.Convert.ToInt32(_DBCommand_Thread.ExecuteScalar()) == 0)
                            {
                                // _tbCode_Control and _tbProgram share the same columns. The first
                                // receives the flagged DB執行序 rows and the second the flagged
                                // 代碼控制項_POS rows.
                                string _tbCODE_Control = "    CREATE TABLE _tbCode_Control(";
                                _tbCODE_Control += System.Environment.NewLine + "       ID int identity(1,1) not null,      ";
                                _tbCODE_Control += System.Environment.NewLine + "       Version_Key int not null,      ";
                                _tbCODE_Control += System.Environment.NewLine + "       CodeMain int not null,      ";
                                _tbCODE_Control += System.Environment.NewLine + "       Program_Prg_Name nvarchar(50) not null,      ";
                                _tbCODE_Control += System.Environment.NewLine + "       Program_Title nvarchar(50) not null,      ";
                                _tbCODE_Control += System.Environment.NewLine + "       Prg_Remark nvarchar(500) null      ";
                                _tbCODE_Control += System.Environment.NewLine + "    )";

                                _DBCommand_Thread.CommandText = _tbCODE_Control;
                                _DBCommand_Thread.ExecuteNonQuery();
                            }

                            _DBCommand_Thread.CommandText = @"SELECT COUNT(*) 
                                                    FROM SYSOBJECTS 
                                                    WHERE name = '_tbProgram'";

                            if (System.Convert.ToInt32(_DBCommand_Thread.ExecuteScalar()) == 0)
                            {
                                string _tbProgram = "    CREATE TABLE _tbProgram(";
                                _tbProgram += System.Environment.NewLine + "       ID int identity(1,1) not null,      ";
                                _tbProgram += System.Environment.NewLine + "       Version_Key int not null,      ";
                                _tbProgram += System.Environment.NewLine + "       CodeMain int not null,      ";
                                _tbProgram += System.Environment.NewLine + "       Program_Prg_Name nvarchar(50) not null,      ";
                                _tbProgram += System.Environment.NewLine + "       Program_Title nvarchar(50) not null,      ";
                                _tbProgram += System.Environment.NewLine + "       Prg_Remark nvarchar(500) null      ";
                                _tbProgram += System.Environment.NewLine + "    )";

                                _DBCommand_Thread.CommandText = _tbProgram;
                                _DBCommand_Thread.ExecuteNonQuery();
                            }

                            // Mac_Key comes from the DLL_清單 column of the first row of the 版本
                            // table. If that table has no rows, Rows[0] throws and nothing after
                            // the table checks is written.
                            string _XML_DLL = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["版本"].Rows[0]["DLL_清單"].ToString();

                            // A null argument becomes an empty string. These three parameters stay
                            // on the command through the four DELETEs and the _tbVersion insert,
                            // which all refer to them by name.
                            _DBCommand_Thread.Parameters.Add("@VersionID", SqlDbType.Char).Value = VersionID ?? "";
                            _DBCommand_Thread.Parameters.Add("@Version", SqlDbType.NVarChar).Value = Version ?? "";
                            // A text value is given to an int parameter, and SqlClient converts it
                            // only when a command runs. A non-numeric value therefore fails at the
                            // first DELETE.
                            _DBCommand_Thread.Parameters.Add("@Mac_Key", SqlDbType.Int).Value = _XML_DLL;

                            // Child rows are removed before the version rows because each subquery
                            // finds them through _tbVersion. Deleting _tbVersion first would leave
                            // the old children behind. A version identified by VersionID and
                            // Mac_Key is replaced rather than stored a second time.
                            _DBCommand_Thread.CommandText = @"DELETE FROM _tbCODE WHERE Version_Key IN (SELECT ID FROM _tbVersion WHERE VersionID = @VersionID AND Mac_Key = @Mac_Key)";
                            _DBCommand_Thread.ExecuteNonQuery();

                            _DBCommand_Thread.CommandText = @"DELETE FROM _tbCode_Control WHERE Version_Key IN (SELECT ID FROM _tbVersion WHERE VersionID = @VersionID AND Mac_Key = @Mac_Key)";
                            _DBCommand_Thread.ExecuteNonQuery();

                            _DBCommand_Thread.CommandText = @"DELETE FROM _tbProgram WHERE Version_Key IN (SELECT ID FROM _tbVersion WHERE VersionID = @VersionID AND Mac_Key = @Mac_Key)";
                            _DBCommand_Thread.ExecuteNonQuery();

                            _DBCommand_Thread.CommandText = @"DELETE FROM _tbVersion WHERE VersionID = @VersionID AND Mac_Key = @Mac_Key";
                            _DBCommand_Thread.ExecuteNonQuery();

                            // Version is stored as text, but only VersionID and Mac_Key identify
                            // the row. GETDATE stamps it with the server's clock, not the
                            // device's.
                            _DBCommand_Thread.CommandText = @"Insert Into _tbVersion (VersionID, Version, Mac_Key, UpdateTime) values (@VersionID, @Version, @Mac_Key, GETDATE())";
                            _DBCommand_Thread.ExecuteNonQuery();

                            // @@IDENTITY returns the last identity value made in this session,
                            // here the ID of the _tbVersion row just inserted. It becomes
                            // Version_Key for every child row below.
                            _DBCommand_Thread.CommandText = @"SELECT @@IDENTITY";
                            string _Version_Key = _DBCommand_Thread.ExecuteScalar().ToString();

                            // Tables are looked up by name, and a missing one yields null. Only
                            // 函數集 and 程序 are checked for null further down; the other tables are
                            // used directly.
                            System.Data.DataTable _XML代碼 = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["代碼"];
                            System.Data.DataTable _DataSet_XML_Message_Tables_Code_Control = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["代碼控制項"];
                            System.Data.DataTable _DataSet_XML_Message_Tables_CodeDLLs = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["CodeDLLs"];
                            System.Data.DataTable _DataSet_XML_Message_Tables_函數集 = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["函數集"];
                            System.Data.DataTable _XML程序 = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["程序"];
                            System.Data.DataTable _DataSet_XML_Message_Tables_DB執行序 = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["DB執行序"];
                            System.Data.DataTable _DataSet_XML_Message_Tables_Code_Control_POS = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["代碼控制項_POS"];

                            foreach (System.Data.DataRow rowsXML代碼 in _XML代碼.Rows)
                            {
                                // The earlier parameters are dropped before the insert adds its
                                // full set again. Keeping them would give the statement @Mac_Key
                                // twice.
                                _DBCommand_Thread.Parameters.Clear();

                                // The filter is built without quotes, so ControlMain is compared
                                // as a number; a value of 12 gives " CodeMain = 12". Only the
                                // first matching row in each table is used.
                                System.Data.DataRow _DataSet_XML_Message_Tables_Code_ControlDataRow = _DataSet_XML_Message_Tables_Code_Control.Select(@" CodeMain = " + rowsXML代碼["ControlMain"].ToString())[0];
                                System.Data.DataRow _DataSet_XML_Message_Tables_CodeDLLsDataRow = _DataSet_XML_Message_Tables_CodeDLLs.Select(@" CodeMain = " + rowsXML代碼["ControlMain"].ToString())[0];

                                _DBCommand_Thread.CommandText = @"Insert Into _tbCODE
                                                                    (Version_Key, Mac_Key, CodeMain, CodeMainTitle, CodeOne, CodeOneTitle, DLL_Text, Remark, Remark1, SortOrder, UpdateTime)
                                                                    values 
                                                                    (
                                                                    @Version_Key,
                                                                    @Mac_Key,
                                                                    @CodeMain,
                                                                    @CodeMainTitle,
                                                                    @CodeOne,
                                                                    @CodeOneTitle,
                                                                    @DLL_Text,
                                                                    @Remark,
                                                                    @Remark1,
                                                                    @SortOrder,
                                                                    @UpdateTime
                                                                    )";

                                _DBCommand_Thread.Parameters.Add("@Version_Key", SqlDbType.Int).Value = _Version_Key;
                                _DBCommand_Thread.Parameters.Add("@Mac_Key", SqlDbType.Int).Value = _XML_DLL;
                                // CodeMain stores the ControlMain value of the code row, while
                                // CodeMainTitle takes its CodeKey.
                                _DBCommand_Thread.Parameters.Add("@CodeMain", SqlDbType.Int).Value = rowsXML代碼["ControlMain"].ToString();
                                _DBCommand_Thread.Parameters.Add("@CodeMainTitle", SqlDbType.NVarChar).Value = rowsXML代碼["CodeKey"].ToString();
                                _DBCommand_Thread.Parameters.Add("@CodeOne", SqlDbType.NVarChar).Value = _DataSet_XML_Message_Tables_Code_ControlDataRow["CodeOne"].ToString();
                                _DBCommand_Thread.Parameters.Add("@CodeOneTitle", SqlDbType.NVarChar).Value = _DataSet_XML_Message_Tables_Code_ControlDataRow["CodeOneTitle"].ToString();
                                _DBCommand_Thread.Parameters.Add("@DLL_Text", SqlDbType.NVarChar).Value = _DataSet_XML_Message_Tables_CodeDLLsDataRow["程序名稱"].ToString();
                                string _Remark = _DataSet_XML_Message_Tables_Code_ControlDataRow["Remark"].ToString();
                                // A blank or whitespace-only Remark falls back to the Title of the
                                // same control row. For example, Remark "  " with Title "Cash"
                                // stores "Cash".
                                if (string.IsNullOrWhiteSpace(_Remark))
                                {
                                    _Remark = _DataSet_XML_Message_Tables_Code_ControlDataRow["Title"].ToString();
                                }
                                _DBCommand_Thread.Parameters.Add("@Remark", SqlDbType.NVarChar).Value = _Remark;
                                string _Remark1 = _DataSet_XML_Message_Tables_CodeDLLsDataRow["Remark"].ToString();
                                // The same fallback applies to the CodeDLLs row: its Title is used
                                // when its Remark is blank.
                                if (string.IsNullOrWhiteSpace(_Remark1))
                                {
                                    _Remark1 = _DataSet_XML_Message_Tables_CodeDLLsDataRow["Title"].ToString();
                                }
                                _DBCommand_Thread.Parameters.Add("@Remark1", SqlDbType.NVarChar).Value = _Remark1;
                                // SortOrder and UpdateTime are always written as empty strings,
                                // never as NULL.
                                _DBCommand_Thread.Parameters.Add("@SortOrder", SqlDbType.NVarChar).Value = "";
                                _DBCommand_Thread.Parameters.Add("@UpdateTime", SqlDbType.NVarChar).Value = "";

                                _DBCommand_Thread.ExecuteNonQuery();
                            }

                            // Only DB執行序 rows whose CustomFunction is 'Y' are copied, each one as
                            // a single _tbCode_Control row.
                            foreach (System.Data.DataRow rowsDataSet_XML_Message_Tables_DB執行序 in _DataSet_XML_Message_Tables_DB執行序.Select(@" CustomFunction = 'Y' "))
                            {
                                _DBCommand_Thread.Parameters.Clear();

                                _DBCommand_Thread.CommandText = @"Insert Into _tbCode_Control (Version_Key,CodeMain,Program_Prg_Name,Program_Title,Prg_Remark) values (@Version_Key,@CodeMain,@Program_Prg_Name,@Program_Title,@Prg_Remark)";

                                _DBCommand_Thread.Parameters.Add("@Version_Key", SqlDbType.Int).Value = _Version_Key;
                                // CONTROL_KEY is stored in the CodeMain column. Like the other int
                                // parameters, the text is converted when the insert runs.
                                _DBCommand_Thread.Parameters.Add("@CodeMain", SqlDbType.Int).Value = rowsDataSet_XML_Message_Tables_DB執行序["CONTROL_KEY"].ToString();
                                _DBCommand_Thread.Parameters.Add("@Program_Prg_Name", SqlDbType.NVarChar).Value = rowsDataSet_XML_Message_Tables_DB執行序["function"].ToString();
                                _DBCommand_Thread.Parameters.Add("@Program_Title", SqlDbType.NVarChar).Value = rowsDataSet_XML_Message_Tables_DB執行序["function名稱"].ToString();

                                // Prg_Remark defaults to empty. It takes the Remark of the first
                                // 函數集 row whose CONTROL_KEY and function both match, and stays
                                // empty when that table is absent or nothing matches.
                                string _XML_Key = @"";
                                if (_DataSet_XML_Message_Tables_函數集 != null)
                                {
                                    System.Data.DataRow[] _XML_函數集 = _DataSet_XML_Message_Tables_函數集.Select(@" CONTROL_KEY ='" + rowsDataSet_XML_Message_Tables_DB執行序["CONTROL_KEY"].ToString() + "' AND function ='" + rowsDataSet_XML_Message_Tables_DB執行序["function"].ToString() + "'");
                                    if (_XML_函數集.Length != 0)
                                    {
                                        _XML_Key = _XML_函數集[0]["Remark"].ToString();
                                    }
                                }
                                _DBCommand_Thread.Parameters.Add("@Prg_Remark", SqlDbType.NVarChar).Value = _XML_Key;

                                _DBCommand_Thread.ExecuteNonQuery();
                            }

                            // This loop mirrors the one above for the flagged 代碼控制項_POS rows,
                            // writing to _tbProgram and taking the remark from the 程序 table
                            // instead.
                            foreach (System.Data.DataRow rowsDataSet_XML_Message_Tables_Code_Control_POS in _DataSet_XML_Message_Tables_Code_Control_POS.Select(@" CustomFunction = 'Y' "))
                            {
                                _DBCommand_Thread.Parameters.Clear();

                                _DBCommand_Thread.CommandText = @"Insert Into _tbProgram (Version_Key,CodeMain,Program_Prg_Name,Program_Title,Prg_Remark) values (@Version_Key,@CodeMain,@Program_Prg_Name,@Program_Title,@Prg_Remark)";

                                _DBCommand_Thread.Parameters.Add("@Version_Key", SqlDbType.Int).Value = _Version_Key;
                                _DBCommand_Thread.Parameters.Add("@CodeMain", SqlDbType.Int).Value = rowsDataSet_XML_Message_Tables_Code_Control_POS["CONTROL_KEY"].ToString();
                                _DBCommand_Thread.Parameters.Add("@Program_Prg_Name", SqlDbType.NVarChar).Value = rowsDataSet_XML_Message_Tables_Code_Control_POS["function"].ToString();
                                _DBCommand_Thread.Parameters.Add("@Program_Title", SqlDbType.NVarChar).Value = rowsDataSet_XML_Message_Tables_Code_Control_POS["function名稱"].ToString();

                                string _XML_Key = @"";
                                if (_XML程序 != null)
                                {
                                    System.Data.DataRow[] _XML_程序DataRow = _XML程序.Select(@" CONTROL_KEY ='" + rowsDataSet_XML_Message_Tables_Code_Control_POS["CONTROL_KEY"].ToString() + "' AND function ='" + rowsDataSet_XML_Message_Tables_Code_Control_POS["function"].ToString() + "'");
                                    if (_XML_程序DataRow.Length != 0)
                                    {
                                        _XML_Key = _XML_程序DataRow[0]["Remark"].ToString();
                                    }
                                }
                                _DBCommand_Thread.Parameters.Add("@Prg_Remark", SqlDbType.NVarChar).Value = _XML_Key;

                                _DBCommand_Thread.ExecuteNonQuery();
                            }
                            // Commit is reached only after every insert has succeeded. An
                            // exception anywhere earlier skips it, and the transaction ends
                            // uncommitted when the connection is disposed.
                            _DBTransaction_Thread.Commit();
                        }
                    }
                }
                catch
                {

                }
            }

            /// <summary>
            /// Decodes an image file at reduced size in two passes. The first pass reads only the
            /// dimensions. A whole-number sample size is then chosen from the larger side against
            /// limits of 240 wide or 400 tall, and the second pass decodes with it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Bitmap Getimage(string srcPath)
            {
                BitmapFactory.Options newOpts = new BitmapFactory.Options();
                //開始讀入圖片，此時把options.inJustDecodeBounds 設回true了
                newOpts.InJustDecodeBounds = true;
                // With InJustDecodeBounds true, DecodeFile fills OutWidth and OutHeight but
                // returns no bitmap, so its result is ignored.
                Android.Graphics.BitmapFactory.DecodeFile(srcPath, newOpts);//此時返回bm為空

                // The flag is reset before the second decode; left true, the final call would
                // again return no pixels.
                newOpts.InJustDecodeBounds = false;
                int w = newOpts.OutWidth;
                int h = newOpts.OutHeight;
                //現在主流手機比較多是800*480解析度，所以高和寬我們設置為
                float hh = 400f;//這裡設置高度為400f
                float ww = 240f;//這裡設置寬度為240f
                                //縮放比。由於是固定比例縮放，只用高或者寬其中一個數據進行計算即可
                int be = 1;//be=1表示不縮放
                // For example, a 1200x800 image gives be = (int)(1200 / 240) = 5. A 600x1000 image
                // gives (int)(1000 / 400) = 2. A square image scales by its width. One already
                // within the limits matches neither branch and keeps be = 1.
                if (w >= h && w > ww)
                {
                    //如果寬度大的話根據寬度固定大小縮放
                    be = (int)(newOpts.OutWidth / ww);
                }
                else if (w < h && h > hh)
                {
                    //如果高度高的話根據高度固定大小縮放
                    be = (int)(newOpts.OutHeight / hh);
                }
                // Keeps the sample size at least 1 whatever the branches produced.
                if (be <= 0)
                    be = 1;
                // Android's decoder rounds a sample size down to a power of two. A value of 5
                // therefore decodes the 1200x800 example at a quarter per side, 300x200, which can
                // still exceed the 240 or 400 limit.
                newOpts.InSampleSize = be;//設置縮放比例
                                          //重新讀入圖片，注意此時已經把options.inJustDecodeBounds 設回false了
                return BitmapFactory.DecodeFile(srcPath, newOpts);
            }

            /// <summary>
            /// Scales to w by h through a matrix with separate x and y factors, so the aspect ratio
            /// is kept only when w:h matches the source. For example, 480x800 to 240x400 gives 0.5
            /// both ways, while 100x50 to 50x50 gives 0.5 and 1.0. A new bitmap is returned and the
            /// input is left as it is.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Bitmap ZoomBitmap(Bitmap bitmap, int w, int h) //按新的寬高縮放圖片bitmap
            {
                int width = bitmap.Width;
                int height = bitmap.Height;
                Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();
                // The float cast avoids integer division; 240 / 480 in ints would be 0 and
                // collapse the image.
                float scaleWidth = ((float)w / width);
                float scaleHeight = ((float)h / height);
                matrix.PostScale(scaleWidth, scaleHeight);

                // Passing true for filter smooths the pixels while scaling.
                return Bitmap.CreateBitmap(bitmap, 0, 0, width, height, matrix, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void Goods_IniImageList(string path)
            {
                try
                {
                    // The list is cleared on the calling thread before the scan starts. It is
                    // therefore empty right after this call returns and fills as the background
                    // thread loads files.
                    System_GoodsImage_List.Clear();
                    System.Threading.Thread myPtrThread = new System.Threading.Thread(() =>
                    {
                        System.IO.DirectoryInfo _GoodsPath = new System.IO.DirectoryInfo(path);

                        // A missing folder is created, and nothing is loaded on this call.
                        if (_GoodsPath.Exists == false)
                        {
                            _GoodsPath.Create();
                        }
                        else
                        {
                            #region 商品
                            // The pattern "*.*" matches every file, so non-image files are passed
                            // on as well; Goods_IniImage handles each file's failure itself.
                            System.IO.FileInfo[] _GoodsPath_files = _GoodsPath.GetFiles("*.*");
                            foreach (System.IO.FileInfo f in _GoodsPath_files)
                            {
                                Goods_IniImage(f.FullName);
                            }
                            #endregion
                        }
                    });
                    // The method returns as soon as the thread starts. The catch here covers only
                    // the clear and the start, not the work done inside the thread.
                    myPtrThread.Start();
                }
                catch
                {

                }
            }

            /// <summary>
            /// Decodes one image file and adds it to System_GoodsImage_List, keyed by its file name
            /// without extension or by KeyID when one is given.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void Goods_IniImage(string path, string KeyID = "")
            {
                try
                {
                    Bitmap _Bitmap = FunctionSet.Getimage(path);

                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);

                    // Replace removes every occurrence of the extension text, so "cola.jpg" gives
                    // "cola".
                    string _FileName = fileInfo.Name.Replace(fileInfo.Extension, "");

                    // A non-empty KeyID replaces the file name as the key.
                    if (KeyID != "")
                    {
                        _FileName = KeyID;
                    }

                    // A file Android cannot decode yields null from Getimage, and that null is
                    // still passed to Add. Any exception from decoding, reading the name or Add is
                    // swallowed, and the file is then simply left out.
                    Global_Variables.System_GoodsImage_List.Add(_FileName, _Bitmap);
                }
                catch
                {

                }
            }

            //讀取目前執行的執行序數量
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int Return_Exec_Number(Android.Content.Context context, string ExecName)
            {
                try
                {
                    // Counts the rows of sys.sysprocesses whose login matches, one row per server
                    // process using it. Doubling apostrophes keeps the name inside the string
                    // literal, and a null name is sent as an empty one.
                    return System.Convert.ToInt32(SqlServer_ExecuteScalar(context, null, @"DECLARE @Exec_Number int = (SELECT COUNT(*) FROM sys.sysprocesses WHERE LOGIN_NAME = '" + (ExecName ?? "").Replace("'", "''") + @"'); SELECT @Exec_Number;", true, 60, false).ToString());
                }
                catch
                {
                    // Any failure returns -1, which a caller can tell apart from a real count of
                    // 0.
                    return -1;
                }
            }

            /// <summary>
            /// Returns a copy of the bitmap with rounded corners. The corner radii are its width
            /// and height divided by ratio, and on any exception the original bitmap is returned.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Bitmap ImageToRoundCorner(Bitmap bitmap, float ratio)
            {
                try
                {
                    // ARGB_8888 has an alpha channel, which the transparent corners need.
                    Bitmap output = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
                    Canvas canvas = new Canvas(output);
                    Paint paint = new Paint();

                    Rect rect = new Rect(0, 0, bitmap.Width, bitmap.Height);
                    RectF rectf = new RectF(rect);

                    paint.AntiAlias = true;
                    // Clears the new canvas to fully transparent so the area outside the rounded
                    // shape stays see-through.
                    canvas.DrawARGB(0, 0, 0, 0);

                    // Draws the opaque mask. A 200x100 bitmap with ratio 10 gets corner radii of
                    // 20 across and 10 down.
                    canvas.DrawRoundRect(rectf, bitmap.Width / ratio, bitmap.Height / ratio, paint);
                    // With SRC_IN, the next draw keeps source pixels only where the mask is
                    // opaque, so the corners stay transparent.
                    paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
                    canvas.DrawBitmap(bitmap, rect, rect, paint);

                    return output;
                }
                catch
                {
                    // Any failure returns the input bitmap itself, with square corners.
                    return bitmap;
                }

            }
        }
    }
}
