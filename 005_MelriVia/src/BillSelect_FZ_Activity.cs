/*
 * Extends the base bill-query screen with colour-size handling. Goto_Goods_Deatil opens
 * BillSelect_Goods_FZ_Activity for the chosen row of Select_DataTable. Delete_Goods_Deatil removes
 * a bill's detail rows from the local SQLite store. FZ_Save_Order_UpData builds a SizeColor_Class
 * from the bill's AndroidSlaveSQL configuration row and then hands the upload to
 * Save_Bill_FZ_Class. The two detail methods branch on the global Is_ColorSize and Is_OpenSN
 * flags, the colour-size lookups read the shared DataSet_XML_Message configuration keyed by
 * Bill_XMLID, and the serial-number paths do no work of their own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using FentaRix;
using XH_Bill;

namespace MelriVia
{
    /// <summary>
    /// Query screen variant that adds colour-size detail navigation, deletion and upload to
    /// BillSelect_Activity; OnCreate only defers to the base class.
    /// </summary>
    [Activity(Label = "单据查询", Icon = "@drawable/Select")]
    public class BillSelect_FZ_Activity : BillSelect_Activity, IBillSelect_Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        /// <summary>
        /// Returns false in two cases: colour-size mode, after starting the detail activity, and
        /// serial-number mode, which does nothing here. It returns true only when neither mode is
        /// enabled. Index is a row index into Select_DataTable and must be in range, or the row
        /// lookup throws.
        /// </summary>
        public bool Goto_Goods_Deatil(Context context, string BillName, int Index)
        {
            if (Global_Variables.Is_ColorSize)
            {
                if (Global_Variables.Is_DataGridView)
                {
                    // The master ID is always read from the query row. The bill number is read
                    // only when M_BillNo_ColumnName is non-empty; otherwise an empty M_OrderNumber
                    // is passed.
                    string ID_Value = this.Select_DataTable.Rows[Index][this.M_ID_ColumnName].ToString();
                    string Bill_No = "";
                    if (this.M_BillNo_ColumnName != "") Bill_No = this.Select_DataTable.Rows[Index][this.M_BillNo_ColumnName].ToString();

                    Intent edit_intent = new Intent(this, typeof(BillSelect_Goods_FZ_Activity));
                    Bundle edit_bundle = new Bundle();
                    edit_bundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);
                    edit_bundle.PutString("Bill_TypeID", this.Bill_TypeID);
                    edit_bundle.PutString("Bill_XMLID", this.Bill_XMLID);
                    edit_bundle.PutString("M_Main_ID", ID_Value);
                    edit_bundle.PutString("D_TableName", this.D_TableName);
                    edit_bundle.PutString("D_TableName_CE", this.D_TableName_CE);
                    edit_bundle.PutString("D_M_ID_ColumnName", this.D_M_ID_ColumnName);
                    edit_bundle.PutString("M_ID_ColumnType", this.M_ID_ColumnType);
                    edit_bundle.PutString("M_OrderNumber", Bill_No);
                    edit_bundle.PutString("D_OnLine_SelectSql", this.D_SelectSql);
                    edit_bundle.PutBoolean("Select_IsPDA", this.RadioBtn_PDA.Checked);
                    // The second show-column list is filled only in grid mode. It prefers
                    // SizeSlaveSQLValue, and each lookup swallows failures such as a missing
                    // column, leaving the string empty.
                    string Color_SizeRowString = "";
                    try
                    {
                        Color_SizeRowString = D_SlaveSQLRows["SizeSlaveSQLValue"].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        // This fallback runs only when SizeSlaveSQLValue gave an empty string.
                        // Both '&' and ',' become '|', so "a&b,c" is passed on as "a|b|c".
                        if (Color_SizeRowString == "") Color_SizeRowString = D_SlaveSQLRows["SlaveColorSizeSQLRow"].ToString().Replace('&', '|').Replace(',', '|');
                    }
                    catch
                    {
                    }
                    edit_bundle.PutString("D_ShowColumnList", GoodsShowCSS);
                    edit_bundle.PutString("D_ShowColumnList2", Color_SizeRowString);
                    edit_bundle.PutString("D_Qty_ColumnName", this.D_Qty_ColumnName);
                    edit_bundle.PutString("S_AmountColumn", S_AmountColumn);
                    edit_bundle.PutString("BillName", BillName);
                    edit_intent.PutExtras(edit_bundle);

                    this.StartActivity(edit_intent);
                }
                else
                {
                    string ID_Value = this.Select_DataTable.Rows[Index][this.M_ID_ColumnName].ToString();
                    string Bill_No = "";
                    if (this.M_BillNo_ColumnName != "") Bill_No = this.Select_DataTable.Rows[Index][this.M_BillNo_ColumnName].ToString();

                    Intent edit_intent = new Intent(this, typeof(BillSelect_Goods_FZ_Activity));
                    Bundle edit_bundle = new Bundle();
                    edit_bundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);
                    edit_bundle.PutString("Bill_TypeID", this.Bill_TypeID);
                    edit_bundle.PutString("Bill_XMLID", this.Bill_XMLID);
                    edit_bundle.PutString("M_Main_ID", ID_Value);
                    edit_bundle.PutString("D_TableName", this.D_TableName);
                    edit_bundle.PutString("D_TableName_CE", this.D_TableName_CE);
                    edit_bundle.PutString("D_M_ID_ColumnName", this.D_M_ID_ColumnName);
                    edit_bundle.PutString("M_ID_ColumnType", this.M_ID_ColumnType);
                    edit_bundle.PutString("M_OrderNumber", Bill_No);
                    edit_bundle.PutString("D_OnLine_SelectSql", this.D_SelectSql);
                    edit_bundle.PutBoolean("Select_IsPDA", this.RadioBtn_PDA.Checked);
                    edit_bundle.PutString("D_ShowColumnList", GoodsShowCSS);
                    // Unlike the grid branch, the non-grid detail screen always receives an empty
                    // second show-column list; every other extra is the same.
                    edit_bundle.PutString("D_ShowColumnList2", "");
                    edit_bundle.PutString("D_Qty_ColumnName", this.D_Qty_ColumnName);
                    edit_bundle.PutString("S_AmountColumn", S_AmountColumn);
                    edit_bundle.PutString("BillName", BillName);
                    edit_intent.PutExtras(edit_bundle);

                    this.StartActivity(edit_intent);
                }
                return false;
            }
            else if (Global_Variables.Is_OpenSN)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes local SQLite rows whose ID_Column equals ID_Value, with the value formatted by
        /// SetSqliteValue according to ID_Type. In colour-size mode the table comes from the bill's
        /// AndroidSlaveSQL row, and the passed ID_Column is replaced by the configured identity
        /// column.
        /// </summary>
        public void Delete_Goods_Deatil(Context context, string Bill_XMLID, string ID_Column, string ID_Value, string ID_Type)
        {
            string SlaveSQLRow_SlaveTable = "";
            try
            {
                if (Global_Variables.Is_ColorSize)
                {
                    // Configuration rows are selected by Bill_XMLID and only the first match is
                    // used; with no match the table name stays empty and the passed ID_Column is
                    // kept.
                    DataRow[] SQL_Rows = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["AndroidSlaveSQL"].Select("Bill_XMLID='" + Bill_XMLID + "'");
                    if (SQL_Rows.Length > 0)
                    {
                        ID_Column = SQL_Rows[0]["MasterSlaveIdentityColumn"].ToString();

                        try
                        {
                            SlaveSQLRow_SlaveTable = SQL_Rows[0]["SizeSlaveTable"].ToString();
                        }
                        catch
                        {
                        }
                        if (SlaveSQLRow_SlaveTable == "")
                        {
                            // Without a SizeSlaveTable value, the name is built from SlaveTable
                            // and the activity's Bill_TypeID field. For example, SlaveTable
                            // "Detail" with Bill_TypeID "12" gives "Detail_12".
                            SlaveSQLRow_SlaveTable = SQL_Rows[0]["SlaveTable"].ToString() + "_" + Bill_TypeID;
                        }
                    }
                }
                else if (Global_Variables.Is_OpenSN)
                {
                }
            }
            catch
            {
            }
            // Runs after the lookup whether or not it succeeded, because errors there are
            // swallowed. The statement uses whatever SlaveSQLRow_SlaveTable and ID_Column hold at
            // that point.
            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.NotConnection_ExecuteNonQuery, "DELETE FROM " + SlaveSQLRow_SlaveTable + " WHERE " + ID_Column + "=" + Global_Variables.FunctionSet.SetSqliteValue(ID_Value, ID_Type), true);
        }

        /// <summary>
        /// Fills a SizeColor_Class from the bill's AndroidSlaveSQL row and asks User_ChangeClass
        /// whether saving may go ahead. If it may, the method returns the result of
        /// Save_Bill_FZ_Class.Save_Order_UpData; otherwise it returns an empty list. IsMsg is
        /// accepted but not forwarded: a literal false is passed after Color_Size_Property.
        /// </summary>
        public List<string> FZ_Save_Order_UpData(User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName,
                                              string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE,
                                              string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column,
                                              string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false, CompleteHandlers CompleteEvent = null, CompleteHandlers CancelEvent = null)
        {
            SizeColor_Class Color_Size_Property = new SizeColor_Class();

            try
            {
                Color_Size_Property.BarCode_SelectSql = "";
                Color_Size_Property.BarCode_SelectSql_Column = "";
                // Indexing [0] throws when no row matches Bill_XMLID. The catch below then leaves
                // the remaining properties unset, and the save still goes ahead with a partly
                // filled object.
                Color_Size_Property.SizeRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["AndroidSlaveSQL"].Select("Bill_XMLID='" + Bill_XMLID + "'")[0];
                Color_Size_Property.SizeInsertStr = Color_Size_Property.SizeRow["SizeSlaveInsertStr"].ToString();
                Color_Size_Property.GoodsSize_SelectSql = Color_Size_Property.SizeRow["SizeSlaveSQLValue"].ToString();

                Color_Size_Property.SizeTableName = Color_Size_Property.SizeRow["SlaveTable"].ToString();
                try
                {
                    Color_Size_Property.SizeTableName_CE = Color_Size_Property.SizeRow["SizeSlaveTable"].ToString();
                }
                catch
                {
                }
                // Same naming rule as in Delete_Goods_Deatil, except that Bill_TypeID here is this
                // method's parameter rather than the activity field; for example, SlaveTable
                // "Detail" with "12" gives "Detail_12".
                if (Color_Size_Property.SizeTableName_CE == "")
                {
                    Color_Size_Property.SizeTableName_CE = Color_Size_Property.SizeTableName + "_" + Bill_TypeID;
                }

                // Copies the configuration's master-slave column names (size, colour, goods,
                // detail ID, master identity, quantity) onto the property object used by the save.
                Color_Size_Property.SizeColumn_ID = Color_Size_Property.SizeRow["MasterSlaveSizeColumn"].ToString();
                Color_Size_Property.ColorColumn_ID = Color_Size_Property.SizeRow["MasterSlaveColorColumn"].ToString();
                Color_Size_Property.SizeGoodsColumn = Color_Size_Property.SizeRow["MasterSlaveGoodsColumn"].ToString();
                Color_Size_Property.SizeIDColumn = Color_Size_Property.SizeRow["MasterSlaveIDColumn"].ToString();
                Color_Size_Property.SizeMIDColumn = Color_Size_Property.SizeRow["MasterSlaveIdentityColumn"].ToString();
                Color_Size_Property.SizeQtyColumn = Color_Size_Property.SizeRow["MasterSlaveQtyColumn"].ToString();
            }
            catch
            {
            }

            // billDataBl starts true and is passed by ref, so the check can veto the upload by
            // setting it to false.
            bool billDataBl = true;
            User_ChangeClass.Save_Bill_Android_After_IsUpdate(context, BillName, Bill_XMLID, "", "", null, null, true, ref billDataBl, false);

            if (billDataBl == true)
            {
                return Save_Bill_FZ_Class.Save_Order_UpData(UDialog, context, Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName,
                                              M_TableName, D_TableName, M_TableName_CE, D_TableName_CE,
                                              MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column,
                                              M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, Color_Size_Property, false, BillData_Column, IsAutoUpData, CompleteEvent, CancelEvent);
            }

            // Reached only when the check vetoed the save.
            return new List<string>();
        }

        /// <summary>
        /// Serial-number counterpart with no behaviour: every argument is ignored and an empty list
        /// is returned.
        /// </summary>
        public List<string> SN_Save_Order_UpData(User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName,
                                              string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE,
                                              string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column,
                                              string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false, CompleteHandlers CompleteEvent = null, CompleteHandlers CancelEvent = null)
        {
            return new List<string>();
        }

    }
}
