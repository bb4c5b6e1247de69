/*
 * Starts a new bill on the bill screen and lets the user show or hide the detail entry panel. The
 * new-bill click first rebuilds the server connection when the device is not a PDA. If detail rows
 * are already loaded, it asks whether to save and hands the answer to other handlers. Otherwise it
 * empties the local SQLite working tables and calls Enter_NewOrderBill. Enter_NewOrderBill clears
 * the form, checks the add-new right and fills the bill number, date, operator and the default
 * supplier, client, employee and warehouse. It then runs the configured after-new hook and
 * remembers the generated number in AutoBillNumber.
 */
using System;
using System.Data;
using Android.App;
using Android.Views;
using Android.Widget;
using FentaRix;
using XH_Bill;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
    /// <summary>
    /// 单据管理
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// Handles the new-bill button. Unsaved detail rows in D_DataTable lead to a save prompt
        /// instead of a new bill. An empty or null detail table leads straight to clearing the
        /// local tables and creating the bill.
        /// </summary>
        private void OnNewBillClick(object sender, EventArgs e)
        {
            try
            {
                // Only the non-PDA path talks to SQL Server here, so the PDA mode skips the
                // rebuild.
                if (!CommonVariable.System_IsPDA)
                {
                    FunctionSet.ReSet_SqlServer_Connection(); // 重建 SQL Server 连接与事务
                }

                if (D_DataTable != null && D_DataTable.Rows.Count > 0)
                {
                    //如果明细不为空，则提示是否保存
                    if (CommonVariable.System_IsDialogState)
                    {
                        // System_IsDialogState is a re-entry guard shared through CommonVariable.
                        // The first click sets it and opens the dialog. A later click that finds
                        // it still set resets it to false and returns without opening a second
                        // dialog.
                        CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    CommonVariable.System_IsDialogState = true;

                    // The prompt does not create the bill itself. "Yes" goes to the shared handler
                    // ButtonHandlers.Instance.OnAction12, and "No" goes to OnTemporaryDeleteClick,
                    // so any follow-up to the new bill depends on those handlers.
                    User_Dialog VMessBox = new User_Dialog(this, Resource.Style.MyDialog);

                    VMessBox.SetMessage("确定要保存单据吗？");
                    VMessBox.SetButton1("是", ButtonHandlers.Instance.OnAction12);
                    VMessBox.SetButton2("否", OnTemporaryDeleteClick);
                    VMessBox.Show();
                }
                else
                {
                    // With no detail rows left, the local SQLite copies of the detail table are
                    // emptied before the new bill starts. The statements join D_TableName_CE with
                    // suffixes read from stored resource strings. The last argument and the 60 are
                    // passed through to Sqlite_ExecuteNonQuery unchanged.
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.NULL, @"DELETE FROM " + D_TableName_CE + Licensing.Core.ResourceStrings.ReadStoredString(5884), false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.NULL, @"DELETE FROM " + D_TableName_CE + Licensing.Core.ResourceStrings.ReadStoredString(5904), false, 60, false, true);

                    // The serial-number working table is emptied only when a serial privilege
                    // exists, its SN_Type is non-zero and it names a local table.
                    if (SN_Privilege != null && SN_Privilege.SN_Type != 0 && SN_Privilege.SN_TableName_CE != "")
                    {
                        FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.NULL, @"DELETE FROM " + SN_Privilege.SN_TableName_CE + Licensing.Core.ResourceStrings.ReadStoredString(5884), false, 60, false, true);
                    }

                    Enter_NewOrderBill(); // 新增单据

                }
            }
            catch (Exception ex)
            {
                // Any failure in this handler, including in the SQLite deletes or
                // Enter_NewOrderBill's own outer catch path, is reported with the reconnect
                // message and shown on this activity.
                FunctionSet.MessgeError(this, ex, "", "", BillName + "-重建连接异常！", true);
            }
        }

        /// <summary>
        /// 　－　新建单据
        /// </summary>
        public void Enter_NewOrderBill()
        {
            // Resets the screen for a new bill. The order matters: the clears run before the
            // permission check, so a user without the add-new right is left with an empty form and
            // an error. Number, date and operator come next, then each lookup field, then the
            // after-new hook, which therefore sees the filled defaults.
            try
            {
                // Master controls are cleared with true and the detail control values and detail
                // UI with false; the flags are passed through to the clear methods as given.
                Clear_M_CtrlListText(true);
                Clear_D_CtrlListText_Value(false);
                Clear_D_CtrlListText_UI(false);

                // Returning here leaves IsNewBill and the title unchanged, so the screen is not
                // marked as a new bill.
                if (!User_Privilege.IsBill_AddNew)
                {
                    FunctionSet.MessgeError(this, null, "用户无权新建单据！\n \n请登录具有权限的帐套后，再进行操作。", "", "", true);
                    return;
                }

                IsCheck_IsPDA = false; //选择框默认选择状态恢复

                // IsNewBill marks the screen as holding an unsaved new bill for the rest of the
                // activity.
                IsNewBill = true;
                // The PDA title is kept short. The other layout appends the logged-in operator as
                // "[OpenID.OpenName]".
                if (CommonVariable.System_IsPDA)
                {
                    Title = BillName + "(新单)";
                }
                else
                {
                    Title = BillName + "〖新单〗" + "[" + CommonVariable.OpenID + "." + CommonVariable.OpenName + "]";
                }

                //编号
                if (Ctrl_Bill_Number != null)
                {
                    // The number comes from NewOrderNo using the master table names and the
                    // bill-number column. It is stored in ShowText first and then copied into the
                    // EditText.
                    Ctrl_Bill_Number.ShowText = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID,
                        M_BillNo_ColumnName, M_TableName, M_TableName_CE, null, null, null, false, null, null, null, null);
                    ((EditText)Ctrl_Bill_Number.CtrlName).Selected = true;
                    // The text is written only when it differs, which avoids re-firing Android
                    // text-change listeners for an unchanged value. The same pattern is used for
                    // every field below.
                    if (((EditText)Ctrl_Bill_Number.CtrlName).Text != Ctrl_Bill_Number.ShowText)
                    {
                        ((EditText)Ctrl_Bill_Number.CtrlName).Text = Ctrl_Bill_Number.ShowText;
                    }
                }

                //日期
                if (Ctrl_Bill_DateTime != null)
                {
                    // The date format follows the configured control name, compared
                    // case-insensitively. "Date" gives the current date as yyyy-MM-dd.
                    if (Ctrl_Bill_DateTime.Ctrl_DataRow["Name"].ToString().ToUpper() == "Date".ToUpper())
                    {
                        Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString("yyyy-MM-dd");

                        if (((EditText)Ctrl_Bill_DateTime.CtrlName).Text != Ctrl_Bill_DateTime.ShowText)
                        {
                            ((EditText)Ctrl_Bill_DateTime.CtrlName).Text = Ctrl_Bill_DateTime.ShowText;
                        }
                    }
                    else if (Ctrl_Bill_DateTime.Ctrl_DataRow["Name"].ToString().ToUpper() == "CDate".ToUpper())
                    {
                        // "CDate" keeps the time as well, for example 2024-03-05 14:07:09 rather
                        // than 2024-03-05.
                        Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                        if (((EditText)Ctrl_Bill_DateTime.CtrlName).Text != Ctrl_Bill_DateTime.ShowText)
                        {
                            ((EditText)Ctrl_Bill_DateTime.CtrlName).Text = Ctrl_Bill_DateTime.ShowText;
                        }
                    }
                    else
                    {
                        // Any other name falls back to DateTime.Today in date-only form.
                        Ctrl_Bill_DateTime.ShowText = System.DateTime.Today.ToString("yyyy-MM-dd");

                        if (((EditText)Ctrl_Bill_DateTime.CtrlName).Text != Ctrl_Bill_DateTime.ShowText)
                        {
                            ((EditText)Ctrl_Bill_DateTime.CtrlName).Text = Ctrl_Bill_DateTime.ShowText;
                        }
                    }
                }

                //操作员default
                if (Ctrl_Bill_Creater != null)
                {
                    Ctrl_Bill_Creater.ShowText = CommonVariable.OpenName;
                    if (((EditText)Ctrl_Bill_Creater.CtrlName).Text != Ctrl_Bill_Creater.ShowText)
                    {
                        ((EditText)Ctrl_Bill_Creater.CtrlName).Text = Ctrl_Bill_Creater.ShowText;
                    }
                }

                //供应商default

                if (Ctrl_Bill_Supplier != null)
                {
                    // Supplier, client, employee and warehouse all follow the same steps. They
                    // start from the control's current ID and text, so a value kept from the
                    // previous bill survives if it still resolves.
                    string R_Text = Ctrl_Bill_Supplier.ReturnID;
                    string S_Text = Ctrl_Bill_Supplier.ShowText;

                    // A current ID of "全部" (all) is a filter value, not a usable supplier, so it
                    // is treated as empty.
                    if (R_Text.ToUpper() == "全部".ToUpper())
                    {
                        R_Text = "";
                    }
                    // An empty ID is replaced by the configured default ID and name for the
                    // supplier key.
                    if (string.IsNullOrWhiteSpace(R_Text))
                    {
                        R_Text = FunctionSet.Get_DefValue_ID("供应商");
                        S_Text = FunctionSet.Get_DefValue("供应商");
                    }
                    // Only a non-empty ID is checked against the data source; an empty one leaves
                    // the control as the clear step left it.
                    if (!string.IsNullOrWhiteSpace(R_Text))
                    {
                        string SelectSQL = Ctrl_Bill_Supplier.Ctrl_DataRow["SelectSQL"].ToString();
                        // KeyID holds two comma-separated field names, ID first and display name
                        // second. For example, "FID,FName" gives Field_ID = FID and Field_Name =
                        // FName; a KeyID without a comma makes index 1 throw.
                        string Field_ID = Ctrl_Bill_Supplier.Ctrl_DataRow["KeyID"].ToString().Split(new char[] { ',' })[0].ToString();
                        string Field_Name = Ctrl_Bill_Supplier.Ctrl_DataRow["KeyID"].ToString().Split(new char[] { ',' })[1].ToString();

                        // The configured SelectSQL is first passed through the bill's
                        // before-select hook, which receives the current control lists and row.
                        SelectSQL = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Supplier, SelectSQL, false, this.SelectRow);

                        // The hook's query is wrapped as subquery c and filtered on both the ID
                        // and the name. The ID is inserted unquoted. The name is quoted with
                        // single quotes doubled, so A'B becomes 'A''B'.
                        SelectSQL = "select * from (" + SelectSQL + ") c where " + Field_ID + "=" + R_Text + " And " + Field_Name + "='" + (S_Text ?? "").Replace("'", "''") + "' ";
                        DataTable S_DataTable = FunctionSet.ExecuteFill(this, SelectSQL, null, false, false);
                        // When ExecuteFill returns null, the control is not touched. R_Text stays
                        // non-empty, so M_Ctrl_SetValue below still runs with the control's
                        // existing values.
                        if (S_DataTable != null)
                        {
                            if (S_DataTable.Rows.Count > 0)
                            {
                                // A match takes the ID and name and keeps the first row as
                                // Ctrl_SelectDataRow for later field lookups.
                                Ctrl_Bill_Supplier.ReturnID = R_Text;
                                Ctrl_Bill_Supplier.ShowText = S_Text;
                                Ctrl_Bill_Supplier.Ctrl_SelectDataRow = S_DataTable.Rows[0];
                                if (((EditText)Ctrl_Bill_Supplier.CtrlName).Text != S_Text)
                                {
                                    ((EditText)Ctrl_Bill_Supplier.CtrlName).Text = S_Text;
                                }
                            }
                            else
                            {
                                // No match means the default or previous value is no longer valid.
                                // ID, text and selected row are all cleared, which also skips
                                // M_Ctrl_SetValue.
                                R_Text = "";
                                S_Text = "";
                                Ctrl_Bill_Supplier.ShowText = S_Text;
                                Ctrl_Bill_Supplier.ReturnID = R_Text;
                                Ctrl_Bill_Supplier.Ctrl_SelectDataRow = null;
                                if (((EditText)Ctrl_Bill_Supplier.CtrlName).Text != S_Text)
                                {
                                    ((EditText)Ctrl_Bill_Supplier.CtrlName).Text = S_Text;
                                }
                            }
                        }
                    }
                    // M_Ctrl_SetValue pushes the chosen supplier into the other master controls
                    // through M_CtrlList, and only runs for a non-empty ID.
                    if (!string.IsNullOrWhiteSpace(R_Text))
                    {
                        M_Ctrl_SetValue(Ctrl_Bill_Supplier, ref M_CtrlList);
                    }

                }

                //客户default
                if (Ctrl_Bill_Client != null)
                {

                    // Same resolution as the supplier, using the client default key.
                    string R_Text = Ctrl_Bill_Client.ReturnID;
                    string S_Text = Ctrl_Bill_Client.ShowText;

                    if (R_Text.ToUpper() == "全部".ToUpper())
                    {
                        R_Text = "";
                    }
                    if (string.IsNullOrWhiteSpace(R_Text))
                    {
                        R_Text = FunctionSet.Get_DefValue_ID("客户");
                        S_Text = FunctionSet.Get_DefValue("客户");
                    }
                    if (!string.IsNullOrWhiteSpace(R_Text))
                    {
                        string SelectSQL = Ctrl_Bill_Client.Ctrl_DataRow["SelectSQL"].ToString();
                        string Field_ID = Ctrl_Bill_Client.Ctrl_DataRow["KeyID"].ToString().Split(new char[] { ',' })[0].ToString();
                        string Field_Name = Ctrl_Bill_Client.Ctrl_DataRow["KeyID"].ToString().Split(new char[] { ',' })[1].ToString();

                        SelectSQL = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Client, SelectSQL, false, this.SelectRow);

                        SelectSQL = "select * from (" + SelectSQL + ") c where " + Field_ID + "=" + R_Text + " And " + Field_Name + "='" + (S_Text ?? "").Replace("'", "''") + "' ";
                        DataTable S_DataTable = FunctionSet.ExecuteFill(this, SelectSQL, null, false, false);
                        if (S_DataTable != null)
                        {
                            if (S_DataTable.Rows.Count > 0)
                            {
                                Ctrl_Bill_Client.ReturnID = R_Text;
                                Ctrl_Bill_Client.ShowText = S_Text;
                                Ctrl_Bill_Client.Ctrl_SelectDataRow = S_DataTable.Rows[0];
                                if (((EditText)Ctrl_Bill_Client.CtrlName).Text != S_Text)
                                {
                                    ((EditText)Ctrl_Bill_Client.CtrlName).Text = S_Text;
                                }
                            }
                            else
                            {
                                R_Text = "";
                                S_Text = "";
                                Ctrl_Bill_Client.ReturnID = R_Text;
                                Ctrl_Bill_Client.ShowText = S_Text;
                                Ctrl_Bill_Client.Ctrl_SelectDataRow = null;
                                if (((EditText)Ctrl_Bill_Client.CtrlName).Text != S_Text)
                                {
                                    ((EditText)Ctrl_Bill_Client.CtrlName).Text = S_Text;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(R_Text))
                    {
                        M_Ctrl_SetValue(Ctrl_Bill_Client, ref M_CtrlList);
                    }
                }

                //职工default
                if (Ctrl_Bill_Emp != null)
                {
                    // Same resolution as the supplier, using the employee default key.
                    string R_Text = Ctrl_Bill_Emp.ReturnID;
                    string S_Text = Ctrl_Bill_Emp.ShowText;

                    if (R_Text.ToUpper() == "全部".ToUpper())
                    {
                        R_Text = "";
                    }
                    if (string.IsNullOrWhiteSpace(R_Text))
                    {
                        R_Text = FunctionSet.Get_DefValue_ID("职工");
                        S_Text = FunctionSet.Get_DefValue("职工");
                    }
                    // The employee has an extra fallback: with no stored default, the logged-in
                    // operator's OpenID and OpenName are used before the lookup.
                    if (string.IsNullOrWhiteSpace(R_Text))
                    {
                        R_Text = CommonVariable.OpenID;
                        S_Text = CommonVariable.OpenName;
                    }
                    if (!string.IsNullOrWhiteSpace(R_Text))
                    {
                        string SelectSQL = Ctrl_Bill_Emp.Ctrl_DataRow["SelectSQL"].ToString();
                        string Field_ID = Ctrl_Bill_Emp.Ctrl_DataRow["KeyID"].ToString().Split(new char[] { ',' })[0].ToString();
                        string Field_Name = Ctrl_Bill_Emp.Ctrl_DataRow["KeyID"].ToString().Split(new char[] { ',' })[1].ToString();

                        SelectSQL = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Emp, SelectSQL, false, this.SelectRow);

                        SelectSQL = "select * from (" + SelectSQL + ") c where " + Field_ID + "=" + R_Text + " And " + Field_Name + "='" + (S_Text ?? "").Replace("'", "''") + "' ";
                        DataTable S_DataTable = FunctionSet.ExecuteFill(this, SelectSQL, null, false, false);
                        if (S_DataTable != null)
                        {
                            if (S_DataTable.Rows.Count > 0)
                            {
                                Ctrl_Bill_Emp.ReturnID = R_Text;
                                Ctrl_Bill_Emp.ShowText = S_Text;
                                Ctrl_Bill_Emp.Ctrl_SelectDataRow = S_DataTable.Rows[0];
                                if (((EditText)Ctrl_Bill_Emp.CtrlName).Text != S_Text)
                                {
                                    ((EditText)Ctrl_Bill_Emp.CtrlName).Text = S_Text;
                                }
                            }
                            else
                            {
                                R_Text = "";
                                S_Text = "";
                                Ctrl_Bill_Emp.ShowText = S_Text;
                                Ctrl_Bill_Emp.ReturnID = R_Text;
                                Ctrl_Bill_Emp.Ctrl_SelectDataRow = null;
                                if (((EditText)Ctrl_Bill_Emp.CtrlName).Text != S_Text)
                                {
                                    ((EditText)Ctrl_Bill_Emp.CtrlName).Text = S_Text;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(R_Text))
                    {
                        M_Ctrl_SetValue(Ctrl_Bill_Emp, ref M_CtrlList);
                    }
                }

                //仓库default
                if (Ctrl_Bill_Stock != null)
                {
                    // Same resolution as the supplier; the default is read under the
                    // warehouse-management key.
                    string R_Text = Ctrl_Bill_Stock.ReturnID;
                    string S_Text = Ctrl_Bill_Stock.ShowText;

                    if (R_Text.ToUpper() == "全部".ToUpper())
                    {
                        R_Text = "";
                    }
                    if (string.IsNullOrWhiteSpace(R_Text))
                    {
                        R_Text = FunctionSet.Get_DefValue_ID("仓库管理");
                        S_Text = FunctionSet.Get_DefValue("仓库管理");
                    }

                    if (!string.IsNullOrWhiteSpace(R_Text))
                    {
                        string SelectSQL = Ctrl_Bill_Stock.Ctrl_DataRow["SelectSQL"].ToString();
                        string Field_ID = Ctrl_Bill_Stock.Ctrl_DataRow["KeyID"].ToString().Split(new char[] { ',' })[0].ToString();
                        string Field_Name = Ctrl_Bill_Stock.Ctrl_DataRow["KeyID"].ToString().Split(new char[] { ',' })[1].ToString();

                        SelectSQL = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Stock, SelectSQL, false, this.SelectRow);

                        SelectSQL = "select * from (" + SelectSQL + ") c where " + Field_ID + "=" + R_Text + " And " + Field_Name + "='" + (S_Text ?? "").Replace("'", "''") + "' ";
                        DataTable S_DataTable = FunctionSet.ExecuteFill(this, SelectSQL, null, false, false);
                        if (S_DataTable != null)
                        {
                            if (S_DataTable.Rows.Count > 0)
                            {
                                Ctrl_Bill_Stock.ReturnID = R_Text;
                                Ctrl_Bill_Stock.ShowText = S_Text;
                                Ctrl_Bill_Stock.Ctrl_SelectDataRow = S_DataTable.Rows[0];
                                if (((EditText)Ctrl_Bill_Stock.CtrlName).Text != S_Text)
                                {
                                    ((EditText)Ctrl_Bill_Stock.CtrlName).Text = S_Text;
                                }
                            }
                            else
                            {
                                R_Text = "";
                                S_Text = "";
                                Ctrl_Bill_Stock.ShowText = S_Text;
                                Ctrl_Bill_Stock.ReturnID = R_Text;
                                Ctrl_Bill_Stock.Ctrl_SelectDataRow = null;
                                if (((EditText)Ctrl_Bill_Stock.CtrlName).Text != S_Text)
                                {
                                    ((EditText)Ctrl_Bill_Stock.CtrlName).Text = S_Text;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(R_Text))
                    {
                        M_Ctrl_SetValue(Ctrl_Bill_Stock, ref M_CtrlList);
                    }
                }

                //运行 新单后判断；
                try
                {
                    // The after-new hook runs after all defaults are set and may change the master
                    // or detail control lists through the ref arguments.
                    User_ChangeClass.Bill_New_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, false);
                }
                catch (Exception ex)
                {
                    // The hook's failure is rethrown with its name and the original as inner
                    // exception, so the outer catch reports which step failed.
                    throw new Exception("运行 - 新单后判断（Bill_New_After_Judge）时异常：" + ex.Message, ex);
                }

                if (Ctrl_Bill_Number != null)
                {
                    // AutoBillNumber is read after the hook, so it records the number as the hook
                    // left it. Without a number control it keeps its previous value.
                    AutoBillNumber = Ctrl_Bill_Number.ShowText;
                }

            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + "-新增单据时异常！", true);
            }
        }

        /// <summary>
        /// Toggles the detail entry panel. GroupState2 true means the panel is currently shown and
        /// is about to be hidden.
        /// </summary>
        private void ToggleGroupLayout(object sender, EventArgs e)
        {
            // Hiding the panel checks Check_Barcode, switches the icon to Group1 and gives the
            // goods list the freed space: a height of 545 instead of 450, scaled by
            // GetAndroid_Height.
            if (GroupState2)
            {
                Check_Barcode.Checked = true;
                backImageButton.SetImageResource(FentaRix.Resource.Drawable.Group1);
                DetailLayout.Visibility = ViewStates.Gone;
                if (Global_Variables.Is_DataGridView)
                {
                    // Only the list actually in use, grid or list view as chosen by
                    // Is_DataGridView, is resized.
                    GridView1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(545);
                }
                else
                {
                    Goods_ListView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(545);
                }

            }
            else
            {
                // Showing the panel reverses each step: unchecks the barcode box, uses the Group2
                // icon and shrinks the list back to 450.
                Check_Barcode.Checked = false;
                backImageButton.SetImageResource(FentaRix.Resource.Drawable.Group2);
                DetailLayout.Visibility = ViewStates.Visible;
                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(450);
                }
                else
                {
                    Goods_ListView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(450);
                }
            }
            // The flag is flipped last, so the next click takes the opposite branch.
            GroupState2 = !GroupState2;
        }
    }
}
