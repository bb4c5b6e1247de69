using System;
using Android.Content;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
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
        }
    }
}
