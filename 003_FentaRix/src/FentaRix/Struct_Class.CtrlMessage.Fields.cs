using Android.Views;
using Android.Widget;
using System;
using System.Data;

namespace FentaRix
{
    /// <summary>
    /// CtrlMessage's constructors, the fields the bill screens read and set (location, unit, column and display
    /// names, the fields bound to its pick-list), its values under their other names, focus and key handlers.
    /// </summary>
    public partial class Struct_Class
    {
        public partial class CtrlMessage
        {
            public CtrlMessage()
            {
            }

            /// <summary>
            /// 以显示值建立（各单据画面都传 ""）
            /// </summary>
            public CtrlMessage(string _ShowText)
            {
                ShowText = _ShowText;
            }

            /// <summary>
            /// 以选单种类、只读、U按钮与输入框建立
            /// </summary>
            public CtrlMessage(int _ComBox_ItemKind, bool _IsReadOnly, bool _Is_U_Button, TextView _CtrlName)
            {
                ComBox_ItemKind = _ComBox_ItemKind;
                IsReadOnly = _IsReadOnly;
                Is_U_Button = _Is_U_Button;
                CtrlName = _CtrlName;
            }

            /// <summary>
            /// 库位ID、库位名称、库位字段名、库位字段值
            /// </summary>
            public string KW_ID = "";
            public string KW_Explain = "";
            public string KW_ColumnName = "";
            public string KW_ColumnValue = "";

            /// <summary>
            /// 单位ID
            /// </summary>
            public string UnitID;

            /// <summary>
            /// 控件对应的字段名
            /// </summary>
            public string ColumnName;

            /// <summary>
            /// Ctrl_DataRow 中存放主表字段名/显示名的列
            /// </summary>
            public string M_ColumnName;

            /// <summary>
            /// Ctrl_DataRow 中存放 "表,字段" 下拉数据索引的列
            /// </summary>
            public string F_ByI_IndexData_String;

            /// <summary>
            /// 下拉表中用来选择的字段名
            /// </summary>
            public string Choise_ColName;

            /// <summary>
            /// 下拉表中显示的字段名
            /// </summary>
            public string Ctrl_DispalyMember;

            /// <summary>
            /// 控件标记（如 "VIP"）
            /// </summary>
            public string Ctrl_Tag;

            /// <summary>
            /// 控件名称
            /// </summary>
            public string Controlname;

            /// <summary>
            /// 选单种类：1 为关联资料
            /// </summary>
            public int ComBox_ItemKind;

            /// <summary>
            /// 控件值
            /// </summary>
            public object CtrlValue;

            public object Obj1_2;

            /// <summary>
            /// 输入对话框的视图
            /// </summary>
            public View Edittext1;

            /// <summary>
            /// 绑定的行视图
            /// </summary>
            public View Bind_View;

            /// <summary>
            /// 输入框控件类型（即 CtrlType）
            /// </summary>
            public string Ctrl_Type
            {
                get { return CtrlType; }
                set { CtrlType = value; }
            }

            /// <summary>
            /// 选中的行（即 Ctrl_SelectDataRow）
            /// </summary>
            public DataRow SelectDataRow
            {
                get { return Ctrl_SelectDataRow; }
                set { Ctrl_SelectDataRow = value; }
            }

            /// <summary>
            /// 下拉资料表（即 ComBoxDataTable）
            /// </summary>
            public DataTable CtrlDataTable
            {
                get { return ComBoxDataTable; }
                set { ComBoxDataTable = value; }
            }

            /// <summary>
            /// 输入框（CtrlName 作为 EditText）
            /// </summary>
            public EditText Ctrl_Edittext
            {
                get { return CtrlName as EditText; }
                set { CtrlName = value; }
            }

            /// <summary>
            /// 输入框取得焦点
            /// </summary>
            public bool RequestFocus()
            {
                return CtrlName != null && CtrlName.RequestFocus();
            }

            /// <summary>
            /// 输入框按键：按键交给输入框处理
            /// </summary>
            public void editText_KeyPress(object sender, View.KeyEventArgs e)
            {
                e.Handled = false;
            }

            /// <summary>
            /// 不弹软键盘的输入框按键：按键交给输入框处理
            /// </summary>
            public void editText_KeyPress_ZZ(object sender, View.KeyEventArgs e)
            {
                e.Handled = false;
            }

            /// <summary>The fields bound to this control's pick-list (none unless added).</summary>
            public ComBoxBind[] SetMessage = new ComBoxBind[0];
        }
    }
}
