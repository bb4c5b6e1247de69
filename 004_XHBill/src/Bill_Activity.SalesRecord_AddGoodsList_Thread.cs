using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

//////************************消息框*********************
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;//隐藏软件键盘
using Android.Graphics;
using Android.Media;
using Android.Webkit;
using Android.Net.Wifi;
using Android.Text;
using Android.Content.PM;
using Android.Content.Res;
using Java.Net;
////////////////////////*******************打印***********************/
using System.IO.Ports;
////////////////////////**********************************************/
//******************自定义*******************
using FentaRix;
using static FentaRix.Global_Variables;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using com.android.view;
#endif
using static System.Net.WebRequestMethods;
using static FentaRix.Struct_Class;
using XH_Bill;
using Android.Provider;
//******************自定义*******************
namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// Copies the ticked sales-record lines into the bill detail. When IsGoCtrl is true, each
        /// ticked line first fills the detail controls from its goods record. It then either adds a
        /// new detail row or adds its quantity to the row that FindGoodsList returns. When IsGoCtrl
        /// is false, the sales columns are copied straight into a new row, or merged into an
        /// existing row whose key columns match, and the whole list is then rebuilt. Any exception
        /// ends the run with a toast, so lines after the failing one are not processed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]///方法的NoInlining隐闭
        public void SalesRecord_AddGoodsList_Thread(Context context, bool IsGoCtrl, DataTable Sale_Table, DataGridView_MultiLine_ItemAdapter SalesRecord_Adapter)
        {
            try
            {
                if (IsGoCtrl == true)
                {
                    for (int i = 0; i < Sale_Table.Rows.Count; i++)
                    {
                        ((Activity)context).RunOnUiThread(() => //!!!RunOnUiThread UI实时刷新
                        {
                        });

                        // ListItem is indexed in step with Sale_Table rows, so the adapter and the
                        // table must hold the same lines in the same order.
                        if (SalesRecord_Adapter.ListItem[i].IsSelect == true)//明细剔除勾选的
                        {
                            DataRow Sale_Row = Sale_Table.Rows[i];
                            DataTable Sales_Dt = new DataTable();
                            Sales_Dt = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "GoodsID", Sale_Row[D_GoodsID_ColumnName].ToString(), "未知业务", ref BarCodeReturnValue, "", null);
                            // SelectRow is cleared first, so a failed lookup skips this line
                            // instead of reusing the previous goods.
                            SelectRow = null;
                            if (Sales_Dt != null && Sales_Dt.Rows.Count > 0)
                            {
                                SelectRow = Sales_Dt.Rows[0];
                            }

                            if (SelectRow != null)
                            {
                                for (int k = 0; k < D_CtrlList.Count; k++)
                                {
                                    CtrlMessage ctrl = D_CtrlList[k];

                                    switch (D_CtrlList[k].ColumnType.ToString().Trim())
                                    {
                                        case "箱规":
                                        case "数量别名":
                                        case "部分１":
                                        case "出入库类型":
                                        case "ColumnPUB"://列分段
                                            {
                                                string ColumnName = "";
                                                try
                                                {
                                                    // A missing column is ignored and leaves the value
                                                    // empty.
                                                    ColumnName = Sale_Row[ctrl.Ctrl_DataRow["D_ColumnName"].ToString()].ToString();
                                                }
                                                catch
                                                {
                                                }

                                                // A control's dropdown table is built only once and
                                                // then cached on the control. Later lines reuse it,
                                                // so a query that depends on SelectRow is answered
                                                // with the first line's goods.
                                                if (ctrl.ComBoxDataTable == null)
                                                {
                                                    string PUB_Sql = User_ChangeClass.Bill_Select_Before_Judge(context, BillName, this.Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrl, ctrl.Ctrl_DataRow["Return_Sql"].ToString(), true, SelectRow);
                                                    ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(null, PUB_Sql, null, true);


                                                    ///自定义下拉列表赋值///
                                                    ctrl.ComBox_Items = new string[1];
                                                    // The item array holds one more entry than there are
                                                    // rows, with a trailing blank. Three rows give four
                                                    // items, the last being "". Zero rows give a single
                                                    // "".
                                                    if (ctrl.ComBoxDataTable.Rows.Count > 0)
                                                    {
                                                        ctrl.ComBox_Items = new string[ctrl.ComBoxDataTable.Rows.Count + 1];
                                                    }
                                                    //下拉列表框
                                                    for (int j = 0; j < ctrl.ComBoxDataTable.Rows.Count; j++)
                                                    {
                                                        // Item_Match is read as "idColumn,textColumn". Index
                                                        // 0 is compared and stored as ReturnID, and index 1
                                                        // is displayed. A value without a comma throws here.
                                                        ctrl.ComBox_Items[j] = ctrl.ComBoxDataTable.Rows[j][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[1]].ToString();
                                                    }
                                                    ctrl.ComBox_Items[ctrl.ComBoxDataTable.Rows.Count] = "";
                                                }

                                                String ID = "";
                                                // The default ID depends on the column type. 箱规
                                                // takes the 箱规 default value. 数量别名 takes the bill
                                                // stock control's ReturnID. 部分１ takes its default
                                                // ID. 出入库类型 takes the in/out-stock control's
                                                // ReturnID. ColumnPUB has no default.
                                                if (D_CtrlList[k].ColumnType.ToString().Trim() != "ColumnPUB")
                                                {
                                                    if (D_CtrlList[k].ColumnType.ToString().Trim() == "箱规" || D_CtrlList[k].ColumnType.ToString().Trim() == "数量别名")
                                                    {
                                                        ID = FunctionSet.Get_DefValue("箱规");
                                                        if (D_CtrlList[k].ColumnType.ToString().Trim() == "数量别名")
                                                        {
                                                            ID = Ctrl_Bill_Stock.ReturnID;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ID = FunctionSet.Get_DefValue_ID("部分１");
                                                        if (D_CtrlList[k].ColumnType.ToString().Trim() == "出入库类型")
                                                        {
                                                            ID = Ctrl_Bill_InOutStock.ReturnID;
                                                        }
                                                    }
                                                }
                                                // A non-empty value from the sales line always
                                                // overrides the default ID.
                                                if (ColumnName != "")
                                                {
                                                    ID = ColumnName;
                                                }

                                                if (ID != "")
                                                {
                                                    try
                                                    {
                                                        if (ctrl.ComBoxDataTable.Rows.Count > 0)
                                                        {
                                                            for (int j = 0; j < ctrl.ComBoxDataTable.Rows.Count; j++)
                                                            {
                                                                if (ID == ctrl.ComBoxDataTable.Rows[j][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[0]].ToString())
                                                                {
                                                                    ctrl.ReturnID = ctrl.ComBoxDataTable.Rows[j][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[0]].ToString();
                                                                    ctrl.ShowText = ctrl.ComBoxDataTable.Rows[j][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[1]].ToString();
                                                                    ctrl.Ctrl_SelectDataRow = ctrl.ComBoxDataTable.Rows[j];
                                                                    ctrl.ComBoxItem_Index = j;
                                                                    break;
                                                                }
                                                            }

                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else
                                                {
                                                    // When there is no ID, the first dropdown row is
                                                    // chosen. An ID with no matching row leaves the
                                                    // control's previous selection unchanged.
                                                    try
                                                    {
                                                        if (ctrl.ComBoxDataTable.Rows.Count > 0)
                                                        {
                                                            ctrl.ReturnID = ctrl.ComBoxDataTable.Rows[0][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[0]].ToString();
                                                            ctrl.ShowText = ctrl.ComBoxDataTable.Rows[0][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[1]].ToString();
                                                            ctrl.Ctrl_SelectDataRow = ctrl.ComBoxDataTable.Rows[0];
                                                            ctrl.ComBoxItem_Index = 0;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                            break;
                                        case "计量单位"://选择项
                                            {
                                                String UnitID = "";
                                                try
                                                {
                                                    UnitID = Sale_Row[ctrl.Ctrl_DataRow["D_ColumnName"].ToString()].ToString();
                                                }
                                                catch
                                                {
                                                }
                                                ctrl.ComBoxDataTable = null;
                                                if (ctrl.ComBoxDataTable == null)
                                                {
                                                    // Units are listed for the goods in SelectRow,
                                                    // so the list is built again for every line.
                                                    ctrl.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());

                                                    ///自定义下拉列表赋值///
                                                    ctrl.ComBox_Items = new string[1];
                                                    if (ctrl.ComBoxDataTable.Rows.Count > 0)
                                                    {
                                                        ctrl.ComBox_Items = new string[ctrl.ComBoxDataTable.Rows.Count + 1];
                                                    }
                                                    //下拉列表框
                                                    for (int j = 0; j < ctrl.ComBoxDataTable.Rows.Count; j++)
                                                    {
                                                        ctrl.ComBox_Items[j] = ctrl.ComBoxDataTable.Rows[j][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[1]].ToString();
                                                    }
                                                    ctrl.ComBox_Items[ctrl.ComBoxDataTable.Rows.Count] = "";


                                                }


                                                try
                                                {
                                                    // The preferred unit is the goods' own unit from
                                                    // URate_UnitID, unless the sales line names one.
                                                    String Ur_UnitID = SelectRow[URate_UnitID].ToString();
                                                    if (UnitID != "")
                                                    {
                                                        Ur_UnitID = UnitID;
                                                    }
                                                    for (int j = 0; j < ctrl.ComBoxDataTable.Rows.Count; j++)
                                                    {
                                                        if (Ur_UnitID == ctrl.ComBoxDataTable.Rows[j][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[0]].ToString())
                                                        {
                                                            ctrl.ReturnID = ctrl.ComBoxDataTable.Rows[j][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[0]].ToString();
                                                            ctrl.ShowText = ctrl.ComBoxDataTable.Rows[j][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[1]].ToString();
                                                            ctrl.Ctrl_SelectDataRow = ctrl.ComBoxDataTable.Rows[j];
                                                            ctrl.ComBoxItem_Index = j;
                                                            break;
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }

                                                try
                                                {
                                                    // The first unit is taken only when ShowText is
                                                    // still empty after matching.
                                                    if (ctrl.ShowText == "" && ctrl.ComBoxDataTable.Rows.Count > 0)
                                                    {
                                                        ctrl.ReturnID = ctrl.ComBoxDataTable.Rows[0][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[0]].ToString();
                                                        ctrl.ShowText = ctrl.ComBoxDataTable.Rows[0][ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[1]].ToString();
                                                        ctrl.Ctrl_SelectDataRow = ctrl.ComBoxDataTable.Rows[0];
                                                        ctrl.ComBoxItem_Index = 0;
                                                    }
                                                }
                                                catch
                                                {
                                                }


                                                try
                                                {
                                                    // _FUnitRate is taken from the chosen unit row. When
                                                    // the conversion fails, it keeps its previous value.
                                                    _FUnitRate = Convert.ToDouble(ctrl.Ctrl_SelectDataRow[URate_ColumnName]);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            break;
                                        case "单位比率":
                                            {
                                                // This literal is the fallback whenever the sales
                                                // line has no such column or holds an empty string.
                                                // It is passed through DecmailToString like any real
                                                // value.
                                                String Decimal = "5830";
                                                try
                                                {
                                                    Decimal = Sale_Row[ctrl.Ctrl_DataRow["D_ColumnName"].ToString()].ToString();
                                                }
                                                catch
                                                {
                                                }
                                                if (Decimal == "")
                                                {
                                                    Decimal = "5830";
                                                }

                                                ctrl.ReturnID = FunctionSet.DecmailToString(Decimal);
                                                ctrl.ShowText = FunctionSet.DecmailToString(Decimal);
                                                ctrl.ComBoxItem_Index = 0;
                                            }
                                            break;
                                        case "小数"://小数
                                            {
                                                String Decimal = "5830";
                                                try
                                                {
                                                    // Parsing to double and back normalises the number's
                                                    // text before conversion. A parse failure keeps the
                                                    // fallback literal.
                                                    Decimal = Convert.ToDouble(Sale_Row[ctrl.Ctrl_DataRow["D_ColumnName"].ToString()]).ToString();
                                                }
                                                catch
                                                {
                                                }

                                                if (Decimal == "")
                                                {
                                                    Decimal = "5830";
                                                }
                                                ctrl.ReturnID = FunctionSet.DecmailToString(Decimal);
                                                ctrl.ShowText = FunctionSet.DecmailToString(Decimal);
                                            }
                                            break;
                                        default:
                                            {
                                                //批号跟随(商品)
                                                try
                                                {
                                                    // Batch-follow runs only on a new bill, that is,
                                                    // when M_Main_ID is empty, and only when
                                                    // IsBatchonType accepts the goods.
                                                    if (M_Main_ID == "" && D_CtrlList[k].ColumnType.ToString().Trim() == "批号跟随")
                                                    {
                                                        ctrl.ComBoxDataTable = null;
                                                        if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref ctrl))
                                                        {
                                                            if (ctrl.ComBoxDataTable == null)
                                                            {
                                                                String StockID = "";
                                                                String Stock_PositionID = "";
                                                                // The bill-level stock takes priority over the
                                                                // detail stock control, and the position comes only
                                                                // from the detail position control.
                                                                if (Ctrl_Bill_Stock != null)  //在仓库里面
                                                                {
                                                                    StockID = Ctrl_Bill_Stock.ReturnID;
                                                                }
                                                                else if (Ctrl_D_Stock != null)  //在不同仓库里面
                                                                {
                                                                    StockID = Ctrl_D_Stock.ReturnID;
                                                                }
                                                                if (Ctrl_D_Stock_Position != null)
                                                                {
                                                                    Stock_PositionID = Ctrl_D_Stock_Position.ReturnID;
                                                                }

                                                                ctrl.ComBoxDataTable = User_ChangeClass.BatchNoFollow(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), StockID, Stock_PositionID, D_DataTable);
                                                                ///自定义下拉列表赋值///
                                                                ctrl.ComBox_Items = new string[1];
                                                                if (ctrl.ComBoxDataTable.Rows.Count > 0)
                                                                {
                                                                    // The batch list has no trailing blank item, unlike
                                                                    // the other dropdowns.
                                                                    ctrl.ComBox_Items = new string[ctrl.ComBoxDataTable.Rows.Count];
                                                                }
                                                                //下拉列表框
                                                                for (int j = 0; j < ctrl.ComBoxDataTable.Rows.Count; j++)
                                                                {
                                                                    ctrl.ComBox_Items[j] = ctrl.ComBoxDataTable.Rows[j]["BatchNo"].ToString();
                                                                }
                                                            }

                                                            try
                                                            {
                                                                if (ctrl.ComBoxDataTable.Rows.Count > 0)
                                                                {
                                                                    // The first batch row is always chosen. Its
                                                                    // production and valid dates are shown in the system
                                                                    // date format. A date that cannot be parsed leaves
                                                                    // that control unchanged.
                                                                    ctrl.ShowText = ctrl.ComBoxDataTable.Rows[0]["BatchNo"].ToString();
                                                                    try
                                                                    {
                                                                        if (Ctrl_D_BatchNo_ProductDate != null)//!在不同批号属性控件中
                                                                        {
                                                                            Ctrl_D_BatchNo_ProductDate.ShowText = Convert.ToDateTime(ctrl.ComBoxDataTable.Rows[0]["ProductDate"].ToString()).ToString(CommonVariable.SystemDateFormat);
                                                                            Ctrl_D_BatchNo_ProductDate.ReturnID= Convert.ToDateTime(ctrl.ComBoxDataTable.Rows[0]["ProductDate"].ToString()).ToString(CommonVariable.SystemDateFormat);
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if (Ctrl_D_BatchNo_ValidDate != null)
                                                                        {
                                                                            Ctrl_D_BatchNo_ValidDate.ShowText = Convert.ToDateTime(ctrl.ComBoxDataTable.Rows[0]["ValidDate"].ToString()).ToString(CommonVariable.SystemDateFormat);
                                                                            Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(ctrl.ComBoxDataTable.Rows[0]["ValidDate"].ToString()).ToString(CommonVariable.SystemDateFormat);
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                }

                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                    }
                                                    else if (M_Main_ID != "" || (D_CtrlList[k].ColumnType.ToString().Trim() != "新单据时间" && D_CtrlList[k].ColumnType.ToString().Trim() != "新单据时间(小时)"))
                                                    {
                                                        if (ctrl.CtrlType == "Button按钮")
                                                        {
                                                            String txt1 = "";
                                                            try
                                                            {
                                                                txt1 = Sale_Row[ctrl.Ctrl_DataRow["D_ColumnName"].ToString()].ToString();
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            if (txt1 != "")
                                                            {
                                                                // A value from the sales line wins. Otherwise the
                                                                // Show_Name tokens below fill in the bill start date
                                                                // and/or the current time.
                                                                ctrl.ShowText = txt1;
                                                            }
                                                            else if (ctrl.Ctrl_DataRow["Show_Name"].ToString() != "")
                                                            {
                                                                String ColumnType = ctrl.Ctrl_DataRow["Show_Name"].ToString().ToUpper();
                                                                switch (ColumnType)
                                                                {
                                                                    case "LAST_DATE":
                                                                        ctrl.ShowText = CommonVariable.Bill_StartDate.ToString(CommonVariable.SystemDateFormat);
                                                                        break;
                                                                    case "LAST_DATETIME":
                                                                        ctrl.ShowText = CommonVariable.Bill_StartDate.ToString(CommonVariable.SystemDateFormat) + " " + DateTime.Now.ToString("HH:mm:ss");
                                                                        break;
                                                                    case "LAST_TIME":
                                                                        ctrl.ShowText = DateTime.Now.ToString("HH:mm:ss");
                                                                        break;
                                                                }
                                                            }
                                                        }
                                                        else if (ctrl.CtrlType == "文本框/日期")
                                                        {
                                                            String GoodsID = "";
                                                            String Decimal = "";
                                                            try
                                                            {
                                                                GoodsID = Sale_Row[ctrl.Ctrl_DataRow["D_ColumnName"].ToString()].ToString();
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            try
                                                            {
                                                                // For a text/date control, ShowText comes from the
                                                                // second Item_Match column of the sales line and
                                                                // ReturnID from its D_ColumnName column.
                                                                Decimal = Sale_Row[ctrl.Ctrl_DataRow["Item_Match"].ToString().Split(',')[1]].ToString();
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            ctrl.ShowText = Decimal;
                                                            ctrl.ReturnID = GoodsID;
                                                        }
                                                        else if (ctrl.CtrlType == "文本框")
                                                        {
                                                            try
                                                            {
                                                                ctrl.ReturnID = Sale_Row[ctrl.Ctrl_DataRow["D_ColumnName"].ToString()].ToString();
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            // This line is outside a try, so a missing Show_Name
                                                            // column is caught by the catch below.
                                                            ctrl.ShowText = Sale_Row[ctrl.Ctrl_DataRow["Show_Name"].ToString()].ToString();
                                                        }
                                                        else if (M_Main_ID != "" || Convert.ToBoolean(ctrl.Ctrl_DataRow["单据自定义部件新单据不继承"]) == true)
                                                        {
                                                            ctrl.ShowText = Sale_Row[ctrl.Ctrl_DataRow["D_ColumnName"].ToString()].ToString();
                                                        }
                                                        else
                                                        {
                                                            // On a new bill whose control does inherit, the
                                                            // value comes from the goods record instead of the
                                                            // sales line.
                                                            ctrl.ShowText = SelectRow[ctrl.Ctrl_DataRow["Show_Name"].ToString()].ToString();
                                                        }
                                                    }
                                                }
                                                catch//部件：单据时间这种部件用Show_Name会报错
                                                {
                                                    ctrl.ShowText = ctrl.Ctrl_DataRow["Show_Name"].ToString();
                                                }
                                            }
                                            break;
                                    }
                                }
                               
                                // FindGoodsList decides whether this line tops up an existing row
                                // or adds a new one. It has no parameters, so it reads the control
                                // values set above.
                                DataRow Row = FindGoodsList(); //明细中是否存在该商品
                                if (Row == null)
                                {
                                    Boolean HasD_CtrlListFormul = false;
                                    try
                                    {
                                        ///临时Row用于算式获取值///
                                        DataTable Temporary_D_DataTable = D_DataTable.Clone();
                                        DataRow TemporaryNewRow = Temporary_D_DataTable.NewRow();
                                        DataRow Temporary_NewRow = D_DataTable.NewRow();
                                        ////公式表达式DEF公式
                                        // FormulaList is filled lazily only on the first pass that
                                        // finds it empty, and is reused for every later line and
                                        // call. Reordering D_CtrlRows after that has no effect on
                                        // formula order.
                                        if (FormulaList.Count == 0)
                                        {
                                            HasD_CtrlListFormul = true;
                                        }
                                        for (int r = 0; r < D_CtrlRows.Length; r++)
                                        {
                                            String Text = D_CtrlRows[r]["D_ColumnName"].ToString();
                                            String Value = D_CtrlRows[r]["ColumnType"].ToString();
                                            String ShowText = D_CtrlRows[r]["Show_Name"].ToString();
                                            String Ctrl_Value = "";
                                            String Ctrl_ShowText = "";
                                            Boolean InfluenceBill = false;
                                            if (D_DataTable.Columns.Contains(Text))
                                            {
                                                // Columns that affect the bill, or that are marked
                                                // as not inherited, take their value from the
                                                // matching control. The others take it from their
                                                // configured default.
                                                if (D_CtrlRows[r]["Influence_Bill"].ToString() != "" || Convert.ToBoolean(D_CtrlRows[r]["单据自定义部件新单据不继承"]) == true)
                                                {
                                                    for (int j = 0; j < D_CtrlList.Count; j++)
                                                    {
                                                        if (D_CtrlList[j].Ctrl_DataRow.Equals(D_CtrlRows[r]))
                                                        {
                                                            InfluenceBill = true;
                                                            // For model2/model3 dropdowns, ReturnID supplies the
                                                            // value. With Is_U_Button, ShowText is copied into
                                                            // ReturnID and Ctrl_Value stays empty, so the
                                                            // ShowText path is used instead.
                                                            if (D_CtrlList[j].CtrlType.ToUpper() == "下拉选择框(model2)".ToUpper() || D_CtrlList[j].CtrlType.ToUpper() == "下拉选择框(model3)".ToUpper())
                                                            {
                                                                if (D_CtrlList[j].Is_U_Button == true)
                                                                {
                                                                    try
                                                                    {
                                                                        D_CtrlList[j].ReturnID = D_CtrlList[j].ShowText;
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    Ctrl_Value = D_CtrlList[j].ReturnID;
                                                                }
                                                            }
                                                            Ctrl_ShowText = D_CtrlList[j].ShowText;
                                                            break;
                                                        }
                                                    }

                                                    // A 计量单位 column with an empty Ctrl_Value goes to the
                                                    // else branch and receives the converted empty
                                                    // Ctrl_Value.
                                                    if (Ctrl_Value == "" && D_CtrlRows[r]["ColumnType"].ToString() != "计量单位")
                                                    {
                                                        if (InfluenceBill)
                                                        {
                                                            // When Influence_Bill is "0", an empty display text
                                                            // blanks the column, except for "pub" columns, which
                                                            // keep their default.
                                                            if (D_CtrlRows[r]["Influence_Bill"].ToString() == "0")
                                                            {
                                                                if (Ctrl_ShowText != "")//Show_Text有值的情况下
                                                                {
                                                                    TemporaryNewRow[Text] = Get_Ctrl_DefValue(Value, Ctrl_ShowText);
                                                                }
                                                                else if (Value != "pub")//部件不是普通显示框，就给空值
                                                                {
                                                                    TemporaryNewRow[Text] = "";
                                                                }
                                                            }
                                                            else
                                                            {
                                                                TemporaryNewRow[Text] = Get_Ctrl_DefValue(Value, Ctrl_ShowText);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (Ctrl_ShowText == "")//没有该部件//!!!!添加了Get_Ctrl_DefValue方法对塞值进行控制（74函数进行了塞值，控制日期与数字）！！！
                                                            {
                                                                TemporaryNewRow[Text] = Get_Ctrl_DefValue(Value, ShowText);
                                                            }
                                                            else//有该部件
                                                            {
                                                                TemporaryNewRow[Text] = Get_Ctrl_DefValue(Value, Ctrl_ShowText);
                                                            }
                                                        }
                                                    }
                                                    else//!!!!添加了Get_Ctrl_DefValue方法对塞值进行控制（74函数进行了塞值，控制日期与数字）！！！
                                                    {
                                                        TemporaryNewRow[Text] = Get_Ctrl_DefValue(Value, Ctrl_Value);
                                                    }

                                                    // The related column receives the control's display
                                                    // text, converted with the related column's type.
                                                    // When no related row is found, this column's own
                                                    // type is used.
                                                    if (D_CtrlRows[r]["Relation_ColumnName"].ToString() != "")
                                                    {
                                                        for (int p = 0; p < D_CtrlRows.Length; p++)
                                                        {
                                                            if (D_CtrlRows[r]["Relation_ColumnName"].ToString().ToUpper() == D_CtrlRows[p]["D_ColumnName"].ToString().ToUpper())
                                                            {
                                                                Value = D_CtrlRows[p]["ColumnType"].ToString();
                                                                break;
                                                            }
                                                        }
                                                        TemporaryNewRow[D_CtrlRows[r]["Relation_ColumnName"].ToString()] = Get_Ctrl_DefValue(Value, Ctrl_ShowText);
                                                    }
                                                }
                                                else
                                                {
                                                    // A Show_Name of "N" and the marker name are skipped
                                                    // rather than written as defaults.
                                                    if (D_CtrlRows[r]["Show_Name"].ToString() != "是否为单据添加部件赋值时行政DEF列" && ShowText != "N")
                                                    {
                                                        TemporaryNewRow[Text] = Get_Ctrl_DefValue(Value, ShowText);
                                                    }

                                                    if (D_CtrlRows[r]["Show_Name"].ToString() == "ChioceGoods")
                                                    {
                                                        if (D_CtrlRows[r]["D_ColumnName"].ToString() != "")
                                                        {
                                                            TemporaryNewRow[Text] = Get_Ctrl_DefValue(Value, SelectRow[D_CtrlRows[r]["D_ColumnName"].ToString()].ToString());
                                                        }
                                                    }
                                                    // The unit rate is taken from the row currently
                                                    // selected in the unit control, and it overwrites
                                                    // any default.
                                                    if (D_CtrlRows[r]["ColumnType"].ToString() == "单位比率" && Ctrl_D_UnitName != null)
                                                    {
                                                        TemporaryNewRow[Text] = Get_Ctrl_DefValue(Value, Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName].ToString());
                                                    }
                                                }

                                                if (HasD_CtrlListFormul && D_CtrlRows[r]["CompileFormula"].ToString() != "")
                                                {
                                                    string[] Formula = new string[] { Text, Value, D_CtrlRows[r]["CompileFormula"].ToString() };
                                                    FormulaList.Add(Formula);
                                                }

                                                // Only columns that exist in D_DataTable are copied
                                                // into the real row, and formula results are copied
                                                // after this loop.
                                                Temporary_NewRow[Text] = TemporaryNewRow[Text];
                                            }
                                        }
                                        Temporary_D_DataTable.Rows.Add(TemporaryNewRow); //赋值新行给临时的DataTable，用于函数填值。
                                        for (int j = 0; j < FormulaList.Count; j++)
                                        {
                                            object[] Formula = FormulaList[j];
                                            // Formulas run in list order and each result is
                                            // written back into TemporaryNewRow at once, so a
                                            // later formula can read an earlier one's result. A
                                            // null result is stored as DBNull.
                                            object Ctrl_Value = Temporary_D_DataTable.Compute(Formula[2].ToString(), "");
                                            if (Ctrl_Value == null)
                                            {
                                                Ctrl_Value = System.DBNull.Value;
                                            }
                                            TemporaryNewRow[(string)Formula[0]] = Ctrl_Value;
                                            Temporary_NewRow[(string)Formula[0]] = Ctrl_Value;
                                        }
                                        ////处理行号
                                        if (D_DataTable.Rows.Count == 0)
                                        {
                                            // Row numbers start at 0. A new row takes the
                                            // highest row number plus one, so a highest row
                                            // numbered 4 gives 5.
                                            Temporary_NewRow[CommonVariable.PDA_RowNum] = 0;
                                        }
                                        else
                                        {
                                            int maxRowNum = -1;
                                            foreach (DataRow numRow in D_DataTable.Rows)
                                            {
                                                if (numRow.RowState == DataRowState.Deleted) continue;
                                                maxRowNum = Math.Max(maxRowNum, Convert.ToInt32(numRow[CommonVariable.PDA_RowNum]));
                                            }
                                            Temporary_NewRow[CommonVariable.PDA_RowNum] = maxRowNum + 1;
                                        }

                                        // The row is added to the table before the adapter and the
                                        // backup, because both of them reference this same
                                        // DataRow.
                                        D_DataTable.Rows.Add(Temporary_NewRow);
                                        Temporary_D_DataTable.Dispose();
                                        GridViewType GoodsView = new GridViewType();
                                        GoodsView.SourceRow = Temporary_NewRow;
                                        GoodsView.CheckedValue = false;
                                        NewAdapter.AddItem(GoodsView);
                                        //临时备份
                                        if (CommonVariable.Temporary_NewBill_BackUp)
                                        {
                                            // The local backup is keyed by the row number just
                                            // assigned, so that number must be set before saving.
                                            FunctionSet.Temporary_Sqlite_New_Save(this, D_TableName_CE, Convert.ToInt32(Temporary_NewRow[CommonVariable.PDA_RowNum]), Temporary_NewRow, "D_Local_Temporary");
                                        }
                                    }

                                    catch (Exception ex)
                                    {
                                        // A list collected on this pass is emptied again, so the
                                        // next line collects the formulas of every column.
                                        if (HasD_CtrlListFormul) FormulaList.Clear();
                                        FunctionSet.MessgeError(context, ex, "", "明细添加失败,请截图报告系统管理员!", "单据管理  —— " + BillName, true);
                                    }
                                }
                                else //刷新
                                {
                                    try
                                    {
                                        // The quantity is converted once before anything is
                                        // changed, so a non-numeric stored quantity fails before
                                        // the row is touched.
                                        Convert.ToDouble(Row[D_Qty_ColumnName]);
                                        ///通用在DataGridView控件里修改Adapter的SourceRow无效，故固定修改。
                                        int rowindex = D_DataTable.Rows.IndexOf(Row);
                                        // The amount added is the quantity control's ShowText, not
                                        // the sales line's quantity column. For example, an
                                        // existing 3 plus a control value of 2 gives 5.
                                        Row[D_Qty_ColumnName] = Convert.ToDouble(Row[D_Qty_ColumnName]) + Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText);
                                        ((BaseAdapter<GridViewType>)NewAdapter)[rowindex].SourceRow[D_Qty_ColumnName] = Row[D_Qty_ColumnName];
                                        DataTable Temporary_D_DataTable = D_DataTable.Clone();
                                        DataRow TemporaryNewRow = Temporary_D_DataTable.NewRow();
                                        // The copy is made by column index. This works because the
                                        // clone shares D_DataTable's column order.
                                        for (int c = 0; c < D_DataTable.Columns.Count; c++)
                                        {
                                            TemporaryNewRow[c] = Row[c];
                                        }
                                        Temporary_D_DataTable.Rows.Add(TemporaryNewRow); //赋值新行给临时的DataTable，用于函数填值。

                                        ////公式表达式DEF公式
                                        if (FormulaList.Count == 0)
                                        {
                                            for (int r = 0; r < D_CtrlRows.Length; r++)
                                            {
                                                String Text = D_CtrlRows[r]["D_ColumnName"].ToString();
                                                String Value = D_CtrlRows[r]["ColumnType"].ToString();
                                                if (D_CtrlRows[r]["CompileFormula"].ToString() != "")
                                                {
                                                    string[] Formula = new string[] { Text, Value, D_CtrlRows[r]["CompileFormula"].ToString() };
                                                    FormulaList.Add(Formula);
                                                }
                                            }
                                        }
                                        for (int f = 0; f < FormulaList.Count; f++)
                                        {
                                            object[] Formula = FormulaList[f];
                                            object Ctrl_Value = Temporary_D_DataTable.Compute(Formula[2].ToString(), "");
                                            if (Ctrl_Value == null)
                                            {
                                                Ctrl_Value = System.DBNull.Value;
                                            }
                                            TemporaryNewRow[(string)Formula[0]] = Ctrl_Value;
                                            Row[(string)Formula[0]] = Ctrl_Value;
                                            ((BaseAdapter<GridViewType>)NewAdapter)[rowindex].SourceRow[(string)Formula[0]] = Ctrl_Value;
                                        }
                                        Temporary_D_DataTable.Dispose();

                                        //临时备份
                                        if (CommonVariable.Temporary_NewBill_BackUp)
                                        {
                                            int RowNum = Convert.ToInt32(Row[CommonVariable.PDA_RowNum]);
                                            // The old backup record for this row number is deleted
                                            // before the save, so the row is replaced rather than
                                            // duplicated.
                                            FunctionSet.Temporary_Sqlite_New_Delete(this, D_TableName_CE, RowNum, "D_Local_Temporary");
                                            FunctionSet.Temporary_Sqlite_New_Save(this, D_TableName_CE, Convert.ToInt32(Row[CommonVariable.PDA_RowNum]), Row, "D_Local_Temporary");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        FunctionSet.MessgeError(context, ex, "", "数量错误,请重输,若输入正确请截图报告系统管理员!", "单据管理  —— " + BillName, true);
                                    }
                                }
                                ///清除各个控件值
                                this.Clear_D_CtrlListText_Value(false, 2);

                                if (SelectRow != null)
                                {
                                    SelectRow = null;
                                }

                            }

                        }
                    }
                }
                else
                {
                    //按条件明细不累加
                    String LookSql = "";
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        CtrlMessage ctrl = D_CtrlList[i];
                        //去除不关心的列
                        if (Convert.ToBoolean(ctrl.Ctrl_DataRow["不关心的列"]) == true)
                        {
                            // Every column flagged 不关心的列 adds a placeholder "[COLUMN]<>''" with
                            // the column name in upper case. The per-line loop below replaces that
                            // placeholder with the line's own value or rewrites it when the value
                            // is null. Because the replacement text is matched in upper case, the
                            // placeholder must stay upper case.
                            String temp = "[" + ctrl.Ctrl_DataRow["D_ColumnName"].ToString().ToUpper() + "]<>" + "" + "''";
                            if (ctrl.DataType.ToUpper() == "System.String".ToUpper() || ctrl.DataType.ToUpper() == "System.DateTime".ToUpper())
                            {
                                if (LookSql == "")
                                {
                                    // String and date columns are compared as quoted text against
                                    // the control's current ShowText. For a column Color whose
                                    // ShowText is Red, the fragment is
                                    // [Color]=='Red'and[COLOR]<>''. These values come from the
                                    // controls at the moment the loop starts, not from each sales
                                    // line.
                                    LookSql = "[" + ctrl.Ctrl_DataRow["D_ColumnName"].ToString() + "]==" + "'" + ctrl.ShowText + "'" + "and" + temp;
                                }
                                else
                                {
                                    LookSql += " and [" + ctrl.Ctrl_DataRow["D_ColumnName"].ToString() + "]==" + "'" + ctrl.ShowText + "'" + "and" + temp;
                                }
                            }
                            else if (ctrl.DataType.ToUpper() == "System.Boolean".ToUpper() && D_DataTable.Columns[ctrl.Ctrl_DataRow["D_ColumnName"].ToString()].DataType.ToString() == "System.Boolean")//只针对单据bool数据类型，其他类型跳过
                            {
                                if (LookSql == "")
                                {
                                    // Boolean columns are compared unquoted, so ShowText must read
                                    // as a valid boolean literal for Select to parse. Only columns
                                    // that are also Boolean in D_DataTable are included.
                                    LookSql = "[" + ctrl.Ctrl_DataRow["D_ColumnName"].ToString() + "]==" + ctrl.ShowText + temp;
                                }
                                else
                                {
                                    LookSql += " and [" + ctrl.Ctrl_DataRow["D_ColumnName"].ToString() + "]==" + ctrl.ShowText + temp;
                                }
                            }
                        }
                    }
                    //临时备份行号赋值
                    if (!D_DataTable.Columns.Contains(CommonVariable.PDA_RowNum))
                    {
                        // The row-number column is created when it is missing, so the renumbering
                        // below can assign to it.
                        D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                    }
                    for (int i = 0; i < Sale_Table.Rows.Count; i++)
                    {
                        base.RunOnUiThread(() => //!!!RunOnUiThread UI实时刷新
                        {
                        });

                        if (SalesRecord_Adapter.ListItem[i].IsSelect == true)//明细剔除勾选的
                        {
                            String NewLookSql = LookSql;
                            DataRow NewRow = D_DataTable.NewRow();
                            for (int j = 0; j < Sale_Table.Columns.Count; j++)
                            {
                                if (Sale_Table.Rows[i][Sale_Table.Columns[j].ColumnName] == null || Sale_Table.Rows[i][Sale_Table.Columns[j].ColumnName] == System.DBNull.Value)
                                {
                                    // A null value in the sales line rewrites both the placeholder
                                    // and the comparison for that column. They then refer to a
                                    // "1"-prefixed column name instead of the original one.
                                    NewLookSql = NewLookSql.Replace("["+ Sale_Table.Columns[j].ColumnName.ToUpper()+ "]<>''", "[" +"1"+ Sale_Table.Columns[j].ColumnName.ToUpper() + "]=''");
                                    NewLookSql= NewLookSql.Replace("["+Sale_Table.Columns[j].ColumnName.ToUpper() + "]==", "[" +"1"+ Sale_Table.Columns[j].ColumnName.ToUpper()+"]==");
                                }
                                else
                                {
                                    // A non-null value replaces the "<>''" placeholder with the
                                    // raw text of the value. Whatever that text is becomes part of
                                    // the Select expression.
                                    NewLookSql = NewLookSql.Replace("["+Sale_Table.Columns[j].ColumnName.ToUpper() + "]<>''", Sale_Table.Rows[i][Sale_Table.Columns[j].ColumnName].ToString());
                                }

                                if (D_DataTable.Columns.Contains(Sale_Table.Columns[j].ColumnName))
                                {
                                    NewRow[Sale_Table.Columns[j].ColumnName] = Sale_Table.Rows[i][Sale_Table.Columns[j].ColumnName];
                                }
                            }
                            // Only the first matching row is merged. Any further matches keep
                            // their own quantities.
                            DataRow[] Rows = D_DataTable.Select(NewLookSql);
                            if (Rows.Length > 0)
                            {
                                Int32 rowindex = D_DataTable.Rows.IndexOf(Rows[0]);
                                // Both quantities must convert to double. For example, 4 + 1.5
                                // gives 5.5. A non-numeric value throws out to the outer toast.
                                Rows[0][D_Qty_ColumnName] = Convert.ToDouble(Rows[0][D_Qty_ColumnName]) + Convert.ToDouble(NewRow[D_Qty_ColumnName]);
                                ((BaseAdapter<GridViewType>)NewAdapter)[rowindex].SourceRow[D_Qty_ColumnName] = Rows[0][D_Qty_ColumnName];
                                DataTable Temporary_D_DataTable = D_DataTable.Clone();
                                DataRow TemporaryNewRow = Temporary_D_DataTable.NewRow();
                                for (int j = 0; j < D_DataTable.Columns.Count; j++)
                                {
                                    TemporaryNewRow[j] = Rows[0][j];
                                }
                                Temporary_D_DataTable.Rows.Add(TemporaryNewRow); //赋值新行给临时的DataTable，用于函数填值。
                                ////公式表达式DEF公式
                                if (FormulaList.Count == 0)
                                {
                                    for (int j = 0; j < D_CtrlRows.Length; j++)
                                    {
                                        String Text = D_CtrlRows[j]["D_ColumnName"].ToString();
                                        String Value = D_CtrlRows[j]["ColumnType"].ToString();
                                        if (D_CtrlRows[j]["CompileFormula"].ToString() != "")
                                        {
                                            string[] Formula = new string[] { Text, Value, D_CtrlRows[j]["CompileFormula"].ToString() };
                                            FormulaList.Add(Formula);
                                        }
                                    }
                                }
                                for (int j = 0; j < FormulaList.Count; j++)
                                {
                                    object[] Formula = FormulaList[j];
                                    object Ctrl_Value = Temporary_D_DataTable.Compute(Formula[2].ToString(), "");
                                    TemporaryNewRow[(string)Formula[0]] = Ctrl_Value;
                                    Rows[0][(string)Formula[0]] = Ctrl_Value;
                                    ((BaseAdapter<GridViewType>)NewAdapter)[rowindex].SourceRow[(string)Formula[0]] = Ctrl_Value;
                                }
                                Temporary_D_DataTable.Dispose();
                            }
                            else
                            {
                                D_DataTable.Rows.Add(NewRow);
                            }
                        }
                    }
                    // The adapter list and the grid are emptied and refilled from D_DataTable. A
                    // new row added above is therefore shown only through this rebuild.
                    NewAdapter.GoodsList.Clear();//清除之前集合，防止T+单据时报错 
                    GoodsListView.Clear();
                    //临时备份
                    if (CommonVariable.Temporary_NewBill_BackUp)
                    {
                        // Both the detail backup table and its "1"-suffixed companion are emptied
                        // before every row is saved again. This stops stale row numbers from
                        // surviving the renumbering.
                        FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.Temporary, "DELETE FROM " + D_TableName_CE, false, 60, false, true);
                        FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.Temporary, "DELETE FROM " + D_TableName_CE+"1", false, 60, false, true);
                    }
                    for (int j = 0; j < D_DataTable.Rows.Count; j++)
                    {
                        // Rows are renumbered 0..n-1 in table order, so three rows become 0, 1 and
                        // 2. The backup is saved under the same numbers.
                        D_DataTable.Rows[j][CommonVariable.PDA_RowNum] = j;
                        GridViewType GoodsView = new GridViewType();
                        GoodsView.SourceRow = D_DataTable.Rows[j];
                        GoodsView.CheckedValue = false;
                        NewAdapter.AddItem(GoodsView);
                        //临时备份
                        if (CommonVariable.Temporary_NewBill_BackUp)
                        {
                            FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[j][CommonVariable.PDA_RowNum]), D_DataTable.Rows[j], "D_Local_Temporary");
                        }
                    }
                }
                //开启所有勾选框
                ((Activity)context).RunOnUiThread(() => //!!!RunOnUiThread UI实时刷新
                {
                    // The checkboxes are re-enabled on the UI thread after the whole run.
                    SalesRecord_Adapter.All_Select_Row = false;
                });
            }
            catch (Exception ex)
            {
                ((Activity)context).RunOnUiThread(() => //!!!RunOnUiThread UI实时刷新
                {
                    // Any error in any line ends the run here with a single toast.
                    Toast.MakeText(context, "单据表体录入明细失败请截图告知系统管理人员!", ToastLength.Long).Show();
                });
            }
        }
    }
}
