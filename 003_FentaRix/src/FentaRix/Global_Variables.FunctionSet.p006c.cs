using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    public partial class Global_Variables
    {
        /// <summary>
        /// FunctionSet members that the serial-number bill screens (006) call and no half
        /// declares.
        /// </summary>
        public partial class FunctionSet
        {
            /// <summary>
            /// 对话框字体：the settings dialog's save button (006 Bill_SN_Check_Activity.9.cs) applies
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
            /// 等待元件：0 hides the shared waiting dialog (006 Bill_SN_Activity.35.cs hides it on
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
            /// thread (006 Bill_SN_Activity.14.cs); CancelMyProgressDialog closes it.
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
            /// 006 Bill_SN_Check_Activity.43.cs: "SNAudit decides whether a mismatch is only reported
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
        }
    }
}

namespace FentaRix
{
    /// <summary>Result of FunctionSet.ExecuteFill(context, sql, out table).</summary>
    public enum SqlRead_Error_Enum
    {
        OK,
        Error
    }
}
