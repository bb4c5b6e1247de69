using System;
using System.Data;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;

namespace FentaRix
{
    /// <summary>
    /// FunctionSet members that the other parts (004-008) call under these names. Most hand on to
    /// the 003 method that does the same thing (waiting dialog, message dialog, login settings,
    /// text files); keyed strings that no file holds go to the hidden string table.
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
        }
    }
}
