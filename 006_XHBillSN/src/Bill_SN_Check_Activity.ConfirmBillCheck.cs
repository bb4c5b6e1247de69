using System;
using System.Data;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Android.Util;
using Java.Util;
using Java.Lang;
using Android.Graphics.Drawables;
using Android.Runtime;
using Mono.Data.Sqlite;

using XH_Bill;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
#if REPEATED_MEMBER // the [Activity] attribute is kept on the class's main file
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region 全局变量
#if REPEATED_MEMBER // declared again in Bill_SN_Check_Activity.cs / .Fields.cs (kept there)
        protected string CheckerColumnName = "";
        private IBill_SN_Check_Activity billCheckHandler = null;

        public bool IsCheck_IsPDA = false;

        public DataRow D_SqlRow;

        protected bool M_Identity = false;

        protected bool D_Identity = false;

        public bool IsNewBill = false;

        public string BillName;

        public string Bill_XMLID;

        protected string BillData_Column = "";

        protected string M_TableName = "";

        protected string D_TableName = "";

        protected string M_TableName_CE = "";

        protected string D_TableName_CE = "";

        protected string Bill_TypeID;

        protected string Bill_TypeID_Type;

        protected string Bill_TypeColumnName;

        protected string M_ID_ColumnName;

        protected string M_ID_ColumnType;

        protected string D_M_ID_ColumnName;

        protected string D_ID_ColumnName;

        protected string M_BillNo_ColumnName = "";

        protected string D_GoodsID_ColumnName = "";

        protected string M_Insert_ColumnList = "";

        protected string D_Insert_ColumnList = "";

        protected DataTable M_DataTable = null;

        protected string M_Main_ID = "";
#endif

        #endregion

        #region  验单执行
        /// <summary>
        /// Starts a bill check. New bills and PDA checks get the trial-limit check and a question
        /// about opening bill selection; existing bills get the state and permission checks and a
        /// question about replacing the bill. Every exception is swallowed, so a failure here is
        /// silent.
        /// </summary>
        private void ConfirmBillCheck()
        {
            try
            {
                if ((IsNewBill) || (IsCheck_IsPDA))
                {
                    try
                    {
                        // If reading the trial settings throws, the check is skipped and the flow
                        // goes on as if the limit had not been reached.
                        if (FentaRix.Global_Variables.Struct_TrialVersion.IsTrial)
                        {
                            // The limit is inclusive. With ALLNumber 20 and CurrentNumber 20, no
                            // further bill is allowed.
                            if (FentaRix.Global_Variables.Struct_TrialVersion.CurrentNumber >= FentaRix.Global_Variables.Struct_TrialVersion.ALLNumber)
                            {
                                FunctionSet.MessgeError(this, null, "非常抱歉，试用版单据不能超过" + FentaRix.Global_Variables.Struct_TrialVersion.ALLNumber.ToString() + "张!", "", "", true);
                                return;
                            }
                        }
                    }
                    catch
                    {
                    }

                    // This shared flag guards against stacking dialogs. If it is already set, the
                    // call only clears it and returns without showing anything, so a repeated
                    // trigger shows no dialog and resets the guard.
                    if (CommonVariable.System_IsDialogState)
                    {
                        CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    else
                    {
                        CommonVariable.System_IsDialogState = true;
                    }

                    User_Dialog m_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    m_Dialog.SetMessage("是否要打开单据选择？");
                    // "否" saves the new bill as it stands (StopAutoUpdateAndSync); "是" clears the
                    // guard flag and opens the bill selection.
                    m_Dialog.SetButton2("否", StopAutoUpdateAndSync);
                    m_Dialog.SetButton1("是", delegate
                    {
                        CommonVariable.System_IsDialogState = false;
                        OpenBillSelector(null, null);
                    });

                    m_Dialog.Show();
                }
                else
                {
                    // The bill state is checked only when a checker column is configured. With an
                    // empty name this step is skipped entirely.
                    if (CheckerColumnName != "")
                    {
                        // This assumes M_DataTable has at least one row. An empty table throws
                        // here, and the outer catch hides it.
                        DataRow M_SqlRow = M_DataTable.Rows[0];
                        // The row is re-read from the database so the state check uses current
                        // data. If the fill returns null, the cached row is used. A non-null but
                        // empty result would throw on Rows[0].
                        DataTable M_DataTable_New = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "select * from " + M_TableName + " where " + M_ID_ColumnName +
                            "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), null, true, false);
                        if (M_DataTable_New != null)
                        {
                            M_SqlRow = M_DataTable_New.Rows[0];
                        }

                        if (!XH_Bill.User_ChangeClass.Check_Bill_State(this, M_SqlRow, BillName, CheckerColumnName))
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "该单据已被删除或被审核单据，不能验单!", "", "", true);
                            return;
                        }
                    }

                    // PDA checks skip both the permission check and the replace prompt.
                    if (!IsCheck_IsPDA)
                    {
                        if (!User_Privilege.IsBill_Change)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "你没有修改单据的权限，不能验单替换该单据!", "", "", true);
                            return;
                        }
                        
                        // This follows the same guard-flag rule as the new-bill branch. A second
                        // trigger while the flag is set only clears it.
                        if (CommonVariable.System_IsDialogState)
                        {
                            CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        else
                        {
                            CommonVariable.System_IsDialogState = true;
                        }

                        User_Dialog m_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        m_Dialog.SetMessage("是否把单据替换成验单的单据？");
                        // "替换" runs StartUploadWithProgress, which writes the checked bill over the
                        // stored one; "不替换" only clears the guard flag.
                        m_Dialog.SetButton2("不替换", delegate
                        {
                            CommonVariable.System_IsDialogState = false;
                        });
                        m_Dialog.SetButton1("替换", StartUploadWithProgress);

                        m_Dialog.Show();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Event handler that opens BillSelect_SN_Activity in bill-check mode. It passes the table
        /// and column settings through a Bundle, using the field names as keys.
        /// </summary>
        private void OpenBillSelector(object sender, EventArgs e)
        {
            try
            {
                Intent m_Intent = new Intent(this, typeof(BillSelect_SN_Activity));
                Bundle m_Bundle = new Bundle();
                m_Bundle.PutString("BillName", BillName);
                m_Bundle.PutString("Bill_XMLID", Bill_XMLID);
                m_Bundle.PutString("Bill_TypeColumnName", Bill_TypeColumnName);
                m_Bundle.PutString("Bill_TypeID", Bill_TypeID);
                m_Bundle.PutString("Bill_TypeID_Type", Bill_TypeID_Type);
                m_Bundle.PutString("M_TableName", M_TableName);
                m_Bundle.PutString("M_TableName_CE", M_TableName_CE);
                m_Bundle.PutString("D_TableName", D_TableName);
                m_Bundle.PutString("D_TableName_CE", D_TableName_CE);
                m_Bundle.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
                m_Bundle.PutString("M_ID_ColumnName", M_ID_ColumnName);
                m_Bundle.PutString("M_ID_ColumnType", M_ID_ColumnType);
                m_Bundle.PutString("M_BillNo_ColumnName", M_BillNo_ColumnName);
                m_Bundle.PutString("D_ID_ColumnName", D_ID_ColumnName);
                m_Bundle.PutString("M_Insert_ColumnList", M_Insert_ColumnList);
                m_Bundle.PutString("D_Insert_ColumnList", D_Insert_ColumnList);
                m_Bundle.PutBoolean("M_Identity", M_Identity);
                m_Bundle.PutBoolean("D_Identity", D_Identity);
                m_Bundle.PutString("BillData_Column", BillData_Column);

                m_Bundle.PutBoolean("Is_Bill_Check", true);
                // D_SqlRow must be set and must have a Bill_Code column. Otherwise this throws,
                // and the catch below reports the error.
                m_Bundle.PutString("Bill_CheckNo", D_SqlRow["Bill_Code"].ToString());
                m_Bundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);

                bool M_Return = true;
                // An optional handler may edit the Bundle through the ref parameter, or cancel
                // navigation by returning false. If the handler throws, the error is ignored and
                // navigation goes ahead with M_Return still true.
                if (billCheckHandler != null)
                {
                    try
                    {
                        M_Return = billCheckHandler.Goto_SelectBill(this, BillName, ref m_Bundle);
                    }
                    catch
                    {
                    }
                }

                if (M_Return)
                {
                    m_Intent.PutExtras(m_Bundle);
                    // Request code 1 identifies this result when the selection screen returns.
                    StartActivityForResult(m_Intent, 1);
                }
            }
            catch (System.Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "choise_", BillName + "_Show failed！", true);
            }
        }
        #endregion
    }
}
