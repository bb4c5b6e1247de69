/*
 * Static helpers in the FunctionSet part of Global_Variables that prepare bills for printing. One
 * rewrites a bill format string so matching entries get a zero third field; others draw text and
 * CODE_128 barcodes onto a white bitmap, snapshot a view, round a bitmap's corners or repeat a
 * string. Andriod_To_PC_Print inserts rows describing a bill into the XH_Andriod_Print SQL table,
 * creating the table if absent. It lets the optional ISystemClass hook rewrite its inputs before
 * the insert and request an extra row afterwards. SendFileByBluetooth hands a file to a Bluetooth
 * share activity through an ACTION_SEND intent, after moving onto the UI thread. Most methods
 * catch their own exceptions and return a fallback value or report through MessgeError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Data;
using ZXing;
using ZXing.Common;
using Java.Util;
using Java.IO;
using Android.Content;
using Android.Content.PM;
using Android.Text;
using Android.Views.InputMethods;
using Android.Print;
using Android.App;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Provider;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Newtonsoft.Json.Linq;
using Android.Content.Res;
using Android.Speech;
using Android.Graphics.Drawables;
using Android.Bluetooth;
using Java.Util.Zip;

namespace FentaRix
{
    // 全域變數
    public partial class Global_Variables
    {
      

        public partial class FunctionSet
        {
            /// <summary>
            /// Walks the format string in three nested levels: '&amp;' segments, then ',' pieces,
            /// then '|' parts. For every entry whose first '/'-field, trimmed and stripped of
            /// parentheses, contains _showName, it replaces that entry's text in _format with the
            /// same fields but the third field set to "0". Example: with _showName "A", the entry
            /// "(A)/12/35/x" becomes "(A)/12/0/x". Entries that don't match are left as they are.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static string Bill_IsNotShowPrice_Format(string _format, string _showName)
            {    
                //檔位處理
                try
                {              
                    // value_list keeps the original segment texts, so later matches still look up
                    // the text as it was before any earlier Replace on _format.
                    string[] value_list = _format.Split('&');             
                    for (int J = 0; J < value_list.Length; J++)
                    {
                        // A segment with neither "~?" nor "|" is handled as one entry. A segment
                        // that contains "~?" but no "|" still falls through to the comma split
                        // below.
                        if (!value_list[J].Contains("~?") && !value_list[J].Contains("|"))
                        {
                            // Entry fields are '/'-separated; only field 0 is used for matching
                            // and only field 2 is changed.
                            string[] aarr = (value_list[J]).Split('/');
                            //不顯示單價、金額設定 
                            try {
                                string insetstr = aarr[0].Trim().Replace("(", "");
                                insetstr = insetstr.Replace(")", "");  
                                // An entry with fewer than three fields makes aarr[2] throw
                                // IndexOutOfRangeException. The empty catch then skips that entry,
                                // leaving it unchanged.
                                if (insetstr.Contains(_showName)) {
                                    //處理顯示
                                    aarr[2] = "0";
                                    insetstr = "";
                                    // Rejoins the fields with '/'. Because an empty insetstr means
                                    // "nothing yet", empty leading fields lose their separator.
                                    // Example: "/x/5" comes back as "x/0" instead of "/x/0".
                                    for (int h = 0; h < aarr.Length; h++)
                                    {
                                        if (insetstr == "")
                                        {
                                            insetstr = aarr[h];
                                        }
                                        else
                                        {
                                            insetstr = insetstr + "/" + aarr[h];
                                        }
                                    }

                                    // string.Replace changes every occurrence of the entry text
                                    // anywhere in _format, so identical text in other segments is
                                    // rewritten too.
                                    _format = _format.Replace(value_list[J], insetstr);
                                }
                              
                            }
                            catch
                            {

                            }


                            // The segment had no ',' or '|' levels to search, so the method moves
                            // on to the next '&' segment.
                            continue;
                        }


                        // Segments that reach here are split on ','; each piece is handled like a
                        // single entry unless it contains '|'.
                        string[] value_list2 = value_list[J].Split(',');
                        for (int K = 0; K < value_list2.Length; K = K + 1)
                        {

                            if (!value_list2[K].Contains("|"))
                            {
                                string[] aarr = (value_list2[K]).Split('/');
                                //不顯示單價、金額設定 
                                try
                                {                                 
                                    string insetstr = aarr[0].Trim().Replace("(", "");
                                    insetstr = insetstr.Replace(")", "");

                                    if (insetstr.Contains(_showName)) {
                                        //處理顯示
                                        aarr[2] = "0";
                                        insetstr = "";
                                        for (int h = 0; h < aarr.Length; h++)
                                        {
                                            if (insetstr == "")
                                            {
                                                insetstr = aarr[h];
                                            }
                                            else
                                            {
                                                insetstr = insetstr + "/" + aarr[h];
                                            }
                                        }

                                        _format = _format.Replace(value_list2[K], insetstr);
                                    }
                                   
                                }
                                catch
                                {

                                }


                                // Skips the '|' split for a piece that has no '|' in it.
                                continue;
                            }


                            // Each '|' part is matched and rewritten with the same field-0 test
                            // and field-2 zeroing as the outer levels.
                            string[] value_list3 = value_list2[K].Split('|');
                            for (int L = 0; L < value_list3.Length; L = L + 1)
                            {
                                string[] aarr = (value_list3[L]).Split('/');
                                //不顯示單價設定 
                                try
                                {
                                    string insetstr = aarr[0].Trim().Replace("(", "");
                                    insetstr = insetstr.Replace(")", "");

                                    if (insetstr.Contains(_showName)) {
                                        //處理顯示
                                        aarr[2] = "0";
                                        insetstr = "";
                                        for (int h = 0; h < aarr.Length; h++)
                                        {
                                            if (insetstr == "")
                                            {
                                                insetstr = aarr[h];
                                            }
                                            else
                                            {
                                                insetstr = insetstr + "/" + aarr[h];
                                            }
                                        }

                                        _format = _format.Replace(value_list3[L], insetstr);
                                    }
                                    
                                }
                                catch
                                {

                                }
                            }



                        }


                    }
                }
                catch
                {

                }

                // A null _format makes the first Split throw; the outer catch swallows it, so null
                // is returned.
                return _format;
            }



            /// <summary>
            /// Draws each item in SetList.ValueList, in list order, onto a white ARGB_8888 canvas
            /// and returns the bitmap. Barcode items are rendered as CODE_128 images and text items
            /// as black left-aligned text. Returns null when SetList is null or when any step
            /// throws, for example an item whose _Text is null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static Android.Graphics.Bitmap GetImageBitmap(Context context, Print_BitMapSet SetList)
            {


                if (SetList == null)
                {
                    return null;

                }

                try
                {

                    // Canvas width is 576 pixels unless SetList._w is exactly 58, which gives 384.
                    // The height always comes from SetList._h, so the initial 284 is overwritten.
                    int _W = 576;
                    int _H = 284;
                    if (SetList._w == 58)
                    {
                        _W = 384;
                    }
                    _H = SetList._h;



                    Bitmap result = Bitmap.CreateBitmap(_W, _H, Bitmap.Config.Argb8888);

                    Canvas c = new Canvas(result);

                    //將Canvas的背景色定義為白色
                    c.DrawColor(Color.White);

                    // Items are drawn in order, so a later item paints over an earlier one where
                    // they overlap.
                    for (int D = 0; D < SetList.ValueList.Count; D++)
                    {

                        if (SetList.ValueList[D].IsBarCode == true)
                        {
                            // The barcode image size comes from the item's BarCodeWidth and
                            // BarCodeHeight; X and Y set only its top-left position on the canvas.
                            EncodingOptions options = new ZXing.Common.EncodingOptions
                            {
                                //設置的條碼高度，和寬度
                                Height = SetList.ValueList[D].BarCodeHeight,
                                Width = SetList.ValueList[D].BarCodeWidth
                            };

                            ZXing.BarcodeWriter barcodeWriter = new ZXing.BarcodeWriter()
                            {
                                Options = options,
                                Format = ZXing.BarcodeFormat.CODE_128
                            };

                            // The ZXing writer throws for text that CODE_128 cannot encode, which
                            // lands in the catch and discards the whole bitmap.
                            Bitmap bitmap = barcodeWriter.Write(SetList.ValueList[D]._Text); //生成一维條形碼


                            Paint paint = new Paint(PaintFlags.AntiAlias);
                            paint.Color = Android.Graphics.Color.Black;
                            paint.TextAlign = Paint.Align.Left;
                            c.DrawBitmap(bitmap, SetList.ValueList[D].X, SetList.ValueList[D].Y, paint);

                        }
                        else
                        {
                            // Text items use their own StrokeWidth and TxtSize; colour and
                            // alignment are fixed to black and left.
                            Paint paint = new Paint(PaintFlags.AntiAlias);
                            paint.StrokeWidth = SetList.ValueList[D].StrokeWidth;
                            paint.TextSize = SetList.ValueList[D].TxtSize;//字体大小
                            paint.Color = Android.Graphics.Color.Black;//采用的颜色
                            paint.TextAlign = Paint.Align.Left;
                            Rect bounds = new Rect();
                            paint.GetTextBounds(SetList.ValueList[D]._Text, 0, SetList.ValueList[D]._Text.Length, bounds);
                            // DrawText treats Y as the text baseline. The extra 30 pixels move it
                            // down so glyphs of moderate size sit below the item's Y instead of
                            // above it; an item at Y 0 has its baseline at 30.
                            c.DrawText(SetList.ValueList[D]._Text, SetList.ValueList[D].X, SetList.ValueList[D].Y + 30, paint);
                        }
                    }



                    return result;

                }
                catch
                {
                    return null;
                }


            }


            /// <summary>
            /// Snapshots a view through its drawing cache on a white background and returns the
            /// bitmap. Focus and pressed state are cleared first so the capture shows the view in
            /// its normal look. The view's cache flag and background colour are saved before the
            /// capture and put back after it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static Android.Graphics.Bitmap GetViewBitmap(Android.Views.View v)
            {
                v.ClearFocus();
                v.Pressed = false;


                // The previous WillNotCacheDrawing value is kept so it can be restored after
                // forcing caching on for the capture.
                bool willNotCache = v.WillNotCacheDrawing();
                v.SetWillNotCacheDrawing(false);

                Android.Graphics.Color color = v.DrawingCacheBackgroundColor;
                v.DrawingCacheBackgroundColor = Android.Graphics.Color.White;

                // A nonzero previous background colour means an existing cache may have been drawn
                // on that colour, so it is destroyed to force a rebuild on white.
                if (color.ToArgb() != 0)
                {
                    v.DestroyDrawingCache();
                }

                // 重要
                v.BuildDrawingCache();

                // DrawingCache is null when the view cannot be cached, for example when it has no
                // size yet. The method then returns null at once.
                Bitmap cacheBitmap = v.DrawingCache;

                if (cacheBitmap == null)
                {
                    return null;
                }

                // The result is taken from the cache bitmap before DestroyDrawingCache frees the
                // cache.
                Bitmap bitmap = Android.Graphics.Bitmap.CreateBitmap(cacheBitmap);

                // Clears the cache built for this snapshot and restores the caching flag and
                // background colour saved above.
                v.DestroyDrawingCache();
                v.SetWillNotCacheDrawing(willNotCache);
                v.DrawingCacheBackgroundColor = color;

                return bitmap;
            }



            /// <summary>
            /// Returns a copy of the bitmap with rounded corners. It paints an anti-aliased round
            /// rectangle as an opaque mask on a transparent canvas, then draws the source through
            /// it with SrcIn, so only pixels inside the mask survive. On any exception the input
            /// bitmap itself is returned unchanged.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static Bitmap toRoundCorner(Bitmap bitmap, float ratio)
            {
                try
                {
                    Bitmap output = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
                    Canvas canvas = new Canvas(output);
                    Paint paint = new Paint();
                    Rect rect = new Rect(0, 0, bitmap.Width, bitmap.Height);
                    RectF rectF = new RectF(rect);
                    paint.AntiAlias = true;
                    // Starts from fully transparent pixels so everything outside the rounded
                    // rectangle stays clear.
                    canvas.DrawARGB(0, 0, 0, 0);
                    // Corner radii scale with the bitmap size. A 200x100 bitmap with ratio 10 gets
                    // radii of 20 horizontally and 10 vertically, and a larger ratio gives smaller
                    // corners.
                    canvas.DrawRoundRect(rectF, bitmap.Width / ratio, bitmap.Height / ratio, paint);
                    // SrcIn keeps source pixels only where the mask already drew, which clips the
                    // bitmap to the rounded shape.
                    paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
                    canvas.DrawBitmap(bitmap, rect, rect, paint);
                    return output;
                }
                catch
                {
                    return bitmap;
                }

            }



            /// <summary>
            /// Throws straight away when the device has no Bluetooth adapter. Otherwise it starts a
            /// background task that posts StartSendingFile back to the activity's UI thread and
            /// returns without waiting. context must be an Activity, or the cast inside the task
            /// fails.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SendFileByBluetooth(Context context, string filepath)
            {
                if (BluetoothAdapter.DefaultAdapter == null)
                {
                    throw new Exception("此裝置沒有藍芽配適器");
                }

                Task.Factory.StartNew(() =>
                {
                    // The cast happens inside the task, so a context that is not an Activity fails
                    // there and not in the caller.
                    Activity m = ((Activity)context);
                    m.RunOnUiThread(() =>
                    {

                        

                        StartSendingFile(((Activity)context), filepath);


                    });



                });


            }

            /// <summary>
            /// Builds an ACTION_SEND intent for the file and collects the matching activities whose
            /// process name contains "android.bluetooth". It then targets one of them explicitly
            /// and starts it with request code 4098. Errors from the outer block are reported
            /// through MessgeError with the "send file failure" text.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static void StartSendingFile(Activity context, String filepath)
            {
                try
                {
                    PackageManager pm = context.PackageManager;
                    Intent intent = null;
                    Dictionary<String, ActivityInfo> resolveInfos = null;

                    try
                    {
                        intent = new Intent();
                        intent.SetAction("android.intent.action.SEND");
                        File file = new File(filepath);
                        intent.PutExtra("android.intent.extra.STREAM", Android.Net.Uri.FromFile(file));
                        intent.SetType("*/*");
                        // Only activities that can answer the implicit intent with
                        // MatchDefaultOnly are listed; the filter below narrows them to Bluetooth
                        // processes.
                        IList<ResolveInfo> resolvelist = pm.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
                        resolveInfos = new Dictionary<String, ActivityInfo>();
                        foreach (ResolveInfo rInfo in resolvelist)
                        {
                            ActivityInfo aInfo = rInfo.ActivityInfo;
                            String processName = aInfo.ApplicationInfo.ProcessName;
                            if (processName.Contains("android.bluetooth"))
                            {
                                // Entries are keyed by process name, so a second activity in the
                                // same process makes Add throw. The inner catch then ends the scan
                                // with whatever was collected so far.
                                resolveInfos.Add(processName, aInfo);
                            }
                        }

                    }
                    catch (Exception)
                    {
                    }

                    // An empty result is only logged; the lookups below then find nothing and no
                    // activity is started.
                    if (resolveInfos.Count == 0)
                    {
                        Android.Util.Log.Info("startSendingFile:", "can not find packageName:android.bluetooth, so finish the sendvision");
                    }

                    ActivityInfo thisActivityInfo;
                    // Prefers the activity in the "com.android.bluetoothshare" process, then
                    // "com.android.bluetooth.opp", and otherwise takes the first collected entry
                    // in dictionary order.
                    resolveInfos.TryGetValue("com.android.bluetoothshare", out thisActivityInfo);
                    if (thisActivityInfo == null)
                        resolveInfos.TryGetValue("com.android.bluetooth.opp", out thisActivityInfo);
                    if (thisActivityInfo == null)
                    {
                        var enumerator = resolveInfos.Values.GetEnumerator();
                        if (enumerator.MoveNext())
                        {
                            thisActivityInfo = enumerator.Current;
                        }
                    }


                    if (thisActivityInfo != null)
                    {
                        // Setting the component makes the intent explicit, so the chosen Bluetooth
                        // activity opens directly and no chooser is shown.
                        intent.SetComponent(new ComponentName(thisActivityInfo.PackageName, thisActivityInfo.Name));
                        context.StartActivityForResult(intent,
                                4098);
                    }
                }
                catch (Exception error)
                {
                    MessgeError(context, error, "", "", "send file failure", true);
                }

            }


            //文字複製
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static string CharNum(string _Str, int _int)
            {
                // Appends _Str to an empty string _int times: ("-", 3) gives "---". A count of
                // zero or less returns "". A null _Str adds nothing, because string concatenation
                // treats null as empty.
                string Rtn = "";
                try
                {
                    for (int SI = 0; SI < _int; SI++)
                    {
                        Rtn += _Str;
                    }
                }
                catch
                {

                }
                return Rtn;
            }



            /// <summary>
            /// Returns at once when Xml_ID is empty, and after the ISystemClass hook when the
            /// device is flagged as a PDA. Otherwise it creates XH_Andriod_Print if it is missing
            /// and inserts one row per non-empty print slot in Bill_Print_SN, or a single row when
            /// that list is blank. It inserts one more row when the ISystemClass completion hook
            /// sets IsBreak. It shows a success or failure toast and sends failures to MessgeError.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            //打印單據上傳SQL   (只讓手機單據,預約進貨單,大聯盟客戶,大聯盟廠商   選單可用)
            public static void Andriod_To_PC_Print(Context context, string BillName, string M_ID_ColumnName, string M_ID_Value, string D_ID_ColumnName, string D_ID_Value, string Xml_ID, string Order_Number, bool IsCheck = false)

            {




                

                try
                {
                    if (Xml_ID == "")
                    {
                        return;
                    }

                    /**2023-04-27 因為OEM客戶把系統資料庫地方個顯示出去所以把檔名改成列印單號*/
                    string WEB_IP = "";
                    string PORT = "";
                    // These locals are passed by ref to both hooks, which may replace the database
                    // name, connection string, web address, port and slot list used later.
                    string Bill_Print_SN = Global_Variables.Struct_Print_Data.Bill_Print_SN;
                    string DB = Global_Variables.Struct_SqlMessage.Sql_DataBase;
                    string ConnectString = Global_Variables.Struct_SqlMessage.Sql_ConnectString;


                    // The rewrite hook runs before the PDA check, so it is still called on PDA
                    // devices even though nothing is written there.
                    if (Global_Variables.ISystemClass !=null)
                    {
                        Global_Variables.ISystemClass.Andriod_To_PC_Print_ReSetSelect(context, ref BillName, ref M_ID_ColumnName, ref M_ID_Value, ref D_ID_ColumnName, ref D_ID_Value, ref Xml_ID, ref Order_Number, ref Bill_Print_SN, ref DB, ref WEB_IP, ref PORT, ref ConnectString, IsCheck);


                    }
                    
                    if (Global_Variables.CommonVariable.System_IsPDA)
                    {
                        return;
                    }






                    // The connection string comes from the possibly hook-rewritten ConnectString
                    // value.
                    SqlConnection SC = new SqlConnection(ReturnConnect_String(ConnectString, "", "", "", "", false));


                    // The existence check looks up any object in SYSOBJECTS with this name and
                    // returns 1 or 0. If the scalar cannot be converted, RTN_Flag stays 0 and the
                    // create branch runs.
                    SqlCommand cmd = new SqlCommand("IF EXISTS(SELECT* FROM SYSOBJECTS WHERE NAME = 'XH_Andriod_Print') SELECT 1 ELSE SELECT 0", SC);
                    SC.Open();
                    //先判斷 XH_Andriod_Print 這張檔是否存在
                    short RTN_Flag = 0;
                    try
                    {
                        RTN_Flag = Convert.ToInt16(cmd.ExecuteScalar());
                    }
                    catch
                    {

                    }
                    // A missing table is created with an identity key and ImageBase64True
                    // defaulting to 'F'.
                    if (RTN_Flag == 0)//不存在建立
                    {
                        cmd.CommandText = @"Create Table [dbo].[XH_Andriod_Print]
	                                        (
		                                        [K_ID]					[int] IDENTITY(1,1) NOT NULL,				--PK
		                                        [A_Number]				[nvarchar](max),				--安訊手機機號
		                                        [Web_IP]				[nvarchar](max),				--名稱
		                                        [BillName]				[nvarchar](max),				--單據名稱
		                                        [M_ID_ColumnName]		[nvarchar](max),				--安訊表單主檔 ID 欄位名稱
		                                        [M_ID_Value]			[nvarchar](max),				--安訊表單主檔 ID 欄位值
		                                        [D_ID_ColumnName]		[nvarchar](max),				--安訊表單主檔 ID 欄位名稱
		                                        [D_ID_Value]			[nvarchar](max),				--安訊表單主檔 ID 值
		                                        [OpenName]				[nvarchar](max),				--開單人的名稱
		                                        [Print_Number]			[int],							--列印張數
                                                [Xml_ID] 					    [int],             --對應付款方式檔.K_ID
                                                [Order_Number] 					[nvarchar](max),   --單號
		                                        [Bill_Print_SN]			        [nvarchar](max),				--打印列印檔位幾存並使用逗號隔開
		                                        [ImageBase64]			[nvarchar](max),				--轉換成string的圖檔
		                                        [ImageBase64True]	nvarchar(max)		default 'F'			--打印是否完成
	                                        );";
                        cmd.ExecuteNonQuery();
                    }
                    else if (RTN_Flag != 1)
                    {
                        // For any result other than 0 or 1, the table is dropped and created again
                        // with the same schema.
                        cmd.CommandText = "drop table [dbo].[XH_Andriod_Print]";
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = @"Create Table [dbo].[XH_Andriod_Print]
	                                        (
		                                        [K_ID]					[int] IDENTITY(1,1) NOT NULL,				--PK
		                                        [A_Number]				[nvarchar](max),				--安訊手機機號
		                                        [Web_IP]				[nvarchar](max),				--名稱
		                                        [BillName]				[nvarchar](max),				--單據名稱
		                                        [M_ID_ColumnName]		[nvarchar](max),				--安訊表單主檔 ID 欄位名稱
		                                        [M_ID_Value]			[nvarchar](max),				--安訊表單主檔 ID 欄位值
		                                        [D_ID_ColumnName]		[nvarchar](max),				--安訊表單主檔 ID 欄位名稱
		                                        [D_ID_Value]			[nvarchar](max),				--安訊表單主檔 ID 值
		                                        [OpenName]				[nvarchar](max),				--開單人的名稱
		                                        [Print_Number]			[int],							--列印張數
                                                [Xml_ID] 					    [int],             --對應付款方式檔.K_ID
                                                [Order_Number] 					[nvarchar](max),   --單號
		                                        [Bill_Print_SN]			        [nvarchar](max),				--打印列印檔位幾存並使用逗號隔開
		                                        [ImageBase64]			[nvarchar](max),				--轉換成string的圖檔
		                                        [ImageBase64True]	nvarchar(max)		default 'F'			--打印是否完成
	                                        );";
                        cmd.ExecuteNonQuery();
                    }





                    // Copy count: defaults to 1 and stays 1 if the conversion throws; values below
                    // 1 are raised to 1. "3" gives 3, while "0" or "-2" give 1.
                    int PrintTemp = 1;

                    try
                    {
                        PrintTemp = Convert.ToInt32(Global_Variables.Struct_Print_Data.Bill_Print_Number);
                    }
                    catch
                    {

                    }

                    if (PrintTemp < 1)
                    {
                        PrintTemp = 1;
                    }


                    //設定 INSERT  

                    cmd.CommandText = @"INSERT INTO [XH_Andriod_Print] ([A_Number],[Web_IP],[BillName],[M_ID_ColumnName],[M_ID_Value],[D_ID_ColumnName]
                                                                            ,[D_ID_Value],[OpenName],[Print_Number],[Xml_ID],[Order_Number],[Bill_Print_SN],[ImageBase64],[ImageBase64True])
                                                                    values ( @p01, @p02, @p03, @p04, @p05, @p06
                                                                            ,@p07, @p08, @p09, @p10, @p11, @p12, @p13, 'F')";






                    //給予CommandText參數
                    cmd.Parameters.Add("@p01", SqlDbType.NVarChar).Value = Global_Variables.CommonVariable.Android_Number;                                        //手機機號
                    // The first insert uses the database name of DataBaseConnection.SqlConn
                    // wrapped as "//name/". The extra row further down uses the hook-adjusted DB
                    // instead.
                    cmd.Parameters.Add("@p02", SqlDbType.NVarChar).Value = "//" + Global_Variables.DataBaseConnection.SqlConn.Database + "/";                    //名稱
                    cmd.Parameters.Add("@p03", SqlDbType.NVarChar).Value = BillName;                                                                            //單據名稱
                    cmd.Parameters.Add("@p04", SqlDbType.NVarChar).Value = M_ID_ColumnName;                                                                      //表單主檔 ID 欄位名稱 
                    cmd.Parameters.Add("@p05", SqlDbType.NVarChar).Value = M_ID_Value;                                                                           //表單主檔 ID 欄位值 
                    cmd.Parameters.Add("@p06", SqlDbType.NVarChar).Value = D_ID_ColumnName;                                                                      //表單明細 ID 欄位名稱 
                    cmd.Parameters.Add("@p07", SqlDbType.NVarChar).Value = D_ID_Value;                                                                           //表單明細 ID 欄位值 
                    cmd.Parameters.Add("@p08", SqlDbType.NVarChar).Value = Global_Variables.CommonVariable.OpenName;                                             //開單人的名稱
                    cmd.Parameters.Add("@p09", SqlDbType.Int).Value = PrintTemp;                                                                                 //列印張數
                    cmd.Parameters.Add("@p10", SqlDbType.Int).Value = Xml_ID;                                                                                    //列印格式Int
                    cmd.Parameters.Add("@p11", SqlDbType.NVarChar).Value = Order_Number;                                                                         //單號
                    // The per-slot loop below reads Struct_Print_Data.Bill_Print_SN directly, not
                    // the local Bill_Print_SN that the rewrite hook may have changed.
                    cmd.Parameters.Add("@p12", SqlDbType.NVarChar).Value = Global_Variables.Struct_Print_Data.Bill_Print_SN;                                     //打印列印檔位幾存並使用逗號隔開 

                    cmd.Parameters.Add("@p13", SqlDbType.NVarChar).Value = WEB_IP;                                                                               //WEBIP
                    cmd.Parameters.Add("@p14", SqlDbType.NVarChar).Value = PORT;                                                                                 //PORT                                                                                                 
                   

                    // A blank slot list still produces one row. A null list makes Trim throw,
                    // which goes to the catch and its failure toast.
                    if (Global_Variables.Struct_Print_Data.Bill_Print_SN.Trim() == "")
                    {
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        // One INSERT per slot, reusing the same command and overwriting only @p12.
                        // Example: "A1, B2,,C3" writes three rows with "A1", "B2" and "C3"; blank
                        // entries are skipped.
                        string[] SN_Array = Global_Variables.Struct_Print_Data.Bill_Print_SN.Split(',');
                        for (int C = 0; C < SN_Array.Length; C++)
                        {
                            if (SN_Array[C].ToString().Trim() != "")
                            {
                                cmd.Parameters["@p12"].Value = SN_Array[C].ToString().Trim();
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }

                    // The completion hook runs after the main rows are written and can request one
                    // more row by setting IsBreak.
                    bool IsBreak = false;
                    if (Global_Variables.ISystemClass != null)
                    {
                        Global_Variables.ISystemClass.Andriod_To_PC_Print_Last(context, ref IsBreak, ref BillName, ref M_ID_ColumnName, ref M_ID_Value, ref D_ID_ColumnName, ref D_ID_Value, ref Xml_ID, ref Order_Number, ref Bill_Print_SN, ref DB);
                    }
                    if (IsBreak)
                    {
                        /**2023-04-27 因為OEM客戶把系統資料庫地方個顯示出去所以把檔名改成列印單號*/
                        cmd.Parameters["@p01"].Value = Global_Variables.CommonVariable.Android_Number;                                       //手機機號
                        // The extra row reuses the prepared command, refilling every parameter
                        // from the values the hooks may have rewritten, including the local
                        // Bill_Print_SN as a single value.
                        cmd.Parameters["@p02"].Value = "//" + DB + "/";                                                                      //名稱
                        cmd.Parameters["@p03"].Value = BillName;                                                                             //單據名稱
                        cmd.Parameters["@p04"].Value = M_ID_ColumnName;                                                                      //表單主檔 ID 欄位名稱 
                        cmd.Parameters["@p05"].Value = M_ID_Value;                                                                           //表單主檔 ID 欄位值 
                        cmd.Parameters["@p06"].Value = D_ID_ColumnName;                                                                      //表單明細 ID 欄位名稱 
                        cmd.Parameters["@p07"].Value = D_ID_Value;                                                                           //表單明細 ID 欄位值 
                        cmd.Parameters["@p08"].Value = Global_Variables.CommonVariable.OpenName;                                             //開單人的名稱
                        cmd.Parameters["@p09"].Value = PrintTemp;                                                                            //列印張數  
                        cmd.Parameters["@p10"].Value = Xml_ID;                                                                               //列印格式Int
                        cmd.Parameters["@p11"].Value = Order_Number;                                                                         //單號
                        cmd.Parameters["@p12"].Value = Bill_Print_SN;                                                                        //打印列印檔位幾存並使用逗號隔開 
                        cmd.Parameters["@p13"].Value = WEB_IP;                                                                               //WEBIP
                        cmd.Parameters["@p14"].Value = PORT;                                                                                 //PORT     

                        cmd.ExecuteNonQuery();
                    }

                    // Disposal happens only on the success path, after all inserts have run.
                    cmd.Dispose();
                    SC.Close();
                    SC.Dispose();

                    //List未修改可以確認顯示修改成功!
                    ((Activity)context).RunOnUiThread(() =>
                    {

                        // Both toasts are posted through RunOnUiThread, so the UI is updated on
                        // the UI thread whatever thread the caller is on; context must be an
                        // Activity for these casts.
                        Toast.MakeText(context, "修改成功。", ToastLength.Short).Show();

                    });
                }
                catch (Exception error)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {

                        Toast.MakeText(context, "修改有誤!", ToastLength.Short).Show();

                    });

                    // The error goes to MessgeError with the bill name, and no dialog flag is set
                    // (the last argument is false).
                    MessgeError(context, error, "", "正是安訊打印填入資料庫但是有異常發生。", BillName, false);
                }
            }







            /// <summary>
            /// Turns a single-code marker into its number string: P gives "4", A "5", R "6" and I
            /// "7", alongside the codes in the comment below. Any other value is returned wrapped
            /// in single quotes, so "X" gives "'X'" and null gives "''". Known codes therefore come
            /// back as bare digits and all others as quoted text.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static string HelpCode_Number(string _value)
            {
                //HelpCode_Number   T->1  Q->2  贈->3

                string HC_N = "";
                try
                {
                    // The comparison is an exact, case-sensitive match, so "t" or " T" take the
                    // quoted default path.
                    switch (_value)
                    {
                        case "T":
                            HC_N = "1";
                            break;
                        case "Q":
                            HC_N = "2";
                            break;
                        case "贈":
                            HC_N = "3";
                            break;
                        case "P":
                            HC_N = "4";
                            break;
                        case "A":
                            HC_N = "5";
                            break;
                        case "R":
                            HC_N = "6";
                            break;
                        case "I":
                            HC_N = "7";
                            break;
                        default:
                            HC_N = "'" + _value + "'";
                            break;
                    }
                    return HC_N;
                }
                catch (Exception error)
                {

                    // MessgeError is called with a null context here, and the method returns an
                    // empty string.
                    MessgeError(null, error, "", "", "HelpCode_Number 執行錯誤。", false);
                    return "";
                }



            }

        }



    }
}
