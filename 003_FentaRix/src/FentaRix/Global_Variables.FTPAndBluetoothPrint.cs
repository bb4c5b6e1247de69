/*
 * Collects static helpers that move data off the device: an FTP upload of a local file that
 * advances a progress dialog, a resolver that turns an Android content or file Uri into a
 * file-system path, a binary serializer for DataSet, and several printing entry points. Socket
 * printing runs in a background task against a network printer. The Bluetooth entry points check
 * the adapter and create or reconnect the shared BluetoothChat and chat service held in
 * CommonVariable. They then start a worker task that may poll for up to about 30 seconds for the
 * connection before the print job is handed on, and they return false after scheduling. Table and
 * row data are flattened into JSON arrays of string-valued objects for the CPCL label print.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Android.Net;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.Runtime;
using Java.IO;
using Android.App;
using Android.Database.Sqlite;
using Android.Database;
using Android.Util;
using System.Data;
using Android.Bluetooth;
using System.Runtime.Serialization.Formatters.Binary;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Widget;
using System.Runtime.CompilerServices;
using static FentaRix.Struct_Class;
using Android.Telecom;

namespace FentaRix
{
    public partial class Global_Variables
    {
        //自定義函數區
        public partial class FunctionSet
        {
            /// <summary>
            /// 上傳到Ftp
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool FTP_UpLoad(ref ProgressDialog P_Dialog,
                string File_Path, string FTP_URL, string FileName
                , string FtpIp, string FtpPort, string FtpUser, string FtpPw, string Android_Number)
            {
                // Exceptions raised before streaming starts reach the outer catch and return false
                // without touching P_Dialog. One example is a missing file, which throws when its
                // length is read.
                try
                {
                    //FTP上傳
                    System.IO.FileInfo objFile = new System.IO.FileInfo(File_Path);

                    System.Net.FtpWebRequest objFTPRequest;
                    // Create FtpWebRequest object 
                    objFTPRequest = (System.Net.FtpWebRequest)FtpWebRequest.Create(new System.Uri(FTP_URL + FileName));

                    // Set Credintials

                    if ((FtpUser != "") || (FtpPw != ""))
                    {
                        // Credentials are attached only when a user or a password is given. With
                        // both empty, the request keeps its default credentials.
                        objFTPRequest.Credentials = new
                            NetworkCredential(FtpUser, FtpPw);

                    }

                    // By default KeepAlive is true, 
                    // where the control connection is 
                    // not closed after a command is executed. 
                    objFTPRequest.KeepAlive = false;
                    // Set the FTP command to be executed . 
                    // in this case its STOR which is to STORe the file on the FTP 
                    objFTPRequest.Method = "STOR";
                    // Binary mode sends the file bytes unchanged, with no line-ending conversion.
                    objFTPRequest.UseBinary = true;

                    // Set content length 
                    objFTPRequest.ContentLength = objFile.Length;

                    // Set buffer of 1KB 
                    int intBufferLength = 1024;
                    // The file is copied through this 1 KB buffer. Each Read returns at most 1024
                    // bytes and returns 0 at end of file, which ends the loop.
                    byte[] arrbuffer = new byte[intBufferLength];
                    int intBytesRead = 0;

                    // Get the file to be upload 
                    // in the file stream 
                    System.IO.FileStream objStream = objFile.OpenRead();

                    //当前文件长度 
                    decimal a = Math.Round(Convert.ToDecimal(objStream.Length / 1024), 2);
                    string.Concat(a.ToString(), "KB");

                    //文件传输长度 
                    long transferLength = 0;


                    // Failures while streaming, including failure to open the request stream, are
                    // caught here. In that case the dialog is dismissed, the local file is closed
                    // and false is returned.
                    try
                    {
                        // Opening the request stream starts the STOR command, and the bytes
                        // written to it become the remote file's contents.
                        System.IO.Stream objRequestStream = objFTPRequest.GetRequestStream();


                        // This read primes the loop, which writes what was read and then reads
                        // again. A zero-length file therefore writes nothing and still reaches the
                        // success path.
                        intBytesRead = objStream.Read(arrbuffer, 0, intBufferLength);
                        while (intBytesRead > 0)
                        {
                            objRequestStream.Write(arrbuffer, 0, intBytesRead);
                            //传输+ 
                            transferLength = transferLength + intBytesRead;

                            //'调整进度条+ 
                            int I = Convert.ToInt32(Math.Round(Convert.ToDecimal(transferLength / 1024), 2));
                            // Progress counts whole kilobytes sent, because transferLength / 1024
                            // is integer division before the decimal conversion, so the two-place
                            // rounding changes nothing. For a 2500-byte file the reads return
                            // 1024, 1024 and 452 bytes, transferLength becomes 1024, 2048 and
                            // 2500, and Progress is set to 1, 2 and 2.
                            P_Dialog.Progress = I;

                            intBytesRead = objStream.Read(arrbuffer, 0, intBufferLength);
                        }

                        // Closing the request stream ends the upload. After that the local stream
                        // is released and the dialog dismissed, just as in the catch below.
                        objRequestStream.Close();
                        objStream.Close();
                        objStream.Dispose();
                        P_Dialog.Dismiss();

                    }

                    catch
                    {
                        P_Dialog.Dismiss();
                        objStream.Close();
                        objStream.Dispose();
                        return false;
                    }



                    objFTPRequest = null;
                    // True is returned once every byte has been written and the request stream has
                    // closed without an exception.
                    return true;



                }

                catch
                {
                    // Failures outside the streaming block, such as a malformed URI or an
                    // unreadable file, return false and leave the dialog as it is.
                    return false;
                }
            }


            /// <summary>
            /// 選取外部Uri地圖
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool isExternalStorageDocument(Android.Net.Uri uri)
            {
                // Matches document Uris from the external storage provider, whose "type:path" ids
                // UriGetPath turns straight into a path. A Uri with no authority gives false.
                return "com.android.externalstorage.documents".Equals(uri.Authority);
            }
            /// <summary>
            /// 選取附加Uri地圖
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool isDownloadsDocument(Android.Net.Uri uri)
            {
                // Matches the downloads provider, whose document ids UriGetPath treats as numeric
                // row ids.
                return "com.android.providers.downloads.documents".Equals(uri.Authority);
            }
            /// <summary>
            /// 取回媒體Uri地圖
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool isMediaDocument(Android.Net.Uri uri)
            {
                // Matches the media provider, whose document ids UriGetPath splits into a media
                // type and a row id.
                return "com.android.providers.media.documents".Equals(uri.Authority);
            }

            /// <summary>
            /// 選取圖片
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool isGooglePhotosUri(Android.Net.Uri uri)
            {
                // Matches the Photos content authority. For such Uris UriGetPath returns the last
                // path segment instead of querying a column.
                return "com.google.android.apps.photos.content".Equals(uri.Authority);
            }

            /// <summary>
            /// Queries the resolver for the "_data" column of uri, filtered by selection and
            /// selectionArgs. It returns the first row's value, or null when the cursor is null or
            /// empty. The finally block closes the cursor on every path, including the early return
            /// and any exception, and the exception still propagates to the caller.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string getDataColumn(Android.Content.Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
            {
                Android.Database.ICursor cursor = null;
                string column = "_data";
                string[] projection = { column };
                try
                {
                    // The projection asks only for "_data", and a null sort order leaves row order
                    // to the provider, so only the first row is read.
                    cursor = context.ContentResolver.Query(uri, projection,
                                                    selection, selectionArgs, null);
                    if (cursor != null && cursor.MoveToFirst())
                    {
                        // GetColumnIndexOrThrow throws when the provider has no "_data" column.
                        // The cursor is still closed by the finally block.
                        int column_index = cursor.GetColumnIndexOrThrow(column);
                        return cursor.GetString(column_index);
                    }
                }
                finally
                {
                    if (cursor != null)
                        cursor.Close();
                }
                return null;
            }

            /// <summary>
            /// Resolves a Uri to a path by its kind: document Uris from the storage, downloads or
            /// media providers, other content Uris, and file Uris. Any other scheme, or a document
            /// Uri from some other provider, falls through to null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string UriGetPath(Android.Content.Context context, Android.Net.Uri uri)
            {
                // Document Uris exist only from KitKat (API 19) on. On older devices every Uri
                // goes to the content or file branches.
                bool isKitKat = Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat;
                if (isKitKat && DocumentsContract.IsDocumentUri(context, uri))
                {
                    // ExternalStorageProvider
                    if (isExternalStorageDocument(uri))
                    {
                        // Ids look like "type:relative path". For "primary:Download/a.pdf" the
                        // result is the external storage directory plus "/Download/a.pdf". Another
                        // type, such as "ABCD-1234", gives "/storage/ABCD-1234/Download/a.pdf". An
                        // id with no colon makes split[1] throw.
                        string[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                        string type = split[0];

                        // Both sides are upper-cased, so "primary" matches whatever its case.
                        if ("PRIMARY".ToUpper().Equals(type.ToUpper()))
                        {
                            return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                        }
                        else
                        {
                            return "/storage/" + type + "/" + split[1];
                        }
                    }
                    // DownloadsProvider
                    else if (isDownloadsDocument(uri))
                    {

                        // The document id is read as a number and appended to the public downloads
                        // content Uri. An id that is not a whole number makes Convert.ToInt64
                        // throw out of this method.
                        long id = System.Convert.ToInt64(DocumentsContract.GetDocumentId(uri));
                        Android.Net.Uri contentUri = ContentUris.WithAppendedId(
                                Android.Net.Uri.Parse("content://downloads/public_downloads"), id);
                        return getDataColumn(context, contentUri, null, null);
                    }
                    // MediaProvider
                    else if (isMediaDocument(uri))
                    {
                        // Media ids look like "image:42". The type picks the image, video or audio
                        // table, and the number becomes the argument of the "_id=?" selection.
                        string[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                        string type = split[0];

                        // If the media type is not image, video or audio, contentUri stays null
                        // and null is returned without a query.
                        Android.Net.Uri contentUri = null;
                        if ("image".ToUpper().Equals(type.ToUpper()))
                        {
                            contentUri = MediaStore.Images.Media.ExternalContentUri;
                        }
                        else if ("video".ToUpper().Equals(type.ToUpper()))
                        {
                            contentUri = MediaStore.Video.Media.ExternalContentUri;
                        }
                        else if ("audio".ToUpper().Equals(type.ToUpper()))
                        {
                            contentUri = MediaStore.Audio.Media.ExternalContentUri;
                        }

                        string selection = "_id=?";
                        string[] selectionArgs = new string[] {
                    split[1]
                };

                        if (contentUri == null)
                            return null;
                        return getDataColumn(context, contentUri, selection, selectionArgs);
                    }
                }
                // MediaStore (and general)
                else if ("content".ToUpper().Equals(uri.Scheme.ToUpper()))
                {
                    // Return the remote address
                    if (isGooglePhotosUri(uri))
                    {
                        // Photos Uris are answered with their last path segment, without any
                        // query.
                        return uri.LastPathSegment;
                    }

                    // Other content Uris are queried directly for the "_data" column, with no
                    // filter.
                    return getDataColumn(context, uri, null, null);
                }
                // File
                else if ("file".ToUpper().Equals(uri.Scheme.ToUpper()))
                {
                    // A file Uri already carries the path.
                    return uri.Path;
                }

                return null;
            }

            /// <summary>
            /// Serializes the whole DataSet, all tables included, with BinaryFormatter after
            /// switching it to binary remoting format. RemotingFormat is set on the caller's
            /// DataSet and stays set after the call.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] DataSetToByte(DataSet ds)
            {
                ds.RemotingFormat = System.Data.SerializationFormat.Binary;
                System.IO.MemoryStream istream = new System.IO.MemoryStream();
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(istream, ds);
                byte[] b = istream.ToArray();
                istream.Close();
                istream.Dispose();
                return b;
            }
            /// <summary>
            /// Socket直接透過打印機打印
            /// 用於小票量比較少的單據
            /// 適用為區域網打印機
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool Socket_Print(Context context, string BillName, System.Data.DataTable M_Table, System.Data.DataTable D_Table, string PrintNum)
            {
                // The method returns true as soon as the task has started, so the outcome of the
                // print shows only through toasts and messages. Only failures while creating or
                // starting the task reach the catch below.
                try
                {
                    // Both the background handler and the post-execute handler are attached before
                    // Execute is called.
                    Generic_Int_Task _Task = new Generic_Int_Task(context, true, true, "");
                    _Task.Event_RunInBackground += (s, e) =>
                    {
                        // This runs in the task's background event, so the socket lookup,
                        // connection check and write happen off the UI thread. Toasts are posted
                        // to the main looper because they must be shown on the UI thread.
                        Socket_Print_Class _socket = SocketHelper.GetSocketInstance(context);

                        if (_socket == null)
                        {
                            //產生提示窗口
                            new Handler(Looper.MainLooper).Post(() =>
                                Toast.MakeText(context, context.GetString(Resource.String.Printer_NotInstall), ToastLength.Short).Show());
                            // Returning here ends the background work without printing.
                            return;
                        }
                        //獲取連線狀態
                        bool Socket_IsConnected = SocketHelper.Get_Socket_IsConnected(ref _socket
                            , Global_Variables.Obj_RFID_DefPrinter.PrinterIP
                            , Global_Variables.Obj_RFID_DefPrinter.PrinterPort);

                        // The check targets the default printer's IP and port held in
                        // Obj_RFID_DefPrinter. _socket is passed by ref, so the write below uses
                        // whichever instance Get_Socket_IsConnected leaves in it.
                        if (!Socket_IsConnected)
                        {
                            //產生提示窗口
                            new Handler(Looper.MainLooper).Post(() =>
                                Toast.MakeText(context, context.GetString(Resource.String.NetWork_PrintFail), ToastLength.Short).Show());

                            return;
                        }

                        //判斷打印類型
                        //用於單據打印
                        if (Global_Variables.CommonVariable.Print_display == (int)Global_Variables.PrinterType.CsCs)
                        {
                            // In the CsCs print mode, Lib_System.GetBillData renders the bill as
                            // text. An empty result throws, which ends the background work with
                            // nothing written.
                            string BillData = Lib_System.GetBillData(context, BillName, M_Table, D_Table, true);
                            if (string.IsNullOrEmpty(BillData))
                                throw new Exception("未設置打印數據");

                            // ASCII encoding replaces every character outside 0–127 with "?", so
                            // only plain ASCII bill text reaches the printer unchanged.
                            byte[] printBuffer = System.Text.Encoding.ASCII.GetBytes(BillData);
                            Java.Lang.Thread.Sleep(2000);
                            //應該可以不用延時打印
                            _socket.Write(printBuffer);
                        }
                        else
                        {
                            // The other print modes get ready-made label bytes from BillHelper,
                            // with PrintNum passed through, and write them as they are.
                            byte[] B_bytes = BillHelper.GetPrintLabelData(context, BillName, M_Table, D_Table, PrintNum, "");
                            _socket.Write(B_bytes);
                        }
                    };
                    // Shows the print-success message with BillName filled into its format string.
                    _Task.Event_PostExecute_Event += (s, e) =>
                    {
                        //確認打印 最好設置於打印機監控中

                        MessgeError(context, null, context.GetString(Resource.String.Title_Warning)
                                                   , string.Format(context.GetString(Resource.String.Error_PrintLabelSuccess), BillName), false);
                    };

                    _Task.Execute();
                    return true;

                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// A missing or disabled adapter throws before anything is scheduled. If BluetoothChat
            /// does not exist yet, it is created from the application context. Otherwise a
            /// disconnected chat service is asked to reconnect, and a missing chat service throws.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool Bluetooth_GRF_Print(Context context, string BillName
                , string Parameter_Data, string Detailed_Data
                , string Print_BillName, int Print_Count, string GRF_FileName
                    , int DPI, string PrintInstructionType
                , bool IsDebug, bool IsRotate, bool IsMM
                , bool IsPriceTag = true, bool _IsDrawingLine = true
                    , bool _PrinterSize = false)
            {
                try
                {
                    // BluetoothAdapter.DefaultAdapter is null on devices without Bluetooth. Both
                    // that case and a disabled adapter become exceptions, which the catch below
                    // reports.
                    BluetoothAdapter Blue_DefAdapter = BluetoothAdapter.DefaultAdapter;
                    if (Blue_DefAdapter == null)
                        throw new Exception(context.GetString(Resource.String.BlueToothNotExitTitle));
                    //手機端BlueTooth未啓動
                    if (!Blue_DefAdapter.IsEnabled)
                        throw new Exception(context.GetString(Resource.String.BlueToothNotExitEvent));
                    else
                    {
                        // The chat is built on the application context, which lives as long as the
                        // process rather than the calling activity.
                        if (CommonVariable.Bluetooth_Print == null)
                        {
                            CommonVariable.Bluetooth_Print = new BluetoothChat(context.ApplicationContext);
                        }
                        else
                        {
                            if (CommonVariable.BlueTooth_chatService != null)
                            {
                                if (!CommonVariable.BlueTooth_chatService.IsConnectState)
                                {
                                    // If the service still reports not connected when the worker
                                    // task runs, that task calls Connect again.
                                    CommonVariable.BlueTooth_chatService.Connect(CommonVariable.BlueTooth_chatService.CurrDevice);


                                }
                            }
                            else
                                throw new Exception(context.GetString(Resource.String.BlueToothConnServerNoInit));
                        }

                    }//設備未初始化

                    // The connection check runs on a worker thread. When not connected, the
                    // reconnect, the pause and the wait stay on it; otherwise the wait is handed
                    // to the UI thread, where its sleeps hold the UI thread while they run.
                    Task.Factory.StartNew(new Action(delegate ()
                    {
                        //這是一個異步等待的，如果成功，數據成功傳送到設備  設置指定QU
                        if (!CommonVariable.Bluetooth_Print.Equals("") && !CommonVariable.BlueTooth_chatService.IsConnectState)
                        {
                            {


                                //啟動通訊模式
                                CommonVariable.BlueTooth_chatService.Connect(CommonVariable.BlueTooth_chatService.CurrDevice);

                                // The 1 s pause gives Connect time to work before
                                // Bluetooth_GRF_WaitPrint starts its own polling of up to 30 more
                                // seconds.
                                Java.Lang.Thread.Sleep(1000);
                                Bluetooth_GRF_WaitPrint(context, BillName, Parameter_Data, Detailed_Data, Print_BillName, Print_Count
                                    , GRF_FileName, DPI, PrintInstructionType, IsDebug, IsRotate, IsMM, IsPriceTag, _IsDrawingLine
                                , _PrinterSize);
                            }
                        }
                        else
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                // When the service is already connected, the poll stops at its
                                // first check, after one 1 s sleep. It then posts ReadyPrintCPCL
                                // to the UI thread once more.
                                Bluetooth_GRF_WaitPrint(context, BillName, Parameter_Data, Detailed_Data, Print_BillName, Print_Count
                                , GRF_FileName, DPI, PrintInstructionType, IsDebug, IsRotate, IsMM, IsPriceTag, _IsDrawingLine
                               , _PrinterSize);
                            });
                    }));
                    // False is returned here as well as in the catch, so the return value cannot
                    // tell callers whether the print was scheduled.
                    return false;
                }
                catch (Exception E)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        // The error is shown twice: once through Lib_System.MessgeError on the UI
                        // thread with BillName in angle brackets, and once through MessgeError on
                        // the calling thread with BillName as a separate argument. If context is
                        // not an Activity, the cast throws out of this catch block.
                        Lib_System.MessgeError(context, null, context.GetString(Resource.String.BlueToothPrtErrorTitle), context.GetString(Resource.String.BlueToothPrtErrorEvent)
                                 + "<" + BillName + ">", false);
                    });
                    MessgeError(context, null, context.GetString(Resource.String.BlueToothPrtErrorTitle), context.GetString(Resource.String.BlueToothPrtErrorEvent)
                             , BillName, false);
                    return false;
                }
            }
            /// <summary>
            /// This overload follows the same flow as the string overload, except that the row and
            /// table are first converted to JSON, and that JSON is what the print receives. A null
            /// row, or a null or empty table, becomes an empty string instead of an error.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool Bluetooth_GRF_Print(Context context, string BillName, DataRow Parameter_Data
                , DataTable Detailed_Data
                , string Print_BillName, int Print_Count, string GRF_FileName
                    , int DPI, string PrintInstructionType
                , bool IsDebug, bool IsRotate, bool IsMM
                , bool IsPriceTag = true, bool _IsDrawingLine = true
                    , bool _PrinterSize = false)
            {
                try
                {
                    BluetoothAdapter Blue_DefAdapter = BluetoothAdapter.DefaultAdapter;
                    if (Blue_DefAdapter == null)
                        throw new Exception(context.GetString(Resource.String.BlueToothNotExitTitle));
                    //手機端BlueTooth未啓動
                    if (!Blue_DefAdapter.IsEnabled)
                        throw new Exception(context.GetString(Resource.String.BlueToothNotExitEvent));
                    else
                    {
                        if (CommonVariable.Bluetooth_Print == null)
                        {
                            CommonVariable.Bluetooth_Print = new BluetoothChat(context.ApplicationContext);
                        }
                        else
                        {
                            if (CommonVariable.BlueTooth_chatService != null)
                            {
                                if (!CommonVariable.BlueTooth_chatService.IsConnectState)
                                {
                                    CommonVariable.BlueTooth_chatService.Connect(CommonVariable.BlueTooth_chatService.CurrDevice);
                                }
                            }
                            else
                                throw new Exception(context.GetString(Resource.String.BlueToothConnServerNoInit));
                        }
                    }//設備未初始化

                    // The conversion runs on the calling thread before the task starts. Changes
                    // made to the row or table afterwards therefore do not affect what is printed.
                    string P_Json = DataTableToJson(Parameter_Data);
                    string D_Json = DataTableToJson(Detailed_Data);

                    // As in the string overload, when not connected the reconnect, the 1 s pause
                    // and the wait stay on the worker thread; otherwise the wait is handed to the
                    // UI thread.
                    Task.Factory.StartNew(new Action(delegate ()
                    {
                        //這是一個異步等待的，如果成功，數據成功傳送到設備  設置指定QU
                        if (!CommonVariable.Bluetooth_Print.Equals("") && !CommonVariable.BlueTooth_chatService.IsConnectState)
                        {
                            {
                                //啟動通訊模式
                                CommonVariable.BlueTooth_chatService.Connect(CommonVariable.BlueTooth_chatService.CurrDevice);
                                Java.Lang.Thread.Sleep(1000);
                                Bluetooth_GRF_WaitPrint(context, BillName, P_Json, D_Json, Print_BillName, Print_Count
                                    , GRF_FileName, DPI, PrintInstructionType, IsDebug, IsRotate, IsMM, IsPriceTag, _IsDrawingLine
                                , _PrinterSize);

                            }
                        }
                        else
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Bluetooth_GRF_WaitPrint(context, BillName, P_Json, D_Json, Print_BillName, Print_Count
                               , GRF_FileName, DPI, PrintInstructionType, IsDebug, IsRotate, IsMM, IsPriceTag, _IsDrawingLine
                              , _PrinterSize);
                            });
                    }));
                    return false;
                }
                catch (Exception E)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        Lib_System.MessgeError(context, null, context.GetString(Resource.String.BlueToothPrtErrorTitle), context.GetString(Resource.String.BlueToothPrtErrorEvent)
                                 + "<" + BillName + ">", false);
                    });
                    MessgeError(context, null, context.GetString(Resource.String.BlueToothPrtErrorTitle), context.GetString(Resource.String.BlueToothPrtErrorEvent)
                             , BillName, false);
                    return false;
                }
            }

            /// <summary>
            /// Polls once a second, up to 30 times, until the chat service reports connected. It
            /// then posts ReadyPrintCPCL to the UI thread whether or not the connection came up, so
            /// the calling thread is held for up to about 30 s.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void Bluetooth_GRF_WaitPrint(Context context, string BillName, string Parameter_Data, string Detailed_Data, string Print_BillName, int Print_Count, string GRF_FileName, int DPI, string PrintInstructionType, bool IsDebug, bool IsRotate, bool IsMM, bool IsPriceTag = true, bool _IsDrawingLine = true, bool _PrinterSize = false)
            {
                // Exceptions from the wait or from posting are discarded here. An exception thrown
                // later inside the UI-thread action is not caught by this block.
                try
                {
                    //這是一個異步等待的，如果成功，數據成功傳送到設備  設置指定QU
                    int chk = 0;
                    // Each pass sleeps first and checks afterwards. Even an already connected
                    // service therefore costs 1 s, and one that never connects costs all 30
                    // passes.
                    while (chk < 30)
                    {
                        chk += 1;
                        Java.Lang.Thread.Sleep(1000);
                        if (CommonVariable.BlueTooth_chatService != null)
                        {
                            if (CommonVariable.BlueTooth_chatService.IsConnectState)
                                break;
                        }

                    }
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        // The result of Check_BlueTooth_IsConnect is not used, because
                        // ReadyPrintCPCL below runs either way.
                        if (PrintHelper.Check_BlueTooth_IsConnect(context, true, false, BillName))
                        {
                        }
                        //丟到單例服務中執行
                        //直接使用打印機已保存參數


                        //提交打印數據
                        //啓動線程，到時刪除當前打印設定
                        //判斷打印機型
                        CommonVariable.Bluetooth_Print.ReadyPrintCPCL(BillName, Parameter_Data
                            , Detailed_Data, Print_BillName, Print_Count
                            , GRF_FileName, DPI, PrintInstructionType, IsDebug
                            , IsRotate, IsMM, IsPriceTag, _IsDrawingLine, _PrinterSize);
                    });
                }
                catch
                {

                }

            }

            /// <summary>
            /// 將DataTable表轉換成JSON.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string DataTableToJson(DataTable M_Table)
            {
                // A null table or a table with no rows gives an empty string, not "[]". Rows in a
                // table with no columns become empty objects, so two such rows give [{},{}].
                if (M_Table == null)
                    return ""; if (M_Table.Rows.Count == 0)
                    return "";
                string Json = "";

                string _Json = "";
                for (int i = 0; i < M_Table.Rows.Count; i++)
                {
                    string _Row = "";
                    for (int j = 0; j < M_Table.Columns.Count; j++)
                    {
                        string _value = "";
                        try
                        {
                            // Every value, whatever its column type, is written as a JSON string
                            // from ToString(). Null and DBNull become empty strings, and an
                            // exception while reading a cell also leaves its value empty.
                            if (M_Table.Rows[i][j] != null && M_Table.Rows[i][j] != DBNull.Value)
                            {
                                _value = M_Table.Rows[i][j].ToString();
                            }
                        }
                        catch { }
                        // Quotes and backslashes in names and values are escaped. For example,
                        // columns A and B with values 1 and x give [{"A":"1","B":"x"}].
                        if (_Row == "")
                            _Row += "\"" + JsonEscape(M_Table.Columns[j].ColumnName) + "\":\"" + JsonEscape(_value) + "\"";
                        else
                            _Row += ",\"" + JsonEscape(M_Table.Columns[j].ColumnName) + "\":\"" + JsonEscape(_value) + "\"";
                    }

                    // Objects are joined with commas in row order.
                    if (_Json == "")
                        _Json = "{" + _Row + "}";
                    else
                        _Json += ",{" + _Row + "}";
                }
                Json = "[" + _Json + "]";

                return Json;
            }

            /// <summary>
            /// Backslashes are doubled before quotes are escaped, because in the other order the
            /// backslash added before each quote would be doubled too. Text a"b gives a\"b here,
            /// but escaping quotes first would give a\\"b, which ends the JSON string early.
            /// </summary>
            private static string JsonEscape(string _Text)
            {
                return _Text.Replace("\\", "\\\\").Replace("\"", "\\\"");
            }

            /// <summary>
            /// 將DataRow表轉換成JSON.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string DataTableToJson(DataRow _DataRow)
            {
                // Builds a one-element JSON array from a single row, using its table's columns.
                // For columns A and B with values 1 and null the result is [{"A":"1","B":""}], and
                // a table with no columns gives an empty string.
                if (_DataRow == null)
                    return "";

                string Json = "";

                string _DataRow_Json = "";
                for (int j = 0; j < _DataRow.Table.Columns.Count; j++)
                {
                    string _value = "";
                    try
                    {
                        // Null and DBNull become "", just as in the table overload, but values
                        // are not escaped here.
                        if (_DataRow[j] != null && _DataRow[j] != DBNull.Value)
                        {
                            _value = _DataRow[j].ToString();
                        }
                    }
                    catch { }
                    if (_DataRow_Json == "")
                        _DataRow_Json += "\"" + _DataRow.Table.Columns[j].ColumnName + "\":\"" + _value + "\"";
                    else
                        _DataRow_Json += ",\"" + _DataRow.Table.Columns[j].ColumnName + "\":\"" + _value + "\"";
                }

                if (_DataRow_Json != "")
                {
                    Json = "[{" + _DataRow_Json + "}]";
                }
                else
                    return "";
                return Json;
            }


            /// <summary>
            /// 单据打印
            /// 表格打印
            /// </summary>
            /// <param name="BillName">当前单据</param>
            /// <param name="XML_BillID">打印单据</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool Bluetooth_Bill_Print(Context context, string BillName
                , string XML_BillID, System.Data.DataTable M_Table, System.Data.DataTable D_Table, string GoodsID_Column, string OtherType = "")
            {
                // Prints a bill over Bluetooth for BillName and XML_BillID from the master and
                // detail tables. It returns false on every path, and the print itself happens
                // later on a worker thread or the UI thread.
                try
                {
                    // _NewChat records that this call created the chat. In that case
                    // Bluetooth_Conn does the waiting and printing, and the task at the end is
                    // skipped.
                    bool _NewChat = false;
                    BluetoothAdapter Blue_DefAdapter = BluetoothAdapter.DefaultAdapter;
                    if (Blue_DefAdapter == null)
                        throw new Exception(context.GetString(Resource.String.BlueToothNotExitTitle));
                    //手機端BlueTooth未啓動
                    if (!Blue_DefAdapter.IsEnabled)
                        throw new Exception(context.GetString(Resource.String.BlueToothNotExitEvent));
                    else
                    {
                        // When no BluetoothChat exists yet, it is created on the UI thread and
                        // Bluetooth_Conn is started from there on a worker thread to wait and
                        // then print. The background task below is then skipped.
                        if (CommonVariable.Bluetooth_Print == null)
                        {
                            _NewChat = true;
                            //否則將在設備裡面沒有初始化的紀錄，無法回調

                            ((Activity)context).RunOnUiThread(() =>
                            {
                                //啟動連接
                                CommonVariable.Bluetooth_Print = new BluetoothChat(context.ApplicationContext);
                                //启动提示框进行数据查询  30S内轮询数据  然后进行调用
                                Task.Factory.StartNew(() => Bluetooth_Conn(context, BillName, XML_BillID, M_Table, D_Table, GoodsID_Column, OtherType));
                                //訊息提示
                                Toast.MakeText(context, context.GetString(Resource.String.BlueToothNotExitNewEvent), ToastLength.Long).Show();


                            });
                        }
                        else if (CommonVariable.BlueTooth_chatService != null)
                        {
                            if (!CommonVariable.BlueTooth_chatService.IsConnectState)
                            {
                                CommonVariable.BlueTooth_chatService.Connect(CommonVariable.BlueTooth_chatService.CurrDevice);

                            }
                        }
                        else
                            throw new Exception(context.GetString(Resource.String.BlueToothConnServerNoInit));
                    }//設備未初始化

                    //將Table設置為可用列
                    //取得多快表格的選擇列
                    if (Global_Variables.ISystemClass != null)
                    {
                        // When ISystemClass is set, M_Table and D_Table are passed by ref to
                        // Set_Select_D_Table, so whatever it leaves in them is what gets printed.
                        // The two control lists are local and are not read after the call.
                        List<Struct_Class.CtrlMessage> _FocueCtrlList = new List<CtrlMessage>();
                        List<Struct_Class.CtrlMessage> _ChangeCtrlList = new List<CtrlMessage>();
                        //針對打印選中列訊息，只顯示在M_Table
                        Global_Variables.ISystemClass.Set_Select_D_Table(context, CommonVariable.System_IsPDA, BillName
                           , ref M_Table, ref D_Table
                           , ref _FocueCtrlList, ref _ChangeCtrlList, false, "");


                    }
                    // When not connected, the reconnect and a wait of up to about 31 s run on the
                    // worker thread, and only the print is handed to the UI thread. When already
                    // connected, the print is started from the worker thread instead.
                    if (!_NewChat)
                    Task.Factory.StartNew(new Action(delegate ()
                    {
                        //這是一個異步等待的，如果成功，數據成功傳送到設備  設置指定QU
                        if (!CommonVariable.Bluetooth_Print.Equals("") && !CommonVariable.BlueTooth_chatService.IsConnectState)
                        {
                            {
                                //啟動通訊模式
                                CommonVariable.BlueTooth_chatService.Connect(CommonVariable.BlueTooth_chatService.CurrDevice);
                                Java.Lang.Thread.Sleep(1000);
                                int chk = 0;
                                // Polls up to 30 times at 1 s, stopping early once the chat
                                // service reports connected.
                                while (chk < 30)
                                {
                                    chk += 1;
                                    Java.Lang.Thread.Sleep(1000);
                                    if (CommonVariable.BlueTooth_chatService != null)
                                    {
                                        if (CommonVariable.BlueTooth_chatService.IsConnectState)
                                            break;
                                    }

                                }
                                ((Activity)context).RunOnUiThread(() =>
                                {
                                    // On this path the print goes ahead only when
                                    // Check_BlueTooth_IsConnect returns true.
                                    if (PrintHelper.Check_BlueTooth_IsConnect(context, true, false, BillName))
                                    {
                                        // An empty OtherType selects ReadyPrint, and any other
                                        // value selects ReadyPrint2 with the same arguments.
                                        if (OtherType == "")
                                            CommonVariable.Bluetooth_Print.ReadyPrint(BillName, XML_BillID, GoodsID_Column, M_Table, D_Table);
                                        else//新模式 I060 專用
                                            CommonVariable.Bluetooth_Print.ReadyPrint2(BillName, XML_BillID, GoodsID_Column, M_Table, D_Table);

                                    }

                                });

                            }
                        }
                        else
                            if (PrintHelper.Check_BlueTooth_IsConnect(context, true, false, BillName))
                        {
                            if (OtherType == "")
                                CommonVariable.Bluetooth_Print.ReadyPrint(BillName, XML_BillID, GoodsID_Column, M_Table, D_Table);
                            else//新模式 I060 專用
                                CommonVariable.Bluetooth_Print.ReadyPrint2(BillName, XML_BillID, GoodsID_Column, M_Table, D_Table);


                        }


                    }));
                    return false;
                }
                catch (Exception E)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        Lib_System.MessgeError(context, null, context.GetString(Resource.String.BlueToothPrtErrorTitle), context.GetString(Resource.String.BlueToothPrtErrorEvent)
                                 + "<" + BillName + ">", false);
                    });
                    MessgeError(context, null, context.GetString(Resource.String.BlueToothPrtErrorTitle), context.GetString(Resource.String.BlueToothPrtErrorEvent)
                             , BillName, false);
                    return false;
                }

            }
      

            /// <summary>
            /// 啟動延時連接狀態，最多30秒
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void Bluetooth_Conn(Context _Activity, string BillName
               , string XML_BillID, System.Data.DataTable M_Table, System.Data.DataTable D_Table, string GoodsID_Column, string OtherType = "")
            {
                // Waits on the calling worker thread for up to 30 s, checking once a second
                // whether the chat service is connected. A null service is simply checked again on
                // the next pass. It then prints on the UI thread only if Check_BlueTooth_IsConnect
                // succeeds, and any exception is discarded.
                try
                {
                    //這是一個異步等待的，如果成功，數據成功傳送到設備  設置指定QU
                    int chk = 0;
                    while (chk < 30)
                    {
                        chk += 1;
                        Java.Lang.Thread.Sleep(1000);
                        if (CommonVariable.BlueTooth_chatService != null)
                        {
                            if (CommonVariable.BlueTooth_chatService.IsConnectState)
                                break;
                        }
                    }
                    ((Activity)_Activity).RunOnUiThread(() =>
                    {
                        if (PrintHelper.Check_BlueTooth_IsConnect(_Activity, true, false, BillName))
                        {

                            //提交打印數據
                            //判斷打印機型
                            if (OtherType == "")
                                CommonVariable.Bluetooth_Print.ReadyPrint(BillName, XML_BillID, GoodsID_Column, M_Table, D_Table);
                            else//新模式 I060 專用
                                CommonVariable.Bluetooth_Print.ReadyPrint2(BillName, XML_BillID, GoodsID_Column, M_Table, D_Table);
                            // This return leaves only the UI-thread action.
                            return;
                        }

                    });
                }
                catch { }

            }


            /// <summary>
            /// 條價藍牙連線
            /// 產品條碼 包含(商品名稱/商品編碼/=的)(各項參數/選定列)
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool Bluetooth_PriceTag_Print(Context context, DataRow Goods_DataRow, string BarCode_Value, string GoodsCode_Value
            , DataTable GoodsMessageTable, DataTable PriceTable, DataTable StockTable
            , string Goods_LabColumn, string Goods_ValueColumn
            , string Price_LabColumn, string Price_ValueColumn
            , string Stock_LabColumn, string Stock_ValueColumn, int _int = 1)
            {
                // Uses the same adapter and chat preparation as the other Bluetooth entry points.
                // It then prints one price tag through PrintHelper.PrintPriceTag from the goods
                // row, barcode, goods code, the goods, price and stock tables, and their label and
                // value column names.
                try
                {
                    BluetoothAdapter Blue_DefAdapter = BluetoothAdapter.DefaultAdapter;
                    if (Blue_DefAdapter == null)
                        throw new Exception(context.GetString(Resource.String.BlueToothNotExitTitle));
                    //手機端BlueTooth未啓動
                    if (!Blue_DefAdapter.IsEnabled)
                        throw new Exception(context.GetString(Resource.String.BlueToothNotExitEvent));
                    else
                    {
                        if (CommonVariable.Bluetooth_Print == null)
                        {
                            CommonVariable.Bluetooth_Print = new BluetoothChat(context.ApplicationContext);
                        }
                        else if (CommonVariable.BlueTooth_chatService != null)
                        {
                            if (!CommonVariable.BlueTooth_chatService.IsConnectState)
                            {
                                CommonVariable.BlueTooth_chatService.Connect(CommonVariable.BlueTooth_chatService.CurrDevice);

                            }
                        }
                        else
                            throw new Exception(context.GetString(Resource.String.BlueToothConnServerNoInit));
                    }//設備未初始化


                    // When the service is not connected, the reconnect, the 1 s pause and
                    // Bluetooth_Price_Tag's wait of up to 30 s are all posted to the UI thread, so
                    // their sleeps hold it. When the service is connected, PrintPriceTag runs
                    // directly on the worker thread.
                    Task.Factory.StartNew(new Action(delegate ()
                    {
                        //這是一個異步等待的，如果成功，數據成功傳送到設備  設置指定QU
                        if (!CommonVariable.Bluetooth_Print.Equals("") && !CommonVariable.BlueTooth_chatService.IsConnectState)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                //啟動通訊模式
                                CommonVariable.BlueTooth_chatService.Connect(CommonVariable.BlueTooth_chatService.CurrDevice);
                                Java.Lang.Thread.Sleep(1000);
                                Bluetooth_Price_Tag(context, Goods_DataRow, BarCode_Value, GoodsCode_Value
                                , GoodsMessageTable, PriceTable, StockTable
                                , Goods_LabColumn, Goods_ValueColumn
                                , Price_LabColumn, Price_ValueColumn
                                , Stock_LabColumn, Stock_ValueColumn);

                            });
                        }
                        else
                            PrintHelper.PrintPriceTag(context, CommonVariable.Bluetooth_Print, Goods_DataRow, BarCode_Value, GoodsCode_Value
                        , GoodsMessageTable, PriceTable, StockTable
                        , Goods_LabColumn, Goods_ValueColumn
                        , Price_LabColumn, Price_ValueColumn
                        , Stock_LabColumn, Stock_ValueColumn);
                    }));

                    // False is returned whether or not the print was scheduled.
                    return false;
                }
                catch (Exception E)
                {
                    // Here the error is reported once, with the exception object, an error code
                    // string and a final true argument.
                    MessgeError(context, E, "", context.GetString(Resource.String.BlueToothPrtErrorEvent)
                             , context.Resources.GetString(Resource.String.ERRORCODE_001), true);


                    return false;

                }
            }
            /// <summary>
            /// Polls up to 30 times at 1 s for the chat service to connect, then posts
            /// PrintPriceTag to the UI thread with no further connection check. When it is called
            /// from the UI-thread action above, that post runs only after the current action
            /// finishes. Exceptions are discarded.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void Bluetooth_Price_Tag(Context context, DataRow Goods_DataRow, string BarCode_Value, string GoodsCode_Value
           , DataTable GoodsMessageTable, DataTable PriceTable, DataTable StockTable
           , string Goods_LabColumn, string Goods_ValueColumn
           , string Price_LabColumn, string Price_ValueColumn
           , string Stock_LabColumn, string Stock_ValueColumn, int _int = 1)
            {
                try
                {
                    //這是一個異步等待的，如果成功，數據成功傳送到設備  設置指定QU
                    int chk = 0;
                    while (chk < 30)
                    {
                        chk += 1;
                        Java.Lang.Thread.Sleep(1000);
                        if (CommonVariable.BlueTooth_chatService != null)
                        {
                            if (CommonVariable.BlueTooth_chatService.IsConnectState)
                                break;
                        }

                    }
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        PrintHelper.PrintPriceTag(context, CommonVariable.Bluetooth_Print, Goods_DataRow, BarCode_Value, GoodsCode_Value
                       , GoodsMessageTable, PriceTable, StockTable
                       , Goods_LabColumn, Goods_ValueColumn
                       , Price_LabColumn, Price_ValueColumn
                       , Stock_LabColumn, Stock_ValueColumn);

                    });
                }
                catch { }

            }


        }
    }
}
