using Android.App;
using Android.Widget;
using Android.OS;
using System.Collections.Generic;
using System;
using Environment = System.Environment;
using System.Data;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using System.Runtime.CompilerServices;
using Android.Content;
using Licensing.Core;

namespace XH_Bill_SN
{
    /// <summary>
    /// 引用验单生成
    /// </summary>
#if REPEATED_MEMBER // the [Activity] attribute is kept on the class's main file
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_SN_Check_Activity : Activity
    {
#if REPEATED_MEMBER // declared again in Bill_SN_Check_Activity.cs / .Fields.cs (kept there)
        IBill_SN_Check_Activity billCheckHandler;
        public List<CtrlMessage> M_CtrlList;
        public List<CtrlMessage> D_CtrlList;
        public string BillName;
        bool IsDiscountEnabled = false;
#endif
        // 根据数据行为控件赋值
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillControls(DataRow e)
        {
            try
            {
                // A null row leaves every control unchanged.
                if (e == null) return;
                for (int i = 0; i < M_CtrlList.Count; i++)
                {
                    // Fields that are DBNull, null or empty are skipped, so their controls keep
                    // whatever text they already had.
                    if (!e.Table.Columns.Contains(M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()))
                        continue;
                    if (e[M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()] == DBNull.Value || e[M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()] == null || e[M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()].ToString() == "")
                        continue;
                    switch (M_CtrlList[i].CtrlType.ToString().Trim())
                    {
                        case "Calendar":
                            #region 日期类型控件
                            // Each control has its own try, so one bad field or a missing column
                            // leaves that control as it was and the loop goes on.
                            try
                            {
                                if (e.Table.Columns.Contains(M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()))
                                {
                                    object value = e[M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()];
                                    string typeName = e.Table.Columns[M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()].DataType.Name.ToString().ToLower();
                                    if (typeName == "decimal")
                                    {
                                        // A decimal date is read by digit count: 20240315 becomes
                                        // 2024-03-15, 202403 becomes 2024-03-01 and 2024 becomes
                                        // 2024-01-01. Other lengths go to Convert.ToDateTime
                                        // unchanged.
                                        if (value.ToString().Length == 8)
                                        {
                                            value = new DateTime(Convert.ToInt32(value.ToString().Substring(0, 4)), Convert.ToInt32(value.ToString().Substring(4, 2)), Convert.ToInt32(value.ToString().Substring(6, 2)));
                                        }
                                        else if (value.ToString().Length == 6)
                                        {
                                            value = new DateTime(Convert.ToInt32(value.ToString().Substring(0, 4)), Convert.ToInt32(value.ToString().Substring(4, 2)), 1);
                                        }
                                        else if (value.ToString().Length == 4)
                                        {
                                            value = new DateTime(Convert.ToInt32(value), 1, 1);
                                        }
                                    }
                                    M_CtrlList[i].ShowText = Convert.ToDateTime(value).ToString("yyyy-MM-dd");
                                    try
                                    {
                                        // A valueType of YYYY-MM, compared without case, shows
                                        // only year and month; a missing valueType column throws
                                        // here and the yyyy-MM-dd text stays.
                                        if (M_CtrlList[i].Ctrl_DataRow["valueType"].ToString().ToUpper() == "YYYY-MM".ToUpper())
                                        {
                                            M_CtrlList[i].ShowText = Convert.ToDateTime(value).ToString("yyyy-MM");
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // Text is set only when it differs, so TextChanged handlers on
                                    // the control do not fire for an unchanged value.
                                    if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                    {
                                        ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                    }
                                }
                            }
                            catch
                            {

                            }
                            #endregion
                            break;
                        case "ComboBox":
                        case "CustomComboBox":
                            #region 其它下拉框内部值
                            try
                            {
                                M_CtrlList[i].ReturnID = e[M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()].ToString();
                                // The display text comes from a second column named in the
                                // control's row, while ReturnID keeps the raw field value.
                                M_CtrlList[i].ShowText = e[M_CtrlList[i].Ctrl_DataRow[ResourceStrings.ReadStoredString(12300)].ToString()]
                                    .ToString();
                                if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                {
                                    ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                }
                            }
                            catch
                            {

                            }
                            #endregion
                            break;
                        default:
                            #region 传递过来的值赋值
                            try
                            {
                                // Numeric columns go through FunctionSet.DecmailToString; all
                                // other types use the value's plain ToString.
                                switch (e.Table.Columns[M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()].DataType.Name)
                                {
                                    case "Decimal":
                                    case "Double":
                                    case "Int64":
                                    case "Int32":
                                        M_CtrlList[i].ShowText = FunctionSet.DecmailToString(e[M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()].ToString());
                                        if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                        {
                                            ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                        }
                                        break;
                                    default:
                                        M_CtrlList[i].ShowText = e[M_CtrlList[i].Ctrl_DataRow["DataFieldID"].ToString()].ToString();
                                        if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                        {
                                            ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                        }
                                        break;
                                }
                            }
                            catch
                            {

                            }
                            #endregion
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is built from a stored string followed by the bill name.
                FunctionSet.MessgeError(this, ex, "", "", string.Concat(ResourceStrings.ReadStoredString(14718), BillName), true);
            }
        }
        // 下拉框内容发生变化事件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ComBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                EditText editText = (EditText)sender;
                int i = Convert.ToInt16(editText.Tag);
                CtrlMessage k;
                if (i >= 0)
                {
                    k = M_CtrlList[i];
                }
                else
                {
                    // A negative Tag marks a detail control: the Tag is -(index + 100), so a Tag
                    // of -103 selects D_CtrlList[3].
                    i = Math.Abs(i) - 100;
                    k = D_CtrlList[i];
                }
                k.ShowText = editText.Text;

                if (billCheckHandler != null)
                {
                    if (IsDiscountEnabled)
                    {
                        // The flag is cleared before calling the handler so that text set by the
                        // handler does not re-enter it; the handler may set it back through the
                        // ref argument.
                        IsDiscountEnabled = false;
                        try
                        {
                            // The second argument tells the handler whether the control belongs to
                            // the master list (true) or the detail list (false).
                            if (!M_CtrlList.Contains(k))
                            {
                                // The lists and the flag are passed by ref, so the handler may
                                // replace them and the fields see the new objects afterwards.
                                billCheckHandler.ComBoxText_Change(this, false, ref k, ref M_CtrlList, ref D_CtrlList, ref IsDiscountEnabled);
                            }
                            else
                            {
                                billCheckHandler.ComBoxText_Change(this, true, ref k, ref M_CtrlList, ref D_CtrlList, ref IsDiscountEnabled);
                            }
                        }
                        catch (Exception ex)
                        {
                            FunctionSet.MessgeError(this, ex, "执行TextChanged事件时出错" + Environment.NewLine + ex.Message, "自定义溶液引用下拉框事件", BillName ?? "", true);
                            // After a handler error the rest of this event is skipped, and the
                            // flag stays false unless the handler set it before failing.
                            return;
                        }
                    }
                }

                if ("<VND>".Equals(editText.Text))
                {
                    // The comparison only matches when the InputType is exactly these two flags.
                    if (editText.InputType == (Android.Text.InputTypes.NumberFlagSigned | Android.Text.InputTypes.ClassNumber))
                    {
                        k.ShowText = "";
                        // Writing Text fires this event again; the inequality check stops the
                        // write once the text already matches.
                        if (editText.Text != k.ShowText)
                        {
                            editText.Text = k.ShowText;
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
