/*
 * Static helpers shared across screens: typed reads from the shared ParameterDic table, switching
 * CtrlMessage-wrapped views and their optional buttons between editable, read-only, shown and
 * hidden, and small numeric and SQL-text jobs. The parameter readers only look up the lowercased
 * id, so entries must be stored under lowercase keys to be found. When an entry is missing or
 * cannot be read, they return the caller's default instead of throwing. The control helpers return
 * at once on a null CtrlMessage and never assign a new object to the reference passed by ref.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.Views;
using Android.Widget;
using static FentaRix.Struct_Class;

namespace AndroidSystem.SoftCode
{
    /// <summary>
    /// 通用工具类：系统参数(t_sys_param)、控件状态、数值计算
    /// </summary>
    class FunUtils
    {
        /// <summary>
        /// 系统参数 param_id(小写) -> param_data，登录时由 LoginUtils.Set_DefaultFrm_Message 从 t_sys_param 填入
        /// </summary>
        public static Dictionary<string, string> ParameterDic = new Dictionary<string, string>();

        /// <summary>
        /// 读取整数型系统参数，没有或不是整数时返回默认值
        /// </summary>
        public static int ParameterInt(string ParamID, int DefValue)
        {
            string value;
            // The id is lowercased before the lookup, so "MaxRows" and "maxrows" read the same
            // entry. A null id skips the lookup and gives the default.
            if (ParamID != null && ParameterDic.TryGetValue(ParamID.ToLower(), out value))
            {
                int result;
                // Whole numbers are tried first. Text such as " 12 " gives 12 after trimming.
                if (int.TryParse(value.Trim(), out result))
                {
                    return result;
                }
                double dresult;
                // A decimal such as "2.5" falls through to here. Convert.ToInt32 rounds half to
                // even, so 2.5 gives 2 and 3.5 gives 4. A value outside the int range makes
                // Convert.ToInt32 throw OverflowException to the caller.
                if (double.TryParse(value.Trim(), out dresult))
                {
                    return Convert.ToInt32(dresult);
                }
            }
            return DefValue;
        }

        /// <summary>
        /// 读取布尔型系统参数（1/0、true/false），没有时返回默认值
        /// </summary>
        public static bool ParameterBoolean(string ParamID, bool DefValue)
        {
            string value;
            if (ParamID != null && ParameterDic.TryGetValue(ParamID.ToLower(), out value))
            {
                // Matching is case-insensitive after trimming, so " TRUE " and "T" both give true.
                // Any other text, such as "yes", falls out of the switch to the default.
                switch (value.Trim().ToLower())
                {
                    case "1":
                    case "t":
                    case "true":
                        return true;
                    case "0":
                    case "f":
                    case "false":
                        return false;
                }
            }
            return DefValue;
        }

        /// <summary>
        /// 设置控件只读：只读时输入框不可获得焦点、不显示光标，选择/清空按钮不可用
        /// </summary>
        public static void SetControlReadOnly(ref CtrlMessage Ctrl, bool IsReadOnly)
        {
            if (Ctrl == null)
            {
                return;
            }
            Ctrl.IsReadOnly = IsReadOnly;
            // EditText is tested before View because an EditText is also a View. It stays enabled
            // but loses focus and its cursor, so its text can still be read while input is
            // blocked.
            if (Ctrl.CtrlName is EditText)
            {
                EditText edit = (EditText)Ctrl.CtrlName;
                edit.SetCursorVisible(!IsReadOnly);
                edit.Focusable = !IsReadOnly;
                edit.FocusableInTouchMode = !IsReadOnly;
            }
            else if (Ctrl.CtrlName is View)
            {
                // Controls that are not text inputs are disabled outright instead.
                Ctrl.CtrlName.Enabled = !IsReadOnly;
            }
            // The three optional buttons follow the same flag. Each one may be null when the
            // control has no such button.
            if (Ctrl.Ctrl_Button != null)
            {
                Ctrl.Ctrl_Button.Enabled = !IsReadOnly;
            }
            if (Ctrl.Ctrl_Button_Del != null)
            {
                Ctrl.Ctrl_Button_Del.Enabled = !IsReadOnly;
            }
            if (Ctrl.Ctrl_Button_Enter != null)
            {
                Ctrl.Ctrl_Button_Enter.Enabled = !IsReadOnly;
            }
        }

        /// <summary>
        /// 设置控件显示或隐藏
        /// </summary>
        /// <param name="Ctrl"></param>
        /// <param name="IsRow">true：隐藏/显示控件所在的整行；false：只处理控件本身及其按钮</param>
        /// <param name="IsVisible">是否显示</param>
        public static void SetControlVisible(ref CtrlMessage Ctrl, bool IsRow, bool IsVisible)
        {
            if (Ctrl == null || !(Ctrl.CtrlName is View))
            {
                return;
            }
            // Hiding uses Gone rather than Invisible, so a hidden view also gives up its space in
            // the layout.
            ViewStates state = IsVisible ? ViewStates.Visible : ViewStates.Gone;
            View view = Ctrl.CtrlName;
            // With IsRow, only the direct parent changes and the method returns early. The control
            // and its buttons keep their own Visibility values.
            if (IsRow && view.Parent is View)
            {
                ((View)view.Parent).Visibility = state;
                return;
            }
            view.Visibility = state;
            if (Ctrl.Ctrl_Button != null)
            {
                Ctrl.Ctrl_Button.Visibility = state;
            }
            if (Ctrl.Ctrl_Button_Del != null)
            {
                Ctrl.Ctrl_Button_Del.Visibility = state;
            }
            if (Ctrl.Ctrl_Button_Enter != null)
            {
                Ctrl.Ctrl_Button_Enter.Visibility = state;
            }
        }

        /// <summary>
        /// 把 ShowText 显示到控件上
        /// </summary>
        public static void SetControlText(Context context, ref CtrlMessage Ctrl)
        {
            if (Ctrl == null)
            {
                return;
            }
            // Only TextView-based controls, EditText included, take the text. Other controls are
            // left as they are, and a null ShowText clears the text.
            if (Ctrl.CtrlName is TextView)
            {
                Ctrl.CtrlName.Text = Ctrl.ShowText ?? "";
            }
        }

        /// <summary>
        /// 四舍五入
        /// </summary>
        public static double Round(double Value, int Digits)
        {
            // AwayFromZero rounds midpoints away from zero, so Round(2.5, 0) gives 3 and
            // Round(-2.5, 0) gives -3, where Math.Round's default would give 2 and -2.
            return Math.Round(Value, Digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 表中某列的合计（空值与非数值不计）
        /// </summary>
        public static double SumTableColumn(DataTable Table, string ColumnName)
        {
            double sum = 0;
            // A null table or a missing column gives 0 rather than an error.
            if (Table == null || !Table.Columns.Contains(ColumnName))
            {
                return sum;
            }
            foreach (DataRow row in Table.Rows)
            {
                // Rows marked deleted are skipped, because reading their current values throws
                // DeletedRowInaccessibleException.
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                double value;
                // Values are parsed from their text, so a column of "12.5" strings sums like a
                // numeric one. DBNull and text that does not parse add nothing.
                if (row[ColumnName] != DBNull.Value && double.TryParse(row[ColumnName].ToString(), out value))
                {
                    sum += value;
                }
            }
            return sum;
        }

        /// <summary>
        /// 查询 Sqlite 中表(视图)是否存在的语句，结果为个数
        /// </summary>
        public static string CheckSqliteTable(string TableName)
        {
            // Null becomes an empty name, and each single quote is doubled so the name stays
            // inside one SQL string literal. A nonzero count in the single result row means the
            // name exists.
            return "select count(*) from sqlite_master where type in ('table','view') and name='" + (TableName ?? "").Trim().Replace("'", "''") + "'";
        }

        /// <summary>
        /// logo图标
        /// </summary>
        public static int VerionLogoImageID()
        {
            return LoginUtils.VerionLogoImageID();
        }

        /// <summary>
        /// 快捷键图标：公共表中没有对应图标(_Index 为 0)时用通用图标
        /// </summary>
        public static void GetImageIndex(string _Name, ref int _Index)
        {
            // Only a zero index with a non-empty name is replaced. A nonzero index, or an entry
            // with no name, is left as it is.
            if (_Index == 0 && !string.IsNullOrEmpty(_Name))
            {
                _Index = Resource.Drawable.Other;
            }
        }
    }
}
