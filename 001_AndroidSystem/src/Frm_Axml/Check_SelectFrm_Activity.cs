/*
 * An Android activity, labelled to reference an upper-level bill, that takes its behaviour from
 * XH_Bill.Check_SelectFrm_Activity and fills the ICheck_SelectFrm_Activity hooks with fixed
 * results. The two bool hooks return true, the two SQL hooks return an empty string, and the other
 * hooks have empty bodies.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FentaRix;
using XH_Bill;

using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

using XH_Login;

namespace AndroidSystem.Frm_Axml
{
    [Activity(Label = "引用上级单据",Icon = "@drawable/ReturnMain")]
    public class Check_SelectFrm_Activity : XH_Bill.Check_SelectFrm_Activity, XH_Bill.ICheck_SelectFrm_Activity
    {
        /// <summary>
        /// Returns true whatever the BillName and Index.
        /// </summary>
        public bool Goto_Goods_Deatil(Context context, string BillName, int Index)
        {
            return true;
        }
        /// <summary>
        /// The bundle is passed by ref but left unchanged, so the caller keeps the bundle it passed
        /// in.
        /// </summary>
        public void Goto_Return_Bill_PutString(Context context,string BillName,string SourceBill, ref Bundle bundle1,string MID)
        {

        }
        public void OnCreate_after(Context context, string BillName)
        {

        }
        /// <summary>
        /// Ignores the incoming Sql, ID_ColumnName, MID and Filters, and returns an empty string.
        /// </summary>
        public string SetSelectSql_Master(Context context, string BIllName, string SourceBill,string Sql, string ID_ColumnName,string MID, Dictionary<string, string> Filters)
        {
            return "";
        }
        public string SetSelectSql_Deatil(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID, string MID_List)
        {
            return "";
        }
        /// <summary>
        /// Returns true without reading MTable or SelectRow and without invoking CompleteEvent.
        /// </summary>
        public bool CheckBillState(Context context,string BillName, string SourceBill, DataTable MTable, DataRow SelectRow, string ID_ColumnName, FentaRix.CompleteHandlers CompleteEvent)
        {
            return true;
        }

    }
}
