using System.Data;
using Android.Content;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// A field bound to another field's pick-list (006 Bill_SN_Check_Activity.ComBox_OnClick.cs: "ComBoxBind 逻辑处理",
    /// CtrlMessage.SetMessage and the screen's SetFatherMessage): each binding is first reset (0) and
    /// then filled from the first picked row's column.
    /// </summary>
    public class ComBoxBind
    {
        public Struct_Class.CtrlMessage ChildCtrl;
        public string ColumnName = "";

        public void SetValue(Context context, Struct_Class.CtrlMessage FatherCtrl, int Reset)
        {
            if (ChildCtrl != null && ChildCtrl.CtrlName is EditText)
            {
                ((EditText)ChildCtrl.CtrlName).Text = "";
            }
        }

        public void SetValue(Context context, Struct_Class.CtrlMessage FatherCtrl, DataTable Rows)
        {
            if (ChildCtrl != null && ChildCtrl.CtrlName is EditText && Rows != null && Rows.Rows.Count > 0 && Rows.Columns.Contains(ColumnName))
            {
                ((EditText)ChildCtrl.CtrlName).Text = Rows.Rows[0][ColumnName].ToString();
            }
        }
    }
}
