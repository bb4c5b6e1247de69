/*
 * An Android screen that adds the size/colour ("FZ") variants of the bill upload hooks on top of
 * the shared upload centre. UpLoad_FZ reads the bill's size-table settings from the in-memory XML
 * bill catalogue and runs the post-save data check. Only when that check passes does it hand every
 * argument, plus the size settings, to Save_Bill_FZ_Class.Save_Order_UpData. Delete_FZ_Deatil
 * clears size rows for one id in the local SQLite database, while the serial-number (SN) hooks do
 * nothing.
 */
using Android.App;
using Android.Runtime;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FentaRix;
using XH_Bill;


namespace MelriVia
{
	[Activity(Label = "单据上传中心")]
	public class Bill_FZ_UpLoad_Center_Activity : Bill_UpLoad_Center_Activity, IBill_UpLoad_Center_Activity
	{
		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);

		}

		/// <summary>
		/// Builds a DELETE on the size table named by the caller and runs it on the DB_XHM7
		/// connection. SetSqliteValue formats ID_Value according to ID_Type before it is joined
		/// into the WHERE clause.
		/// </summary>
		public void Delete_FZ_Deatil(string SizeTable_CE, string ID_Column, string ID_Value, string ID_Type)
		{

			Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.DB_XHM7, "Delete From " + SizeTable_CE + " Where " + ID_Column + "=" + Global_Variables.FunctionSet.SetSqliteValue(ID_Value, ID_Type), true, 60, false, true);

		}

		/// <summary>
		/// Serial-number detail deletion is a no-op here.
		/// </summary>
		public void Delete_SN_Deatil(string SizeTable_CE, string ID_Column, string ID_Value, string ID_Type) { }

		/// <summary>
		/// Returns whatever list Save_Order_UpData produces, or an empty list when the data check
		/// fails.
		/// </summary>
		public List<string> UpLoad_FZ(FentaRix.User_ProgressBarDialog UDialog, Android.Content.Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
		{

			SizeColor_Class M_SizeColor_Class = new SizeColor_Class();
			// Any exception while reading the size settings is swallowed by the outer catch. For
			// example, when no catalogue row matches and [0] throws, the object is left partly
			// filled and the upload still continues with it.
			try
			{
				M_SizeColor_Class.BarCode_SelectSql = "";
				M_SizeColor_Class.BarCode_SelectSql_Column = "";
				// Bill_XMLID is written into the DataTable filter without quotes, so it is
				// compared as a literal value. Only the first matching row is used.
				M_SizeColor_Class.SizeRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["单据信息"].Select("BillXML_ID=" + Bill_XMLID)[0];
				M_SizeColor_Class.SizeInsertStr = M_SizeColor_Class.SizeRow["SizeInsertStr"].ToString();
				M_SizeColor_Class.GoodsSize_SelectSql = M_SizeColor_Class.SizeRow["GoodsSize_SelectSql"].ToString();
				M_SizeColor_Class.SizeTableName = M_SizeColor_Class.SizeRow["SizeTableName"].ToString();

				// A failed read of SizeTableName_CE, for example a missing column, is ignored here
				// so the fallback below can apply.
				try
				{
					M_SizeColor_Class.SizeTableName_CE = M_SizeColor_Class.SizeRow["SizeTableName_CE"].ToString();
				}
				catch
				{ }

				// When the setting is an empty string, the name is derived from the table name and
				// bill type, so "T_Size" with type "3" gives "T_Size_3".
				if (M_SizeColor_Class.SizeTableName_CE == "")
				{
					M_SizeColor_Class.SizeTableName_CE = M_SizeColor_Class.SizeTableName + "_" + Bill_TypeID;
				}

				M_SizeColor_Class.SizeColumn_ID = M_SizeColor_Class.SizeRow["SizeColumn_ID"].ToString();
				M_SizeColor_Class.ColorColumn_ID = M_SizeColor_Class.SizeRow["ColorColumn_ID"].ToString();
				M_SizeColor_Class.SizeGoodsColumn = M_SizeColor_Class.SizeRow["SizeGoodsColumn"].ToString();
				M_SizeColor_Class.SizeIDColumn = M_SizeColor_Class.SizeRow["SizeIDColumn"].ToString();
				M_SizeColor_Class.SizeMIDColumn = M_SizeColor_Class.SizeRow["SizeMIDColumn"].ToString();
				M_SizeColor_Class.SizeQtyColumn = M_SizeColor_Class.SizeRow["SizeQtyColumn"].ToString();
			}
			catch { }




			//上传的时候进行数据正确性的检查
			bool M_Check_Flag_Date_IsSave = true;
			// The check reports its result through the ref flag, which starts as true.
			XH_Bill.User_ChangeClass.Save_Bill_Android_After_IsUpdate(context, BillName, Bill_XMLID, "", "", null, null, true, ref M_Check_Flag_Date_IsSave, false);
			if (M_Check_Flag_Date_IsSave == true)
			{
				// A fixed false follows the size settings in this call, and the caller's IsMsg is
				// not passed on.
				return Save_Bill_FZ_Class.Save_Order_UpData(UDialog, context, Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, M_SizeColor_Class, false, BillData_Column, IsAutoUpData);
			}

			return new List<string>();


		}



		/// <summary>
		/// Serial-number upload always returns an empty list without doing any work.
		/// </summary>
		public List<string> UpLoad_SN(FentaRix.User_ProgressBarDialog UDialog, Android.Content.Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
		{




			return new List<string>();

		}



	}
}
