/*
 * Gives the app shared helpers for files, configuration and login settings. Text files are read
 * and written whole in GB2312, by default in the app's private files directory. XML DataSets
 * default to CommonVariable.CE_FileAddress_Path, and zip archives are unpacked with optional
 * progress shown in a dialog on the UI thread. The configuration functions copy first-row values
 * from the DataRuse and Wboss_Goats_CE tables of CommonVariable.DataSet_XML_Message into
 * CommonVariable fields. Login settings are Name/Value rows in per-connection tables of
 * CommonVariable.Login_DSet; LoginSetValue loads them from Account.xml and SaveLoginSetValue
 * writes them back. Most failures are caught, passed to MessgeError, and turned into "", false or
 * an empty DataSet.
 */
using System;
using System.IO;
using System.Drawing;
using System.Data;
using System.Runtime.CompilerServices;
using Android.Content;
using Newtonsoft.Json;
using Android.Net;
using Android.Graphics;
using Uri = Android.Net.Uri;
using Android.Graphics.Drawables;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// Carries the dialog and its new maximum together so that a method taking no arguments
            /// can be handed to RunOnUiThread as an Action; UpZipFile creates one per zip entry.
            /// </summary>
            private class ProgressDialog_ReadyValue
            {
                public Android.App.ProgressDialog DownDialog { get; set; }

                /// <summary>
                /// Set by UpZipFile to the entry size in whole kilobytes before the dialog is
                /// configured.
                /// </summary>
                public int Sum_Char_Number { get; set; }

                /// <summary>
                /// Must run on the UI thread, which is why UpZipFile posts it instead of calling it
                /// from the extraction loop.
                /// </summary>
                public void ProgressDialog_ReadyValue_()
                {
                    DownDialog.Max = Sum_Char_Number;
                    DownDialog.SetProgressStyle(Android.App.ProgressDialogStyle.Horizontal);
                }
            }

            //读取txt
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReadFileTxt(Context _Context, string _FileName,
                string _Path = "", string _Suffix = "")
            {
                try
                {
                    // An empty path means the app-private files directory of the given context, so
                    // _Context may only be null when a path is passed.
                    if (_Path == "")
                    {
                        _Path = _Context.ApplicationContext.FilesDir.AbsolutePath;
                    }

                    string FileTxtName = _FileName + ".txt";
                    // A suffix replaces ".txt" entirely and must include its own dot, e.g.
                    // _FileName "cfg" with _Suffix ".ini" gives "cfg.ini".
                    if (_Suffix != "")
                    {
                        FileTxtName = _FileName + _Suffix;
                    }
                    // A missing file returns "", the same result as an empty file or a failed
                    // read, so callers cannot tell these cases apart.
                    if (!File.Exists(_Path + "/" + FileTxtName))
                    {
                        return "";
                    }

                    FileStream fs = File.OpenRead(_Path + "/" + FileTxtName);
                    BinaryReader br = new BinaryReader(fs);

                    // The whole file is read into memory in one call; a length above
                    // Int32.MaxValue makes Convert.ToInt32 throw, which the catch below turns into
                    // "".
                    string Txt_Str = System.Text.Encoding.GetEncoding("GB2312").
                        GetString(br.ReadBytes(Convert.ToInt32(fs.Length)), 0,
                        Convert.ToInt32(fs.Length));
                    //"GB2312"
                    fs.Close();
                    fs.Dispose();
                    return Txt_Str;
                }
                catch (Exception ex)
                {
                    // Read errors are passed to MessgeError with no context and false as the last
                    // flag, unlike CreateTxt, which passes true.
                    MessgeError(null, ex, "", "读取文件失败！", _FileName, false);
                    return "";
                }
            }

            //写入Txt
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void CreateTxt(Context _Context, string _FileName, string _Value,
                string _Path = "", string _Suffix = "")
            {
                try
                {
                    if (_Path == "")
                    {
                        // Same default directory as ReadFileTxt, so a file written here with
                        // default arguments can be read back there by name.
                        _Path = _Context.ApplicationContext.FilesDir.AbsolutePath;
                    }

                    try
                    {
                        // Errors here are ignored; if the directory really cannot be made, opening
                        // the stream below fails and that error is the one reported.
                        System.IO.Directory.CreateDirectory(_Path);
                    }
                    catch
                    {
                    }
                    string FileTxtName = _FileName + ".txt";

                    if (_Suffix != "")
                    {
                        FileTxtName = _FileName + _Suffix;
                    }
                    string Txt_Path = _Path + "/" + FileTxtName; //Txt地址
                    // The delete is required because FileMode.CreateNew throws when the file
                    // already exists.
                    if (File.Exists(Txt_Path))  //存在,则删除
                    {
                        File.Delete(Txt_Path);
                    }
                    //定义“写”流
                    FileStream fs = new FileStream(Txt_Path, FileMode.CreateNew);

                    // Uses the same GB2312 encoding as ReadFileTxt so that text written here
                    // decodes to the same characters when read back.
                    StreamWriter sw = new StreamWriter(fs,
                        System.Text.Encoding.GetEncoding("GB2312"));//"GB2312"
                    //写数据
                    sw.Write(_Value);
                    //关闭“写”
                    sw.Close();
                    fs.Close();

                }
                catch (Exception ex)
                {
                    // Any failure leaves no partial guarantee: the old file may already be deleted
                    // when the write fails.
                    MessgeError(null, ex, "", "写入文件时失败！", _FileName, true);
                }

            }

            //删除File文件
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void DeleteFile(string XML_FileName, string FilePath = "")
            {
                try
                {
                    if (FilePath == "")
                    {
                        // The default here is CE_FileAddress_Path, not the files directory used by
                        // the text functions.
                        FilePath = Global_Variables.CommonVariable.CE_FileAddress_Path;
                    }
                    string File_Name = FilePath + "/" + XML_FileName;

                    // A missing file is a no-op, and every other error is swallowed, so the caller
                    // gets no signal either way.
                    if (File.Exists(File_Name))
                    {
                        File.Delete(File_Name);
                    }
                }
                catch
                {
                }
            }

            //读取Xml
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static DataSet ReadXML(string XML_FileName, string FilePath = "")
            {

                // Always returns a DataSet, never null; a missing file gives one with no tables,
                // which LoginSetValue checks with Tables.Count.
                DataSet User_DataSet = new DataSet();
                try
                {
                    if (FilePath == "")
                    {
                        FilePath = Global_Variables.CommonVariable.CE_FileAddress_Path;
                    }
                    string File_Name = FilePath + "/" + XML_FileName;

                    if (File.Exists(File_Name))
                    {

                        // Without a saved schema, ReadXml infers tables and columns from the XML,
                        // so values written by SaveXML come back as strings.
                        User_DataSet.ReadXml(File_Name);
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        // Replaced so that tables loaded before the error are not handed back as
                        // if the read had succeeded.
                        User_DataSet = new DataSet();
                    }
                    catch
                    {
                    }
                    MessgeError(null, ex, "", "读取文件失败！", XML_FileName, false);
                }

                return User_DataSet;
            }
            //解压
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool UpZipFile(Context context, string ZipFilePath,
                 string FolderPath, Android.App.ProgressDialog DownDialog)
            {
                try
                {
                    // A missing archive returns false without calling MessgeError.
                    if (!new Java.IO.File(ZipFilePath).Exists())
                    {
                        return false;
                    }
                    Java.Util.Zip.ZipFile fz = new Java.Util.Zip.ZipFile(ZipFilePath); //ZipFilePath为.Zip压缩文件
                    Java.Util.IEnumeration z = fz.Entries();
                    // The trailing separator makes the prefix test below exact: with target
                    // "/data/out/", a path "/data/outside/x" does not match.
                    string strFolderFullPath = System.IO.Path.GetFullPath(FolderPath + Java.IO.File.Separator);

                    while (z.HasMoreElements)
                    {

                        // Entries are processed in archive order; each one is written completely
                        // before the next is read.
                        Java.Util.Zip.ZipEntry entry = (Java.Util.Zip.ZipEntry)z.NextElement(); //entry为压缩包中的目录与文件
                        System.IO.Stream stream = fz.GetInputStream(entry); //读取
                        ProgressDialog_ReadyValue ew = new ProgressDialog_ReadyValue();
                        ew.DownDialog = DownDialog;
                        //将文件地址，转换为文件夹地址
                        string strLocalFilePath = FolderPath + Java.IO.File.Separator + entry.Name;

                        // An entry name such as "../x" resolves outside the target; this aborts
                        // the whole extraction, the catch returns false, and files already written
                        // stay on disk.
                        if (!System.IO.Path.GetFullPath(strLocalFilePath).StartsWith(strFolderFullPath, StringComparison.Ordinal))
                        {
                            stream.Close();
                            throw new IOException("Zip entry is outside the target folder: " + entry.Name);
                        }

                        // Zip directory entries have names ending in "/", and since the name is
                        // appended last the local path ends in "/" too.
                        if (strLocalFilePath.EndsWith("/"))//判断是否为文件夹
                        {
                            System.IO.Directory.CreateDirectory(strLocalFilePath);
                        }
                        else
                        {

                            Java.IO.File desFile = new Java.IO.File(strLocalFilePath);
                            // Parent directories are made first because zip entries for files can
                            // appear without a separate entry for their folder.
                            if (!desFile.Exists())
                            {
                                Java.IO.File fileParentDir = desFile.ParentFile;
                                if (!fileParentDir.Exists())
                                {
                                    fileParentDir.Mkdirs();
                                }
                                desFile.CreateNewFile();
                            }
                            try
                            {
                                // Dialog maximum is the entry size in whole kilobytes, e.g. 5000
                                // bytes gives 4; if the archive does not record a size, entry.Size
                                // is -1, which gives 0.
                                ew.Sum_Char_Number = (int)(Convert.ToInt64(entry.Size) / Convert.ToInt64(1024));

                                // The context is cast to Activity; any other kind of context
                                // throws here, and the empty catch lets extraction continue
                                // without progress.
                                if (context != null && ew.DownDialog != null)
                                {
                                    ((Android.App.Activity)context).RunOnUiThread(ew.ProgressDialog_ReadyValue_);
                                }
                            }
                            catch
                            {
                            }

                            // Progress is counted per read, not per kilobyte written, so a read
                            // that returns fewer than 1024 bytes still advances the bar by one.
                            int Block_Size = 1024;
                            Java.IO.OutputStream dest = new Java.IO.FileOutputStream(desFile);
                            byte[] data = new byte[Block_Size];
                            int byteRead;
                            // Read returns 0 at the end of the entry's stream, which ends the
                            // copy.
                            while ((byteRead = stream.Read(data, 0, Block_Size)) > 0)
                            {
                                dest.Write(data, 0, byteRead);
                                try
                                {
                                    // Each increment is posted separately to the UI thread, so the
                                    // bar may lag behind the copy.
                                    if (context != null && DownDialog != null)
                                    {
                                        ((Android.App.Activity)context).RunOnUiThread(new Action(() =>
                                        {
                                            DownDialog.IncrementProgressBy(1);
                                        }));
                                    }
                                }
                                catch
                                {
                                }
                            }
                            stream.Close();
                            dest.Close();
                        }
                    }

                    // True only after every entry has been written or created as a directory.
                    return true;
                }
                catch (Exception ex)
                {
                    // Reported with the archive path; the caller sees only false.
                    MessgeError(null, ex, "", "解压文件错误！", ZipFilePath, true);
                    return false;
                }
            }
            //保存XML
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool SaveXML(DataSet _Ds, string FileName, string FilePath = "")
            {
                try
                {
                    if (FilePath == "")
                    {
                        FilePath = Global_Variables.CommonVariable.CE_FileAddress_Path;
                    }
                    if (!Directory.Exists(FilePath))//不存在则创建"
                    {
                        Directory.CreateDirectory(FilePath);
                    }
                    DataSet DS;
                    // A null DataSet still produces a file, containing an empty DataSet.
                    if (_Ds == null)
                    {
                        DS = new DataSet();
                    }
                    else
                    {
                        DS = _Ds;
                    }
                    if (File.Exists(FilePath + "/" + FileName))  //存在,则删除
                    {
                        // Any existing file is removed before the new content is written.
                        File.Delete(FilePath + "/" + FileName);
                    }
                    // WriteXml with no mode writes data without schema, which is why ReadXML has
                    // to infer column types on the way back.
                    DS.WriteXml(FilePath + "/" + FileName);

                    return true;

                }
                catch (Exception ex)
                {
                    MessgeError(null, ex, "", "创建XML文件失败！", FileName, false);
                    return false;
                }
            }
            //保存XML
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool SaveXML(DataTable _TD, string FileName, string FilePath = "")
            {
                try
                {
                    if (FilePath == "")
                    {
                        FilePath = Global_Variables.CommonVariable.CE_FileAddress_Path;
                    }
                    if (!Directory.Exists(FilePath))//不存在则创建"
                    {
                        Directory.CreateDirectory(FilePath);
                    }
                    DataSet DS;
                    // A table without a DataSet is wrapped in a new one; after Add its DataSet
                    // property points there, so the caller's table now belongs to that set.
                    if (_TD.DataSet == null)
                    {
                        DS = new DataSet();
                        DS.Tables.Add(_TD);
                    }
                    else
                    {
                        // A table already in a DataSet causes the whole set to be written,
                        // including every sibling table, not just _TD.
                        DS = _TD.DataSet;
                    }
                    if (File.Exists(FilePath + "/" + FileName))  //存在,则删除
                    {
                        // A null _TD throws at the DataSet check above, and the catch returns
                        // false.
                        File.Delete(FilePath + "/" + FileName);
                    }
                    DS.WriteXml(FilePath + "/" + FileName);

                    return true;

                }
                catch (Exception ex)
                {
                    MessgeError(null, ex, "", "创建XML文件失败！", FileName, false);
                    return false;
                }
            }

            /// <summary>
            /// Replaces both null and DBNull with ReturnValue, e.g. IsNull(DBNull.Value, false)
            /// gives false, which Convert.ToBoolean then accepts.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static object IsNull(object _obj, object ReturnValue)
            {
                try
                {
                    // This reference comparison works because DBNull.Value is the single DBNull
                    // instance.
                    if (_obj == DBNull.Value)
                    {
                        return ReturnValue;
                    }
                    else if (_obj == null)
                    {

                        return ReturnValue;
                    }
                }
                catch
                {
                }
                return _obj;
            }

            #region 配置文件函数

            //读变量
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void ReadSysVersion(Android.Content.Context context)
            {
                try
                {
                    // Every value comes from row 0 of DataRuse; a missing table, row or column
                    // throws, all later assignments are skipped, and fields set earlier keep their
                    // new values.
                    CommonVariable.DataRuse_Remark = CommonVariable.DataSet_XML_Message
                        .Tables["DataRuse"].Rows[0]["Remark"].ToString();

                    CommonVariable.AccountTable = CommonVariable.DataSet_XML_Message
                        .Tables["DataRuse"].Rows[0]["AccountTable"].ToString();

                    CommonVariable.DataRuse = CommonVariable.DataSet_XML_Message
                        .Tables["DataRuse"].Rows[0]["DataRuse"].ToString();

                    CommonVariable.Grid_ColumnList = CommonVariable.DataSet_XML_Message
                        .Tables["DataRuse"].Rows[0]["Grid_ColumnList"].ToString();

                    // DataBase_Sql holds "Column/ID" or "Column/ID/Show"; e.g. "A/B" gives column
                    // A, ID B and display name A, while "A/B/C" gives display name C.
                    if (CommonVariable.DataSet_XML_Message.Tables["DataRuse"].Rows[0]
                        ["DataBase_Sql"].ToString().Contains("/"))
                    {
                        string[] DataBase_SqlValue = CommonVariable.DataSet_XML_Message
                            .Tables["DataRuse"].Rows[0]["DataBase_Sql"].ToString().Split('/');

                        // Index 1 always exists here, because the value contains at least one '/'.
                        CommonVariable.DataBase_IDName = DataBase_SqlValue[1].ToString();
                        CommonVariable.DataBase_ColumnName = DataBase_SqlValue[0].ToString();
                        if (DataBase_SqlValue.Length > 2)
                        {
                            CommonVariable.DataBase_ShowName = DataBase_SqlValue[2].ToString();
                        }
                        else
                        {
                            CommonVariable.DataBase_ShowName = CommonVariable.DataBase_ColumnName;
                        }
                    }
                    else
                    {
                        // Without a '/', the whole value is the column name and the ID is empty;
                        // DataBase_ShowName keeps whatever value it had before.
                        CommonVariable.DataBase_IDName = "";
                        CommonVariable.DataBase_ColumnName = CommonVariable.DataSet_XML_Message
                            .Tables["DataRuse"].Rows[0]["DataBase_Sql"].ToString();
                    }

                    CommonVariable.Select_BarCodeStr = CommonVariable.DataSet_XML_Message
                        .Tables["DataRuse"].Rows[0]["Select_BarCodeStr"].ToString(); //查询条码build-in Sql 语句
                    CommonVariable.Select_GoodsStr = CommonVariable.DataSet_XML_Message
                        .Tables["DataRuse"].Rows[0]["Select_GoodsStr"].ToString();   //查询商品build-in Sql 语句

                    CommonVariable.Select_BarCodeStr_CE = CommonVariable.DataSet_XML_Message
                       .Tables["DataRuse"].Rows[0]["Select_BarCodeStr_CE"].ToString(); //查询条码build-in Sql 语句
                    CommonVariable.Select_GoodsStr_CE = CommonVariable.DataSet_XML_Message
                        .Tables["DataRuse"].Rows[0]["Select_GoodsStr_CE"].ToString();   //查询商品build-in Sql 语句

                    // IsNull turns a DBNull flag into false; a text value must be "True" or
                    // "False" (any case), or Convert.ToBoolean throws and the catch reports it.
                    CommonVariable.IsDown_GoodsAndBarCode_Data = Convert.ToBoolean(IsNull(CommonVariable.DataSet_XML_Message
                        .Tables["Wboss_Goats_CE"].Rows[0]["IsDown_GoodsAndBarCode_Data"], false));

                    CommonVariable.IsCreateView_Value = Convert.ToBoolean(IsNull(CommonVariable.DataSet_XML_Message
                        .Tables["Wboss_Goats_CE"].Rows[0]["IsCreateView_Value"], false));
                }
                catch (Exception ex)
                {
                    MessgeError(context, ex, "", "错误！", "", true);
                }

            }
            //2017-01-04
            //登陆
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void LoginSetValue(Android.Content.Context context)
            {
                try
                {
                    // Key of the per-connection table, e.g. server "s" and database "d" give
                    // "s/d"; the read and save functions build the same key.
                    string IPName = Struct_SqlMessage.Sql_IP + "/" + Struct_SqlMessage.Sql_DataBase;
                    string CE_Path = CommonVariable.CE_FileAddress_Path;

                    if (System.IO.File.Exists(System.IO.Path.Combine(CE_Path, @"Account.xml")))
                    {
                        DataSet Account_DS = Global_Variables.FunctionSet.ReadXML(@"Account.xml", CE_Path);
                        // A copy is kept so Account_DS can be disposed while Login_DSet stays
                        // usable.
                        CommonVariable.Login_DSet = Account_DS.Copy();

                        if (Account_DS.Tables.Count > 0)
                        {
                            if (string.IsNullOrEmpty(Struct_SqlMessage.Sql_DataBase))
                            {
                                // With no database set, the shared table "数据源" is used; it may be
                                // null if Account.xml has no such table.
                                CommonVariable.Login_Table = CommonVariable.Login_DSet.Tables["数据源"];
                            }
                            else
                            {
                                CommonVariable.Login_Table = CommonVariable.Login_DSet.Tables[IPName];
                                if (CommonVariable.Login_Table == null)
                                {
                                    // First login against this connection: an empty Name/Value
                                    // table is made and added so later reads and saves find it.
                                    CommonVariable.Login_Table = new DataTable();
                                    CommonVariable.Login_Table.Columns.Add("Name", "".GetType());
                                    CommonVariable.Login_Table.Columns.Add("Value", "".GetType());

                                    CommonVariable.Login_DSet.Tables.Add(CommonVariable.Login_Table);
                                    // The table gets a default name when added unnamed, and is
                                    // renamed here to the connection key.
                                    CommonVariable.Login_DSet.Tables[CommonVariable.Login_DSet.Tables.Count - 1].TableName = IPName;
                                }
                            }

                        }

                        Account_DS.Dispose();
                    }
                    else
                    {
                        // No Account.xml: Login_Table is a fresh empty table, and only a null
                        // Login_DSet gets a copy of it named "数据源", so Login_Table is not the
                        // object stored in the set.
                        CommonVariable.Login_Table = new DataTable();
                        CommonVariable.Login_Table.Columns.Add("Name", "".GetType());
                        CommonVariable.Login_Table.Columns.Add("Value", "".GetType());

                        if (CommonVariable.Login_DSet == null)
                        {
                            CommonVariable.Login_DSet = new DataSet();

                            CommonVariable.Login_DSet.Tables.Add(CommonVariable.Login_Table.Copy());
                            CommonVariable.Login_DSet.Tables[CommonVariable.Login_DSet.Tables.Count - 1].TableName = "数据源";
                        }

                    }
                }
                catch (Exception ex)
                {
                    MessgeError(context, ex, "", "登录设置失败！", "", true);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static object Get_SystemValue(string _ColumnName)
            {
                try
                {
                    // Returns row 0's value, which may be DBNull; a missing table or column
                    // throws, is reported, and gives "".
                    if (CommonVariable.DataSet_XML_Message.Tables["Wboss_Goats_CE"].Rows.Count > 0)
                    {
                        return CommonVariable.DataSet_XML_Message
                        .Tables["Wboss_Goats_CE"].Rows[0][_ColumnName];
                    }

                    return "";
                }
                catch (Exception ex)
                {
                    MessgeError(null, ex, "", "转换错误！", _ColumnName, false);
                    return "";
                }
            }

            //2017-01-04
            //登陆
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReadLoginSetValue(Android.Content.Context context,
                string SetName, string TableName = "")
            {
                try
                {
                    // The table that SaveLoginSetValue writes: "数据源" when both the server and the
                    // database are empty, else "IP/Database" unless TableName was passed.
                    if (Struct_SqlMessage.Sql_IP == "" && Struct_SqlMessage.Sql_DataBase == "")
                    {
                        TableName = "数据源";
                    }
                    else if (string.IsNullOrEmpty(TableName))
                    {
                        TableName = Struct_SqlMessage.Sql_IP + "/" + Struct_SqlMessage.Sql_DataBase;

                    }
                    string ColumnValue = "";
                    DataRow[] ColumnRow = null;
                    // Single quotes are doubled for the Select filter, e.g. SetName "a'b" becomes
                    // Name = 'a''b'; a null SetName is searched as "", and a missing table throws
                    // here and yields "".
                    ColumnRow = CommonVariable.Login_DSet.Tables[TableName].Select("Name = '" + (SetName ?? "").Replace("'", "''") + "'");
                    // Only the first matching row is read.
                    if (ColumnRow.Length > 0)
                    {
                        ColumnValue = ColumnRow[0]["Value"].ToString();
                    }

                    return ColumnValue;
                }
                catch (Exception ex)
                {
                    MessgeError(context, ex, "", "读取登录设置失败！", "", false);
                    return "";
                }
            }
            //2017-01-04
            //登陆
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SaveLoginSetValue(Android.Content.Context context,
                string SetName, string Value, bool IsSave = true, string TableName = "")
            {

                try
                {
                    // When AndroidPDA_Name returns false, nothing is stored or saved and
                    // MessgeError is called with a message instead of an exception.
                    if (!AndroidPDA_Name())
                    {
                        MessgeError(context, null, "当前机型功能不支持！", "", "", true);
                    }
                    else
                    {
                        // Same table key rule as ReadLoginSetValue, so a value saved here is found
                        // there with the same TableName.
                        if (Struct_SqlMessage.Sql_IP == "" && Struct_SqlMessage.Sql_DataBase == "")
                        {
                            TableName = "数据源";
                        }
                        else if (string.IsNullOrEmpty(TableName))
                        {
                            TableName = Struct_SqlMessage.Sql_IP + "/" + Struct_SqlMessage.Sql_DataBase;
                        }
                        // Creates the table on first use, so a save never fails for lack of a
                        // table, unlike a read.
                        if (!CommonVariable.Login_DSet.Tables.Contains(TableName))
                        {
                            DataTable _TD = new DataTable();
                            _TD.Columns.Add("Name", typeof(string));
                            _TD.Columns.Add("Value", typeof(string));
                            _TD.TableName = TableName;
                            CommonVariable.Login_DSet.Tables.Add(_TD);
                        }

                        DataRow[] ColumnRow = null;

                        // Same quote escaping as ReadLoginSetValue; one existing row for the name
                        // is removed, so saving again replaces rather than duplicates.
                        ColumnRow = CommonVariable.Login_DSet.Tables[TableName].Select("Name = '" + (SetName ?? "").Replace("'", "''") + "'");
                        if (ColumnRow.Length > 0)
                        {
                            CommonVariable.Login_DSet.Tables[TableName].Rows.Remove(ColumnRow[0]);
                        }

                        // Values are placed by position, so this relies on Name being the first
                        // column and Value the second.
                        CommonVariable.Login_DSet.Tables[TableName].Rows.Add(new object[] { SetName, Value });
                        // With IsSave false the change lives only in memory until a later save
                        // writes the whole Login_DSet.
                        if (IsSave)
                        {
                            // Writes every table of Login_DSet to Account.xml in
                            // CE_FileAddress_Path, the file LoginSetValue loads.
                            SaveXML(CommonVariable.Login_DSet, "Account.xml");
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessgeError(context, ex, "", "读取登录设置失败！", "", true);
                }
            }
            /// <summary>
            /// E.g. _FileName "a.db" with an empty PW gives "URI=file:" + CE path +
            /// "/a.db;Version=3;"; a non-empty PW is inserted as given.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReturnSqliteConnect_String(string _FileName, string PW)
            {
                string ConnectString = "";
                try
                {
                    // Path.Combine returns _FileName unchanged when it is already an absolute
                    // path.
                    string pathSqlPath = System.IO.Path.Combine(Global_Variables.CommonVariable.CE_FileAddress_Path,
                        _FileName);
                    if (PW == "")
                    {
                        ConnectString = @"URI=file:" + pathSqlPath + @";Version=3;";
                    }
                    else
                    {
                        ConnectString = @"URI=file:" + pathSqlPath + @";Version=3;Password=" + PW + @";";
                    }

                }
                catch
                {

                }
                return ConnectString;

            }


            #endregion

            /// <summary>
            /// The pool is custom followed by each chosen set; characters that appear twice, in
            /// custom or across sets, are picked more often.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string GetRandomString(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom)
            {
                byte[] b = new byte[4];
                System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
                // s starts as null, so a length of 0 returns null rather than "".
                string s = null, str = custom;
                if (useNum == true) { str += "0123456789"; }
                if (useLow == true) { str += "abcdefghijklmnopqrstuvwxyz"; }
                if (useUpp == true) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
                if (useSpe == true) { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }
                for (int i = 0; i < length; i++)
                {
                    rng.GetBytes(b);
                    // Four random bytes form an unsigned number taken modulo the pool size, e.g.
                    // with digits only, 1234567 % 10 = 7 picks '7'; an empty pool divides by zero,
                    // and a null pool throws on Length.
                    s += str.Substring((int)(BitConverter.ToUInt32(b, 0) % (uint)str.Length), 1);
                }
                return s;
            }
        }
    }
}
