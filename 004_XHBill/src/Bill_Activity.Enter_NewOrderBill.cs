/*
 * Resets the bill screen for a new bill and fills its header controls. After a privilege check, it
 * marks the bill as new, titles the screen, generates the bill number, and stamps the date and
 * creator. For supplier, client, salesperson and stock, it resolves an ID (the current value, else
 * a configured default), confirms it with a database query, and binds dependent controls. A user
 * hook runs last, and the generated number is kept in AutoBillNumber; any exception ends the
 * sequence and is shown through MessgeError. ImageBtn1_Click toggles between the barcode-entry
 * layout and the detail-panel layout, flipping GroupState2 on each call.
 */
using System;
using System.Data;
using System.Linq;
using Android.Util;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 新单据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Enter_NewOrderBill()
        {
            // Everything below runs inside one try, so any exception, including one from a null
            // ReturnID or a TableName without a comma, stops the remaining steps and is shown by
            // the outer MessgeError.
            try
            {
                // The form is cleared before the privilege check, so a user without add rights
                // still ends up with empty master and detail controls.
                this.Clear_M_CtrlListText(true);
                this.Clear_D_CtrlListText_Value(false, 0);
                this.Clear_D_CtrlListText_UI(false, 0);
                // When IsBill_AddNew is false the error is shown and the method returns before
                // IsNewBill, the title or any default is set.
                if (!User_Privilege.IsBill_AddNew)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "新单权限受限,请联系管理员", "", "", true);
                    return;
                }
                this.IsCheck_IsPDA = false;
                this.IsNewBill = true;
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    this.Title = this.BillName + "_移动版";
                }
                else
                {
                    this.Title = this.BillName + "_单机版";
                }
                // NewOrderNo builds the number from the bill name, type ID, bill-number column and
                // both table names; the EditText is written only when its text differs, which
                // avoids raising text-change events for an unchanged value.
                if (this.Ctrl_Bill_Number != null)
                {
                    //生成单据号
                    this.Ctrl_Bill_Number.ShowText = User_ChangeClass.NewOrderNo(this, this.BillName, this.Bill_TypeID, this.M_BillNo_ColumnName, this.M_TableName, this.M_TableName_CE);
                    (this.Ctrl_Bill_Number.CtrlName as EditText).Selected = true;
                    if ((this.Ctrl_Bill_Number.CtrlName as EditText).Text != this.Ctrl_Bill_Number.ShowText)
                    {
                        (this.Ctrl_Bill_Number.CtrlName as EditText).Text = this.Ctrl_Bill_Number.ShowText;
                    }
                }
                if (this.Ctrl_Bill_DateTime != null)
                {
                    // SelectFlag is compared case-insensitively by upper-casing both sides.
                    // "DateTimeNow" stamps the date and time to the second, and "DateTime" stamps
                    // today's date in the fixed 年月日 pattern. Any other value, including empty,
                    // uses the configured System_DateTimeFormat; a DBNull SelectFlag gives an
                    // empty string and so takes that last branch.
                    if (this.Ctrl_Bill_DateTime.Ctrl_DataRow["SelectFlag"].ToString().ToUpper() == ("DateTimeNow").ToUpper())
                    {
                        //日期时间
                        this.Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                        if ((this.Ctrl_Bill_DateTime.CtrlName as EditText).Text != this.Ctrl_Bill_DateTime.ShowText)
                        {
                            (this.Ctrl_Bill_DateTime.CtrlName as EditText).Text = this.Ctrl_Bill_DateTime.ShowText;
                        }
                    }
                    else if (this.Ctrl_Bill_DateTime.Ctrl_DataRow["SelectFlag"].ToString().ToUpper() == ("DateTime").ToUpper())
                    {
                        //日期
                        this.Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString("yyyy年MM月dd日");
                        if ((this.Ctrl_Bill_DateTime.CtrlName as EditText).Text != this.Ctrl_Bill_DateTime.ShowText)
                        {
                            (this.Ctrl_Bill_DateTime.CtrlName as EditText).Text = this.Ctrl_Bill_DateTime.ShowText;
                        }
                    }
                    else
                    {
                         //日期
                        this.Ctrl_Bill_DateTime.ShowText = System.DateTime.Today.ToString(FentaRix.Global_Variables.CommonVariable.System_DateTimeFormat);
                        if ((this.Ctrl_Bill_DateTime.CtrlName as EditText).Text != this.Ctrl_Bill_DateTime.ShowText)
                        {
                            (this.Ctrl_Bill_DateTime.CtrlName as EditText).Text = this.Ctrl_Bill_DateTime.ShowText;
                        }
                    }
                }
                // The creator field always takes CommonVariable.OpenName, overwriting any earlier
                // value.
                if (this.Ctrl_Bill_Creater != null)
                {
                    //制单人
                    this.Ctrl_Bill_Creater.ShowText = FentaRix.Global_Variables.CommonVariable.OpenName;
                    if ((this.Ctrl_Bill_Creater.CtrlName as EditText).Text != this.Ctrl_Bill_Creater.ShowText)
                    {
                        (this.Ctrl_Bill_Creater.CtrlName as EditText).Text = this.Ctrl_Bill_Creater.ShowText;
                    }
                }
                // Supplier, client, salesperson and stock all follow one sequence. Take the
                // control's current ReturnID and ShowText, treat "NewRecord" in any case as empty,
                // and fall back to the configured default. Then confirm the ID with a query and
                // bind dependent controls.
                if (this.Ctrl_Bill_Supplier != null)
                {
                    string ID = this.Ctrl_Bill_Supplier.ReturnID;
                    string ShowText = this.Ctrl_Bill_Supplier.ShowText;
                    // ReturnID must be non-null here: ToUpper on null throws, and the outer catch
                    // reports it as a new-bill error.
                    if (ID.ToUpper() == ("NewRecord").ToUpper())
                    {
                        ID = "";
                    }
                    //供应商
                    if (string.IsNullOrWhiteSpace(ID))
                    {
                        //供应商
                        ID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Sup");
                        ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Sup");
                    }
                    if (!string.IsNullOrWhiteSpace(ID))
                    {
                        // TableName holds "master,detail"; for "A,B" the master is "A" and the
                        // detail is "B", and a value without a comma makes index [1] throw.
                        string tableName = this.Ctrl_Bill_Supplier.Ctrl_DataRow["TableName"].ToString();
                        string tableName_Master = this.Ctrl_Bill_Supplier.Ctrl_DataRow["TableName"].ToString().Split(',')[0].ToString();
                        // The master and detail names are taken here, before
                        // Bill_Select_Before_Judge may return a different table expression or
                        // change the lists and the control through ref; they are not recomputed
                        // after it.
                        string tableName_Detail = this.Ctrl_Bill_Supplier.Ctrl_DataRow["TableName"].ToString().Split(',')[1].ToString();
                        //执行查找前的自行事件
                        tableName = User_ChangeClass.Bill_Select_Before_Judge(this, BillName
                            , Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref this.Ctrl_Bill_Supplier, tableName, false, SelectRow);

                        // ID goes straight into both IN lists, so it must already be valid list
                        // text: an ID of 12 gives "Supplier_ID in (12)" for both the master and
                        // the detail table.
                        string sql = " select * from " + tableName + " m where " + tableName_Master + ".Supplier_ID in (" + ID + ") AND " + tableName_Detail + ".Supplier_ID in (" + ID + ") ";
                        DataTable tempTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, sql, null, false, false);
                        // When ExecuteFill returns null, neither branch runs: the control keeps
                        // its previous values, ID is still non-empty, and M_Ctrl_SetValue below
                        // still runs.
                        if (tempTable != null)
                        {
                            // Only the first row is kept as Ctrl_SelectDataRow, even when the ID
                            // list matches several.
                            if (tempTable.Rows.Count > 0)
                            {
                                this.Ctrl_Bill_Supplier.ReturnID = ID;
                                this.Ctrl_Bill_Supplier.ShowText = ShowText;
                                this.Ctrl_Bill_Supplier.Ctrl_SelectDataRow = tempTable.Rows[0];
                                if ((this.Ctrl_Bill_Supplier.CtrlName as EditText).Text != ShowText)
                                {
                                    (this.Ctrl_Bill_Supplier.CtrlName as EditText).Text = ShowText;
                                }
                            }
                            else
                            {
                                // No row means the ID is not accepted: the control is emptied and,
                                // since ID is now empty, no dependent binding follows.
                                ID = "";
                                ShowText = "";
                                this.Ctrl_Bill_Supplier.ShowText = ShowText;
                                this.Ctrl_Bill_Supplier.ReturnID = ID;
                                this.Ctrl_Bill_Supplier.Ctrl_SelectDataRow = null;
                                if ((this.Ctrl_Bill_Supplier.CtrlName as EditText).Text != ShowText)
                                {
                                    (this.Ctrl_Bill_Supplier.CtrlName as EditText).Text = ShowText;
                                }
                            }
                        }
                    }
                    // Binding runs only for an ID that survived; M_CtrlList is passed by ref, so
                    // M_Ctrl_SetValue may replace the list itself.
                    if (!string.IsNullOrWhiteSpace(ID))
                    {
                        //先绑定关联输入的
                        this.M_Ctrl_SetValue(this.Ctrl_Bill_Supplier, ref M_CtrlList);
                    }
                }
                // The client follows the same sequence, with default key "Cus" and Customer_ID in
                // the query.
                if (this.Ctrl_Bill_Client != null)
                {
                    string ID = this.Ctrl_Bill_Client.ReturnID;
                    string ShowText = this.Ctrl_Bill_Client.ShowText;
                    if (ID.ToUpper() == ("NewRecord").ToUpper())
                    {
                        ID = "";
                    }
                    //客户
                    if (string.IsNullOrWhiteSpace(ID))
                    {
                        ID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Cus");
                        ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Cus");
                    }
                    if (!string.IsNullOrWhiteSpace(ID))
                    {
                        string tableName = this.Ctrl_Bill_Client.Ctrl_DataRow["TableName"].ToString();
                        string tableName_Master = this.Ctrl_Bill_Client.Ctrl_DataRow["TableName"].ToString().Split(',')[0].ToString();
                        string tableName_Detail = this.Ctrl_Bill_Client.Ctrl_DataRow["TableName"].ToString().Split(',')[1].ToString();
                        //执行查找前的自行事件
                        tableName = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList
                            , ref this.Ctrl_Bill_Client, tableName, false, SelectRow);

                        string sql = " select * from " + tableName + " m where " + tableName_Master + ".Customer_ID in (" + ID + ") AND " + tableName_Detail + ".Customer_ID in (" + ID + ") ";
                        DataTable tempTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, sql, null, false, false);
                        if (tempTable != null)
                        {
                            if (tempTable.Rows.Count > 0)
                            {
                                this.Ctrl_Bill_Client.ReturnID = ID;
                                this.Ctrl_Bill_Client.ShowText = ShowText;
                                this.Ctrl_Bill_Client.Ctrl_SelectDataRow = tempTable.Rows[0];
                                if ((this.Ctrl_Bill_Client.CtrlName as EditText).Text != ShowText)
                                {
                                    (this.Ctrl_Bill_Client.CtrlName as EditText).Text = ShowText;
                                }
                            }
                            else
                            {
                                ID = "";
                                ShowText = "";
                                this.Ctrl_Bill_Client.ReturnID = ID;
                                this.Ctrl_Bill_Client.ShowText = ShowText;
                                this.Ctrl_Bill_Client.Ctrl_SelectDataRow = null;
                                if ((this.Ctrl_Bill_Client.CtrlName as EditText).Text != ShowText)
                                {
                                    (this.Ctrl_Bill_Client.CtrlName as EditText).Text = ShowText;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(ID))
                    {
                        //绑定关联输入的
                        this.M_Ctrl_SetValue(this.Ctrl_Bill_Client, ref M_CtrlList);
                    }
                }
                // The salesperson adds one more fallback: its own ID, then the "Emp" default, then
                // CommonVariable.OpenID with OpenName, all queried by Employee_ID.
                if (this.Ctrl_Bill_Emp != null)
                {
                    string ID = this.Ctrl_Bill_Emp.ReturnID;
                    string ShowText = this.Ctrl_Bill_Emp.ShowText;
                    if (ID.ToUpper() == ("NewRecord").ToUpper())
                    {
                        ID = "";
                    }
                    if (string.IsNullOrWhiteSpace(ID))
                    {
                        //业务员
                        ID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Emp");
                        ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Emp");
                    }
                    // Reached only when both the control's ID and the Emp default are blank.
                    if (string.IsNullOrWhiteSpace(ID))
                    {
                        //默认使用制单人
                        ID = FentaRix.Global_Variables.CommonVariable.OpenID;
                        ShowText = FentaRix.Global_Variables.CommonVariable.OpenName;
                    }
                    if (!string.IsNullOrWhiteSpace(ID))
                    {
                        string tableName = this.Ctrl_Bill_Emp.Ctrl_DataRow["TableName"].ToString();
                        string tableName_Master = this.Ctrl_Bill_Emp.Ctrl_DataRow["TableName"].ToString().Split(',')[0].ToString();
                        string tableName_Detail = this.Ctrl_Bill_Emp.Ctrl_DataRow["TableName"].ToString().Split(',')[1].ToString();
                        //执行查找前的自行事件
                        tableName = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList
                            , ref this.Ctrl_Bill_Emp, tableName, false, SelectRow);

                        string sql = " select * from " + tableName + " m where " + tableName_Master + ".Employee_ID in (" + ID + ") AND " + tableName_Detail + ".Employee_ID in (" + ID + ") ";
                        DataTable tempTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, sql, null, false, false);
                        if (tempTable != null)
                        {
                            if (tempTable.Rows.Count > 0)
                            {
                                this.Ctrl_Bill_Emp.ReturnID = ID;
                                this.Ctrl_Bill_Emp.ShowText = ShowText;
                                this.Ctrl_Bill_Emp.Ctrl_SelectDataRow = tempTable.Rows[0];
                                if ((this.Ctrl_Bill_Emp.CtrlName as EditText).Text != ShowText)
                                {
                                    (this.Ctrl_Bill_Emp.CtrlName as EditText).Text = ShowText;
                                }
                            }
                            else
                            {
                                ID = "";
                                ShowText = "";
                                this.Ctrl_Bill_Emp.ShowText = ShowText;
                                this.Ctrl_Bill_Emp.ReturnID = ID;
                                this.Ctrl_Bill_Emp.Ctrl_SelectDataRow = null;
                                if ((this.Ctrl_Bill_Emp.CtrlName as EditText).Text != ShowText)
                                {
                                    (this.Ctrl_Bill_Emp.CtrlName as EditText).Text = ShowText;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(ID))
                    {
                        //绑定关联输入的
                        this.M_Ctrl_SetValue(this.Ctrl_Bill_Emp, ref M_CtrlList);
                    }
                }
                // Stock follows the same sequence, with default key "Stk" and Stock_ID in the
                // query.
                if (this.Ctrl_Bill_Stock != null)
                {
                    string ID = this.Ctrl_Bill_Stock.ReturnID;
                    string ShowText = this.Ctrl_Bill_Stock.ShowText;
                    if (ID.ToUpper() == ("NewRecord").ToUpper())
                    {
                        ID = "";
                    }
                    //仓库
                    if (string.IsNullOrWhiteSpace(ID))
                    {
                        ID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Stk");
                        ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Stk");
                    }
                    if (!string.IsNullOrWhiteSpace(ID))
                    {
                        string tableName = this.Ctrl_Bill_Stock.Ctrl_DataRow["TableName"].ToString();
                        string tableName_Master = this.Ctrl_Bill_Stock.Ctrl_DataRow["TableName"].ToString().Split(',')[0].ToString();
                        string tableName_Detail = this.Ctrl_Bill_Stock.Ctrl_DataRow["TableName"].ToString().Split(',')[1].ToString();
                        //执行查找前的自行事件
                        tableName = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList
                            , ref this.Ctrl_Bill_Stock, tableName, false, SelectRow);

                        string sql = " select * from " + tableName + " m where " + tableName_Master + ".Stock_ID in (" + ID + ") AND " + tableName_Detail + ".Stock_ID in (" + ID + ") ";
                        DataTable tempTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, sql, null, false, false);
                        if (tempTable != null)
                        {
                            if (tempTable.Rows.Count > 0)
                            {
                                this.Ctrl_Bill_Stock.ReturnID = ID;
                                this.Ctrl_Bill_Stock.ShowText = ShowText;
                                this.Ctrl_Bill_Stock.Ctrl_SelectDataRow = tempTable.Rows[0];
                                if ((this.Ctrl_Bill_Stock.CtrlName as EditText).Text != ShowText)
                                {
                                    (this.Ctrl_Bill_Stock.CtrlName as EditText).Text = ShowText;
                                }
                            }
                            else
                            {
                                ID = "";
                                ShowText = "";
                                this.Ctrl_Bill_Stock.ShowText = ShowText;
                                this.Ctrl_Bill_Stock.ReturnID = ID;
                                this.Ctrl_Bill_Stock.Ctrl_SelectDataRow = null;
                                if ((this.Ctrl_Bill_Stock.CtrlName as EditText).Text != ShowText)
                                {
                                    (this.Ctrl_Bill_Stock.CtrlName as EditText).Text = ShowText;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(ID))
                    {
                        //绑定关联输入的
                        this.M_Ctrl_SetValue(this.Ctrl_Bill_Stock, ref M_CtrlList);
                    }
                }
                // The after-new hook runs once all defaults are bound; its exception is rethrown
                // with a prefixed message and the inner exception kept, and the outer catch then
                // shows it under the bill name.
                try
                {
                    User_ChangeClass.Bill_New_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, false);
                }
                catch (Exception exa)
                {
                    throw new Exception("注册新单后判断处理控件时错误," + exa.Message, exa);
                }
                // AutoBillNumber is set last, so any earlier exception leaves it at its previous
                // value.
                if (this.Ctrl_Bill_Number != null)
                {
                    this.AutoBillNumber = this.Ctrl_Bill_Number.ShowText;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported here and not rethrown to the caller.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "新单错误.", true);
            }
        }
        /// <summary>
        /// 切换条码输入丶列表视图的显示情况
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImageBtn1_Click(object sender, System.EventArgs e)
        {
            // When GroupState2 is true, the detail panel is hidden, barcode input is checked, icon
            // Group1 is shown and the item list grows to GetAndroid_Height(545); when false, the
            // panel is shown with icon Group2 and height 450. Only the view chosen by
            // Is_DataGridView is resized.
            if (this.GroupState2)
            {
                this.Check_Barcode.Checked = true;
                this.D_ImageBtn1.SetImageResource(FentaRix.Resource.Drawable.Group1);
                this.Main_Panel_D.Visibility = Android.Views.ViewStates.Gone;
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    this.GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(545);
                }
                else
                {
                    this.Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(545);
                }
            }
            else
            {
                this.Check_Barcode.Checked = false;
                this.D_ImageBtn1.SetImageResource(FentaRix.Resource.Drawable.Group2);
                this.Main_Panel_D.Visibility = Android.Views.ViewStates.Visible;
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    this.GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                }
                else
                {
                    this.Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                }
            }
            // Flipping after the branch makes clicks alternate: a click with true hides the panel
            // and sets false, so the next click shows it again.
            this.GroupState2 = !this.GroupState2;
        }
    }
}
