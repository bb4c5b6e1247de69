using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// More FunctionSet members that the other parts (004-006) call under these names.
    /// </summary>
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// 一段指定行高（像素）的 HTML 换行，用于 Html 文字中分隔各项；Top 为上边距（像素）
            /// </summary>
            public static string HTTP_Get_Height(int Height, int Top)
            {
                return "<div style=\"line-height:" + Height + "px;margin-top:" + Top + "px\"><br/></div>";
            }

            /// <summary>
            /// 等待元件：State 为 0 时关闭，其余显示。Call on the UI thread.
            /// </summary>
            public static void UI_Wait_ShowORHide(int State = 1)
            {
                if (State == 0)
                {
                    Hide_WaitDialogMsg();
                }
                else
                {
                    Show_WaitDialogMsg(Application.Context, "");
                }
            }

            /// <summary>
            /// 设定控件的值（显示文字与返回值），并显示到控件上
            /// </summary>
            public static void SelectView(Context context, ref Struct_Class.CtrlMessage Ctrl, string Value)
            {
                if (Ctrl == null)
                {
                    return;
                }
                Ctrl.ShowText = Value;
                Ctrl.ReturnID = Value;
                if (Ctrl.CtrlName != null)
                {
                    Ctrl.CtrlName.Text = Value;
                }
            }

            /// <summary>
            /// 以列名在表头、表身控件中找控件（先表头）；找不到时为 null
            /// </summary>
            public static Struct_Class.CtrlMessage GetStruct_CtrlMessage(ref List<Struct_Class.CtrlMessage> M_CtrlList, ref List<Struct_Class.CtrlMessage> D_CtrlList, string ColumnName)
            {
                foreach (List<Struct_Class.CtrlMessage> list in new List<Struct_Class.CtrlMessage>[] { M_CtrlList, D_CtrlList })
                {
                    if (list == null)
                    {
                        continue;
                    }
                    foreach (Struct_Class.CtrlMessage ctrl in list)
                    {
                        if (ctrl != null && string.Equals((ctrl.ColumnName ?? "").Trim(), (ColumnName ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
                        {
                            return ctrl;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// 字串写入 SQLite 语句前的转换：单引号成对
            /// </summary>
            public static string SqliteChangeString(string Value)
            {
                return (Value ?? "").Replace("'", "''");
            }

            /// <summary>
            /// PC 端打印：以选中的打印机编号经 Socket 打印（即 Socket_Print）
            /// </summary>
            public static bool Socket_Print_PC_Login(Context context, string BillName, DataTable M_Table, DataTable D_Table, string BtnText, string PrintNum)
            {
                return Socket_Print(context, BillName, M_Table, D_Table, PrintNum);
            }

            /// <summary>
            /// 打印机的名称，与 Get_Printer_Select 的各位相对
            /// </summary>
            static readonly string[] Printer_Select_Names = new string[]
            {
                "A4-6752", "A5-6752", "Bill-80", "Bill-76", "RB-61", "RB-58", "RB-56", "58K", "80K", "80K-U",
                "Bill-80-S", "Bill-80-S-U", "K3", "Bill-57", "SMH58C6", "TM", "DVP", "Question", "RB-48", "RB-38"
            };

            /// <summary>
            /// 保存打印机选择（Get_Printer_Select 的反向）：勾选的位写入 Struct_Print_Data.Bill_Print_SN
            /// </summary>
            public static void Set_Printer_Select(bool[] ListSelect)
            {
                List<string> names = new List<string>();
                for (int i = 0; ListSelect != null && i < ListSelect.Length && i < Printer_Select_Names.Length; i++)
                {
                    if (ListSelect[i])
                    {
                        names.Add(Printer_Select_Names[i]);
                    }
                }
                Struct_Print_Data.Bill_Print_SN = string.Join(",", names);
            }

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
            /// 选择打印机的多选列表（已勾选上次的选择），显示后返回；勾选结果在 ListItemChecked
            /// </summary>
            public static User_Dialog Get_Print_ShowList(Context context)
            {
                User_Dialog ShowList_P = new User_Dialog(context, Resource.Style.MyDialog);
                ShowList_P.SetTitle("选择打印机");
                ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, Get_Printer_Select(), null);
                ShowList_P.Show();
                return ShowList_P;
            }

            /// <summary>
            /// MessgeError，以命名参数 title / ShowCancelErrorDialog 调用
            /// </summary>
            public static void MessgeError(Context context, Exception ex1, string ErrorStr, string title, bool ShowCancelErrorDialog, string BillName = "")
            {
                MessgeError(context, ex1, ErrorStr ?? "", title, BillName, ShowCancelErrorDialog);
            }
        }
    }
}
