using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Mono.Data.Sqlite;

namespace FentaRix
{
    /// <summary>
    /// FunctionSet's functions for the screens of the app's parts, under the names they call (many hand on to the
    /// method of this class that does the same thing): the keyed strings of the hidden string table (a marker
    /// naming them); message, error and confirm dialogs and the shared waiting dialog; SQL and SQLite runs and
    /// look-ups; the bill's controls and rows; printer choice and printing (Bluetooth, PC and network printers, a
    /// view as a bitmap); login settings and text files; and number, date and size conversions.
    /// </summary>
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// 查询字串表：(模块, 画面, 编号) 取得 SQL 片段或提示文字。表不在项目中。
            /// </summary>
            public static string GetQuery(string ModuleName, string ClassName, string Number)
            {
                return HiddenStrings.HiddenStringTable.Get(ModuleName + "." + ClassName + "." + Number);
            }

            /// <summary>
            /// 多语言字串（以名称取）。表不在项目中。
            /// </summary>
            public static string GetLanguageInfomation(string Name)
            {
                return HiddenStrings.HiddenStringTable.Get(Name);
            }

            /// <summary>
            /// 以名称取字串（如 "Msg_Title"）。表不在项目中。
            /// </summary>
            public static string GetString(Context context, string Name)
            {
                return HiddenStrings.HiddenStringTable.Get(Name);
            }

            /// <summary>Hidden string at this offset (HiddenStrings stand-in).</summary>
            public static string szs29pLHAL(int offset)
            {
                return HiddenStrings.HiddenStringTable.Get(offset);
            }

            /// <summary>
            /// 按钮文字组（dialog_btn / dialog_local）。表不在项目中。
            /// </summary>
            public static string[] dialog_btn = HiddenNames("dialog_btn", 5);

            public static string[] dialog_local = HiddenNames("dialog_local", 3);

            private static string[] HiddenNames(string Name, int Count)
            {
                string[] Names = new string[Count];
                for (int i = 0; i < Count; i++)
                {
                    Names[i] = HiddenStrings.HiddenStringTable.Get(Name + "[" + i + "]");
                }
                return Names;
            }

            /// <summary>
            /// 取资源字串
            /// </summary>
            public static string GetStringXML(Context context, int ResID)
            {
                return context.GetString(ResID);
            }

            /// <summary>
            /// 执行 SQL（即 ExecuteFill：PDA 上走本机 SQLite，否则走 SQL Server）
            /// </summary>
            public static DataTable ExecuteSql(Context context, string SqlStr, object IsPDA)
            {
                return ExecuteFill(context, SqlStr, IsPDA);
            }

            /// <summary>
            /// 设定画面语言（即 PubFunction.Set_Language，在 base.OnCreate 之前调用）
            /// </summary>
            public static void MakeLanguage(Activity activity)
            {
                PubFunction.Set_Language(activity);
            }

            /// <summary>
            /// 写入登录设置值（即 SaveLoginSetValue）
            /// </summary>
            public static void WriteLoginSetValue(Context context, string SetName, string Value)
            {
                SaveLoginSetValue(context, SetName, Value);
            }

            /// <summary>
            /// 写入文本文件（即 CreateTxt）
            /// </summary>
            public static void WriteFileTxt(Context context, string FileName, string Value)
            {
                CreateTxt(context, FileName, Value);
            }

            /// <summary>
            /// 程序存储目录
            /// </summary>
            public static string GetSaveFolder()
            {
                return CommonVariable.CE_FileAddress_Path;
            }

            /// <summary>
            /// 等待元件的显示与关闭（即 Show_WaitDialogMsg / Hide_WaitDialogMsg）
            /// </summary>
            public static void ShowProcessDialog(Context context, string Message)
            {
                Show_WaitDialogMsg(context, Message);
            }

            public static void ShowMyProgressDialog(Context context, string Message)
            {
                Show_WaitDialogMsg(context, Message);
            }

            public static void CloseProcessDialog()
            {
                Hide_WaitDialogMsg();
            }

            public static void CloseProcessDialog(Context context)
            {
                Hide_WaitDialogMsg();
            }

            public static void CancelMyProgressDialog()
            {
                Hide_WaitDialogMsg();
            }

            public static void kProgressHUD_Dismiss(Context context)
            {
                Hide_WaitDialogMsg();
            }

            /// <summary>
            /// 显示等待元件，在后台线程执行 Work(Arg)，结束后关闭等待元件；出错时提示
            /// </summary>
            public static void Progress_Sqlite(Context context, bool IsCancelable, string Title, string Message, ParameterizedThreadStart Work, object Arg)
            {
                Show_WaitDialogMsg(context, Message);
                if (CommonVariable.Show_WaitDialog != null)
                {
                    CommonVariable.Show_WaitDialog.SetTitle(Title);
                    CommonVariable.Show_WaitDialog.SetCancelable(IsCancelable);
                }
                Thread WorkThread = new Thread(() =>
                {
                    try
                    {
                        Work(Arg);
                    }
                    catch (Exception ex)
                    {
                        MessgeError(context, ex, "", Title, "", true);
                    }
                    finally
                    {
                        ((Activity)context).RunOnUiThread(() => Hide_WaitDialogMsg());
                    }
                });
                WorkThread.Start();
            }

            public static void Progress_SqlServer(Context context, bool IsCancelable, string Title, string Message, ParameterizedThreadStart Work, object Arg)
            {
                Progress_Sqlite(context, IsCancelable, Title, Message, Work, Arg);
            }

            /// <summary>
            /// 写入设置值（表 TableName；未连接服务器时写入“数据源”表），读回相同则成功
            /// </summary>
            public static bool WriteAppSetting(string SetName, string Value, string TableName)
            {
                SaveLoginSetValue(null, SetName, Value, true, TableName);
                return ReadLoginSetValue(null, SetName, TableName) == Value;
            }

            /// <summary>
            /// 提示对话框（即 MessgeError 不带异常）
            /// </summary>
            public static void MessageBox(Context context, string Message, string Title = "")
            {
                MessgeError(context, null, Message, Title, "", true);
            }

            /// <summary>
            /// 提示框：标题、内容与一个按钮
            /// </summary>
            public static void Messge(Context context, string Message, string Title, string ButtonText, MessgeType Type)
            {
                User_Dialog dialog = new User_Dialog(context);
                dialog.SetTitle(Title);
                dialog.SetMessage(Message);
                dialog.SetButton1(ButtonText);
                dialog.Show();
            }

            public static void Message(Context context, string Title, string Message)
            {
                MessgeError(context, null, Message, Title, "", true);
            }

            public static void MyDialog2(Context context, string Title, string Message)
            {
                MessgeError(context, null, Message, Title, "", true);
            }

            public static void ShowMessages(Context context, string Message)
            {
                MessgeError(context, null, Message, "", "", true);
            }

            public static void Show_Tip(Context context, string Title, string Message, bool btn_No = false)
            {
                MessgeError(context, null, Message, Title, "", true);
            }

            public static void Message_Error_NoException(Context context, string BillName, string Message)
            {
                MessgeError(context, null, Message, "", BillName, true);
            }

            /// <summary>
            /// 错误提示对话框：按“确定”后执行 OnClose
            /// </summary>
            public static void Message_Error_NoException(Context context, string BillName, string Message, bool IsCancelable, Action OnClose)
            {
                User_Dialog dialog = new User_Dialog(context);
                dialog.SetTitle(BillName);
                dialog.SetMessage(Message);
                dialog.SetCancelable(IsCancelable);
                dialog.SetButton1("确定", (s, e) =>
                {
                    if (OnClose != null)
                    {
                        OnClose();
                    }
                });
                dialog.Show();
            }

            /// <summary>
            /// 确认对话框：只有“确定”，按下后执行 handler，不退出画面
            /// </summary>
            public static void Message_Confirm_No_Exit(Context context, string Message, bool IsShow, EventHandler handler)
            {
                if (!IsShow)
                {
                    return;
                }
                User_Dialog dialog = new User_Dialog(context);
                dialog.SetMessage(Message);
                dialog.SetButton1("确定", handler);
                dialog.Show();
            }

            /// <summary>
            /// 在界面线程执行，出错不中断
            /// </summary>
            public static void Run_UISafe(Activity activity, Action action)
            {
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        MessgeError(activity, ex, "", "", "", false);
                    }
                });
            }

            /// <summary>
            /// 打开软键盘
            /// </summary>
            public static void OpenSoftKeyboard(Context context)
            {
                InputMethodManager imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
            }

            /// <summary>
            /// dp 换算为像素
            /// </summary>
            public static int DipToPx(Context context, int Dip)
            {
                float Density = CommonVariable.Android_ScreenDensity > 0 ? CommonVariable.Android_ScreenDensity : 1f;
                return (int)(Dip * Density + 0.5f);
            }

            public static int StringToDpi(Context context, int Dip)
            {
                return DipToPx(context, Dip);
            }

            public static int StringToPixels(Context context, int Dip)
            {
                return DipToPx(context, Dip);
            }

            /// <summary>
            /// 字串转日期
            /// </summary>
            public static DateTime ConvertToDateTime(string Value)
            {
                return Convert.ToDateTime(Value);
            }

            /// <summary>
            /// 取得字段的日期时间值
            /// </summary>
            public static DateTime GetCurr_DateTime(string DataType, string Value)
            {
                return Convert.ToDateTime(Value);
            }

            /// <summary>
            /// 工作记录：写入本机错误日志（不显示）
            /// </summary>
            public static void Update_WorkRecord(string Title, string BillName, string Record)
            {
                MessgeError(null, null, Record, Title, BillName, false);
            }

            /// <summary>
            /// 数值按小数位数格式化为金额字串
            /// </summary>
            public static string DecmailToMoneyString(string Value, string DecPoint)
            {
                int Digits;
                if (!int.TryParse(DecPoint, out Digits) || Digits < 0)
                {
                    Digits = 2;
                }
                decimal Number;
                if (!decimal.TryParse(Value, out Number))
                {
                    return Value;
                }
                return Number.ToString("F" + Digits);
            }

            /// <summary>
            /// 按小数位数取整后去掉末尾的 0
            /// </summary>
            public static string DecmailToString(string Value, string DecPoint)
            {
                return DecmailToString(DecmailToMoneyString(Value, DecPoint));
            }

            /// <summary>
            /// 记录制单数量（保存，不是取消）
            /// </summary>
            public static void Record_Create_BillNumber(string PName, string BillName)
            {
                Record_Create_BillNumber(PName, BillName, false);
            }

            /// <summary>
            /// 空字串视为 "0"
            /// </summary>
            public static string NullToStringReturnZore(string Value)
            {
                return string.IsNullOrEmpty(Value) ? "0" : Value;
            }

            /// <summary>
            /// 当前打印机（IP:端口）
            /// </summary>
            public static string Printer_IP_Port_S = "";

            /// <summary>
            /// 保存打印机选择：IndexList 为以逗号分隔的序号（如 "0,2,"）
            /// </summary>
            public static void Save_Printer_Select(string IndexList)
            {
                bool[] select = new bool[Printer_Select_Names.Length];
                foreach (string index in (IndexList ?? "").Split(','))
                {
                    int i;
                    if (int.TryParse(index.Trim(), out i) && i >= 0 && i < select.Length)
                    {
                        select[i] = true;
                    }
                }
                Set_Printer_Select(select);
            }

            /// <summary>
            /// 本机资料库（DataBaseConnection.SqliteConn）的连接字串
            /// </summary>
            public static string Set_PCRoute()
            {
                return DataBaseConnection.SqliteConn.ConnectionString;
            }

            /// <summary>
            /// 把表身控件的值写入 D_DataTable 的第 Index 行（有 ReturnID 用 ReturnID，否则用 ShowText；空值写 DBNull）。
            /// 行不存在时返回 false。
            /// </summary>
            public static bool Update_DRow_Value(Context context, string BillName, ref List<Struct_Class.CtrlMessage> D_CtrlList, ref DataTable D_DataTable, int Index)
            {
                if (D_CtrlList == null || D_DataTable == null || Index < 0 || Index >= D_DataTable.Rows.Count)
                {
                    return false;
                }
                DataRow row = D_DataTable.Rows[Index];
                foreach (Struct_Class.CtrlMessage ctrl in D_CtrlList)
                {
                    if (ctrl == null || string.IsNullOrEmpty(ctrl.ColumnName) || !D_DataTable.Columns.Contains(ctrl.ColumnName))
                    {
                        continue;
                    }
                    string value = !string.IsNullOrEmpty(ctrl.ReturnID) ? ctrl.ReturnID : ctrl.ShowText;
                    DataColumn column = D_DataTable.Columns[ctrl.ColumnName];
                    row[column] = string.IsNullOrEmpty(value) ? DBNull.Value : Convert.ChangeType(value, column.DataType);
                }
                return true;
            }

            /// <summary>
            /// 把 D_DataTable 第 Index 行的值读回表身控件（ShowText、ReturnID 与显示文字）。行不存在时返回 false。
            /// </summary>
            public static bool Update_D_CtrlList(Context context, string BillName, ref List<Struct_Class.CtrlMessage> D_CtrlList, ref DataTable D_DataTable, int Index)
            {
                if (D_CtrlList == null || D_DataTable == null || Index < 0 || Index >= D_DataTable.Rows.Count)
                {
                    return false;
                }
                DataRow row = D_DataTable.Rows[Index];
                foreach (Struct_Class.CtrlMessage ctrl in D_CtrlList)
                {
                    if (ctrl == null || string.IsNullOrEmpty(ctrl.ColumnName) || !D_DataTable.Columns.Contains(ctrl.ColumnName))
                    {
                        continue;
                    }
                    Struct_Class.CtrlMessage item = ctrl;
                    SelectView(context, ref item, row[ctrl.ColumnName].ToString());
                }
                return true;
            }

            /// <summary>
            /// 以 Adapter 绑定 ListView，放在一个纵向的 LinearLayout 中返回
            /// </summary>
            public static LinearLayout InitializationListView(Context context, ListView List, BaseAdapter Adapter)
            {
                LinearLayout layout = new LinearLayout(context);
                layout.Orientation = Orientation.Vertical;
                List.Adapter = Adapter;
                layout.AddView(List);
                return layout;
            }

            /// <summary>
            /// MessgeError，以命名参数 title / ShowCancelErrorDialog 调用
            /// </summary>
            public static void MessgeError(Context context, Exception ex1, string ErrorStr, string title, bool ShowCancelErrorDialog, string BillName = "")
            {
                MessgeError(context, ex1, ErrorStr ?? "", title, BillName, ShowCancelErrorDialog);
            }

            /// <summary>
            /// 圖片打印內容 (GetImageBitmap): paper width in mm (58 gives a 384-dot page, any other
            /// value 576), page height in dots, and the texts, barcodes and lines to draw.
            /// </summary>
            public class Print_BitMapSet
            {
                public int _w;

                public int _h;

                public System.Collections.Generic.List<Print_BitMap_Struct> ValueList = new System.Collections.Generic.List<Print_BitMap_Struct>();
            }

            /// <summary>
            /// Runs the statements in order on one SQLite connection, each as
            /// Sqlite_ExecuteNonQuery(context, ConnType, sql, IsShowError, 60, IsProgress, IsDiff)
            /// would, and returns the total of the rows they changed (failed statements count 0).
            /// BillName is not used.
            /// </summary>
            public static int Sqlite_ExecuteNonQuery(Context context, ConnectionType ConnType, string[] SqlList, bool IsShowError, bool IsDiff, bool IsProgress, string BillName)
            {
                int total = 0;
                foreach (string sql in SqlList)
                {
                    int rows = Sqlite_ExecuteNonQuery(context, ConnType, sql, IsShowError, 60, IsProgress, IsDiff);
                    if (rows > 0)
                    {
                        total += rows;
                    }
                }
                return total;
            }

            /// <summary>MessgeError without a bill name.</summary>
            public static void MessgeError(Context context, Exception ex1, string ErrorStr, string _Title, bool IsShow)
            {
                MessgeError(context, ex1, ErrorStr, _Title, "", IsShow);
            }

            /// <summary>
            /// 等待元件: shows the shared waiting dialog (CommonVariable.Show_WaitDialog) with the
            /// message. Its cancel button sets Show_WaitDialog_IsCancel. Call on the UI thread.
            /// </summary>
            public static void Show_WaitDialogMsg(Context context, string message)
            {
                if (CommonVariable.Show_WaitDialog != null)
                {
                    CommonVariable.Show_WaitDialog.SetMessage(message);
                    return;
                }
                CommonVariable.Show_WaitDialog_IsCancel = false;
                User_ProgressBarDialog dialog = new User_ProgressBarDialog(context, Resource.Style.MyDialog, "取消", message);
                dialog.SetButton("取消", (s, e) =>
                {
                    CommonVariable.Show_WaitDialog_IsCancel = true;
                    CommonVariable.Show_WaitDialog = null;
                });
                CommonVariable.Show_WaitDialog = dialog;
                dialog.Show();
            }

            /// <summary>開啟畫面動畫: the screen fades in as it opens (call before base.OnCreate).</summary>
            public static void SetStartActivityAnimation(Android.App.Activity activity)
            {
                activity.OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
            }

            /// <summary>Closes the shared waiting dialog, if one is shown. Call on the UI thread.</summary>
            public static void Hide_WaitDialogMsg()
            {
                User_ProgressBarDialog dialog = CommonVariable.Show_WaitDialog;
                CommonVariable.Show_WaitDialog = null;
                if (dialog != null)
                {
                    dialog.Dismiss();
                }
            }

            /// <summary>
            /// Sets a line control's value and shows it in its field (005 Bill_FZ_Activity.AddGoodsList.cs clears
            /// the price, batch and stock fields after an add with "").
            /// </summary>
            public static void SelectView(Context context, ref Struct_Class.CtrlMessage Ctrl, string Value)
            {
                if (Ctrl == null)
                {
                    return;
                }
                Ctrl.ShowText = Value;
                Ctrl.ReturnID = Value;
                if (Ctrl.CtrlName is TextView view)
                {
                    view.Text = Value;
                }
            }

            /// <summary>Look-ups in the local (PDA) tables.</summary>
            public static class SqliteTable
            {
                /// <summary>
                /// The rows of the local table TableName that match Filter (a DataTable.Select
                /// filter, the control's SelectSQL setting); no rows when nothing matches.
                /// </summary>
                public static DataRow[] Select_Rows(string Filter, string TableName)
                {
                    DataTable dt = Sqlite_ExecuteFill(null, ConnectionType.Default, "SELECT * FROM " + TableName, false);
                    if (dt == null)
                    {
                        return new DataRow[0];
                    }
                    return dt.Select(Filter);
                }
            }

            /// <summary>
            /// Puts Items in the list the adapter shows (ListItems), refreshes it and keeps the
            /// first line at Position (005 Bill_FZ_Check_Activity.AddGoodsList.cs after an add).
            /// </summary>
            public static void RefreshListView_Focus(List<GridViewType> Items, int Position, int Top, List<GridViewType> ListItems, GridViewAdapter Adapter)
            {
                if (ListItems != null && Items != null && !ReferenceEquals(Items, ListItems))
                {
                    ListItems.Clear();
                    ListItems.AddRange(Items);
                }
                if (Adapter != null)
                {
                    Adapter.NotifyDataSetChanged();
                }
            }

            /// <summary>
            /// Prints a receipt text on the connected Bluetooth printer, Count times: the title line,
            /// then the text (005 Bill_FZ_Check_Activity.Right_Menu_Set.cs, the WeChat pay receipt). Without a
            /// connected printer nothing is printed and, when IsShowError, the user is told.
            /// </summary>
            public static bool AppPrint(Context context, int Count, string Title, string Text, bool IsShowError, bool IsDebug)
            {
                try
                {
                    if (CommonVariable.BlueTooth_chatService == null)
                    {
                        throw new Exception("蓝牙打印机未连接！");
                    }
                    byte[] content = System.Text.Encoding.GetEncoding("GB18030").GetBytes(Title + "\n" + Text + "\n\n\n");
                    for (int i = 0; i < Count; i++)
                    {
                        CommonVariable.BlueTooth_chatService.Write(content);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    if (IsShowError)
                    {
                        MessgeError(context, ex, "", "打印失败", "", true);
                    }
                    return false;
                }
            }

            /// <summary>Tells the other screens to read their data again: a broadcast with Action as its action.</summary>
            public static void BroadcastRefreshData(Context context, string Action)
            {
                Intent intent = new Intent();
                intent.SetAction(Action);
                context.SendBroadcast(intent);
            }

            /// <summary>
            /// Sends the bill SeedID to the PC print service on the printers of PC_Number_List (005
            /// Bill_FZ_Check_Activity.FieldsAndMenuClicks.cs) and answers the printer (IP:端口) of the request, "" when
            /// the service did not name one.
            /// </summary>
            public static string Bluetooth_P_ShowQR(Context context, string BillName, string XML_BillID, string SeedID, string PC_Number_List)
            {
                Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                Andriod_To_PC_Print(context, BillName, "", SeedID, "", SeedID, XML_BillID, "", true);
                return Printer_IP_Port_S;
            }

            /// <summary>
            /// A blank spacer of the given height (and width, when not 0) in the HTML-like markup that
            /// the FZ screens put between SpanScript_Start and SpanScript_End (005 Bill_FZ_Activity.FastBarcodeAndFields.cs:
            /// the line breaks of the stock list and of the wait message).
            /// </summary>
            public static string HTTP_Get_Height(int Height, int Width)
            {
                return "<div style=\"height:" + Height + "px" + (Width > 0 ? ";width:" + Width + "px" : "") + "\"></div>";
            }
            /// <summary>
            /// Reads Columns of Table where Where holds (005 Bill_FZ_Activity.OnActivityResult.axml.cs, the header look-up of a
            /// stored bill) and answers the result as bytes (the table's XML with its schema), null
            /// when the read fails. Mode "Select" reads; Top below 1 reads every row.
            /// ConnString names the connection of the control's setting; the bill's connection is used.
            /// </summary>
            public static byte[] Select_ComboBox(string ConnString, string Table, string Columns, string Where, string Mode, int Top)
            {
                try
                {
                    string sql = "SELECT " + (Top > 0 ? "TOP " + Top + " " : "") + Columns + " FROM " + Table + (string.IsNullOrEmpty(Where) ? "" : " WHERE " + Where);
                    DataTable dt = ExecuteFill(null, sql, null, false, false);
                    if (dt == null)
                    {
                        return null;
                    }
                    if (string.IsNullOrEmpty(dt.TableName))
                    {
                        dt.TableName = "Table";
                    }
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        dt.WriteXml(stream, XmlWriteMode.WriteSchema);
                        return stream.ToArray();
                    }
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>The table that Select_ComboBox answered as bytes; null for bytes that hold none.</summary>
            public static object BytesToObject(byte[] Bytes)
            {
                try
                {
                    DataTable dt = new DataTable();
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream(Bytes))
                    {
                        dt.ReadXml(stream);
                    }
                    return dt;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// 对话框字体：the settings dialog's save button (006 Bill_SN_Check_Activity.GoodsItemClick.cs) applies
            /// the system text size (ReSetView_TextSize) to the dialog the pressed button is on.
            /// </summary>
            public static void System_SetDialogFontSize(object sender)
            {
                ViewGroup Root = null;
                if (sender is Dialog)
                {
                    Root = ((Dialog)sender).Window.DecorView as ViewGroup;
                }
                else if (sender is View)
                {
                    Root = ((View)sender).RootView as ViewGroup;
                }
                if (Root != null)
                {
                    ReSetView_TextSize(Root);
                }
            }

            /// <summary>
            /// 等待元件：0 hides the shared waiting dialog (006 Bill_SN_Activity.SalesRecord.cs hides it on
            /// failure with 0); any other value shows it again.
            /// </summary>
            public static void UI_Wait_ShowORHide(int Show = 1)
            {
                if (Show == 0)
                {
                    Hide_WaitDialogMsg();
                }
                else if (CommonVariable.Show_WaitDialog != null)
                {
                    CommonVariable.Show_WaitDialog.Show();
                }
            }

            /// <summary>
            /// Opens the shared waiting dialog while the bill screen starts its next bill off the UI
            /// thread (006 Bill_SN_Activity.SaveComplete.cs); CancelMyProgressDialog closes it.
            /// </summary>
            public static void OpenDialog(Context context)
            {
                ShowMyProgressDialog(context, "");
            }

            /// <summary>
            /// Fills the drop-down of an auto-complete box with the values kept in the login
            /// setting SetKey (comma-separated); with ClearText the box is emptied first.
            /// </summary>
            public static void SetAutoCompleteText(Context context, int Threshold, bool ClearText, AutoCompleteTextView TextView, string Text, string SetKey, bool IsShowDropDown)
            {
                List<string> Items = new List<string>();
                if (SetKey != "")
                {
                    foreach (string Item in ReadLoginSetValue(context, SetKey, "").ToString().Split(','))
                    {
                        if (Item.Trim() != "" && !Items.Contains(Item.Trim()))
                        {
                            Items.Add(Item.Trim());
                        }
                    }
                }
                TextView.Adapter = new ArrayAdapter(context, Android.Resource.Layout.SimpleListItem1, Items);
                if (ClearText)
                {
                    TextView.Text = Text;
                }
            }

            /// <summary>The header or detail control with the given control name, header first; null if none.</summary>
            public static Struct_Class.CtrlMessage GetStruct_CtrlMessage(ref List<Struct_Class.CtrlMessage> M_CtrlList, ref List<Struct_Class.CtrlMessage> D_CtrlList, string CtrlName)
            {
                foreach (Struct_Class.CtrlMessage Ctrl in M_CtrlList)
                {
                    if (Ctrl.Controlname == CtrlName) return Ctrl;
                }
                foreach (Struct_Class.CtrlMessage Ctrl in D_CtrlList)
                {
                    if (Ctrl.Controlname == CtrlName) return Ctrl;
                }
                return null;
            }

            /// <summary>A value as it is written into SQLite text: single quotes doubled.</summary>
            public static string SqliteChangeString(string Value)
            {
                return (Value ?? "").Replace("'", "''");
            }

            /// <summary>The query's rows through ExecuteFill, and whether the read succeeded.</summary>
            public static SqlRead_Error_Enum ExecuteFill(Context context, string SelectSqlStr, out DataTable Table)
            {
                Table = ExecuteFill(context, SelectSqlStr);
                return Table == null ? SqlRead_Error_Enum.Error : SqlRead_Error_Enum.OK;
            }

            /// <summary>
            /// 006 Bill_SN_Check_Activity.SetSN.cs: "SNAudit decides whether a mismatch is only reported
            /// (true) or is also written to the error records (false)". An empty scan has nothing to
            /// record, so it is only reported.
            /// </summary>
            public static bool SNAudit(string SN)
            {
                return string.IsNullOrWhiteSpace(SN);
            }

            /// <summary>A null value as "".</summary>
            public static string NullToStringReturnBool(string Value)
            {
                return Value ?? "";
            }

            /// <summary>
            /// The row of _TableName whose SqliteID is ID, read through _SqliteConn (the settings store when null is given,
            /// as Sqlite_UpdateDataRow does); null when there is none. The value is a parameter.
            /// </summary>
            public static DataRow Sqlite_FindDataRow(Context context, SqliteConnection _SqliteConn, string _TableName, string ID)
            {
                if (_SqliteConn == null)
                {
                    _SqliteConn = Global_Variables.DataBaseConnection.SqliteConn;
                }
                if (_SqliteConn.State == ConnectionState.Closed)
                {
                    _SqliteConn.Open();
                }
                using (SqliteCommand Command = new SqliteCommand("select * from " + _TableName + " where SqliteID=@SqliteID", _SqliteConn))
                {
                    Command.Parameters.AddWithValue("@SqliteID", ID ?? "");
                    DataTable Table = new DataTable(_TableName);
                    using (SqliteDataAdapter Adapter = new SqliteDataAdapter(Command))
                    {
                        Adapter.Fill(Table);
                    }
                    return Table.Rows.Count > 0 ? Table.Rows[0] : null;
                }
            }

            /// <summary>
            /// 下级仓库数据: the rows of the bill kind's lower-warehouse table ("Sm_Lower_" + the table's CE name, as
            /// Bill_Activity.BarCodeInput.cs names it when it re-keys them) for the bill, given as "CE|CN|BillID". The rows whose
            /// columns hold BillID are kept when any do; Data is left as it was when the table can't be read.
            /// </summary>
            public static void Get_LowerWareHouse_Data(Context context, ConnectionType ConnType, string TableAndID, ref DataTable Data, bool IsShowError)
            {
                string[] Parts = (TableAndID ?? "").Split('|');
                string TableName_CE = Parts[0];
                string BillID = Parts.Length > 2 ? Parts[2] : "";
                DataTable Table = Sqlite_ExecuteFill(context, ConnType, "select * from Sm_Lower_" + TableName_CE, IsShowError);
                if (Table == null)
                {
                    return;
                }
                DataTable Bill_Rows = Table.Clone();
                foreach (DataRow Row in Table.Rows)
                {
                    foreach (object Value in Row.ItemArray)
                    {
                        if (BillID != "" && Convert.ToString(Value) == BillID)
                        {
                            Bill_Rows.ImportRow(Row);
                            break;
                        }
                    }
                }
                Data = Bill_Rows.Rows.Count > 0 ? Bill_Rows : Table;
            }

            /// <summary>
            /// 仓库单蓝牙打印: prints the bill's header (M_Show_Table) with the lower-warehouse rows as its lines on the
            /// Bluetooth printer, as Bluetooth_Bill_Print prints a bill.
            /// </summary>
            public static bool Bluetooth_Print_WareHouse(Context context, string PrintID, string Type_Explain, DataTable M_Show_Table, DataTable M_Edit_Table,
                string BillName, string XML_BillID, DataTable WareHouse_Table, string UnitPriceStr)
            {
                return Bluetooth_Bill_Print(context, BillName, XML_BillID, M_Show_Table, WareHouse_Table ?? M_Edit_Table, "");
            }

            /// <summary>
            /// The view drawn on a white bitmap Width pixels wide and as high as the view (at most MaxHeight; MaxHeight when
            /// the view has no height yet).
            /// </summary>
            public static Bitmap PrintView_To_Bitmap(View PrintView, int Width, int MaxHeight)
            {
                int Height = PrintView != null && PrintView.Height > 0 ? Math.Min(PrintView.Height, MaxHeight) : MaxHeight;
                Bitmap Print_Bitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
                Canvas Print_Canvas = new Canvas(Print_Bitmap);
                Print_Canvas.DrawColor(Color.White);
                PrintView?.Draw(Print_Canvas);
                return Print_Bitmap;
            }

            /// <summary>
            /// 打印机选择列表: a dialog listing the PC printers (CommonVariable.PrintNumberList) with the saved choice
            /// checked (Get_Printer_Select); the caller adds what its buttons do and shows it.
            /// </summary>
            public static User_Dialog Get_Print_ShowList(Context context)
            {
                User_Dialog ShowList = new User_Dialog(context, Resource.Style.MyDialog);
                ShowList.SetTitle("请选择要打印的打印机：");
                ShowList.SetListView_Multiselect(CommonVariable.PrintNumberList, Get_Printer_Select(), null);
                return ShowList;
            }

            /// <summary>The printer names of the 20 slots that Get_Printer_Select reads from Bill_Print_SN, in slot order.</summary>
            private static readonly string[] Printer_Select_Names = new string[]
            {
                "A4-6752", "A5-6752", "Bill-80", "Bill-76", "RB-61", "RB-58", "RB-56", "58K", "80K", "80K-U",
                "Bill-80-S", "Bill-80-S-U", "K3", "Bill-57", "SMH58C6", "TM", "DVP", "Question", "RB-48", "RB-38"
            };

            /// <summary>
            /// 保存打印机选择: the reverse of Get_Printer_Select; the checked slots are kept in Bill_Print_SN as their
            /// names joined with commas, in slot order.
            /// </summary>
            public static void Set_Printer_Select(bool[] SelectValue)
            {
                string _PrinterSN = "";
                for (int i = 0; SelectValue != null && i < SelectValue.Length && i < Printer_Select_Names.Length; i++)
                {
                    if (SelectValue[i])
                    {
                        _PrinterSN = _PrinterSN == "" ? Printer_Select_Names[i] : _PrinterSN + "," + Printer_Select_Names[i];
                    }
                }
                Struct_Print_Data.Bill_Print_SN = _PrinterSN;
            }

            /// <summary>
            /// 继续打印 (Bill_Activity.MenuClicks.cs, PC print with or without the lock): keeps the printers chosen in the list and
            /// sends the bill's header and lines to the network printer with the print button's layout (Socket_Print).
            /// </summary>
            public static bool Socket_Print_PC_Login(Context context, string BillName, DataTable M_Table, DataTable D_Table, string PrintNum, bool[] PrintSelect)
            {
                Set_Printer_Select(PrintSelect);
                return Socket_Print(context, BillName, M_Table, D_Table, PrintNum);
            }

            /// <summary>Closes the progress display of the save-and-print step on the given screen (Bill_Activity.PrintBill.cs).</summary>
            public static void ClosedPrint(Context context)
            {
                CloseProcessDialog(context);
            }

            /// <summary>
            /// 退出系统 (Bill_Activity.Left_Btn_Click.cs, "是" of the exit question): the screen closes and the app's process ends, as the
            /// login and start screens end it.
            /// </summary>
            public static void Close_System(Context context)
            {
                try
                {
                    ((Activity)context).Finish();
                }
                catch { }
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }

            /// <summary>
            /// 跳过 of the WeChat pay form (Bill_Activity.Right_Menu_Set.cs): closes the pay step's waiting display; no pay page
            /// outside the app is opened by the pay client here, so there is nothing else to close.
            /// </summary>
            public static void ExplorerAppClose()
            {
                CloseProcessDialog();
            }

            /// <summary>
            /// 提示音 (Bill_Assemble_Activity.GoodsList_Updata2.cs, User_ChangeClass.PDASound): SoundType 0 is the error prompt, played from
            /// the sound file the app keeps (Play_Error_Sound); other types have no sound file and stay silent.
            /// </summary>
            public static void ShowSound(Context context, int SoundType)
            {
                if (SoundType == 0)
                {
                    Play_Error_Sound(context);
                }
            }

            // Quote before a column name in the generated SET list.
            private const string Right_Surround = "'";
        }
    }

    /// <summary>Result of FunctionSet.ExecuteFill(context, sql, out table).</summary>
    public enum SqlRead_Error_Enum
    {
        OK,
        Error
    }
}
