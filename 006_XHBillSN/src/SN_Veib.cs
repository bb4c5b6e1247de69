using System;
using System.Data;
using System.Data.SqlClient;
using FentaRix;

namespace XH_Bill_SN
{
    /// <summary>
    /// One serial-number record of the SN check input (Bill_SN_Check_Activity.SetSN.cs, "新版本 采购出库
    /// 验货"): the SN, its goods, bill and state code ("状态码为0为能用状态"), kept in the server table
    /// SN_Veib ("在SN_Veib表里添加数据"); scan errors go to SN_ErrorStats ("SN错误记录表"). Values are
    /// passed as parameters.
    /// </summary>
    public class SN_Veib
    {
        public string BillID = "";
        public string BillStyle = "";
        public string SNMessgs = "";
        public int SNStateType;
        public string GoodsID = "";
        public string AddID = "";
        public string SNError = "";
        public string SNError_DetailsNumber = "";

        private SqlCommand NewCommand(string Sql)
        {
            SqlConnection Conn = Global_Variables.DataBaseConnection.SqlConn;
            if (Conn.State != ConnectionState.Open)
            {
                Conn.Open();
            }
            SqlCommand Cmd = new SqlCommand(Sql, Conn);
            Cmd.Parameters.AddWithValue("@BillID", BillID ?? "");
            Cmd.Parameters.AddWithValue("@BillStyle", BillStyle ?? "");
            Cmd.Parameters.AddWithValue("@SNMessgs", SNMessgs ?? "");
            Cmd.Parameters.AddWithValue("@SNStateType", SNStateType);
            Cmd.Parameters.AddWithValue("@GoodsID", GoodsID ?? "");
            Cmd.Parameters.AddWithValue("@AddID", AddID ?? "");
            Cmd.Parameters.AddWithValue("@SNError", SNError ?? "");
            Cmd.Parameters.AddWithValue("@SNError_DetailsNumber", SNError_DetailsNumber ?? "");
            return Cmd;
        }

        private int ScalarInt(string Sql)
        {
            object Value = NewCommand(Sql).ExecuteScalar();
            return Value == null || Value == DBNull.Value ? 0 : Convert.ToInt32(Value);
        }

        /// <summary>Adds this SN as a record and returns the new record's ID.</summary>
        public int SNAdd()
        {
            NewCommand("INSERT INTO SN_Veib (BillID, BillStyle, SNMessgs, SNStateType, GoodsID, AddID, SNError) VALUES (@BillID, @BillStyle, @SNMessgs, @SNStateType, @GoodsID, @AddID, @SNError)").ExecuteNonQuery();
            return ScalarInt("SELECT MAX(ID) FROM SN_Veib WHERE SNMessgs = @SNMessgs");
        }

        /// <summary>Writes the scan error (linked to the record SNError_DetailsNumber) to the error records.</summary>
        public void SNErrorAdd()
        {
            NewCommand("INSERT INTO SN_ErrorStats (BillID, BillStyle, SNMessgs, GoodsID, AddID, SNError, SNError_DetailsNumber) VALUES (@BillID, @BillStyle, @SNMessgs, @GoodsID, @AddID, @SNError, @SNError_DetailsNumber)").ExecuteNonQuery();
        }

        /// <summary>0 when the SN of this goods is not recorded, 1 when it is in the usable state 0, 2 otherwise ("未被定义为正常且正常销售").</summary>
        public int ValueByIDSearch()
        {
            DataTable Table = new DataTable();
            new SqlDataAdapter(NewCommand("SELECT SNStateType FROM SN_Veib WHERE SNMessgs = @SNMessgs AND GoodsID = @GoodsID")).Fill(Table);
            if (Table.Rows.Count == 0)
            {
                return 0;
            }
            return Convert.ToInt32(Table.Rows[0][0]) == 0 ? 1 : 2;
        }

        /// <summary>Puts the SN on this bill with the current state code; OutRecords counts the records of the SN on other bills.</summary>
        public void SetInfoByBillNo(out int OutRecords)
        {
            OutRecords = ScalarInt("SELECT COUNT(*) FROM SN_Veib WHERE SNMessgs = @SNMessgs AND BillID <> @BillID AND BillID <> ''");
            NewCommand("UPDATE SN_Veib SET BillID = @BillID, BillStyle = @BillStyle, SNStateType = @SNStateType WHERE SNMessgs = @SNMessgs AND GoodsID = @GoodsID").ExecuteNonQuery();
        }

        /// <summary>How many records have this state, SN and goods.</summary>
        public int SNStateTypeAndSNMessgsAndGoodsIDSearch()
        {
            return ScalarInt("SELECT COUNT(*) FROM SN_Veib WHERE SNStateType = @SNStateType AND SNMessgs = @SNMessgs AND GoodsID = @GoodsID");
        }

        /// <summary>The goods code recorded with the SN ("" when none).</summary>
        public string Get_GoodsCodefromSNMessgs()
        {
            object Value = NewCommand("SELECT GoodsCode FROM SN_Veib WHERE SNMessgs = @SNMessgs").ExecuteScalar();
            return Value == null || Value == DBNull.Value ? "" : Value.ToString();
        }
    }
}
