/*
 * An Android activity for the bill upload center that adds serial-number handling to the inherited
 * upload flow. Delete_SN_Deatil removes the rows of a named table whose ID column equals one
 * value, which SetSqliteValue formats by its type. UpLoad_SN reads the bill's settings from the
 * shared XML message DataSet. BillMessage gives the out flag and the serial-number type, and for
 * serial-number bills SN_Message supplies table and column names to an SN_Class. It then asks
 * Save_Bill_Android_After_IsUpdate whether to upload. If so, it passes everything plus the
 * SN_Class to Save_Order_UpData_SN and returns that call's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using XH_Bill;
using FentaRix;
using System.Data;

namespace XH_Bill_SN
{
    [Activity(Label = "单据上传中心")]
    public class Bill_SN_UpLoad_Center_Activity : Bill_UpLoad_Center_Activity, IBill_UpLoad_Center_Activity
    {
        /// <summary>
        /// 创建
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        public void Delete_FZ_Deatil(string SizeTable_CE, string ID_Column, string ID_Value, string ID_Type)
        {
          
        }

        /// <summary>
        /// 删除序列号
        /// </summary>
        public void Delete_SN_Deatil(string SizeTable_CE, string ID_Column, string ID_Value, string ID_Type)
        {
            // The table and column names are placed into the statement as given, and only the
            // value is formatted according to ID_Type.
            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.NULL, 
                "Delete From " + SizeTable_CE + " where " + ID_Column + " = " +
                Global_Variables.FunctionSet.SetSqliteValue(ID_Value, ID_Type), true, 60, false, true);  
        }

        public List<string> UpLoad_FZ(User_ProgressBarDialog UDialog, Context context,
            string Bill_XMLID, string BillName, string Bill_TypeID,
            string Bill_Type_Type, string NumberName, string M_TableName,
            string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID,
            string MID_ColumnName, string MID_Type, string D_MID_ColumnName, 
            string DID_ColumnName, string D_Index_Column, string M_InsertStr,
            string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, 
            bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            return new List<string>();
        }

        /// <summary>
        /// 上传SN
        /// </summary>
        public List<string> UpLoad_SN(User_ProgressBarDialog UDialog, Context context,
            string Bill_XMLID, string BillName, string Bill_TypeID,
            string Bill_Type_Type, string NumberName, string M_TableName,
            string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID,
            string MID_ColumnName, string MID_Type, string D_MID_ColumnName,
            string DID_ColumnName, string D_Index_Column, string M_InsertStr,
            string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity,
            bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            List<string> _List = new List<string>();

            SN_Class SNC = new SN_Class();

            try
            {
                // Quotes in the bill name are doubled so a name like A'B stays inside the filter
                // literal, and a null name is matched as an empty one. If no row matches, SNC
                // keeps its defaults and only the update check and save run.
                DataRow[] RowList_SN = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[TableName.BillMessage].Select(
                       "[Bill_Name] = '" + (BillName ?? "").Replace("'", "''") + "'");

                if (RowList_SN.Length > 0)
                {
                    // An empty or "No" Is_Out gives 0, and any other text, such as "Yes", gives 1.
                    if (RowList_SN[0]["Is_Out"].ToString().Trim() == ""
                        || RowList_SN[0]["Is_Out"].ToString().Trim() == "No")
                    {
                        SNC.Is_Out = 0;
                    }
                    else
                    {
                        SNC.Is_Out = 1;
                    }

                    // The stored type is shifted down by one, so 1 gives 0 and 2 gives 1. A value
                    // that cannot convert throws into the catch below.
                    SNC.SN_Type = Convert.ToInt32(RowList_SN[0]["SN_Type"]) - 1;

                    // A stored 0 would give -1 and is raised back to 0, so stored 0 and 1 both
                    // skip the serial-number fields below.
                    if (SNC.SN_Type == -1)
                    {
                        //不是序列号单据
                        SNC.SN_Type = 0;
                    }

                    //是序列号单据
                    if (SNC.SN_Type != 0)
                    {
                        // Takes the first SN_Message row for this Bill_XMLID; if there is none,
                        // indexing [0] throws and the catch below hands the error to the caller.
                        SNC.SN_DataRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["SN_Message"].Select(
                            "[Bill_XMLID] = " + Bill_XMLID)[0];

                        // These names are copied as text into SNC, which is how
                        // Save_Order_UpData_SN learns the serial-number table and its columns.
                        SNC.SN_TableName = SNC.SN_DataRow["SN_TableName"].ToString();
                        SNC.SN_TableName_CE = SNC.SN_DataRow["SN_TableName_CE"].ToString();
                        SNC.Sn_SerialNumberColumn = SNC.SN_DataRow["Sn_SerialNumberColumn"].ToString();
                        SNC.SN_SelectSql = SNC.SN_DataRow["SN_SelectSql"].ToString();
                        SNC.SN_SNColumn = SNC.SN_DataRow["SN_SNColumn"].ToString();
                        SNC.MID_Column = SNC.SN_DataRow["MID_Column"].ToString();
                        SNC.QtyColumn = SNC.SN_DataRow["QtyColumn"].ToString();
                        SNC.GoodIDColumn = SNC.SN_DataRow["GoodIDColumn"].ToString();
                        SNC.KeyColumn = SNC.SN_DataRow["KeyColumn"].ToString();
                    }
                }

                // This flag is passed by ref to the check below. If it comes back false, no save
                // runs and the empty list is returned.
                bool IsUpData = true;

                XH_Bill.User_ChangeClass.Save_Bill_Android_After_IsUpdate(context,
                    BillName, Bill_XMLID,
                    "", "", null, null, true, ref IsUpData, false);
                    
                if (IsUpData == true)
                {
                    // SNC is passed even when its serial-number fields were never filled, and the
                    // list this call returns becomes the method's result.
                    List<string> _List1 = Save_Bill_SN_Class.Save_Order_UpData_SN(null, null, Bill_XMLID,
                       BillName, Bill_TypeID, Bill_Type_Type, NumberName,
                       M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID,
                       MID_ColumnName, MID_Type, D_MID_ColumnName,
                       DID_ColumnName, D_Index_Column, M_InsertStr,
                       D_InsertStr, M_IsIdentity, D_IsIdentity, SNC, false, BillData_Column, true, null, null);

                    _List = _List1;
                }
            }
            catch (Exception er)
            {
                // As the normal upload (Save_Bill_Class.Save_Order_UpData) does, a failure is
                // handed to the caller, which reports it, instead of passing for a bill skipped.
                throw new Exception(er.Message, er);
            }

            // Empty unless the save above ran.
            return _List;
        }
    }
}
