/*
 * Handles the "add new bill" button and gets the bill screen ready for a new entry. The click
 * handler asks before discarding unsaved detail rows, using CommonVariable.System_IsDialogState as
 * a toggle shared across clicks. Enter_NewOrderBill clears the master and detail controls and
 * checks the add-new privilege. It then fills in the default bill number, date and creator. Next
 * it resolves the supplier, client, employee and stock fields: each one is checked against its
 * lookup table before linked fields are filled. A custom hook runs last, and the final bill number
 * is saved into AutoBillNumber. Group1 switches the layout between showing the grids and the
 * detail panel.
 */
using System;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Database;
using Android.App;
using Android.Content;
using Android.OS;
using FentaRix;
using Android.Text;
using static FentaRix.Struct_Class;
using System.Data;
using static FentaRix.Global_Variables;


namespace XH_Bill
{
    /// <summary>
    /// 单据管理基类   2018年3月9日
    /// </summary>
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 点击单据【添加新单】：若明细为空，则直接清空界面控件；
        /// 若明细不为空，则第一次点击当前按钮进行询问是否清空界面；
        /// 第二次点击直接清空界面控件
        /// </summary>
        private void btn_Main_Bill_Add_Click(object sender, EventArgs e)
        {
            // The prompt appears only when D_DataTable has rows. With no detail rows, the screen
            // is cleared straight away.
            try
            {
                //判断是否弹出提醒窗口
                if (D_DataTable != null && D_DataTable.Rows.Count > 0)
                {
                    //判断是否已经弹出过窗口
                    if (CommonVariable.System_IsDialogState)
                    {
                        //说明已弹出过该窗口
                        CommonVariable.System_IsDialogState = false;
                        // When the flag is already set, the click only clears the flag and
                        // returns, so nothing is cleared on this click.
                        return;
                    }
                    else
                    {
                        CommonVariable.System_IsDialogState = true;
                        User_Dialog MyDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        MyDialog.SetMessage("当前界面存在没有保存的字段值,若进行添加新单操作，界面将清空，您确定要添加新单吗？");
                        // Button1 clears the flag. Button2 runs the new-bill reset but leaves the
                        // flag set, so the next click after confirming only clears the flag.
                        MyDialog.SetButton1(Resource.Id.button1, (See, E) =>
                            {
                                CommonVariable.System_IsDialogState = false;
                            });
                        MyDialog.SetButton2(Resource.Id.button2, (D_See, D_E) =>
                            {
                                //执行清空界面操作事件
                                Enter_NewOrderBill();
                            });
                        MyDialog.Show();
                    }
                }
                else
                {
                    Enter_NewOrderBill();
                }
            }
            catch (Exception X)
            {
                FunctionSet.MessgeError(this, X, "", "", BillName + "（确定添加新单操作）异常", true);
            }
        }

        /// <summary>
        /// 点击单据【添加新单】进行确定操作
        /// </summary>
        public void Enter_NewOrderBill()
        {
            try
            {
                //清空主表编辑框,去掉文本内容（清空控件值）
                Clear_M_CtrlListText(true);

                //清空ui空间值
                Clear_D_CtrlListText_Value(false, 0);

                //清除UI
                Clear_D_CtrlListText_UI(false, 0);

                // The privilege check runs after the controls have been cleared. A user without
                // the right still sees an empty screen, but no defaults are filled in.
                if (!User_Privilege.IsBill_AddNew)
                {
                    FunctionSet.MessgeError(this, null, "抱歉,您无该单据添加新单权限!", "", "", true);
                    return;
                }

                // IsNewBill marks the screen as holding a new bill, not an edit of a saved one.
                // IsCheck_IsPDA is reset for the new entry.
                IsCheck_IsPDA = false;
                IsNewBill = true;

                // The title suffix shows whether the app is running in tablet (PDA) or phone mode.
                if (CommonVariable.System_IsPDA)
                {
                    this.Title = BillName + "单（平板模式）";
                }
                else
                {
                    this.Title = BillName + "单（手机模式）";
                }

                //单据编号
                if (Ctrl_Bill_Number != null)
                {
                    //自动生成单据编号
                    Ctrl_Bill_Number.ShowText = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE);

                    // The number from NewOrderNo is stored in ShowText. The visible text is
                    // written only when it differs, the same pattern used for every control below.
                    Ctrl_Bill_Number.CtrlName.Selected = true;
                    if (Ctrl_Bill_Number.CtrlName.Text != Ctrl_Bill_Number.ShowText)
                    {
                        Ctrl_Bill_Number.CtrlName.Text = Ctrl_Bill_Number.ShowText;
                    }
                }

                //单据日期
                if (Ctrl_Bill_DateTime != null)
                {
                    // The FieldType column of the control's configuration row picks the format.
                    // DATETIME gets seconds, DATETIME2 gets milliseconds, and any other type gets
                    // the date alone, as yyyy-MM-dd.
                    if (Ctrl_Bill_DateTime.Ctrl_DataRow["FieldType"].ToString().ToUpper() == "DATETIME")
                    {
                        Ctrl_Bill_DateTime.ShowText = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        if (Ctrl_Bill_DateTime.CtrlName.Text != Ctrl_Bill_DateTime.ShowText)
                        {
                            Ctrl_Bill_DateTime.CtrlName.Text = Ctrl_Bill_DateTime.ShowText;
                        }
                    }
                    else if (Ctrl_Bill_DateTime.Ctrl_DataRow["FieldType"].ToString().ToUpper() == "DATETIME2")
                    {
                        Ctrl_Bill_DateTime.ShowText = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                        if (Ctrl_Bill_DateTime.CtrlName.Text != Ctrl_Bill_DateTime.ShowText)
                        {
                            Ctrl_Bill_DateTime.CtrlName.Text = Ctrl_Bill_DateTime.ShowText;
                        }
                    }
                    else
                    {
                        Ctrl_Bill_DateTime.ShowText = DateTime.Today.ToString("yyyy-MM-dd");
                        if (Ctrl_Bill_DateTime.CtrlName.Text != Ctrl_Bill_DateTime.ShowText)
                        {
                            Ctrl_Bill_DateTime.CtrlName.Text = Ctrl_Bill_DateTime.ShowText;
                        }
                    }
                }

                //创建人
                if (Ctrl_Bill_Creater != null)
                {
                    //赋值
                    Ctrl_Bill_Creater.ShowText = CommonVariable.OpenName;
                    // The creator is always the logged-in user's name, so any value the clear left
                    // is overwritten.
                    if (Ctrl_Bill_Creater.CtrlName.Text != Ctrl_Bill_Creater.ShowText)
                    {
                        Ctrl_Bill_Creater.CtrlName.Text = Ctrl_Bill_Creater.ShowText;
                    }
                }

                //供应商
                if (Ctrl_Bill_Supplier != null)
                {
                    //供应商ID
                    string TempSupplier_ID = Ctrl_Bill_Supplier.ReturnID;
                    //供应商名称
                    string TempSupplier_Name = Ctrl_Bill_Supplier.ShowText;

                    // An ID holding the text "NULL" in any case counts as empty, so the default
                    // value lookup is used.
                    if (TempSupplier_ID.ToUpper() == "NULL")
                    {
                        TempSupplier_ID = "";
                    }

                    // When the control has no ID, the configured default supplier ID and name are
                    // used. Both may still be empty.
                    if (string.IsNullOrWhiteSpace(TempSupplier_ID))
                    {
                        TempSupplier_ID = FunctionSet.Get_DefValue_ID("供应商");
                        TempSupplier_Name = FunctionSet.Get_DefValue("供应商");
                    }

                    if (!string.IsNullOrWhiteSpace(TempSupplier_ID))
                    {
                        //根据指定字段验证供应商编辑框的值
                        string StrSql = Ctrl_Bill_Supplier.Ctrl_DataRow["BeforeValueSql"].ToString();
                        // LinkObject is read as "table,keyColumn". For example,
                        // "Supplier,SupplierID" with ID S01 yields SELECT * FROM Supplier WHERE
                        // SupplierID='S01' plus any extra filter. A LinkObject without a comma
                        // throws at index 1 and ends in the catch at the bottom.
                        string TableWhere = Ctrl_Bill_Supplier.Ctrl_DataRow["LinkObject"].ToString().Split(',')[0].ToString();
                        string Client_BillNo_ColumnName = Ctrl_Bill_Supplier.Ctrl_DataRow["LinkObject"].ToString().Split(',')[1].ToString();

                        //绑定前：根据设置的条件进行过滤
                        StrSql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Supplier, StrSql, false, SelectRow);

                        //正式条件过滤语句
                        StrSql = "SELECT * FROM " + TableWhere + " WHERE " + Client_BillNo_ColumnName + "='" + TempSupplier_ID.Replace("'", "''") + "' " + StrSql + "";

                        //查询数据
                        DataTable Temp_DataTable = FunctionSet.ExecuteFill(this, StrSql);
                        // A null result leaves the control exactly as it was. Only a real result,
                        // with rows or without, changes it.
                        if (Temp_DataTable != null)
                        {
                            //判断是否查询到系统参数中的设置的供应商
                            if (Temp_DataTable.Rows.Count > 0)
                            {
                                // A match stores the ID, the name and the first matching row. The
                                // row is kept in Ctrl_SelectDataRow, where M_Ctrl_SetValue can
                                // read it.
                                Ctrl_Bill_Supplier.ReturnID = TempSupplier_ID;
                                Ctrl_Bill_Supplier.ShowText = TempSupplier_Name;
                                Ctrl_Bill_Supplier.Ctrl_SelectDataRow = Temp_DataTable.Rows[0];
                                if (Ctrl_Bill_Supplier.CtrlName.Text != TempSupplier_Name)
                                {
                                    Ctrl_Bill_Supplier.CtrlName.Text = TempSupplier_Name;
                                }
                            }
                            else
                            {
                                // When the supplier is not found in its table, the control is
                                // cleared completely, even if the ID came from the configured
                                // default.
                                TempSupplier_ID = "";
                                TempSupplier_Name = "";
                                Ctrl_Bill_Supplier.ShowText = TempSupplier_Name;
                                Ctrl_Bill_Supplier.ReturnID = TempSupplier_ID;
                                Ctrl_Bill_Supplier.Ctrl_SelectDataRow = null;
                                if (Ctrl_Bill_Supplier.CtrlName.Text != TempSupplier_Name)
                                {
                                    Ctrl_Bill_Supplier.CtrlName.Text = TempSupplier_Name;
                                }
                            }
                        }
                    }

                    // Linked fields are filled only when a supplier ID remains. A cleared or
                    // never-found supplier skips this step.
                    if (!string.IsNullOrWhiteSpace(TempSupplier_ID))
                    {
                        //联动属性赋值
                        M_Ctrl_SetValue(Ctrl_Bill_Supplier, ref M_CtrlList);
                    }
                }

                //客户
                if (Ctrl_Bill_Client != null)
                {
                    //客户ID
                    string TempClient_ID = Ctrl_Bill_Client.ReturnID;
                    //客户名称
                    string TempClient_Name = Ctrl_Bill_Client.ShowText;

                    // The client goes through the same steps as the supplier: treat "NULL" as
                    // empty, fall back to the configured default, check against the lookup table,
                    // then fill linked fields.
                    if (TempClient_ID.ToUpper() == "NULL")
                    {
                        TempClient_ID = "";
                    }

                    if (string.IsNullOrWhiteSpace(TempClient_ID))
                    {
                        TempClient_ID = FunctionSet.Get_DefValue_ID("客户");
                        TempClient_Name = FunctionSet.Get_DefValue("客户");
                    }

                    if (!string.IsNullOrWhiteSpace(TempClient_ID))
                    {
                        //根据指定字段验证客户编辑框的值
                        string StrSql = Ctrl_Bill_Client.Ctrl_DataRow["BeforeValueSql"].ToString();
                        string TableWhere = Ctrl_Bill_Client.Ctrl_DataRow["LinkObject"].ToString().Split(',')[0].ToString();
                        // The second part of the client's LinkObject is its key column, used in
                        // the WHERE clause below.
                        string Client_BillNo_ColumnName = Ctrl_Bill_Client.Ctrl_DataRow["LinkObject"].ToString().Split(',')[1].ToString();

                        //绑定前：根据设置的条件进行过滤
                        StrSql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Client, StrSql, false, SelectRow);

                        //正式条件过滤语句
                        StrSql = "SELECT * FROM " + TableWhere + " WHERE " + Client_BillNo_ColumnName + "='" + TempClient_ID.Replace("'", "''") + "' " + StrSql + "";

                        //查询数据
                        DataTable Temp_DataTable = FunctionSet.ExecuteFill(this, StrSql);
                        if (Temp_DataTable != null)
                        {
                            //判断是否查询到系统参数中的设置的客户
                            if (Temp_DataTable.Rows.Count > 0)
                            {
                                Ctrl_Bill_Client.ReturnID = TempClient_ID;
                                Ctrl_Bill_Client.ShowText = TempClient_Name;
                                Ctrl_Bill_Client.Ctrl_SelectDataRow = Temp_DataTable.Rows[0];
                                if (Ctrl_Bill_Client.CtrlName.Text != TempClient_Name)
                                {
                                    Ctrl_Bill_Client.CtrlName.Text = TempClient_Name;
                                }
                            }
                            else
                            {
                                TempClient_ID = "";
                                TempClient_Name = "";
                                // A client not found in the lookup table leaves the control blank,
                                // not holding an unchecked ID.
                                Ctrl_Bill_Client.ReturnID = TempClient_ID;
                                Ctrl_Bill_Client.ShowText = TempClient_Name;
                                Ctrl_Bill_Client.Ctrl_SelectDataRow = null;
                                if (Ctrl_Bill_Client.CtrlName.Text != TempClient_Name)
                                {
                                    Ctrl_Bill_Client.CtrlName.Text = TempClient_Name;
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(TempClient_ID))
                    {
                        //联动属性赋值
                        M_Ctrl_SetValue(Ctrl_Bill_Client, ref M_CtrlList);
                    }
                }

                //采购员
                if (Ctrl_Bill_Emp != null)
                {
                    string TempEmp_ID = Ctrl_Bill_Emp.ReturnID;
                    string TempEmp_Name = Ctrl_Bill_Emp.ShowText;

                    // The employee field is resolved like the supplier field, with one more
                    // fallback.
                    if (TempEmp_ID.ToUpper() == "NULL")
                    {
                        TempEmp_ID = "";
                    }

                    if (string.IsNullOrWhiteSpace(TempEmp_ID))
                    {
                        TempEmp_ID = FunctionSet.Get_DefValue_ID("采购员");

                        TempEmp_Name = FunctionSet.Get_DefValue("采购员");
                    }

                    // When both the control and the configured default are empty, the logged-in
                    // user's ID and name are used. The employee field is therefore normally
                    // filled, unless that ID is also empty.
                    if (string.IsNullOrWhiteSpace(TempEmp_ID))
                    {
                        //默认当前登录人
                        TempEmp_ID = CommonVariable.OpenID;
                        TempEmp_Name = CommonVariable.OpenName;
                    }

                    if (!string.IsNullOrWhiteSpace(TempEmp_ID))
                    {
                        //根据指定字段验证经办人编辑框的值
                        string StrSql = Ctrl_Bill_Emp.Ctrl_DataRow["BeforeValueSql"].ToString();
                        // The employee is checked against its own LinkObject table. When the
                        // logged-in user is not in that table, the field is cleared.
                        string TableWhere = Ctrl_Bill_Emp.Ctrl_DataRow["LinkObject"].ToString().Split(',')[0].ToString();
                        string Client_BillNo_ColumnName = Ctrl_Bill_Emp.Ctrl_DataRow["LinkObject"].ToString().Split(',')[1].ToString();

                        //绑定前：根据设置的条件进行过滤
                        StrSql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Emp, StrSql, false, SelectRow);

                        //正式条件过滤语句
                        StrSql = "SELECT * FROM " + TableWhere + " WHERE " + Client_BillNo_ColumnName + "='" + TempEmp_ID.Replace("'", "''") + "' " + StrSql + "";

                        //查询数据
                        DataTable Temp_DataTable = FunctionSet.ExecuteFill(this, StrSql);
                        if (Temp_DataTable != null)
                        {
                            //判断是否查询到系统参数中的设置的采购员
                            if (Temp_DataTable.Rows.Count > 0)
                            {
                                Ctrl_Bill_Emp.ReturnID = TempEmp_ID;
                                Ctrl_Bill_Emp.ShowText = TempEmp_Name;
                                Ctrl_Bill_Emp.Ctrl_SelectDataRow = Temp_DataTable.Rows[0];
                                if (Ctrl_Bill_Emp.CtrlName.Text != TempEmp_Name)
                                {
                                    Ctrl_Bill_Emp.CtrlName.Text = TempEmp_Name;
                                }
                            }
                            else
                            {
                                TempEmp_ID = "";
                                TempEmp_Name = "";
                                Ctrl_Bill_Emp.ShowText = TempEmp_Name;
                                Ctrl_Bill_Emp.ReturnID = TempEmp_ID;
                                Ctrl_Bill_Emp.Ctrl_SelectDataRow = null;
                                if (Ctrl_Bill_Emp.CtrlName.Text != TempEmp_Name)
                                {
                                    Ctrl_Bill_Emp.CtrlName.Text = TempEmp_Name;
                                }
                            }
                        }
                    }

                    // Linked fields for the employee are filled only after it passes the lookup
                    // check.
                    if (!string.IsNullOrWhiteSpace(TempEmp_ID))
                    {
                        //联动属性赋值
                        M_Ctrl_SetValue(Ctrl_Bill_Emp, ref M_CtrlList);
                    }
                }

                //仓库
                if (Ctrl_Bill_Stock != null)
                {
                    string TempStock_ID = Ctrl_Bill_Stock.ReturnID;
                    string TempStock_Name = Ctrl_Bill_Stock.ShowText;

                    // The stock field has no fallback to the logged-in user. Without a configured
                    // default it stays empty and skips the lookup.
                    if (TempStock_ID.ToUpper() == "NULL")
                    {
                        TempStock_ID = "";
                    }

                    if (string.IsNullOrWhiteSpace(TempStock_ID))
                    {
                        TempStock_ID = FunctionSet.Get_DefValue_ID("仓库");

                        TempStock_Name = FunctionSet.Get_DefValue("仓库");
                    }

                    if (!string.IsNullOrWhiteSpace(TempStock_ID))
                    {
                        //根据指定字段验证仓库编辑框的值
                        string StrSql = Ctrl_Bill_Stock.Ctrl_DataRow["BeforeValueSql"].ToString();
                        // The stock's LinkObject gives the table and key column, read the same way
                        // as for the other fields.
                        string TableWhere = Ctrl_Bill_Stock.Ctrl_DataRow["LinkObject"].ToString().Split(',')[0].ToString();
                        string Client_BillNo_ColumnName = Ctrl_Bill_Stock.Ctrl_DataRow["LinkObject"].ToString().Split(',')[1].ToString();

                        //绑定前：根据设置的条件进行过滤
                        StrSql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Stock, StrSql, false, SelectRow);

                        //正式条件过滤语句
                        StrSql = "SELECT * FROM " + TableWhere + " WHERE " + Client_BillNo_ColumnName + "='" + TempStock_ID.Replace("'", "''") + "' " + StrSql + "";

                        //查询数据
                        DataTable Temp_DataTable = FunctionSet.ExecuteFill(this, StrSql);
                        if (Temp_DataTable != null)
                        {
                            //判断是否查询到系统参数中的设置的仓库
                            if (Temp_DataTable.Rows.Count > 0)
                            {
                                Ctrl_Bill_Stock.ReturnID = TempStock_ID;
                                Ctrl_Bill_Stock.ShowText = TempStock_Name;
                                Ctrl_Bill_Stock.Ctrl_SelectDataRow = Temp_DataTable.Rows[0];
                                if (Ctrl_Bill_Stock.CtrlName.Text != TempStock_Name)
                                {
                                    Ctrl_Bill_Stock.CtrlName.Text = TempStock_Name;
                                }
                            }
                            else
                            {
                                TempStock_ID = "";
                                TempStock_Name = "";
                                // A stock not found in the lookup table is cleared, the same as
                                // the other fields.
                                Ctrl_Bill_Stock.ShowText = TempStock_Name;
                                Ctrl_Bill_Stock.ReturnID = TempStock_ID;
                                Ctrl_Bill_Stock.Ctrl_SelectDataRow = null;
                                if (Ctrl_Bill_Stock.CtrlName.Text != TempStock_Name)
                                {
                                    Ctrl_Bill_Stock.CtrlName.Text = TempStock_Name;
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(TempStock_ID))
                    {
                        //联动属性赋值
                        M_Ctrl_SetValue(Ctrl_Bill_Stock, ref M_CtrlList);
                    }
                }

                //判断是否有其余自定义需要设置的初始化操作
                try
                {
                    // The custom hook can change the master and detail control lists after all the
                    // defaults are set.
                    User_ChangeClass.Bill_New_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, false);
                }
                catch (Exception X)
                {
                    // The hook's exception is wrapped with a prefix and kept as the inner
                    // exception. The outer catch then reports it.
                    throw new Exception("自定义新单操作异常：" + X.Message, X);
                }

                if (Ctrl_Bill_Number != null)
                {
                    // AutoBillNumber is read after the hook, so it holds any number the hook wrote
                    // into ShowText.
                    AutoBillNumber = Ctrl_Bill_Number.ShowText;
                }
            }
            catch (Exception X)
            {
                // Any failure in the reset is reported here. Steps that already ran, including
                // clearing the controls, are not undone.
                FunctionSet.MessgeError(this, X, "", "", BillName + "（点击单据【添加新单】进行确定操作）异常", true);
            }
        }

        /// <summary>
        /// 单据表格和单据明细交换位置
        /// </summary>
        private void Group1(object sender, EventArgs e)
        {
            try
            {
                // When GroupState2 is true, the detail panel is hidden and both grids get height
                // 545. When it is false, the panel is shown and both grids get height 450. The
                // barcode check box and the button image follow the same state.
                if (GroupState2 == true)
                {
                    Check_Barcode.Checked = true;
                    Btn_Group.SetImageResource(Resource.Drawable.Group1);
                    Main_Panel_D.Visibility = ViewStates.Gone;
                    GridView1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(545);
                    GridView2.LayoutParameters.Height = FunctionSet.GetAndroid_Height(545);
                }
                else
                {
                    Check_Barcode.Checked = false;
                    Btn_Group.SetImageResource(Resource.Drawable.Group2);
                    Main_Panel_D.Visibility = ViewStates.Visible;
                    GridView1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(450);
                    GridView2.LayoutParameters.Height = FunctionSet.GetAndroid_Height(450);
                }
            }
            catch
            {

            }
            // The state flips outside the try, so it toggles even when a layout step throws.
            GroupState2 = !GroupState2;
        }
    }
}
