/*
 * An Android screen for choosing an upstream bill to reference, built on the shared check-select
 * activity and adding serial-number handling. When serial-number mode is on, Goto_Goods_Deatil
 * takes the chosen row's master ID and bill number and builds a detail filter. It passes that
 * filter, the display column lists and a serial-number detail query to
 * BillSelect_SN_Check_Activity through a Bundle. The master and detail query hooks hand their work
 * to SN_ChangeClass. The remaining hooks either do nothing or always approve the selection.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using XH_Bill;
using FentaRix;
using System.Runtime.CompilerServices;
namespace XH_Bill_SN
{
    [Activity(Label = "引用上级单据", Icon = "@drawable/ReturnMain")]
    public class SN_Check_SelectFrm_Activity : Check_SelectFrm_Activity, ICheck_SelectFrm_Activity
    {
        /// <summary>
        /// Returns false when serial-number mode is on (after launching the detail screen) or when
        /// colour-size mode is on. It returns true only when neither mode is on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Goto_Goods_Deatil(Context context,String BillName,Int32 Index)
        {
            if (Global_Variables.Is_OpenSN)
            {
                // Grid and list layouts launch the same screen with the same extras, read from the
                // row at Index in Select_DataTable.
                if (this.IsGrid)
                {
                    String MID_V = this.Select_DataTable.Rows[Index][this.M_ID_ColumnName].ToString(); //ID
                    String MBillNo = this.Select_DataTable.Rows[Index][this.M_BillNo_ColumnName].ToString();
                    // SqlStr2 is wrapped in parentheses so that any OR inside it binds before the
                    // added AND. The master-ID value is formatted by SetSqliteValue according to
                    // M_ID_ColumnType before it is appended.
                    String condition = "(" + this.SqlStr2 + ") and " + this.D_M_ID_ColumnName
                    + "=" + Global_Variables.FunctionSet.SetSqliteValue(MID_V, this.M_ID_ColumnType);
                    Intent intent1 = new Intent(this, typeof(BillSelect_SN_Check_Activity));
                    Bundle GlobalsString = new Bundle();
                    GlobalsString.PutString("SelectSql", condition.ToString());
                    GlobalsString.PutString("M_OrderNumber", MBillNo);
                    GlobalsString.PutString("ShowColumnList", this.BillShowCSS_S);
                    GlobalsString.PutBoolean("Select_IsPDA", false);
                    GlobalsString.PutString("Bill_XMLID", this.Bill_XMLID);
                    GlobalsString.PutString("Check_Name",  this.Edit_BillType.Text.Trim());
                    GlobalsString.PutString("ShowColumnList2", this.BillShowCSS_S_2);
                    // The serial-number detail query is rebuilt only when ICheckFZ_Select is set.
                    // Otherwise DD_Check_SelectSql keeps whatever value the field already holds,
                    // and that value is still written to the bundle below.
                    if (this.ICheckFZ_Select != null)
                    {
                        this.DD_Check_SelectSql = SN_ChangeClass.Check_Select_SN_Str(this, BillName, this.Edit_BillType.Text, MID_V);
                    }
                    // Read by BillSelect_Check_Activity (the base of BillSelect_SN_Check_Activity) under
                    // the key "DD_Check_SelectSql", as are the other keys here.
                    GlobalsString.PutString("DD_Check_SelectSql", DD_Check_SelectSql);
                    intent1.PutExtras(GlobalsString);
                    this.StartActivity(intent1);
                }
                else
                {
                    String MID_V = this.Select_DataTable.Rows[Index][this.M_ID_ColumnName].ToString(); //ID
                    String MBillNo = this.Select_DataTable.Rows[Index][this.M_BillNo_ColumnName].ToString();
                    String condition = "(" + this.SqlStr2 + ") and " + this.D_M_ID_ColumnName
                    + "=" + Global_Variables.FunctionSet.SetSqliteValue(MID_V, this.M_ID_ColumnType);
                    Intent intent1 = new Intent(this, typeof(BillSelect_SN_Check_Activity));
                    Bundle GlobalsString = new Bundle();
                    GlobalsString.PutString("SelectSql", condition.ToString());
                    GlobalsString.PutString("M_OrderNumber", MBillNo);
                    GlobalsString.PutString("ShowColumnList", this.BillShowCSS_S);
                    GlobalsString.PutBoolean("Select_IsPDA", false);
                    GlobalsString.PutString("Bill_XMLID", this.Bill_XMLID);
                    GlobalsString.PutString("Check_Name", this.Edit_BillType.Text.Trim());
                    GlobalsString.PutString("ShowColumnList2", this.BillShowCSS_S_2);
                    if (this.ICheckFZ_Select != null)
                    {
                        this.DD_Check_SelectSql = SN_ChangeClass.Check_Select_SN_Str(this, BillName, this.Edit_BillType.Text, MID_V);
                    }
                    GlobalsString.PutString("DD_Check_SelectSql", DD_Check_SelectSql);
                    intent1.PutExtras(GlobalsString);
                    this.StartActivity(intent1);
                }
                // This point is reached only after the detail screen has been started in
                // serial-number mode.
                return false;
            }
            else
            {
                // In colour-size mode nothing is launched here, but the method still returns
                // false, as in serial-number mode.
                if (Global_Variables.Is_ColorSize)
                {
                    return false;
                }
            }
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Goto_Return_Bill_PutString(Context context, String BillName, String SourceBill,ref Bundle bundle1,String MID)
        {
            // Any exception while building the serial-number query is swallowed. The bundle then
            // gets no Check_SelectSql entry, and DD_Check_SelectSql keeps its previous value.
            try
            {
                this.DD_Check_SelectSql = SN_ChangeClass.Check_Select_SN_Str(this, BillName, this.Edit_BillType.Text, MID);
                bundle1.PutString("Check_SelectSql", this.DD_Check_SelectSql);
            }
            catch
            {
                
            }
        }
        /// <summary>
        /// Intentionally empty: this subclass needs no extra setup after creation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCreate_after(Context context, String BillName)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String SetSelectSql_Master(Context context, String BIllName, String SourceBill, String Sql, String ID_ColumnName, String MID, Dictionary<String, String> Filters)
        {
            // All arguments, including the Filters dictionary, are passed unchanged to
            // SN_ChangeClass, which builds the master-level query.
            return SN_ChangeClass.SetSelectSql_Master(context,  BIllName,  SourceBill,  Sql,  ID_ColumnName,  MID, Filters);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String SetSelectSql_Deatil(Context context, String BIllName, String SourceBill, String Sql, String ID_ColumnName, String MID, String MID_List)
        {
            return SN_ChangeClass.SetSelectSql_Deatil(context, BIllName, SourceBill, Sql, ID_ColumnName, MID);
        }
        /// <summary>
        /// Always approves the bill without reading MTable or SelectRow and without invoking
        /// CompleteEvent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean CheckBillState(Context context, String BillName, String SourceBill, DataTable MTable, DataRow SelectRow, String ID_ColumnName, CompleteHandlers CompleteEvent)
        {
            return true;
        }
    }
}
